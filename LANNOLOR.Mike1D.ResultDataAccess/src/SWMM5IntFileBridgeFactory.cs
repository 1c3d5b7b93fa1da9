using System;
using System.IO;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Factory allowing to read SWMM5 int files and store as res1d or rr files. 
    /// </summary>
    public class SWMM5IntFileBridgeFactory : IResultBridgeFactoryTypeChecker, IResultBridgeFactory
    {
        private bool _asRR;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="asRR"></param>
        public SWMM5IntFileBridgeFactory(bool asRR)
        {
            _asRR = asRR;
        }

        /// <summary>
        /// Create a bridge for an IResultData object
        /// </summary>
        /// <param name="resultData"></param>
        /// <returns></returns>
        public IResultBridge Create(IResultData resultData)
        {
            return new SWMM5IntFileBridge(resultData, _asRR);
        }

        /// <summary>
        /// Test if it is an SWMM5 int.out file
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public bool IsSupported(IConnection connection)
        {
            // A connection without a path cannot be checked, and this throws rather than returning
            // false.
            if (!connection.FilePath.HasPath)
            {
                 throw new Exception("File Path not defined");
            }

            // A missing file throws FileNotFoundException instead of reporting the format as
            // unsupported.
            if (!Util.FileExists(connection.FilePath)) 
            {
                throw new FileNotFoundException("File could not be found \"" + connection.FilePath.Path + "\"", connection.FilePath.FullFilePath);
            }
            

            // open file and read first line

            string line;
            using (StreamReader reader = new StreamReader(connection.FilePath.FullFilePath))
            {
                line = ReadLine(reader, connection);
            }

            // test first line
            if (line == "SWMM5 Interface File")
            {
                return true;
            }
            
            return false;
        }

        private string ReadLine(StreamReader reader, IConnection connection)
        {
            // An empty file throws instead of giving null, so it is reported as an error rather
            // than as unsupported.
            if (reader.EndOfStream)
            {
                throw new EndOfStreamException(string.Format("Could not read file: {0}: Got EOF prematurely.", connection.FilePath.Path));
            }
            return reader.ReadLine();
        }
    }
}
