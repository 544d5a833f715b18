/*
 * Builds the vertex, normal, uv, color and triangle arrays for one unit cube at an integer grid
 * cell, emitting only the faces whose bits are set in a visibility byte. The constructor stores
 * position, color and visibility and then calls Build, so the public arrays are filled as soon as
 * an instance exists. Build decodes the byte with ConvertVisibility and sizes every array with
 * GetArrayLength. It then appends each visible face as four vertices and six indices in a fixed
 * face order, and finally shifts every vertex by the stored position. A private overload repeats
 * the same steps for a cube placed one unit lower on x and y.
 */
using UnityEngine;

namespace Velmerio.Unite
{
  public class VelmerioCube : Object
  {
    /// <summary>
    /// Shared direction and corner constants; in this class the private Build overload reads them
    /// where the public Build uses Vector3 properties and literal Vector2 values.
    /// </summary>
    public static readonly Vector2 V2Up = new Vector2(0f, 1f);
    public static readonly Vector2 V2Right = new Vector2(1f, 0f);
    public static readonly Vector2 V2One = new Vector2(1f, 1f);
    public static readonly Vector2 V2Zero = new Vector2(0f, 0f);
    public static readonly Vector3 V3Zero = new Vector3(0f, 0f, 0f);
    public static readonly Vector3 V3One = new Vector3(1f, 1f, 1f);
    public static readonly Vector3 V3Front = new Vector3(0f, 0f, 1f);
    public static readonly Vector3 V3Back = new Vector3(0f, 0f, -1f);
    public static readonly Vector3 V3Up = new Vector3(0f, 1f, 0f);
    public static readonly Vector3 V3Down = new Vector3(0f, -1f, 0f);
    public static readonly Vector3 V3Right = new Vector3(1f, 0f, 0f);
    public static readonly Vector3 V3Left = new Vector3(-1f, 0f, 0f);
    /// <summary>
    /// Copied into every vertex of every emitted face.
    /// </summary>
    protected Color _color = Color.white;
    /// <summary>
    /// The constructor always overwrites this default before Build reads it.
    /// </summary>
    protected Vector3 _position = new Vector3(1f, 1f, 1f);
    /// <summary>
    /// Bit flags choosing which faces Build emits; decoded again on every Build call.
    /// </summary>
    protected byte _visibility;
    /// <summary>
    /// Output arrays, replaced by new arrays on each Build call. Vertices, normals, uv and colors
    /// run in parallel with four entries per visible face, while triangles holds six indices per
    /// face.
    /// </summary>
    public Vector3[] vertices;
    public Vector3[] normals;
    public Vector2[] uv;
    public Color[] colors;
    public int[] triangles;

    /// <summary>
    /// Grid coordinates are stored with z negated, so a larger posZ moves the cube toward negative
    /// world z; posX 2, posY 3, posZ 5 gives position (2, 3, -5). Build runs last because it reads
    /// all three fields.
    /// </summary>
    public VelmerioCube(int posX, int posY, int posZ, Color color, byte visibility)
    {
      _position = new Vector3(posX, posY, -posZ);
      _color = color;
      _visibility = visibility;
      Build();
    }

    /// <summary>
    /// Drops the array references when the object is finalized.
    /// </summary>
    ~VelmerioCube()
    {
      vertices = null;
      normals = null;
      uv = null;
      colors = null;
      triangles = null;
    }

