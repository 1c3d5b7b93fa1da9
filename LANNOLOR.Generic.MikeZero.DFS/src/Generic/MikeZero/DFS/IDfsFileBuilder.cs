using System;
using System.Runtime.InteropServices;
using LANNOLOR.Generic.MikeZero.DFS.dfs123;
namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    ///  The file builder provides methods for creating new dfs files.
    /// </summary>
    /// <remarks> The new file can be used to create static and dynamic items dynamically using
    /// the object model rather than hard coding it.
    ///
    /// Note that it is necessary to add all static items and populate their data before adding
    /// dynamic items and filling data.
    /// </remarks>
    /// <example>
    /// <code>
    ///  IDfsFileBuilder dfsFileBuilder = new DfsFileBuilder();
    ///     dfsFileBuilder.
    ///         SetFileTitle("Test dfs file"). SetApplicationTitle("Dfs Test Cs").
    ///         SetApplicationVersionNo(1002).
    ///         SetItemStatisticsType(StatType.RegularStat);
    ///
    ///     dfsFileBuilder.SetDataType(1);
    ///     dfsFileBuilder.SetGeographicalProjection(new DfsProjectionFactory().LongLatProjection());
    ///
    ///     dfsFileBuilder.SetTemporalAxis(
    ///                      new DfsTemporalNonEqCalendarAxis(eumUnit.eumUsec, 4000, new DateTime(2000,10,1),new DateTime(2000,10,10))
    ///                                 );
    ///
    ///     IDfsStaticItemBuilder staticItemBuilder = dfsFileBuilder.CreateStaticItemBuilder();
    ///     staticItemBuilder.SetEumType(eumQuantity.eumIHeight).SetName("Height").SetAxis(new DfsSpatialAxisNonEquidistantD0(3, eumUnit.eumUmeter, 0.0, 10.0, 100.0, 1000.0));
    ///     staticItemBuilder.SetDataType(DfsSimpleType.Float);
    ///  IDfsStaticItem staticItem = staticItemBuilder.GetStaticItem();
    /// 	staticItemBuilder.Reset();
    ///
    /// 	Array heights = new float[3] { 0.1f, 0.2f, 0.3f };
    /// 	staticItem.Data = heights;
    ///
    /// 	dfsFileBuilder.AddStaticItem(staticItem);
    ///
    /// 	const string chemicalName = "Chemical";
    /// 	IDfsDynamicItemBuilder dynamicItemBuilder = dfsFileBuilder.CreateDynamicItemBuilder();
    ///
    /// 	dynamicItemBuilder.SetValueType(DataValueType.Instantaneous).
    /// 		SetAxis(
    ///            new DfsSpatialAxisNonEquidistantD0(3, eumUnit.eumUmeter, 0.0, 10.0, 100.0, 1000.0)
    ///            ).SetName(chemicalName).
    /// 		SetDataType(DfsSimpleType.Float).
    /// 		SetEumType(eumQuantity.eumIHeight);
    /// 	dfsFileBuilder.AddDynamicItem(dynamicItemBuilder.GetDynamicItemInfo());
    ///
    /// 	dfsFileBuilder.CreateFile("test.dfs0");
    ///
    /// 	const double startingTime = 0.0;
    /// 	const double timestep = 3600.0;
    ///
    /// 	IDfsFile dfsFile = DfsFileFactory.DfsGenericOpenEdit("test.dfs0");
    ///
    /// 	var valueArray = new float[3];
    /// 	valueArray[0] = 0.1f;
    /// 	valueArray[1] = 0.2f;
    /// 	valueArray[2] = 0.3f;
    ///
    /// 	dfsFile.WriteItemTimeStepNext(startingTime, valueArray);
    ///
    /// 	valueArray[0] = 10;
    /// 	valueArray[1] = 20;
    /// 	valueArray[2] = 30;
    /// 	dfsFile.WriteItemTimeStepNext(startingTime+timestep, valueArray);
    ///
    /// 	valueArray[0] = 1;	valueArray[1] = 2;	valueArray[2] = 3;
    /// 	dfsFile.WriteItemTimeStepNext(startingTime + timestep*2, valueArray);
    ///
    /// 	dfsFile.Close();
    ///
    /// </code>
    /// </example>
    [Guid("038A9500-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsFileBuilder
    {
        #region Documented functions on the interface

        /// <summary>
        /// Sets the file title of the dfs file
        /// </summary>
        /// <param name="fileTitle">File title to use</param>
        void SetFileTitle(string fileTitle);
        /// <summary>
        /// Sets the application title of the file.
        /// </summary>
        /// <remarks> The combination of Application Title and Application version is
        /// used when converting the item data. If the application title is not
        /// set the results is undefined.
        /// Values between 1 and 255 is reserved for official applications from LANNOLOR.
        /// </remarks>
        /// <param name="appTitle">New application title to use.</param>
        void SetApplicationTitle(string appTitle);

        /// <summary>
        /// Sets the application version to use on this file.
        /// </summary>
        /// <param name="appVersion">Application Version.</param>
        void SetApplicationVersionNo(int appVersion);

        /// <summary>
        /// Sets the item statistics type to use in dynamic items
        /// </summary>
        /// <param name="statType">Value to use. See <see cref="StatType"/> </param>
        void SetItemStatisticsType(StatType statType);

        /// <summary>
        /// Sets the user defined data type.
        /// </summary>
        /// <param name="dataType">Value to use. Value between 1000000 and 1073741824 are reserved for LANNOLOR official
        /// applications.
        /// </param>
        void SetDataType(int dataType);

        /// <summary>
        /// Sets the value for which a data value is deleted or removed.
        /// </summary>
        /// <remarks>
        /// When the value is used the data element belonging to this deletevalue is deleted,
        /// however the file structure is kept alive, this is ideal for dfsu files where
        /// deleting elements would destroy the file.
        /// Common delete values for floats is -1E-38, And for doubles: -1E-300
        /// The deletevalue should not exist in any of the regular data, be aware of rounding
        /// issues, especially if you are changing between float and double files.
        /// </remarks>
        float DeleteValueFloat { get; set; }
        /// <summary>
        /// Sets the value for which a data value is deleted or removed.
        /// </summary>
        /// <remarks>
        /// When the value is used the data element belonging to this deletevalue is deleted,
        /// however the file structure is kept alive, this is ideal for dfsu files where
        /// deleting elements would destroy the file.
        /// Common delete values for floats is -1E-38, And for doubles: -1E-300
        /// The deletevalue should not exist in any of the regular data, be aware of rounding
        /// issues, especially if you are changing between float and double files.
        /// </remarks>
        double DeleteValueDouble { get;set; }
        /// <summary>
        /// Sets the value for which a data value is deleted or removed.
        /// </summary>
        /// <remarks>
        /// When the value is used the data element belonging to this deletevalue is deleted,
        /// however the file structure is kept alive, this is ideal for dfsu files where
        /// deleting elements would destroy the file.
        /// Common delete values for floats is -1E-38, And for doubles: -1E-300
        /// The deletevalue should not exist in any of the regular data, be aware of rounding
        /// issues, especially if you are changing between float and double files.
        /// </remarks>
        byte DeleteValueByte { get; set; }
        /// <summary>
        /// Sets the value for which a data value is deleted or removed.
        /// </summary>
        /// <remarks>
        /// When the value is used the data element belonging to this deletevalue is deleted,
        /// however the file structure is kept alive, this is ideal for dfsu files where
        /// deleting elements would destroy the file.
        /// Common delete values for floats is -1E-38, And for doubles: -1E-300
        /// The deletevalue should not exist in any of the regular data, be aware of rounding
        /// issues, especially if you are changing between float and double files.
        /// </remarks>
        int DeleteValueInt { get; set; }
        /// <summary>
        /// Sets the value for which a data value is deleted or removed.
        /// </summary>
        /// <remarks>
        /// When the value is used the data element belonging to this deletevalue is deleted,
        /// however the file structure is kept alive, this is ideal for dfsu files where
        /// deleting elements would destroy the file.
        /// Common delete values for floats is -1E-38, And for doubles: -1E-300
        /// The deletevalue should not exist in any of the regular data, be aware of rounding
        /// issues, especially if you are changing between float and double files.
        /// </remarks>
        uint DeleteValueUnsignedInt { get; set; }

        /// <summary>
        /// Sets the geographical projection to use in this file.
        /// </summary>
        /// <param name="projection">New spatial projection to use</param>
        void SetGeographicalProjection(IDfsProjection projection);

        /// <summary>
        /// Sets the temporal axis to use in this file
        /// </summary>
        /// <param name="temporalAxis">new time axis to use</param>
        void SetTemporalAxis(IDfsTemporalAxis temporalAxis);

        /// <summary>
        /// Sets the number of time steps in this dfs file.
        /// </summary>
        /// <param name="numberOfTimeSteps">New number of time steps integer value.</param>
        void SetNumberOfTimeSteps(int numberOfTimeSteps);

        /// <summary>
        /// Sets the time info of the dfs file. This method is useful when loading an old dfs file
        /// where the firsttimestep and timespan is not a field anymore, but the information is still needed
        /// </summary>
        /// <param name="firstTime">First time given in EUM units</param>
        /// <param name="timeSpan">Timespan given in EUM unit</param>
        void SetTimeInfo(double firstTime, double timeSpan);

        /// <summary>
        /// Creates a dynamic item builder
        /// </summary>
        /// <returns>New dynamic item builder</returns>
        DfsDynamicItemBuilder CreateDynamicItemBuilder();

        /// <summary>
        /// Adds a dynamic item info to the builder.
        /// All static items must be added before the call to this method.
        /// </summary>
        /// <param name="dynamicItem">Dynamic item info to add.</param>
        void AddDynamicItem(IDfsDynamicItemInfo dynamicItem);

        /// <summary>
        /// Adds a custom block to the dfs file.
        /// The custom block contains meta information about the bulk data that is being provided, as well as the
        /// actual bulk data. The minimum information required is the name of the block, the bulk data count.
        /// </summary>
        /// <param name="customBlock">Custom block to add to the file</param>
        void AddCustomBlock(IDfsCustomBlock customBlock);

        /// <summary>
        /// Adds a named custom block from an untyped array. The block's element type is taken from
        /// the array given, so the file stores whatever element type the array holds. The typed
        /// overloads that follow exist so callers, including COM clients, can pass a concrete array
        /// type without casting to Array. Each overload stores its array under the given name as
        /// one custom block, with the block's element count equal to the array length. Blocks are
        /// written in the order they are added, and that order is the order CustomBlocks returns
        /// when the file is read back. Add custom blocks before CreateFile is called, since the
        /// builder only writes what it holds at that point.
        /// </summary>
        void AddCustomBlock(string name, Array arrayData);
        /// <summary>
        /// Float overload. The block element type becomes float and Count equals data.Length, for
        /// example three values give a block of Count 3.
        /// </summary>
        void AddCustomBlock(string name, float[] data);
        /// <summary>
        /// Double overload. Each element keeps full double precision in the block.
        /// </summary>
        void AddCustomBlock(string name, double[] data);
        /// <summary>
        /// Byte overload. Each element is stored as a single byte.
        /// </summary>
        void AddCustomBlock(string name, byte[] data);
        /// <summary>
        /// Signed 32 bit integer overload.
        /// </summary>
        void AddCustomBlock(string name, int[] data);
        /// <summary>
        /// Unsigned 32 bit integer overload. Values above int.MaxValue are only representable here,
        /// not through the int overload.
        /// </summary>
        void AddCustomBlock(string name, uint[] data);
        /// <summary>
        /// Signed 16 bit integer overload. Values outside the short range cannot be stored with it.
        /// </summary>
        void AddCustomBlock(string name, short[] data);
        /// <summary>
        /// Unsigned 16 bit integer overload, covering 0 to 65535.
        /// </summary>
        void AddCustomBlock(string name, ushort[] data);
        
        /// <summary>
        /// Sets the encoding key for the file. Use null array if the keys are not to be used.
        /// </summary>
        /// <param name="xKey">The encoding key for the x coordinate.</param>
        /// <param name="yKey">The encoding key for the y coordinate.</param>
        /// <param name="zKey">The encoding key for the z coordinate.</param>
        void SetEncodingKey(int[] xKey, int[] yKey, int[] zKey);

        /// <summary>
        /// Validates that the current information is enough to build a proper dfs file.
        /// </summary>
        /// <returns>An array of validation messages. This array contains all error messages
        /// and is empty if the validation succeeds.</returns>
        string[] Validate();

        /// <summary>
        /// Creates the file with the information that the builder contains.
        /// </summary>
        /// <param name="fileName">Name of the file to create</param>
        void CreateFile(string fileName);

        #endregion

        #region Undocumented

        /// <summary>
        /// Adds a static item to the file.
        /// All static items must be added before any dynamic items are.
        /// </summary>
        /// <param name="staticItem">Static item info to add.</param>
        IDfsStaticItem AddStaticItem(IDfsStaticItem staticItem);

        /// <summary>
        /// Creates a static item builder
        /// </summary>
        /// <returns>New static time builder</returns>
        DfsStaticItemBuilder CreateStaticItemBuilder();

        /// <summary>
        /// Adds a staticitem to the builder
        /// </summary>
        /// <param name="name">The name of the new static item</param>
        /// <param name="arrayData">The data array. This method automatically handles float and double rank 1 arrays.
        /// If another array is given the array will be set for the item, but an exception if thrown when validating (see end
        /// of each method).
        /// </param>
        /// <returns>Returns a dfs item</returns>
        IDfsStaticItem AddStaticItem(string name, Array arrayData);
        /// <summary>
        /// Adds a staticitem to the builder
        /// </summary>
        /// <param name="name">The name of the new static item</param>
        /// <param name="quantity">Quantity of item.</param>
        /// <param name="arrayData">The data array. This method automatically handles float and double rank 1 arrays.
        /// If another array is given the array will be set for the item, but an exception if thrown when validating (see end
        /// of each method).
        /// </param>
        /// <returns>Returns a dfs item</returns>
        IDfsStaticItem AddStaticItem(string name, eumQuantity quantity, Array arrayData);

        /// <summary>
        /// Get file created from the file builder
        /// </summary>
        /// <returns>Dfs file</returns>
        DfsFile GetFile();
        #endregion
    }
}
