using System;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    /// <summary>
    /// Reads a sectioned CSV result file: the first recognised section header tells the kind of
    /// result, and the bridge for that kind does the reading (fire flow, fire flow Q-h, flushing,
    /// pressure driven demand or optimization results).
    /// </summary>
    public class MuCsvBridge : IResultReadBridge
    {
        private readonly IResultData _resultData;
        private IConnection _connection = new Connection();
        private IFilter _filter;
        private IResultReadBridge _bridge;

        public MuCsvBridge(IResultData resultData)
        {
            _resultData = resultData;
        }

        /// <summary>
        /// A different connection drops the bridge, so the next Connect looks at the new file.
        /// </summary>
        public IConnection Connection
        {
            set
            {
                if (_connection.Equals(value))
                    return;
                _connection = value;
                _bridge = null;
            }
        }

        public IFilter Filter
        {
            set
            {
                _filter = value;
                if (_bridge != null)
                    _bridge.Filter = value;
            }
        }

        /// <summary>
        /// Zero before Connect.
        /// </summary>
        public int NumberOfTimeSteps
        {
            get { return _bridge == null ? 0 : _bridge.NumberOfTimeSteps; }
        }

        public event Action<int> TimeStepReadEvent;

        /// <summary>
        /// Picks the bridge for the file's result kind and connects it. A file with no section
        /// of a kind read here throws.
        /// </summary>
        public void Connect(IDiagnostics diagnostics)
        {
            if (_bridge == null)
            {
                _bridge = CreateBridge(CsvResultFileReader.IdentifyResultCategory(_connection.FilePath.FullFilePath));
                _bridge.Connection = _connection;
                _bridge.Filter = _filter;
                _bridge.TimeStepReadEvent += step => TimeStepReadEvent?.Invoke(step);
            }
            _bridge.Connect(diagnostics);
        }

        public void Read(IDiagnostics diagnostics)
        {
            _bridge.Read(diagnostics);
        }

        public void ReadHeader(IDiagnostics diagnostics)
        {
            _bridge.ReadHeader(diagnostics);
        }

        public void ReadData(IDiagnostics diagnostics)
        {
            _bridge.ReadData(diagnostics);
        }

        public void Finish()
        {
            if (_bridge != null)
                _bridge.Finish();
        }

        private IResultReadBridge CreateBridge(ResultCategoryNo category)
        {
            switch (category)
            {
                case ResultCategoryNo.FireFlow:
                    return new MuEpanetFfaBridge(_resultData);
                case ResultCategoryNo.FireFlowQh:
                    return new MuEpanetFfQhBridge(_resultData);
                case ResultCategoryNo.FireFlowFlushing:
                    return new MuEpanetFlushingBridge(_resultData);
                case ResultCategoryNo.PDD:
                    return new MuEpanetPDDBridge(_resultData);
                case ResultCategoryNo.Optimization:
                    return new MuEpanetOptBridge();
                default:
                    throw new NotSupportedException("No result section of a known kind in " + _connection.FilePath.FullFilePath + " (" + category + ")");
            }
        }
    }
}
