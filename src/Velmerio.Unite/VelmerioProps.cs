/*
 * Holds a name, dimensions, position and scale shared by the props types; Position starts at zero
 * and Scale at one.
 */
using UnityEngine;

namespace Velmerio.Unite
{
    /// <summary>
    /// VelmerioProps class.
    /// </summary>
    [System.Serializable]
    public class VelmerioProps
    {
        #region Private/Protected Fields

        public string Name;
        public Vector3 Dimensions;
        public Vector3 Position = Vector3.zero;
        public Vector3 Scale = Vector3.one;

        #endregion
    }
}
