/*
 * Keeps a shared set of opened result files so that each file path is read only once within the
 * buffer's lifetime. Every registered file has a ResPair holding its result data and a lazily
 * created searcher, and the pair is stored under both the file path and the result data object.
 * Lookups by path either return the cached searcher or read the file through the result data
 * factory with the lazy reader option, register it and cache a new searcher. DisposeResults
 * finishes all registered result data and clears the path map.
 */
using System;
using System.Collections.Generic;

using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>A scope in which results files are read only once.</summary>
    public class ResultDataBuffer
    {
        /// <summary>
        /// Path keys are compared ordinally, case-insensitively by default, so with ignoreCase set,
        /// paths differing only in letter case count as the same file.
        /// </summary>
        private readonly Dictionary<string, ResPair> _registeredResultDataFiles;

        public ResultDataBuffer() : this(true)
        {
        }

        public ResultDataBuffer(bool ignoreCase)
        {
            StringComparer stringComparer = ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;
            _registeredResultDataFiles = new Dictionary<string, ResPair>(stringComparer);
            _registeredResultData = new Dictionary<IResultData, ResPair>();
        }
        /// <summary>
        /// Holds the same ResPair objects as the path dictionary, keyed by the result data object
        /// instead.
        /// </summary>
        private Dictionary<IResultData, ResPair> _registeredResultData;

        /// <summary>
        /// Groups the objects belonging to one results file, shared by both dictionaries.
        /// </summary>
        class ResPair
        {
            public IResultDataSearch Searcher;
            public ResultData ResultData;
            public ResultDataTimeInterpolator Interpolator;
        }

        /// <summary>Return a list of all results file paths that have been registered.</summary>
        public List<string> RegisteredFilePaths()
        {
            List<string> paths = new List<string>();
            foreach (KeyValuePair<string, ResPair> pair in _registeredResultDataFiles)
            {
                paths.Add(pair.Key);
            }
            return paths;
        }
        /// <summary>Register a results file.</summary>
        public void Register(string fullFilePath, ResultData resultData)
        {
            RegisterInternal(fullFilePath, resultData);
        }
        /// <summary>
        /// Dictionary.Add throws ArgumentException when the path, or the result data object, is
        /// already registered; the path entry is added first.
        /// </summary>
        private ResPair RegisterInternal(string fullFilePath, ResultData resultData)
        {
            ResPair pair = new ResPair { ResultData = resultData };
            _registeredResultDataFiles.Add(fullFilePath, pair);
            _registeredResultData.Add(resultData, pair);
            return pair;
        }

        [System.Obsolete("Use method with Connection argument")]
        public IResultData FindOrCreateResultData(FilePath filePath, IDiagnostics diagnostics)
        {
            return FindOrCreateResultDataSearch(filePath, diagnostics).ResultData;
        }
        [System.Obsolete("Use method with Connection argument")]
        public IResultDataSearch FindOrCreateResultDataSearch(FilePath filePath, IDiagnostics diagnostics)
        {
            // The bridge name is the file extension without its dot, so "x.res1d" gives "res1d".
            string bridgeName = filePath.Extension.TrimStart('.');

            return FindOrCreateResultDataSearchInternal(filePath, bridgeName, diagnostics);
        }

        /// <summary>Find an already registered result file, or create it new.</summary>
        public IResultDataSearch FindOrCreateResultDataSearch(IConnection connection, IDiagnostics diagnostics)
        {
            string bridgeName = connection.BridgeName;

            return FindOrCreateResultDataSearchInternal(connection.FilePath, bridgeName, diagnostics);
        }

        /// <summary>Find an already registered result file, or create it new.</summary>
        [System.Obsolete("Use method with Connection argument")]
        public IResultData FindOrCreateResultData(FilePath filePath, string bridgeName, IDiagnostics diagnostics)
        {
            return FindOrCreateResultDataSearchInternal(filePath, bridgeName, diagnostics).ResultData;
        }
        [System.Obsolete("Use method with Connection argument")]
        public IResultDataSearch FindOrCreateResultDataSearch(FilePath filePath, string bridgeName, IDiagnostics diagnostics)
        {
            return FindOrCreateResultDataSearchInternal(filePath, bridgeName, diagnostics);
        }
        private IResultDataSearch FindOrCreateResultDataSearchInternal(IFilePath filePath, string bridgeName, IDiagnostics diagnostics)
        {
            string fullPath = filePath.FullFilePath;

            ResPair pair;
            // On a miss, the file is read here and registered under the same full path, so a later
            // call with that path gets the cached entry.
            if (!_registeredResultDataFiles.TryGetValue(fullPath, out pair))
            {
                Connection connection = new Connection
                {
                    FilePath = filePath,
                    BridgeName = bridgeName,
                };
                // Asks the factory for a lazy reader for files first opened through this buffer.
                connection.Options["Reader"] = "Lazy";
                ResultData resultData = (new ResultDataFactory()).Read(connection, true, diagnostics);
                pair = RegisterInternal(fullPath, resultData);
            }
            // The searcher is built once per file, also for files registered directly through
            // Register, and later calls return that same instance.
            if (pair.Searcher == null)
            {
                pair.Searcher = new ResultDataSearch(pair.ResultData);
            }
            return pair.Searcher;
        }

        /// <summary>Release all registered result data objects.</summary>
        public void DisposeResults()
        {
            foreach (KeyValuePair<string, ResPair> pair in _registeredResultDataFiles)
            {
                ResultData res = pair.Value.ResultData;
                if (res != null)
                {
                    res.Finish();
                }
            }
            // Only the path dictionary is cleared, so asking for the same path again reads the
            // file anew.
            _registeredResultDataFiles.Clear();
        }
    }
}
