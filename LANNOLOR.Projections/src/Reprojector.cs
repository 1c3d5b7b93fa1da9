namespace LANNOLOR.Projections
{
    /// <summary>
    /// Converts geographical coordinates from the datum of one map projection to that of another
    /// </summary>
    public class Reprojector
    {
        private readonly MapProjection _source;
        private readonly MapProjection _target;

        /// <summary>
        /// Type of conversion
        /// </summary>
        public enum ConversionType
        {
            /// <summary>
            /// Geographical coordinates on the source datum into geographical coordinates on the target datum
            /// </summary>
            Geo2Geo
        }

        /// <summary>
        /// Creates a reprojector between two projections
        /// </summary>
        /// <param name="sourceProjectionString">Source map projection string</param>
        /// <param name="targetProjectionString">Target map projection string</param>
        /// <param name="validateProjectionStrings">Whether to check for valid projection strings</param>
        public Reprojector(string sourceProjectionString, string targetProjectionString, bool validateProjectionStrings)
        {
            _source = new MapProjection(sourceProjectionString, validateProjectionStrings);
            _target = new MapProjection(targetProjectionString, validateProjectionStrings);
        }

        /// <summary>
        /// Gets or sets the type of conversion done by <see cref="Convert"/>
        /// </summary>
        public ConversionType TypeOfConversion { get; set; }

        /// <summary>
        /// Convert a source coordinate into its target coordinate
        /// </summary>
        /// <param name="x">[in, out] Source x-coordinate, becomes target x-coordinate upon return</param>
        /// <param name="y">[in, out] Source y-coordinate, becomes target y-coordinate upon return</param>
        public void Convert(ref double x, ref double y)
        {
            MzCartDLLWrapper.ConvertDatum(_source.ProjectionString, _target.ProjectionString, ref x, ref y);
        }

        /// <summary>
        /// Convert a target coordinate back into its source coordinate
        /// </summary>
        internal void ConvertInverse(ref double x, ref double y)
        {
            MzCartDLLWrapper.ConvertDatum(_target.ProjectionString, _source.ProjectionString, ref x, ref y);
        }
    }
}
