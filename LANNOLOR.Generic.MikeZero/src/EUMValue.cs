/*
 * Holds a scalar value tagged with an EUM item type and unit, along with a name, a data-source
 * field name, optional lower and upper bounds with inclusive flags, and an optional default.
 * Constructors and Define go through the item/unit consistency check, which walks the item's unit
 * sequence through EUMWrapper. The value and default setters go through _IsWithinBounds, which
 * reads the bounds back through GetLowerBound and GetUpperBound. ConvertUnit rescales the value,
 * bounds and default together so they stay in the current unit, while the SI helpers go through
 * eumUnit's base conversion. The arithmetic operators build new unbounded instances in the left
 * operand's unit.
 */
using System;
using System.Runtime.InteropServices;
using LANNOLOR.Generic.MikeZero.EUM;

namespace LANNOLOR.Generic.MikeZero {
    /// <summary>
    /// ClassInterface(ClassInterfaceType.None) means that no interface is generated for the class. 
    /// Rather non-default COM visible interfaces must be specified through InterfaceTypeAttribute.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class EUMValue : IEUMValue, System.ICloneable {

        #region Members

        private eumItem _EumType;
        private eumUnit _EumUnit;
        private string _Name;
        private string _DbFieldName;
        private double _UserValue;
        /// <summary>
        /// Positive and negative infinity mean that a bound is absent, and NaN means that no
        /// default is set. GetUpperBound, GetLowerBound and ConvertUnit test for these sentinel
        /// values.
        /// </summary>
        private double _UserMaxValue;
        private double _UserMinValue;
        private double _UserDefaultValue;
        private bool _bMaxInclusive;
        private bool _bMinInclusive;
        /// <summary>
        /// Becomes true once a value comes through Define, a value-taking constructor or Set.
        /// SetDefault clears it only when it fills a NaN value.
        /// </summary>
        private bool _bWasSetActively;

        #endregion

        #region Protected Members

        /// <summary>
        /// Takes the minimum before the maximum and applies both bounds as inclusive without
        /// checking them against the value. Unit and item are assigned before the consistency
        /// check, so a mismatched pair throws with those two fields already changed and the
        /// remaining fields unchanged.
        /// </summary>
        public void Define(long eumType, string Name, string DbFieldName, double valueInUserUnit, double MinAllowedInUserUnit, double MaxAllowedInUserUnit, long eumUserUnit) {
            _EumUnit = (eumUnit)eumUserUnit;
            _EumType = (eumItem)eumType;
            _CheckItemUnitConsistency(true);
            _Name = Name;
            _DbFieldName = DbFieldName;
            _UserValue = valueInUserUnit;
            _UserMaxValue = MaxAllowedInUserUnit;
            _UserMinValue = MinAllowedInUserUnit;
            _UserDefaultValue = Double.NaN;
            _bWasSetActively = true;
            _bMinInclusive = true;
            _bMaxInclusive = true;
        }

        /// <summary>
        /// Shared initialiser for every constructor: bounds open in both directions, no default,
        /// and the name also serves as the data-source field name. The inclusive flags are set to
        /// true but have no effect while the bounds are infinite, since the bound getters report
        /// infinite bounds as absent.
        /// </summary>
        private void _Construct(eumUnit eumUnit, eumItem eumItem, string name, double userValue) {
            _EumUnit = eumUnit;
            _EumType = eumItem;
            _CheckItemUnitConsistency(true);
            _Name = name;
            _DbFieldName = name;
            _UserValue = userValue;
            _UserMaxValue = Double.PositiveInfinity;
            _UserMinValue = Double.NegativeInfinity;
            _UserDefaultValue = Double.NaN;
            _bWasSetActively = false;
            _bMinInclusive = true;
            _bMaxInclusive = true;
        }

        public EUMValue() {
            _Construct(eumUnit.eumUUnitUndefined, eumItem.eumIItemUndefined, "Unnamed", 0);
        }

        public EUMValue(eumUnit eumUnit) {
            _Construct(eumUnit, eumItem.eumIItemUndefined, "Unnamed", 0);
        }

