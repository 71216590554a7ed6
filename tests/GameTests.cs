using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Physics.Test.Tests
{
    /// <summary>
    /// What the game does, one test each, through the real game.
    /// </summary>
    public class GameTests
    {
        [Fact]
        public void StartBuildsTheBoard()
        {
            using (TestGame game = new TestGame())
            {
                game.Run(0.02);
                // The 153 boxes counted in DrawDrawsEveryEntity and the ball make 154.
                Assert.Equal(154, game.Sim.NumSolids);
                Assert.Equal("154 solids in simulation", game.Window.Title);
            }
        }

        [Fact]
        public void BallFallsAndRestsOnTheStartTile()
        {
            using (TestGame game = new TestGame())
            {
                game.Run(3);
                AssertNear(new Vector3(-4, 0.5f, -4), game.Ball.Solid.Position);
            }
        }

        [Fact]
        public void ArrowKeysRollTheBallUntilABlockStopsIt()
        {
            using (TestGame game = new TestGame())
            {
                game.Run(2);
                // Up stays held through every later Run until the state is replaced.
                Keyboard.SetState(new KeyboardState(Keys.Up));
                game.Run(0.3);
                Vector3 p = game.Ball.Solid.Position;
                Assert.True(p.Z > -3.9f);
                Assert.Equal(-4, p.X, 2);
                // The block on cell [1,3] stops the ball on [1,2].
                game.Run(2);
                Assert.Equal(-2.8f, game.Ball.Solid.Position.Z, 1);

                Keyboard.SetState(new KeyboardState(Keys.Left));
                game.Run(0.3);
                Keyboard.SetState(new KeyboardState());
                Assert.True(game.Ball.Solid.Position.X > -3.9f);
            }
        }

        [Fact]
        public void BallThroughAGapEndsTheGame()
        {
            using (TestGame game = new TestGame())
            {
                game.Ball.Position = new Vector3(-4, 1, -1);
                game.Run(2);
                Assert.Equal("game OVER", game.Window.Title);
                // One solid fewer than the 154 at start.
                Assert.Equal(153, game.Sim.NumSolids);
                Assert.True(game.Ball.Position.Y < -6);
                game.Run(1);
                // A further second leaves the title unchanged, so the end of the game sticks.
                Assert.Equal("game OVER", game.Window.Title);
            }
        }

        [Fact]
        public void BallOnTheFinishTileWins()
        {
            using (TestGame game = new TestGame())
            {
                // Dropped at x 4, z 4, the corner opposite the start tile at -4, -4.
                game.Ball.Position = new Vector3(4, 1, 4);
                game.Run(1);
                Assert.Equal("you WIN !", game.Window.Title);
            }
        }

        [Fact]
        public void FpsCounterReadsEachWindowAfresh()
        {
            using (TestGame game = new TestGame())
            {
                fpsComponent fps = game.Components.OfType<fpsComponent>().Single();
                for (int window = 0; window < 3; window++)
                {
                    // 0.52 s in 0.04 s frames is 13 frames, and 1 / 0.04 gives 25 fps in each of
                    // the three windows.
                    game.Run(0.52, 0.04);
                    Assert.Equal(25, fps.FPS, 2);
                }

                int sprites = game.Device.SpritesDrawn;
                game.Run(0.04, 0.04);
                // One sprite per character: "fps : 25.00" has 11.
                Assert.Equal("fps : 25.00".Length, game.Device.SpritesDrawn - sprites);

                fps.ShowMethod = fpsComponent.ShowMethodEnum.TitleBar;
                game.Run(0.04, 0.04);
                // The title bar shows the rate without decimals.
                Assert.Equal("FPS : 25", game.Window.Title);
            }
        }

        [Fact]
        public void DrawDrawsEveryEntity()
        {
            using (TestGame game = new TestGame())
            {
                game.Run(0.02);
                // The counter is cumulative, so only the second Run's primitives are measured.
                int drawn = game.Device.PrimitivesDrawn;
                game.Run(0.02);
                // 153 boxes of 12 triangles and the ball's 216.
                Assert.Equal(153 * 12 + 216, game.Device.PrimitivesDrawn - drawn);
            }
        }

        [Fact]
        public void TextureCacheLoadsEachFileOnce()
        {
            using (TestGame game = new TestGame())
            {
                Assert.Same(XNATestGame.TextureCache["Textures\\xpa.dds"], XNATestGame.TextureCache["Textures\\xpa.dds"]);
                // A missing file raises FileNotFoundException through the cache.
                Assert.Throws<FileNotFoundException>(() => XNATestGame.TextureCache["Textures\\missing.dds"]);
            }
        }

        static void AssertNear(Vector3 expected, Vector3 actual)
        {
            // Each component is compared rounded to one decimal place.
            Assert.Equal(expected.X, actual.X, 1);
            Assert.Equal(expected.Y, actual.Y, 1);
            Assert.Equal(expected.Z, actual.Z, 1);
        }
    }
}
