#region Using Directives

using System;
using Microsoft.Win32;
using System.Linq;
using System.Globalization;

#endregion

namespace LANNOLOR.VeltaVik
{
    /// <summary>
    /// Wrapper to access LANNOLOR specific entries in the Windows registry
    /// </summary>
    public class LANNOLORRegistryEx
    {
        internal const string MU_RELEASE_VERSION = "2020";

        private LANNOLORProductAreas _productArea;

        private bool _bUserHive;

        private RegistryKey _regKey;

        /// <summary>
        /// This equals int.MinValue. The short integer Read returns it when the value is absent, so
        /// callers can tell "not set" apart from a stored zero.
        /// </summary>
        private const int GsNDef = int.MinValue;

        /// <summary>
        /// Init method.
        /// </summary>
        /// <param name="nProductGroup"></param>
        /// <param name="bUserHive"></param>
        public LANNOLORRegistryEx(LANNOLORProductAreas nProductGroup, bool bUserHive = false)
        {
            _productArea = nProductGroup;
            _bUserHive = bUserHive;
        }

        /// <summary>
        /// Opens a specific subkey below the product area
        /// </summary>
        /// <param name="subKey"></param>
        /// <returns></returns>
        public bool Open(string subKey = null)
        {
            return this.Open(subKey, false);
        }

        /// <summary>
        /// Open
        /// </summary>
        /// <param name="subKey"></param>
        /// <param name="bCreate"></param>
        /// <returns></returns>
        public bool Open(string subKey, bool bCreate)
        {
            string subKeyName = PrefixSubKey(subKey);
            // Machine-wide settings come from HKEY_LOCAL_MACHINE and per-user settings from
            // HKEY_CURRENT_USER, chosen once in the constructor. Any key opened earlier is
            // replaced here without being closed. The key is opened writable, and created when
            // bCreate is set.
            var hive = _bUserHive ? Registry.CurrentUser : Registry.LocalMachine;
            _regKey = bCreate ? hive.CreateSubKey(subKeyName) : hive.OpenSubKey(subKeyName, true);
            // A missing key gives false and leaves _regKey null, so every later Read, Write and
            // Delete returns false.
            return _regKey != null;
        }

        /// <summary>
        /// Close the key to updates
        /// </summary>
        public void Close()
        {
            if (_regKey != null)
            {
                // Close releases the handle but leaves the field set, so a reopen through Open is
                // needed before further use.
                _regKey.Close();
            }
        }

        #region -- Privat parts --

        /// <summary>
        /// PrefixSubKey
        /// </summary>
        /// <param name="subKey"></param>
        /// <returns></returns>
        public string PrefixSubKey(string subKey)
        {
            var product = GetRootKey(_productArea);
            // A null or empty subKey yields the product area's root key itself.
            if (!string.IsNullOrEmpty(subKey))
            {
                // subKey is appended as given, so a nested path must use backslashes and no
                // leading separator.
                product = product + subKey;
            }
            return product;
        }

        /// <summary>
        /// Convert the product group into a registry key
        /// </summary>
        /// <param name="nProductGroup"></param>
        /// <returns></returns>
        private string Enum2String(LANNOLORProductAreas nProductGroup)
        {
            switch (nProductGroup)
            {
                case LANNOLORProductAreas.MIKE_URBAN:
                    return "MIKE URBAN";
                case LANNOLORProductAreas.MIKE_ZERO:
                    return "MIKE Zero";
                case LANNOLORProductAreas.GIS_EXTENSIONS:
                    return "MIKE GIS";
                case LANNOLORProductAreas.COMMON_COMPONNETS:
                    return "COMMON COMPONENTS";
                case LANNOLORProductAreas.TIMESERIES:
                    return "TIMESERIES";
                case LANNOLORProductAreas.MOUSE_APP:
                    return "MOUSE";
                case LANNOLORProductAreas.GE_PLUGIN:
                    return "MIKE GE Plugin";
                case LANNOLORProductAreas.DFS2_PLUGIN:
                    return "MIKE DFS2 Plugin";
                case LANNOLORProductAreas.LICENSE_SYSTEM_SERVER:
                    return "Network License Manager";
                case LANNOLORProductAreas.MIKE_CMAP:
                    return "MIKE C-MAP";
                case LANNOLORProductAreas.MIKE_VIEW:
                    return "MIKE View";
                case LANNOLORProductAreas.TOOLS:
                    return "Tools";
                case LANNOLORProductAreas.REMOTE_EXECUTION:
                    return "Remote Simulation";
                default:
                    // An unlisted area still produces a path, under a key named "Invalid", instead
                    // of throwing.
                    return "Invalid";
            }
        }

        #endregion

        #region -- Read methods --

