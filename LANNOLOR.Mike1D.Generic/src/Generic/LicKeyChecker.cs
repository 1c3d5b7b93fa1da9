using System;
using System.Collections.Generic;
using System.Text;

namespace LANNOLOR.Mike1D.Generic
{
    public class LicenseChecker
    {
        private string _licenseModuleName;

        private static readonly Dictionary<int, string> _errorMessages = new Dictionary<int, string>
        {
            {-999, "EN_ERR_LicenseInvalidDll"},
            {-1, "EN_ERR_LicenseNoSelection"},
            {0, ""},
            {68, "EN_ERR_LicenseInvalidServiceReleaseNumber"},
            {69, "EN_ERR_LicenseInvalidReleaseNumber"},
            {89, "EN_ERR_LicenseDongleNumber"},
            {99, "EN_ERR_LicenseContentError"},
        };

        public void SelectLicense(string licenseType)
        {
            if (String.IsNullOrEmpty(licenseType))
                return;

            _licenseModuleName = licenseType;

            if (licenseType.Equals("M11RR") || licenseType.Equals("MU_CS_Rainfall_Runoff") ||
                licenseType.Equals("M11HD") || licenseType.Equals("MU_CS_PipeFlow"))
            {
                return;
            }

            throw new Mike1DException("Unsupported license type " + licenseType);
        }

        public Int32 RequestLicense(int node1)
        {
            if (String.IsNullOrEmpty(_licenseModuleName))
                return -1;
            int versionMajor = 2022;
            int versionMinor = 0;

            if (_licenseModuleName == "MU_CS_PipeFlow" || _licenseModuleName == "M11HD")
            {
                int rc = LicenseWrapperSimple.RequestLicenseWin(new Random().Next(0, int.MaxValue),
                    _licenseModuleName,
                    "", versionMajor, versionMinor, node1, 0, "", "", 0);
                if (rc != 0)
                    return rc;
            }
            else if (_licenseModuleName == "MU_CS_Rainfall_Runoff")
            {
                int rc = LicenseWrapperSimple.RequestLicenseWin(new Random().Next(0, int.MaxValue),
                    _licenseModuleName,
                    "", versionMajor, versionMinor, node1, 0, "", "", 0);
                if (rc != 0)
                    return rc;
            }
            else if (_licenseModuleName == "M11RR")
            {
                int rc = LicenseWrapperSimple.RequestLicenseWin(new Random().Next(0, int.MaxValue),
                    _licenseModuleName,
                    "", versionMajor, versionMinor, 0, 0, "", "", 0);
                if (rc != 0)
                    return rc;
            }
            else
            {
                throw new Mike1DException("Unsupported license type " + _licenseModuleName);
            }

            return 0;
        }

        public void ReleaseLicense()
        {
            LicenseWrapperSimple.ReleaseLicenseWin(_licenseModuleName, "");
        }

        public IDiagnosticItem GetLicenseErrorDiagnosticsItem(int rc)
        {
            return GetLicenseErrorDiagnosticsItem(rc, _licenseModuleName);
        }

        public static IDiagnosticItem GetLicenseErrorDiagnosticsItem(int rc, string licenseModuleName)
        {
            if (_errorMessages.ContainsKey(rc))
                return new DiagnosticItemID(_errorMessages[rc]);

            switch (rc)
            {
                case -6:
                    return new DiagnosticItem("Error connecting to LANNOLOR License System");
                case 59:
                    return new DiagnosticItemID("EN_ERR_LicenseExpired", licenseModuleName);
                case 79:
                    return new DiagnosticItemID("EN_ERR_LicenseModuleNotFound", licenseModuleName);
            }

            if (rc > 0 && rc < 8) // license file problems
            {
                return new DiagnosticItemID("EN_ERR_LicenseFileError");
            }
            if (rc > 20 && rc < 24) // dongle problems
            {
                return new DiagnosticItemID("EN_ERR_LicenseDongleError");
            }
            if (rc > 200 && rc < 215) // license source problems
            {
                return new DiagnosticItemID("EN_ERR_LicenseReadError");
            }
            if (rc > 1000 && rc < 1006)
            {
                return new DiagnosticItemID("EN_ERR_LicenseWrongKeyNumber");
            }

            if (rc == 491)
            {
                return new DiagnosticItemID("EN_ERR_LicenseLimitsExceeded", licenseModuleName);
            }

            if (rc == 11004)
            {
                return new DiagnosticItemID("EN_ERR_LicenseInUse", licenseModuleName);
            }

            return new DiagnosticItemID("EN_ERR_LicenseUnknownType", rc);
        }
    }

