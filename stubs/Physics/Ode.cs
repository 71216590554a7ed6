// Replaces the physics library over ODE: the simulator and its solids, handed on to Debian's
// ODE 0.16 (libode8, double precision) through P/Invoke.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;

namespace XnaDevRu.Physics.Ode
{
    public class OdeSimulator : Simulator
    {
        private const float StepSize = 0.01f;
        private const int MaxContacts = 8;
        private static bool initialised;

        internal readonly IntPtr World;
        internal readonly IntPtr Space;
        internal readonly Dictionary<IntPtr, OdeSolid> GeomSolids = new Dictionary<IntPtr, OdeSolid>();
        private IntPtr contactGroup;
        private List<OdeSolid> solids = new List<OdeSolid>();
        private Native.NearCallback nearCallback;
        private float gathered;

        public static Simulator CreateOdeSimulator()
        {
            return new OdeSimulator();
        }

        private OdeSimulator()
        {
            if (!initialised)
            {
                Native.dInitODE2(0);
                initialised = true;
            }
            Native.dAllocateODEDataForThread(~0u);
            World = Native.dWorldCreate();
            Space = Native.dHashSpaceCreate(IntPtr.Zero);
            contactGroup = Native.dJointGroupCreate(0);
            nearCallback = Near;
        }

        public override Vector3 Gravity
        {
            get
            {
                double[] g = new double[4];
                Native.dWorldGetGravity(World, g);
                return new Vector3((float)g[0], (float)g[1], (float)g[2]);
            }
            set { Native.dWorldSetGravity(World, value.X, value.Y, value.Z); }
        }

        public override int NumSolids { get { return solids.Count; } }

        public override Solid CreateSolid()
        {
            OdeSolid solid = new OdeSolid(this);
            solids.Add(solid);
            return solid;
        }

        public override Solid GetSolid(int index)
        {
            return solids[index];
        }

        public override void DestroySolid(Solid solid)
        {
            if (solids.Remove((OdeSolid)solid))
                ((OdeSolid)solid).Destroy();
        }

        /// <summary>
        /// Takes steps of 0.01 s while enough time has gathered.
        /// </summary>
        public override bool Simulate(float dt)
        {
            bool stepped = false;
            gathered += dt;
            while (gathered >= StepSize)
            {
                foreach (OdeSolid solid in solids)
                    solid.ApplyForces(StepSize);
                Native.dSpaceCollide(Space, IntPtr.Zero, nearCallback);
                Native.dWorldStep(World, StepSize);
                Native.dJointGroupEmpty(contactGroup);
                gathered -= StepSize;
                stepped = true;
            }
            return stepped;
        }

        /// <summary>
        /// Joins a touching pair with contact joints and tells each solid's handler of the other.
        /// </summary>
        private unsafe void Near(IntPtr data, IntPtr geom1, IntPtr geom2)
        {
            OdeSolid solid1 = GeomSolids[geom1];
            OdeSolid solid2 = GeomSolids[geom2];
            IntPtr body1 = Native.dGeomGetBody(geom1);
            IntPtr body2 = Native.dGeomGetBody(geom2);
            if (solid1 == solid2 || (!IsDynamic(body1) && !IsDynamic(body2)))
                return;

            Native.Contact* contacts = stackalloc Native.Contact[MaxContacts];
            int count = Native.dCollide(geom1, geom2, MaxContacts, &contacts[0].Geom, sizeof(Native.Contact));
            if (count == 0)
                return;
            for (int i = 0; i < count; i++)
            {
                contacts[i].Surface.Mode = Native.ContactApprox1;
                contacts[i].Surface.Mu = 1;
                Native.dJointAttach(Native.dJointCreateContact(World, contactGroup, &contacts[i]), body1, body2);
            }
            Tell(solid1, solid2);
            Tell(solid2, solid1);
        }

        private static bool IsDynamic(IntPtr body)
        {
            return body != IntPtr.Zero && Native.dBodyIsKinematic(body) == 0;
        }

        private static void Tell(OdeSolid solid, OdeSolid other)
        {
            if (solid.CollisionEventHandler != null)
            {
                CollisionEvent e = new CollisionEvent();
                e.OtherSolid = other;
                solid.CollisionEventHandler.HandleCollisionEvent(e);
            }
        }
    }

