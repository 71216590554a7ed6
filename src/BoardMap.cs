/*
 * Builds the playing field from a 10×10 grid of integers and turns each cell into static box
 * entities centred on the origin, which it adds to the caller's list. Cell value 0 gives a plain
 * tile and 1 gives a tile with a raised block on it. Value 3 gives the start tile plus the ball
 * dropped above it with a small upward impulse, and 5 gives the finish tile with a collision
 * handler. Any other value, such as 2, creates nothing, so that cell is an open gap. The ball is
 * held in the public sphere field for the game loop to steer, and that field is set only after
 * Init has met a 3.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using XnaDevRu.Physics;

namespace Physics.Test
{
    public class BoardMap
    {
        private const int size = 10;
        /// <summary>
        /// Static copy of size that sets both the loop bounds and the centring offset; it must not
        /// exceed either dimension of level, or indexing throws.
        /// </summary>
        private static int dim = size;

        /// <summary>
        /// Grid read as level[row, col]; the row becomes the world X offset and the column the Z
        /// offset.
        /// </summary>
        private int[,] level;

        private Simulator sim;

        /// <summary>
        /// Stays null until Init reaches a start cell; if the grid held several 3s, the last one
        /// scanned would overwrite the earlier balls here.
        /// </summary>
        public Entity sphere;

        /// <summary>
        /// The start cell 3 sits at [1,1] and the finish cell 5 at [9,9].
        /// </summary>
        static int[,] level1 = { { 1, 1, 1, 1, 1, 1, 0, 1, 1, 1 }, 
                                 { 1, 3, 0, 1, 2, 1, 0, 1, 1, 1 },
                                 { 1, 0, 0, 1, 0, 1, 0, 1, 0, 1 },
                                 { 1, 1, 0, 1, 0, 0, 0, 0, 0, 1 },
                                 { 1, 1, 0, 0, 0, 1, 0, 1, 0, 1 }, 
                                 { 1, 1, 2, 1, 0, 1, 0, 1, 1, 1 },
                                 { 1, 1, 1, 1, 0, 1, 1, 1, 1, 1 },
                                 { 1, 0, 0, 0, 0, 0, 2, 1, 1, 0 },
                                 { 1, 2, 1, 0, 1, 0, 0, 0, 0, 0 },
                                 { 1, 1, 1, 0, 1, 0, 1, 0, 1, 5 } };

        public BoardMap(Simulator sim)
        {
            this.sim = sim;
            level = level1;
        }

        public void Init(List<Entity> entities, TextureCache cache)
        {
            // With dim 10, halfDim is 5: cell (0,0) lands at (-5,0,-5) and cell (9,9) at (4,0,4),
            // so the board spans -5 to 4 on both axes.
            int halfDim = dim / 2;

            for (int row = 0; row < dim; row++)
            {
                for (int col = 0; col < dim; col++)
                {
                    int stoneType = level[row, col];

                    Entity ent;

                    // blue stone
                    if (stoneType == 0)
                    {
                        ent = CreateBoxEntity(cache["Textures\\xpa.dds"]);
                        ent.Position = new Vector3(row - halfDim, 0, col - halfDim);
                        ent.Static = true;
                        entities.Add(ent);
                    }
 
                     // black spot
                    if (stoneType == 1)
                    {
                        ent = CreateBoxEntity(cache["Textures\\xpa.dds"]);
                        ent.Position = new Vector3(row - halfDim, 0, col - halfDim);
                        ent.Static = true;
                        entities.Add(ent);

                        // The 0.5-tall block centred 0.3 above the tile stands up out of the
                        // floor, blocking the ball on this cell.
                        Entity ent2 = CreateSmallBoxEntity(cache["Textures\\tex1.dds"]);
                        ent2.Position = new Vector3(row - halfDim, 0.3f, col - halfDim);
                        ent2.Static = true;
                        entities.Add(ent2);
                    }

                    // start stone
                    if (stoneType == 3)
                    {
                        ent = CreateBoxEntity(cache["Textures\\start.dds"]);

                        // change tex coord direction
                        Matrix rotMatrix = Matrix.CreateRotationZ(MathHelper.ToRadians(180));
                        ent.Solid.Transform *= rotMatrix;

                        ent.Solid.Name = "start";
                        ent.Position = new Vector3(row - halfDim, 0, col - halfDim);
                        ent.Static = true;
                        entities.Add(ent);

                        // create sphere on start point
                        sphere = CreateSphereEntity(cache["Textures\\tex3.dds"], 0.7f);
                        // CollisionHandler counts a collision as a win only when the other solid
                        // has a non-null Tag, so tagging the ball is what lets it trigger the
                        // finish.
                        sphere.Solid.Tag = this;
                        // Placed 5 units above the start tile, so the ball falls onto it at the
                        // beginning.
                        sphere.Position = new Vector3(row - halfDim, 5, col - halfDim);
                        entities.Add(sphere);

                        // add initial move
                        Force force = new Force();
                        force.Duration = 0.2f;
                        force.Type = ForceType.AddImpulse;
                        force.Direction = new Vector3(0, 0.1f, 0);

                        // The impulse points straight up at 0.1 for 0.2 seconds, a light nudge
                        // with no sideways part.
                        sphere.Solid.AddForce(force);
                    }
                    // finish stone
                    if (stoneType == 5)
                    {
                        ent = CreateBoxEntity(cache["Textures\\box.dds"]);

                        // change tex coord direction
                        Matrix rotMatrix = Matrix.CreateRotationZ(MathHelper.ToRadians(180));
                        ent.Solid.Transform = rotMatrix;

                        ent.Solid.Name = "finish";

                        ent.Solid.Tag = this;

                        // Only the finish tile gets a handler, so only collisions involving this
                        // solid can set the win flag.
                        ent.Solid.CollisionEventHandler = new CollisionHandler();

                        ent.Position = new Vector3(row - halfDim, 0, col - halfDim);
                        ent.Static = true;
                        entities.Add(ent);
                    }

                }
            }
        }

        /// <summary>
        /// A 0.97 footprint on cells 1 unit apart leaves a 0.03 gap between neighbouring tiles;
        /// tiles are 0.3 thick.
        /// </summary>
        private BoxEntity CreateBoxEntity(Texture2D boxTex)
         {
             BoxEntity ent = new BoxEntity(sim, new Vector3(0.97f, 0.3f, 0.97f), boxTex);
             ent.Solid.Name = "box";

             return ent;
         }
        /// <summary>
        /// Raised blocks are 0.9 wide and 0.5 tall.
        /// </summary>
        private BoxEntity CreateSmallBoxEntity(Texture2D boxTex)
        {
            BoxEntity ent = new BoxEntity(sim, new Vector3(0.9f, 0.5f, 0.9f), boxTex);
            ent.Solid.Name = "small box";

            return ent;
        }
        /// <summary>
        /// SphereEntity halves the value it is given, so the 0.7 passed for the ball gives a radius
        /// of 0.35 in both drawing and physics.
        /// </summary>
        private SphereEntity CreateSphereEntity(Texture2D tex, float radius)
        {
            SphereEntity sphere = new SphereEntity(radius, sim, tex);
            sphere.Solid.Name = "sphere";

            return sphere;
        }
    }
}
