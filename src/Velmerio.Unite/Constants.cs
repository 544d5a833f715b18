using System;

namespace Velmerio.Unite
{
    /// <summary>
    /// Defines Constants.
    /// </summary>
    public sealed class Constants
    {

        /// <summary>
        /// Defines the Velmerio.Unite Importer Version.
        /// </summary>
        public const string PLUGIN_VERSION = "1.4.2";

        /// <summary>
        /// Defines the Velmerio.Unite Name.
        /// </summary>
        public const string PLUGIN_NAME = "Velmerio.Unite";

        /// <summary>
        /// Defines the Importer Materials folder name.
        /// </summary>
        public const string NAME_MATERIALSFOLDER = "Materials";

        /// <summary>
        /// Defines the file extension for Prefab files.
        /// </summary>
        public const string EXT_PREFAB = ".prefab";

        /// <summary>
        /// Defines the file extension for Collada Digital Asset Exchange (COLLADA) files.
        /// </summary>
        public const string EXT_DAE = ".dae";

        /// <summary>
        /// Defines the file extension for Velmerio Exchange Format (QEF) files.
        /// </summary>
        public const string EXT_QEF = ".qef";

        /// <summary>
        /// Defines the file extension for Velmerio Exchange Format (QEF) files as TextAsset.
        /// </summary>
        public const string EXT_QEFTXT = ".qef.txt";

        /// <summary>
        /// Defines the file extension for Velmerio Exchange Animation (QEA) files.
        /// </summary>
        public const string EXT_QEA = ".qea";

        /// <summary>
        /// Defines the file extension for Velmerio Exchange Animation (QEA) files as TextAsset.
        /// </summary>
        public const string EXT_QEATXT = ".qea.txt";

        /// <summary>
        /// Defines the file extension for Velmerio Binary Format (QB) files.
        /// </summary>
        public const string EXT_QB = ".qb";

        /// <summary>
        /// Defines the file extension for Velmerio Scene Builder Metadata (QSBM) files.
        /// </summary>
        public const string EXT_QSBM = ".qsbm";

        /// <summary>
        /// Defines the file extension for Portable Network Graphics (PNG) files.
        /// </summary>
        public const string EXT_PNG = ".png";

        /// <summary>
        /// Suffix for texture files in Unity to refer to texture.
        /// </summary>
        public const string SUFFIX_TEXTURE = "-tex";

        /// <summary>
        /// Number of faces (quads) for rendering a unit cube.
        /// </summary>
        public const int NUM_FACESPERVOXEL = 6;

        /// <summary>
        /// QEA files have 4 prop header lines.
        /// </summary>
        public const int NUM_QEAPROPSLINES = 4;


        #region QEA Parsing Constants

        /// <summary>
        /// Velmerio Exchange Animation (QEA) Header Char.
        /// </summary>
        public const string QEA_CHAR_MODELHEADER = "h";

        /// <summary>
        /// Velmerio Exchange Animation (QEA) Model Char.
        /// </summary>
        public const string QEA_CHAR_MODEL = "o";

        /// <summary>
        /// Velmerio Exchange Animation (QEA) Color Table Char.
        /// </summary>
        public const string QEA_CHAR_COLORTABLE = "t";

        /// <summary>
        /// Velmerio Exchange Animation (QEA) Color Entry Chat.
        /// </summary>
        public const string QEA_CHAR_COLOR = "c";

        /// <summary>
        /// Velmerio Exchange Animation (QEA) Model and Frame Property Char.
        /// </summary>
        public const string QEA_CHAR_PROPERTY = "p";

        /// <summary>
        /// Velmerio Exchange Animation (QEA) Frame Char.
        /// </summary>
        public const string QEA_CHAR_FRAME = "f";

        /// <summary>
        /// Velmerio Exchange Animation (QEA) Mtrix Char.
        /// </summary>
        public const string QEA_CHAR_MATRIX = "m";

        /// <summary>
        /// Velmerio Exchange Animation (QEA) Voxel Entry Char.
        /// </summary>
        public const string QEA_CHAR_VOXEL = "v";

        /// <summary>
        /// Velmerio Exchange Animation (QEA) Property Name.
        /// </summary>
        public const string QEA_PROP_NAME = "name";

        /// <summary>
        /// Velmerio Exchange Animation (QEA) Property Type.
        /// </summary>
        public const string QEA_PROP_TYPE = "type";

        /// <summary>
        /// Velmerio Exchange Animation (QEA) Property Scale.
        /// </summary>
        public const string QEA_PROP_SCALE = "scale";

        #endregion
        #region QB Parsing Constants

        /// <summary>
        /// Unsigned like the QB header flags below, so they compare against the same uint header
        /// values without casts.
        /// </summary>
        public const uint QB_INT_CODEFLAG = 2;
        public const uint QB_INT_SLICEFLAG = 6;

        /// <summary>
        /// QB Header: Color Format RGBA Flag.
        /// </summary>
        public const uint QB_HEADER_CLRFMT_RGBA = 0;

        /// <summary>
        /// QB Header: Color Format BGRA Flag.
        /// </summary>
        public const uint QB_HEADER_CLRFMT_BGRA = 1;

