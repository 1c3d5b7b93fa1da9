/*
 * Builder for one-dimensional files: it accepts only a 1D spatial axis, and GetFile hands the file
 * from GetDfsFile, together with that axis, to a new Dfs1File.
 */
using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS.dfs123
{
    /// <summary>
    /// Builder to build Dfs1File's
    /// </summary>
    [Guid("038A8536-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Dfs1Builder : Dfs123Builder, IDfs1Builder
    {
        private Dfs1File _dfs1File;

        public override IDfsSpatialAxis SpatialAxis
        {
            get { return _spatialAxis; }
            set
            {
                // The setter runs CheckBuildStage1 first, then rejects any axis whose Dimension is
                // not 1, then records that the axis has been set.
                CheckBuildStage1();

                if (value.Dimension != 1)
                {
                    throw new ArgumentException("Not a 1D axis", "value");
                }

                _spatialAxis = value;
                _isSetSpatialAxis = true;
            }
        }

        /// <summary>
        /// Get the Dfs1File after specifying all meta information for the file
        /// </summary>
        /// <returns>Dfs1File</returns>
        public Dfs1File GetFile()
        {
            // The Dfs1File receives the builder's own axis object, through the constructor that
            // does no dimension or equality check.
            _dfs1File = new Dfs1File(GetDfsFile(), _spatialAxis);
            return _dfs1File;
        }

        public static Dfs1Builder Create(string fileTitle, string appTitle, int appVersionNo)
        {
            // Sets only the file title, application title and application version; the other
            // metadata is set on the returned builder.
            return new Dfs1Builder
                       {
                           FileTitle = fileTitle,
                           ApplicationTitle = appTitle,
                           ApplicationVersion = appVersionNo
                       };
        }
    }
}
