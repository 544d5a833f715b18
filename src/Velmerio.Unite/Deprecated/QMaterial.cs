/*
 * Exposes a lazily created material built from a shader loaded at a fixed asset path, and passes
 * through the vertex color material path and shader source from Constants.
 */
using System;
using UnityEngine;

namespace Velmerio.Unite.Deprecated
{
    /// <summary>
    /// QMaterial class.
    /// </summary>
#pragma warning disable 618
    [Obsolete("QMaterial class is not for practical use and might be removed in future release.")]
    public sealed class QMaterial
    {
        public const string VertexColoredMaterial = Constants.VertexColoredMaterial;

        public const string VertexColoredShaderSource =
            Constants.VertexColoredShaderSource;

        private static Material _vertexColor;

        public static Material VertexColor
        {
            get
            {
                // The first access that finds the shader creates and caches the material; if the
                // shader does not load, null is returned and the load is tried again on the next
                // access.
                if (_vertexColor == null)
                {
                    Shader shader = (Shader)Resources.LoadAssetAtPath("Assets/Velmerio.Unite/Shader/VertexColor.shader", typeof(Shader));
                    if (shader)
                    {
                        _vertexColor = new Material(shader);
                    }
                }
                return _vertexColor;
            }
        }
    }
#pragma warning restore 618
}