        /// <summary>
        /// Read a string value from the currently opened key
        /// </summary>
        /// <param name="valueName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Read(string valueName, out string value)
        {
            return this.Read(valueName, out value, string.Empty, false);
        }

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="valueName"></param>
        /// <param name="value"></param>
        /// <param name="def"></param>
        /// <param name="bCreate"></param>
        /// <returns></returns>
        public bool Read(string valueName, out string value, string def, bool bCreate)
        {
            // The default is assigned first because value is an out parameter and must hold
            // something on every return path.
            value = def;
            if (_regKey == null)
            {
                return false;
            }

            // The existence check keeps a missing value distinct from a present one. Only a
            // missing value may be created with the default when bCreate is set.
            if (_regKey.GetValueNames().Contains(valueName))
            {
                // The cast throws InvalidCastException if the stored value is not a string, for
                // example a DWORD.
                value = (string)_regKey.GetValue(valueName, def);
            }
            else if (bCreate)
            {
                _regKey.SetValue(valueName, def);
            }

            // True means the key was open, not that the value existed. In that case value keeps
            // the default.
            return true;
        }

        /// <summary>
        /// Read an integer value from the currently opened key
        /// </summary>
        /// <param name="valueName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Read(string valueName, out int value)
        {
            return this.Read(valueName, out value, GsNDef, false);
        }

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="valueName"></param>
        /// <param name="value"></param>
        /// <param name="def"></param>
        /// <param name="bCreate"></param>
        /// <returns></returns>
        public bool Read(string valueName, out int value, int def, bool bCreate)
        {            
            value = def;
            if (_regKey == null)
            {
                return false;
            }

            // As in the string Read, only a missing value is created, and only when bCreate is
            // set.
            if (_regKey.GetValueNames().Contains(valueName))
            {
                // A DWORD value comes back boxed as int. Any other registry type makes this cast
                // throw.
                value = (int)_regKey.GetValue(valueName, def);
            }
            else if (bCreate)
            {
                _regKey.SetValue(valueName, def);
            }

            return true;
        }

        #endregion

        #region -- Write methods --

        /// <summary>
        /// Write a string value to the currently opened key
        /// </summary>
        /// <param name="valueName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Write(string valueName, string value)
        {
            if (_regKey == null)
            {
                return false;
            }

            // Write overwrites any existing value of the same name and creates it if missing. The
            // registry type follows the CLR type, which here is a string.
            _regKey.SetValue(valueName, value);
            return true;
        }

        /// <summary>
        /// Write an integer value to the currently opened key
        /// </summary>
        /// <param name="valueName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Write(string valueName, int value)
        {
            if (_regKey == null)
            {
                return false;
            }

            // An int is stored as a DWORD, matching what the integer Read casts back.
            _regKey.SetValue(valueName, value);
            return true;
        }

        #endregion

        #region -- Delete methods --

        /// <summary>
        /// Deletes the key below the currently opened key
        /// </summary>
        /// <param name="key"></param>
        /// <param name="bRecursive"></param>
        /// <returns></returns>
        public bool DeleteKey(string key, bool bRecursive)
        {
            if (_regKey == null)
            {
                return false;
            }

            // DeleteSubKeyTree also removes nested subkeys. DeleteSubKey throws if the key still
            // has children.
            if (bRecursive)
            {
                _regKey.DeleteSubKeyTree(key);
            }
            else
            {
                _regKey.DeleteSubKey(key);
            }

            return true;
        }

        /// <summary>
        /// Deletes the value from the currently opened key
        /// </summary>
        /// <param name="valueName"></param>
        public bool DeleteValue(string valueName)
        {
            if (_regKey == null)
            {
                return false;
            }

            // DeleteValue throws if the value does not exist, rather than returning false.
            _regKey.DeleteValue(valueName);
            return true;
        }

        #endregion

        #region -- Some static methods --

        /// <summary>
        /// Returns the home directory for a given registry product area
        /// </summary>
        /// <param name="productArea"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool GetHomeDirectory(LANNOLORProductAreas productArea, out string value)
        {
            value = null;
            // The static helpers always use the machine-wide hive, because the constructor
            // defaults bUserHive to false.
            var reg = new LANNOLORRegistryEx(productArea);
            if (reg.Open())
            {
                // Both a missing key and a missing HomeDir value leave value null or empty. Only
                // the missing key also returns false.
                var status = reg.Read("HomeDir", out value);
                // The key is closed right after reading, so each static helper holds a registry
                // handle only for the length of one call.
                reg.Close();
                return status;
            }

            return false;
        }

