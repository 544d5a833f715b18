using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

namespace Velmerio.Unite.Tests
{
    /// <summary>
    /// QEF import: the lines of a .qef file through QefMatrix's HasData and Init.
    /// </summary>
    public class QefMatrixTests
    {
        /// <summary>
        /// A 2 x 1 x 1 bar: a red voxel at x 0 and a blue one at x 1, each hiding the face between them.
        /// </summary>
        public const string TwoVoxelBar =
            "Velmerio Exchange Format\nVersion 0.2\ntest\n2 1 1\n2\n1 0 0\n0 0 1\n0 0 0 0 125\n1 0 0 1 123\n";

        public static QefMatrix Import(string qef)
        {
            QefMatrix matrix = new QefMatrix("test");
            matrix.MatrixData = qef.Split('\n');
            Assert.True(matrix.HasData());
            matrix.Init();
            return matrix;
        }

        [Fact]
        public void InitMergesTheBarsFacesIntoSixQuadsAndPacksThem()
        {
            QefMatrix matrix = Import(TwoVoxelBar);

            // ten faces: the front, back, top and bottom pairs merge, the two ends stay
            Assert.Equal(6, matrix.Quads.Count);
            Assert.Equal(24, matrix.Mesh.vertexCount);
            Assert.Equal(36, matrix.Mesh.triangles.Length);
            Assert.Equal(4, matrix.Quads.FindAll(q => q.Texture.width == 2 && q.Texture.height == 1).Count);
            VelmerioQuad front = matrix.Quads.Find(q => matrix.Mesh.normals[q.Indices[0]] == Vector3.forward);
            Assert.True(front.Texture.GetPixel(0, 0) == new Color(1f, 0f, 0f));
            Assert.True(front.Texture.GetPixel(1, 0) == new Color(0f, 0f, 1f));
            Assert.Equal(16, matrix.MinTextureWidth);
            Assert.Equal(8, matrix.MinTextureHeight);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static WeakReference[] InitAndDrop()
        {
            QbMatrix qb = new QbMatrix(new[] { new VelmerioCube(0, 0, 0, Color.white, 127) }, "qb");
            qb.Init();
            return new[] { new WeakReference(Import(TwoVoxelBar)), new WeakReference(qb) };
        }

        [Fact]
        public void CollectedMatricesAreFinalizedWithoutEndingTheProcess()
        {
            WeakReference[] matrices = InitAndDrop();
            GC.Collect();
            GC.WaitForPendingFinalizers();

            Assert.All(matrices, m => Assert.False(m.IsAlive));
        }
    }
}