        public EUMValue(int eumUnit) {
            _Construct((eumUnit)eumUnit, eumItem.eumIItemUndefined, "Unnamed", 0);
        }

        public EUMValue(eumUnit eumUnit, eumItem eumItem) {
            _Construct(eumUnit, eumItem, "Unnamed", 0);
        }

        public EUMValue(int eumUnit, int eumItem) {
            _Construct((eumUnit)eumUnit, (eumItem)eumItem, "Unnamed", 0);
        }

        public EUMValue(eumUnit eumUnit, eumItem eumItem, string name) {
            _Construct(eumUnit, eumItem, name, 0);
        }

        public EUMValue(int eumUnit, int eumItem, string name) {
            _Construct((eumUnit)eumUnit, (eumItem)eumItem, name, 0);
        }

        /// <summary>
        /// Constructors that take a value mark it as actively set. Those without a value leave it
        /// at 0 and WasSetActively false.
        /// </summary>
        public EUMValue(eumUnit eumUnit, eumItem eumItem, double userValue) {
            _Construct(eumUnit, eumItem, "Unnamed", userValue);
            _bWasSetActively = true;
        }

        public EUMValue(int eumUnit, int eumItem, double userValue) {
            _Construct((eumUnit)eumUnit, (eumItem)eumItem, "Unnamed", userValue);
            _bWasSetActively = true;
        }

        public EUMValue(eumUnit eumUnit, eumItem eumItem, string name, double userValue) {
            _Construct(eumUnit, eumItem, name, userValue);
            _bWasSetActively = true;
        }
        public EUMValue(int eumUnit, int eumItem, string name, double userValue) {
            _Construct((eumUnit)eumUnit, (eumItem)eumItem, name, userValue);
            _bWasSetActively = true;
        }

        #endregion

        #region Public Properties

        public eumItem EumType {
            get {
                return _EumType;
            }
            set {
                string unit;
                int UnitSeqInt = 0;
                // Uses the first entry of the item's unit sequence as the new unit, so changing
                // the type also resets the unit. The stored value, bounds and default are not
                // converted. For the undefined item the lookup is skipped and UnitSeqInt stays 0.
                if(value != eumItem.eumIItemUndefined && !EUMWrapper.eumGetItemUnitSeq((int)value, 1, out UnitSeqInt, out unit)) {
                    throw new ArgumentException("No SI unit for this data type");
                }
                _EumType = value;
                _EumUnit = (eumUnit)UnitSeqInt;
            }
        }

        public int iEUMType {
            get {
                return (int)(EumType);
            }
            set {
                EumType = (eumItem)(value);
            }
        }
        public eumUnit EumUnit {
            get {
                return _EumUnit;
            }
            set {
                _EumUnit = value;
                // The unit is stored before the check, so an invalid pair throws with the new unit
                // already assigned. The value is reinterpreted in the new unit, not converted;
                // ConvertUnit does the conversion.
                _CheckItemUnitConsistency(true);
            }
        }

        public int iEUMUnit {
            get {
                return (int)(EumUnit);
            }
            set {
                EumUnit = (eumUnit)(value);
            }
        }

        public string Name {
            get {
                return _Name;
            }
            set {
                _Name = value;
            }
        }

        public string DataSourceFieldName {
            get {
                return _DbFieldName;
            }
            set {
                _DbFieldName = value;
            }
        }

        public double UserValue {
            get {
                return _UserValue;
            }
            set {
                // Reads the value in the current unit. Set returns false when _IsWithinBounds
                // rejects it, and that becomes this exception.
                if(!Set(value, false))
                    throw new ArgumentException("Value outside bounds");
            }
        }

        public double UserDefaultValue {
            get {
                return _UserDefaultValue;
            }
            set {
                if(!SetDefault(value, false))
                    throw new ArgumentException("Default value outside bounds");
            }
        }

        public double DefaultValueSI {
            get { return UserUnit2SI(_UserDefaultValue); }
        }

