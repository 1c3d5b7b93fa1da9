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
        /// files with the same extension start with another number.
        /// </summary>
        public bool IsSupported(IConnection connection)
        {
            using (var reader = new BinaryReader(File.OpenRead(connection.FilePath.FullFilePath)))
            {
                return reader.ReadInt32() == MagicNumber;
            }
        }

        #endregion
    }
}
