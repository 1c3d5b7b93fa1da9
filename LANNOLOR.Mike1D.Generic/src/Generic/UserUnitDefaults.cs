/*
 * Keeps three default-unit lists, engine, SI and US, which the static constructor fills before any
 * member is used; each call to D appends one entry to each of them. Each Get method builds its
 * provider from a list on the first call and caches it. The provider is filled from the entries in
 * the list at that moment, so units registered later through RegisterUnit reach the lists but not
 * a provider that already exists. The UBG provider is created without reference to the lists.
 */
using System;
using System.Collections.Generic;
using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.Mike1D.Generic
{
    public static class UserUnitDefaults
    {
        #region Initialize

        internal static List<UserUnitInfo> EngineUnits = new List<UserUnitInfo>();
        public static List<UserUnitInfo> SIUnits = new List<UserUnitInfo>();
        public static List<UserUnitInfo> USUnits = new List<UserUnitInfo>();
        private static UBGUnitProvider _ubgUnitProvider;
        private static UserUnitProvider _engineUnitProvider;
        private static UserUnitProvider _siUnitProvider;
        private static UserUnitProvider _usUnitProvider;

        public static UBGUnitProvider GetUBGUnitProvider()
        {
            if (_ubgUnitProvider == null)
                _ubgUnitProvider = new UBGUnitProvider();
            return _ubgUnitProvider;
        }

        public static UserUnitProvider GetUSUnitProvider()
        {
            if (_usUnitProvider == null)
                _usUnitProvider = CreateUnitProvider(USUnits);
            return _usUnitProvider;
        }

        public static UserUnitProvider GetSIUnitProvider()
        {
            if (_siUnitProvider == null)
                _siUnitProvider = CreateUnitProvider(SIUnits);
            return _siUnitProvider;
        }

        public static UserUnitProvider GetEngineUnitProvider()
        {
            if (_engineUnitProvider == null)
                _engineUnitProvider = CreateUnitProvider(EngineUnits);
            return _engineUnitProvider;
        }

        /// <summary>
        /// Adds entries in list order. A provider keeps the first entry for an item that has no id,
        /// so the earliest registration of that item wins there. Entries with the same id
        /// accumulate, and the first one that matches is returned.
        /// </summary>
        private static UserUnitProvider CreateUnitProvider(List<UserUnitInfo> unitInfos)
        {
            var uup = new UserUnitProvider();
            for (int i = 0; i < unitInfos.Count; i++)
            {
                UserUnitInfo unitInfo = unitInfos[i];
                uup.Add(unitInfo);
            }

            return uup;
        }


        #region Initialize units

        public static void RegisterUnit(string id, eumItem item, eumUnit defaultUnit, eumUnit usUnit)
        {
            D(id, item, defaultUnit, usUnit);
        }


        /// <summary>
        /// Expands one quantity into five ids: Depth gives "Depth [ImperviousFlat]" through "Depth
        /// [PerviousLarge]", which makes fifteen entries across the three lists. These ids end in
        /// ']' but do not start with '[', so a provider treats them as exact, case-insensitive ids,
        /// not regular expressions.
        /// </summary>
        private static void DKW(string id, eumItem item, eumUnit defaultUnit, eumUnit usUnit)
        {
            D(id + " [ImperviousFlat]", item, defaultUnit, usUnit);
            D(id + " [ImperviousSteep]", item, defaultUnit, usUnit);
            D(id + " [PerviousSmall]", item, defaultUnit, usUnit);
            D(id + " [PerviousMedium]", item, defaultUnit, usUnit);
            D(id + " [PerviousLarge]", item, defaultUnit, usUnit);
        }

        /// <summary>
        /// A null id makes the entry an item-level default in a provider rather than one tied to a
        /// quantity.
        /// </summary>
        private static void D(eumItem item, eumUnit defaultUnit, eumUnit usUnit)
        {
            D(null, item, defaultUnit, usUnit);
        }

        private static void D(string id, eumItem item, eumUnit defaultUnit, eumUnit usUnit)
        {
            // The engine entry is appended before the later checks, so if the SI lookup or the US
            // check throws, the engine list keeps the extra entry. Inside the static constructor
            // any throw leaves the class unusable, and later access raises
            // TypeInitializationException.
            if (EUMWrapper.eumItemUnitEqv((int) item, (int) defaultUnit))
                EngineUnits.Add(new UserUnitInfo(id, item, defaultUnit));
            else
                throw new Exception(string.Format("Item and unit not equivalent {0}, {1}", item, defaultUnit));

            int unitIndex;
            string unitAbbreviation;
            // The SI entry takes the unit at position 1 of the item's unit sequence, so it can
            // differ from the given default unit; the returned abbreviation is not used.
            bool result = EUMWrapper.eumGetItemUnitSeq((int) item, 1, out unitIndex, out unitAbbreviation);
            if (result)
                SIUnits.Add(new UserUnitInfo(id, item, (eumUnit) unitIndex));
            else
                throw new Exception(string.Format("Item default unit not found {0}", item));

            if (EUMWrapper.eumItemUnitEqv((int) item, (int) usUnit))
                USUnits.Add(new UserUnitInfo(id, item, usUnit));
            else
                throw new Exception(string.Format("Item and unit not equivalent {0}, {1}", item, usUnit));
        }

        #endregion

        #endregion

        /// <summary>
        /// Runs once, before the first use of any static member, so the lists are filled before any
        /// provider is built. The calls run in sequence, and a throw stops the ones after it.
        /// </summary>
        static UserUnitDefaults()
        {
            D(eumItem.eumIWaterLevel, eumUnit.eumUmeter, eumUnit.eumUfeet);
            D((eumItem) 100307, eumUnit.eumUmeter, eumUnit.eumUfeet);
            D((eumItem) 100280, eumUnit.eumUmeter, eumUnit.eumUfeet);
            D((eumItem) 110220, eumUnit.eumUmeter, eumUnit.eumUfeet);
            D(eumItem.eumIWaterDepth, eumUnit.eumUmeter, eumUnit.eumUfeet);
            D((eumItem) 100059, eumUnit.eumUmeter, eumUnit.eumUfeet);
            D((eumItem) 100069, eumUnit.eumUmeter, eumUnit.eumUfeet);
            D((eumItem) 100011, eumUnit.eumUmeter, eumUnit.eumUfeet);

            D((eumItem) 100026, eumUnit.eumUkg, (eumUnit) 3203);
            D((eumItem) 100036, eumUnit.eumUkg, (eumUnit) 3202);

            D((eumItem) 110230, eumUnit.eumUm3, eumUnit.eumUft3);
            D((eumItem) 100035, eumUnit.eumUm3, eumUnit.eumUft3);
            D((eumItem) 100037, eumUnit.eumUm3, eumUnit.eumUft3);
            D((eumItem) 100038, eumUnit.eumUm3, eumUnit.eumUft3);

            D(eumItem.eumIDischarge, eumUnit.eumUm3PerSec, eumUnit.eumUft3PerSec);

            D((eumItem) 100070, eumUnit.eumUmeterPerSec, eumUnit.eumUfeetPerSec);
            D((eumItem) 100432, eumUnit.eumUmeterPerSec, eumUnit.eumUfeetPerSec);
            D(eumItem.eumIInfiltration, eumUnit.eumUmeterPerSec, eumUnit.eumUfeetPerSec);
            D(eumItem.eumIVelocity, eumUnit.eumUmeterPerSec, eumUnit.eumUfeetPerSec);
            D((eumItem) 100269, eumUnit.eumUmeterPerSec, eumUnit.eumUfeetPerSec);
            D((eumItem) 100384, eumUnit.eumUmeterPerSec, eumUnit.eumUfeetPerSec);
            D(eumItem.eumIRainfallIntensity, eumUnit.eumUmeterPerSec, eumUnit.eumUinchPerHour);

            D(eumItem.eumIArea, eumUnit.eumUm2, (eumUnit) 2801);

            D((eumItem) 100178, eumUnit.eumUdegreeCelsius, eumUnit.eumUdegreeFahrenheit);

            D((eumItem) 100185, eumUnit.eumUmeter, eumUnit.eumUfeet);
            D((eumItem) 100186, eumUnit.eumUmeter, eumUnit.eumUfeet);
            D((eumItem) 100143, eumUnit.eumUmeter, eumUnit.eumUfeet);
            PredefinedQuantityData.Init();
            PredefinedQuantityDataAD.Init();
            // Each quantity expanded here uses an item already registered above without an id.
            // Plain lookups by item still return that earlier entry, while these ids get entries
            // of their own.
            DKW("Runoff", eumItem.eumIDischarge, eumUnit.eumUm3PerSec, eumUnit.eumUft3PerSec);
            DKW("Depth", eumItem.eumIWaterDepth, eumUnit.eumUmeter, eumUnit.eumUfeet);
            DKW("WettingLoss", eumItem.eumIWaterDepth, eumUnit.eumUmeter, eumUnit.eumUfeet);
            DKW("StorageLoss", eumItem.eumIWaterDepth, eumUnit.eumUmeter, eumUnit.eumUfeet);
            DKW("Infiltration", eumItem.eumIInfiltration, eumUnit.eumUmeterPerSec, eumUnit.eumUfeetPerSec);
            DKW(
                "InfiltrationPotential", eumItem.eumIInfiltration, eumUnit.eumUmeterPerSec,
                eumUnit.eumUfeetPerSec);
        }
    }
}
