/*
 * Checks TextureUtility only through its results. A QEF bar's matrix is written to a PNG at three
 * texel sizes and sampled at every quad's corners. The edge bleeding, scaling and merging helpers
 * are compared pixel by pixel with grids from Expected. Square gives each helper the same 2 x 2
 * input, and Carries compares a PNG pixel with a Color's channels.
 */
using System;
using System.IO;
using BigGustave;
using UnityEngine;
using Velmerio.Unite.Utilities;
using Xunit;

namespace Velmerio.Unite.Tests
{
    /// <summary>
    /// The texture of a matrix and the texture helpers it rests on.
    /// </summary>
    public class TextureUtilityTests
    {
        /// <summary>
        /// Listed in SetPixels order, bottom row first, so Corners[y * 2 + x] is the pixel at (x,
        /// y); the last one's alpha of 0.5 lets the checks catch transparency being lost.
        /// </summary>
        private static readonly Color[] Corners =
        {
            new Color(1f, 0f, 0f), new Color(0f, 1f, 0f), new Color(0f, 0f, 1f), new Color(1f, 1f, 1f, 0.5f)
        };

        /// <summary>
        /// A 2 x 2 texture: red, green on the bottom row, blue, half-transparent white on the top row.
        /// </summary>
        private static Texture2D Square()
        {
            Texture2D texture = new Texture2D(2, 2);
            // A new Texture2D starts transparent, so all four pixels are set here in one block.
            texture.SetPixels(0, 0, 2, 2, Corners);
            return texture;
        }