    /// <summary>
    /// A solid over its own ODE body. Once destroyed, it keeps its last pose and ignores changes.
    /// </summary>
    public class OdeSolid : Solid
    {
        private OdeSimulator sim;
        private IntPtr body;
        private Native.Mass mass;
        private bool hasMass;
        private bool isStatic;
        private Matrix lastTransform;
        private List<IntPtr> geoms = new List<IntPtr>();
        private List<IntPtr> meshData = new List<IntPtr>();
        private List<GCHandle> meshArrays = new List<GCHandle>();
        private List<Force> forces = new List<Force>();

        internal OdeSolid(OdeSimulator sim)
        {
            this.sim = sim;
            body = Native.dBodyCreate(sim.World);
        }

        public override bool Static
        {
            get { return isStatic; }
            set
            {
                if (body == IntPtr.Zero || value == isStatic)
                    return;
                isStatic = value;
                if (value)
                {
                    Native.dBodySetKinematic(body);
                    Native.dBodySetLinearVel(body, 0, 0, 0);
                    Native.dBodySetAngularVel(body, 0, 0, 0);
                    forces.Clear();
                }
                else
                    Native.dBodySetDynamic(body);
            }
        }

        public override bool Sleeping
        {
            get { return body != IntPtr.Zero && Native.dBodyIsEnabled(body) == 0; }
            set
            {
                if (body == IntPtr.Zero)
                    return;
                if (value)
                    Native.dBodyDisable(body);
                else
                    Native.dBodyEnable(body);
            }
        }

        public override Vector3 Position
        {
            get { return Transform.Translation; }
            set
            {
                if (body != IntPtr.Zero)
                    Native.dBodySetPosition(body, value.X, value.Y, value.Z);
            }
        }

        public override unsafe Matrix Transform
        {
            get
            {
                if (body == IntPtr.Zero)
                    return lastTransform;
                double* r = (double*)Native.dBodyGetRotation(body);
                double* p = (double*)Native.dBodyGetPosition(body);
                return new Matrix()
                {
                    M11 = (float)r[0], M12 = (float)r[1], M13 = (float)r[2],
                    M21 = (float)r[4], M22 = (float)r[5], M23 = (float)r[6],
                    M31 = (float)r[8], M32 = (float)r[9], M33 = (float)r[10],
                    M41 = (float)p[0], M42 = (float)p[1], M43 = (float)p[2],
                    M44 = 1
                };
            }
            set
            {
                if (body == IntPtr.Zero)
                    return;
                Native.dBodySetRotation(body, new double[] {
                    value.M11, value.M12, value.M13, 0,
                    value.M21, value.M22, value.M23, 0,
                    value.M31, value.M32, value.M33, 0 });
                Native.dBodySetPosition(body, value.M41, value.M42, value.M43);
            }
        }

        /// <summary>
        /// Adds a geom of the shape to the body, and its mass at density 1; a plane stays static.
        /// </summary>
        public override void AddShape(ShapeData data)
        {
            if (body == IntPtr.Zero)
                return;
            Native.Mass shapeMass = new Native.Mass();
            IntPtr geom;
            if (data is BoxShapeData)
            {
                Vector3 d = ((BoxShapeData)data).Dimensions;
                geom = Native.dCreateBox(sim.Space, d.X, d.Y, d.Z);
                Native.dMassSetBox(ref shapeMass, 1, d.X, d.Y, d.Z);
            }
            else if (data is SphereShapeData)
            {
                float radius = ((SphereShapeData)data).Radius;
                geom = Native.dCreateSphere(sim.Space, radius);
                Native.dMassSetSphere(ref shapeMass, 1, radius);
            }
            else if (data is PlaneShapeData)
            {
                // The plane moved by its offset: the normal turned, and a point of it carried along.
                PlaneShapeData planeData = (PlaneShapeData)data;
                Vector3 normal = Vector3.Transform(planeData.Plane.Normal, planeData.Offset) - Vector3.Transform(Vector3.Zero, planeData.Offset);
                Vector3 point = Vector3.Transform(planeData.Plane.Normal * -planeData.Plane.D, planeData.Offset);
                geom = Native.dCreatePlane(sim.Space, normal.X, normal.Y, normal.Z, Vector3.Dot(normal, point));
            }
            else
            {
                geom = CreateTriMesh((MeshShapeData)data, ref shapeMass);
            }
            sim.GeomSolids[geom] = this;
            geoms.Add(geom);
            if (data is PlaneShapeData)
                return;
            Native.dGeomSetBody(geom, body);
            if (hasMass)
                Native.dMassAdd(ref mass, ref shapeMass);
            else
                mass = shapeMass;
            hasMass = true;
            Native.dBodySetMass(body, ref mass);
        }

