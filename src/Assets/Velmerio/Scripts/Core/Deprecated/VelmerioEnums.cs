using System;
using UnityEngine;

namespace Velmerio.Unite.Deprecated
{
    // Enum for Pivot point (x)
    // Where the object pivot along X axis should be
    [Serializable]
    public enum ModelPivotX
    {
        /// <summary>
        /// Values are spelled out because Unity serializes enum fields by number; changing them
        /// remaps saved pivots.
        /// </summary>
        Origin = 0,
        Center = 1,
        Left = 2,
        Right = 3
    }

    // Enum for Pivot point (y)
    // Where the object pivot along Y axis should be
    [Serializable]
    public enum ModelPivotY
    {
        Origin = 0,
        Center = 1,
        Top = 2,
        Bottom = 3
    }

    // Enum for Pivot point (z)
    // Where the object pivot along Z axis should be
    [Serializable]
    public enum ModelPivotZ
    {
        Origin = 0,
        Center = 1,
        Front = 2,
        Back = 3
    }
}
