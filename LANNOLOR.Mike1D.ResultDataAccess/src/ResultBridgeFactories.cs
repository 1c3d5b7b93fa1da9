using System;
using System.Collections.Generic;
using LANNOLOR.Mike1D.ResultDataAccess.Epanet;
using LANNOLOR.Mike1D.ResultDataAccess.Swmm;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Registry of the result bridge factories, by bridge name. The bridge name of a connection
    /// made by <c>Connection.Create</c> is the file extension without the dot, e.g. "res1d".
    /// Names are compared ignoring case.
    /// </summary>
    public static class ResultBridgeFactories
    {
        private static readonly Dictionary<string, IResultBridgeFactory> _factories =
            new Dictionary<string, IResultBridgeFactory>(StringComparer.OrdinalIgnoreCase);

        static ResultBridgeFactories()
        {
            Register("res1d", new Factory(Res1DCreate));
            Register("res11", new Factory(rd => new Res11Bridge(rd, false)));
            Register("crf", new Factory(rd => new CrfBridge((ResultData)rd)));
            Register("prf", new Factory(rd => new PrfBridge((ResultData)rd)));
            Register("dfs0", new Factory(rd => new Dfs0Bridge((ResultData)rd)));
            Register("dfs1", new Factory(rd => new Dfs1Bridge((ResultData)rd)));
            // EPANET and SWMM binary results share the extension .out; the first number of the
            // file tells them apart
            Register("out", new Factory(rd => new MuEPANET2BridgeFactory().IsSupported(rd.Connection)
                ? new MuEPANET2BridgeFactory().Create(rd) : new MuSWMM5BridgeFactory().Create(rd)));
            Register("csv", new MuCsvBridgeFactory());
            Register("rsx", new MuResxBridgeFactory());
            Register("msxr", new MuMsxrBridgeFactory());
            Register("whr", new MuWhrBridgeFactory());
            Register("whrx", new MuWhrxBridgeFactory());
            Register("txt", new TxtFileBridgeFactory());
        }

        /// <summary>
        /// The res1d bridge appends to an existing file when the result specification asks for it,
        /// starting at the start time of the result data.
        /// </summary>
        private static IResultBridge Res1DCreate(IResultData resultData)
        {
            var data = (ResultData)resultData;
            if (data.ResultSpecs != null && data.ResultSpecs.Mode == ResultSpecification.FileMode.Append)
                return new Res1DAppendBridge(data, data.StartTime);
            return new Res1DBridge(data);
        }

        private static void Register(string bridgeName, IResultBridgeFactory factory)
        {
            _factories[bridgeName] = factory;
        }

        /// <summary>
        /// Returns the factory registered under the bridge name, or null when there is none.
        /// </summary>
        public static IResultBridgeFactory GetFactory(string bridgeName)
        {
            if (bridgeName == null)
                return null;
            IResultBridgeFactory factory;
            return _factories.TryGetValue(bridgeName, out factory) ? factory : null;
        }

        private class Factory : IResultBridgeFactory
        {
            private readonly Func<IResultData, IResultBridge> _create;

            public Factory(Func<IResultData, IResultBridge> create)
            {
                _create = create;
            }

            public IResultBridge Create(IResultData resultData)
            {
                return _create(resultData);
            }
        }
    }
}
