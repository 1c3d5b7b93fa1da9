/*
 * Reprojects a dfs2 file with an equidistant grid onto another projection and grid, and writes the
 * result as a new dfs2 file. The constructor describes the source grid to a GridReprojector. One
 * of the SetTarget overloads supplies the target. Process then builds the target file and converts
 * every static item and every item time step in turn. Each conversion works on float arrays and
 * receives the source float delete value and OutsideValue. Set Interpolate and OutsideValue before
 * calling Process.
 */
using System;
using System.Text;
using LANNOLOR.Projections;

namespace LANNOLOR.Generic.MikeZero.DFS.dfs123
{
    public class Dfs2Reprojector
    {
        private readonly IDfs2File _dfs2Source;
        private readonly string _targetFilename;
        /// <summary>
        /// Holds both grid descriptions; Process reads the target grid from it after Initialize.
        /// </summary>
        private readonly GridReprojector _gridReprojector;

        /// <summary>
        /// Defaults to false. Process copies it to the GridReprojector at its start, so it can be
        /// changed at any time before Process.
        /// </summary>
        public bool Interpolate { get; set; }

        /// <summary>
        /// Performs the actually reprojection
        /// </summary>
        public Reprojector Reprojector => this._gridReprojector.Reprojector;

        /// <summary>
        /// Value used for data lying in outside target area. Set to delete value for source data be default
        /// </summary>
        public float OutsideValue { get; set; }

        public Dfs2Reprojector(IDfs2File dfs2Source, string targetFilename) : this(dfs2Source, true, true, targetFilename)
        {

        }

        public Dfs2Reprojector(IDfs2File dfs2Source, bool elementCenterValues, bool originInFirstElementCenter, string targetFilename)
        {

            Interpolate = false;
            _dfs2Source = dfs2Source;
            _targetFilename = targetFilename;
            // The default for OutsideValue is the source file's float delete value.
            OutsideValue = dfs2Source.FileInfo.DeleteValueFloat;

            // Only EqD2 is accepted, because the source grid below is described by an origin, a
            // spacing and counts.
            if (_dfs2Source.SpatialAxis.AxisType != SpaceAxisType.EqD2)
            {
                throw new NotSupportedException("Dfs2 file must have an equidistant 2D axis ");
            }

            IDfsAxisEqD2 eqAxis = (IDfsAxisEqD2) _dfs2Source.SpatialAxis;

            // The projection's WKT string, origin and orientation, together with the axis origin,
            // spacing and counts, make up the source grid description.
            IDfsProjection projection = _dfs2Source.FileInfo.Projection;
            GridReprojector.GridInfo sourceGridInfo = new GridReprojector.GridInfo
                                                          {
                                                              ProjectionString = projection.WKTString,
                                                              LonOrigin = projection.Longitude,
                                                              LatOrigin = projection.Latitude,
                                                              Orientation = projection.Orientation,
                                                              X0 = eqAxis.X0,
                                                              Y0 = eqAxis.Y0,
                                                              Dx = eqAxis.Dx,
                                                              Dy = eqAxis.Dy,
                                                              XCount = eqAxis.XCount,
                                                              YCount = eqAxis.YCount,
                                                              ElementCenterValues =
                                                                  elementCenterValues,
                                                              OriginInFirstElementCenter =
                                                                  originInFirstElementCenter
                                                          };
            _gridReprojector = new GridReprojector(sourceGridInfo);
            // Interpolate is still false at this point; Process applies its current value again.
            _gridReprojector.DoInterpolate = Interpolate;

        }

        /// <summary>
        /// The target is defined by projection and orientation only, and the grid size is left to
        /// GridReprojector.
        /// </summary>
        public void SetTarget(string targetProjectionString, double targetOrientationProj)
        {

            _gridReprojector.SetTarget(targetProjectionString, targetOrientationProj);

        }

        public void SetTarget(string targetProjectionString, double targetOrientationProj, int targetXCount, int targetYCount)
        {

            _gridReprojector.SetTarget(targetProjectionString, targetOrientationProj, targetXCount, targetYCount);

        }

        public void SetTarget(string projectionString, double lonOrigin, double latOrigin, double orientation, int xCount, double x0, double dx, int yCount, double y0, double dy)
        {

            // Same as the full overload, with elementCenterValues and originInFirstElementCenter
            // both true, the same defaults the two-argument constructor passes for the source.
            SetTarget(projectionString, lonOrigin, latOrigin, orientation, xCount, x0, dx, yCount, y0, dy, true, true);

        }

