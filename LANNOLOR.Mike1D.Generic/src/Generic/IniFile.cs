/*
 * Reads an INI-style file into memory once, at construction, and hands out section views for typed
 * lookups. Parsing trims each line and drops blank lines and lines starting with ';'. One regular
 * expression then splits the text into sections, and another splits each section into name/value
 * pairs. Sections and keys are matched ignoring case, and a missing section or key reads as an
 * empty string. Construction throws Mike1DException when the file check fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace LANNOLOR.Mike1D.Generic
{
    public class IniFile
    {
        private readonly IniFileContents _iniFileContents;

        public IniFile(string fileName)
        {
            _iniFileContents = IniFileParser.Parse(fileName);
            if (_iniFileContents == null) throw new Mike1DException("File doesn't exist: " + fileName);
        }

        public IniFileSection GetSection(string sectionName)
        {
            return new IniFileSection(_iniFileContents, sectionName);
        }

        /// <summary>
        /// Returns an empty string, not null, when the section or key is missing.
        /// </summary>
        internal string GetString(string categoryName, string keyName)
        {
            return _iniFileContents[categoryName, keyName];
        }

        private static class IniFileParser
        {
            #region Global

            private const string NameKey = "Name";
            private const string ValueKey = "Value";
            private const string SectionKey = "Section";
            private const string DataKey = "Data";

            /// <summary>
            /// A match starts at a line beginning with '[' and takes the following lines that do
            /// not start with '['. Text after ']' on the header line is ignored, and lines before
            /// the first header belong to no section and are dropped.
            /// </summary>
            private static readonly string SectionRegexString =
                $"^\\[(?<{SectionKey}>.*)\\].*\\n(?<{DataKey}>(^[^\\[].*\\n)*)";

            /// <summary>
            /// The name runs up to the first '=' on the line and the value is the rest of that
            /// line; a line without '=' yields no pair. For example, "Steps = 10" gives name
            /// "Steps" and value "10" after trimming.
            /// </summary>
            private static readonly string ValueRegexString =
                $"^(\\s)*(?<{NameKey}>[^\\=^\\n]*)[\\s^\\n]*\\=(^\\s)*(?<{ValueKey}>(.*|^\\n*))(\\n)?$";

            #endregion

            public static IniFileContents Parse(string iniFilePath)
            {
                if (Util.FileExists(ref iniFilePath))
                {
                    var fileContentsString = new StringBuilder();
                    using (var sr = new StreamReader(iniFilePath))
                    {
                        String line;

                        while ((line = sr.ReadLine()) != null)
                        {
                            // Trimming first lets indented comments and whitespace-only lines be
                            // skipped as well. A ';' later on a line is not treated as a comment,
                            // so "a=1 ;x" gives the value "1 ;x".
                            line = line.Trim();
                            if (line.Length == 0 || line[0] == ';') continue;
                            fileContentsString.AppendLine(line);
                        }
                    }

                    return new IniFileContents(GetSections(fileContentsString.ToString()));
                }

                return null;
            }

            private static Dictionary<string, Dictionary<string, string>> GetSections(string iniFileContents)
            {
                var sections = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

                var sectionsRegex = new Regex(SectionRegexString, RegexOptions.Compiled | RegexOptions.Multiline);
                // Add throws ArgumentException when a section name appears twice, ignoring case,
                // and the exception leaves the IniFile constructor.
                foreach (Match sectionsMatch in sectionsRegex.Matches(iniFileContents))
                    sections.Add(sectionsMatch.Groups[SectionKey].Value,
                        GetSectionNameValues(sectionsMatch.Groups[DataKey].Value));

                return sections;
            }

            private static Dictionary<string, string> GetSectionNameValues(string sectionData)
            {
                var sectionValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

                var nameValueRegex = new Regex(ValueRegexString, RegexOptions.Compiled | RegexOptions.Multiline);
                foreach (Match nameValueMatch in nameValueRegex.Matches(sectionData))
                {
                    var name = nameValueMatch.Groups[NameKey].Value.Trim();
                    var value = nameValueMatch.Groups[ValueKey].Value.Trim();
                    // A repeated key keeps the last value in the file.
                    if (sectionValues.ContainsKey(name))
                        sectionValues[name] = value;
                    else
                        sectionValues.Add(name, value);
                }

                return sectionValues;
            }
        }

        internal sealed class IniFileContents
        {
            private Dictionary<string, Dictionary<string, string>> _sections;

            internal IniFileContents(Dictionary<string, Dictionary<string, string>> sections)
            {
                _sections = sections;
            }

            public bool HasSection(string sectionName)
            {
                return _sections.ContainsKey(sectionName);
            }

            public string[] GetSectionNames()
            {
                var sectionNames = new string[_sections.Keys.Count];
                _sections.Keys.CopyTo(sectionNames, 0);
                return sectionNames;
            }

            public string[] GetSectionKeyNames(string sectionName)
            {
                if (HasSection(sectionName))
                {
                    var sectionKeys = new string[_sections[sectionName].Keys.Count];
                    _sections[sectionName].Keys.CopyTo(sectionKeys, 0);
                    return sectionKeys;
                }

                // Unlike the indexer, asking for the keys of a missing section throws.
                throw new KeyNotFoundException("Section not found.");
            }

            /// <summary>
            /// A missing section, a missing key and a key with an empty value all give
            /// string.Empty, never null. IniFileSection treats that as a signal to use its default.
            /// </summary>
            public string this[string sectionName, string key]
            {
                get
                {
                    if (HasSection(sectionName))
                    {
                        var section = _sections[sectionName];
                        return section.ContainsKey(key) ? section[key] : string.Empty;
                    }

                    return string.Empty;
                }
            }
        }
    }
}
