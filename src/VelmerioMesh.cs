/*
 * Holds mesh arrays as plain fields and copies them into a new Unity Mesh on demand.
 */
using UnityEngine;

namespace Velmerio.Unite
{
  public class VelmerioMesh : Object
  {
    public Vector3[] vertices;
    public Vector3[] normals;
    public Vector2[] uv;
    public Color[] colors;
    public int[] triangles;

    public int vertexCount
    {
      get { return vertices != null ? vertices.Length : 0; }
    }

    ~VelmerioMesh()
    {
      vertices = null;
      normals = null;
      uv = null;
      colors = null;
      triangles = null;
    }

    /// <summary>
    /// Each array is cloned, so later edits here never reach the returned Mesh. The initializer
    /// sets vertices before triangles, which matches Unity's check of indices against the vertex
    /// count.
    /// </summary>
    public Mesh ToMesh()
    {
      return new Mesh
      {
        vertices = (Vector3[]) vertices?.Clone(),
        normals = (Vector3[]) normals?.Clone(),
        uv = (Vector2[]) uv?.Clone(),
        colors = (Color[]) colors?.Clone(),
        triangles = (int[]) triangles?.Clone()
      };
    }

    public void Clear()
    {
      vertices = null;
      normals = null;
      uv = null;
      colors = null;
      triangles = null;
    }
  }
}
