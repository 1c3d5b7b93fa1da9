/*
 * Builder for three-dimensional files: only a 3D spatial axis is accepted, and GetFile wraps the
 * file from GetDfsFile in a Dfs3File together with that axis.
 */
using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS.dfs123
{
    /// <summary>
    /// Builder to build Dfs3File's
    /// </summary>
    [Guid("038A8538-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Dfs3Builder : Dfs123Builder, IDfs3Builder
    {
        private Dfs3File _dfs3File;

        public override IDfsSpatialAxis SpatialAxis
        {
            get { return _spatialAxis; }
            set
            {
                // The setter first runs CheckBuildStage1, then rejects any axis whose Dimension is
                // not 3, then records that the axis has been set.
                CheckBuildStage1();

                if (value.Dimension != 3)
                {
                    throw new ArgumentException("Not a 3D axis", "value");
                }

                _spatialAxis = value;
                _isSetSpatialAxis = true;
            }
        }

        public Dfs3File GetFile()
        {
            // Each call makes a new Dfs3File from another GetDfsFile call and keeps the latest one
            // in _dfs3File.
            _dfs3File = new Dfs3File(GetDfsFile(), _spatialAxis);
            return _dfs3File;
        }


        public static Dfs3Builder Create(string fileTitle, string appTitle, int appVersionNo)
        {
            return new Dfs3Builder
                       {
                           FileTitle = fileTitle,
                           ApplicationTitle = appTitle,
                           ApplicationVersion = appVersionNo
                       };
        }

    }
}
