namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>Version information of the product</summary>
    public static class VersionTool
    {
        /// <summary>Major version</summary>
        public const int LANNOLORMajorVersion = 2022;

        /// <summary>Minor version</summary>
        public const int LANNOLORMinorVersion = 0;
    }
}
