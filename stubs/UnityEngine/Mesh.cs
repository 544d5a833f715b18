// A stand-in for Unity's engine API (UnityEngine.Mesh): holds a mesh's arrays, with no renderer behind it.
namespace UnityEngine
{
    /// <summary>
    /// A mesh's vertex data and triangles.
    /// </summary>
    public class Mesh : Object
    {
        public Vector3[] vertices;
        public Vector3[] normals;
        public Vector2[] uv;
        public Vector2[] uv1;
        public Vector2[] uv2;
        public Color[] colors;
        public int[] triangles;
        public Matrix4x4[] bindposes;
        public BoneWeight[] boneWeights;
        public Bounds bounds;
        public Vector4[] tangents;

        /// <summary>
        /// Clears the vertex data and triangles.
        /// </summary>
        public void Clear()
        {
            vertices = null;
            normals = null;
            uv = null;
            uv1 = null;
            uv2 = null;
            colors = null;
            triangles = null;
            boneWeights = null;
            tangents = null;
            bounds = new Bounds();
        }
    }
}
