/*
 * Maps quantity ids and items to user units through three stores: exact ids in a case-insensitive
 * dictionary, wildcard and regex patterns in an ordered list, and defaults without an id keyed by
 * item. Add picks the store from the shape of the id, and Update replaces an entry found the same
 * way. A lookup by id tries exact ids first, then patterns in insertion order, then the item
 * default. If all of these fail it hands the whole query to BaseProvider, so a chain of providers
 * can layer overrides on shared defaults.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.Mike1D.Generic
{
    public class UserUnitProvider : IUnitProvider
    {
        public IUnitProvider BaseProvider { get; set; }
        public void Add(eumItem item, eumUnit userUnit)
        {
            Add(new UserUnitInfo(null, item, userUnit));
        }

        public void Add(string quantityId, eumItem item, eumUnit userUnit)
        {
            Add(new UserUnitInfo(quantityId, item, userUnit));
        }

        /// <summary>
        /// Ids are classified by their first and last characters: "*abc" is an EndsWith pattern,
        /// "abc*" is a StartsWith pattern and "[...]" is a regular expression. Any other id is an
        /// exact, case-insensitive quantity match. The wildcard or brackets are stripped from the
        /// passed object itself, so the caller's UserUnitInfo.Id changes.
        /// </summary>
        public void Add(UserUnitInfo unitInfo)
        {
            // The checks run in order, so a leading '*' wins. "*abc*" becomes an EndsWith pattern
            // with search string "abc*", keeping the literal asterisk. A lone "*" becomes an
            // EndsWith pattern on the empty string, which every id ends with.
            if (String.IsNullOrEmpty(unitInfo.Id))
            {
                if (unitInfo.eumItem == eumItem.eumIItemUndefined)
                    return; //Unsupported

                // For a duplicate item the first entry is kept; Update is the way to replace it.
                if (!_itemMap.ContainsKey(unitInfo.eumItem))
                    _itemMap.Add(unitInfo.eumItem, unitInfo);
            }
            else if (unitInfo.Id[0] == '*')
            {
                unitInfo.Id = unitInfo.Id.Substring(1, unitInfo.Id.Length - 1);
                Add(UnitSearchType.EndsWith, unitInfo);
            }
            else if (unitInfo.Id[unitInfo.Id.Length - 1] == '*')
            {
                unitInfo.Id = unitInfo.Id.Substring(0, unitInfo.Id.Length - 1);
                Add(UnitSearchType.StartsWith, unitInfo);
            }
            else if (unitInfo.Id[0] == '[' && unitInfo.Id[unitInfo.Id.Length - 1] == ']')
            {
                unitInfo.Id = unitInfo.Id.Substring(1, unitInfo.Id.Length - 2);
                Add(UnitSearchType.Regex, unitInfo);
            }
            else
            {
                List<UserUnitInfo> list;
                if (!_quantityMap.TryGetValue(unitInfo.Id, out list))
                {
                    list = new List<UserUnitInfo>();
                    _quantityMap.Add(unitInfo.Id, list);
                }

                // Entries with the same id accumulate, and lookups return the first entry whose
                // item matches, so earlier additions shadow later ones for the same item.
                list.Add(unitInfo);
            }
        }

        /// <summary>
        /// Classifies the id exactly as Add does and strips the wildcard or brackets from the
        /// passed object even when nothing is replaced. It never adds an entry and returns false
        /// when no existing entry matches.
        /// </summary>
        public bool Update(UserUnitInfo unitInfo)
        {
            if (String.IsNullOrEmpty(unitInfo.Id))
            {
                if (unitInfo.eumItem == eumItem.eumIItemUndefined)
                    return false;

                if (_itemMap.ContainsKey(unitInfo.eumItem))
                {
                    _itemMap[unitInfo.eumItem] = unitInfo;

                    return true;
                }

                return false;
            }

            var id = unitInfo.Id;
            if (id[0] == '*')
            {
                unitInfo.Id = id.Substring(1, id.Length - 1);
                return Update(unitInfo, UnitSearchType.EndsWith);
            }

            if (id[id.Length - 1] == '*')
            {
                unitInfo.Id = id.Substring(0, id.Length - 1);
                return Update(unitInfo, UnitSearchType.StartsWith);
            }

            if (id[0] == '[' && id[id.Length - 1] == ']')
            {
                unitInfo.Id = id.Substring(1, id.Length - 2);
                return Update(unitInfo, UnitSearchType.Regex);
            }

            List<UserUnitInfo> list;
            if (_quantityMap.TryGetValue(unitInfo.Id, out list))
            {
                // Replaces only the first entry with the same item. Unlike in GetUserUnit, an
                // entry with an undefined item does not count as a match here.
                int index = list.FindIndex(uui => uui.eumItem == unitInfo.eumItem);
                if (index >= 0)
                {
                    list[index] = unitInfo;
                    return true;
                }
            }

            return false;
        }

        protected bool Update(UserUnitInfo unitInfo, UnitSearchType searchType)
        {
            // Patterns are matched by stripped search string together with type, so "*abc" and
            // "abc*" both store "abc" but remain separate entries.
            int index =
                _unitSearchers.FindIndex(
                    us => us.SearchString == unitInfo.Id && us.SearchType == searchType);
            if (index >= 0)
            {
                UnitSearch unitSearch = _unitSearchers[index];
                unitSearch.UserUnitInfo = unitInfo;
                // UnitSearch is a struct, so the modified copy must be written back into the list.
                // The compiled Regex stays valid because the search string is unchanged.
                _unitSearchers[index] = unitSearch;
                return true;
            }

            return false;
        }

        protected void Add(UnitSearchType type, UserUnitInfo userUnitInfo)
        {
            var us = new UnitSearch
            {
                SearchType = type,
                UserUnitInfo = userUnitInfo,
                SearchString = userUnitInfo.Id
            };
            if (type == UnitSearchType.Regex)
                us.Regex = new Regex(userUnitInfo.Id, RegexOptions.Singleline | RegexOptions.Compiled);

            _unitSearchers.Add(us);
        }

        public eumUnit GetUserUnit(eumItem item)
        {
            UserUnitInfo unitInfo;
            if (_itemMap.TryGetValue(item, out unitInfo))
                return unitInfo.UserUnit;

            if (BaseProvider != null)
                return BaseProvider.GetUserUnit(item);

            return eumUnit.eumUUnitUndefined;
        }

        public eumUnit GetUserUnit(string quantityId, eumItem item)
        {
            // A null or empty id skips the id stores and resolves by item alone.
            if (!String.IsNullOrEmpty(quantityId))
            {
                List<UserUnitInfo> unitInfoList;
                if (_quantityMap.TryGetValue(quantityId, out unitInfoList))
                {
                    foreach (var uui in unitInfoList)
                    {
                        // An entry is accepted when its item equals the requested one or when
                        // either side is eumIItemUndefined, so a request with an undefined item
                        // takes the first entry under the id.
                        if (item == uui.eumItem || item == eumItem.eumIItemUndefined || uui.eumItem == eumItem.eumIItemUndefined)
                            return uui.UserUnit;
                    }
                }

                // Patterns are tried in insertion order and the first accepted one wins. For
                // example, with a StartsWith "Runoff" entry holding an undefined item,
                // GetUserUnit("runoff total", eumIDischarge) misses the exact map, matches
                // ignoring case, and returns that entry's unit.
                for (int i = 0; i < _unitSearchers.Count; i++)
                {
                    UnitSearch unitSearch = _unitSearchers[i];
                    switch (unitSearch.SearchType)
                    {
                        case UnitSearchType.StartsWith:
                            if (quantityId.StartsWith(unitSearch.SearchString, StringComparison.OrdinalIgnoreCase))
                            {
                                if (item == unitSearch.UserUnitInfo.eumItem || item == eumItem.eumIItemUndefined ||
                                    unitSearch.UserUnitInfo.eumItem == eumItem.eumIItemUndefined)
                                    return unitSearch.UserUnitInfo.UserUnit;
                            }

                            break;
                        case UnitSearchType.EndsWith:
                            if (quantityId.EndsWith(unitSearch.SearchString, StringComparison.OrdinalIgnoreCase))
                            {
                                if (item == unitSearch.UserUnitInfo.eumItem || item == eumItem.eumIItemUndefined ||
                                    unitSearch.UserUnitInfo.eumItem == eumItem.eumIItemUndefined)
                                    return unitSearch.UserUnitInfo.UserUnit;
                            }

                            break;
                        case UnitSearchType.Regex:
                            if (unitSearch.Regex.IsMatch(quantityId))
                            {
                                if (item == unitSearch.UserUnitInfo.eumItem || item == eumItem.eumIItemUndefined ||
                                    unitSearch.UserUnitInfo.eumItem == eumItem.eumIItemUndefined)
                                    return unitSearch.UserUnitInfo.UserUnit;
                            }

                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }

            UserUnitInfo unitInfo;
            if (_itemMap.TryGetValue(item, out unitInfo))
                return unitInfo.UserUnit;

            // Also reached when no id or pattern entry accepted the item. The base receives the
            // original id, so it repeats the full search order.
            if (BaseProvider != null)
                return BaseProvider.GetUserUnit(quantityId, item);

            return eumUnit.eumUUnitUndefined;
        }

        protected enum UnitSearchType
        {
            StartsWith,
            EndsWith,
            Regex
        }

        protected struct UnitSearch
        {
            public UnitSearchType SearchType;
            public Regex Regex;
            public string SearchString;
            public UserUnitInfo UserUnitInfo;
        }

        /// <summary>
        /// Keys compare ordinally and ignore case, so "Depth" and "depth" share one list.
        /// </summary>
        protected readonly Dictionary<string, List<UserUnitInfo>> _quantityMap =
            new Dictionary<string, List<UserUnitInfo>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The order of this list is the precedence for pattern lookups.
        /// </summary>
        protected readonly List<UnitSearch> _unitSearchers = new List<UnitSearch>();
        protected readonly Dictionary<eumItem, UserUnitInfo> _itemMap = new Dictionary<eumItem, UserUnitInfo>();
    }
}
