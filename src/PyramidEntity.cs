/*
 * Builds a square-based pyramid entity. It is drawn as an 18-vertex textured triangle list and
 * simulated as a triangle mesh made from the same five corner points. The constructor must call
 * CreatePyramid before building the shape, because that call also fills the vertices and indices
 * fields that the mesh data reads. Draw submits six triangles: four sides and a base of two.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using XnaDevRu.Physics;

namespace Physics.Test
{
    public class PyramidEntity : Entity
    {
        VertexPositionTexture[] verts;
        private Vector3[] vertices;
        private int[] indices;

        public PyramidEntity(Vector3 dim, Simulator s, Texture2D tex)
            : base(s, tex)
        {
            verts = CreatePyramid(dim);

            // The solid is created first and only then gets the mesh shape.
            mSolid = s.CreateSolid();

            MeshShapeData shapeData = new MeshShapeData();
            shapeData.TriangleArray = indices;
            shapeData.VertexArray = vertices;

            mSolid.AddShape(shapeData);
        }

        public override void Draw(GraphicsDeviceManager gfx)
        {
            gfx.GraphicsDevice.DrawUserPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, verts, 0, 6);
        }

        public override void Destroy()
        {
            base.Destroy();
            verts = null;
        }

        static VertexPositionTexture Create(Vector3 p, float tx, float ty)
        {
            // Drawn vertices use the same points as the physics mesh.
            return new VertexPositionTexture(p, new Vector2(tx, ty));
        }

        VertexPositionTexture[] CreatePyramid(Vector3 scale)
        {
            VertexPositionTexture[] verts = new VertexPositionTexture[18];

            // The scale multiplies each axis separately: with a scale of (1,1,1) the apex is at
            // height 2 and the base square runs from -1 to 1 on X and Z at y=0.
            Vector3 p0 = new Vector3(0, 2, 0) * scale;
            Vector3 p1 = new Vector3(-1, 0, -1) * scale;
            Vector3 p2 = new Vector3(-1, 0, 1) * scale;
            Vector3 p3 = new Vector3(1, 0, 1) * scale;
            Vector3 p4 = new Vector3(1, 0, -1) * scale;

            vertices = new Vector3[] { p0, p1, p2, p3, p4 };
            // Eighteen indices make six triangles in the same order as verts below: each side ends
            // at the apex (index 0), and the base is 1,2,3 and 3,4,1.
            indices = new int[] { 1, 2, 0, 2, 3, 0, 3, 4, 0, 4, 1, 0, 1, 2, 3, 3, 4, 1 };

            // Each side maps its two base corners to texture corners and the apex to the texture
            // centre (0.5, 0.5).
            verts[0] = Create(p1, .0f, .0f);
            verts[1] = Create(p2, .0f, 1f);
            verts[2] = Create(p0, .5f, .5f);

            verts[3] = Create(p2, .0f, 1f);
            verts[4] = Create(p3, 1f, 1f);
            verts[5] = Create(p0, .5f, .5f);

            verts[6] = Create(p3, 1f, 1f);
            verts[7] = Create(p4, 1f, .0f);
            verts[8] = Create(p0, .5f, .5f);

            verts[9] = Create(p4, 1f, .0f);
            verts[10] = Create(p1, .0f, .0f);
            verts[11] = Create(p0, .5f, .5f);

            // Each base triangle takes its own corner coordinates, so the base shows the texture
            // across the whole square.
            verts[12] = Create(p3, .0f, .0f);
            verts[13] = Create(p2, .0f, 1f);
            verts[14] = Create(p1, 1f, 1f);

            verts[15] = Create(p1, 1f, 1f);
            verts[16] = Create(p4, 1f, .0f);
            verts[17] = Create(p3, .0f, .0f);
            return verts;
        }
    }
}
