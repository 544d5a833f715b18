/*
 * Computes a per-axis offset for a model from three alignment choices, measured against a
 * ModelProperties' Dimensions and Position. PivotShift asks one private method per axis for its
 * component and packs the three into a Vector3; each method switches only on its own field, so the
 * axes are chosen independently. A new instance starts with every axis at Origin.
 */
using System;
using UnityEngine;

namespace Velmerio.Unite.Deprecated
{
    /// <summary>
    /// ModelPivotAlignment class.
    /// </summary>
#pragma warning disable 618
    [System.Serializable]
    [Obsolete("ModelPivotAlignment class is not for practical use and might be removed in future release.")]
    public class ModelPivotAlignment
    {
        #region Private/Protected Fields

        public ModelPivotX XAlign;
        public ModelPivotY YAlign;
        public ModelPivotZ ZAlign;

        #endregion
        #region Constructors

        /// <summary>
        /// Default constructor sets all alignments to Origin.
        /// </summary>
        public ModelPivotAlignment()
        {
            XAlign = ModelPivotX.Origin;
            YAlign = ModelPivotY.Origin;
            ZAlign = ModelPivotZ.Origin;
        }

        #endregion
        #region Class Methods

        /// <summary>
        /// Center gives half the extent, Left zero and Right the full extent along x, so
        /// Dimensions.x = 10 yields 5, 0 or 10; Origin and any value not listed fall to the default
        /// branch.
        /// </summary>
        private float PivotXShift(ModelProperties props)
        {
            switch (XAlign)
            {
                case ModelPivotX.Center:
                    return props.Dimensions.x / 2.0f;

                case ModelPivotX.Left:
                    return 0.0f;

                case ModelPivotX.Right:
                    return props.Dimensions.x;

                // Origin uses the negated position instead of the size, so a model at Position.x =
                // 3 gets -3 here.
                case ModelPivotX.Origin:
                default:
                    return -props.Position.x;
            }
        }

        private float PivotYShift(ModelProperties props)
        {
            switch (YAlign)
            {
                case ModelPivotY.Center:
                    return props.Dimensions.y / 2.0f;

                case ModelPivotY.Bottom:
                    return 0.0f;

                case ModelPivotY.Top:
                    return props.Dimensions.y;

                case ModelPivotY.Origin:
                default:
                    return -props.Position.y;
            }
        }

        private float PivotZShift(ModelProperties props)
        {
            switch (ZAlign)
            {
                case ModelPivotZ.Center:
                    return props.Dimensions.z / 2.0f;

                case ModelPivotZ.Back:
                    return 0.0f;

                case ModelPivotZ.Front:
                    return props.Dimensions.z;

                case ModelPivotZ.Origin:
                default:
                    return -props.Position.z;
            }
        }


        /// <summary>
        /// Components are taken in x, y, z order; props is read by every branch except Left, Bottom
        /// and Back, so it may only be null when all three axes use those.
        /// </summary>
        public Vector3 PivotShift(ModelProperties props)
        {
            return new Vector3(PivotXShift(props), PivotYShift(props), PivotZShift(props));
        }

        #endregion
    }
#pragma warning restore 618
}
