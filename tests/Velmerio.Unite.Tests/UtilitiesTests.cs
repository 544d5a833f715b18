/*
 * Checks that VelmerioMesh.ToMesh copies its arrays into a new Mesh and that MeshUtil.Transfer
 * moves them onwards, with the deep flag deciding whether the extra arrays come along. It also
 * checks the power-of-two rounding and the deprecated ModelPivotAlignment shift. The tests that
 * swap Console.Out, the current folder or the static DebugUtil.ACTIVE flag join the "Process
 * state" collection, whose DisableParallelization keeps them from running at the same time as
 * other tests. Warning 618 (use of obsolete members) is silenced for the deprecated types.
 */
using System;
using System.IO;
using UnityEngine;
using Velmerio.Unite.Deprecated;
using Velmerio.Unite.Utilities;
using Xunit;

#pragma warning disable 618
namespace Velmerio.Unite.Tests
{
    /// <summary>
    /// Tests that change the process's console or current folder run alone.
    /// </summary>
    [CollectionDefinition("Process state", DisableParallelization = true)]
    public class ProcessStateCollection
    {
    }

    /// <summary>
    /// Mesh hand-off, power of two, and the deprecated model pivot.
    /// </summary>
    public class UtilitiesTests
    {
        [Fact]
        public void ToMeshCopiesTheArraysAndTransferCopiesThemOnwardsDeepOrNot()
        {
            VelmerioMesh velmerioMesh = QefMatrixTests.Import(QefMatrixTests.TwoVoxelBar).Mesh;
            Mesh mesh = velmerioMesh.ToMesh();

            // NotSame proves ToMesh hands the Mesh new arrays, while Equal proves their contents
            // match.
            Assert.NotSame(velmerioMesh.vertices, mesh.vertices);
            Assert.Equal(velmerioMesh.vertices, mesh.vertices);
            Assert.Equal(velmerioMesh.normals, mesh.normals);
            Assert.Equal(velmerioMesh.uv, mesh.uv);
            Assert.Equal(velmerioMesh.colors, mesh.colors);
            Assert.Equal(velmerioMesh.triangles, mesh.triangles);
            // arrays never set, or cleared, are handed on as not set
            Mesh partial = new VelmerioMesh { vertices = velmerioMesh.vertices, triangles = velmerioMesh.triangles }.ToMesh();
            Assert.Equal(velmerioMesh.vertices, partial.vertices);
            Assert.Null(partial.normals);
            // After Clear, ToMesh must carry the cleared triangles as null.
            velmerioMesh.Clear();
            Assert.Null(velmerioMesh.ToMesh().triangles);

            // These five arrays are not set by ToMesh, so they are filled here to show whether
            // Transfer copies them.
            mesh.uv1 = new[] { new Vector2(0.5f, 0f) };
            mesh.uv2 = new[] { new Vector2(0f, 0.5f) };
            mesh.bindposes = new Matrix4x4[2];
            mesh.boneWeights = new BoneWeight[3];
            mesh.tangents = new Vector4[4];
            // A shallow transfer copies only vertices, uv, colors, normals and triangles; a deep
            // one also copies uv1, uv2, bindposes, boneWeights and tangents.
            foreach (bool deep in new[] { false, true })
            {
                Mesh dest = new Mesh();
                MeshUtil.Transfer(ref dest, mesh, deep);
                Assert.Equal(mesh.vertices, dest.vertices);
                Assert.Equal(mesh.uv, dest.uv);
                Assert.Equal(mesh.colors, dest.colors);
                Assert.Equal(mesh.normals, dest.normals);
                Assert.Equal(mesh.triangles, dest.triangles);
                Assert.Equal(deep ? mesh.uv1 : null, dest.uv1);
                Assert.Equal(deep ? mesh.uv2 : null, dest.uv2);
                Assert.Equal(deep ? mesh.bindposes : null, dest.bindposes);
                Assert.Equal(deep ? mesh.boneWeights : null, dest.boneWeights);
                Assert.Equal(deep ? mesh.tangents : null, dest.tangents);
            }
        }

