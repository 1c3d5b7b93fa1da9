using LANNOLOR.Mike1D.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Result data bridge 
    /// </summary>
    [ComVisible(true)]
    [Guid("1CAA26F0-A9EC-4b4c-BB0D-5BCA32E7215F")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IResultWriteBridge : IResultBridge
    {
        /// <summary>
        /// Saves file
        /// </summary>
        void Save();

        /// <summary>
        /// Prepares file for realtime processing (For instance for flushing access based storage before doulbetime)
        /// </summary>
        void Prepare(IDiagnostics diagnostics);

        /// <summary>
        /// Flush active file
        /// </summary>
        /// <param name="fullFlush">if set to <c>true</c> file will be flushed complete (if suppported).</param>
        void Flush(bool fullFlush);

        /// <summary>
        /// Seconds between file flushes
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1714:FlagsEnumsShouldHavePluralNames", MessageId = "Seconds")]
        double SecondsBetweenFileFlush { get; set; }
    }
}
