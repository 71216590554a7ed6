using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XnaDevRu.Physics;
using XnaDevRu.Physics.Ode;
using Xunit;

namespace Physics.Test.Tests
{
    public class EntityTests
    {
        /// <summary>
        /// Each entity's solid has the entity's shape: the ball and the pyramid come to rest on the
        /// static box, another ball on the plane; the pyramid is drawn from its mesh's points; a
        /// destroyed entity keeps its last pose.
        /// </summary>
        [Fact]
        public void EntitiesCarrySolidsOfTheirShape()
        {
            Simulator.CreateMethod = OdeSimulator.CreateOdeSimulator;
            Simulator sim = Simulator.Create();
            sim.Gravity = new Vector3(0, -9, 0);

            BoxEntity box = new BoxEntity(sim, new Vector3(8, 1, 4), null);
            box.Static = true;
            SphereEntity ball = new SphereEntity(1, sim, null);
            ball.Position = new Vector3(-2, 3, 0);
            PyramidEntity pyramid = new PyramidEntity(new Vector3(1, 1, 1), sim, null);
            pyramid.Position = new Vector3(2, 3, 0);
            new PlaneEntity(sim, Matrix.Identity);
            SphereEntity grounded = new SphereEntity(1, sim, null);
            grounded.Position = new Vector3(0, 3, 5);

            for (int i = 0; i < 200; i++)
                sim.Simulate(0.01f);
            ball.Update();
            pyramid.Update();
            Assert.Equal(1f, ball.Position.Y, 1);
            Assert.Equal(0.5f, pyramid.Position.Y, 1);
            Assert.Equal(0.5f, grounded.Solid.Position.Y, 1);

            Vector3[] mesh = (Vector3[])Field(pyramid, "vertices");
            foreach (VertexPositionTexture drawn in (VertexPositionTexture[])Field(pyramid, "verts"))
                Assert.Contains(drawn.Position, mesh);

            ball.Destroy();
            Assert.Equal(4, sim.NumSolids);
            sim.Simulate(0.5f);
            ball.Update();
            Assert.Equal(1f, ball.Position.Y, 1);
        }

        static object Field(PyramidEntity pyramid, string name)
        {
            return typeof(PyramidEntity).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pyramid);
        }
    }
}
