using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS.dfs123
{
    /// <summary>
    /// Builder to build Dfs2File's
    /// </summary>
    [Guid("038A8537-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Dfs2Builder : Dfs123Builder, IDfs2Builder
    {
        private Dfs2File _dfs2File;

        /// <summary>
        /// Define the spatial axis fore the file. Remember that the spatial area 
        /// must match input given as customBlocks
        /// </summary>
        public override IDfsSpatialAxis SpatialAxis
        {
            // Set only in build stage 1; the dimension check rejects 1D and 3D axes.
            get { return _spatialAxis; }
            set
            {
                CheckBuildStage1();

                if (value.Dimension != 2)
                {
                    throw new ArgumentException("Not a 2D axis", "value");
                }

                _spatialAxis = value;
                _isSetSpatialAxis = true;
            }
        }

        /// <summary>
        /// Get a Dfs2 object after all meta data for the file has been set
        /// </summary>
        public Dfs2File GetFile()
        {
            // The returned Dfs2File reads its grid size from this axis once, in Initialize.
            _dfs2File = new Dfs2File(GetDfsFile(), _spatialAxis);
            return _dfs2File;
        }


        public static Dfs2Builder Create(string fileTitle, string appTitle, int appVersionNo)
        {
            return new Dfs2Builder
                       {
                           FileTitle = fileTitle,
                           ApplicationTitle = appTitle,
                           ApplicationVersion = appVersionNo
                       };
        }
    }
}
