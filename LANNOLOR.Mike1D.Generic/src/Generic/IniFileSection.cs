/*
 * Gives typed reads of one INI section, each with a caller-supplied default. A section made with
 * the parameterless constructor has no contents, and every getter then returns its default;
 * GetIniFileSection uses this to stand for a missing file or section. Empty values and values that
 * fail to parse also return the default, because every getter catches all exceptions.
 */
using System;
using System.Globalization;

namespace LANNOLOR.Mike1D.Generic
{
    public class IniFileSection
    {
        private string _sectionName;
        private IniFile.IniFileContents _iniFile;

        public IniFileSection()
        {
        }

        internal IniFileSection(IniFile.IniFileContents iniFile, string sectionName)
        {
            _iniFile = iniFile;
            // Throws when the section is absent, so a section built here always refers to an
            // existing one. GetIniFileSection relies on this throw to detect a missing section.
            if (!_iniFile.HasSection(sectionName))
                throw new Mike1DException("Section doesn't exist: " + sectionName);

            _sectionName = sectionName;
        }

        
        /// <summary>
        /// A null file silently gives an empty section. A missing section logs a warning with the
        /// given item id and then also gives an empty section.
        /// </summary>
        public static IniFileSection GetIniFileSection(IniFile iniFile, string sectionName, IDiagnostics diagnostics,
            string notFoundDiagnosticsItemID)
        {
            IniFileSection section;
            if (iniFile == null)
            {
                section = new IniFileSection();
            }
            else
            {
                try
                {
                    section = iniFile.GetSection(sectionName);
                }
                catch (Exception)
                {
                    diagnostics.Warning(new DiagnosticItemID(notFoundDiagnosticsItemID));
                    section = new IniFileSection();
                }
            }

            return section;
        }
        public int GetInteger(string name, int defaultValue)
        {
            if (_iniFile == null) return defaultValue;

            try
            {
                var valStr = _iniFile[_sectionName, name];

                if (string.IsNullOrEmpty(valStr))
                    return defaultValue;

                // int.Parse uses the current culture, while GetDouble parses with the invariant
                // culture, so "1.5" always reads as 1.5 there.
                return int.Parse(valStr);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public double GetDouble(string name, double defaultValue)
        {
            if (_iniFile == null) return defaultValue;

            try
            {
                var valStr = _iniFile[_sectionName, name];
                if (string.IsNullOrEmpty(valStr)) return defaultValue;
                return double.Parse(valStr, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public string GetString(string keyName, string defaultValue)
        {
            if (_iniFile == null) return defaultValue;

            try
            {
                var valStr = _iniFile[_sectionName, keyName];

                if (string.IsNullOrEmpty(valStr))
                    return defaultValue;

                return valStr;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public bool GetBoolean(string keyName, bool defaultValue)
        {
            if (_iniFile == null) return defaultValue;

            try
            {
                var valStr = _iniFile[_sectionName, keyName];

                if (string.IsNullOrEmpty(valStr))
                    return defaultValue;

                // "on" and "off" are accepted in any letter case, along with whatever bool.Parse
                // accepts, such as "true" and "False". Anything else, for example "yes", makes
                // bool.Parse throw, which returns the default.
                if (string.Compare(valStr, "on", true) == 0)
                    return true;
                if (string.Compare(valStr, "off", true) == 0)
                    return false;

                return bool.Parse(valStr);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
