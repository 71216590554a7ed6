// A stand-in for the XNA Framework: a graphics device that draws no geometry, only counts it.
using System;
using System.IO;
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.Graphics
{
    public struct Color
    {
        public byte R;
        public byte G;
        public byte B;

        public Color(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
        }

        public static Color Gold { get { return new Color(255, 215, 0); } }
        public static Color LightBlue { get { return new Color(173, 216, 230); } }
        public static Color MediumBlue { get { return new Color(0, 0, 205); } }
    }

    public interface IGraphicsDeviceService
    {
        GraphicsDevice GraphicsDevice { get; }
        event EventHandler DeviceReset;
    }

    public enum PrimitiveType
    {
        PointList,
        LineList,
        TriangleList
    }

    public enum CullMode
    {
        CullClockwiseFace
    }

    public class RenderState
    {
        public CullMode CullMode { get; set; }
        public bool DepthBufferEnable { get; set; }
    }

    public class GraphicsDevice
    {
        private GameWindow window;
        private RenderState renderState = new RenderState();

        internal GraphicsDevice(GameWindow window)
        {
            this.window = window;
        }

        public RenderState RenderState { get { return renderState; } }
        public VertexDeclaration VertexDeclaration { get; set; }

        /// <summary>
        /// Primitives asked for by DrawUserPrimitives so far; the stand-in's record of drawing.
        /// </summary>
        public int PrimitivesDrawn { get; private set; }

        /// <summary>
        /// Sprites drawn by the device's sprite batches so far.
        /// </summary>
        public int SpritesDrawn { get; internal set; }

        /// <summary>
        /// Fills the window with the colour.
        /// </summary>
        public void Clear(Color color)
        {
            window.Form.BackColor = System.Drawing.Color.FromArgb(color.R, color.G, color.B);
        }

        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int primitiveCount)
        {
            int vertices = primitiveType == PrimitiveType.PointList ? 1 : primitiveType == PrimitiveType.LineList ? 2 : 3;
            if (vertexOffset + primitiveCount * vertices > vertexData.Length)
                throw new ArgumentException("the primitives run past the vertex array", "primitiveCount");
            PrimitivesDrawn += primitiveCount;
        }
    }

    public struct VertexElement
    {
    }

    public class VertexDeclaration
    {
        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements)
        {
        }
    }

    public struct VertexPositionTexture
    {
        public Vector3 Position;
        public Vector2 TextureCoordinate;

        public static readonly VertexElement[] VertexElements = new VertexElement[2];

        public VertexPositionTexture(Vector3 position, Vector2 textureCoordinate)
        {
            Position = position;
            TextureCoordinate = textureCoordinate;
        }
    }

    public struct VertexPositionColor
    {
        public Vector3 Position;
        public Color Color;

        public static readonly VertexElement[] VertexElements = new VertexElement[2];

        public VertexPositionColor(Vector3 position, Color color)
        {
            Position = position;
            Color = color;
        }
    }

    public abstract class Texture
    {
    }

    public class Texture2D : Texture
    {
        private int width;
        private int height;

        private Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int Width { get { return width; } }
        public int Height { get { return height; } }

        /// <summary>
        /// Reads a DDS file, taking the size from its header.
        /// </summary>
        public static Texture2D FromFile(GraphicsDevice graphicsDevice, string filename)
        {
            byte[] data = File.ReadAllBytes(filename);
            // Any file is taken as DDS, with the height from byte 12 and the width from byte 16 of
            // the header, and no pixels are kept; XNA also reads the image data and accepts other
            // formats such as PNG and BMP.
            return new Texture2D(BitConverter.ToInt32(data, 16), BitConverter.ToInt32(data, 12));
        }
    }

    public class SpriteBatch
    {
        private GraphicsDevice device;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            device = graphicsDevice;
        }

        public void Begin()
        {
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle sourceRectangle, Color color)
        {
            // Nothing reaches the screen and every argument is ignored; only the count grows.
            device.SpritesDrawn++;
        }

        public void End()
        {
        }
    }
}
