using System;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Parameters used when loading a <see cref="ResultData"/>
    /// </summary>
    public class ResultDataParameters : IResultDataParameters
    {
        /// <summary>
        /// Filter applied when loading
        /// </summary>
        public IFilter Filter { get; set; }

        /// <summary>
        /// Obsolete: true when the unit system is the default (SI) system
        /// </summary>
        [Obsolete("Use UnitSystem property")]
        public bool UseSIUnits
        {
            get { return UnitSystem == UnitSystem.Default; }
            set { if (value) UnitSystem = UnitSystem.Default; }
        }

        /// <summary>
        /// Obsolete: true when the unit system is the UBG system
        /// </summary>
        [Obsolete("Use UnitSystem property")]
        public bool UseUbgUnits
        {
            get { return UnitSystem == UnitSystem.UBG; }
            set { if (value) UnitSystem = UnitSystem.UBG; }
        }

        /// <summary>
        /// Unit system the data is converted to when loading. Automatic lets each bridge choose.
        /// </summary>
        public UnitSystem UnitSystem { get; set; } = UnitSystem.Automatic;

        /// <summary>
        /// Unit provider used with <see cref="LANNOLOR.Mike1D.Generic.UnitSystem.User"/>
        /// </summary>
        public IUnitProvider UnitProvider { get; set; }

        /// <summary>
        /// Whether geometry (coordinates, levels, chainages) is converted as well
        /// </summary>
        public bool ConvertGeometry { get; set; }
    }
}
