using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic.TimeSeries
{
    /// <summary>
    /// Interface for time series converters
    /// </summary>
    public interface ITsBridge
    {
        /// <summary>
        /// The path of the file holding the data (e.g. dfs0). If it is a database it is the PFS path.
        /// </summary>
        string FilePath { get; set; }

        /// <summary>
        /// Does the file exist
        /// </summary>
        bool FileExists { get; }

        /// <summary>
        /// The diagnostics
        /// </summary>
        IDiagnostics Diagnostics { get; set; }

        /// <summary>
        /// Load file - open it if not already opened
        /// </summary>
        /// <param name="diagnostics">Diagnostics</param>
        void Load(IDiagnostics diagnostics);

        /// <summary>
        /// Reload header
        /// </summary>
        /// <param name="diagnostics">Diagnostics</param>
        void LoadHeader(IDiagnostics diagnostics);

        /// <summary>
        /// Reload data
        /// </summary>
        void LoadData();

        /// <summary>
        /// Reload all data at a specific item
        /// </summary>
        /// <param name="itemIndex">Item index</param>
        void LoadDataForItem(int itemIndex);

        /// <summary>
        /// The list of time series on a format that can be opened through the backend
        /// </summary>
        IList<ITsDataConverter> Converters { get; }

        /// <summary>
        /// Call in order to close any open io items.
        /// Optional to use, but must be explicit called if used.
        /// </summary>
        /// <remarks>
        /// Use with the bridges Update method which will read all time series - if only one time series of all is needed simply load it using load list or via factory method directly of the concrete class.
        /// </remarks>
        void Dispose();
    }
}