        [Fact]
        public void PowerOf2RoundsDownBelowAndUpToAPowerOfTwo()
        {
            // PrevPowerOf2 stays strictly below its input (8 gives 4), while NextPowerOf2 returns
            // the input itself when it is already a power of two (8 gives 8); 6 gives 4 and 8.
            Assert.Equal(4, MathUtil.PrevPowerOf2(8));
            Assert.Equal(4, MathUtil.PrevPowerOf2(6));
            Assert.Equal(8, MathUtil.NextPowerOf2(8));
            Assert.Equal(8, MathUtil.NextPowerOf2(6));
        }

        [Fact]
        public void ModelPivotShiftIsMinusThePositionAtTheOriginElseFromTheDimensions()
        {
            ModelProperties props = new ModelProperties { Dimensions = new Vector3(4f, 6f, 8f), Position = new Vector3(1f, 2f, 3f) };

            // The default alignment shifts by minus the Position: (1, 2, 3) gives (-1, -2, -3).
            Assert.Equal(new Vector3(-1f, -2f, -3f), props.PivotAlign.PivotShift(props));
            props.PivotAlign = new ModelPivotAlignment { XAlign = ModelPivotX.Center, YAlign = ModelPivotY.Center, ZAlign = ModelPivotZ.Center };
            // Center shifts by half the Dimensions: (4, 6, 8) / 2 = (2, 3, 4). Left/Bottom/Back
            // shifts by nothing, and Right/Top/Front by the full Dimensions.
            Assert.Equal(new Vector3(2f, 3f, 4f), props.PivotAlign.PivotShift(props));
            props.PivotAlign = new ModelPivotAlignment { XAlign = ModelPivotX.Left, YAlign = ModelPivotY.Bottom, ZAlign = ModelPivotZ.Back };
            Assert.Equal(new Vector3(0f, 0f, 0f), props.PivotAlign.PivotShift(props));
            props.PivotAlign = new ModelPivotAlignment { XAlign = ModelPivotX.Right, YAlign = ModelPivotY.Top, ZAlign = ModelPivotZ.Front };
            Assert.Equal(new Vector3(4f, 6f, 8f), props.PivotAlign.PivotShift(props));
        }
    }

    /// <summary>
    /// Materials and logging, which read the current folder or write to the console.
    /// </summary>
    [Collection("Process state")]
    public class ProcessStateTests
    {
        [Fact]
        public void MaterialsTakeTheColourAndTheVertexColorShaderIsLoadedFromTheProjectFolder()
        {
            Material source = new Material(new Shader()) { color = new Color(0.25f, 0.5f, 0.75f) };
            Material dest = new Material(new Shader());
            MaterialUtil.Transfer(ref dest, source);
            Assert.True(dest.color == source.color);

            // Walks up from the test binaries until a folder holds src/Velmerio.Unite.csproj; the
            // loop expects such a folder to exist above them.
            string project = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(project, "src", "Velmerio.Unite.csproj")))
            {
                project = Path.GetDirectoryName(project);
            }
            string current = Environment.CurrentDirectory;
            try
            {
                // LoadAssetAtPath checks File.Exists relative to the current folder, so the shader
                // path resolves from src but not from the project root. The test relies on
                // VertexColor looking the path up again on each read.
                Environment.CurrentDirectory = project;
                Assert.Null(QMaterial.VertexColor);
                Environment.CurrentDirectory = Path.Combine(project, "src");
                Assert.NotNull(QMaterial.VertexColor);
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }
        }

        [Fact]
        public void DebugUtilLogsWhileActiveAndOtherwiseOnlyWhenAlways()
        {
            // The Debug class calls Console.WriteLine, so redirecting Console.Out lets the test
            // capture every logged line.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            try
            {
                Console.SetOut(output);
                DebugUtil.Log("active");
                DebugUtil.Log("active with context", new Shader());
                // ACTIVE is static and shared, so the finally block sets it back to true for the
                // tests that run after this one.
                DebugUtil.ACTIVE = false;
                DebugUtil.Log("inactive");
                DebugUtil.Log("inactive with context", new Shader());
                // With ACTIVE off, the bool overload logs only when it is passed true.
                DebugUtil.Log("inactive not always", false);
                DebugUtil.Log("inactive always", true);
                DebugUtil.Log("inactive always with context", new Shader(), true);
            }
            finally
            {
                DebugUtil.ACTIVE = true;
                Console.SetOut(console);
            }

            string[] expected = { "active", "active with context", "inactive always", "inactive always with context" };
            // Splitting on NewLine with empty entries removed gives one string per logged line;
            // the overloads that take a context write only the message.
            Assert.Equal(expected, output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