    internal static class LicenseWrapperSimple
    {
        // LicenseWrapper version 2.004
#if X86
      private const string LicPath = "LicManCliWrapper2004_x86";
#else
        private const string LicPath = "LicManCliWrapper2004";
#endif

        [System.Runtime.InteropServices.DllImport(LicPath, EntryPoint = "ConfirmAllLicensesApp")]
        private static extern Int32 _ConfirmAllLicensesApp();

        [System.Runtime.InteropServices.DllImport(LicPath, EntryPoint = "GetErrMsg")]
        private static extern Int32 _GetErrMsg(Int32 errNum, System.Text.StringBuilder errMsg);

        [System.Runtime.InteropServices.DllImport(LicPath, EntryPoint = "ReleaseLicenseApp")]
        private static extern void _ReleaseAllLicensesApp(
            string moduleName, string subModuleName);

        [System.Runtime.InteropServices.DllImport(LicPath, EntryPoint = "RequestLicenseApp")]
        private static extern Int32 _RequestLicenseApp(
            Int32 rndNum, string moduleName, string subModuleName, Int32 versionMajor, Int32 versionMinor,
            Int32 maxNode1, Int32 maxNode2, string maxNode3,
            string maxNode4, Int32 startTimer);

        [System.Runtime.InteropServices.DllImport(LicPath, EntryPoint = "GetMaxNodesByModuleName")]
        private static extern Int32 _GetMaxNodesByModuleName(
            string moduleName,
            out Int64 maxNode1, out Int64 maxNode2, System.Text.StringBuilder maxNode3,
            System.Text.StringBuilder maxNode4);

        public static Int32 ConfirmAllLicensesWin()
        {
            return _ConfirmAllLicensesApp();
        }

        public static Int32 GetErrMsg(Int32 errNum, out string errMsg)
        {
            System.Text.StringBuilder tmpString = new System.Text.StringBuilder(256);
            Int32 rc = _GetErrMsg(errNum, tmpString);
            errMsg = tmpString.ToString();
            return rc;
        }

        private static Int32 MzIntScramble(Int32 x)
        {
            Int32 B = x * 175;
            B = B / 278;
            B = B - 25;
            B = B / 2;

            if (B < 0)
            {
                B = -B;
            }

            return B;
        }

        public static void ReleaseLicenseWin(string moduleName, string subModuleName)
        {
            _ReleaseAllLicensesApp(moduleName, subModuleName);
        }

        public static Int32 RequestLicenseWin(
            Int32 rndNum,
            string moduleName,
            string subModuleName,
            Int64 versionMajor,
            Int64 versionMinor,
            Int64 maxNode1,
            Int64 maxNode2,
            string maxNode3,
            string maxNode4,
            Int32 startTimer)
        {
            Int32 rc = _RequestLicenseApp(rndNum, moduleName, subModuleName, (Int32) versionMajor, (Int32) versionMinor,
                (Int32) maxNode1, (Int32) maxNode2, maxNode3,
                maxNode4, startTimer);
            return rc - MzIntScramble(rndNum);
        }

        public static void GetMaxNodesByModuleName(
            string moduleName,
            out Int64 maxNode1,
            out Int64 maxNode2,
            out string maxNode3,
            out string maxNode4)
        {
            System.Text.StringBuilder maxNode3String = new System.Text.StringBuilder(256);
            System.Text.StringBuilder maxNode4String = new System.Text.StringBuilder(256);

            _GetMaxNodesByModuleName(
                moduleName,
                out maxNode1,
                out maxNode2,
                maxNode3String,
                maxNode4String);

            maxNode3 = maxNode3String.ToString();
            maxNode4 = maxNode4String.ToString();
        }
    }
}
