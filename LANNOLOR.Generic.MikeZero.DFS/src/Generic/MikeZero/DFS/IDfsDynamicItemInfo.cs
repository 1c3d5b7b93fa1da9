using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// A dynamic item is a type of item used to hold time dependant
    /// data in a dfs file.
    /// </summary>
    [Guid("038A9121-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsDynamicItemInfo : IDfsItemInfo, IDfsSimpleDynamicItemInfo
    {
        /// <summary>
        /// Gets a list of associated static items to this dynamic item.
        /// </summary>
        IList<int> AssociatedStaticItemNumbers { get; }

        /// <summary>
        /// Returns an optional physically maximum value of the item data
        /// i.e. no data values given to the item will be higher than this number.
        /// The default value is plus infinity.
        /// </summary>
        double MaxValue { get; }

        /// <summary>
        /// Returns an optional physically minimum value of the item data
        /// i.e. no data values given to the item will be lower than this number,
        /// except for the  special NULL value which represents the value where no data is available.
        /// The default value is minus infinity.
        /// </summary>
        double MinValue { get; }
    }
}
