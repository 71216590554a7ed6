using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XnaDevRu.Physics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Physics.Test.Tests
{
    /// <summary>
    /// The real game, driven frame by frame without Run.
    /// </summary>
    public class TestGame : XNATestGame
    {
        private TimeSpan total = TimeSpan.Zero;

        public TestGame()
        {
            XNATestGame.finish = false;
            Initialize();
            BeginRun();
        }

        public Simulator Sim { get { return (Simulator)Field("sim"); } }
        public Entity Ball { get { return ((BoardMap)Field("map")).sphere; } }
        public GraphicsDevice Device { get { return ((GraphicsDeviceManager)Field("gfx")).GraphicsDevice; } }

        /// <summary>
        /// Runs frames of the given length, an Update and a Draw each, for the given time.
        /// </summary>
        public void Run(double seconds, double frame = 0.02)
        {
            for (int i = 0; i < (int)Math.Round(seconds / frame); i++)
            {
                total += TimeSpan.FromSeconds(frame);
                GameTime time = new GameTime(total, TimeSpan.FromSeconds(frame));
                Update(time);
                Draw(time);
            }
        }

        private object Field(string name)
        {
            return typeof(XNATestGame).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
        }
    }
}
