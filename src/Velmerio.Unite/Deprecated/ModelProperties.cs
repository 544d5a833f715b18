/*
 * Holds a model's color table next to the name, size, position and scale inherited from
 * VelmerioProps, plus a pivot alignment created with every axis at Origin.
 */
using System;
using UnityEngine;

namespace Velmerio.Unite.Deprecated
{
    /// <summary>
    /// ModelProperties class.
    /// </summary>
#pragma warning disable 618
    [System.Serializable]
    [Obsolete("ModelProperties class is not for practical use and might be removed in future release.")]
    public class ModelProperties : VelmerioProps
    {
        #region Public Fields

        public Color[] Colors;
        public ModelPivotAlignment PivotAlign = new ModelPivotAlignment();

        #endregion
    }
#pragma warning restore 618
}
