/*
 * Tests the input rules and the entity meshes that the game depends on. The input tests set
 * keyboard, mouse and pad states, then call InputManager.Update once per simulated frame and read
 * its static queries. Those queries compare the current frame with the one before. The mesh tests
 * build entities on a fresh ODE simulator and check the generated vertices. Private vertex fields
 * are read through reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaDevRu.Physics;
using XnaDevRu.Physics.Ode;
using Xunit;

namespace Physics.Test.Tests
{
    /// <summary>
    /// The rules that the game rests on: input polling and the entities' meshes.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void KeysAndMouseButtonsPressOnceOrRepeat()
        {
            // The Game only hosts the InputManager component and is disposed when the test ends.
            using (Game game = new Game())
            {
                InputManager input = new InputManager(game);
                // Initialize runs before the first Update, so the first frame is compared against
                // whatever state Initialize recorded.
                input.Initialize();

                Keyboard.SetState(new KeyboardState(Keys.Up));
                Mouse.SetState(new MouseState(300, 200, 0, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
                // Update is given a null GameTime, so these input checks cannot depend on frame
                // timing.
                input.Update(null);
                // Passing false asks whether the key went down this frame, which is true on its
                // first held frame only.
                Assert.True(InputManager.IsKeyDown(Keys.Up, false));
                Assert.False(InputManager.WasKeyDown(Keys.Up));
                Assert.True(InputManager.MouseLeftBtnDown(false));

                Mouse.SetState(new MouseState(312, 195, 120, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
                input.Update(null);
                // Up is still held, so the single-press form turns false while the repeating
                // default form stays true.
                Assert.False(InputManager.IsKeyDown(Keys.Up, false));
                Assert.True(InputManager.IsKeyDown(Keys.Up));
                Assert.True(InputManager.WasKeyDown(Keys.Up));
                Assert.False(InputManager.MouseLeftBtnDown(false));
                Assert.True(InputManager.MouseLeftBtnDown());
                // The relative position is the change since the last frame: (312 − 300, 195 − 200)
                // = (12, −5). Scroll works the same way: 120 − 0 = 120.
                Assert.Equal(new Vector2(12, -5), InputManager.MouseRelativePosition());
                Assert.Equal(120, InputManager.MouseRelativeScrollPosition());

                Keyboard.SetState(new KeyboardState());
                input.Update(null);
                Assert.False(InputManager.IsKeyDown(Keys.Up));
                Assert.True(InputManager.WasKeyDown(Keys.Up));
                // The mouse state did not change this frame, so every relative value falls back to
                // 0.
                Assert.Equal(0, InputManager.MouseRelativeXPosition());
                Assert.Equal(0, InputManager.MouseRelativeScrollPosition());
            }
        }

        [Fact]
        public void PadConnectsAndReportsStickAndTriggerChanges()
        {
            using (Game game = new Game())
            {
                InputManager input = new InputManager(game);
                input.Initialize();
                Assert.False(InputManager.ControllerConnected(PlayerIndex.One));

                GamePad.SetState(PlayerIndex.One, Pad(0.2f, 0.1f, Buttons.A));
                input.Update(null);
                // Connection is reported as new only on the first frame a connected state appears.
                Assert.True(InputManager.ControllerConnectedThisFrame(PlayerIndex.One));
                Assert.True(InputManager.ControllerABtnDown(PlayerIndex.One, false));

                GamePad.SetState(PlayerIndex.One, Pad(0.5f, 0.4f, Buttons.A));
                input.Update(null);
                Assert.False(InputManager.ControllerConnectedThisFrame(PlayerIndex.One));
                Assert.True(InputManager.ControllerConnected(PlayerIndex.One));
                Assert.False(InputManager.ControllerABtnDown(PlayerIndex.One, false));
                // Relative stick and trigger values are frame differences: 0.5 − 0.2 = 0.3 and 0.4
                // − 0.1 = 0.3, compared to four decimal places.
                Assert.Equal(0.3f, InputManager.ControllerLeftStickRelative(PlayerIndex.One).X, 4);
                Assert.Equal(0.3f, InputManager.ControllerLeftTriggerRelative(PlayerIndex.One), 4);
                Assert.False(InputManager.ControllerConnected(PlayerIndex.Two));

                // Resets player one's pad to the default state so the injected state does not
                // carry into other tests.
                GamePad.SetState(PlayerIndex.One, new GamePadState());
            }
        }

        /// <summary>
        /// Builds a pad state with the left stick's X axis, the left trigger and the given buttons
        /// set, and everything else at rest.
        /// </summary>
        static GamePadState Pad(float stickX, float trigger, Buttons buttons)
        {
            return new GamePadState(new GamePadThumbSticks(new Vector2(stickX, 0), new Vector2()),
                new GamePadTriggers(trigger, 0), new GamePadButtons(buttons), new GamePadDPad());
        }

        [Fact]
        public void SphereMeshLiesOnItsRadiusAndNeedsEnoughStacksAndSlices()
        {
            SphereEntity sphere = new SphereEntity(0.7f, NewSimulator(), null);
            // 648 is 6 × 12 × 9. Every vertex has length 2, so the mesh follows the radius
            // argument rather than the entity's 0.7.
            VertexPositionTexture[] verts = sphere.CreateSphere(2, 12, 10);
            Assert.Equal(648, verts.Length);
            Assert.All(verts, v => Assert.Equal(2, Length(v.Position), 4));

            // Too few in the third argument (1) or the second argument (2) is rejected.
            Assert.Throws<InvalidOperationException>(() => sphere.CreateSphere(1, 12, 1));
            Assert.Throws<InvalidOperationException>(() => sphere.CreateSphere(1, 2, 10));
        }

        [Fact]
        public void BoxMeshSpansItsDimensionsWithFacesWoundOutward()
        {
            BoxEntity box = new BoxEntity(NewSimulator(), new Vector3(1, 2, 3), null);
            VertexPositionTexture[] verts = (VertexPositionTexture[])Field(box, "verts");
            // 36 vertices are 12 triangles, two for each of six faces.
            Assert.Equal(36, verts.Length);
            // Dimensions 1, 2 and 3 are centred on the origin, giving half-extents of 0.5, 1 and
            // 1.5.
            Assert.Equal(new float[] { -0.5f, 0.5f }, verts.Select(v => v.Position.X).Distinct().OrderBy(x => x));
            Assert.Equal(new float[] { -1, 1 }, verts.Select(v => v.Position.Y).Distinct().OrderBy(y => y));
            Assert.Equal(new float[] { -1.5f, 1.5f }, verts.Select(v => v.Position.Z).Distinct().OrderBy(z => z));

            for (int i = 0; i < 36; i += 3)
            {
                Vector3 a = verts[i].Position, b = verts[i + 1].Position, c = verts[i + 2].Position;
                Vector3 e1 = b - a, e2 = c - a;
                // This is the cross product of two triangle edges. Its dot product with the
                // triangle's centroid is positive only if the vertices wind counter-clockwise when
                // seen from outside the origin-centred box.
                Vector3 normal = new Vector3(e1.Y * e2.Z - e1.Z * e2.Y, e1.Z * e2.X - e1.X * e2.Z, e1.X * e2.Y - e1.Y * e2.X);
                Vector3 centre = (a + b + c) * (1 / 3f);
                Assert.True(normal.X * centre.X + normal.Y * centre.Y + normal.Z * centre.Z > 0);
            }
        }

        [Fact]
        public void PlaneGridRunsFromMinusFiveToFive()
        {
            PlaneEntity plane = new PlaneEntity(NewSimulator(), Matrix.Identity);
            VertexPositionColor[] points = (VertexPositionColor[])Field(plane, "gridPoints");
            // Only the point count and the grid's extent along X and Z are checked.
            Assert.Equal(44, points.Length);
            Assert.Equal(-5, points.Min(p => p.Position.X));
            Assert.Equal(5, points.Max(p => p.Position.X));
            Assert.Equal(-5, points.Min(p => p.Position.Z));
            Assert.Equal(5, points.Max(p => p.Position.Z));
        }

        static Simulator NewSimulator()
        {
            // The factory must be set before Create, which then builds a new ODE-backed simulator
            // on each call.
            Simulator.CreateMethod = OdeSimulator.CreateOdeSimulator;
            return Simulator.Create();
        }

        static object Field(object o, string name)
        {
            // Reads a private instance field by name. A misspelt name makes GetField return null,
            // and the GetValue call then throws.
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static float Length(Vector3 v)
        {
            return (float)Math.Sqrt(v.X * v.X + v.Y * v.Y + v.Z * v.Z);
        }
    }
}
