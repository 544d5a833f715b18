using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Velmerio.Unite.Tests
{
    /// <summary>
    /// The rules that Init rests on: the coplanar merge and the UV packing.
    /// </summary>
    public class MatrixBaseTests
    {
        /// <summary>
        /// Red and blue differ, so the colour checks can tell which cube a corner came from.
        /// </summary>
        private static readonly Color Red = new Color(1f, 0f, 0f);
        private static readonly Color Blue = new Color(0f, 0f, 1f);

        /// <summary>
        /// Every test here reads the quads, mesh and UVs that this Init produced.
        /// </summary>
        private static QbMatrix Init(params VelmerioCube[] cubes)
        {
            QbMatrix matrix = new QbMatrix(cubes, "test");
            matrix.Init();
            return matrix;
        }

        /// <summary>
        /// The red cube sits at (x1, y1) and the blue at (x2, y2), both at z 0; width and height
        /// are the merged front texture's expected size in texels.
        /// </summary>
        [Theory]
        [InlineData(0, 1, 0, 0, 3, 1)] // right: a row of three merges over two passes
        [InlineData(1, 0, 0, 0, 2, 1)] // left
        [InlineData(0, 0, 0, 1, 1, 2)] // down: the front face's texture runs from y 1 to y 0
        [InlineData(0, 0, 1, 0, 1, 2)] // up
        public void SamePlaneNeighboursMergeInEachDirection(int x1, int x2, int y1, int y2, int width, int height)
        {
            List<VelmerioCube> cubes = new List<VelmerioCube> { new VelmerioCube(x1, y1, 0, Red, 127), new VelmerioCube(x2, y2, 0, Blue, 127) };
            // Only the row case gets a third cube at x 2, extending the right-hand pair.
            if (width == 3)
            {
                cubes.Add(new VelmerioCube(2, 0, 0, Blue, 127));
            }
            QbMatrix matrix = Init(cubes.ToArray());

            // Single throws if the forward faces did not end up as exactly one quad.
            VelmerioQuad front = matrix.Quads.Single(q => matrix.Mesh.normals[q.Indices[0]] == Vector3.forward);
            Assert.Equal(width, front.Texture.width);
            Assert.Equal(height, front.Texture.height);
            // the merged quad spans both faces: width across from vertex 0 to 1 and 2 to 3, height down from 0 to 2 and 1 to 3
            Vector3[] v = front.Indices.Select(i => matrix.Mesh.vertices[i]).ToArray();
            Assert.True(v[1].x - v[0].x == width && v[3].x - v[2].x == width && v[0].y - v[2].y == height && v[1].y - v[3].y == height);
            // the texture's corners carry the colours of the quad's corner vertices
            Assert.True(front.Texture.GetPixel(0, 0) == matrix.Mesh.colors[front.Indices[0]]);
            // Texel (width - 1, height - 1) is the far corner, the one matched to vertex 3.
            Assert.True(front.Texture.GetPixel(width - 1, height - 1) == matrix.Mesh.colors[front.Indices[3]]);
            // This proves the two corners come from different cubes rather than one colour spread
            // over the quad.
            Assert.True(matrix.Mesh.colors[front.Indices[0]] != matrix.Mesh.colors[front.Indices[3]]);
        }

        [Fact]
        public void FacesOfOtherNormalsOrPlanesDoNotMerge()
        {
            // two cubes touching at an edge only: their tops share a plane but no edge, the rest other planes or normals
            QbMatrix matrix = Init(new VelmerioCube(0, 0, 0, Red, 127), new VelmerioCube(1, 0, 1, Blue, 127));

            // Each cube keeps all six faces: 2 x 6 = 12 quads, none merged.
            Assert.Equal(12, matrix.Quads.Count);
            // A one-texel texture on every quad means no face was merged.
            Assert.All(matrix.Quads, q => Assert.Equal(1, q.Texture.width * q.Texture.height));
        }

        [Fact]
        public void UVNodeInsertPlacesAreasWhereTheyFitAndAnswersNullWhereNot()
        {
            VelmerioUVNode root = new VelmerioUVNode(new Rect(0f, 0f, 4f, 4f));
            // Four 2 x 2 areas fill the 4 x 4 root exactly, placed left to right along the bottom
            // row first.
            Rect[] placed = Enumerable.Range(0, 4).Select(i => root.Insert(new Rect(0f, 0f, 2f, 2f)).Area).ToArray();

            Assert.Equal(new[] { new Rect(0f, 0f, 2f, 2f), new Rect(2f, 0f, 2f, 2f), new Rect(0f, 2f, 2f, 2f), new Rect(2f, 2f, 2f, 2f) }, placed);
            // The full root answers null even for a 1 x 1 area.
            Assert.Null(root.Insert(new Rect(0f, 0f, 1f, 1f)));
            // a quad takes its size plus the edge bleeding on each side: 2 + 2 fits 4, 3 + 2 does not
            Assert.NotNull(new VelmerioUVNode(new Rect(0f, 0f, 4f, 4f)).Insert(new VelmerioQuad { Width = 2f, Height = 2f }));
            Assert.Null(new VelmerioUVNode(new Rect(0f, 0f, 4f, 4f)).Insert(new VelmerioQuad { Width = 3f, Height = 2f }));
        }

        [Fact]
        public void InitGrowsTheTextureUntilEveryQuadFitsWithoutOverlap()
        {
            // five cubes on a diagonal: thirty unmerged faces of 3 x 3 texels with their bleeding
            QbMatrix matrix = Init(Enumerable.Range(0, 5).Select(i => new VelmerioCube(i, i, i, Red, 127)).ToArray());
            int w = matrix.MinTextureWidth;
            int h = matrix.MinTextureHeight;
            int b = VelmerioQuad.EdgeBleeding;
            // The third and fourth Rect arguments hold the far corner, not a size, so width and
            // height below read as x max and y max; b widens each side, and 1 + 2 * b gives the 3
            // texels.
            Rect[] areas = matrix.Quads.Select(q => new Rect(
                matrix.Mesh.uv[q.Indices[0]].x * w - b, matrix.Mesh.uv[q.Indices[0]].y * h - b,
                matrix.Mesh.uv[q.Indices[3]].x * w + b, matrix.Mesh.uv[q.Indices[3]].y * h + b)).ToArray();

            Assert.Equal(30, areas.Length);
            // 32 x 16 = 512 texels hold 30 areas of 3 x 3 = 270; these are the sizes Init grows
            // to.
            Assert.Equal(32, w);
            Assert.Equal(16, h);
            Assert.All(areas, a => Assert.True(a.width - a.x == 3f && a.height - a.y == 3f && a.x >= 0f && a.y >= 0f && a.width <= w && a.height <= h));
            for (int i = 0; i < areas.Length; i++)
            {
                for (int j = i + 1; j < areas.Length; j++)
                {
                    Rect a = areas[i];
                    Rect c = areas[j];
                    // Comparing ends with starts lets areas share an edge but not a texel.
                    Assert.True(a.width <= c.x || c.width <= a.x || a.height <= c.y || c.height <= a.y, "quads " + i + " and " + j + " overlap");
                }
            }
        }
    }
}
