/*
 * Opens and saves cross-section files through a connection whose bridge name selects the format,
 * and only "xns11", in any letter case, is handled. Opening reads the file into a new
 * CrossSectionData under a diagnostics node named after the file. The connection is then kept on
 * the data so that Save can write back to the same file.
 */
namespace LANNOLOR.Mike1D.CrossSectionModule
{
    using System;
    using LANNOLOR.Mike1D.Generic;

    public class CrossSectionDataFactory
    {
        /// <summary>
        /// The bridge name is the file extension without its leading dot, so "river.xns11" gives
        /// "xns11".
        /// </summary>
        public CrossSectionData Open(string filePath, IDiagnostics diagnostics)
        {
            FilePath fpFilePath = new FilePath(filePath);

            Connection connection = new Connection();
            connection.FilePath = fpFilePath;
            connection.BridgeName = fpFilePath.Extension.Substring(1);

            return Open(connection, diagnostics);
        }

        public CrossSectionData Open(IConnection connection, IDiagnostics parentDiagnostics)
        {
            if (!connection.FilePath.HasPath)
            {
                throw new Exception("errMsgs_noFileToLoad");
            }
                        
            CrossSectionData csData;

            var diagnostics = new Diagnostics(new DiagnosticItemID("XS_TXT_XSFile", connection.FilePath.FullFilePath));

            // Attaching the node lets the parent's recursive error counts include problems found
            // in this file.
            if (parentDiagnostics != null)
            {
                // Add diagnostics for Opening File
                parentDiagnostics.AddChild(diagnostics);
            }

            if (System.StringComparer.OrdinalIgnoreCase.Equals(connection.BridgeName, "xns11"))
            {
                csData = new CrossSectionData();
                var csBridge = new CrossSectionXnsBridge(csData) { FilePath = connection.FilePath };

                csBridge.Open(diagnostics);
            }
            else
            {
                throw new Exception("Bridge not known");
            }

            // ErrorCountRecursive includes nested nodes, so any read error rejects the whole file.
            if (diagnostics.ErrorCountRecursive > 0)
            {
                throw new Mike1DException("Errors found during cross section data read");
            }

            // This allows us to use the Connection during the Save operation
            csData.Connection = connection;
            return csData;
        }

        /// <summary>
        /// Relies on the Connection that Open stored on the data.
        /// </summary>
        public static void Save(CrossSectionData data)
        {
            IConnection connection = data.Connection;

            if (!connection.FilePath.HasPath)
            {
                throw new Exception("errMsgs_noFileToLoad");
            }

            if (System.StringComparer.OrdinalIgnoreCase.Equals(connection.BridgeName, "xns11"))
            {
                var crossSectionXnsBridge = new CrossSectionXnsBridge(data) { FilePath = connection.FilePath };
                crossSectionXnsBridge.Save();
            }
            else
            {
                throw new Exception("Unknown bridge type: " + connection.BridgeName);
            }
        }
    }
}