    /// <summary>
    /// Faces are appended in the order mask 6, 5, 3, 4, 1, 2, so a face's vertex offset depends on
    /// which earlier faces are visible. For visibility 10 (bits 8 and 2) the top face (mask 3)
    /// takes vertices 0 to 3 and the +x face (mask 2) takes 4 to 7. Corners are written in local
    /// space, 0 to 1 on x and y and -1 to 0 on z, until the final loop adds the position.
    /// </summary>
    public void Build()
    {
      bool[] mask = ConvertVisibility(_visibility);

      // Vertex count, always a multiple of four. When no face bit is set it is zero: every array
      // is empty, no face block runs and the offset loop does nothing.
      int maskLength = GetArrayLength(mask);

      vertices = new Vector3[maskLength];
      normals = new Vector3[maskLength];
      uv = new Vector2[maskLength];
      colors = new Color[maskLength];
      // Six indices per four vertices, i.e. two triangles per face; a full cube gives 24 vertices
      // and 36 indices. The division is exact because maskLength is a multiple of four.
      triangles = new int[maskLength/4*6];
      // baseIndex is the first vertex slot of the next face and triangleIndex counts faces already
      // written. Both advance only when a face is emitted, which keeps the arrays packed without
      // gaps.
      int baseIndex = 0;
      int triangleIndex = 0;

      // Face on the z = -1 plane with normal toward negative z, selected by bit value 64.
      if (mask[6])
      {
        vertices[baseIndex] = new Vector3(0f, 0f, -1f);
        normals[baseIndex] = Vector3.back;
        // Each face maps the whole texture: corner 0 gets uv (0,0), corner 1 gets (1,0), corner 2
        // gets (0,1) and corner 3 gets (1,1).
        uv[baseIndex] = new Vector2(0f, 0f);
        colors[baseIndex] = _color;
        vertices[baseIndex + 1] = new Vector3(1f, 0f, -1f);
        normals[baseIndex + 1] = Vector3.back;
        uv[baseIndex + 1] = new Vector2(1f, 0f);
        colors[baseIndex + 1] = _color;
        vertices[baseIndex + 2] = new Vector3(0f, 1f, -1f);
        normals[baseIndex + 2] = Vector3.back;
        uv[baseIndex + 2] = new Vector2(0f, 1f);
        colors[baseIndex + 2] = _color;
        vertices[baseIndex + 3] = new Vector3(1f, 1f, -1f);
        normals[baseIndex + 3] = Vector3.back;
        uv[baseIndex + 3] = new Vector2(1f, 1f);
        colors[baseIndex + 3] = _color;
        // The triangles (b, b+3, b+1) and (b, b+2, b+3) share the diagonal from corner 0 to corner
        // 3. Every face orders its corners so this same index pattern applies.
        triangles[triangleIndex*6] = baseIndex;
        triangles[triangleIndex*6 + 1] = baseIndex + 3;
        triangles[triangleIndex*6 + 2] = baseIndex + 1;
        triangles[triangleIndex*6 + 3] = baseIndex;
        triangles[triangleIndex*6 + 4] = baseIndex + 2;
        triangles[triangleIndex*6 + 5] = baseIndex + 3;
        baseIndex += 4;
        triangleIndex++;
      }
      // Face on the z = 0 plane with normal toward positive z, selected by bit value 32.
      if (mask[5])
      {
        vertices[baseIndex] = new Vector3(0f, 1f, 0f);
        normals[baseIndex] = Vector3.forward;
        uv[baseIndex] = new Vector2(0f, 0f);
        colors[baseIndex] = _color;
        vertices[baseIndex + 1] = new Vector3(1f, 1f, 0f);
        normals[baseIndex + 1] = Vector3.forward;
        uv[baseIndex + 1] = new Vector2(1f, 0f);
        colors[baseIndex + 1] = _color;
        vertices[baseIndex + 2] = new Vector3(0f, 0f, 0f);
        normals[baseIndex + 2] = Vector3.forward;
        uv[baseIndex + 2] = new Vector2(0f, 1f);
        colors[baseIndex + 2] = _color;
        vertices[baseIndex + 3] = new Vector3(1f, 0f, 0f);
        normals[baseIndex + 3] = Vector3.forward;
        uv[baseIndex + 3] = new Vector2(1f, 1f);
        colors[baseIndex + 3] = _color;
        triangles[triangleIndex*6] = baseIndex;
        triangles[triangleIndex*6 + 1] = baseIndex + 3;
        triangles[triangleIndex*6 + 2] = baseIndex + 1;
        triangles[triangleIndex*6 + 3] = baseIndex;
        triangles[triangleIndex*6 + 4] = baseIndex + 2;
        triangles[triangleIndex*6 + 5] = baseIndex + 3;
        baseIndex += 4;
        triangleIndex++;
      }
      // Top face on the y = 1 plane, selected by bit value 8.
      if (mask[3])
      {
        vertices[baseIndex] = new Vector3(0f, 1f, -1f);
        normals[baseIndex] = Vector3.up;
        uv[baseIndex] = new Vector2(0f, 0f);
        colors[baseIndex] = _color;
        vertices[baseIndex + 1] = new Vector3(1f, 1f, -1f);
        normals[baseIndex + 1] = Vector3.up;
        uv[baseIndex + 1] = new Vector2(1f, 0f);
        colors[baseIndex + 1] = _color;
        vertices[baseIndex + 2] = new Vector3(0f, 1f, 0f);
        normals[baseIndex + 2] = Vector3.up;
        uv[baseIndex + 2] = new Vector2(0f, 1f);
        colors[baseIndex + 2] = _color;
        vertices[baseIndex + 3] = new Vector3(1f, 1f, 0f);
        normals[baseIndex + 3] = Vector3.up;
        uv[baseIndex + 3] = new Vector2(1f, 1f);
        colors[baseIndex + 3] = _color;
        triangles[triangleIndex*6] = baseIndex;
        triangles[triangleIndex*6 + 1] = baseIndex + 3;
        triangles[triangleIndex*6 + 2] = baseIndex + 1;
        triangles[triangleIndex*6 + 3] = baseIndex;
        triangles[triangleIndex*6 + 4] = baseIndex + 2;
        triangles[triangleIndex*6 + 5] = baseIndex + 3;
        baseIndex += 4;
        triangleIndex++;
      }
      // Bottom face on the y = 0 plane, selected by bit value 16.
      if (mask[4])
      {
        vertices[baseIndex] = new Vector3(0f, 0f, 0f);
        normals[baseIndex] = Vector3.down;
        uv[baseIndex] = new Vector2(0f, 0f);
        colors[baseIndex] = _color;
        vertices[baseIndex + 1] = new Vector3(1f, 0f, 0f);
        normals[baseIndex + 1] = Vector3.down;
        uv[baseIndex + 1] = new Vector2(1f, 0f);
        colors[baseIndex + 1] = _color;
        vertices[baseIndex + 2] = new Vector3(0f, 0f, -1f);
        normals[baseIndex + 2] = Vector3.down;
        uv[baseIndex + 2] = new Vector2(0f, 1f);
        colors[baseIndex + 2] = _color;
        vertices[baseIndex + 3] = new Vector3(1f, 0f, -1f);
        normals[baseIndex + 3] = Vector3.down;
        uv[baseIndex + 3] = new Vector2(1f, 1f);
        colors[baseIndex + 3] = _color;
        triangles[triangleIndex*6] = baseIndex;
        triangles[triangleIndex*6 + 1] = baseIndex + 3;
        triangles[triangleIndex*6 + 2] = baseIndex + 1;
        triangles[triangleIndex*6 + 3] = baseIndex;
        triangles[triangleIndex*6 + 4] = baseIndex + 2;
        triangles[triangleIndex*6 + 5] = baseIndex + 3;
        baseIndex += 4;
        triangleIndex++;
      }
      // Face on the x = 0 plane with normal toward negative x, selected by bit value 4.
      if (mask[1])
      {
        vertices[baseIndex] = new Vector3(0f, 1f, -1f);
        normals[baseIndex] = Vector3.left;
        uv[baseIndex] = new Vector2(0f, 0f);
        colors[baseIndex] = _color;
        vertices[baseIndex + 1] = new Vector3(0f, 1f, 0f);
        normals[baseIndex + 1] = Vector3.left;
        uv[baseIndex + 1] = new Vector2(1f, 0f);
        colors[baseIndex + 1] = _color;
        vertices[baseIndex + 2] = new Vector3(0f, 0f, -1f);
        normals[baseIndex + 2] = Vector3.left;
        uv[baseIndex + 2] = new Vector2(0f, 1f);
        colors[baseIndex + 2] = _color;
        vertices[baseIndex + 3] = new Vector3(0f, 0f, 0f);
        normals[baseIndex + 3] = Vector3.left;
        uv[baseIndex + 3] = new Vector2(1f, 1f);
        colors[baseIndex + 3] = _color;
        triangles[triangleIndex*6] = baseIndex;
        triangles[triangleIndex*6 + 1] = baseIndex + 3;
        triangles[triangleIndex*6 + 2] = baseIndex + 1;
        triangles[triangleIndex*6 + 3] = baseIndex;
        triangles[triangleIndex*6 + 4] = baseIndex + 2;
        triangles[triangleIndex*6 + 5] = baseIndex + 3;
        baseIndex += 4;
        triangleIndex++;
      }
      // Face on the x = 1 plane with normal toward positive x, selected by bit value 2.
      if (mask[2])
      {
        vertices[baseIndex] = new Vector3(1f, 0f, -1f);
        normals[baseIndex] = Vector3.right;
        uv[baseIndex] = new Vector2(0f, 0f);
        colors[baseIndex] = _color;
        vertices[baseIndex + 1] = new Vector3(1f, 0f, 0f);
        normals[baseIndex + 1] = Vector3.right;
        uv[baseIndex + 1] = new Vector2(1f, 0f);
        colors[baseIndex + 1] = _color;
        vertices[baseIndex + 2] = new Vector3(1f, 1f, -1f);
        normals[baseIndex + 2] = Vector3.right;
        uv[baseIndex + 2] = new Vector2(0f, 1f);
        colors[baseIndex + 2] = _color;
        vertices[baseIndex + 3] = new Vector3(1f, 1f, 0f);
        normals[baseIndex + 3] = Vector3.right;
        uv[baseIndex + 3] = new Vector2(1f, 1f);
        colors[baseIndex + 3] = _color;
        triangles[triangleIndex*6] = baseIndex;
        triangles[triangleIndex*6 + 1] = baseIndex + 3;
        triangles[triangleIndex*6 + 2] = baseIndex + 1;
        triangles[triangleIndex*6 + 3] = baseIndex;
        triangles[triangleIndex*6 + 4] = baseIndex + 2;
        triangles[triangleIndex*6 + 5] = baseIndex + 3;
        baseIndex += 4;
        triangleIndex++;
      }
      // The offset is added in place to each array element only after all faces are written, so
      // the face blocks can use local corners. With position (2, 3, -5), the corner (0, 1, -1)
      // ends at (2, 4, -6).
      for (int ind = 0; ind < vertices.Length; ind++)
      {
        vertices[ind].x += _position.x;
        vertices[ind].y += _position.y;
        vertices[ind].z += _position.z;
      }
    }

