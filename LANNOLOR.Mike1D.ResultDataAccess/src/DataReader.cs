/*
 * Loads result data through a read bridge and tracks whether that bridge is connected, so Connect
 * and Finish each run once per session. Read connects, reads the header and then the data, and
 * finishes. ReadHeader and ReadData each connect only if the bridge is closed, and close it only
 * if they opened it. The exception is a header read with keepFileOpen, which leaves the closing to
 * the following ReadData.
 */
using System;

using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    class DataReader : IResultDataReader
    {
        private readonly IResultData _resultData;
        private IResultReadBridge _bridge;
        private bool _bridgeIsOpen;
        /// <summary>
        /// Set by the last ReadHeader call so that ReadData can close a bridge left open by a
        /// keep-open header read.
        /// </summary>
        private bool _headerKeepFileOpen;

        public DataReader(IResultData resultData, IResultReadBridge bridge)
        {
            _resultData = resultData;
            _bridge = bridge;
        }

        /// <summary>
        /// Opens the reader bridge with an activated connection
        /// </summary>
        /// <returns>True if the bridge was opened</returns>
        private bool OpenBridge(IDiagnostics diagnostics)
        {
            if (!_bridgeIsOpen)
            {
                _bridge.Connect(diagnostics);
                _bridgeIsOpen = true;
                // The return value tells the caller whether this call opened the bridge and
                // therefore owns closing it.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Close the reader
        /// </summary>
        public void Close()
        {
            if (_bridgeIsOpen)
                CloseBridge();
        }

        /// <summary>
        /// Closes the bridge and disconnects
        /// </summary>
        private void CloseBridge()
        {
            // The flag is cleared before Finish, so if Finish throws, Close will not call it
            // again.
            _bridgeIsOpen = false;
            _bridge.Finish();
        }

        /// <summary>
        /// Reads all, including header and data
        /// </summary>
        public void Read(IDiagnostics diagnostics)
        {
            // The bridge is already open here, so neither ReadHeader nor ReadData closes it; only
            // the CloseBridge call at the end does.
            OpenBridge(diagnostics);
            ReadHeader(diagnostics);
            ReadData(diagnostics);
            CloseBridge();
        }

        /// <summary>
        /// Reads header file
        /// </summary>
        public void ReadHeader(IDiagnostics diagnostics)
        {
            ReadHeader(false, diagnostics);
        }

        /// <summary>
        /// Reads header file
        /// </summary>
        public void ReadHeader(bool keepFileOpen, IDiagnostics diagnostics)
        {
            _headerKeepFileOpen = keepFileOpen;

            bool bridgeOpenedHere = OpenBridge(diagnostics);

            _bridge.ReadHeader(diagnostics);

            if (bridgeOpenedHere && !keepFileOpen) CloseBridge();
        }

        /// <summary>
        /// Reads data assuming the header was loaded
        /// </summary>
        public void ReadData(IDiagnostics diagnostics)
        {
            bool bridgeOpenedHere = OpenBridge(diagnostics);

            IFilter filter = _resultData.Parameters.Filter;
            _bridge.Filter = filter;
            var filterLoadsAllTimes = _resultData.FilterLoadsAllTimes();
            // The time axis is pre-sized to the bridge's step count only when the filter loads
            // every time step; otherwise it is sized to 0.
            _resultData.InitializeTimeData(filterLoadsAllTimes ? _bridge.NumberOfTimeSteps : 0);

            _bridge.ReadData(diagnostics);

            if (_resultData.Parameters.UnitSystem != UnitSystem.NoConversion)
            {
                var unitConverter = new ResultDataUnitConverter(_resultData);
                unitConverter.Convert();
            }

            // After ReadHeader(true) and then ReadData, OpenBridge returns false here, but the
            // keep-open flag is true, so the bridge is closed.
            if (bridgeOpenedHere || _headerKeepFileOpen) CloseBridge();
        }
    }
}
