/*
 * Value type pairing an id with an EUM item and the unit chosen for it; its fields are public and
 * writable, and each copy is independent.
 */
using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.Mike1D.Generic
{
    public struct UserUnitInfo
    {
        public string Id;
        public eumItem eumItem;
        public eumUnit UserUnit;

        public UserUnitInfo(string id, eumItem item, eumUnit unit)
        {
            Id = id;
            eumItem = item;
            UserUnit = unit;
        }
    }
}
