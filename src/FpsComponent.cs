using System;

using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Physics.Test
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class fpsComponent : Microsoft.Xna.Framework.DrawableGameComponent
    {

        #region Fields

        public enum ShowMethodEnum
        {
            TitleBar,
            Screen,
            Both
        }
        /// <summary>
        /// Text
        /// </summary>
        public string Text;



        ShowMethodEnum showMethod;



        # region Private Fields

        private float fps;
        private float updateInterval = 1.0f;
        private float timeSinceLastUpdate = 0.0f;
        private float framecount = 0;

        BitmapFont font;

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="game"></param>
        public fpsComponent(Game game)
            : base(game)
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Method to show fps
        /// </summary>
        public ShowMethodEnum ShowMethod
        {
            set
            {
                showMethod = value;
            }
            get
            {
                return showMethod;
            }
        }


        /// <summary>
        /// Actual fps
        /// </summary>
        public float FPS
        {
            get
            {
                return fps;
            }
        }


        /// <summary>
        /// Interval for recalculating Fps
        /// </summary>
        public float UpdateInterval
        {
            set
            {
                updateInterval = value;
            }
            get
            {
                return updateInterval;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Initializes the component.
        /// </summary>
        public override void Initialize()
        {
            // Register for graceful device lost & device reset handling
            IGraphicsDeviceService gs = (IGraphicsDeviceService)Game.Services.GetService(typeof(IGraphicsDeviceService));
            // Device reset throws away the font's device resources, so they are rebuilt on each
            // reset.
            gs.DeviceReset += new EventHandler(GraphicsDevice_DeviceReset);


            font = new BitmapFont("Fonts\\calibri.xml");
            LoadResources(gs.GraphicsDevice);
        }

        /// <summary>
        /// Reloads resources on device reset
        /// </summary>
        private void GraphicsDevice_DeviceReset(Object sender, EventArgs e)
        {
            // The cast assumes the event comes from a GraphicsDeviceManager; any other sender
            // would throw an InvalidCastException here.
            LoadResources((GraphicsDeviceManager)sender);
        }
        /// <summary>
        /// Reloads all resources for all texts
        /// </summary>
        private void LoadResources(GraphicsDeviceManager component)
        {
            LoadResources(component.GraphicsDevice);
        }
        /// <summary>
        /// Reloads all resources for all texts
        /// </summary>
        private void LoadResources(GraphicsDevice device)
        {
            font.Reset(device);
        }

        #region Update and Draw
        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gametime)
        {
            float elapsed = (float)gametime.ElapsedGameTime.TotalSeconds;
            framecount++;
            timeSinceLastUpdate += elapsed;
            // FPS is frames counted over the time that passed, so 31 frames over 0.52 s gives
            // about 59.6.
            if (timeSinceLastUpdate > updateInterval)
            {
                fps = framecount / timeSinceLastUpdate;
                framecount = 0;
                timeSinceLastUpdate = 0;
            }

        }

        /// <summary>
        /// Allows the game component to draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Draw(GameTime gameTime)
        {
            // Text is added after the number, so any score or status text shows up on the same
            // line.
            string fpsAndScore = "fps : " + String.Format("{0:F2}", fps) + Text;
            if (showMethod == ShowMethodEnum.Both)
            {
                Game.Window.Title = "FPS : " + fps.ToString();

                font.DrawString(10, 5, Color.Gold, fpsAndScore);
            }
            else
            {
                if (showMethod == ShowMethodEnum.Screen)
                    font.DrawString(10, 5, Color.Gold, "{0}", fpsAndScore);
                else
                    Game.Window.Title = "FPS : " + fps.ToString();
            }
        }


        #endregion

        #endregion

        /// <summary>
        /// Left empty; the constructor still calls it.
        /// </summary>
        private void InitializeComponent()
        {
        }
    }
}
