using System;
using LANNOLOR.Mike1D.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// ResultData read bridge interface
    /// </summary>
    [ComVisible(true)]
    [Guid("499337BF-FF10-4a01-8172-EA50399EAF4F")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IResultReadBridge : IResultBridge
    {
        /// <summary>
        /// The file that is read from
        /// </summary>
        IConnection Connection { set; }

        /// <summary>
        /// Gets the number of time steps.
        /// </summary>
        /// <value>The number of time steps.</value>
        int NumberOfTimeSteps { get; }

        /// <summary>
        /// The filter to select elements based on location
        /// </summary>
        IFilter Filter { set; }

        /// <summary>
        /// Initializes bridge from active connection
        /// </summary>
        void Connect(IDiagnostics diagnostics);

        /// <summary>
        /// Read network data as defined in result data into network
        /// </summary>
        void Read(IDiagnostics diagnostics);

        /// <summary>
        /// Read Header.
        /// </summary>
        void ReadHeader(IDiagnostics diagnostics);

        /// <summary>
        /// Read data as defined in result data 
        /// /// </summary>
        void ReadData(IDiagnostics diagnostics);

        /// <summary>
        /// TimeStepRead event
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2243:AttributeStringLiteralsShouldParseCorrectly", Scope = "type", Target = "LANNOLOR.Mike1D.ResultDataAccess.IResultReadBridge", MessageId = "ITimeStepEvent")]
        [SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances")]
        event Action<int> TimeStepReadEvent;
    }
}
