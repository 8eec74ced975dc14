/*
 * Declares two spline option enums and two plain vector structs; nothing in this file acts on
 * them.
 */
using System;
using UnityEngine;

namespace Dest.Math {
    public enum SplinePlaneTypes
    {
        XZ,
        XY,
        YZ
    }
    public enum SplineTypes
    {
        Open,
        Closed
    }
    

    #region Structures
    /// <summary>
    /// Groups a position with three direction vectors; nothing here normalizes them or keeps them
    /// perpendicular.
    /// </summary>
    public struct CurveFrame
    {
        public Vector3 Position;
        public Vector3 Tangent;
        public Vector3 Normal;
        public Vector3 Binormal;
    }

    public struct PositionTangent
    {
        public Vector3 Position;
        public Vector3 Tangent;
    }
    #endregion
}
