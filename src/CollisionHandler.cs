/*
 * When its solid collides with any solid whose Tag is non-null, sets the game's static finish
 * flag, which Update reads as a win.
 */
using XnaDevRu.Physics;

namespace Physics.Test
{
    public class CollisionHandler : CollisionEventProcessor
    {
        public CollisionHandler()
            :base() { }


        public override void HandleCollisionEvent(CollisionEvent e)
        {
            if (e.OtherSolid.Tag != null)
            {
                XNATestGame.finish = true;
            }
        }
    }
}