        public void SetTarget(string projectionString, double lonOrigin, double latOrigin, double orientation, int xCount, double x0, double dx, int yCount, double y0, double dy, bool elementCenterValues, bool originInFirstElementCenter)
        {

            GridReprojector.GridInfo targetGridInfo = new GridReprojector.GridInfo
                                                          {
                                                              ProjectionString = projectionString,
                                                              LonOrigin = lonOrigin,
                                                              LatOrigin = latOrigin,
                                                              Orientation = orientation,
                                                              XCount = xCount,
                                                              X0 = x0,
                                                              Dx = dx,
                                                              YCount = yCount,
                                                              Y0 = y0,
                                                              Dy = dy,
                                                              ElementCenterValues =
                                                                  elementCenterValues,
                                                              OriginInFirstElementCenter =
                                                                  originInFirstElementCenter
                                                          };
            _gridReprojector.SetTarget(targetGridInfo);

        }

        /// <summary>
        /// Order matters here. The reprojector is initialized before its target grid is read. The
        /// target file is created and its static items added before GetFile opens it for time
        /// steps, and the target is closed at the end.
        /// </summary>
        public void Process()
        {
            _gridReprojector.DoInterpolate = Interpolate;
            _gridReprojector.Initialize();
            GridReprojector.GridInfo targetGrid = _gridReprojector.TargetGridInfo;

            IDfsFileInfo sourceInfo = _dfs2Source.FileInfo;

            DfsFactory factory = new DfsFactory();
            // The target keeps the source title, data type, time axis, delete values, custom
            // blocks and dynamic item definitions; only the projection and the spatial axis
            // change.
            Dfs2Builder builder = Dfs2Builder.Create(sourceInfo.FileTitle, "Dfs2GridReprojector", 201600);

            builder.SetDataType(sourceInfo.DataType);
            builder.SetTemporalAxis(sourceInfo.TimeAxis);

            builder.DeleteValueByte = sourceInfo.DeleteValueByte;
            builder.DeleteValueDouble = sourceInfo.DeleteValueDouble;
            builder.DeleteValueFloat = sourceInfo.DeleteValueFloat;
            builder.DeleteValueInt = sourceInfo.DeleteValueInt;
            builder.DeleteValueUnsignedInt = sourceInfo.DeleteValueUnsignedInt;

            builder.SetGeographicalProjection(factory.CreateProjectionGeoOrigin(targetGrid.ProjectionString, targetGrid.LonOrigin, targetGrid.LatOrigin, targetGrid.Orientation));
            // The axis unit comes from the source, and the counts, origin and spacing come from
            // the target grid.
            builder.SetSpatialAxis(factory.CreateAxisEqD2(_dfs2Source.SpatialAxis.AxisUnit, targetGrid.XCount, targetGrid.X0, targetGrid.Dx, targetGrid.YCount, targetGrid.Y0, targetGrid.Dy));

            foreach (IDfsCustomBlock customBlock in sourceInfo.CustomBlocks)
            {
                builder.AddCustomBlock(customBlock);
            }

            foreach (IDfsSimpleDynamicItemInfo dynamicItem in _dfs2Source.ItemInfo)
            {                
                builder.AddDynamicItem(dynamicItem.Name, dynamicItem.Quantity, dynamicItem.DataType, dynamicItem.ValueType);
            }

            builder.CreateFile(_targetFilename);

            // One buffer of XCount*YCount floats (200 by 100 gives 20000), reused for every
            // converted static item and time step.
            float[] targetArray = new float[targetGrid.XCount * targetGrid.YCount];

            IDfsStaticItem staticItem;
            // Reads from the source's current cursor, with no Reset first. The data is taken with
            // as float[], which gives null for non-float items.
            while ((staticItem = _dfs2Source.ReadStaticItemNext()) != null)
            {
                _gridReprojector.Convert(staticItem.Data as float[], targetArray, sourceInfo.DeleteValueFloat, OutsideValue);
                builder.AddStaticItem(staticItem.Name, staticItem.Quantity, targetArray);
            }

            Dfs2File targetFile = builder.GetFile();

            IDfsItemData2D itemData;
            // Items are read in file order and each one is written, with its own time, to the next
            // slot of the target. Item order and count match because the dynamic items were copied
            // one for one.
            while ((itemData = _dfs2Source.ReadItemTimeStepNext()) != null)
            {
                _gridReprojector.Convert(itemData.Data as float[], targetArray, sourceInfo.DeleteValueFloat, OutsideValue);
                targetFile.WriteItemTimeStepNext(itemData.Time, targetArray);
            }

            // Only the target is closed; the source stays open for the caller.
            targetFile.Close();

        }

    }
}
