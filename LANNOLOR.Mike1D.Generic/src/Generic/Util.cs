/*
 * Static helpers used across the program: grid arithmetic for DateTime and TimeSpan values, folder
 * creation, file checks that can repair the letter case of a path on case-sensitive systems, unit
 * conversion and value formatting through EUMWrapper and an optional IUnitProvider, selection-file
 * reading with errors sent to IDiagnostics, and process setup that hooks assembly resolution and
 * extends PATH. Unit helpers that take no provider use the one stored through the UnitProvider
 * setter. FileExists calls PathUpdateCase only when AutoFileCaseUpdate is on, and the static
 * constructor turns it on for Linux. SetupInstallRoot fills the bin folders that ResolveAssembly
 * searches, so it must run before that resolver can find anything.
 */
using LANNOLOR.Generic.MikeZero;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// Most members are extension methods, so they appear on DateTime, TimeSpan, string, Type,
    /// Exception, eumUnit, eumItem, DerivedQuantityType, IFilePath and IUnitProvider values.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// Built once in the static constructor and used by MakeValidFileName; it matches any
        /// single character that Path reports as invalid in a file name.
        /// </summary>
        private static readonly Regex _validFilenameRegex;

        #region Constants
        /// <summary>
        /// Uses the 24-hour clock (HH), so times sort and parse without an AM/PM marker.
        /// </summary>
        public const string DateTimeFormatString = "yyyy-MM-dd HH:mm:ss";

        public const string DateFormatString = "yyyy-MM-dd";

        /// <summary>
        /// Definition of an undefined double i.e. mostly in DataSeries etc.
        /// </summary>
        public const double UndefinedDouble = 1.0e-30;
        #endregion

        /// <summary>
        /// Provider for the overloads that take no IUnitProvider argument. It is written only
        /// through the UnitProvider setter, and while it is null those overloads return values
        /// unconverted and fall back to default units.
        /// </summary>
        private static IUnitProvider _unitProvider;

        #region Properties
        /// <summary>
        /// Nothing here detects hyperthreading; callers set this flag, and it only changes what
        /// ProcessorCount reports.
        /// </summary>
        public static bool HyperThreadingEnabled { get; set; }

        /// <summary>
        /// Returns number of physical processor cores
        /// </summary>
        public static int ProcessorCount
        {
            get
            {
                // Integer division truncates, so 8 logical processors report 4 and 7 report 3.
                if (HyperThreadingEnabled)
                    return Environment.ProcessorCount / 2;
                return Environment.ProcessorCount;
            }
        }

        /// <summary>
        /// Automatic file path case update.
        /// Automatically fix file path case if case is wrong.
        /// Not fully an issue on Windows, where there is no case sensitive file system.
        /// 
        /// true  On Linux
        /// false On Windows
        /// </summary>
        public static bool AutoFileCaseUpdate { get; set; }

        /// <summary>
        /// Runs before the first use of any member, so the regex exists and the case-repair flag is
        /// set before FileExists can run.
        /// </summary>
        static Util()
        {
            _validFilenameRegex = new Regex(string.Format("[{0}]", Regex.Escape(new string(Path.GetInvalidFileNameChars()))),
                                           RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.Singleline);

            // On other platforms AutoFileCaseUpdate keeps its default of false unless a caller
            // sets it.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                AutoFileCaseUpdate = true;
        }
        #endregion

        #region Methods
        public static bool IsDefined(double d)
        {
            // Exact comparison: only the constant itself counts as undefined, so 1.1e-30 or 0 are
            // both treated as defined values.
            return !d.Equals(UndefinedDouble);
        }


        /// <summary>
        /// Compute easter sunday for a year
        /// </summary>
        /// <param name="year">The year</param>
        /// <returns>Date of sunday</returns>
        public static DateTime EasterSunday(int year)
        {
            // Integer-only computation in which every division truncates; each term feeds later
            // ones, with b, d, f and g applying century corrections, so the order of the steps
            // matters.
            int Y = year;
            int a = Y % 19;
            int b = Y / 100;
            int c = Y % 100;
            int d = b / 4;
            int e = b % 4;
            int f = (b + 8) / 25;
            int g = (b - f + 1) / 3;
            int h = (19 * a + b - d - g + 15) % 30;
            int i = c / 4;
            int k = c % 4;
            int L = (32 + 2 * e + 2 * i - h - k) % 7;
            int m = (a + 11 * h + 22 * L) / 451;
            // N is the month and P the day. The sum h + L - 7m + 114 stays between 107 and 149, so
            // N is always 3 or 4; a sum of 123 gives N = 123 / 31 = 3 and P = 123 % 31 + 1 = 31.
            int N = (h + L - 7 * m + 114) / 31;
            int P = (h + L - 7 * m + 114) % 31 + 1;

            return new DateTime(year, N, P);
        }

        public static DateTime NextTimeAfter(DateTime startTime, TimeSpan dt, DateTime currentTime)
        {
            // The span returned by LargestMultipleOf for the elapsed time, plus one extra dt, is
            // added to startTime, so the result lies beyond that span by exactly one step.
            var timeSpan = (currentTime - startTime).LargestMultipleOf(dt) + dt;
            return startTime.Add(timeSpan);
        }
        
        public static DateTime RoundDown(this DateTime time, TimeSpan dt)
        {
            long ticks = time.Ticks;
            long deltatTicks = dt.Ticks;
            // r is the part of the time past the last whole multiple of dt counted from tick zero,
            // so with dt = 15 minutes a time of 10:07 becomes 10:00. A dt of zero ticks makes the
            // modulo throw DivideByZeroException.
            long r = ticks % deltatTicks;
            return new DateTime(ticks - r);
        }

        public static DateTime RoundUp(this DateTime time, TimeSpan dt)
        {
            long ticks = time.Ticks;
            long deltatTicks = dt.Ticks;
            // Here r falls in 1..dt rather than 0..dt-1, so a time already on the grid gives r =
            // dt and is returned unchanged: with dt = 10 ticks, 30 stays 30, while 31 gives r = 1
            // and becomes 31 - 1 + 10 = 40.
            long r = (ticks - 1) % deltatTicks + 1;
            return new DateTime(ticks - r + deltatTicks);
        }

        public static TimeSpan Round(this TimeSpan span, TimeSpan roundTo)
        {
            // Passes the grid size in ticks to the overload below, which does the rounding.
            return Round(span, roundTo.Ticks);
        }

        public static TimeSpan Round(this TimeSpan span, long roundToTicks)
        {
            // A zero grid would divide by zero below, so the span is returned as it is.
            if (roundToTicks == 0)
                return span;
            // Adds half the grid in the direction of the sign before truncating division, which
            // rounds halves away from zero: with a grid of 10 ticks, 25 becomes 30, -25 becomes
            // -30 and 24 becomes 20.
            return TimeSpan.FromTicks(((span.Ticks + (Math.Sign(span.Ticks) * roundToTicks) / 2) / roundToTicks * roundToTicks));
        }

        /// <summary>
        /// Tests checkpoint to limit timestep
        /// </summary>
        /// <param name="currentTime">Current timestep</param>
        /// <param name="suggestedTimeStep">Suggested timestep</param>
        /// <param name="checkPoint">If DateTime.MaxValue ignored.</param>
        /// <param name="lookAhead">How many multiples of timestep to look ahead..1 - just one time step, 2 - look one extra timestep, 3 - look two extra timesteps...</param>
        /// <returns>A reduced time step that will match chechPoint exactly</returns>
        public static TimeSpan LimitTimeStepToCheckPoint(DateTime currentTime, TimeSpan suggestedTimeStep,DateTime checkPoint, int lookAhead)
        {
            // DateTime.MaxValue means no checkpoint, and a checkpoint already reached or passed
            // cannot limit the step.
            if (checkPoint == DateTime.MaxValue || currentTime >= checkPoint)
                return suggestedTimeStep;

            // The window is lookAhead steps long; with lookAhead = 1 the two checks below decide
            // every case, so the splitting at the end only runs when lookAhead is above 1.
            var dt = suggestedTimeStep.Multiply(lookAhead);
            //Look up if checkpoint is within times
            if (currentTime.Add(dt) < checkPoint)
                return suggestedTimeStep;

            // The checkpoint lies within one step, so the step shrinks to land on it exactly.
            if (currentTime.Add(suggestedTimeStep) >= checkPoint)
                return (checkPoint - currentTime);

            var currentTimeSpan = (checkPoint - currentTime);
            // Ceiling of the remaining span divided by the step, giving the fewest equal steps no
            // longer than the suggested one. With 25 s remaining and a 10 s step, interval = (25 s
            // - 1 tick) / 10 s + 1 = 3, and 25 s / 3 is returned; integer division of ticks
            // truncates any leftover fraction.
            var interval = (currentTimeSpan.Ticks - 1)/suggestedTimeStep.Ticks + 1;
            return new TimeSpan(currentTimeSpan.Ticks/interval);
        }

        /// <summary>
        ///  is equal method that will ignore small (precision) differences when experiencing solver standstill.
        /// </summary>
        /// <param name="chainage1"></param>
        /// <param name="chainage2"></param>
        /// <returns></returns>
        public static bool ChainageEquals(double chainage1, double chainage2)
        {
            // Absolute tolerance of 0.01 in chainage units, regardless of how large the chainages
            // are.
            return Math.Abs(chainage1 - chainage2) < 0.01;
        }  

        public static bool IsSimple(this Type type)
        {
            // Nullable<T> is unwrapped, so int? counts as simple exactly when int does.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                // nullable type, check if the nested type is simple.
                return IsSimple(type.GetGenericArguments()[0]);
            }

            // IsPrimitive covers the built-in numeric types, bool and char; string, DateTime,
            // TimeSpan, decimal and enums are added on top of those.
            return type.IsPrimitive
                || type.IsEnum
                || type == typeof(string)
                || type == typeof(DateTime)
                || type == typeof(TimeSpan)
                || type == typeof(decimal);
        }

        public static string MakeValidFileName(string name)
        {
            // Each invalid character is replaced by its own underscore, so the result keeps the
            // length of the input.
            return _validFilenameRegex.Replace(name, "_");
        }

        /// <summary>
        /// Truncates a string from the right to specified length.
        /// </summary>
        public static string Truncate(this string value, int maxLength)
        {
            // Null and empty strings come back as they are instead of throwing.
            if (string.IsNullOrEmpty(value))
                return value;
            return value.Length > maxLength ? value.Substring(0, maxLength) : value;
        }


        /// <summary>
        /// Creates directory structure for file
        /// </summary>
        /// <param name="fileName"></param>
        public static bool CreateDirectoryForFileIfNotExists(string fileName)
        {
            // Path.GetDirectoryName returns an empty string for a bare file name, which makes the
            // call below return false, and null for a root path, which returns true.
            return  CreateDirectoryIfNotExists(Path.GetDirectoryName(fileName));
        }

        /// <summary>
        /// Returns true if directory exists for the file
        /// </summary>
        /// <param name="fileName"></param>
        public static bool CheckDirectoryForFile(string fileName)
        {
            var dirName = Path.GetDirectoryName(fileName);
            // Null comes from a root or null path; it is taken as having a folder.
            if (dirName == null)
                return true;

            // An empty folder name means the input had no folder part at all.
            if (dirName == string.Empty)
                return false;

            if (!Directory.Exists(dirName))
            {
                // When the folder is missing, the parent's full name is passed back in as a file
                // name, so the next call looks at the grandparent.
                var parent = Directory.GetParent(dirName);
                if ((parent != null) && (!parent.Exists))
                    return CheckDirectoryForFile(parent.FullName);
            }
            return true;
        }

        /// <summary>
        /// Creates directory if not exists (recursive)
        /// </summary>
        /// <param name="folderName"></param>
        /// <returns>false on failure</returns>
        public static bool CreateDirectoryIfNotExists(string folderName)
        {
            // Null, as returned by Path.GetDirectoryName for a root, means there is nothing to
            // create and counts as success.
            if (folderName == null)
                return true;
            
            if (folderName == string.Empty)
                return false;

            if (!Directory.Exists(folderName))
            {
                // Missing ancestors are created first, working upward through recursion until an
                // existing one or the root is reached. Exceptions from Directory.CreateDirectory
                // are not caught and reach the caller.
                var parent = Directory.GetParent(folderName);
                if ((parent != null) && (!parent.Exists))
                {
                    if (!CreateDirectoryIfNotExists(parent.FullName))
                        return false;
                }
               Directory.CreateDirectory(folderName);
            }

            return true;
        }

        public static bool FileExists(IFilePath filePath)
        {
            bool updated;
            // The out flag from the overload below is discarded, but a corrected path is still
            // written back into filePath.
            return FileExists(filePath, out updated);
        }

        public static bool FileExists(IFilePath filePath, out bool pathMod)
        {
            // The path is resolved against the folder of the base file when there is one,
            // otherwise against the current directory.
            var path = filePath.Path;
            var result = FileExists(ref path, filePath.BaseFilePath?.FullDirectoryName, out pathMod);
            // Writes back the case-corrected path, so later reads of filePath.Path use the
            // spelling found on disk.
            if (pathMod)
                filePath.Path = path;

            return result;
        }   

        public static bool FileExists(ref string path)
        {
            bool updated;
            // Relative paths are resolved against the current directory; a corrected spelling is
            // written back through the ref parameter.
            return FileExists(ref path, null, out updated);
        }   

        public static bool FileExists(ref string path, string basePath, out bool pathMod)
        {
            pathMod = false;

            // The spelling as given is tried first; on a case-insensitive system this check alone
            // succeeds whatever the case.
            if (File.Exists(FullPath(path, basePath)))
                return true;

            if (AutoFileCaseUpdate)
            {
                // pathMod is true only when PathUpdateCase changed a folder or file name. The path
                // is changed even if the second existence check still fails.
                pathMod = PathUpdateCase(ref path, basePath);
                return File.Exists(FullPath(path, basePath));
            }
            return false;
        }

        public static bool FileExistsCase(string fullFilePath)
        {
            if (File.Exists(fullFilePath))
            {
                var directoryPath = Path.GetDirectoryName(fullFilePath);
                var filename = Path.GetFileName(fullFilePath);
                // The file name serves as the search pattern, so on a case-insensitive system the
                // entry returned carries the spelling on disk, and the ordinal comparison then
                // tests it against the caller's spelling.
                var possibleFullFilePaths = Directory.GetFiles(directoryPath, filename);

                return StringComparer.Ordinal.Equals(possibleFullFilePaths[0], fullFilePath);
            }

            return false;
        }

        public static string FullPath(string path, string basePath = null)
        {
            // Resolved at every call, so the result depends on the current directory at that
            // moment.
            if (basePath == null)
                basePath = Directory.GetCurrentDirectory();

            // Path.Combine ignores basePath when path is rooted, so a rooted path only gets
            // normalised.
            return Path.GetFullPath(Path.Combine(basePath, path));
        }

        public static bool PathUpdateCase(this IFilePath filepath)
        {
            // Same resolution rule as FileExists: the base file's folder when set, else the
            // current directory.
            var path = filepath.Path;
            var basePath = filepath.BaseFilePath?.FullDirectoryName;
            var result = PathUpdateCase(ref path, basePath);
            if (result)
                filepath.Path = path;

            return result;
        }

        public static string PathUpdateCase(string path, string basePath = null)
        {
            // The returned path is unchanged when nothing needed correcting.
            PathUpdateCase(ref path, basePath);
            return path;
        }

        public static bool PathUpdateCase(ref string path, string basePath = null)
        {
            // Walks the path one segment at a time, choosing at each level the folder entry on
            // disk that matches ordinally or, failing that, ignoring case. Any case change is
            // written back into parts, and the path is only rebuilt when something changed.
            var isRooted = Path.IsPathRooted(path);

            // Both separator kinds are split, so Windows-style and Unix-style paths are handled
            // alike.
            var parts = path.Split('\\', '/');

            string currentRoot = null;
            int start = 0;

            if (!isRooted)
            {
                if (basePath != null)
                {
                    // A base folder that does not exist leaves no folder to search, so the method
                    // gives up and reports no change.
                    currentRoot = basePath;
                    if (!Directory.Exists(currentRoot))
                        return false;
                }
                else
                    currentRoot = Directory.GetCurrentDirectory();
            }
            else
            {
                // For a Unix rooted path such as /data/a.txt the first part is empty, so the root
                // becomes the bare separator; for a drive path it becomes the drive plus a
                // separator.
                currentRoot = parts[0] + Path.DirectorySeparatorChar;
                start = 1;
            }

            bool modified = false;
            bool exactMatch = false;

            var parentFolderInfo = new DirectoryInfo(currentRoot);

            for (int i = start; i < parts.Length; i++)
            {
                // Reset for each segment, so after the loop it only tells whether the last segment
                // was resolved as a folder.
                exactMatch = false;

                var part = parts[i];

                if (part == ".")
                    continue;

                // Moves the search up one level; a parent of null means the path climbs above the
                // root, and the method reports no change.
                if (part == "..")
                {
                    parentFolderInfo = parentFolderInfo.Parent;
                    if (parentFolderInfo == null)
                        return false; //Trying to navigate outside file system
                    continue;
                }

                // The last segment is searched among folders too; when no folder matches, it is
                // treated as a file name after the loop.
                var subFolderInfos = parentFolderInfo.GetDirectories();

                //Look for exact match

                bool found = false;

                foreach (var subFolderInfo in subFolderInfos)
                {
                    // An ordinal match is preferred, so when names differing only by case both
                    // exist, the spelling given is kept.
                    if (StringComparer.Ordinal.Equals(subFolderInfo.Name, part))
                    {
                        found = true;
                        parentFolderInfo = subFolderInfo;
                        exactMatch = true;
                        break;
                    }
                }

                if (!found)
                {
                    foreach (var subFolderInfo in subFolderInfos)
                    {
                        // The first folder that matches ignoring case wins, and its spelling on
                        // disk replaces the segment.
                        if (StringComparer.OrdinalIgnoreCase.Equals(subFolderInfo.Name, part))
                        {
                            found = true;
                            parentFolderInfo = subFolderInfo;
                            modified = true;
                            parts[i] = subFolderInfo.Name;
                            // Set for case-insensitive matches as well, so here it means that the
                            // segment resolved to a folder.
                            exactMatch = true;
                            break;
                        }
                    }
                }
            }

            // Only runs when the last segment did not resolve to a folder; it is then looked up
            // among the files of the last folder reached.
            if (!exactMatch)
            {
                //Check filename
                var filename = parts[parts.Length - 1];

                var fileInfos = parentFolderInfo.GetFiles();

                bool found = false;

                foreach (var fileInfo in fileInfos)
                {
                    if (StringComparer.Ordinal.Equals(fileInfo.Name, filename))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    foreach (var fileInfo in fileInfos)
                    {
                        if (StringComparer.OrdinalIgnoreCase.Equals(fileInfo.Name, filename))
                        {
                            // Example: "data/Input.TXT" with "Data/input.txt" on disk first fixes
                            // "data" to "Data" and then the file name, returning "Data/input.txt".
                            parts[parts.Length - 1] = fileInfo.Name;
                            modified = true;
                            break;
                        }
                    }
                }
            }

            if (modified)
                path = String.Join(Path.DirectorySeparatorChar.ToString(), parts);

            return modified;
        }


        public static void Swap<T>(ref T e1, ref T e2)
        {
            T tmp = e1;
            e1 = e2;
            e2 = tmp;
        }

        public static bool IsIntegrating(this DerivedQuantityType derivedType)
        {
            return (derivedType == DerivedQuantityType.TimeIntegrate
                    || derivedType == DerivedQuantityType.TimeIntegratePositive
                    || derivedType == DerivedQuantityType.TimeIntegrateNegative);
        }

        public static bool IsTime(this DerivedQuantityType derivedType)
        {
            return (derivedType == DerivedQuantityType.MaxTime || derivedType == DerivedQuantityType.MinTime);
        }

        public static bool GetParameters(this eumUnit unit, out double scaleFactor, out double offset)
        {
            //Special case
            if (unit == eumUnit.eumUm3PerM)
            {
                // Returned straight away without consulting EUMWrapper; UnitConversionFactors
                // later changes factors for these same units.
                scaleFactor = 0.001;
                offset = 0;
                return true;
            }

            //Special case, per second or meter
            if (unit == eumUnit.eumUPerSec || unit == eumUnit.eumUPerM)
            {
                scaleFactor = 0.001;
                offset = 0;
                return true;
            }

            // The two seven-element arrays only receive output from the wrapper and are discarded;
            // the result comes from the wrapper's return value.
            double[] xponent = new double[7];
            double[] uexponent = new double[7];
            
            return EUMWrapper.eumUnitGetParameters((int)unit, out scaleFactor, out offset, xponent, uexponent);
        }

        /// <summary>
        /// Get base unit
        /// </summary>
        /// <param name="unit">Unit</param>
        /// <returns>Base unit</returns>
        public static eumUnit BaseUnit(this eumUnit unit)
        {
            int baseUnitCode;
            string units;
            // The result of the call is not checked, so a failed lookup still casts whatever code
            // it wrote out.
            EUMWrapper.eumGetBaseUnit((int)unit, out baseUnitCode, out units);
            return (eumUnit)baseUnitCode;
        }

        public static eumItem TimeIntegratedItem(this eumItem item)
        {
            string idExtra;
            string descrExtra;
            return TimeIntegratedItem(item, out idExtra, out descrExtra);
        }

        public static eumItem TimeIntegratedItem(this eumItem item, out string idExtra, out string descrExtra)
        {
            // Maps a rate item to the item of its time integral, with id and description suffixes
            // for naming the integrated quantity; any other item yields eumIItemUndefined and
            // empty suffixes.
            switch (item)
            {
                case eumItem.eumIDischarge:
                    idExtra = "Volume";
                    descrExtra = "Volume";
                    return eumItem.eumIDischargeIntegratedOverTime;
                case eumItem.eumICompTransp:
                    idExtra = "Mass";
                    descrExtra = "Mass";
                    return eumItem.eumICompMass;

                case eumItem.eumIRainfallIntensity:
                case eumItem.eumIRainfallRate:
                    idExtra = "Depth";
                    descrExtra = "Depth";
                    return eumItem.eumIRainfall;

                case eumItem.eumIEvaporationIntensity:
                case eumItem.eumIEvaporationRate:
                    idExtra = "Depth";
                    descrExtra = "Depth";
                    return eumItem.eumIEvaporation;

                case eumItem.eumIInfiltration:
                case eumItem.eumIRecharge:
                case eumItem.eumICapillaryFlux:
                    idExtra = "Depth";
                    descrExtra = "Depth";
                    return eumItem.eumIInfiltrationDepth;

                case eumItem.eumIIrrigationRate:
                    idExtra = "Depth";
                    descrExtra = "Depth";
                    return eumItem.eumIIrrigation;

                default:
                    idExtra = "";
                    descrExtra = "";
                    return eumItem.eumIItemUndefined;
            }
        }

        /// <summary>
        /// Get time integrated unit
        /// </summary>
        /// <param name="unit">Unit</param>
        /// <returns>integrated unit</returns>
        public static eumUnit TimeIntegratedUnit(this eumUnit unit)
        {
            // Unit equivalence is tested rather than equality, so any unit equivalent to cubic
            // metres per second maps to cubic metres; only these two families are supported.
            if (EUMWrapper.eumUnitsEqv((int)unit,  (int)eumUnit.eumUm3PerSec))
                return eumUnit.eumUm3;

            if (EUMWrapper.eumUnitsEqv((int)unit, (int)eumUnit.eumUmeterPerSec))
                return eumUnit.eumUmeter;

            return eumUnit.eumUUnitUndefined;
        }

        /// <summary>
        /// Get unit conversion factor between two units
        /// Warning - must not be used for temperature units
        /// </summary>
        /// <param name="targetUnit"></param>
        /// <param name="sourceUnit"></param>
        /// <returns>A value scaled with this factor is now in target units</returns>
        
        public static double GetUnitConversionFactor(eumUnit targetUnit, eumUnit sourceUnit)
        { 
            // UnitConversionFactors sets factor to 1.0 before any early return, so a failed
            // conversion yields 1.0 here. The offset and success flag are ignored, which is why
            // offset-based units cannot be handled by this method.
            double factor;
            double offset;
            UnitConversionFactors(targetUnit, sourceUnit, out factor, out offset, false, true);
            return factor;
        }

        public static double GetUnitConversionFactor(eumQuantity target, eumQuantity source)
        {
            double factor;
            double offset;
            // Same as the eumUnit overload, using only the units of the two quantities.
            UnitConversionFactors(target.Unit, source.Unit, out factor, out offset, false, true);
            return factor;
        }

        public static eumUnit GetUserUnitOrDefault(this IUnitProvider unitProvider, eumItem item, eumUnit defaultUnit)
        {
            if (unitProvider == null)
                return defaultUnit;

            // An undefined user unit means the provider has no preference for this item.
            var userUnit = unitProvider.GetUserUnit(item);
            if (userUnit == eumUnit.eumUUnitUndefined)
                return defaultUnit;

            return userUnit;
        }

        public static IQuantity UpdateQuantityUserUnit(this IUnitProvider unitProvider, IQuantity quantity)
        {
            if (unitProvider != null)
            {
                // Only the unit is swapped: the new Quantity keeps id, description and item, and
                // no value is converted.
                var userUnit = unitProvider.GetUserUnit(quantity.EumQuantity.Item);
                if (userUnit != eumUnit.eumUUnitUndefined)
                    return new Quantity(quantity.Id, quantity.Description, quantity.EumQuantity.Item, userUnit);
            }

            return quantity;
        }

        public static bool CandoUnitConversion(eumUnit fromUnit, eumUnit toUnit)
        {
            // False for identical units as well as undefined ones, since there is nothing to
            // convert.
            return fromUnit != eumUnit.eumUUnitUndefined && toUnit != eumUnit.eumUUnitUndefined && fromUnit != toUnit;
        }

        /// <summary>
        /// Gets the conversion factor an item has to be multiplied with to get its value in the user's unit. E.g. a water level value, y, in meters 
        /// can be converted to feet using Y_ft = y_m * GetUnitConversionFactor(eumItem.eumIWaterLevel, eumUnit.eumUmeter). Returned value will be 1.0 if UnitProvider is null.
        /// </summary>
        /// <param name="unitProvider"></param>
        /// <param name="item">Item type</param>
        /// <param name="unit">User's unit</param>
        /// <returns>Conversion factor</returns>
        public static double GetUnitConversionFactor(this IUnitProvider unitProvider, eumItem item, eumUnit unit)
        {
            if (unitProvider == null)
                return 1.0;

            var userUnit = unitProvider.GetUserUnit(item);
            if (userUnit == eumUnit.eumUUnitUndefined)
                return 1.0;

            double factor;
            double offset;
            // Converts from the given unit (source) into the provider's unit for the item
            // (target); 1.0 comes back when the provider has no unit or when the conversion fails.
            UnitConversionFactors(userUnit, unit, out factor, out offset, false, true);
            return factor;
        }

        /// <summary>
        /// Gets the conversion factor an item has to be multiplied with to get its value in the user's unit. E.g. a water level value, y, in meters 
        /// can be converted to feet using Y_ft = y_m * GetUnitConversionFactor(eumItem.eumIWaterLevel, eumUnit.eumUmeter). Returned value will be 1.0 if UnitProvider is null.
        /// </summary>
        /// <param name="unitProvider"></param>
        /// <param name="item">Item type</param>
        /// <param name="unit">User's unit</param>
        /// <param name="userUnit">User's unit</param>
        /// <returns>Conversion factor</returns>
        public static double GetUnitConversionFactor(this IUnitProvider unitProvider, eumItem item, eumUnit unit, out eumUnit userUnit)
        {
            // Initialised first so that the out value stays undefined on the paths that return 1.0
            // early.
            userUnit = eumUnit.eumUUnitUndefined;

            if (unitProvider == null)
                return 1.0;

            userUnit = unitProvider.GetUserUnit(item);
            if (userUnit == eumUnit.eumUUnitUndefined)
                return 1.0;

            double factor;
            double offset;
            UnitConversionFactors(userUnit, unit, out factor, out offset, false, true);
            return factor;
        }

        public static bool UnitConversionFactors(eumUnit targetUnit, eumUnit sourceUnit, out double factor, out double offset, bool unitsMustBeEquivalent)
        {
            // Undefined units are rejected here, since undefinedAsSI is false.
            return UnitConversionFactors(targetUnit, sourceUnit, out factor, out offset, unitsMustBeEquivalent, false);
        }

        public static bool UnitConversionFactors(eumQuantity target, eumQuantity source, out double factor, out double offset, bool unitsMustBeEquivalent, bool undefinedAsSI)
        {
            return UnitConversionFactors(target.Unit, source.Unit, out factor, out offset, unitsMustBeEquivalent, undefinedAsSI);
        }

        /*This returns the conversion factors that, when applied to a value in source units converts it to target units
         * */
        public static bool UnitConversionFactors(eumUnit targetUnit, eumUnit sourceUnit, out double factor, out double offset, bool unitsMustBeEquivalent, bool undefinedAsSI)
        {
            // Set before any early return, so callers that ignore the result still get an identity
            // conversion on failure.
            factor = 1.0;
            offset = 0.0;

            // With undefinedAsSI true an undefined unit gets scale 1 and offset 0 below and goes
            // through the conversion.
            if (!undefinedAsSI)
            {
                if (sourceUnit == eumUnit.eumUUnitUndefined || targetUnit == eumUnit.eumUUnitUndefined)
                    return false;
            }

            // Identical units, including two undefined ones, skip the wrapper calls.
            if (sourceUnit == targetUnit)
                return true;

            if (unitsMustBeEquivalent)
            {
                // Only checked when asked for; otherwise unrelated units still get factors from
                // their own parameters.
                if (!EUMWrapper.eumUnitsEqv((int)sourceUnit, (int)targetUnit))
                    return false;
            }

            var scaleSource = 1.0;
            var offsetSource = 0.0;
            var hasSource = true;

            if (sourceUnit != eumUnit.eumUUnitUndefined)
                hasSource = GetParameters(sourceUnit, out scaleSource, out offsetSource);

            var scaleTarget = 1.0;
            var offsetTarget = 0.0;
            var hasTarget = true;

            if (targetUnit != eumUnit.eumUUnitUndefined)
                hasTarget = GetParameters(targetUnit, out scaleTarget, out offsetTarget);

            if (hasSource && hasTarget)
            {
                // Factor is the ratio of the two scales and offset is the scaled difference of the
                // two offsets: source scale 2 and target scale 4 with zero offsets give factor 0.5
                // and offset 0.
                factor = scaleSource / scaleTarget;
                offset = (offsetSource - offsetTarget) / scaleTarget;

                // GetParameters gives these units a scale of 0.001, so multiplying here cancels it
                // and such a target acts as scale 1 in factor; offset still divides by 0.001.
                switch (targetUnit)
                {
                    case eumUnit.eumUm3PerM:
                    case eumUnit.eumUPerSec:
                    case eumUnit.eumUPerM:
                        factor = factor * 0.001; //Divide by 1000
                        break;
                }

                // For a source unit of this kind with a target of scale 1: 0.001 / 1 * 1000 = 1.
                // When both units are of this kind the two adjustments cancel each other.
                switch (sourceUnit)
                {
                    case eumUnit.eumUm3PerM:
                    case eumUnit.eumUPerSec:
                    case eumUnit.eumUPerM:
                        //Reverse of above
                        factor = factor * 1000.0; //Multiply by 1000
                        break;
                }

                return true;
            }

            return false;
        }
        #endregion

        #region Unit handling  - subset of functionality in Mike1D from EUMStd lib - should be same as static methods in UnitsHelper class - keep for reference
        /// <summary>
        /// Setter only; the value lands in _unitProvider, which the provider-less overloads below
        /// read.
        /// </summary>
        public static IUnitProvider UnitProvider
        {
            set
            {
                _unitProvider = value;
            }
        }

        /// <summary>
        /// Format and convert (if needed) the value
        /// </summary>
        /// <param name="value">Diagnostics value</param>
        /// <param name="unitProvider"></param>
        /// <returns>Value as user string</returns>
        public static string AsString(this IUnitProvider unitProvider, DiagnosticsValue value)
        {
            // Only Double values pass through unit conversion; strings and integers are written as
            // they are, and an unknown value type throws.
            switch (value.ValueType)
            {
                case DiagnosticsValue.DiagnosticsValueType.String:
                    return value.ValueString;
                case DiagnosticsValue.DiagnosticsValueType.Double:
                    return ValueInUserUnitToString(unitProvider, value.Quantity, value.Value);
                case DiagnosticsValue.DiagnosticsValueType.Int:
                    return value.ValueInt.ToString();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Get value in user unit as nicely formatted string with unit
        /// </summary>
        /// <param name="eumQuantity"></param>
        /// <param name="value">value</param>
        /// <returns>String</returns>
        public static string ValueInUserUnitToStringWithUnit(eumQuantity eumQuantity, double value)
        {
            // Uses the stored provider; with none set, the value stays unconverted and the item's
            // default unit abbreviation is shown.
            var unitString = UserUnitToString(eumQuantity.Item);
            var valString = ValueInUserUnitToString(eumQuantity, value);
            return $"{valString} {unitString}";
        }

        /// <summary>
        /// Get value in user unit as nicely formatted string with unit
        /// </summary>
        /// <param name="eumItemType">Item</param>
        /// <param name="value">value</param>
        /// <returns>String</returns>
        public static string ValueInUserUnitToStringWithUnit(eumItem eumItemType, double value)
        {
            string unitString = UserUnitToString(eumItemType);
            string valString = ValueInUserUnitToString(eumItemType, value);
            return $"{valString} {unitString}";
        }

        /// <summary>
        /// Get value in user unit as nicely formatted string with unit
        /// </summary>
        /// <param name="unitProvider"></param>
        /// <param name="eumQuantity"></param>
        /// <param name="value">value</param>
        /// <returns>String</returns>
        public static string ValueInUserUnitToStringWithUnit(this IUnitProvider unitProvider, eumQuantity eumQuantity, double value)
        {
            // Unit text and number use the same provider, so the label matches the converted
            // value.
            var unitString = UserUnitToString(unitProvider, eumQuantity.Item);
            var valString = ValueInUserUnitToString(unitProvider, eumQuantity, value);
            return $"{valString} {unitString}";
        }

        /// <summary>
        /// Get value in user unit as nicely formatted string with unit
        /// </summary>
        /// <param name="unitProvider"></param>
        /// <param name="eumItemType">Item</param>
        /// <param name="value">value</param>
        /// <returns>String</returns>
        public static string ValueInUserUnitToStringWithUnit(this IUnitProvider unitProvider, eumItem eumItemType, double value)
        {
            string unitString = UserUnitToString(unitProvider, eumItemType);
            string valString = ValueInUserUnitToString(unitProvider, eumItemType, value);
            return $"{valString} {unitString}";
        }

        /// <summary>
        /// Convert internal value to formatted string in user unit without unit (e.g. 3.43)
        /// </summary>
        /// <param name="eumQuantity"></param>
        /// <param name="value">Raw value in internal unit</param>
        /// <returns>Formatted string in user unit</returns>
        public static string ValueInUserUnitToString(eumQuantity eumQuantity, double value)
        {
            // Converts through the stored provider and formats with ValueToString.
            return ValueToString(ValueInUserUnit(eumQuantity, value));
        }

        /// <summary>
        /// Convert internal value to formatted string in user unit without unit (e.g. 3.43)
        /// </summary>
        /// <param name="eumItemType">Item</param>
        /// <param name="value">Raw value in internal unit</param>
        /// <returns>Formatted string in user unit</returns>
        public static string ValueInUserUnitToString(eumItem eumItemType, double value)
        {
            return ValueToString(ValueInUserUnit(eumItemType, value));
        }

        /// <summary>
        /// Convert internal value to formatted string in user unit without unit (e.g. 3.43)
        /// </summary>
        /// <param name="unitProvider"></param>
        /// <param name="eumQuantity"></param>
        /// <param name="value">Raw value in internal unit</param>
        /// <returns>Formatted string in user unit</returns>
        public static string ValueInUserUnitToString(this IUnitProvider unitProvider, eumQuantity eumQuantity, double value)
        {
            return ValueToString(ValueInUserUnit(unitProvider, eumQuantity, value));
        }

        /// <summary>
        /// Convert internal value to formatted string in user unit without unit (e.g. 3.43)
        /// </summary>
        /// <param name="unitProvider"></param>
        /// <param name="eumItemType">Item</param>
        /// <param name="value">Raw value in internal unit</param>
        /// <returns>Formatted string in user unit</returns>
        public static string ValueInUserUnitToString(this IUnitProvider unitProvider, eumItem eumItemType, double value)
        {
            return ValueToString(ValueInUserUnit(unitProvider, eumItemType, value));
        }

        /// <summary>
        /// Format value
        /// </summary>
        /// <param name="value">value in user unit</param>
        /// <returns>Formatted string in user unit (3 - 4 significant numbers)</returns>
        public static string ValueToString(double value)
        {
            // Zero is caught first because the logarithm of zero is negative infinity.
            if (value == 0.0)
                return "0.0";

            // m is about the number of digits before the decimal point; the cast truncates toward
            // zero, so 0.5 and 5 both get m = 1. With 1234.5, m = 4 gives "1234.50"; with 0.05, m
            // = 0 gives "0.05000".
            var m = (int)Math.Log10(Math.Abs(value)) + 1;

            string valString;
            // Beyond five integer digits the value switches to exponent form, for example 123456
            // becomes "1.235e5". Invariant culture always gives a point as the decimal separator.
            if (m > 5)
                valString = String.Format(CultureInfo.InvariantCulture, "{0:0.000e0}", value);
            else if (m > 2)
                valString = String.Format(CultureInfo.InvariantCulture, "{0:0.00}", value);
            else if (m > 1)
                valString = String.Format(CultureInfo.InvariantCulture, "{0:0.000}", value);
            else if (m > 0)
                valString = String.Format(CultureInfo.InvariantCulture, "{0:0.0000}", value);
            else if (m > -1)
                valString = String.Format(CultureInfo.InvariantCulture, "{0:0.00000}", value);
            else if (m > -2)
                valString = String.Format(CultureInfo.InvariantCulture, "{0:0.000000}", value);
            else if (m > -3)
                valString = String.Format(CultureInfo.InvariantCulture, "{0:0.0000000}", value);
            else if (m > -4)
                valString = String.Format(CultureInfo.InvariantCulture, "{0:0.00000000}", value);
            else if (m > -5)
                valString = String.Format(CultureInfo.InvariantCulture, "{0:0.000000000}", value);
            else if (m > -6)
                valString = String.Format(CultureInfo.InvariantCulture, "{0:0.0000000000}", value);
            else
                valString = String.Format(CultureInfo.InvariantCulture, "{0:0.000e0}", value);

            return valString;
        }

        private static eumUnit GetEumDefaultUnit(eumItem eumItemType)
        {
            int unitNr;
            string unitAbbrev;
            // Index 1 selects the first unit in the item's unit sequence, which these helpers
            // treat as the in-memory unit of the item.
            if (!EUMWrapper.eumGetItemUnitSeq((int)eumItemType, 1, out unitNr, out unitAbbrev))
                throw new Mike1DException("eumGetItemUnitSeq failed");

            return (eumUnit)unitNr;
        }

        public static double ValueInUserUnit(eumQuantity eumQuantity, double value)
        {
            // Uses the stored provider; with none set, the value is returned unchanged.
            return ValueInUserUnit(_unitProvider, eumQuantity, value);
        }

        /// <summary>
        /// Converts value from default in-memory unit to user unit
        /// </summary>
        /// <param name="eumItemType">Item</param>
        /// <param name="value">Value in default unit (usualy SI)</param>
        /// <returns>Value in user unit</returns>
        public static double ValueInUserUnit(eumItem eumItemType, double value)
        {
            return ValueInUserUnit(_unitProvider, eumItemType, value);
        }

        /// <summary>
        /// Converts value from default in-memory unit to user unit
        /// </summary>
        /// <param name="unitProvider"></param>
        /// <param name="eumItemType">Item</param>
        /// <param name="value">Value in default unit (usualy SI)</param>
        /// <returns>Value in user unit</returns>
        public static double ValueInUserUnit(this IUnitProvider unitProvider, eumItem eumItemType, double value)
        {
            // Any missing piece (provider, item, or user unit) leaves the value as it is, so
            // callers can pass values through unconditionally.
            if (unitProvider == null || eumItemType == eumItem.eumIItemUndefined)
                return value;

            var userUnit = unitProvider.GetUserUnit(eumItemType);
            if (userUnit == eumUnit.eumUUnitUndefined)
                return value;

            double result;
            // The source is the item's default unit, not a unit supplied by the caller; a wrapper
            // failure throws instead of returning an unconverted value.
            if (!EUMWrapper.eumConvertUnit((int)GetEumDefaultUnit(eumItemType), value, (int)userUnit, out result))
                throw new Mike1DException("eumConvertUnit failed");

            return result;
        }

        /// <summary>
        /// Converts value from default in-memory unit to user unit
        /// </summary>
        /// <param name="unitProvider"></param>
        /// <param name="eumQuantity"></param>
        /// <param name="value">Value in default unit (usualy SI)</param>
        /// <returns>Value in user unit</returns>
        public static double ValueInUserUnit(this IUnitProvider unitProvider, eumQuantity eumQuantity, double value)
        {
            // The cast to object makes this a reference null check, so any == operator defined for
            // eumQuantity is bypassed.
            if (unitProvider == null || (object)eumQuantity == null || eumQuantity.Item == eumItem.eumIItemUndefined)
                return value;

            var userUnit = unitProvider.GetUserUnit(eumQuantity.Item);
            if (userUnit == eumUnit.eumUUnitUndefined)
                return value;

            double result;
            // Unlike the eumItem overload, the quantity's own unit is the source, so values stored
            // in non-default units convert correctly.
            if (!EUMWrapper.eumConvertUnit((int)eumQuantity.Unit, value, (int)userUnit, out result))
                throw new Mike1DException("eumConvertUnit failed");

            return result;
        }

        public static string UserUnitToString(eumItem eumItemType)
        {
            return UserUnitToString(_unitProvider, eumItemType);
        }

        /// <summary>
        /// Gets unit abbreviation of user unit.
        /// </summary>
        /// <param name="unitProvider"></param>
        /// <param name="eumItemType"></param>
        /// <returns>Unit abbreviation</returns>
        public static string UserUnitToString(this IUnitProvider unitProvider, eumItem eumItemType)
        {
            eumUnit userUnit;
            if (unitProvider != null)
            {
                // An item without a user unit falls back to its default unit, so an abbreviation
                // is always produced or an exception is thrown.
                userUnit = unitProvider.GetUserUnit(eumItemType);
                if (userUnit == eumUnit.eumUUnitUndefined)
                    userUnit = GetEumDefaultUnit(eumItemType);
            }
            else
                userUnit = GetEumDefaultUnit(eumItemType);

            string unitAbbrev;
            if (!EUMWrapper.eumGetUnitAbbreviation((int)userUnit, out unitAbbrev))
                throw new Mike1DException("eumGetUnitAbbreviation failed");

            return unitAbbrev;
        }

        public static string TrimString(string str, string c)
        {
            // Whitespace is trimmed only once, before the marker is stripped: " --ab-- " with "-"
            // gives "ab", while "- ab" gives " ab".
            str = str.Trim();
            while (str.StartsWith(c))
                str = str.Substring(c.Length);

            while (str.EndsWith(c))
                str = str.Substring(0, str.Length - c.Length);

            return str;
        }

        public static List<string> ReadSelectionFile(IFilePath filePath, string tableName, DiagnosticsValue locationDescription, IDiagnostics diagnostics)
        {
            var list = new List<string>();

            // FileExists may fix the path's letter case on disk and write it back into filePath,
            // so FullFilePath below already uses the corrected spelling.
            if (!FileExists(filePath))
            {
                // The message names the location only when the caller supplied one; the returned
                // list is empty either way.
                diagnostics.Error(locationDescription == null ? 
                    new DiagnosticItemID("GE_ERR_MissingSelectionFile", filePath.FullFilePath) : 
                    new DiagnosticItemID("GE_ERR_MissingSelectionFileWithLocation", filePath.FullFilePath, locationDescription));

                return list;
            }

            var sr = new StreamReader(filePath.FullFilePath, Encoding.Default);
            try
            {
                string nextLine;
                //locate first table from tableName
                if (string.Compare(filePath.Extension, ".mus", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // In this format the entries are the lines after the first line that starts
                    // with tableName, up to the next empty line or the end of the file.
                    while ((nextLine = sr.ReadLine()) != null)
                    {
                        if (nextLine.StartsWith(tableName))
                            break;
                    }

                    // A table name that never occurs yields an empty list without any diagnostic.
                    if (nextLine == null)
                    {
                        sr.Close();
                        return list;
                    }

                    while ((nextLine = sr.ReadLine()) != null)
                    {
                        if (nextLine.Length < 1) break;
                        list.Add(nextLine);
                    }
                }
                else if (filePath.ExtensionIs(".cse") || filePath.ExtensionIs(".nse") || filePath.ExtensionIs(".lse"))
                {
                    // In these formats every non-blank trimmed line is an entry, except a line
                    // announcing the syntax version.
                    while ((nextLine = sr.ReadLine()) != null)
                    {
                        nextLine = nextLine.Trim();
                        if (nextLine != string.Empty && !nextLine.StartsWith("SYNTAX_VERSION "))
                            list.Add(nextLine);
                    }
                }
                else
                {
                    diagnostics.Error(new DiagnosticItemID("GE_ERR_UknownSelectionFileType", filePath.FullFilePath, filePath.Extension));
                }
            }
            catch (Exception)
            {
                // Read failures become a diagnostic rather than an exception, and any lines read
                // before the failure stay in the returned list.
                diagnostics.Error(new DiagnosticItemID("GE_ERR_SelectionFileExistsButCannotBeRead", filePath.FullFilePath));
            }
            sr.Close();
            return list;
        }

        public static string AllMessages(this Exception e)
        {
            var result = e.Message;

            // Messages are joined from the outermost exception inward, separated by "; ".
            while ((e = e.InnerException) != null)
                result += "; " + e.Message;

            return result;
        }



        #endregion

        /// <summary>
        /// Sequential layout keeps the fields in declaration order; each field is naturally
        /// aligned, so the struct occupies 20 bytes with no padding and maps directly onto the
        /// bytes read from the file.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct ImageFileHeader
        {
            public ushort Machine;
            public ushort NumberOfSections;
            public uint TimeDateStamp;
            public uint PointerToSymbolTable;
            public uint NumberOfSymbols;
            public ushort SizeOfOptionalHeader;
            public ushort Characteristics;
        }

        /// <summary>
        /// <para>Returns the time stamp (when it was linked) of the given assembly.</para>
        /// </summary>
        /// <param name="assembly">An assembly</param>
        /// <param name="localtime">
        ///   <para><code>true</code> specifies that the time stamp should be converted to local time.</para>
        ///   <para>Since time stamps are not timezone sensitive, the actual value returned may be off by a few hours, depending on daylight saving time and timezone.</para>
        /// </param>
        public static DateTime ReadAssemblyBuildDateTime(Assembly assembly, bool localtime)
        {
            try
            {
                string filePath = assembly.Location;
                if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                {
                    // At least 4 bytes so the buffer can hold the offset read first, and large
                    // enough for the whole header struct.
                    byte[] buffer = new byte[Math.Max(Marshal.SizeOf(typeof(ImageFileHeader)), 4)];

                    using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                    {
                        // Reads a 4-byte offset stored at position 0x3C, moves there, skips four
                        // bytes, and reads the header that follows into the buffer.
                        fileStream.Position = 0x3C;
                        fileStream.Read(buffer, 0, 4);
                        fileStream.Position = BitConverter.ToUInt32(buffer, 0);
                        fileStream.Read(buffer, 0, 4);
                        fileStream.Read(buffer, 0, buffer.Length);
                    }

                    // Pinning keeps the array from moving while Marshal copies it into the struct.
                    var pinnedBuffer = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                    try
                    {
                        var structure = (ImageFileHeader)Marshal.PtrToStructure(pinnedBuffer.AddrOfPinnedObject(), typeof(ImageFileHeader));
                        // TimeDateStamp counts seconds from 1970; multiplying by ten million turns
                        // them into TimeSpan ticks.
                        var linker = new DateTime(1970, 1, 1) + new TimeSpan(structure.TimeDateStamp*10000000L);
                        return localtime ? TimeZone.CurrentTimeZone.ToLocalTime(linker) : linker;
                    }
                    finally
                    {
                        pinnedBuffer.Free();
                    }
                }
            }
            catch (Exception)
            {
                // ignore
            }

            // Reached when the assembly has no file location or when reading fails, so
            // DateTime.MinValue means the link time is unknown.
            return DateTime.MinValue;
        }

        public static string CreateStackTraceString(StackTrace stackTrace, bool singleLine)
        {
            var builder = new StringBuilder();
            var stackFrames= stackTrace.GetFrames();

            // Frames can be missing, for example on an empty trace; an empty string is returned
            // then.
            if (stackFrames == null)
                return String.Empty;

            for (int stackFrameIndex = 0; stackFrameIndex < stackFrames.Length; stackFrameIndex++)
            {
                var stackFrame = stackFrames[stackFrameIndex];
                builder.Append(stackFrame.GetMethod().Name);
                // Each frame becomes "Method(file,line) - "; without debug symbols the file name
                // is empty and the line number is 0.
                builder.Append("(" + Path.GetFileName(stackFrame.GetFileName()) + "," + stackFrame.GetFileLineNumber() + ") - ");
                // No line break is added after the last frame, so multi-line output ends with the
                // trailing " - " of that frame.
                if (!singleLine && (stackFrameIndex != stackFrames.Length - 1))
                    builder.Append(Environment.NewLine);
            }

            return builder.ToString();
        }

        

        /// <summary>
        /// Set by SetupInstallRoot and read by ResolveAssembly; both stay null until setup runs.
        /// </summary>
        private static string _assemblyBinRoot;
        private static string _assemblyBinRootX64;
        /// <summary>
        /// Guard flags that make each setup method act only on its first call in the process.
        /// </summary>
        private static bool _setupInstallRoot;
        private static bool _setupEnvironmentPath;

        public static void SetupInstallRoot()
        {
            SetupInstallRoot(null);
        }

        public static void SetupInstallRoot(string installRoot)
        {
            // Later calls do nothing even when they pass a different root, so the first root
            // chosen stays for the life of the process.
            if (_setupInstallRoot)
                return;

            string root;
            if (String.IsNullOrEmpty(installRoot))
            {
                // Without an explicit root the USERROOT environment variable is used, and without
                // that a fixed fallback folder.
                root = Environment.GetEnvironmentVariable("USERROOT");
                if (root == null)
                {
                    //Product main installation is installed to
                    root = @"c:\work\main\Products";
                }
            }
            else
                root = installRoot;

            _assemblyBinRoot = Path.Combine(root, "bin");
            _assemblyBinRootX64 = Path.Combine(root, @"bin\x64");

            // The handler is attached only once because of the guard flag; it only helps for
            // assemblies that normal probing could not find.
            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;

            SetupEnvironmentPath(root);

            _setupInstallRoot = true;
        }

        public static void SetupEnvironmentPath(string installRoot)
        {
            // Separate flag, so the path is added once whether this runs directly or through
            // SetupInstallRoot.
            if (_setupEnvironmentPath)
                return;

            //You run the 64 bit version
            if (IntPtr.Size == 8)
            {
                // IntPtr.Size is 8 in a 64-bit process, so native libraries from the x64 folder
                // are made reachable there.
                var pathToAdd = Path.Combine(installRoot, @"bin\x64");
                var oldPath = Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Process);
                if (oldPath != null)
                {
                    var directories = oldPath.Split(';');
                    // Compares whole PATH entries, so the folder is appended only when it is not
                    // already listed with the same spelling.
                    if (!directories.Contains(pathToAdd))
                    {
                        Environment.SetEnvironmentVariable("PATH", oldPath + ";" + pathToAdd, EnvironmentVariableTarget.Process);
                    }
                }
            }
            else
            {
                var pathToAdd = Path.Combine(installRoot, "bin");
                var oldPath = Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Process);
                if (oldPath != null)
                {
                    var directories = oldPath.Split(';');
                    if (!directories.Contains(pathToAdd))
                        Environment.SetEnvironmentVariable("PATH", oldPath + ";" + pathToAdd, EnvironmentVariableTarget.Process);
                }
            }
            // The flag is set even when PATH was unset and nothing was added, so a later call will
            // not retry.
            _setupEnvironmentPath = true;
        }

        private static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            //Get the assembly name from the arguments
            string assemblyName;
            // The display name is cut at the first comma, so "Abc, Culture=neutral" becomes
            // "Abc.dll"; a name with no comma, or one starting with one, is used whole.
            int i = args.Name.IndexOf(",", StringComparison.Ordinal);
            if (i > 0)
                assemblyName = args.Name.Substring(0, i) + ".dll";
            else
                assemblyName = args.Name + ".dll";

            //Compose assembly filename in x64 bin
            string assemblyFilename;
            // In a 64-bit process the x64 folder is tried first, then the shared bin folder.
            if (IntPtr.Size == 8)
            {
                assemblyFilename = Path.Combine(_assemblyBinRootX64, assemblyName);
                if (File.Exists(assemblyFilename))
                    return Assembly.UnsafeLoadFrom(assemblyFilename);
            }
            
            //Compose assembly filename in x86 bin
            assemblyFilename = Path.Combine(_assemblyBinRoot, assemblyName);
            //If the file can be resolved, try to load it from that location
            if (File.Exists(assemblyFilename))
                return Assembly.UnsafeLoadFrom(assemblyFilename);

            // Returning null tells the runtime that this handler could not resolve the assembly.
            return null;
        }

        public static TimeSpan Min(TimeSpan span1, TimeSpan span2)
        {
            return span1 < span2 ? span1 : span2;
        }

        public static TimeSpan Max(TimeSpan span1, TimeSpan span2)
        {
            return span1 > span2 ? span1 : span2;
        }
    }
}
