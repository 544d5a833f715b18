/*
 * Adds pivot alignment to the common props: MatrixProps carries a PivotAlignment created with
 * every axis at Center, and PivotAlignment.PivotShift turns a bounds size into an offset by asking
 * one private method per axis for its component.
 */
using System;
using UnityEngine;

namespace Velmerio.Unite
{
    /// <summary>
    /// MatrixProps class.
    /// </summary>
#pragma warning disable 618
    [Serializable]
    public class MatrixProps : VelmerioProps
    {
        #region Public Fields

        public PivotAlignment PivotAlign = new PivotAlignment();

        #endregion
    }
    /// <summary>
    /// PivotAlignment class.
    /// </summary>
    [Serializable]
    public class PivotAlignment
    {
        #region Private/Protected Fields

        public MatrixPivotX XAlign;
        public MatrixPivotY YAlign;
        public MatrixPivotZ ZAlign;

        #endregion
        #region Constructors

        /// <summary>
        /// Default constructor sets all alignments to Center.
        /// </summary>
        public PivotAlignment()
        {
            XAlign = MatrixPivotX.Center;
            YAlign = MatrixPivotY.Center;
            ZAlign = MatrixPivotZ.Center;
        }

        #endregion
        #region Class Methods

        /// <summary>
        /// Center gives half the extent, Left zero and Right the full extent, so bounds.x = 6
        /// yields 3, 0 or 6.
        /// </summary>
        private float PivotXShift(Vector3 bounds)
        {
            switch (XAlign)
            {
                case MatrixPivotX.Center:
                    return bounds.x / 2.0f;

                case MatrixPivotX.Left:
                    return 0.0f;

                case MatrixPivotX.Right:
                    return bounds.x;

                // Any value not listed adds no offset on this axis.
                default:
                    return 0.0f;
            }
        }

        private float PivotYShift(Vector3 bounds)
        {
            switch (YAlign)
            {
                case MatrixPivotY.Center:
                    return bounds.y / 2.0f;

                case MatrixPivotY.Bottom:
                    return 0.0f;

                case MatrixPivotY.Top:
                    return bounds.y;

                default:
                    return 0.0f;
            }
        }

        private float PivotZShift(Vector3 bounds)
        {
            switch (ZAlign)
            {
                case MatrixPivotZ.Center:
                    return bounds.z / 2.0f;

                case MatrixPivotZ.Back:
                    return 0.0f;

                case MatrixPivotZ.Front:
                    return bounds.z;

                default:
                    return 0.0f;
            }
        }


        /// <summary>
        /// Each component is read on its own and the shift scales linearly with it, so negative
        /// bounds give negative or zero shifts; the methods are called in x, y, z order.
        /// </summary>
        public Vector3 PivotShift(Vector3 bounds)
        {
            return new Vector3(PivotXShift(bounds), PivotYShift(bounds), PivotZShift(bounds));
        }

        #endregion
    }
#pragma warning restore 618
}
