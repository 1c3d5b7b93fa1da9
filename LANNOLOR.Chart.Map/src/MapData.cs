namespace LANNOLOR.Chart.Map
{
    /// <summary>
    /// MapData
    /// </summary>
    public abstract class MapData
    {
        /// <summary>
        /// CGetMapData
        /// </summary>
        protected abstract unsafe CMzIMapData* CGetMapData();

        /// <summary>
        /// MapData constructor
        /// </summary>
        public MapData()
        {
        }

        /// <summary>
        /// ConvertType
        /// </summary>
        public enum ConvertType
        {
            /// <summary>
            /// These values are taken to match the native conversion enum numbering.
            /// </summary>
            E_FULL_DATUM_TRANSFORMATION = 0,
            E_AREA_REPROJECT_TRANSFORMATION = 1
        }
    }
}
