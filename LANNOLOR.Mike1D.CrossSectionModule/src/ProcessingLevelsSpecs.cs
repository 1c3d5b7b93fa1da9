using System;
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
    /// <summary>
    /// Specification of the levels at which a cross section is processed into level tables.
    /// Minimum and maximum levels use 1e-30 (<see cref="Util.IsDefined"/>) for "not set", in which
    /// case the lowest and highest level of the geometry are used.
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class ProcessingLevelsSpecs : ICloneable
    {
        /// <summary>
        /// Creates the default specification: automatic levels, 50 levels, no limits.
        /// </summary>
        /// <param name="owner">The cross section the specification belongs to; the defaults are the same for every kind</param>
        public ProcessingLevelsSpecs(XSBase owner)
        {
        }

        /// <summary>
        /// How the processing levels are selected
        /// </summary>
        [DataMember(Name = "Option")]
        public ProcessingOption Option { get; set; } = ProcessingOption.AutomaticLevels;

        /// <summary>
        /// Number of processing levels, used by automatic and equidistant levels
        /// </summary>
        [DataMember(Name = "NoOfLevels")]
        public int NoOfLevels { get; set; } = 50;

        /// <summary>
        /// Lowest processing level, 1e-30 when not set
        /// </summary>
        [DataMember(Name = "MinLevel")]
        public double MinLevel { get; set; } = Util.UndefinedDouble;

        /// <summary>
        /// Highest processing level, 1e-30 when not set
        /// </summary>
        [DataMember(Name = "MaxLevel")]
        public double MaxLevel { get; set; } = Util.UndefinedDouble;

        /// <summary>
        /// The levels used when <see cref="Option"/> is <see cref="ProcessingOption.UserDefinedLevels"/>
        /// </summary>
        [DataMember(Name = "UserDefLevels")]
        public double[] UserDefLevels { get; set; }

        /// <summary>
        /// Extension of the table above the top of the cross section
        /// </summary>
        [DataMember(Name = "TopExtension")]
        public TopExtensionType TopExtension { get; set; } = TopExtensionType.None;

        /// <summary>
        /// When true the processed levels are shifted so that the first level is zero
        /// </summary>
        [DataMember(Name = "ProcessedLevelsStartAtZero")]
        public bool ProcessedLevelsStartAtZero { get; set; }

        /// <summary>
        /// Copies the specification, including a copy of the user defined levels
        /// </summary>
        public object Clone()
        {
            var clone = (ProcessingLevelsSpecs)MemberwiseClone();
            if (UserDefLevels != null)
                clone.UserDefLevels = (double[])UserDefLevels.Clone();
            return clone;
        }
    }
}
