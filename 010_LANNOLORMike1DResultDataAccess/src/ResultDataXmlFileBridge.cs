using System;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Result bridge of .res1d.xml files: writes and reads the result data through
    /// <see cref="ResultDataXmlBridge"/>. Reading takes over the network, times and data of the
    /// file into the result data of the bridge.
    /// </summary>
    public class ResultDataXmlFileBridge : IResultReadBridge, IResultWriteBridge
    {
        private readonly ResultData _resultData;
        private IConnection _connection;
        private int _numberOfTimeSteps;

        /// <summary>Constructor</summary>
        public ResultDataXmlFileBridge(ResultData resultData)
        {
            _resultData = resultData;
            _connection = resultData.Connection;
        }

        /// <inheritdoc />
        public IConnection Connection { set { _connection = value; } }

        /// <inheritdoc />
        public IFilter Filter { set { } }

        /// <inheritdoc />
        public int NumberOfTimeSteps => _numberOfTimeSteps;

        /// <inheritdoc />
        public event Action<int> TimeStepReadEvent;

        /// <inheritdoc />
        public double SecondsBetweenFileFlush { get; set; }

        private ResultDataXmlBridge CreateXmlBridge()
        {
            return new ResultDataXmlBridge { FilePath = new FilePath(_connection.FilePath.FullFilePath) };
        }

        /// <inheritdoc />
        public void Connect(IDiagnostics diagnostics)
        {
        }

        /// <inheritdoc />
        public void Read(IDiagnostics diagnostics)
        {
            ReadHeader(diagnostics);
            ReadData(diagnostics);
        }

        /// <summary>
        /// Reads the whole file: the network with its data items, and the times.
        /// </summary>
        public void ReadHeader(IDiagnostics diagnostics)
        {
            var read = CreateXmlBridge().Read();
            _resultData.StartTime = read.StartTime;
            _resultData.EndTime = read.EndTime;
            _resultData.ResultType = read.ResultType;
            _resultData.Nodes = read.Nodes;
            _resultData.Reaches = read.Reaches;
            _resultData.Catchments = read.Catchments;
            _resultData.GlobalData = read.GlobalData;
            _resultData.TimesList = read.TimesList;
            _numberOfTimeSteps = read.NumberOfTimeSteps;
            _resultData.GenerateDerivedProperties();
            for (int t = 0; t < _numberOfTimeSteps; t++)
                TimeStepReadEvent?.Invoke(t);
        }

        /// <summary>
        /// The data came with the header, so nothing is left to read.
        /// </summary>
        public void ReadData(IDiagnostics diagnostics)
        {
        }

        /// <inheritdoc />
        public void Save()
        {
            CreateXmlBridge().Write(_resultData);
        }

        /// <inheritdoc />
        public void Prepare(IDiagnostics diagnostics)
        {
        }

        /// <inheritdoc />
        public void Flush(bool fullFlush)
        {
            Save();
        }

        /// <inheritdoc />
        public void Finish()
        {
        }
    }
}
