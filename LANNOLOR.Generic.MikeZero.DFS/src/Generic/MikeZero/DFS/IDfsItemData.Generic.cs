using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Generic definition of a dfs data item. Used for static access to item data allowing
    /// for example a implementation like this:
    /// <code>
    /// System.Diagnostics.Debug.Assert(dynamicItemNumber == 1);
    ///
    /// IDfsItemData id; // Holds the item data
    ///
    /// // array is defined as a generic type defined as a one rank array of the specified type.
    /// id.Data[0]++;
    /// </code>
    /// </summary>
    /// <typeparam name="T">Type to be defined as a one rank array. </typeparam>
    [Guid("038A9061-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsItemData<T> : IDfsItemData
    {
        /// <summary>
        /// The data in a one rank array. Read and write
        /// </summary>
        new T[] Data
        {
            // Only a getter is declared, so the array reference cannot be replaced through this
            // interface. Element values can still be changed in place, as in id.Data[0]++.
            get;
        }

    }
}
