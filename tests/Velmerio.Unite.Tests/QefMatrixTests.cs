using System;
using System.Globalization;
using System.Linq;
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

        /// <summary>
        /// Other test classes import through here too; HasData is asserted before Init, so a
        /// rejected file fails at this point rather than inside Init.
        /// </summary>
        public static QefMatrix Import(string qef, PivotAlignment pivotAlign = null)
        {
            QefMatrix matrix = new QefMatrix("test");
            // The final newline leaves an empty last element after the split, which the import
            // must accept.
            matrix.MatrixData = qef.Split('\n');
            if (pivotAlign != null)
            {
                matrix.Props.PivotAlign = pivotAlign;
            }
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
            AssertTrianglesFaceTheirNormals(matrix.Mesh);
            // Dimensions (1, 0, 0): centred on x; the file's z turned into Unity's
            Vector3[] v = matrix.Mesh.vertices;
            // x runs from -0.5 to 1.5: the 2-wide bar shifted by half of Dimensions x, 1 / 2 =
            // 0.5.
            Assert.Equal(new[] { -0.5f, 1.5f, 0f, 1f, 0f, 1f }, new[] { v.Min(p => p.x), v.Max(p => p.x), v.Min(p => p.y), v.Max(p => p.y), v.Min(p => p.z), v.Max(p => p.z) });
            Assert.Equal(4, matrix.Quads.FindAll(q => q.Texture.width == 2 && q.Texture.height == 1).Count);
            VelmerioQuad front = matrix.Quads.Find(q => matrix.Mesh.normals[q.Indices[0]] == Vector3.forward);
            Assert.True(front.Texture.GetPixel(0, 0) == new Color(1f, 0f, 0f));
            Assert.True(front.Texture.GetPixel(1, 0) == new Color(0f, 0f, 1f));
            // 16 x 8 is where Init's texture growth stops for these six quads.
            Assert.Equal(16, matrix.MinTextureWidth);
            Assert.Equal(8, matrix.MinTextureHeight);

            // the colour lines' dotted decimals read the same where the culture writes a decimal comma
            CultureInfo culture = CultureInfo.CurrentCulture;
            // A clone of the invariant culture with only the separators swapped, so nothing else
            // about formatting changes.
            CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            comma.NumberFormat.NumberDecimalSeparator = ",";
            comma.NumberFormat.NumberGroupSeparator = ".";
            // The finally restores this thread's culture even when the assertion fails, so later
            // tests keep theirs.
            try
            {
                CultureInfo.CurrentCulture = comma;
                // 0.5 in the first colour line would be misread if the parse followed the current
                // culture.
                Assert.True(Import(TwoVoxelBar.Replace("\n0 0 1\n", "\n0 0.5 1\n")).Mesh.colors.Contains(new Color(0f, 0.5f, 1f)));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// Each triangle's edges (b - a) x (c - a) point along its vertices' normal: clockwise seen from that side.
        /// </summary>
        private static void AssertTrianglesFaceTheirNormals(VelmerioMesh mesh)
        {
            // Step 3: one triangle per index triple.
            for (int i = 0; i < mesh.triangles.Length; i += 3)
            {
                Vector3 a = mesh.vertices[mesh.triangles[i]];
                Vector3 b = mesh.vertices[mesh.triangles[i + 1]];
                Vector3 c = mesh.vertices[mesh.triangles[i + 2]];
                Vector3 n = mesh.normals[mesh.triangles[i]];
                float ux = b.x - a.x, uy = b.y - a.y, uz = b.z - a.z;
                float vx = c.x - a.x, vy = c.y - a.y, vz = c.z - a.z;
                // The dot product of the cross product u x v with n, written out component by
                // component.
                float facing = (uy * vz - uz * vy) * n.x + (uz * vx - ux * vz) * n.y + (ux * vy - uy * vx) * n.z;
                Assert.True(facing > 0f, "triangle " + i / 3 + " faces away from its normal");
            }
        }

        [Fact]
        public void PivotAlignMovesTheVerticesByTheShiftOfTheDimensions()
        {
            // a 3 x 3 x 3 matrix (Dimensions 2, 2, 2) holding one voxel
            string qef = "Velmerio Exchange Format\nVersion 0.2\ntest\n3 3 3\n1\n1 0 0\n0 0 0 0 127\n";
            // Left, Bottom and Back shift by nothing, so these vertices serve as the unshifted
            // reference.
            PivotAlignment corner = new PivotAlignment { XAlign = MatrixPivotX.Left, YAlign = MatrixPivotY.Bottom, ZAlign = MatrixPivotZ.Back };
            Vector3[] centered = Import(qef).Mesh.vertices;
            Vector3[] cornered = Import(qef, corner).Mesh.vertices;

            // Center shifts by half the dimensions, Left/Bottom/Back by nothing
            Assert.Equal(24, centered.Length);
            // Centring subtracts half of 2 on each axis; z moves the other way because the file's
            // z is turned around.
            Assert.All(centered.Zip(cornered), p => Assert.True(p.First == new Vector3(p.Second.x - 1f, p.Second.y - 1f, p.Second.z + 1f)));
        }

        /// <summary>
        /// NoInlining keeps the matrices referenced only from this frame, so they are out of reach
        /// once it returns and GC.Collect can take them.
        /// </summary>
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
            // An exception thrown in a finalizer would end the test process here rather than fail
            // an assertion.
            GC.WaitForPendingFinalizers();

            Assert.All(matrices, m => Assert.False(m.IsAlive));
        }
    }
}
