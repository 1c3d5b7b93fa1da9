/*
 * Reads and writes result data through bridge factories looked up by the connection's bridge name.
 * Read attaches a per-file diagnostics node under the caller's diagnostics, loads the data into a
 * new ResultData, and turns any error logged during loading into an exception. Write asks the
 * factory for a bridge and requires that bridge to support writing.
 */
using LANNOLOR.Mike1D.Generic;
using System;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    public class ResultDataFactory
    {
        public ResultData Read(IConnection connection, IDiagnostics diagnostics)
        {
            // Defaults to the user's unit system rather than SI base units.
            return Read(connection, false, diagnostics);
        }

        public ResultData Read(IConnection connection, bool useSIBaseUnits, IDiagnostics diagnostics)
        {
            ResultData resultData;

            // The child node is attached first, so messages from the bridge lookup and from Load
            // are nested under this file's entry.
            Diagnostics diagnosticsFile = new Diagnostics("Reading file: " + connection.FilePath.Path);
            diagnostics.AddChild(diagnosticsFile);

            if (!connection.FilePath.HasPath)
                throw new Exception("errMsgs_noFileToLoad");

            if (ResultBridgeFactories.GetFactory(connection.BridgeName) != null)
            {
                resultData = new ResultData
                {
                    Connection = connection
                };
                // Set before Load so loading already uses it; GetUnitProvider maps Engine to the
                // engine unit provider and User to the parameters' own unit provider.
                resultData.Parameters.UnitSystem = useSIBaseUnits ? UnitSystem.Engine : UnitSystem.User;
                resultData.Load(diagnosticsFile);
            }
            else
            {
                diagnosticsFile.RuntimeError(new DiagnosticItemID("BR_ERR_UnknownBridgeTypeInResultData", new DiagnosticsValue(connection.BridgeName)));
                throw new Exception("dummy");
            }

            // ErrorCountRecursive includes errors from nested diagnostics, so an error logged
            // anywhere during loading fails the read even though Load returned.
            if (diagnosticsFile.ErrorCountRecursive > 0)
            {
                diagnosticsFile.RuntimeError("BR_ERR_ErrorsInReading", connection.FilePath.Path);
                throw new Mike1DException("Errors found while reading: " + connection.FilePath.Path);
            }

            resultData.Connection = connection;
            
            return resultData;
        }

        public void Write(ResultData data)
        {
            var connection = data.Connection;
            if (!connection.FilePath.HasPath)
                throw new Exception("errMsgs_noFileToLoad");

            var factory = ResultBridgeFactories.GetFactory(connection.BridgeName);
            if (factory != null)
            {
                // A factory whose bridge does not implement IResultWriteBridge can read but not
                // write, and this throws.
                var bridge = factory.Create(data) as IResultWriteBridge;
                if (bridge == null)
                    throw new Exception($"Bridge '{connection.BridgeName}' does not support writing");

                bridge.Save();
            }
            else
            {
                throw new Exception("Unknown bridge type: " + connection.BridgeName);
            }
        }
    }
}
