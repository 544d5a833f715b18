// A stand-in for Unity's engine API (UnityEngine.Texture2D): pixels held in memory,
// PNG encoding handed on to the BigGustave package.
using System;
using BigGustave;

namespace UnityEngine
{
    /// <summary>
    /// Pixel formats of a texture.
    /// </summary>
    public enum TextureFormat
    {
        ARGB32
    }

    /// <summary>
    /// A texture held row by row, y = 0 the bottom row; a new texture is transparent.
    /// </summary>
    public class Texture2D : Object
    {
        #region Private Fields

        private readonly int _width;
        private readonly int _height;
        private readonly Color[] _pixels;

        #endregion
        #region Constructors

        public Texture2D(int width, int height)
        {
            _width = width;
            _height = height;
            _pixels = new Color[width * height];
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
        {
        }

        #endregion
        #region Properties

        public int width { get { return _width; } }
        public int height { get { return _height; } }

        #endregion
        #region Class Methods

        public Color GetPixel(int x, int y)
        {
            return _pixels[y * _width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            _pixels[y * _width + x] = color;
        }

        public Color[] GetPixels()
        {
            return GetPixels(0, 0, _width, _height);
        }

        /// <summary>
        /// The block's pixels, row by row from its bottom row.
        /// </summary>
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            Color[] block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
            {
                Array.Copy(_pixels, (y + row) * _width + x, block, row * blockWidth, blockWidth);
            }
            return block;
        }

        /// <summary>
        /// Sets the block's pixels, given row by row from its bottom row.
        /// </summary>
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            for (int row = 0; row < blockHeight; row++)
            {
                Array.Copy(colors, row * blockWidth, _pixels, (y + row) * _width + x, blockWidth);
            }
        }

        /// <summary>
        /// Uploads the pixels to the graphics card in Unity; there is none here.
        /// </summary>
        public void Apply()
        {
        }

        /// <summary>
        /// An RGBA PNG of the texture, its top row (y = height - 1) first.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            PngBuilder builder = PngBuilder.Create(_width, _height, true);
            for (int y = 0; y < _height; y++)
            {
                for (int x = 0; x < _width; x++)
                {
                    Color c = GetPixel(x, y);
                    builder.SetPixel(new Pixel(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a), false), x, _height - 1 - y);
                }
            }
            return builder.Save();
        }

        private void CheckBlock(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > _width || y + blockHeight > _height)
            {
                throw new ArgumentException("Block (" + x + ", " + y + ", " + blockWidth + ", " + blockHeight + ") does not fit inside the " + _width + " x " + _height + " texture.");
            }
        }

        private static byte ToByte(float channel)
        {
            return (byte)Math.Round(Math.Clamp(channel, 0f, 1f) * 255f);
        }

        #endregion
    }
}