    /// <summary>
    /// Uses the same face order, array sizes, uv corners and triangle pattern as Build. The corners
    /// lie in the box from -1 to 0 on all three axes, so after the position offset the cube spans
    /// one unit lower on x and y than Build's cube, with the same z range.
    /// </summary>
    private void Build(bool alt)
    {
      bool[] mask = ConvertVisibility(_visibility);

      int maskLength = GetArrayLength(mask);

      vertices = new Vector3[maskLength];
      normals = new Vector3[maskLength];
      uv = new Vector2[maskLength];
      colors = new Color[maskLength];
      // Same sizing rule as Build: six indices for every four vertices.
      triangles = new int[maskLength/4*6];
      int baseIndex = 0;
      int triangleIndex = 0;

      if (mask[6])
      {
        vertices[baseIndex] = new Vector3(-1, -1, -1);
        normals[baseIndex] = V3Back;
        uv[baseIndex] = V2Zero;
        colors[baseIndex] = _color;
        vertices[baseIndex + 1] = new Vector3(0f, -1, -1);
        normals[baseIndex + 1] = V3Back;
        uv[baseIndex + 1] = V2Right;
        colors[baseIndex + 1] = _color;
        vertices[baseIndex + 2] = new Vector3(-1f, 0f, -1);
        normals[baseIndex + 2] = V3Back;
        uv[baseIndex + 2] = V2Up;
        colors[baseIndex + 2] = _color;
        vertices[baseIndex + 3] = new Vector3(0f, 0f, -1);
        normals[baseIndex + 3] = V3Back;
        uv[baseIndex + 3] = V2One;
        colors[baseIndex + 3] = _color;
        triangles[triangleIndex*6] = baseIndex;
        triangles[triangleIndex*6 + 1] = baseIndex + 3;
        triangles[triangleIndex*6 + 2] = baseIndex + 1;
        triangles[triangleIndex*6 + 3] = baseIndex;
        triangles[triangleIndex*6 + 4] = baseIndex + 2;
        triangles[triangleIndex*6 + 5] = baseIndex + 3;
        baseIndex += 4;
        triangleIndex++;
      }
      if (mask[5])
      {
        vertices[baseIndex] = new Vector3(-1, 0f, 0f);
        normals[baseIndex] = V3Front;
        uv[baseIndex] = V2Zero;
        colors[baseIndex] = _color;
        vertices[baseIndex + 1] = new Vector3(0f, 0f, 0f);
        normals[baseIndex + 1] = V3Front;
        uv[baseIndex + 1] = V2Right;
        colors[baseIndex + 1] = _color;
        vertices[baseIndex + 2] = new Vector3(-1, -1, 0f);
        normals[baseIndex + 2] = V3Front;
        uv[baseIndex + 2] = V2Up;
        colors[baseIndex + 2] = _color;
        vertices[baseIndex + 3] = new Vector3(0f, -1, 0f);
        normals[baseIndex + 3] = V3Front;
        uv[baseIndex + 3] = V2One;
        colors[baseIndex + 3] = _color;
        triangles[triangleIndex*6] = baseIndex;
        triangles[triangleIndex*6 + 1] = baseIndex + 3;
        triangles[triangleIndex*6 + 2] = baseIndex + 1;
        triangles[triangleIndex*6 + 3] = baseIndex;
        triangles[triangleIndex*6 + 4] = baseIndex + 2;
        triangles[triangleIndex*6 + 5] = baseIndex + 3;
        baseIndex += 4;
        triangleIndex++;
      }
      if (mask[3])
      {
        vertices[baseIndex] = new Vector3(-1, 0f, -1);
        normals[baseIndex] = V3Up;
        uv[baseIndex] = V2Zero;
        colors[baseIndex] = _color;
        vertices[baseIndex + 1] = new Vector3(0f, 0f, -1);
        normals[baseIndex + 1] = V3Up;
        uv[baseIndex + 1] = V2Right;
        colors[baseIndex + 1] = _color;
        vertices[baseIndex + 2] = new Vector3(-1, 0f, 0f);
        normals[baseIndex + 2] = V3Up;
        uv[baseIndex + 2] = V2Up;
        colors[baseIndex + 2] = _color;
        vertices[baseIndex + 3] = new Vector3(0f, 0f, 0f);
        normals[baseIndex + 3] = V3Up;
        uv[baseIndex + 3] = V2One;
        colors[baseIndex + 3] = _color;
        triangles[triangleIndex*6] = baseIndex;
        triangles[triangleIndex*6 + 1] = baseIndex + 3;
        triangles[triangleIndex*6 + 2] = baseIndex + 1;
        triangles[triangleIndex*6 + 3] = baseIndex;
        triangles[triangleIndex*6 + 4] = baseIndex + 2;
        triangles[triangleIndex*6 + 5] = baseIndex + 3;
        baseIndex += 4;
        triangleIndex++;
      }
      if (mask[4])
      {
        vertices[baseIndex] = new Vector3(-1, -1, 0f);
        normals[baseIndex] = V3Down;
        uv[baseIndex] = V2Zero;
        colors[baseIndex] = _color;
        vertices[baseIndex + 1] = new Vector3(0f, -1, 0f);
        normals[baseIndex + 1] = V3Down;
        uv[baseIndex + 1] = V2Right;
        colors[baseIndex + 1] = _color;
        vertices[baseIndex + 2] = new Vector3(-1, -1, -1);
        normals[baseIndex + 2] = V3Down;
        uv[baseIndex + 2] = V2Up;
        colors[baseIndex + 2] = _color;
        vertices[baseIndex + 3] = new Vector3(0f, -1, -1);
        normals[baseIndex + 3] = V3Down;
        uv[baseIndex + 3] = V2One;
        colors[baseIndex + 3] = _color;
        triangles[triangleIndex*6] = baseIndex;
        triangles[triangleIndex*6 + 1] = baseIndex + 3;
        triangles[triangleIndex*6 + 2] = baseIndex + 1;
        triangles[triangleIndex*6 + 3] = baseIndex;
        triangles[triangleIndex*6 + 4] = baseIndex + 2;
        triangles[triangleIndex*6 + 5] = baseIndex + 3;
        baseIndex += 4;
        triangleIndex++;
      }
      if (mask[1])
      {
        vertices[baseIndex] = new Vector3(-1, 0f, -1);
        normals[baseIndex] = V3Left;
        uv[baseIndex] = V2Zero;
        colors[baseIndex] = _color;
        vertices[baseIndex + 1] = new Vector3(-1, 0f, 0f);
        normals[baseIndex + 1] = V3Left;
        uv[baseIndex + 1] = V2Right;
        colors[baseIndex + 1] = _color;
        vertices[baseIndex + 2] = new Vector3(-1, -1, -1);
        normals[baseIndex + 2] = V3Left;
        uv[baseIndex + 2] = V2Up;
        colors[baseIndex + 2] = _color;
        vertices[baseIndex + 3] = new Vector3(-1, -1, 0f);
        normals[baseIndex + 3] = V3Left;
        uv[baseIndex + 3] = V2One;
        colors[baseIndex + 3] = _color;
        triangles[triangleIndex*6] = baseIndex;
        triangles[triangleIndex*6 + 1] = baseIndex + 3;
        triangles[triangleIndex*6 + 2] = baseIndex + 1;
        triangles[triangleIndex*6 + 3] = baseIndex;
        triangles[triangleIndex*6 + 4] = baseIndex + 2;
        triangles[triangleIndex*6 + 5] = baseIndex + 3;
        baseIndex += 4;
        triangleIndex++;
      }
      if (mask[2])
      {
        vertices[baseIndex] = new Vector3(0f, -1, -1);
        normals[baseIndex] = V3Right;
        uv[baseIndex] = V2Zero;
        colors[baseIndex] = _color;
        vertices[baseIndex + 1] = new Vector3(0f, -1, 0f);
        normals[baseIndex + 1] = V3Right;
        uv[baseIndex + 1] = V2Right;
        colors[baseIndex + 1] = _color;
        vertices[baseIndex + 2] = new Vector3(0f, 0f, -1);
        normals[baseIndex + 2] = V3Right;
        uv[baseIndex + 2] = V2Up;
        colors[baseIndex + 2] = _color;
        vertices[baseIndex + 3] = new Vector3(0f, 0f, 0f);
        normals[baseIndex + 3] = V3Right;
        uv[baseIndex + 3] = V2One;
        colors[baseIndex + 3] = _color;
        triangles[triangleIndex*6] = baseIndex;
        triangles[triangleIndex*6 + 1] = baseIndex + 3;
        triangles[triangleIndex*6 + 2] = baseIndex + 1;
        triangles[triangleIndex*6 + 3] = baseIndex;
        triangles[triangleIndex*6 + 4] = baseIndex + 2;
        triangles[triangleIndex*6 + 5] = baseIndex + 3;
        baseIndex += 4;
        triangleIndex++;
      }
      // Same in-place position offset as Build, applied after every face is written.
      for (int ind = 0; ind < vertices.Length; ind++)
      {
        vertices[ind].x += _position.x;
        vertices[ind].y += _position.y;
        vertices[ind].z += _position.z;
      }
    }

