using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Describes the parameters when opening files
    /// </summary>
    [Guid("038A9100-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsParameters
    {
        /// <summary>
        /// True if Ubg conversion should be turned on or false otherwise
        /// </summary>
        bool UbgConversion { get;set; }
        /// <summary>
        /// True if the times in the file are to be dertermined when first timestep index is different from 0
        /// </summary>
        bool ModifyTimes { get;set; }

        /// <summary>
        /// Get the list of converters. Converters can be added or removed.
        /// </summary>
        IList<IDfsDataConverter> Converters { get; }

        /// <summary>
        /// True if you want the dll to call the plugins when reading/writing files
        /// </summary>
        bool EnablePlugin { get; set; }
    }
}
