using Microsoft.Xna.Framework;
using XnaDevRu.Physics;
using XnaDevRu.Physics.Ode;
using Xunit;

namespace Physics.Test.Tests
{
    public class EntityTests
    {
        /// <summary>
        /// Each entity's solid has the entity's shape: the ball and the pyramid come to rest on the
        /// static box; a destroyed entity keeps its last pose.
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

            for (int i = 0; i < 200; i++)
                sim.Simulate(0.01f);
            ball.Update();
            pyramid.Update();
            Assert.Equal(1f, ball.Position.Y, 1);
            Assert.Equal(0.5f, pyramid.Position.Y, 1);

            ball.Destory();
            Assert.Equal(2, sim.NumSolids);
            sim.Simulate(0.5f);
            ball.Update();
            Assert.Equal(1f, ball.Position.Y, 1);
        }
    }
}