    /// <summary>
    /// Decodes the byte into eight flags. Bit value 2 sets mask[2] (the +x face), bit value 4 sets
    /// mask[1] (the -x face), and values 8 to 128 set mask[3] to mask[7] in order. mask[0] is true
    /// when bit value 1 is clear. Example: 42 (32 + 8 + 2) sets mask[5], mask[3] and mask[2] and
    /// leaves mask[0] true.
    /// </summary>
    protected static bool[] ConvertVisibility(byte visibility)
    {
      bool[] mask = new bool[8];
      mask[0] = (visibility & 1) == 0;
      mask[2] = (visibility & 2) == 2;
      mask[1] = (visibility & 4) == 4;
      mask[3] = (visibility & 8) == 8;
      mask[4] = (visibility & 16) == 16;
      mask[5] = (visibility & 32) == 32;
      mask[6] = (visibility & 64) == 64;
      mask[7] = (visibility & 128) == 128;
      return mask;
    }

    /// <summary>
    /// Adds four vertices for each true flag among indices 1 to 6, the same indices both Build
    /// methods test, so the arrays they allocate are filled exactly. For 42 it returns 12. Needs a
    /// mask of at least seven entries, which ConvertVisibility provides.
    /// </summary>
    protected static int GetArrayLength(bool[] visMask)
    {
      int maskLength = 0;
      if (visMask[1]) maskLength += 4;
      if (visMask[2]) maskLength += 4;
      if (visMask[3]) maskLength += 4;
      if (visMask[4]) maskLength += 4;
      if (visMask[5]) maskLength += 4;
      if (visMask[6]) maskLength += 4;
      return maskLength;
    }
  }
}
