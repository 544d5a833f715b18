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
        private static QbMatrix Build(MatrixPivotX xAlign)
        {
            QbMatrix matrix = new QbMatrix(new[] { new VelmerioCube(0, 0, 0, Color.white, 127) }, "cube");
            matrix.Props.Dimensions = new Vector3(2f, 2f, 2f);
            matrix.Props.PivotAlign.XAlign = xAlign;
            matrix.Init();
            return matrix;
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
            Assert.All(left.Zip(right), p => Assert.True(p.First.x - 2f == p.Second.x && p.First.y == p.Second.y && p.First.z == p.Second.z));
        }
    }
}