        /// <summary>
        /// A trimesh over pinned copies of the arrays, with the mass of its bounding box.
        /// </summary>
        private IntPtr CreateTriMesh(MeshShapeData mesh, ref Native.Mass shapeMass)
        {
            double[] vertices = new double[mesh.VertexArray.Length * 3];
            Vector3 min = mesh.VertexArray[0], max = mesh.VertexArray[0];
            for (int i = 0; i < mesh.VertexArray.Length; i++)
            {
                Vector3 v = mesh.VertexArray[i];
                vertices[i * 3] = v.X;
                vertices[i * 3 + 1] = v.Y;
                vertices[i * 3 + 2] = v.Z;
                min = new Vector3(Math.Min(min.X, v.X), Math.Min(min.Y, v.Y), Math.Min(min.Z, v.Z));
                max = new Vector3(Math.Max(max.X, v.X), Math.Max(max.Y, v.Y), Math.Max(max.Z, v.Z));
            }
            GCHandle vertexHandle = GCHandle.Alloc(vertices, GCHandleType.Pinned);
            GCHandle indexHandle = GCHandle.Alloc(mesh.TriangleArray.Clone(), GCHandleType.Pinned);
            meshArrays.Add(vertexHandle);
            meshArrays.Add(indexHandle);

            IntPtr data = Native.dGeomTriMeshDataCreate();
            meshData.Add(data);
            Native.dGeomTriMeshDataBuildDouble(data, vertexHandle.AddrOfPinnedObject(), 3 * sizeof(double), mesh.VertexArray.Length,
                indexHandle.AddrOfPinnedObject(), mesh.TriangleArray.Length, 3 * sizeof(int));
            Vector3 size = max - min;
            Native.dMassSetBox(ref shapeMass, 1, size.X, size.Y, size.Z);
            return Native.dCreateTriMesh(sim.Space, data, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// Pushes the solid with the force's Direction on each step for Duration seconds.
        /// </summary>
        public override void AddForce(Force force)
        {
            if (body == IntPtr.Zero || isStatic)
                return;
            Force live = new Force();
            live.Direction = force.Direction;
            live.Duration = force.Duration;
            forces.Add(live);
        }

        internal void ApplyForces(float step)
        {
            for (int i = forces.Count - 1; i >= 0; i--)
            {
                Force force = forces[i];
                Native.dBodyAddForce(body, force.Direction.X, force.Direction.Y, force.Direction.Z);
                force.Duration -= step;
                if (force.Duration < step / 2)
                    forces.RemoveAt(i);
            }
        }

        internal void Destroy()
        {
            lastTransform = Transform;
            foreach (IntPtr geom in geoms)
            {
                sim.GeomSolids.Remove(geom);
                Native.dGeomDestroy(geom);
            }
            foreach (IntPtr data in meshData)
                Native.dGeomTriMeshDataDestroy(data);
            foreach (GCHandle handle in meshArrays)
                handle.Free();
            Native.dBodyDestroy(body);
            body = IntPtr.Zero;
            forces.Clear();
        }
    }

    /// <summary>
    /// ODE's C functions and structures, from its headers in /usr/include/ode.
    /// </summary>
    internal static unsafe class Native
    {
        private const string Lib = "libode.so.8";
        internal const int ContactApprox1 = 0x7000;

        [StructLayout(LayoutKind.Sequential)]
        internal struct Mass
        {
            public double Value;
            public fixed double Centre[4];
            public fixed double Inertia[12];
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct SurfaceParameters
        {
            public int Mode;
            public double Mu, Mu2, Rho, Rho2, RhoN, Bounce, BounceVel, SoftErp, SoftCfm, Motion1, Motion2, MotionN, Slip1, Slip2;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct ContactGeom
        {
            public fixed double Pos[4];
            public fixed double Normal[4];
            public double Depth;
            public IntPtr G1, G2;
            public int Side1, Side2;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct Contact
        {
            public SurfaceParameters Surface;
            public ContactGeom Geom;
            public fixed double FDir1[4];
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void NearCallback(IntPtr data, IntPtr geom1, IntPtr geom2);

        [DllImport(Lib)] internal static extern int dInitODE2(uint flags);
        [DllImport(Lib)] internal static extern int dAllocateODEDataForThread(uint mask);
        [DllImport(Lib)] internal static extern IntPtr dWorldCreate();
        [DllImport(Lib)] internal static extern void dWorldSetGravity(IntPtr world, double x, double y, double z);
        [DllImport(Lib)] internal static extern void dWorldGetGravity(IntPtr world, double[] gravity);
        [DllImport(Lib)] internal static extern int dWorldStep(IntPtr world, double stepsize);
        [DllImport(Lib)] internal static extern IntPtr dHashSpaceCreate(IntPtr space);
        [DllImport(Lib)] internal static extern void dSpaceCollide(IntPtr space, IntPtr data, NearCallback callback);
        [DllImport(Lib)] internal static extern int dCollide(IntPtr geom1, IntPtr geom2, int flags, ContactGeom* contact, int skip);
        [DllImport(Lib)] internal static extern IntPtr dJointGroupCreate(int maxSize);
        [DllImport(Lib)] internal static extern void dJointGroupEmpty(IntPtr group);
        [DllImport(Lib)] internal static extern IntPtr dJointCreateContact(IntPtr world, IntPtr group, Contact* contact);
        [DllImport(Lib)] internal static extern void dJointAttach(IntPtr joint, IntPtr body1, IntPtr body2);
        [DllImport(Lib)] internal static extern IntPtr dBodyCreate(IntPtr world);
        [DllImport(Lib)] internal static extern void dBodyDestroy(IntPtr body);
        [DllImport(Lib)] internal static extern void dBodySetPosition(IntPtr body, double x, double y, double z);
        [DllImport(Lib)] internal static extern IntPtr dBodyGetPosition(IntPtr body);
        [DllImport(Lib)] internal static extern void dBodySetRotation(IntPtr body, double[] rotation);
        [DllImport(Lib)] internal static extern IntPtr dBodyGetRotation(IntPtr body);
        [DllImport(Lib)] internal static extern void dBodySetLinearVel(IntPtr body, double x, double y, double z);
        [DllImport(Lib)] internal static extern void dBodySetAngularVel(IntPtr body, double x, double y, double z);
        [DllImport(Lib)] internal static extern void dBodyAddForce(IntPtr body, double x, double y, double z);
        [DllImport(Lib)] internal static extern void dBodySetMass(IntPtr body, ref Mass mass);
        [DllImport(Lib)] internal static extern void dBodySetKinematic(IntPtr body);
        [DllImport(Lib)] internal static extern void dBodySetDynamic(IntPtr body);
        [DllImport(Lib)] internal static extern int dBodyIsKinematic(IntPtr body);
        [DllImport(Lib)] internal static extern void dBodyEnable(IntPtr body);
        [DllImport(Lib)] internal static extern void dBodyDisable(IntPtr body);
        [DllImport(Lib)] internal static extern int dBodyIsEnabled(IntPtr body);
        [DllImport(Lib)] internal static extern void dMassSetBox(ref Mass mass, double density, double lx, double ly, double lz);
        [DllImport(Lib)] internal static extern void dMassSetSphere(ref Mass mass, double density, double radius);
        [DllImport(Lib)] internal static extern void dMassAdd(ref Mass a, ref Mass b);
        [DllImport(Lib)] internal static extern IntPtr dCreateBox(IntPtr space, double lx, double ly, double lz);
        [DllImport(Lib)] internal static extern IntPtr dCreateSphere(IntPtr space, double radius);
        [DllImport(Lib)] internal static extern IntPtr dCreatePlane(IntPtr space, double a, double b, double c, double d);
        [DllImport(Lib)] internal static extern IntPtr dGeomTriMeshDataCreate();
        [DllImport(Lib)] internal static extern void dGeomTriMeshDataDestroy(IntPtr data);
        [DllImport(Lib)] internal static extern void dGeomTriMeshDataBuildDouble(IntPtr data, IntPtr vertices, int vertexStride, int vertexCount, IntPtr indices, int indexCount, int triStride);
        [DllImport(Lib)] internal static extern IntPtr dCreateTriMesh(IntPtr space, IntPtr data, IntPtr callback, IntPtr arrayCallback, IntPtr rayCallback);
        [DllImport(Lib)] internal static extern void dGeomSetBody(IntPtr geom, IntPtr body);
        [DllImport(Lib)] internal static extern IntPtr dGeomGetBody(IntPtr geom);
        [DllImport(Lib)] internal static extern void dGeomDestroy(IntPtr geom);
    }
}
