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
        public const string VertexColoredMaterial = "Velmerio.Unite/Shader/VertexColor";

        public const string VertexColoredShaderSource =
            "Shader \"Velmerio/Vertex Color\" { Properties { _Color (\"Main Color\", Color) = (1,1,1,1) _SpecColor (\"Spec Color\", Color) = (1,1,1,1) _Shininess (\"Shininess\", Range (0.01, 1)) = 0.7 _MainTex (\"Base (RGB)\", 2D) = \"white\" {} _Cutoff (\"Alpha cutoff\", Range (0,1)) = 0.5 }SubShader { Pass { AlphaTest Greater [_Cutoff] Material { Shininess [_Shininess] Specular [_SpecColor] } ColorMaterial AmbientAndDiffuse Lighting On SeparateSpecular On SetTexture [_MainTex] { Combine texture * primary, texture * primary } SetTexture [_MainTex] { constantColor [_Color] Combine previous * constant DOUBLE, previous * constant } } } Fallback \"VertexLit\", 1  }";

        private static Material _vertexColor;

        public static Material VertexColor
        {
            get
            {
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
