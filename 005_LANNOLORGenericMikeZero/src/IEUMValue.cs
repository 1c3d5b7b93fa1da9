using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero {
    /// <summary>
    /// COM visible interface of EUMValue: a value of an item type, held in a user unit, with
    /// optional bounds and default.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IEUMValue {
        void Define(long eumType, string Name, string DbFieldName, double valueInUserUnit, double MinAllowedInUserUnit, double MaxAllowedInUserUnit, long eumUserUnit);
        eumItem EumType { get; set; }
        int iEUMType { get; set; }
        eumUnit EumUnit { get; set; }
        int iEUMUnit { get; set; }
        string Name { get; set; }
        string DataSourceFieldName { get; set; }
        double UserValue { get; set; }
        double UserDefaultValue { get; set; }
        double DefaultValueSI { get; }
        bool WasSetActively { get; }
        string EumTypeDescription { get; }
        string EumUnitDescription { get; }
        string EumUnitAbbreviation { get; }
        void ConvertUnit(eumUnit eUnit);
        double InSI();
        bool Set(double val, bool IsInSI);
        bool SetDefault(double val, bool IsInSI);
        bool GetUpperBound(bool IsInSI, ref double val, out bool IsInclusive);
        bool GetLowerBound(bool IsInSI, ref double val, out bool IsInclusive);
        void SetUpperBound(double val, bool IsInSI, bool IsInclusive);
        void SetLowerBound(double val, bool IsInSI, bool IsInclusive);
        string BoundsToString();
        void ValidateType(eumItem[] iValidEumTypes);
    }
}