        /// <summary>
        /// Fills an array row by row from y = 0, the same order GetPixels returns, so Assert.Equal
        /// can compare whole textures; pixel is called once per position.
        /// </summary>
        private static Color[] Expected(int width, int height, Func<int, int, Color> pixel)
        {
            Color[] pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    pixels[y * width + x] = pixel(x, y);
                }
            }
            return pixels;
        }

        private static bool Carries(Png png, int x, int y, Color color)
        {
            Pixel p = png.GetPixel(x, y);
            // Casting channel * 255 to byte truncates, so a channel of 0 or 1 gives exactly 0 or
            // 255.
            return p.R == (byte)(color.r * 255) && p.G == (byte)(color.g * 255) && p.B == (byte)(color.b * 255) && p.A == (byte)(color.a * 255);
        }

        [Fact]
        public void CreateTextureForMatrixWritesAPngWhoseTexelsCarryTheQuadsColours()
        {
            // The Guid in "N" form (32 hex digits, no hyphens) gives each run its own folder; the
            // finally block removes it.
            string folder = Path.Combine(Path.GetTempPath(), "velmerio-" + Guid.NewGuid().ToString("N"));
            try
            {
                // A texel size of 0 is checked as scale 1 (Math.Max at 776), the same as size 1.
                foreach (int texelSize in new[] { 2, 1, 0 })
                {
                    QefMatrix matrix = QefMatrixTests.Import(QefMatrixTests.TwoVoxelBar);
                    string path = Path.Combine(folder, "bar" + texelSize + ".png");
                    TextureUtility.CreateTextureForMatrix(path, matrix, texelSize);

                    Png png = Png.Open(path);
                    int scale = Math.Max(texelSize, 1);
                    // For the bar's 16 x 8 minimum texture, a texel size of 2 must give a 32 x 16
                    // PNG.
                    Assert.Equal(matrix.MinTextureWidth * scale, png.Width);
                    Assert.Equal(matrix.MinTextureHeight * scale, png.Height);
                    foreach (VelmerioQuad quad in matrix.Quads)
                    {
                        // the texels inside the quad's first and last corners, the PNG's top row first
                        Vector2 first = matrix.Mesh.uv[quad.Indices[0]];
                        Vector2 last = matrix.Mesh.uv[quad.Indices[3]];
                        // UV times the minimum texture size gives texel coordinates, e.g. 0.25 *
                        // 16 = 4. The first corner lands on the quad's first texel, and the last
                        // corner's edge minus one gives its last texel.
                        int x0 = (int)(first.x * matrix.MinTextureWidth);
                        int y0 = (int)(first.y * matrix.MinTextureHeight);
                        int x3 = (int)(last.x * matrix.MinTextureWidth) - 1;
                        int y3 = (int)(last.y * matrix.MinTextureHeight) - 1;
                        // The PNG stores the texture's top row first, so texture row y * scale is
                        // PNG row Height - 1 - y * scale; x * scale picks the first pixel of that
                        // texel's scaled block.
                        Assert.True(Carries(png, x0 * scale, png.Height - 1 - y0 * scale, matrix.Mesh.colors[quad.Indices[0]]));
                        Assert.True(Carries(png, x3 * scale, png.Height - 1 - y3 * scale, matrix.Mesh.colors[quad.Indices[3]]));
                    }
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void EdgeBleedTextureRepeatsTheBorderPixelsOutwards()
        {
            // A bleed of 2 on each side grows 2 x 2 to 2 + 2 * 2 = 6 per axis.
            Texture2D bled = TextureUtility.EdgeBleedTexture(Square(), 2);

            Assert.Equal(6, bled.width);
            Assert.Equal(6, bled.height);
            // Clamping x - 2 to 0..1 maps output columns 0-2 to source column 0 and 3-5 to column
            // 1; rows follow the same rule.
            Assert.Equal(Expected(6, 6, (x, y) => Corners[Math.Clamp(y - 2, 0, 1) * 2 + Math.Clamp(x - 2, 0, 1)]), bled.GetPixels());
            Texture2D square = Square();
            // A bleed of 0 is expected to return the same instance, not a copy.
            Assert.Same(square, TextureUtility.EdgeBleedTexture(square, 0));
        }

        [Fact]
        public void ScaleTextureBlowsEachPixelUpIntoABlock()
        {
            Texture2D scaled = TextureUtility.ScaleTexture(Square(), 3);

            Assert.Equal(6, scaled.width);
            Assert.Equal(6, scaled.height);
            // Integer division by 3 maps output columns 0-2 to source column 0 and 3-5 to source
            // column 1, e.g. x = 4 gives 4 / 3 = 1.
            Assert.Equal(Expected(6, 6, (x, y) => Corners[y / 3 * 2 + x / 3]), scaled.GetPixels());
            Texture2D square = Square();
            // A factor of 1 is expected to return the input object itself.
            Assert.Same(square, TextureUtility.ScaleTexture(square, 1));
        }

        [Theory]
        [InlineData(TextureUtility.TexMergeDir.Up, 2, 4)]
        [InlineData(TextureUtility.TexMergeDir.Down, 2, 4)]
        [InlineData(TextureUtility.TexMergeDir.Left, 4, 2)]
        [InlineData(TextureUtility.TexMergeDir.Right, 4, 2)]
        public void MergeTexturesPutsTheSecondTextureOnTheGivenSide(TextureUtility.TexMergeDir mergeDir, int width, int height)
        {
            Texture2D first = Square();
            // The second texture stays transparent, so its half is compared with new Color(),
            // which has all channels at 0.
            Texture2D second = new Texture2D(2, 2);
            // Up and Down stack the two textures into 2 x 4; Left and Right place them side by
            // side as 4 x 2.
            Texture2D merged = TextureUtility.MergeTextures(first, second, mergeDir);

            Assert.Equal(width, merged.width);
            Assert.Equal(height, merged.height);
            // the first texture's pixels stand in the half away from the merge direction; the second's are transparent
            Func<int, int, bool> inFirst = (x, y) =>
                mergeDir == TextureUtility.TexMergeDir.Up ? y < 2 :
                mergeDir == TextureUtility.TexMergeDir.Down ? y >= 2 :
                mergeDir == TextureUtility.TexMergeDir.Right ? x < 2 : x >= 2;
            // Each half is 2 texels wide or tall, so x % 2 and y % 2 recover the pixel's position
            // in Square.
            Assert.Equal(Expected(width, height, (x, y) => inFirst(x, y) ? Corners[y % 2 * 2 + x % 2] : new Color()), merged.GetPixels());
        }
    }
}
