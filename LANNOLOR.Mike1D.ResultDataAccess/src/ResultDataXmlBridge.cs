using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Xml;

// ReSharper disable once CheckNamespace
namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// A xml serializer of <see cref="ResultData"/>. The xml file has a .Res1D.xml extension
    /// </summary>
    public class ResultDataXmlBridge : GenericXmlBridge<ResultData>
    {
        /// <summary>
        /// Shared with the surrogate so file paths are written relative to the bridge's FilePath.
        /// </summary>
        private readonly SerializerFilePathHandler _filePathHandler = new SerializerFilePathHandler(null);

        /// <summary>
        /// Constructor
        /// </summary>
        public ResultDataXmlBridge()
        {
            var surrogateProvider = new SerializerSurrogate();
            surrogateProvider.RegisterSurrogateHandler(_filePathHandler);
            surrogateProvider.RegisterSurrogateHandler(new SerializerCoordsHandler());
            surrogateProvider.RegisterSurrogateHandler(new SerializerDoubleArrayHandler());
            Surrogate = surrogateProvider;
        }

        /// <summary>
        /// The file path used when serializing <see cref="ResultData"/>
        /// </summary>
        public override FilePath FilePath
        {
            get
            {
                return _filePath;
            }
            set
            {
                _filePath = value;
                // The handler has to follow the bridge's path, or relative paths would be resolved
                // against a stale base.
                _filePathHandler.BasePath = value;
            }
        }
    }
}
