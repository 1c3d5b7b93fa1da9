using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.Generic.MikeZero.DFS.dfs123
{
    /// <summary>
    /// Builder interface for dfs1 (line), dfs2 (area) and dfs3 (volume) files.
    /// </summary>
    [Guid("038A9535-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IDfs123Builder
    {
        /// <summary>
        /// Set spatial axis
        /// </summary>
        /// <param name="spatialAxis">Contains info about the grid</param>
        void SetSpatialAxis(IDfsSpatialAxis spatialAxis);

        /// <summary>
        /// Title describing dfs file
        /// </summary>
        string FileTitle { set; get; }

        /// <summary>
        /// Title of application creating the dfs file
        /// </summary>
        string ApplicationTitle { set; get; }

        /// <summary>
        /// Version number of application creating the dfs file
        /// </summary>
        int ApplicationVersion { set; get; }

        /// <summary>
        /// Set the file data type.
        /// See underlying enumeration for defined values: <see cref="DataType"/>
        /// </summary>
        /// <param name="dataType">The desired data type</param>
        void SetDataType(int dataType);

        /// <summary>
        /// The data type of the file.
        /// See underlying enumeration for defined values: <see cref="DataType"/>
        /// </summary>
        int DataType { set; get; }

        /// <summary>
        /// Value used for defining areas with no data
        /// </summary>
        float DeleteValueFloat { set; get; }

        /// <summary>
        /// Value used for defining areas with no data
        /// </summary>
        double DeleteValueDouble { set; get; }

        /// <summary>
        /// Value used for defining areas with no data
        /// </summary>
        byte DeleteValueByte { set; get; }

        /// <summary>
        /// Value used for defining areas with no data
        /// </summary>
        int DeleteValueInt { set; get; }

        /// <summary>
        /// Value used for defining areas with no data
        /// </summary>
        uint DeleteValueUnsignedInt { set; get; }

        /// <summary>
        /// Set geographic projection
        /// </summary>
        /// <param name="projection">Point geographical projection</param>
        void SetGeographicalProjection(IDfsProjection projection);

        /// <summary>
        /// Set temporal axis
        /// Temporal axis will be used to calculate the TimeInfo (First time code and Time span).
        /// </summary>
        /// <param name="temporalAxis">Contains the temporal axis: time, calendar, etc.</param>
        void SetTemporalAxis(IDfsTemporalAxis temporalAxis);


        /// <summary>
        /// Get/set geographic projection definition
        /// </summary>
        IDfsProjection Projection { get; set; }

        /// <summary>
        /// Contains the temporal axis: time, calendar, etc.
        /// To set the temporal axis call <see cref="SetTemporalAxis"/> method.
        /// </summary>
        IDfsTemporalAxis TemporalAxis { get; set; }

        /// <summary>
        /// Contains the grid spatial axis.
        /// </summary>
        IDfsSpatialAxis SpatialAxis { get; set; }

        /// <summary>
        /// Set encoding keys for node numbering of each of the three spatial dimensions.
        /// This is used when defining non-dense grids, e.g. when region of interest is a ring. <see cref="DfsUtil"/>
        /// </summary>
        void SetEncodingKeys(int[] xKey, int[] yKey, int[] zKey);
   
        /// <summary>
        /// Set number of time-steps in file.
        /// </summary>
        void SetNumberOfTimeSteps(int numberOfTimeSteps);
   
        /// <summary>
        /// Calculates TimeInfo i.e. first timecode and timespan depending on axis type
        /// </summary>
        /// <param name="firstTime">Data of the first time step in time-unit defined in <see cref="DfsFactory.SetTemporalAxis"/>.</param>
        /// <param name="timeSpan">The time span between two time-steps defined in the time-unit
        /// defined in <see cref="DfsFactory.SetTemporalAxis"/>.</param>
        void SetTimeInfo(double firstTime, double timeSpan);

        /// <summary>
        /// Define and add dynamic item to file.
        /// </summary>
        /// <param name="name">Item name.</param>
        /// <param name="quantity">Object specifing unit and type of this item.</param>
        /// <param name="dataType">Raw eleement type</param>
        /// <param name="valueType">Item value type</param>
        void AddDynamicItem(string name, eumQuantity quantity, DfsSimpleType dataType, DataValueType valueType);

        /// <summary>
        /// Add a custom block to file.
        /// </summary>
        /// <param name="customBlock">Custom block.</param>
        void AddCustomBlock(IDfsCustomBlock customBlock);
        
        /// <summary>
        /// Validates it the file setup is correct as specified.
        /// </summary>
        /// <returns>A list of error strings. Empty if file setup is valid.</returns>
        /// <remarks>To get full validation of the dfs file, <see cref="CreateFile(string)"/> should
        /// always be called even if this method returns an en empty array</remarks>
        string[] Validate();

        /// <summary>
        /// Create the dfs file with the specified file name.
        /// </summary>
        /// <param name="filename">Full name of the file</param>
        /// <exception cref="IOException">Exception thrown if file cannot be created or overwritten</exception>
        /// <exception cref="DfsFileException">Exception thrown if file setup is invalid.
        /// Call validate before calling this method to get a list of errors.</exception>
        void CreateFile(string filename);

        /// <summary>
        /// Create the dfs file in the specified stream.
        /// </summary>
        /// <param name="stream">Stream to write dfs file to.</param>
        /// <exception cref="DfsFileException">Exception thrown if file setup is invalid.
        /// Call validate before calling this method to get a list of errors.</exception>
        void CreateStream(System.IO.Stream stream);

        /// <summary>
        /// Add static item to dfs file.
        /// Accepted array types are Array of float, int or double values.
        /// Must have the same count (number of element) as the grid in the file.
        /// </summary>
        /// <param name="name">Name of static item in dfs file.</param>
        /// <param name="quantity">EUM object</param>
        /// <param name="arrayData">Data array (array of float, int or double).
        /// Number of element must be equal to number of point specified in the <see cref="ISpatialAxis"/> defined in this file.
        /// </param>
        /// <exception cref="ArgumentException">Exception is thrown if array is null, static item of name 'name' already exists, or an invalid array argument has been supplied.</exception>
        void AddStaticItem(string name, eumQuantity quantity, Array arrayData);
   
        /// <summary>
        /// Add static item to file. <c>NOTE</c> the specified spatial axis must contain the same no. of x,y,z points as
        /// specified in the data array!
        /// </summary>
        /// <param name="name">Name of static item in dfs file.</param>
        /// <param name="quantity">EUM object</param>
        /// <param name="axis">Spatial axis belonging to item.</param>
        /// <param name="arrayData">Data array.</param>
        /// <exception cref="ArgumentException">Exception is thrown if array is null, static item of name 'name' already exists, or an invalid array argument has been supplied.</exception>
        /// <exception cref="SpatialAxisNotFoundException">Exception is thrown if axis is null.</exception>
        void AddStaticItem(string name, eumQuantity quantity, IDfsSpatialAxis axis, Array arrayData);
    }
}
