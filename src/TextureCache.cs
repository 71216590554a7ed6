using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Physics.Test
{
    /// <summary>
    /// Loads each texture file once, on its first request, and returns the same texture for later
    /// requests of that name.
    /// </summary>
    public class TextureCache
    {
        private Game game;
        private Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

        public TextureCache(Game game)
        {
            // The graphics device does not exist yet, so it is looked up on the first request.
            this.game = game;
        }

        public Texture2D this[string name]
        {
            get
            {
                Texture2D tex;
                if (!textures.TryGetValue(name, out tex))
                {
                    IGraphicsDeviceService gs = (IGraphicsDeviceService)game.Services.GetService(typeof(IGraphicsDeviceService));
                    tex = Texture2D.FromFile(gs.GraphicsDevice, name);
                    textures.Add(name, tex);
                }
                return tex;
            }
        }
    }
}