        /// <summary>
        /// QB Header: Left-Handed Axorientation  Flag.
        /// </summary>
        public const uint QB_HEADER_AXOR_LEFTHANDED = 0;

        /// <summary>
        /// QB Header: Right-Handed Axorientation  Flag.
        /// </summary>
        public const uint QB_HEADER_AXOR_RIGHTHANDED = 1;

        /// <summary>
        /// QB Header: Uncompressed Flag.
        /// </summary>
        public const uint QB_HEADER_CMP_UNCOMPRESSED = 0;

        /// <summary>
        /// QB Header Compressed Flat.
        /// </summary>
        public const uint QB_HEADER_CMP_COMPRESSED = 1;

        /// <summary>
        /// QB Header: Nonencoded Visibility Flag.
        /// </summary>
        public const uint QB_HEADER_ENCODEVIS_NONENCODED = 0;

        /// <summary>
        /// QB Header: Encoded Visibility Flag.
        /// </summary>
        public const uint QB_HEADER_ENCODEVIS_ENCODED = 1;

        #endregion
        #region QSBM

        /// <summary>
        /// Velmerio Scene Builder Metadata (QSBM) file type.
        /// </summary>
        public const string QSBM_FileType = "QSBM Velmerio.Unite Scene Builder Metadata";

        /// <summary>
        /// Velmerio Scene Builder Metadata (QSBM) file version.
        /// </summary>
        public const string QSBM_Version = "1.0";

        /// <summary>
        /// Velmerio Scene Builder Metadata (QSBM) transform format.
        /// </summary>
        public const string QSBM_LINEFORMAT = "{0:N} {1:N} {2:N} {3}";

        #endregion
        #region Texture Import

        /// <summary>
        /// Velmerio.Unite: import texel size.
        /// </summary>
        public const string EDPREFS_IMPORTTEXELSIZE = "Velmerio.Unite_ImportTexelSize";

        /// <summary>
        /// Velmerio.Unite: generate texture.
        /// </summary>
        public const string EDPREFS_GENERATETEXTURE = "Velmerio.Unite_GenerateTexture";

        /// <summary>
        /// Velmerio.Unite: edge bleeding correction.
        /// </summary>
        public const string EDPREFS_EDGEBLEEDING = "Velmerio.Unite_EdgeBleeding";

        #endregion
        #region Dialogue Messages

        /// <summary>
        /// Velmerio.Unite: dialogue title for a Velmerio Binary (QB) file without visibility mask section.
        /// </summary>
        public const string EDDLG_QBFMT_NOVISMASK_TITLE = "File is missing the visibility mask data.";

        /// <summary>
        /// Velmerio.Unite: dialogue message for a Velmerio Binary (QB) file without visibility mask section.
        /// </summary>
        public const string EDDLG_QBFMT_NOVISMASK = "The Velmerio Binary (.qb) file is missing the visibility mask. Re-Export the models from "
            + "Velmerio-Constructor again using the Velmerio.Unite presets.";

        #endregion

        #region Materials

        /// <summary>
        /// This is the same shader file that QMaterial loads as
        /// "Assets/Velmerio.Unite/Shader/VertexColor.shader", written without the "Assets/" prefix
        /// and the ".shader" extension. It is an asset path, not the shader name declared in
        /// VertexColoredShaderSource, which is "Velmerio/Vertex Color".
        /// </summary>
        public const string VertexColoredMaterial = "Velmerio.Unite/Shader/VertexColor";

        /// <summary>
        /// Fixed-function ShaderLab source registered under the name "Velmerio/Vertex Color".
        /// ColorMaterial AmbientAndDiffuse makes vertex colors act as the lit material color. The
        /// first stage multiplies the texture by that lit color. The second multiplies by _Color
        /// with DOUBLE on RGB, so the default white _Color doubles brightness before clamping:
        /// texel 1.0 times lit color 0.3 gives 0.6. Alpha is texture alpha times lit alpha times
        /// _Color alpha, without doubling. AlphaTest Greater keeps only pixels above _Cutoff, which
        /// defaults to 0.5. SeparateSpecular adds specular after texturing, and VertexLit is used
        /// when the pass cannot run.
        /// </summary>
        public const string VertexColoredShaderSource =
            "Shader \"Velmerio/Vertex Color\" { Properties { _Color (\"Main Color\", Color) = (1,1,1,1) _SpecColor (\"Spec Color\", Color) = (1,1,1,1) _Shininess (\"Shininess\", Range (0.01, 1)) = 0.7 _MainTex (\"Base (RGB)\", 2D) = \"white\" {} _Cutoff (\"Alpha cutoff\", Range (0,1)) = 0.5 }SubShader { Pass { AlphaTest Greater [_Cutoff] Material { Shininess [_Shininess] Specular [_SpecColor] } ColorMaterial AmbientAndDiffuse Lighting On SeparateSpecular On SetTexture [_MainTex] { Combine texture * primary, texture * primary } SetTexture [_MainTex] { constantColor [_Color] Combine previous * constant DOUBLE, previous * constant } } } Fallback \"VertexLit\", 1  }";

        #endregion
    }
}
