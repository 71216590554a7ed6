// A stand-in for the XNA Framework: the game, its window, loop, services and components.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ButtonState = Microsoft.Xna.Framework.Input.ButtonState;

namespace Microsoft.Xna.Framework
{
    public class Game : IDisposable
    {
        private GameWindow window = new GameWindow();
        private GameServiceContainer services = new GameServiceContainer();
        private GameComponentCollection components = new GameComponentCollection();

        public GameWindow Window { get { return window; } }
        public GameServiceContainer Services { get { return services; } }
        public GameComponentCollection Components { get { return components; } }
        public bool IsFixedTimeStep { get; set; }

        /// <summary>
        /// Initializes the game, then shows the window and calls Update and Draw about 60 times a
        /// second until the window is closed.
        /// </summary>
        public void Run()
        {
            Initialize();
            BeginRun();

            Stopwatch clock = Stopwatch.StartNew();
            TimeSpan last = TimeSpan.Zero;
            using (Timer timer = new Timer())
            {
                timer.Interval = 1000 / 60;
                timer.Tick += delegate
                {
                    TimeSpan now = clock.Elapsed;
                    // Elapsed time is the real time since the last tick, whatever IsFixedTimeStep
                    // holds, and Update and Draw always come in pairs; XNA with a fixed step
                    // passes 1/60 s to each Update and may skip Draw to catch up.
                    GameTime time = new GameTime(now, now - last);
                    last = now;
                    Update(time);
                    Draw(time);
                };
                timer.Start();
                Application.Run(window.Form);
            }
        }

        protected virtual void Initialize()
        {
            foreach (GameComponent component in components)
                component.Initialize();
        }

        protected virtual void BeginRun()
        {
        }

        protected virtual void Update(GameTime gameTime)
        {
            // Every component is updated, in list order; XNA updates only enabled components,
            // ordered by UpdateOrder.
            foreach (GameComponent component in components)
                component.Update(gameTime);
        }

        protected virtual void Draw(GameTime gameTime)
        {
            // Every drawable component is drawn, in list order; XNA draws only visible ones,
            // ordered by DrawOrder.
            foreach (GameComponent component in components)
            {
                DrawableGameComponent drawable = component as DrawableGameComponent;
                if (drawable != null)
                    drawable.Draw(gameTime);
            }
        }

        public void Dispose()
        {
            window.Form.Dispose();
        }
    }

    public class GameTime
    {
        private TimeSpan totalGameTime;
        private TimeSpan elapsedGameTime;

        public GameTime(TimeSpan totalGameTime, TimeSpan elapsedGameTime)
        {
            this.totalGameTime = totalGameTime;
            this.elapsedGameTime = elapsedGameTime;
        }

        public TimeSpan TotalGameTime { get { return totalGameTime; } }
        public TimeSpan ElapsedGameTime { get { return elapsedGameTime; } }
    }

    public class GameWindow
    {
        internal readonly GameForm Form = new GameForm();

        public string Title { get { return Form.Text; } set { Form.Text = value; } }

        public Rectangle ClientBounds
        {
            get
            {
                System.Drawing.Rectangle r = Form.RectangleToScreen(Form.ClientRectangle);
                return new Rectangle(r.X, r.Y, r.Width, r.Height);
            }
        }

        public IntPtr Handle { get { return Form.Handle; } }
    }

    /// <summary>
    /// The game's window, an 800 x 600 client area that hands its keys and mouse on to Keyboard
    /// and Mouse.
    /// </summary>
    internal class GameForm : Form
    {
        private MouseButtons buttons;
        private int wheel;

        public GameForm()
        {
            ClientSize = new System.Drawing.Size(800, 600);
        }

        protected override bool IsInputKey(System.Windows.Forms.Keys keyData)
        {
            return true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            Keyboard.Hold((Input.Keys)e.KeyCode, true);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            Keyboard.Hold((Input.Keys)e.KeyCode, false);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Track(e, buttons);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Track(e, buttons | e.Button);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Track(e, buttons & ~e.Button);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            wheel += e.Delta;
            Track(e, buttons);
        }

        private void Track(MouseEventArgs e, MouseButtons held)
        {
            buttons = held;
            Mouse.SetState(new MouseState(e.X, e.Y, wheel, State(MouseButtons.Left), State(MouseButtons.Middle),
                State(MouseButtons.Right), State(MouseButtons.XButton1), State(MouseButtons.XButton2)));
        }

        private ButtonState State(MouseButtons button)
        {
            return (buttons & button) != 0 ? ButtonState.Pressed : ButtonState.Released;
        }
    }

    public class GameServiceContainer : IServiceProvider
    {
        private Dictionary<Type, object> services = new Dictionary<Type, object>();

        public void AddService(Type type, object provider)
        {
            services.Add(type, provider);
        }

        public object GetService(Type type)
        {
            object provider;
            services.TryGetValue(type, out provider);
            return provider;
        }
    }

    public class GameComponentCollection : Collection<GameComponent>
    {
    }

    public class GameComponent
    {
        private Game game;

        public GameComponent(Game game)
        {
            this.game = game;
        }

        public Game Game { get { return game; } }

        public virtual void Initialize()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }
    }

    public class DrawableGameComponent : GameComponent
    {
        public DrawableGameComponent(Game game)
            : base(game)
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }
    }

    public class GraphicsDeviceManager : IGraphicsDeviceService
    {
        private Game game;
        private GraphicsDevice device;

        public GraphicsDeviceManager(Game game)
        {
            this.game = game;
            game.Services.AddService(typeof(IGraphicsDeviceService), this);
        }

        /// <summary>
        /// Never raised in this stub; XNA raises it after the device has been reset.
        /// </summary>
        public event EventHandler DeviceReset;

        public bool SynchronizeWithVerticalRetrace { get; set; }

        /// <summary>
        /// The device is made on first use, when the game initializes its components.
        /// </summary>
        public GraphicsDevice GraphicsDevice
        {
            get
            {
                // XNA makes the device when Run starts rather than on first read.
                if (device == null)
                    device = new GraphicsDevice(game.Window);
                return device;
            }
        }
    }
}
