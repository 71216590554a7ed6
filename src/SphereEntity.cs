/*
 * Creates a textured sphere entity whose drawn mesh and physics sphere share one radius, half the
 * value passed in. CreateSphere builds a UV sphere as a flat triangle list. It sweeps slices
 * around the Z axis and keeps only the previous and current columns of ring points in a two-row
 * buffer. It joins each pair of columns with quads and uses single triangles at the poles. Draw
 * falls back to a point list when the entity has no texture.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using XnaDevRu.Physics;

namespace Physics.Test
{
    public class SphereEntity : Entity
    {
        private VertexPositionTexture[] verts;

        public SphereEntity(float radius, Simulator s, Texture2D tex)
            : base(s, tex)
        {
            // The argument is treated as a diameter: 0.7 becomes a radius of 0.35 for both the
            // mesh and the physics shape.
            radius /= 2;
            verts = CreateSphere(radius, 12, 10);
            mSolid = s.CreateSolid();

            SphereShapeData shapeData = new SphereShapeData();
            shapeData.Radius = radius;

            mSolid.AddShape(shapeData);
        }

        /// <summary>
        /// Three vertices per triangle; with 12 slices and 10 stacks that is 648 / 3 = 216.
        /// </summary>
        public int TrianglesCount { get { return verts.Length / 3; } }

        public VertexPositionTexture[] CreateSphere(float radius, int slices, int stacks) 
        { 
            // Fewer than 2 stacks or 3 slices cannot close a sphere, so those inputs throw.
            if (stacks < 2 || slices < 3) { 
                throw new System.InvalidOperationException("insufficient stacks or slices"); 
            } 
 
            // Each slice yields 2·(stacks−1) triangles, because the two pole rows give one
            // triangle each instead of two: 12 slices and 10 stacks need 3·12·2·9 = 648 entries.
            Vector3[] vertices = new Vector3[3 * slices * 2 * (stacks - 1)]; 
            Vector2[] texcoords = new Vector2[3 * slices * 2 * (stacks - 1)];

            // Row i holds the previous column and row j the one being built; they swap roles each
            // slice through n % 2, so only two columns are ever stored.
            Vector3[,] up_down = new Vector3[2, stacks + 1];
            Vector2[,] up_downUV = new Vector2[2, stacks + 1];

            // Seeds the column at angle 0 in the XZ plane, from (0,0,1) at m=0 to about (0,0,-1)
            // at m=stacks.
            for (int m = 0; m <= stacks; m++)
            {
                up_down[0, m] = new Vector3();
                up_down[0, m].X = (float)Math.Sin(m * Math.PI / stacks);
                up_down[0, m].Y = 0;
                up_down[0, m].Z = (float)Math.Cos(m * Math.PI / stacks);

                up_downUV[0, m] = new Vector2();
                up_downUV[0, m].X = 0;
                up_downUV[0, m].Y = 1 - 1.0f * m / stacks; 

            }

            int k = 0;
            for (int n = 0; n < slices; n++) 
            { 
                int i = n % 2; 
                int j = (n + 1) % 2; 

                // Every column starts at the same pole point (0,0,1); only its u coordinate,
                // (n+1)/slices, changes.
                up_down[j, 0] = new Vector3(.0f, .0f, 1);
                up_downUV[j, 0] = new Vector2(1.0f * (n + 1) / slices, 1);

                for (int m = 0; m < stacks; m++) 
                { 
                    // Z is copied from the previous column's point in the same ring, because Z
                    // depends only on the ring and not on the angle around the axis.
                    up_down[j, m + 1] = new Vector3(
                        (float)(Math.Cos(2 * (n + 1) * Math.PI / slices) * Math.Sin((m + 1) * Math.PI / stacks)),
                        (float)(Math.Sin(2 * (n + 1) * Math.PI / slices) * Math.Sin((m + 1) * Math.PI / stacks)),
                        up_down[i, m + 1].Z);

                    up_downUV[j, m + 1] = new Vector2(1.0f * (n + 1) / slices, 1 - 1.0f * (m + 1) / stacks);

                    // At m=0 the two points at the north pole coincide, so the first triangle is
                    // skipped; at m=stacks−1 the second triangle is skipped for the same reason at
                    // the south pole.
                    if (m > 0) 
                    { 
                        vertices[k] = up_down[i, m];
                        texcoords[k++] = up_downUV[i, m];

                        vertices[k] = up_down[i, m + 1];
                        texcoords[k++] = up_downUV[i, m + 1];

                        vertices[k] = up_down[j, m];
                        texcoords[k++] = up_downUV[j, m];
                    } 
 
                    if (m < stacks - 1)
                    { 
                        vertices[k] = up_down[j, m];
                        texcoords[k++] = up_downUV[j, m];

                        vertices[k] = up_down[i, m + 1];
                        texcoords[k++] = up_downUV[i, m + 1];

                        vertices[k] = up_down[j, m + 1];
                        texcoords[k++] = up_downUV[j, m + 1];
                    } 
                } 
            } 

            // Points are built on a unit sphere and scaled by radius only here.
            VertexPositionTexture[] sphere = new VertexPositionTexture[vertices.Length];
            for(int i = 0; i < sphere.Length; ++i)
                sphere[i] = new VertexPositionTexture(vertices[i] * radius, texcoords[i]);
            return sphere; 
        }

        public override void Draw(GraphicsDeviceManager gfx)
        {
            // Without a texture, every vertex is drawn as a point rather than as triangles.
            if (Texture == null)
                gfx.GraphicsDevice.DrawUserPrimitives<VertexPositionTexture>(PrimitiveType.PointList, verts, 0, verts.Length);
            else
                gfx.GraphicsDevice.DrawUserPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, verts, 0, TrianglesCount);
        }

        public override void Destroy()
        {
            base.Destroy();
            verts = null;
        }
    }
}
