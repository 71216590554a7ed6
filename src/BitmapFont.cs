using System;
using System.IO;
using System.Xml;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Physics.Test
{
    /// <summary>
    /// Draws text with glyphs cut from one texture, a grid of equal cells holding charCount
    /// characters from firstChar on, as the font description gives them.
    /// </summary>
    public class BitmapFont
    {
        private string textureFile;
        private int cellWidth;
        private int cellHeight;
        private int firstChar;
        private int charCount;

        private Texture2D texture;
        private SpriteBatch batch;

        public BitmapFont(string fontFile)
        {
            XmlDocument doc = new XmlDocument();
            using (Stream stream = File.OpenRead(fontFile))
                doc.Load(stream);
            XmlElement font = doc.DocumentElement;
            textureFile = font.GetAttribute("texture");
            cellWidth = int.Parse(font.GetAttribute("cellWidth"));
            cellHeight = int.Parse(font.GetAttribute("cellHeight"));
            firstChar = int.Parse(font.GetAttribute("firstChar"));
            charCount = int.Parse(font.GetAttribute("charCount"));
        }

        /// <summary>
        /// Loads the glyph texture and makes the sprite batch for the device; a device reset calls
        /// it again.
        /// </summary>
        public void Reset(GraphicsDevice device)
        {
            texture = Texture2D.FromFile(device, textureFile);
            batch = new SpriteBatch(device);
        }

        /// <summary>
        /// Draws the text from (x, y) rightwards, formatting it first when arguments follow.
        /// Characters that the font lacks leave a gap.
        /// </summary>
        public void DrawString(int x, int y, Color color, string text, params object[] args)
        {
            if (args.Length > 0)
                text = String.Format(text, args);
            int columns = texture.Width / cellWidth;

            batch.Begin();
            foreach (char c in text)
            {
                int glyph = c - firstChar;
                if (glyph >= 0 && glyph < charCount)
                {
                    Rectangle source = new Rectangle(glyph % columns * cellWidth, glyph / columns * cellHeight, cellWidth, cellHeight);
                    batch.Draw(texture, new Rectangle(x, y, cellWidth, cellHeight), source, color);
                }
                x += cellWidth;
            }
            batch.End();
        }
    }
}
