using System;

namespace LANNOLOR.Generic.MikeZero {
    /// <summary>
    /// An item type together with the unit its values are given in. The unit can be changed
    /// afterwards; the item cannot.
    /// </summary>
    [Serializable]
    public class eumQuantity {

        private eumItem _item;
        private eumUnit _unit;

        public eumQuantity(eumItem item, eumUnit unit) {
            _item = item;
            _unit = unit;
        }

        /// <summary>
        /// The undefined item in the undefined unit. A new instance is returned on every call, so
        /// changing the unit of one does not change the others.
        /// </summary>
        public static eumQuantity UnDefined {
            get { return new eumQuantity(eumItem.eumIItemUndefined, eumUnit.eumUUnitUndefined); }
        }

        /// <summary>
        /// The item in its default unit, the first unit of the item's unit sequence. An item the
        /// unit library does not know gets the undefined unit.
        /// </summary>
        public static eumQuantity Create(eumItem item) {
            int unit;
            string abbreviation;
            if(!EUMWrapper.eumGetItemUnitSeq((int)item, 1, out unit, out abbreviation))
                unit = (int)eumUnit.eumUUnitUndefined;
            return new eumQuantity(item, (eumUnit)unit);
        }

        public static eumQuantity Create(eumItem item, eumUnit unit) {
            return new eumQuantity(item, unit);
        }

        public eumItem Item {
            get { return _item; }
        }

        public eumUnit Unit {
            get { return _unit; }
            set { _unit = value; }
        }

        public int ItemInt {
            get { return (int)_item; }
        }

        public int UnitInt {
            get { return (int)_unit; }
        }

        /// <summary>
        /// Text description of the item, e.g. "Water Level". Empty if the unit library does not
        /// know the item.
        /// </summary>
        public string ItemDescription {
            get {
                string description;
                return EUMWrapper.eumGetItemTypeDescription((int)_item, out description) ? description : "";
            }
        }

        /// <summary>
        /// Text description of the unit, e.g. "meter". Empty if the unit library does not know the
        /// unit.
        /// </summary>
        public string UnitDescription {
            get {
                string description;
                return EUMWrapper.eumGetUnitDescription((int)_unit, out description) ? description : "";
            }
        }

        /// <summary>
        /// Abbreviation of the unit, e.g. "m". Empty if the unit library does not know the unit.
        /// </summary>
        public string UnitAbbreviation {
            get {
                string abbreviation;
                return EUMWrapper.eumGetUnitAbbreviation((int)_unit, out abbreviation) ? abbreviation : "";
            }
        }

        /// <summary>
        /// True when a user unit is set for the item and it differs from the unit of this
        /// quantity, i.e. values must be converted to be shown in the user's unit.
        /// </summary>
        public bool HasUserUnit() {
            int userUnit;
            return EUMWrapper.eumGetItemUserUnit((int)_item, out userUnit) && userUnit != (int)_unit;
        }
    }
}
