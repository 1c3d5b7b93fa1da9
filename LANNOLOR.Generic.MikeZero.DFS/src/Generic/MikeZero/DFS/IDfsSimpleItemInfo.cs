using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// A simple item contains the basic information for an dfs item of a file.
    /// </summary>
    /// <remarks>This item also holds the name and dfs type information.
    ///  </remarks>
    [Guid("038A9122-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsSimpleItemInfo
    {
        /// <summary>
        /// ItemNumber is the number that the item is assigned in the dfs file.
        /// </summary>
        int ItemNumber { get; }

        /// <summary>
        /// Get or set the name of the element
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Quantity of the item
        /// </summary>
        eumQuantity Quantity { get; set; }

        /// <summary>
        /// Type of data item stored at a specific time.
        /// </summary>
        DfsSimpleType DataType { get; }
        /// <summary>
        /// Number of data elements.
        /// </summary>
        int ElementCount { get; }

        /// <summary>
        /// Describes the conversion type of the item/quantity data. When the ubg conversion type is
        /// set the item is stored in correct ubg (unit base) values when data is being read. Setting it
        /// to defalt, the data is represented as stored in the file and any conversion must be handled
        /// by the user.
        /// </summary>
        UnitConversionType ConversionType { get; }

        /// <summary>
        /// When the item conversion type is
        /// free conversion this property holds the new unit to use for the item
        /// being converted too.
        /// </summary>
        eumUnit ConversionUnit { get; }

        /// <summary>
        /// Sets the unit conversion type directly without using the ubg conversion type
        /// </summary>
        void SetUnitConversion(UnitConversionType conversionType, eumUnit conversionUnit);
    }
}
