using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using XnaDevRu.Physics;

namespace Physics.Test
{
    /// <summary>
    /// Box entity: a textured box mesh for drawing and a box shape for physics, both centred on
    /// the origin with the same full dimensions.
    /// </summary>
    public class BoxEntity : Entity
    {
        /// <summary>
        /// Corners of each face, counter-clockwise seen from outside; bit 0 of a corner is +X,
        /// bit 1 +Y and bit 2 +Z. The faces are +X, -X, +Y, -Y, +Z, -Z.
        /// </summary>
        static readonly int[] faces = { 1, 3, 7, 5, 0, 4, 6, 2, 2, 6, 7, 3, 0, 1, 5, 4, 4, 5, 7, 6, 0, 2, 3, 1 };

        private VertexPositionTexture[] verts;

        public BoxEntity(Simulator s, Vector3 dim, Texture2D tex)
            : base(s, tex)
        {
            verts = CreateBox(dim);
            mSolid = s.CreateSolid();

            BoxShapeData shapeData = new BoxShapeData();
            shapeData.Dimensions = dim;

            mSolid.AddShape(shapeData);
        }

        public override void Draw(GraphicsDeviceManager gfx)
        {
            gfx.GraphicsDevice.DrawUserPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, verts, 0, 12);
        }

        /// <summary>
        /// Builds 12 triangles, 36 vertices: each face splits into corners 0, 1, 2 and 0, 2, 3,
        /// and is mapped to the whole texture.
        /// </summary>
        static VertexPositionTexture[] CreateBox(Vector3 dim)
        {
            VertexPositionTexture[] verts = new VertexPositionTexture[36];
            Vector2[] uv = { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
            int[] split = { 0, 1, 2, 0, 2, 3 };

            for (int k = 0; k < verts.Length; k++)
            {
                int corner = split[k % 6];
                int bits = faces[k / 6 * 4 + corner];
                Vector3 unit = new Vector3((bits & 1) != 0 ? 1 : -1, (bits & 2) != 0 ? 1 : -1, (bits & 4) != 0 ? 1 : -1);
                verts[k] = new VertexPositionTexture(unit * dim * .5f, uv[corner]);
            }
            return verts;
        }
    }
}
