/*
 * Settings read through IResultData.Parameters: the element filter, the unit system and its unit
 * provider, and whether geometry is converted.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Interface for ResultData Parameters
    /// </summary>
    [ComVisible(true)]
    [Guid("2CD4AB32-A7FA-4575-AA26-A4F3D1CCA328")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IResultDataParameters
    {
        IFilter Filter { get; set; }

        /// <summary>
        /// Both obsolete boolean unit switches point callers to the UnitSystem property instead.
        /// </summary>
        [Obsolete("Use UnitSystem property")]
        bool UseSIUnits { get; set; }

        [Obsolete("Use UnitSystem property")]
        bool UseUbgUnits { get; set; }

        UnitSystem UnitSystem { get; set; }

        IUnitProvider UnitProvider { get; set; }

        bool ConvertGeometry { get; set; }
    }
}
