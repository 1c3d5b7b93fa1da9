using System;

namespace LANNOLOR.Mike1D.Generic.TimeSeries
{
    /// <summary>Converter for TsData loaded</summary>
    public interface ITsDataConverter
    {
        ///<summary>Conversion</summary>
        Array Convert(TsItem item, Array array);

        ///<summary>Deconversion, filter upward</summary>
        Array Revert(TsItem item, Array array);

        /// <summary>
        /// Convert time series item data.
        /// </summary>
        /// <param name="item">TS item</param>
        /// <returns>New item</returns>
        TsItem ConvertItem(TsItem item);
    }
}
