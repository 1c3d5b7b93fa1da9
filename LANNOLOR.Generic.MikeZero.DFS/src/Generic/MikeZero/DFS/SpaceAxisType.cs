using System.Runtime.InteropServices;
using System;
namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Spatial axis types.
    /// </summary>
    [Guid("038A7005-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    public enum SpaceAxisType
    {
        /// <summary>
        /// Own axistype.
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Zero dimensional equidistant axis type
        /// </summary>
        EqD0=1,
        /// <summary>
        /// One dimensional equidistant axis type
        /// </summary>
        EqD1=2,
        /// <summary>
        /// One dimensional non-equidistant axis type
        /// </summary>
        NeqD1=3,
        /// <summary>
        /// One dimensional floating axis type. Not currently supported
        /// </summary>
        [Obsolete("Not currently supported")]
        TvarD1=4,
        /// <summary>
        /// Two dimensional equidistant axis type
        /// </summary>
        EqD2=5,
        /// <summary>
        /// Two dimensional non-equidistant axis type
        /// </summary>
        NeqD2=6,
        /// <summary>
        /// Two dimensional floating axis type. Not currently supported
        /// </summary>
        [Obsolete("Not currently supported")]
        TvarD2=7,
        /// <summary>
        /// Three dimensional equidistant axis type
        /// </summary>
        EqD3=8,
        /// <summary>
        /// Three dimensional non-equidistant axis type
        /// </summary>
        NeqD3=9,
        /// <summary>
        /// Three dimensional floating axis type. Not currently supported
        /// </summary>
        [Obsolete("Not currently supported")]
        TvarD3=10,
        /// <summary>
        /// Four dimensional equidistant axis type. Not currently supported.
        /// </summary>
        [Obsolete("Not currently supported")]
        EqD4=11,
        /// <summary>
        /// Two dimensional curvelinear axis type
        /// </summary>
        CurveLinearD2=12,
        /// <summary>
        /// Three dimensional curvelinear axis type
        /// </summary>
        CurveLinearD3=13,
    };
}
