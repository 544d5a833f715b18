using System.Linq;
using UnityEngine;
using Xunit;

namespace Velmerio.Unite.Tests
{
    /// <summary>
    /// QB matrix: a matrix's cubes through QbMatrix's HasData and Init.
    /// </summary>
    public class QbMatrixTests
    {
        /// <summary>
        /// The cube and the 2 x 2 x 2 Dimensions are fixed, so only the X pivot differs between
        /// calls.
        /// </summary>
        private static QbMatrix Build(MatrixPivotX xAlign)
        {
            QbMatrix matrix = new QbMatrix(new[] { new VelmerioCube(0, 0, 0, Color.white, 127) }, "cube");
            matrix.Props.Dimensions = new Vector3(2f, 2f, 2f);
            matrix.Props.PivotAlign.XAlign = xAlign;
            matrix.Init();
            return matrix;
        }

        [Fact]
        public void InitBuildsTheCubesMeshAndMergesItsQuads()
        {
            Color red = new Color(1f, 0f, 0f);
            Color blue = new Color(0f, 0f, 1f);
            // a red cube at x 0 and a blue one at x 1, the faces between them hidden
            QbMatrix matrix = new QbMatrix(new[] { new VelmerioCube(0, 0, 0, red, 125), new VelmerioCube(1, 0, 0, blue, 123) }, "bar");

            Assert.True(matrix.HasData());
            // An empty cube array reports no data.
            Assert.False(new QbMatrix(new VelmerioCube[0], "empty").HasData());
            matrix.Init();

            // Six quads of 4 vertices and 6 indices each: 24 vertices, 36 indices.
            Assert.Equal(6, matrix.Quads.Count);
            Assert.Equal(24, matrix.Mesh.vertexCount);
            Assert.Equal(36, matrix.Mesh.triangles.Length);
            // The two unit cubes side by side span x 0 to 2.
            Assert.Equal(0f, matrix.Mesh.vertices.Min(v => v.x));
            Assert.Equal(2f, matrix.Mesh.vertices.Max(v => v.x));
            VelmerioQuad top = matrix.Quads.Single(q => matrix.Mesh.normals[q.Indices[0]] == Vector3.up);
            // GetPixels reads the bottom row left to right, so red at x 0 comes before blue.
            Assert.Equal(new[] { red, blue }, top.Texture.GetPixels());
        }

        [Fact]
        public void PivotAlignmentShiftsTheVerticesByTheDimensions()
        {
            Vector3[] left = Build(MatrixPivotX.Left).Mesh.vertices;
            Vector3[] right = Build(MatrixPivotX.Right).Mesh.vertices;

            // Left shifts x by 0, Right by the width 2; y and z are centred (shifted by 1) in both
            Assert.Equal(0f, left.Min(v => v.x));
            Assert.Equal(-2f, right.Min(v => v.x));
            Assert.Equal(-1f, left.Min(v => v.y));
            Assert.Equal(0f, left.Min(v => v.z));
            // Every vertex pairs with its counterpart, so the alignment moves the mesh as a whole
            // and keeps the vertex order.
            Assert.All(left.Zip(right), p => Assert.True(p.First.x - 2f == p.Second.x && p.First.y == p.Second.y && p.First.z == p.Second.z));
        }
    }
}
