using UnityEngine;

namespace Velmerio.Unite
{
    // Enum for Pivot point (x)
    // Where the object pivot along X axis should be
    [System.Serializable]
    public enum MatrixPivotX
    {
        /// <summary>
        /// Center is 0 here but 1 in the deprecated enums, which also have Origin, so stored
        /// numbers do not carry over.
        /// </summary>
        Center = 0,
        Left = 1,
        Right = 2
    }

    // Enum for Pivot point (y)
    // Where the object pivot along Y axis should be
    [System.Serializable]
    public enum MatrixPivotY
    {
        Center = 0,
        Top = 1,
        Bottom = 2
    }

    // Enum for Pivot point (z)
    // Where the object pivot along Z axis should be
    [System.Serializable]
    public enum MatrixPivotZ
    {
        Center = 0,
        Front = 1,
        Back = 2
    }

    // Enum for selecting the direction of a quad while compressing mesh quads
    [System.Serializable]
    public enum FaceDirection
    {
        Up,
        Down,
        Left,
        Right,
        Front,
        Back
    }
}
