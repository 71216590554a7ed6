/*
 * Base class for a drawable object tied to a physics Solid. Update copies the Solid's transform
 * into WorldMatrix, which subclasses use when drawing. The Position setter writes both the matrix
 * and the Solid. Static, the Position setter and Update do nothing until a Solid is attached with
 * AttachToSolid or set by a subclass. Destroy passes the Solid to the simulator's DestroySolid.
 */
using XnaDevRu.Physics;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Physics.Test
{
    public abstract class Entity
    {
        public Matrix WorldMatrix;
        protected Solid mSolid;
        protected Simulator sim;

        public Texture2D Texture;

        public Entity(Simulator s, Texture2D tex)
        {
            sim = s;
            Texture = tex;
        }

        public abstract void Draw(GraphicsDeviceManager gfx);

        public virtual void Destroy()
        {
            sim.DestroySolid(mSolid);
        }

        public void Update()
        {
            if (mSolid == null) return;
            WorldMatrix = mSolid.Transform;
        }


        public void AttachToSolid(Solid solid)
        {
            mSolid = solid;
        }

        public virtual bool Static { set { if (mSolid == null) return; mSolid.Static = value; } }

        /// <summary>
        /// The getter reads the last copied matrix, so it only follows the Solid after Update runs.
        /// </summary>
        public Vector3 Position { get { return WorldMatrix.Translation; } set { if (mSolid == null) return; WorldMatrix.Translation = value; mSolid.Position = value; } }

        public Solid Solid
        {
            get
            {
                return mSolid;
            }
        }
    }
}
