/*
 * Draws a square grid of coloured lines and adds a matching collision plane to the simulator. The
 * constructor transforms the grid by the given matrix, but the collision plane is always the XZ
 * plane through the origin, whatever matrix is passed. Draw renders the grid with depth testing
 * turned off, then restores the device's earlier state.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using XnaDevRu.Physics;

namespace Physics.Test
{
    public class PlaneEntity : Entity
    {
        private VertexPositionColor[] gridPoints;

        #region Fields

        public static VertexDeclaration VDecl;
        public Color color;

        private int _density;

        #endregion

        public PlaneEntity(Simulator s, Matrix mat)
            : base(s, null)
        {
            // The colour must be set before Rebuild, which stores it in every vertex; a later
            // change to color only shows after Rebuild is called again.
            color = Color.LightBlue;
            Rebuild(10, 1, mat);
            mSolid = s.CreateSolid();
            Vector3 a = new Vector3(1, 0, 1);
            Vector3 b = new Vector3(0, 0, 1);
            Vector3 c = new Vector3(1, 0, 0);
            // The three points lie in y = 0, so the collision plane is the XZ plane through the
            // origin, facing up.
            Plane pl = new Plane(a, c, b);
            PlaneShapeData p = new PlaneShapeData(pl);
            p.Offset = Matrix.Identity;
            mSolid.AddShape(p);
        }

        public void Rebuild(int density, float scale, Matrix mat)
        {
            _density = density;
            // Each of the density+1 steps adds two segments, one along Z and one along X, so four
            // vertices per step; density 10 gives 44 vertices.
            gridPoints = new VertexPositionColor[(density + 1) * 4];

            float halfDensity = density * 0.5f;
            for (int i = 0; i < density + 1; i++)
            {
                // rw runs from -halfDensity to +halfDensity, so with density 10 it runs from -5 to
                // 5 and the grid is centred before mat moves it.
                float rw = i - halfDensity;
                int arrayIndex = i * 4;

                // H
                Vector3 vec = Vector3.Transform(new Vector3(rw * scale, 0, halfDensity * scale), mat);
                gridPoints[arrayIndex] = new VertexPositionColor(vec, color);
                vec = Vector3.Transform(new Vector3(rw * scale, 0, -halfDensity * scale), mat);
                gridPoints[arrayIndex + 1] = new VertexPositionColor(vec, color);

                // W
                vec = Vector3.Transform(new Vector3(halfDensity * scale, 0, rw * scale), mat);
                gridPoints[arrayIndex + 2] = new VertexPositionColor(vec, color);
                vec = Vector3.Transform(new Vector3(-halfDensity * scale, 0, rw * scale), mat);
                gridPoints[arrayIndex + 3] = new VertexPositionColor(vec, color);
            }
        }

        public override void Draw(GraphicsDeviceManager gfx)
        {
            VertexDeclaration vps = gfx.GraphicsDevice.VertexDeclaration;
            if (VDecl == null) VDecl = new VertexDeclaration(gfx.GraphicsDevice, VertexPositionColor.VertexElements);
            gfx.GraphicsDevice.VertexDeclaration = VDecl;
            gfx.GraphicsDevice.RenderState.DepthBufferEnable = false;
            // The count is in lines, not vertices: density 10 gives (10+1)*2 = 22 lines, which
            // uses all 44 vertices.
            gfx.GraphicsDevice.DrawUserPrimitives(PrimitiveType.LineList, gridPoints, 0, (_density + 1) * 2);
            gfx.GraphicsDevice.RenderState.DepthBufferEnable = true;
            gfx.GraphicsDevice.VertexDeclaration = vps;
        }

    }
}