        public string GetRootKey(LANNOLORProductAreas productArea)
        {
            // A 64-bit process reads under Wow6432Node, so it sees the same keys a 32-bit process
            // would. For example, MIKE_ZERO in a 64-bit process gives
            // "Software\Wow6432Node\LANNOLOR\MIKE Zero\2020\".
            var root = IntPtr.Size == 8 ? "Software\\Wow6432Node\\" : "Software\\";
            string version;
            if (productArea == LANNOLORProductAreas.MIKE_URBAN)
            {
                // MIKE URBAN takes its version from MU_RELEASE_VERSION. All other areas use the
                // literal version, which is formatted with the invariant culture so the key name
                // does not vary with locale.
                version = MU_RELEASE_VERSION;
            }
            else
            {
                version = 2020.ToString(CultureInfo.InvariantCulture);
            }
            // The result always ends with a backslash, so PrefixSubKey can append a subkey without
            // adding a separator.
            root = root + "LANNOLOR\\" + Enum2String(productArea) + "\\" + version + "\\";
            return root;
        }

        /// <summary>
        /// Writes a string value to the registry
        /// </summary>
        /// <param name="nProductGroup"></param>
        /// <param name="subKey"></param>
        /// <param name="valueName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool WriteProfile(LANNOLORProductAreas nProductGroup, string subKey, string valueName, string value)
        {
            var reg = new LANNOLORRegistryEx(nProductGroup);
            if (reg.Open(subKey))
            {
                var retcode = reg.Write(valueName, value);
                reg.Close();
                return retcode;
            }

            return false;
        }

        /// <summary>
        /// Writes an integer value to the registry
        /// </summary>
        /// <param name="nProductGroup"></param>
        /// <param name="subKey"></param>
        /// <param name="valueName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool WriteProfile(LANNOLORProductAreas nProductGroup, string subKey, string valueName, int value)
        {
            var reg = new LANNOLORRegistryEx(nProductGroup);
            if (reg.Open(subKey))
            {
                var retcode = reg.Write(valueName, value);
                reg.Close();
                return retcode;
            }

            return false;
        }

        /// <summary>
        /// Reads a string value from the registry
        /// </summary>
        /// <param name="nProductGroup"></param>
        /// <param name="subKey"></param>
        /// <param name="valueName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool ReadProfile(LANNOLORProductAreas nProductGroup, string subKey, string valueName, out string value)
        {
            // If the key cannot be opened, value stays null. If the key is open but the value is
            // missing, the short Read sets it to an empty string.
            value = null;
            var reg = new LANNOLORRegistryEx(nProductGroup);
            if (reg.Open(subKey))
            {
                var retcode = reg.Read(valueName, out value);
                reg.Close();
                return retcode;
            }

            return false;
        }

        /// <summary>
        /// Reads an integer value from the registry
        /// </summary>
        /// <param name="nProductGroup"></param>
        /// <param name="subKey"></param>
        /// <param name="valueName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool ReadProfile(LANNOLORProductAreas nProductGroup, string subKey, string valueName, out int value)
        {
            // If the key cannot be opened, the result is 0. If the key is open but the value is
            // missing, the result is int.MinValue from the short Read.
            value = 0;
            var reg = new LANNOLORRegistryEx(nProductGroup);
            if (reg.Open(subKey))
            {
                var retcode = reg.Read(valueName, out value);
                reg.Close();
                return retcode;
            }

            return false;
        }

        #endregion
    }

    #region -- Enumerations --

    /// <summary>
    /// List of LANNOLOR product areas.
    /// </summary>
    public enum LANNOLORProductAreas
    {
        /// <summary>
        /// MIKE URBAN
        /// </summary>
        MIKE_URBAN,

        /// <summary>
        /// MIKE Zero
        /// </summary>
        MIKE_ZERO,

        /// <summary>
        /// MIKE GIS
        /// </summary>
        GIS_EXTENSIONS,

        /// <summary>
        /// Common Components
        /// </summary>
        COMMON_COMPONNETS,

        /// <summary>
        /// Timeseries
        /// </summary>
        TIMESERIES,

        /// <summary>
        /// MOUSE
        /// </summary>
        MOUSE_APP,

        /// <summary>
        /// DFS2 Plugin
        /// </summary>
        DFS2_PLUGIN,

        /// <summary>
        /// MIKE GE Plugin
        /// </summary>
        GE_PLUGIN,

        /// <summary>
        /// Network License Manager
        /// </summary>
        LICENSE_SYSTEM_SERVER,

        /// <summary>
        /// MIKE C-MAP
        /// </summary>
        MIKE_CMAP,

    /// <summary>
    /// Enum2String maps this member by name, so the order of members does not affect the key names.
    /// </summary>
    MIKE_VIEW,

        /// <summary>
        /// Tools
        /// </summary>
        TOOLS,

        /// <summary>
        /// Remote Simulation
        /// </summary>
        REMOTE_EXECUTION
    }

    #endregion
}
