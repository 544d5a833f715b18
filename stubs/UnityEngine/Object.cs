// A stand-in for Unity's engine API (UnityEngine.Object, Shader, Material, Resources):
// only the members that Velmerio.Unite calls, so that its code builds and runs outside Unity.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Base class of the engine's objects.
    /// </summary>
    public class Object
    {
        /// <summary>
        /// An object tests true where it exists, false for null.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null);
        }
    }

    /// <summary>
    /// A shader asset.
    /// </summary>
    public class Shader : Object
    {
    }

    /// <summary>
    /// A material: its shader and its colour.
    /// </summary>
    public class Material : Object
    {
        public Shader shader;
        public Color color;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        /// <summary>
        /// Copies the other material's properties (its colour), not its shader.
        /// </summary>
        public void CopyPropertiesFromMaterial(Material mat)
        {
            color = mat.color;
        }
    }

    /// <summary>
    /// Loads assets from the project's folder (the current folder).
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// The shader asset at that path, null where there is no such file.
        /// </summary>
        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            if (type == typeof(Shader) && File.Exists(assetPath))
            {
                return new Shader();
            }
            return null;
        }
    }
}
