using System.Linq;
using UnityEngine;
using Xunit;

namespace Velmerio.Unite.Tests
{
    /// <summary>
    /// VelmerioCube's visibility mask: which bits give which faces.
    /// </summary>
    public class VelmerioCubeTests
    {
        [Fact]
        public void EachVisibilityBitGivesOneFaceOfFourVerticesAndTwoTriangles()
        {
            (byte bit, Vector3 normal)[] faces =
            {
                (2, Vector3.right), (4, Vector3.left), (8, Vector3.up), (16, Vector3.down), (32, Vector3.forward), (64, Vector3.back)
            };
            foreach ((byte bit, Vector3 normal) in faces)
            {
                // Bit 1 alone shows no face, so each mask is bit 1 plus a single face bit.
                VelmerioCube cube = new VelmerioCube(2, 3, 4, Color.white, (byte)(1 | bit));
                Assert.Equal(4, cube.vertices.Length);
                // Two triangles of three indices each.
                Assert.Equal(6, cube.triangles.Length);
                Assert.All(cube.normals, n => Assert.True(n == normal));
                // the cube stands at (x, y, -z), one unit deep towards -z
                Assert.All(cube.vertices, v => Assert.True(v.x >= 2f && v.x <= 3f && v.y >= 3f && v.y <= 4f && v.z >= -5f && v.z <= -4f));
            }

            // bit 1 alone shows no face; all six faces give 24 vertices and 12 triangles
            Assert.Empty(new VelmerioCube(0, 0, 0, Color.white, 1).vertices);
            VelmerioCube whole = new VelmerioCube(0, 0, 0, Color.white, 127);
            Assert.Equal(24, whole.vertices.Length);
            Assert.Equal(36, whole.triangles.Length);
            // The triangles use every one of the 24 vertices and no other index.
            Assert.Equal(Enumerable.Range(0, 24), whole.triangles.Distinct().OrderBy(i => i));
        }
    }
}
