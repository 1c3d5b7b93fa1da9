using System;
using System.Runtime.InteropServices;
using LANNOLOR.Generic.MikeZero.DFS.dfs123;
using LANNOLOR.Generic.MikeZero.DFS.dfsu;
using LANNOLOR.Generic.MikeZero.DFS.mesh;
using LANNOLOR.Projections;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>Factory class to access interfaces for the different dfs file- space- and timeaxixes.</summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("038A8501-7FE5-44db-9EA4-EFF25F9B1FFD")]
    public class DfsFactory
    {
        /// <summary>Create a generic file builder</summary>
        public DfsBuilder CreateGenericDfsBuilder(string fileTitle, string applicationTitle, int applicationVersionNo)
        {
            return DfsBuilder.Create(fileTitle, applicationTitle, applicationVersionNo);
        }


        /// <summary>Create a dfs1 file builder</summary>
        public Dfs1Builder CreateDfs1Builder(string fileTitle, string applicationTitle, int applicationVersionNo)
        {
            return Dfs1Builder.Create(fileTitle, applicationTitle, applicationVersionNo);
        }

        /// <summary>Create a dfs2 file builder</summary>
        public Dfs2Builder CreateDfs2Builder(string fileTitle, string applicationTitle, int applicationVersionNo)
        {
            return Dfs2Builder.Create(fileTitle, applicationTitle, applicationVersionNo);
        }

        /// <summary>Create a dfs3 file builder</summary>
        public Dfs3Builder CreateDfs3Builder(string fileTitle, string applicationTitle, int applicationVersionNo)
        {
            return Dfs3Builder.Create(fileTitle, applicationTitle, applicationVersionNo);
        }

        /// <summary>Create a dfsu file builder</summary>
        public DfsuBuilder CreateDfsuBuilder(DfsuFileType dfsuFileType)
        {
            return DfsuBuilder.Create(dfsuFileType);
        }

        /// <summary>Create a mesh file builder</summary>
        public MeshBuilder CreateMeshBuilder()
        {
            // Unlike the other builders, the mesh builder is constructed directly and takes no
            // title or version arguments.
            return new MeshBuilder();
        }

        /// <param name="wktProjectionString">
        ///     WKT projection, should be obtained from MIKE Core
        ///          (LANNOLOR.Projections.Projections.GetWktProjectionString())
        /// </param>
        /// <summary>creates a DfsProjection based on a WKT projection </summary>
        public IDfsProjection CreateProjection(string wktProjectionString)
        {
            // Null and empty strings are rejected here rather than passed on to
            // DfsProjection.Create.
            if (String.IsNullOrEmpty(wktProjectionString))
                throw new ArgumentException("Projection string can not be null or empty");

            return DfsProjection.Create(wktProjectionString);
        }

        /// <param name="wktProjectionString">
        ///     WKT projection, should be obtained from MIKE Core
        ///          (LANNOLOR.Projections.Projections.GetWktProjectionString())
        /// </param>
        /// <param name="lon0">Longitude of projection center / origin in degrees</param>
        /// <param name="lat0">Latitude of projection center / origin in degrees</param>
        /// <param name="orientation">Orientation of grid in degrees</param>
        /// <summary>creates a DfsProjection based on a WKT projection and a projection center in geographical coordinates (lon,lat)</summary>
        /// <remarks>It is important that the WKT projection matches the projection center given as geographical coordinates.
        /// Origin is in the southwestern grid corner.
        /// X increases eastwards.
        /// Y increases northwards.
        /// Increasing orientation represents clockwise rotation of grid northward.
        /// </remarks>
        public IDfsProjection CreateProjectionGeoOrigin(string wktProjectionString, double lon0, double lat0,
            double orientation)
        {
            if (String.IsNullOrEmpty(wktProjectionString))
                throw new ArgumentException("Projection string can not be null or empty");

            // The geographic origin and orientation are passed on unchanged. Nothing here checks
            // them against the WKT string, so the caller must keep them consistent.
            return DfsProjection.CreateWithGeoOrigin(wktProjectionString, lon0, lat0, orientation);
        }

        /// <param name="wktProjectionString">
        ///     WKT projection, should be obtained from MIKE Core
        ///          (LANNOLOR.Projections.Projections.GetWktProjectionString())
        /// </param>
        /// <param name="easting">Easting/x in WKT projection of projection center / origin</param>
        /// <param name="northing">Northing/y in WKT projection of projection center / origin</param>
        /// <param name="orientation">Orientation of grid in degrees</param>
        /// <summary>creates a DfsProjection based on a WKT projection and a projection center in WKT projection coordinates</summary>
        /// <remarks>It is important that the WKT projection matches the WKT projection center coordinates.
        /// Origin is in the southwestern grid corner.
        /// X increases eastwards.
        /// Y increases northwards.
        /// Increasing orientation represents clockwise rotation of grid northward.
        /// </remarks>
        public IDfsProjection CreateProjectionProjOrigin(string wktProjectionString, double easting, double northing,
            double orientation)
        {
            if (string.IsNullOrEmpty(wktProjectionString))
                throw new ArgumentException("Projection string can not be null or empty");

            // Easting and northing are turned into longitude and latitude, so the projection is
            // stored with a geographic origin, exactly as CreateProjectionGeoOrigin builds it.
            MapProjection mapProj = new MapProjection(wktProjectionString, true);
            mapProj.Proj2Geo(easting, northing, out var lon0, out var lat0);

            // The orientation is converted at the origin point itself, using the same easting and
            // northing, so that it matches the converted origin.
            double orientationGeo = mapProj.Proj2GeoRotation(easting, northing, orientation);

            return DfsProjection.CreateWithGeoOrigin(wktProjectionString, lon0, lat0, orientationGeo);
        }

        /// <summary>creates a undefined DfsProjection, the gridOrientation is 0.0</summary>
        /// <remarks>It is recommended to have a projection attached to datafiles.
        /// calcualtions involving positions done in different projections will yield wrong results,
        /// when all projections are undefined
        /// </remarks>
        public IDfsProjection CreateProjectionUndefined()
        {
            // An undefined projection uses an empty WKT string, and its origin and orientation are
            // all 0.0.
            return DfsProjection.CreateRaw(ProjectionType.Undefined, String.Empty, 0.0, 0.0, 0.0);
        }

        /// <summary>Creates a dfs custom block</summary>
        public IDfsCustomBlock CreateCustomBlock<T>(string name, T[] data)
        {
            // Generic constraints cannot limit T to these element types, so the check happens at
            // run time. Any other T, such as long or sbyte, throws.
            if (typeof (T) == typeof (float) ||
                typeof (T) == typeof (double) ||
                typeof (T) == typeof (byte) ||
                typeof (T) == typeof (int) ||
                typeof (T) == typeof (uint) ||
                typeof (T) == typeof (short) ||
                typeof (T) == typeof (ushort))
            {
                return DfsCustomBlock<T>.Create(name, data);
            }

            throw new ArgumentException("Type not supported, data must be one of: float[], double[], byte[], int[], uint[], short[] or ushort[]", nameof(data));
        }

        /// <summary>Creates a dfs custom block</summary>
        public IDfsCustomBlock CreateCustomBlock(string name, Array arrayData)
        {
            // Dispatch is on the exact runtime array type, so multi-dimensional arrays and other
            // element types reach the exception. A null arrayData fails at GetType before any
            // check.
            var type = arrayData.GetType();
            if (type == typeof(float[]))
                return DfsCustomBlock<object>.Create(name, arrayData as float[]);
            if (type == typeof(double[]))
                return DfsCustomBlock<object>.Create(name, arrayData as double[]);
            if (type == typeof(byte[]))
                return DfsCustomBlock<object>.Create(name, arrayData as byte[]);
            if (type == typeof(int[]))
                return DfsCustomBlock<object>.Create(name, arrayData as int[]);
            if (type == typeof(uint[]))
                return DfsCustomBlock<object>.Create(name, arrayData as uint[]);
            if (type == typeof(short[]))
                return DfsCustomBlock<object>.Create(name, arrayData as short[]);
            if (type == typeof(ushort[]))
                return DfsCustomBlock<object>.Create(name, arrayData as ushort[]);

            throw new ArgumentException(
                "Type not supported, data must be one of: float[], double[], byte[], int[], uint[], short[] or ushort[]",
                nameof(arrayData));
        }

        /// <summary>Creates a dfs DummyAxis</summary>
        public IDfsAxisEqD1 CreateAxisDummy(int numberOfValues)
        {
            return DfsAxisEqD1.CreateDummyAxis(numberOfValues);
        }

        /// <summary>Creates a dfs0AxisEq with one value</summary>
        public IDfsAxisEqD0 CreateAxisEqD0()
        {
            return DfsAxisEqD0.Create();
        }

        /// <summary> Creates a dfs spatial Axis, equidistant distributed in one dimension</summary>
        /// <remarks>The axis values in x direction are are equidistant distributed</remarks>
        public IDfsAxisEqD1 CreateAxisEqD1(eumUnit axisUnit, int xCount, double x0, double dx)
        {
            return DfsAxisEqD1.Create(axisUnit, xCount, x0, dx);
        }

        /// <summary> Creates a dfs spatial Axis, equidistant distributed in two dimensions</summary>
        /// <remarks>The axis values in x and y direction are equidistant distributed</remarks>
        public IDfsAxisEqD2 CreateAxisEqD2(eumUnit axisUnit, int xCount, double x0, double dx, int yCount, double y0, double dy)
        {
            return DfsAxisEqD2.Create(axisUnit, xCount, x0, dx, yCount, y0, dy);
        }

        /// <summary> Creates a dfs spatial Axis, equidistant distributed in three dimension</summary>
        /// <remarks>The axis values in x, y and z direction are are equidistant distributed</remarks>
        public IDfsAxisEqD3 CreateAxisEqD3(eumUnit axisUnit, int xCount, double x0, double dx, int yCount, double y0, double dy, int zCount, double z0, double dz)
        {
            return DfsAxisEqD3.Create(axisUnit, xCount, x0, dx, yCount, y0, dy, zCount, z0, dz);
        }

        /// <summary> Creates a dfs spatial Axis, equidistant distributed in four dimension</summary>
        /// <remarks>The axis values in x, y, z and f direction are are equidistant distributed. The F-value is NOT supported in dfs!</remarks>
        public IDfsAxisEqD4 CreateAxisEqD4(eumUnit axisUnit, int xCount, double x0, double dx, int yCount, double y0, double dy, int zCount, double z0, double dz, int fCount, double f0, double df)
        {
            // This always throws. No four-dimensional axis is ever created, so none of the
            // arguments are used.
            throw new NotSupportedException("Not supported by Dfs");
        }

        /// <summary> Creates a dfs spatial Axis, non-equidistant distributed in one dimension</summary>
        /// <remarks>The axis values can be set arbitrary in x direction and therefore must be given as array dimensioned as [nx].</remarks>
        public IDfsAxisNeqD1 CreateAxisNeqD1(eumUnit axisUnit, Coords[] coords)
        {
            return DfsAxisNeqD1.Create(axisUnit, coords);
        }

        /// <summary> Creates a dfs spatial Axis, non-equidistant distributed in two dimensions</summary>
        /// <remarks>The axis values can be set arbitrary in x and y direction and therefore must be given as arrays dimensioned as [nx], [ny].</remarks>
        public IDfsAxisNeqD2 CreateAxisNeqD2(eumUnit axisUnit, double[] xCoords, double[] yCoords)
        {
            return DfsAxisNeqD2.Create(axisUnit, xCoords, yCoords);
        }

        /// <summary> Creates a dfs spatial Axis, non-equidistant distributed in three dimensions</summary>
        /// <remarks>The axis values can be set arbitrary in x, y and z direction and therefore must be given as arrays dimensioned as [nx], [ny], [nz].</remarks>
        public IDfsAxisNeqD3 CreateAxisNeqD3(eumUnit axisUnit, double[] xCoords, double[] yCoords, double[] zCoords)
        {
            return DfsAxisNeqD3.Create(axisUnit, xCoords, yCoords, zCoords);
        }

        /// <summary> Creates a dfs spatial Axis, curvelinear distributed in two dimensions</summary>
        /// <remarks>
        /// The axis values can be set arbitrary in x and y direction and therefore must be given as arrays dimensioned as [xCount+1][yCount+1].
        /// Note that the number of elements in the passed array argument may be larger than (xCount+1)*(yCount+1),
        /// but only the first (xCount+1)*(yCount+1) values are used.
        /// Also note that this funtion <b> demands </b> that xCount and yCount are specifically passed,
        /// such that you physically only pass the number of valid points in the arrays (disregarding the +1 mentioned earlier).
        /// </remarks>
        public IDfsAxisCurveLinearD2 CreateAxisCurveLinearD2(eumUnit axisUnit, int xCount, int yCount, double[] xCoords,
            double[] yCoords)
        {
            // Each array's length must be at least (xCount+1)*(yCount+1), and only the first values
            // of longer arrays are used. For example, xCount 3 and yCount 2 need 4*3 = 12 values in each
            // array.
            int size = (xCount + 1) * (yCount + 1);
            if (xCoords.Length < size)
                throw new ArgumentException("size of array does not match x,y,z-count values", nameof(xCoords));
            if (yCoords.Length < size)
                throw new ArgumentException("size of array does not match x,y,z-count values", nameof(yCoords));

            return DfsAxisCurveLinearD2.Create(axisUnit, xCount, yCount, xCoords, yCoords);
        }

        /// <summary>
        /// Creates a dfs spatial Axis, curvelinear distributed in three dimensions
        /// </summary>
        /// <remarks>
        /// The axis values can be set arbitrary in x, y, z direction and therefore must be given as arrays 
        /// dimension as [xCount+1][yCount+1][zCount+1].
        /// Note that the number of elements in the passed array argument may be larger than (xCount+1)*(yCount+1)*(zCount+1),
        /// but only the first (xCount+1)*(yCount+1)*(zCount+1) values are used.
        /// Also note that this funtion <b> demands </b> that xCount and yCount are specifically passed,
        /// such that you physically only pass the number of valid points in the arrays (disregarding the +1 mentioned earlier).
        /// </remarks>
        public IDfsAxisCurveLinearD3 CreateAxisCurveLinearD3(eumUnit axisUnit, int xCount, int yCount, int zCount,
            double[] xCoords, double[] yCoords, double[] zCoords)
        {
            // The same minimum-length rule applies in three dimensions. For example, xCount 2,
            // yCount 2 and zCount 1 need 3*3*2 = 18 values in each of the three arrays.
            int size = (xCount + 1) * (yCount + 1) * (zCount + 1);
            if (xCoords.Length < size)
                throw new ArgumentException("size of array does not match x,y,z-count values", nameof(xCoords));
            if (yCoords.Length < size)
                throw new ArgumentException("size of array does not match x,y,z-count values", nameof(yCoords));
            if (zCoords.Length < size)
                throw new ArgumentException("size of array does not match x,y,z-count values", nameof(zCoords));

            return DfsAxisCurveLinearD3.Create(axisUnit, xCount, yCount, zCount, xCoords, yCoords, zCoords);
        }

        /// <summary> Creates a dfs temporal EumTimeAxis, equidistant distributed</summary>
        public IDfsEqCalendarAxis CreateTemporalEqCalendarAxis(eumUnit timeUnit, DateTime startDateTime,
            double startTimeOffset, double timeStep)
        {
            return new DfsEqCalendarAxis(timeUnit, startDateTime, startTimeOffset, timeStep, 0, 0);
        }

        /// <summary> Creates a dfs temporal EumTimeAxis, equidistant distributed</summary>
        public IDfsEqTimeAxis CreateTemporalEqTimeAxis(eumUnit timeUnit, double startTimeOffset, double timeStep)
        {
            return new DfsEqTimeAxis(timeUnit, startTimeOffset, timeStep, 0, 0);
        }

        /// <summary> Creates a dfs temporal Eum non-equidistant distributed</summary>
        public IDfsNonEqCalendarAxis CreateTemporalNonEqCalendarAxis(eumUnit timeUnit, DateTime startDateTime)
        {
            return new DfsNonEqCalendarAxis(timeUnit, startDateTime, 0, 0, 0, 0);
        }

        /// <summary> Creates a dfs temporal Eum non-equidistant distributed</summary>
        public IDfsNonEqTimeAxis CreateTemporalNonEqTimeAxis(eumUnit timeUnit)
        {
            return new DfsNonEqTimeAxis(timeUnit, 0, 0, 0, 0);
        }

        /// <summary>Creates a dfs static item</summary>
        /// <remarks>The data values array can have only one index, which means that the data values are defined as one dimensional array</remarks>
        public IDfsStaticItem CreateStaticItem(string name, eumQuantity quantity, Array data)
        {
            // An empty array is rejected, so every static item holds at least one value. Length
            // counts all elements, so a multi-dimensional array is measured by its total size.
            if (data.Length == 0)
            {
                throw new ArgumentException("data size is zero, it must have at least one element", nameof(data));
            }

            IDfsSpatialAxis spatialAxis;
            // A single value gets a zero-dimensional axis. More values get a dummy one-dimensional
            // axis of that length, so 5 values give a dummy axis of 5.
            if (data.Length == 1)
            {
                spatialAxis = DfsAxisEqD0.Create();
            }
            else
            {
                spatialAxis = DfsAxisEqD1.CreateDummyAxis(data.Length);
            }


            // ElementCount comes from the chosen axis rather than from the data array directly, so
            // item and axis agree on size.
            return new DfsStaticItem
            {
                Name = name,
                Quantity = quantity,
                Data = data,
                DataType = data.GetDfsType(),
                SpatialAxis = spatialAxis,
                ElementCount = spatialAxis.SizeOfData
            };
        }
    }
}
