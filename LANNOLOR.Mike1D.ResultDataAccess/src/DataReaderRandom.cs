/*
 * Reads a result file's header and data through a random-access bridge and tracks whether the
 * bridge is connected, so that each read method closes only a connection it opened itself.
 * ReadData asks the bridge for the time of each stored time step and reads only the steps that the
 * result parameters' filter keeps, numbering the kept steps consecutively. The keepFileOpen flag
 * of ReadHeader lets a separate header read leave the bridge open for a later ReadData, which then
 * closes it.
 */
using System;

using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    internal class DataReaderRandom : IResultDataReader
    {
        private IResultRandomReadBridge _bridge;
        private bool _bridgeIsConnected;
        private ResultData _resultData;
        private bool _headerKeepFileOpen;

        public DataReaderRandom(ResultData resultData, IResultRandomReadBridge bridge)
        {
            _resultData = resultData;
            _bridge = bridge;
        }

        /// <summary>
        /// Returns true only when this call made the connection, so callers know whether closing is
        /// theirs to do; an already connected bridge returns false.
        /// </summary>
        private bool OpenBridge(IDiagnostics diagnostics)
        {
            if (!_bridgeIsConnected)
            {
                _bridge.Connect(diagnostics);
                _bridgeIsConnected = true;
                return true;
            }

            return false;
        }

        public void Close()
        {
            if (_bridgeIsConnected)
            {
                CloseBridge();
            }
        }

        private void CloseBridge()
        {
            // The flag is cleared before Finish, so Close after this does not finish the bridge a
            // second time.
            _bridgeIsConnected = false;
            _bridge.Finish();
        }

        /// <summary>Full read</summary>
        public void Read(IDiagnostics diagnostics)
        {
            // Because the bridge is opened here, the OpenBridge calls inside ReadHeader and
            // ReadData return false, and neither closes it; this method closes it itself.
            OpenBridge(diagnostics);
            ReadHeader(diagnostics);
            ReadData(diagnostics);
            CloseBridge();
        }

        public void ReadHeader(IDiagnostics diagnostics)
        {
            ReadHeader(false, diagnostics);
        }

        public void ReadHeader(bool keepFileOpen, IDiagnostics diagnostics)
        {
            // Kept in a field so that a later ReadData knows it must close the connection left
            // open here.
            _headerKeepFileOpen = keepFileOpen;
            bool closeBridge = OpenBridge(diagnostics);
            _bridge.ReadHeader(diagnostics);
            if ((closeBridge) && (!_headerKeepFileOpen))
            {
                CloseBridge();
            }
        }

        public void ReadData(IDiagnostics diagnostics)
        {
            _resultData.TriggerProgressEvent(ResultProgressType.Data, 0, null);
            bool closeBridge = OpenBridge(diagnostics);

            IFilter filter = _resultData.Parameters.Filter;
            _bridge.Filter = filter;

            // When the filter keeps every time step, time storage is sized to the bridge's step
            // count up front; otherwise it starts at zero.
            bool filterAllTimes = _resultData.FilterLoadsAllTimes();

            _resultData.InitializeTimeData(filterAllTimes ? _bridge.NumberOfTimeSteps : 0);

            Res1DStreamBridge streamBridge = _bridge as Res1DStreamBridge;
            streamBridge?.StartBufferedRead();
            // Counts only kept steps: with five stored steps and a filter keeping steps 1 and 3,
            // those are read into result indexes 0 and 1.
            int resultTimestepIndex = -1;
            for (int timestepIndex = 0; timestepIndex < _bridge.NumberOfTimeSteps; timestepIndex++)
            {
                DateTime timestep = _bridge.ReadTimeForTimeStep(timestepIndex);
                if (filterAllTimes || filter.Include(timestep, timestepIndex))
                {
                    resultTimestepIndex++;
                    _bridge.ReadTimeStep(timestepIndex, resultTimestepIndex);
                }
            }
            streamBridge?.StopBufferedRead(true);
            // Also closes a connection that ReadHeader(true, ...) opened and left open.
            if ((closeBridge) || _headerKeepFileOpen)
            {
                CloseBridge();
            }
            _resultData.TriggerProgressEvent(ResultProgressType.Data, 1, null);
        }
    }
}
