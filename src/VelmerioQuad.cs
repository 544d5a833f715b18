/*
 * Holds a quad's width, height, texture and four vertex indices, plus a shared static EdgeBleeding
 * value.
 */
using UnityEngine;

namespace Velmerio.Unite
{
  public class VelmerioQuad : Object
  {
    public static int EdgeBleeding = 1;
    public float Height;
    public int[] Indices = new int[4];
    public Texture2D Texture;
    public float Width;

    ~VelmerioQuad()
    {
      Indices = null;
      Texture = null;
    }

    /// <summary>
    /// Orders ascending by Height, then by Width; fits Comparison&lt;VelmerioQuad&gt; for
    /// List.Sort.
    /// </summary>
    public static int CompareBySize(VelmerioQuad q1, VelmerioQuad q2)
    {
      int result = q1.Height.CompareTo(q2.Height);
      if (result == 0)
        result = q1.Width.CompareTo(q2.Width);
      return result;
    }
  }
}
