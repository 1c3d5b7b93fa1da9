namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    #region Using Directives

    using System.IO;
    using LANNOLOR.Mike1D.Generic;

    #endregion

    /// <summary>
    /// Factory that binds the EPANET result bridge to the given result data.
    /// </summary>
    public class MuEPANET2BridgeFactory : IResultBridgeFactoryTypeChecker
    {
        /// <summary>
        /// First int of an EPANET binary result file.
        /// </summary>
        private const int MagicNumber = 516114521;

        #region Public Methods

        public IResultBridge Create(IResultData resultData)
        {
            return new MuEpanetBridge(resultData);
        }

        /// <summary>
        /// True when the file starts with the EPANET result magic number; other binary result
        /// files with the same extension start with another number. A missing file throws.
        /// </summary>
        public bool IsSupported(IConnection connection)
        {
            string path = connection.FilePath.FullFilePath;
            if (!File.Exists(path))
                throw new FileNotFoundException("File could not be found \"" + path + "\"", path);
            using (var reader = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                return reader.BaseStream.Length >= 4 && reader.ReadInt32() == MagicNumber;
            }
        }

        #endregion
    }
}
