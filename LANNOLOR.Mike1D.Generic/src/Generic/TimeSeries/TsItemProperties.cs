/*
 * Load options per item; new instances convert to SI and allow delete values, with DeleteValue 0.
 */
namespace LANNOLOR.Mike1D.Generic.TimeSeries
{
    public class TsItemProperties
    {
        public TsItemProperties()
        {
            ConvertToSI = true;
            AllowDeleteValues = true;
        }
        public bool ConvertToSI { get; set; }
        public double DeleteValue { get; set; }
        public bool AllowDeleteValues { get; set; }
    }
}
