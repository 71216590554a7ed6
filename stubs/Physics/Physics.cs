// Replaces the physics library over ODE: the simulator, solids, shapes and forces that the game
// uses; XnaDevRu.Physics.Ode does the work.
using Microsoft.Xna.Framework;

namespace XnaDevRu.Physics
{
    public delegate Simulator CreateSimulatorMethod();

    public abstract class Simulator
    {
        /// <summary>
        /// Makes the simulator that Create returns.
        /// </summary>
        public static CreateSimulatorMethod CreateMethod;

        public static Simulator Create()
        {
            return CreateMethod();
        }

        public abstract Vector3 Gravity { get; set; }
        public abstract int NumSolids { get; }

        public abstract Solid CreateSolid();
        public abstract Solid GetSolid(int index);

        /// <summary>
        /// Removes the solid; the solids after it move down one index.
        /// </summary>
        public abstract void DestroySolid(Solid solid);

        /// <summary>
        /// Advances the simulation by the time given; false when that was too short for a step.
        /// </summary>
        public abstract bool Simulate(float dt);
    }

    public abstract class Solid
    {
        public string Name;
        public object Tag;

        /// <summary>
        /// Told of every solid that this one touches.
        /// </summary>
        public CollisionEventProcessor CollisionEventHandler;

        /// <summary>
        /// An immovable solid that dynamic solids still hit.
        /// </summary>
        public abstract bool Static { get; set; }
        public abstract bool Sleeping { get; set; }
        public abstract Vector3 Position { get; set; }

        /// <summary>
        /// The rotation in the simulator's row order in M11..M33 and the position in M41..M43.
        /// </summary>
        public abstract Matrix Transform { get; set; }

        public abstract void AddShape(ShapeData data);
        public abstract void AddForce(Force force);
    }

    public abstract class ShapeData
    {
    }

    public class BoxShapeData : ShapeData
    {
        /// <summary>
        /// Full lengths along X, Y and Z.
        /// </summary>
        public Vector3 Dimensions;
    }

    public class SphereShapeData : ShapeData
    {
        public float Radius;
    }

    public class PlaneShapeData : ShapeData
    {
        public Plane Plane;
        public Matrix Offset;

        public PlaneShapeData(Plane plane)
        {
            Plane = plane;
            Offset = Matrix.Identity;
        }
    }

    public class MeshShapeData : ShapeData
    {
        public Vector3[] VertexArray;

        /// <summary>
        /// Three vertex indices a triangle.
        /// </summary>
        public int[] TriangleArray;
    }

    public enum ForceType
    {
        AddImpulse
    }

    public class Force
    {
        public ForceType Type;

        /// <summary>
        /// Seconds of simulated time for which the force pushes.
        /// </summary>
        public float Duration;

        /// <summary>
        /// The force in world axes.
        /// </summary>
        public Vector3 Direction;
    }

    public class CollisionEvent
    {
        public Solid OtherSolid;
    }

    public abstract class CollisionEventProcessor
    {
        public abstract void HandleCollisionEvent(CollisionEvent e);
    }
}
