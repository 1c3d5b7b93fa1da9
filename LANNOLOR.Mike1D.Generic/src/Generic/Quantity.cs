using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// This class defines a quantitating unit (quantity)
    /// </summary>
    [Serializable]
    [ComVisible(true), Guid("79ED7D1B-264A-4ce7-9CFF-0690931755EF"), ClassInterface(ClassInterfaceType.None)]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class Quantity : IQuantity, IEquatable<IQuantity>
    {
        #region Static/Read-only Fields

        [DataMember(Name = "EumQuantity")]
        private readonly eumQuantity _eumQuantity;

        [DataMember(Name = "Id")]
        private readonly string _id;

        [DataMember(Name = "Description")]
        private string _description;

        /// <summary>
        /// Shared singleton returned by Undefined; it is mutable through Description and
        /// TimeValueType, so changing it affects every user.
        /// </summary>
        private static readonly Quantity _undefined = new Quantity("Undefined", null, eumItem.eumIItemUndefined,
                                                               eumUnit.eumUUnitUndefined);

        /// <summary>
        /// Captures a trailing "_&lt;digits&gt;" suffix; "Discharge_12" splits into "Discharge" and
        /// "12", while "Discharge12" does not match.
        /// </summary>
        private static readonly Regex _regex = new Regex(@"(.*)_([0-9]+)$");

        /// <summary>
        /// Specify the Value type, Flow, Formulation, Flow/Node, Groundwater, etc.
        /// </summary>
        [DataMember(Name = "TimeValueType")]
        private TimeValueType _timeValueType;

        #region Comparers

        /// <summary>
        /// Single shared instance, as the comparer holds no state.
        /// </summary>
        private static IEqualityComparer<IQuantity> InstanceFullComparer = new FullComparer();

        ///<summary>Base type equality comparer for full comparison including description (built on object defaults, i.e. reference equality)</summary>
        ///<remarks>Base type equality comparer for Quantities only checks agains eumQuantity and Id (i.e. ignoring units) otherwise including description (built on object defaults, i.e. reference equality)</remarks>
        public class FullComparer : IEqualityComparer<IQuantity>
        {
            /// <summary>
            /// Determines whether the specified objects are equal.
            /// </summary>
            /// <returns>
            /// True if the specified objects are equal; otherwise, false.
            /// </returns>
            public bool Equals(IQuantity x, IQuantity y)
            {
                if (ReferenceEquals(x, y)) return true;
                if (x == null || y == null)
                    return false;
                // Adds an ordinal, case-sensitive description check on top of the loose Equals, so
                // two quantities differing only in description are not equal here.
                return x.Equals(y) && StringComparer.Ordinal.Equals(x.Description, y.Description);
            }

            /// <summary>
            /// Returns a hash code for this instance.
            /// </summary>
            public int GetHashCode(IQuantity obj)
            {
                // Description never returns null while the id is set, because it falls back to the
                // id.
                return obj.GetHashCode() + 43 * obj.Description.GetHashCode();
            }
        }

        ///<summary>Base type equality comparer only checking agains eumQuantity and Id (i.e. ignoring units) otherwise object defaults, i.e. reference equality</summary>
        public class Comparer : IEqualityComparer<IQuantity>
        {
            /// <summary>
            /// Determines whether the specified objects are equal.
            /// </summary>
            /// <returns>
            /// True if the specified objects are equal; otherwise, false.
            /// </returns>
            public bool Equals(IQuantity x, IQuantity y)
            {
                return Quantity.Equals(x, y);
            }

            /// <summary>
            /// Returns a hash code for this instance.
            /// </summary>
            public int GetHashCode(IQuantity obj)
            {
                return Quantity.GetHashCode(obj);
            }
        }

        ///<summary>Base type equality comparer only checking agains eumQuantity and base string Id (stripping out indexed identifier, _2 etc.) (i.e. ignoring units) built on object defaults, i.e. reference equality</summary>
        public class BaseIdComparer : IEqualityComparer<IQuantity>
        {
            /// <summary>
            /// Determines whether the specified objects are equal.
            /// </summary>
            /// <returns>
            /// True if the specified objects are equal; otherwise, false.
            /// </returns>
            public bool Equals(IQuantity x, IQuantity y)
            {
                return EqualsBaseId(x, y);
            }

            /// <summary>
            /// Returns a hash code for this instance.
            /// </summary>
            public int GetHashCode(IQuantity obj)
            {
                return GetHashCodeBaseId(obj);
            }
        }

        ///<summary>Base type equality comparer only checking agains eumQuantity and base string Id (stripping out indexed identifier, _2 etc.) (i.e. ignoring units) built on object defaults, i.e. reference equality</summary>
        public class GroupComparer : IEqualityComparer<IQuantity>
        {
            /// <summary>
            /// Determines whether the specified objects are equal.
            /// </summary>
            /// <returns>
            /// True if the specified objects are equal; otherwise, false.
            /// </returns>
            public bool Equals(IQuantity x, IQuantity y)
            {
                if (ReferenceEquals(x, y)) return true;
                if (x == null || y == null) return false;

                // Both sides are reduced to their base id, so "WaterLevel_2" and "WaterLevel_3"
                // compare equal when the items agree.
                var stripped1 = StripNumbers(x);
                var stripped2 = StripNumbers(y);

                return stripped1.Equals(stripped2);
            }

            /// <summary>
            /// Returns a hash code for this instance.
            /// </summary>
            public int GetHashCode(IQuantity quantity)
            {
                return StripNumbers(quantity).GetHashCode();
            }
        }

        #endregion


        #endregion

        #region Construction

        /// <summary>
        /// Creates a undefined quantity
        /// </summary>
        public Quantity()
        {
            // The id string is fixed so that all parameterless instances compare equal with each
            // other.
            _eumQuantity = eumQuantity.UnDefined;
            _id = "Undefined quantity";
        }

        /// <summary>
        /// Creates a quantity
        /// </summary>
        public Quantity(eumItem item, string id)
        {
            _eumQuantity = eumQuantity.Create(item, GetBaseUnit(item));
            _id = id;
        }

        /// <summary>
        /// Creates a quantity
        /// </summary>
        public Quantity(string id, string description, eumItem item)
        {
            // The base unit is resolved before the id check, so an item without a supported SI
            // unit throws before an empty id is reported.
            _eumQuantity = eumQuantity.Create(item, GetBaseUnit(item));

            if (string.IsNullOrEmpty(id))
                throw new Mike1DException("Cannot create a quantity without an id.");
            
            _id = id;
            _description = description;
        }

        /// <summary>
        /// Creates a quantity
        /// </summary>
        public Quantity(string id, string description, eumItem item, eumUnit unit)
        {
            _eumQuantity = eumQuantity.Create(item, unit);

            if (string.IsNullOrEmpty(id))
                throw new Mike1DException("Cannot create a quantity without an id.");
            
            _id = id;
            _description = description;
        }

        /// <summary>
        /// Creates a quantity
        /// </summary>
        public Quantity(eumQuantity quantity, string id)
        {
            _eumQuantity = quantity;
            _id = id;
        }

        /// <summary>
        /// Creates a derived quantity on a basis of a base quantity and derived type.
        /// </summary>
        /// <param name="quantity">The quantity.</param>
        /// <param name="id">The identifier.</param>
        public Quantity(IQuantity quantity, string id)
        {
            _id = id;
            _eumQuantity = quantity.EumQuantity;
            _description = quantity.Description;
        }

        #endregion

        #region IQuantity Implementation

        /// <summary>
        /// Gets the underlying EUM quantity
        /// </summary>
        public eumQuantity EumQuantity
        {
            get { return _eumQuantity; }
        }

        /// <summary>
        /// Gets or sets a description of the type
        /// </summary>
        public string Description
        {
            // An empty description falls back to the id, so Description is null only when both are
            // null.
            get { return !string.IsNullOrEmpty(_description) ? _description : _id; }
            set { _description = value; }
        }

        /// <summary>
        /// Gets the identifier of the type
        /// </summary>
        public string Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Gets or sets the time value type.
        /// </summary>
        public TimeValueType TimeValueType
        {
            get { return _timeValueType; }
            set { _timeValueType = value; }
        }

        /// <summary>
        /// Gets the undefined quantity.
        /// </summary>
        public static IQuantity Undefined
        {
            get { return _undefined; }
        }
        #endregion

        #region IEquatable<IQuantity> Implementation
        /// <summary>
        /// Implementation of IEquatable<IQuantity> 
        /// </summary>
        public bool Equals(IQuantity other)
        {
            if (ReferenceEquals(this, other)) return true;
            // An undefined item on either side acts as a wildcard; ids compare case-insensitively
            // after stripping commas, spaces and quotes, so "Water Level" equals "waterlevel".
            // Units are never compared.
            if (other != null && this._eumQuantity != null && 
                (_eumQuantity.Item == eumItem.eumIItemUndefined || other.EumQuantity.Item == eumItem.eumIItemUndefined || _eumQuantity.Item == other.EumQuantity.Item) 
                && string.Equals(ToBaseId(_id), ToBaseId(other.Id), StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }


        /// <summary>Serves as a hash function for a particular type.</summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Hashing only the base id keeps the hash consistent with Equals, which may ignore the
            // item.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(ToBaseId(_id));
        }

        #endregion

        #region Object overrides
        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to this instance (defined using operator== for the specific type.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is IQuantity && Equals((IQuantity)obj);
        }
        #endregion

        #region Quantity Instance Replacement

        #region Equality, Hashing
        /// <summary></summary>
        public static string ToBaseId(string id)
        {
            // Removes commas, spaces, single and double quotes; a null id throws.
            id = id.Replace(",", "");
            id = id.Replace(" ", "");
            id = id.Replace("'", ""); 
            return id.Replace("\"", "");
        }

        /// <summary>
        /// Determines whether the specified objects are equal bases on eumQuantity and Id comparison.
        /// </summary>
        /// <returns>
        /// True if the specified objects are equal; otherwise, false.
        /// </returns>
        public static bool Equals(IQuantity q1, IQuantity q2)
        {
            if (ReferenceEquals(q1, q2)) return true;
            // Unlike the instance Equals, this compares raw ids, so "Water Level" and "WaterLevel"
            // differ. A null q1 throws unless q2 is also null.
            if (q2 != null && q1.EumQuantity != null && 
                (q1.EumQuantity.Item == eumItem.eumIItemUndefined ||
                q2.EumQuantity.Item == eumItem.eumIItemUndefined ||
                q1.EumQuantity.Item == q2.EumQuantity.Item) 
                && string.Equals(q1.Id, q2.Id, StringComparison.OrdinalIgnoreCase))
                return true;
            return false;
        }

        /// <summary>
        /// Determines whether the specified objects are equal bases on eumQuantity and Id comparison.
        /// </summary>
        /// <returns>
        /// True if the specified objects are equal; otherwise, false.
        /// </returns>
        public static bool EqualsBaseId(IQuantity q1, IQuantity q2)
        {
            if (ReferenceEquals(q1, q2)) return true;
            if (q2 != null && q1.EumQuantity != null && 
                (q1.EumQuantity.Item == eumItem.eumIItemUndefined || q2.EumQuantity.Item == eumItem.eumIItemUndefined || q1.EumQuantity.Item == q2.EumQuantity.Item) 
                && string.Equals(ToBaseId(q1.Id), ToBaseId(q2.Id), StringComparison.OrdinalIgnoreCase))
                return true;
            return false;
        }

        /// <summary>
        /// Returns a hash code for this collection of IQuantities.
        /// </summary>
        public static int GetHashCode(IQuantity quantity)
        {
            // Raw id, matching the static Equals; a null quantity or id throws.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(quantity.Id);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        public static int GetHashCodeBaseId(IQuantity quantity)
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(ToBaseId(quantity.Id));
        }


        private static IQuantity StripNumbers(IQuantity quantity)
        {
            var id = quantity.Id;
            var match = _regex.Match(id);
            if (match.Success)
            {
                id = match.Groups[1].Value;
                // A fresh quantity built from the stripped id, using the item's base unit; the
                // original unit and description are dropped.
                return new Quantity(id, id, quantity.EumQuantity.Item);
            }

            return quantity;
        }
        #endregion

        #region Creation methods
        /// <summary>Create a named quantity.</summary>
        public static Quantity Create(PredefinedQuantity predefinedQuantity)
        {
            // Returns the shared table instance itself, so changes to it are seen by every caller.
            return PredefinedQuantityData.Table[predefinedQuantity];
        }

        /// <summary>Create a named quantity with modified description.</summary>
        public static Quantity Create(PredefinedQuantity predefinedQuantity, string description)
        {
            var info = PredefinedQuantityData.Table[predefinedQuantity];
            // A new instance, so the shared table entry keeps its description.
            return new Quantity(info.EumQuantity, info.Id)
                       {
                           TimeValueType = info.TimeValueType,
                           Description = info.Description + ": " + description
                       };
        }

        /// <summary>Create a named quantity with modified unit.</summary>
        public static Quantity Create(PredefinedQuantity predefinedQuantity, eumUnit eumUnit)
        {
            var info = PredefinedQuantityData.Table[predefinedQuantity];
            return new Quantity(info.Id, info.Description, info.EumQuantity.Item, eumUnit)
                       {
                           TimeValueType = info.TimeValueType
                       };
        }

        /// <summary>A non-standard quantity.</summary>
        public IQuantity Create(eumItem eum, string description, string id)
        {
            return new Quantity(eum, id) { Description = description };
        }
        #endregion

        #region ToStrings
        ///<summary>
        /// Write Quantity.
        ///</summary>
        public override string ToString()
        {
            return string.Format("Quantity: {0} - {1}", _eumQuantity, _id);
        }

        #endregion

        #region Derived Quantities and Base handling

        /// <summary>
        /// Create a derived named quantity based on a predefined quantity.
        /// </summary>
        public static Quantity CreateDerived(PredefinedQuantity predefinedBaseQuantity, DerivedQuantityType derivedType)
        {
            return CreateDerived(Create(predefinedBaseQuantity), derivedType);
        }

        /// <summary>
        /// Create a derived named quantity.
        /// </summary>
        public static Quantity CreateDerived(IQuantity baseQuantity, DerivedQuantityType derivedType)
        {
            Quantity created;
            if (Util.IsIntegrating(derivedType))
            {
                // The table lookup by base id takes precedence; the Positive and Negative variants
                // only extend its id and description.
                if (PredefinedQuantityData.Table.IntegrationQuantity.TryGetValue(baseQuantity.Id, out created))
                {
                    if (derivedType == DerivedQuantityType.TimeIntegratePositive)
                    {
                        created = Append(created, "Positive", "Positive");
                    }
                    if (derivedType == DerivedQuantityType.TimeIntegrateNegative)
                    {
                        created = Append(created, "Negative", "Negative");
                    }
                }
                else
                {
                    string id;
                    string descr;
                    var eumItem = Util.TimeIntegratedItem(baseQuantity.EumQuantity.Item, out id, out descr);
                    // A known integrated item gives the base id plus the integrated suffix, e.g.
                    // "Discharge" becomes "Discharge" + id.
                    if (eumItem != eumItem.eumIItemUndefined)
                    {
                        if (derivedType == DerivedQuantityType.TimeIntegratePositive)
                        {
                            id += "Positive";
                            descr += ", Positive";
                        }
                        if (derivedType == DerivedQuantityType.TimeIntegrateNegative)
                        {
                            id += "Negative";
                            descr += ", Negative";
                        }

                        created = new Quantity(baseQuantity.Id, baseQuantity.Description, eumItem);
                        created = Append(created, id, descr);
                    }
                    else
                    {
                        // Fallback when no integrated item exists: the item becomes undefined and
                        // only the unit is converted, so equality then matches any item with the
                        // same id.
                        var eumUnit = Util.TimeIntegratedUnit(baseQuantity.EumQuantity.Unit);
                        created = new Quantity(baseQuantity.Id, baseQuantity.Description, eumItem.eumIItemUndefined, eumUnit);
                        created = Append(created, derivedType.ToString(), DerivedQuantity.ToDescription(derivedType));
                    }
                }
            }
            else if (Util.IsTime(derivedType))
            {
                // Time-of-extreme results are times, so the item is replaced by time since start.
                created = new Quantity(baseQuantity.Id, baseQuantity.Description, eumItem.eumI_Time_since_start);
                created = Append(created, derivedType.ToString(), DerivedQuantity.ToDescription(derivedType));
            }
            else
            {
                created = Append(baseQuantity, derivedType.ToString(), DerivedQuantity.ToDescription(derivedType));
            }

            return created;
        }

        /// <summary>
        /// Create a named variable quantity identified by it's name.
        /// </summary>
        public static IQuantity CreateVariable(string name)
        {
            return new Quantity(eumItem.eumIItemUndefined, "Variable:" + name);
        }
        /// <summary>
        /// Creates a unit same dimension as target item.
        /// </summary>
        private eumUnit GetBaseUnit(eumItem item)
        {
            var unit = eumQuantity.Create(item);
            // Keeps the default unit when the item already accepts it; otherwise it tries the SI
            // base unit and throws if the item does not accept that either.
            if (EUMWrapper.eumItemUnitEqv((int)item, (int)eumUnit.eumUintCode))
            {
                return unit.Unit;
            }

            int bUnitKey;
            string bString;
            EUMWrapper.eumGetBaseUnit((int)unit.Unit, out bUnitKey, out bString);
            
            if (EUMWrapper.eumItemUnitEqv((int)item, bUnitKey))
            {
                return (eumUnit)bUnitKey;
            }

            throw new Exception("The base (SI) unit is not one of the supported unit for the type: " + item);
        }

        #endregion

        #region Extend, Append
        /// <summary>
        /// Extends an existing singular quantity to a derived section quantity
        /// </summary>
        public static Quantity Append(PredefinedQuantity predefinedQuantity, string idExtra, string descExtra)
        {
            return Append(PredefinedQuantityData.Table[predefinedQuantity], idExtra, descExtra);
        }
        /// <summary>
        /// Extends an existing section quantity
        /// </summary>
        public static Quantity Append(IQuantity existingQuantity, string idExtra, string descExtra)
        {
            // The id is concatenated with no separator, while the description gets ", " + extra.
            return new Quantity(existingQuantity.Id + idExtra, existingQuantity.Description + ", " + descExtra, existingQuantity.EumQuantity.Item, existingQuantity.EumQuantity.Unit)
            {
                TimeValueType = existingQuantity.TimeValueType
            };
        }

        /// <summary>
        /// Extends an existing section quantity with the two extra
        /// </summary>
        public static Quantity AppendNum(IQuantity quantity, int number)
        {
            // Adds "_n" to the id, e.g. "Q" with 3 gives "Q_3", which the group comparer and
            // base-id regex strip again.
            return new Quantity(quantity.Id + string.Format("_{0}", number), quantity.Description + string.Format(" {0}", number), quantity.EumQuantity.Item, quantity.EumQuantity.Unit)
            {
                TimeValueType = quantity.TimeValueType
            };
        }

        /// <summary>
        /// Extend a quantity based on zone number.
        /// </summary>
        public static Quantity AppendZoneNum(IQuantity quantity, int number)
        {
            string id;
            // Zone 1 keeps the plain id, so zone 1 and the unnumbered quantity share an identity.
            if (number > 1)
                id = quantity.Id + string.Format("_{0}", number);
            else
                id = quantity.Id;
            var desc = quantity.Description;

            // Replaces every "Zone" in the description, not just the first.
            if (desc.Contains("Zone"))
                desc = desc.Replace("Zone", string.Format("Zone {0}", number));
            else
                desc = string.Format("Zone {0} ", number) + desc;

            return new Quantity(id, desc, quantity.EumQuantity.Item, quantity.EumQuantity.Unit);
        }

        /// <summary>
        /// Prepends an existing section quantity with the prepend
        /// </summary>
        public static Quantity PrependNum(IQuantity quantity, int number)
        {
            return new Quantity(string.Format("{0}_", number) + quantity.Id, quantity.Description, quantity.EumQuantity.Item, quantity.EumQuantity.Unit)
            {
                TimeValueType = quantity.TimeValueType
            };
        }
        #endregion


        /// <summary>
        /// Guesses the EUM unit from a unit string. Returns the undefined unit if not recognized.
        /// </summary>
        public static eumUnit GuessUnitFromString(string s)
        {
            // The tag lookup is tried on the lowercased string before any rewriting.
            s = s.ToLowerInvariant();

            int unitTag;
            if (EUMWrapper.eumGetUnitTag(s, out unitTag))
            {
                return (eumUnit)unitTag;
            }

            switch (s)
            {
                case "deg c":
                    return eumUnit.eumUdegreeCelsius;
                case "deg f":
                    return eumUnit.eumUdegreeFahrenheit;
                case "deg k":
                case "k":
                    return eumUnit.eumUdegreeKelvin;
            }

            // Prefixed forms are replaced before plain ones, e.g. "kilo-" before "kilo", so no
            // hyphen is left behind; likewise plurals before singulars.
            s = s.Replace("kilo-", "k");
            s = s.Replace("kilo", "k");
            s = s.Replace("milli-", "m");
            s = s.Replace("milli", "m");
            s = s.Replace("micro-", "mu-");
            s = s.Replace("micro", "mu-");
            s = s.Replace("meters", "m");
            s = s.Replace("meter", "m");
            s = s.Replace("grams", "g");
            s = s.Replace("gram", "g");
            s = s.Replace("seconds", "s");
            s = s.Replace("second", "s");
            s = s.Replace("minutes", "min");
            s = s.Replace("minute", "min");
            s = s.Replace("hours", "hour");
            s = s.Replace("days", "day");
            s = s.Replace("liters", "l");
            s = s.Replace("liter", "l");
            // Runs after the meter rewrite, so "cubic meters" style input must already read "m3"
            // to become "m^3".
            s = s.Replace("m3", "m^3");
            s = s.Replace("m2", "m^2");
            s = s.Replace("bacteria", "1");

            if (EUMWrapper.eumGetUnitTag(s, out unitTag))
            {
                return (eumUnit)unitTag;
            }

            return eumUnit.eumUUnitUndefined;
        }

        #endregion
        
        /// <summary>
        /// Description comparer
        /// </summary>
        /// <returns></returns>
        public static IEqualityComparer<IQuantity> ComparerDescription()
        {
            return InstanceFullComparer;
        }

        /// <summary>
        /// Group comparer
        /// </summary>
        /// <returns></returns>
        public static IEqualityComparer<IQuantity> ComparerGroup()
        {
            // A new instance per call, unlike ComparerDescription, which returns a shared one.
            return new GroupComparer();
        }
    }
}