        public bool WasSetActively {
            get {
                return _bWasSetActively;
            }
        }

        public string EumTypeDescription {
            get {
                string key;
                // Looks up the item's key text through EUMWrapper and throws a general Exception
                // when the lookup fails, so ToString throws as well for such items.
                if(EUMWrapper.eumGetItemTypeKey((int)_EumType, out key))
                    return key;
                else
                    throw (new Exception("Error getting eum type description/key"));
            }
        }

        public string EumUnitDescription {
            get {
                string key;
                if(EUMWrapper.eumGetUnitKey((int)_EumUnit, out key))
                    return key;
                else
                    throw (new Exception("Error getting eum unit description/key"));
            }
        }

        public string EumUnitAbbreviation {
            get {
                string abbrev;
                if(EUMWrapper.eumGetUnitAbbreviation((int)_EumUnit, out abbrev))
                    return abbrev;
                else
                    throw (new Exception("Error getting eum unit abbreviation"));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Converts the value first, and only if that succeeds are the unit and the other numbers
        /// changed. Each bound is converted only when it is finite, and the default only when it is
        /// set, so the sentinels survive. Example: a value of 1500 with a maximum of 2000 going
        /// from millimetres to metres becomes 1.5 with a maximum of 2.
        /// </summary>
        public void ConvertUnit(eumUnit eUnit) {
            double dVal = 0.0;
            eumUnit eOldUnit = _EumUnit;
            if(EUMWrapper.eumConvertUnit((int)eOldUnit, _UserValue, (int)eUnit, out dVal)) {
                _EumUnit = eUnit;
                _UserValue = dVal;
                if(!Double.IsPositiveInfinity(_UserMaxValue)) {
                    EUMWrapper.eumConvertUnit((int)eOldUnit, _UserMaxValue, (int)eUnit, out dVal);
                    _UserMaxValue = dVal;
                }
                if(!Double.IsNegativeInfinity(_UserMinValue)) {
                    EUMWrapper.eumConvertUnit((int)eOldUnit, _UserMinValue, (int)eUnit, out dVal);
                    _UserMinValue = dVal;
                }
                if(!Double.IsNaN(_UserDefaultValue)) {
                    EUMWrapper.eumConvertUnit((int)eOldUnit, _UserDefaultValue, (int)eUnit, out dVal);
                    _UserDefaultValue = dVal;
                }
            }
            else {
                throw new ArgumentOutOfRangeException("eUnit", "Error converting units. Units are not equivalent.");
            }
        }
        /// <summary>
        /// Converts the current value to the base unit through eumUnit.ConvertToBase. The stored
        /// value is left unchanged.
        /// </summary>
        public double InSI() {
            return _EumUnit.ConvertToBase(_UserValue);
        }
        [Obsolete("Use instead eumUnit.ConvertFromBase or eumQuantity.ConvertFromBase")]
        public double SI2UserUnit(double SIValue) {
            return _EumUnit.ConvertFromBase(SIValue);
        }
        [Obsolete("Use instead eumUnit.ConvertToBase or eumQuantity.ConvertToBase")]
        public double UserUnit2SI(double UserValue) {
            return _EumUnit.ConvertToBase(UserValue);
        }
       
        /// <summary>
        /// Unlike ==, compares in SI, so the same quantity stored in different units matches. The
        /// item types must still be identical, and the SI numbers must be exactly equal.
        /// </summary>
        public bool IsEquivalent(EUMValue b) {
            if(_EumType != b._EumType)
                return false;
        
            return this.InSI() == b.InSI();
        }

        /// <summary>
        /// When IsInSI is true, the input is first converted into the current unit, because the
        /// bounds are stored in that unit. On rejection nothing changes and false is returned.
        /// </summary>
        public bool Set(double val, bool IsInSI) {
            double dUserVal;
            if(IsInSI)
                dUserVal = SI2UserUnit(val);
            else
                dUserVal = val;

            if(_IsWithinBounds(dUserVal)) {
                _UserValue = dUserVal;
                _bWasSetActively = true;
                return true;
            }
            return false;
        }

        public bool SetDefault(double val, bool IsInSI) {
            double dUserVal;
            if(IsInSI)
                dUserVal = SI2UserUnit(val);
            else
                dUserVal = val;

            bool b;
            // The assignment inside the condition keeps the bound test's result for the return
            // value. A default outside the bounds is refused. A valid default also becomes the
            // value, but only when the value is NaN, and in that case it counts as not actively
            // set.
            if(b = _IsWithinBounds(dUserVal)) {
                _UserDefaultValue = dUserVal;
                if(Double.IsNaN(_UserValue)) {
                    _UserValue = _UserDefaultValue;
                    _bWasSetActively = false;
                }
            }
            return b;
        }

        /// <summary>
        /// Two non-null instances are equal only when type, unit and value match exactly. Name,
        /// bounds and default are ignored, so the same quantity in different units compares
        /// unequal. Two nulls are equal, while one null against a non-null is not. The "is object"
        /// tests keep this operator from calling itself.
        /// </summary>
        public static bool operator ==(EUMValue a, EUMValue b) {
            if(a is object && b is object)
                return (((a._EumType == b._EumType) 
                    && (a._EumUnit == b._EumUnit)) 
                    && (a._UserValue == b._UserValue));
            else if(ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            return false;
        }

        public static bool operator !=(EUMValue a, EUMValue b) {
            return !(a == b);
        }

        /// <summary>
        /// The result takes the left operand's unit, and b is converted into it when the units
        /// differ. Example: a = 2 m and b = 50 cm give 2.5 m. The result is a fresh instance named
        /// Unnamed with no bounds or default, marked as actively set.
        /// </summary>
        public static EUMValue operator +(EUMValue a, EUMValue b) {
            if(a.EumType != b.EumType)
                throw(new ArgumentException("EUM Types are not equal."));
            if(a.EumUnit == b.EumUnit)
                return new EUMValue(a.EumUnit, a.EumType, a.UserValue + b.UserValue);
            else {
                double dVal = 0.0;
                if(EUMWrapper.eumConvertUnit((int)b.EumUnit, b.UserValue, (int)a.EumUnit, out dVal))
                    return new EUMValue(a.EumUnit, a.EumType, a.UserValue + dVal);
                else
                    throw new ArgumentException("EUM Units are not equivalent.");
            }
        }

        /// <summary>
        /// Follows the same rules as +, subtracting b after converting it into a's unit.
        /// </summary>
        public static EUMValue operator -(EUMValue a, EUMValue b) {
            if(a.EumType != b.EumType)
                throw(new ArgumentException("EUM Types are not equal."));
            if(a.EumUnit == b.EumUnit)
                return new EUMValue(a.EumUnit, a.EumType, a.UserValue - b.UserValue);
            else {
                double dVal = 0.0;
                if(EUMWrapper.eumConvertUnit((int)b.EumUnit, b.UserValue, (int)a.EumUnit, out dVal))
                    return new EUMValue(a.EumUnit, a.EumType, a.UserValue - dVal);
                else
                    throw new ArgumentException("EUM Units are not equivalent.");
            }
        }
        
        /// <summary>
        /// Scaling keeps the unit and type but, like the other operators, drops the name, bounds
        /// and default.
        /// </summary>
        public static EUMValue operator *(EUMValue a, double b) {
            return new EUMValue(a.EumUnit, a.EumType, a.UserValue * b);
        }

        public static EUMValue operator *(double a, EUMValue b) {
            return new EUMValue(b.EumUnit, b.EumType, b.UserValue * a);
        }

        /// <summary>
        /// Division by zero follows double arithmetic and yields infinity or NaN rather than
        /// throwing.
        /// </summary>
        public static EUMValue operator /(EUMValue a, double b) {
            return new EUMValue(a.EumUnit, a.EumType, a.UserValue / b);
        }
        // override the object.Equals method.
        public override bool Equals(object obj) {
            // Delegates to ==, so only type, unit and value take part.
            if(obj is EUMValue && this == (EUMValue)obj)
                return true;
            else
                return false;
        }

        public override string ToString() {
            // Builds text in the form name(typeKey) = value[unitKey]. Both keys come from
            // EUMWrapper, and either lookup throws if it fails.
            return _Name + "(" + this.EumTypeDescription + ") = " + _UserValue.ToString() + "[" + this.EumUnitDescription + "]";
        }

        // override object.GetHashCode
        public override int GetHashCode() {
            // Combines the same three fields that == compares, so equal instances get equal hash
            // codes.
            return (_EumType.GetHashCode() ^ _EumUnit.GetHashCode() ^ _UserValue.GetHashCode());
        }

        /// <summary>
        /// Returns false for an absent maximum, setting val to positive infinity and IsInclusive to
        /// false. Otherwise it returns true with the bound in the current unit, or converted to SI
        /// when IsInSI is true.
        /// </summary>
        public bool GetUpperBound(bool IsInSI, ref double val, out bool IsInclusive) {
            
            if(Double.IsPositiveInfinity(_UserMaxValue)) {
                val = _UserMaxValue;
                IsInclusive = false;
                return false;
            }

            IsInclusive = _bMaxInclusive;
            if(IsInSI)
                val = this.UserUnit2SI(_UserMaxValue);
            else
                val = _UserMaxValue;
            return true;
        }
        /// <summary>
        /// Mirrors GetUpperBound for the minimum, with negative infinity meaning no bound.
        /// </summary>
        public bool GetLowerBound(bool IsInSI, ref double val, out bool IsInclusive) {
            if(Double.IsNegativeInfinity(_UserMinValue)) {
                val = _UserMinValue;
                IsInclusive = false;
                return false;
            }

            IsInclusive = _bMinInclusive;
            if(IsInSI)
                val = this.UserUnit2SI(_UserMinValue);
            else
                val = _UserMinValue;
            return true;
            
        }

        /// <summary>
        /// Passing positive infinity removes the bound. Any other bound is converted into the
        /// current unit and must still admit the current value: with a value of 5, an inclusive
        /// bound of 5 is accepted but an exclusive 5 throws. When the value is NaN both comparisons
        /// are false, so any bound is accepted.
        /// </summary>
        public void SetUpperBound(double val, bool IsInSI, bool IsInclusive) {
            if(Double.IsPositiveInfinity(val)) {
                _UserMaxValue = Double.PositiveInfinity;
                _bMaxInclusive = false;
                return;
            }

            double _val;
            if(IsInSI)
                _val = SI2UserUnit(val);
            else
                _val = val;

            if((IsInclusive && _val < _UserValue) || (!IsInclusive && _val <= _UserValue))
                throw new ArgumentException("Bound more restrictive than already assigned value");

            _UserMaxValue = _val;
            _bMaxInclusive = IsInclusive;
        }
        /// <summary>
        /// Mirrors SetUpperBound: negative infinity removes the bound. With a value of 5, an
        /// inclusive minimum of 5 is accepted, while an exclusive minimum of 5 throws.
        /// </summary>
        public void SetLowerBound(double val, bool IsInSI, bool IsInclusive) {
            if(Double.IsNegativeInfinity(val)) {
                _UserMinValue = Double.NegativeInfinity;
                _bMinInclusive = false;
                return;
            }

            double _val;
            if(IsInSI)
                _val = SI2UserUnit(val);
            else
                _val = val;

            if((IsInclusive && _val > _UserValue) || (!IsInclusive && _val >= _UserValue))
                throw new ArgumentException("Bound more restrictive than already assigned value");

            _UserMinValue = _val;

            _bMinInclusive = IsInclusive;
        }

        /// <summary>
        /// Uses interval notation, with outward-facing brackets at exclusive ends. Example: minimum
        /// 0 inclusive and maximum 10 exclusive give "[0..10[". With no bounds the getters report
        /// exclusive infinities, so both ends use outward brackets around the infinity text of
        /// double.ToString.
        /// </summary>
        public string BoundsToString() {
            string lowerBound, upperBound;
            double dVal = 0.0, dVal1 = 0.0;
            bool IsInclusive;
            this.GetLowerBound(false, ref dVal, out IsInclusive);
            if(IsInclusive)
                lowerBound = "[";
            else
                lowerBound = "]";

            this.GetUpperBound(false, ref dVal1, out IsInclusive);
            if(IsInclusive)
                upperBound = "]";
            else
                upperBound = "[";

            return (lowerBound + dVal.ToString() + ".." + dVal1.ToString() + upperBound);
        }

        #region protected Methods

        /// <summary>
        /// An absent bound (the getter returns false) is always satisfied, and values are compared
        /// in the current unit. Example: lower bound 0 exclusive and upper bound 10 inclusive admit
        /// 10 but not 0. A NaN input fails every finite comparison, so it passes only when both
        /// bounds are absent.
        /// </summary>
        private bool _IsWithinBounds(double dUser) {
            double lVal = 0.0;
            bool IsInclusive;
            bool bLowerSatisfied, bUpperSatisfied;
            
            if(!this.GetLowerBound(false, ref lVal, out IsInclusive))
                bLowerSatisfied = true;
            else {
                if(IsInclusive)
                    bLowerSatisfied = (dUser >= lVal);
                else
                    bLowerSatisfied = (dUser > lVal);
            }

            if(!this.GetUpperBound(false, ref lVal, out IsInclusive))
                bUpperSatisfied = true;
            else {
                if(IsInclusive)
                    bUpperSatisfied = (dUser <= lVal);
                else
                    bUpperSatisfied = (dUser < lVal);
            }
            return (bLowerSatisfied && bUpperSatisfied);
        }

        /// <summary>
        /// The undefined item accepts any unit. Otherwise the method walks the item's unit sequence
        /// from index 1 until EUMWrapper reports no further entry. It succeeds on the first unit
        /// whose code matches the current unit.
        /// </summary>
        private bool _CheckItemUnitConsistency(bool ExceptionIfNot) {
            if(_EumType == eumItem.eumIItemUndefined)
                return true;
            
            int unitSeq;
            string unitName;
            int iSeq = 1;
            while(EUMWrapper.eumGetItemUnitSeq((int)_EumType, iSeq, out unitSeq, out unitName)) {
                if(unitSeq == (int)_EumUnit)
                    return true;
                iSeq++;
            }

            if(ExceptionIfNot)
                throw new ArgumentException("Item type and unit do not form valid pair");
            else
                return false;
        }

        /// <summary>
        /// Throws a general Exception unless the current item type appears in the array. An empty
        /// array always throws, and a null array throws when Length is read.
        /// </summary>
        public void ValidateType(eumItem[] iValidEumTypes) {
            int i;
            bool matchingType = false;
            for(i = 0; i < iValidEumTypes.Length; i++) {
                if(iValidEumTypes[i] == _EumType) {
                    matchingType = true;
                    break;
                }
            }
            if(!matchingType)
                throw new Exception("Invalid eum type for this kind of value");
        } 
        #endregion
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Copies every field directly instead of going through the property setters, so no bound
        /// or consistency checks run and the flags are kept as they are. The parameterless
        /// construction is then overwritten field by field.
        /// </summary>
        public object Clone() {
            EUMValue clone = new EUMValue();
            clone._EumType = _EumType;
            clone._EumUnit = _EumUnit;
            clone._Name = _Name;
            clone._DbFieldName = _DbFieldName;
            clone._UserValue = _UserValue;
            clone._UserMaxValue = _UserMaxValue;
            clone._UserMinValue = _UserMinValue;
            clone._UserDefaultValue = _UserDefaultValue;
            clone._bMaxInclusive = _bMaxInclusive;
            clone._bMinInclusive = _bMinInclusive;
            clone._bWasSetActively = _bWasSetActively;
            return clone;
        }

        #endregion
    }
}
