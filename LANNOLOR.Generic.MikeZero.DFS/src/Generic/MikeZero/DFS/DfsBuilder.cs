using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using LANNOLOR.Generic.MikeZero.DFS.dfs123;
using LANNOLOR.Generic.MikeZero.DFS.dfsu;




namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Builder class for all supported Dfs file types
    /// </summary>
    /// <remarks>
    /// <para>A set of fluent methods are used for defining all public properties. Use the Create method to start defining
    /// the new file.</para>
    /// </remarks>
    [Guid("038A8500-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class DfsBuilder : IDfsFileBuilder
    {
        #region Constants

        /// <summary>
        /// Fallback marker for float items; SetDefaultValues copies it into every new builder
        /// unless the caller overrides DeleteValueFloat.
        /// </summary>
        internal static float DefaultDeleteValueFloat
        {
            get { return -1.0E-35f; }
        }

        /// <summary>
        /// Fallback marker for double items; applied by SetDefaultValues in the same way as the
        /// float marker.
        /// </summary>
        internal static double DefaultDeleteValueDouble
        {
            get { return -1.0E-255; }
        }

        internal static byte DefaultDeleteValueByte
        {
            get { return (byte)0; }
        }

        internal static int DefaultDeleteValueInt
        {
            get { return int.MaxValue; }
        }

        /// <summary>
        /// Equals int.MaxValue (2147483647), so the signed and unsigned integer markers share the
        /// same numeric value.
        /// </summary>
        internal static uint DefaultDeleteValueUnsignedInt
        {
            get { return (uint)(int.MaxValue); }
        }

        #endregion



        #region Private members

        private readonly DfsFileInfo _fileInfo;
        /// <summary>
        /// int.MinValue means "not set"; CreateHeader only passes the step count to the native
        /// header when this sentinel has been replaced.
        /// </summary>
        private int _numberOfTimeSteps = int.MinValue;
        private double _firstTime;
        /// <summary>
        /// double.MinValue means "not set"; CreateHeader checks it together with a zero _firstTime
        /// to decide whether to write start and span.
        /// </summary>
        private double _timeSpan = double.MinValue;
        private bool _isSetProjection;
        private bool _isSetDataType;
        private bool _isSetTemporalAxis;
        /// <summary>
        /// Together with _dfsFile this gives three states: neither set means stage 1, both set
        /// means stage 2, and flag set with a null file means GetFile has handed the file over.
        /// </summary>
        private bool _isFileCreated;
        private DfsFile _dfsFile;
        private readonly List<IDfsDynamicItemInfo> _dynamicItems = new List<IDfsDynamicItemInfo>();

        #endregion



        #region Initialization

        /// <summary>
        /// Private constructor that prevents the class from being instantiated until the fluent interface is used.
        /// </summary>
        private DfsBuilder()
        {
            this._fileInfo = new DfsFileInfo();
            this.SetDefaultValues();
        }

        /// <summary>
        /// Set values that must always have default values
        /// </summary>
        private void SetDefaultValues()
        {
            this._fileInfo.FileTitle = string.Empty;
            this._fileInfo.ApplicationTitle = string.Empty;
            this._fileInfo.DeleteValueByte = DfsBuilder.DefaultDeleteValueByte;
            this._fileInfo.DeleteValueInt = DfsBuilder.DefaultDeleteValueInt;
            this._fileInfo.DeleteValueUnsignedInt = DfsBuilder.DefaultDeleteValueUnsignedInt;
            this._fileInfo.DeleteValueFloat = DfsBuilder.DefaultDeleteValueFloat;
            this._fileInfo.DeleteValueDouble = DfsBuilder.DefaultDeleteValueDouble;
        }

        #endregion

        #region Guards

        /// <summary>
        /// Allows the call only before CreateFile or CreateStream has run; the message tells apart
        /// "file already created" and "file already returned by GetFile".
        /// </summary>
        internal void CheckBuildStage1()
        {
            if (this._isFileCreated)
            {
                if (this._dfsFile == null)
                {
                    throw new InvalidOperationException("File has been returned, action is not allowed");
                }

                throw new InvalidOperationException("CreateFile has been called, action is not allowed");
            }
        }

        /// <summary>
        /// Allows the call only while a created file is still held, that is after CreateFile or
        /// CreateStream and before GetFile.
        /// </summary>
        internal void CheckBuildStage2()
        {
            if (this._dfsFile == null)
            {
                if (this._isFileCreated)
                {
                    throw new InvalidOperationException("File has been returned, action is not allowed");
                }

                throw new InvalidOperationException("CreateFile has not yet been called, action is not allowed");
            }
        }

        #endregion


        #region Build stage 1

        /// <summary>
        /// Set the file title
        /// </summary>
        /// <param name="fileTitle">The file title</param>
        /// <remarks>
        /// <para>If not set this property will be set to string.Empty</para>
        /// </remarks>
        public void SetFileTitle(string fileTitle)
        {
            CheckBuildStage1();

            // Null and empty are both stored as string.Empty, so the header never gets a null
            // title.
            if (string.IsNullOrEmpty(fileTitle))
            {
                fileTitle = string.Empty;
            }

            this._fileInfo.FileTitle = fileTitle;
        }

        /// <summary>
        /// Set the application title
        /// </summary>
        /// <param name="appTitle">The application title</param>
        /// <remarks>
        /// <para>If not set this property will be set to string.Empty</para>
        /// </remarks>
        public void SetApplicationTitle(string appTitle)
        {
            CheckBuildStage1();

            if (string.IsNullOrEmpty(appTitle))
            {
                appTitle = string.Empty;
            }

            this._fileInfo.ApplicationTitle = appTitle;
        }

        /// <summary>
        /// Set the application version
        /// </summary>
        /// <param name="appVersion">Number indicating theLastCreatedVersion
        /// </param> 
        /// <remarks>
        /// <para>The parameter is purely information for the user</para>
        /// <para>If not set this property will be set to zero</para>
        /// </remarks>
        public void SetApplicationVersionNo(int appVersion)
        {
            CheckBuildStage1();

            this._fileInfo.ApplicationVersion = appVersion;
        }

        /// <summary>
        /// Set the item statistics type
        /// </summary>
        /// <param name="statType">Enum <see cref="LANNOLOR.Generic.MikeZero.DFS.StatType" /> item statistics type
        /// </param>
        /// <remarks>
        /// <para>If not set this property will be set to StatType.RegularStat</para>
        /// </remarks>
        public void SetItemStatisticsType(StatType statType)
        {
            CheckBuildStage1();

            switch (statType)
            {
                case StatType.Undefined:
                    throw new ArgumentException("Stat type can not be undefined", "statType");
                // LargevalStat is not stored; it is downgraded to RegularStat and then handled by
                // the shared assignment below.
                case StatType.LargevalStat:
                    statType = StatType.RegularStat;
                    goto case StatType.NoStat;
                case StatType.NoStat:
                case StatType.RegularStat:
                    this._fileInfo.StatsType = statType;

                    break;
                default:
                    throw new ArgumentOutOfRangeException("statType");
            }
        }

        /// <summary>
        /// Set the data type
        /// </summary>
        /// <param name="dataType">The data type</param>
        public void SetDataType(int dataType)
        {
            CheckBuildStage1();

            this._fileInfo.DataType = dataType;
            this._isSetDataType = true;
        }


        /// <summary>
        /// Value used for marking a 'missing value' when the DFS file has Single as its data type
        /// </summary>
        /// <value>Default value is -1e-35</value>
        /// <remarks>
        /// <para>Only the magnitude of the number is used to determine deleted values</para>
        /// </remarks>
        public float DeleteValueFloat
        {
            get
            {
                CheckBuildStage1();
                return this._fileInfo.DeleteValueFloat;
            }
            set
            {
                CheckBuildStage1();
                this._fileInfo.DeleteValueFloat = value;
            }

        }

        /// <summary>
        /// Value used for marking a 'missing value' when the DFS file has Double as its data type
        /// </summary>
        /// <value>Default is -1e-255</value>
        /// <remarks>
        /// <para>Only the magnitude of the number is used to determine deleted values</para>
        /// </remarks>
        public double DeleteValueDouble
        {
            get
            {
                CheckBuildStage1();
                return this._fileInfo.DeleteValueDouble;
            }

            set
            {
                CheckBuildStage1();
                this._fileInfo.DeleteValueDouble = value;
            }
        }

        /// <summary>
        /// Value used for marking a 'missing value' when the DFS file has Byte as its data type
        /// </summary>
        /// <value>Default is 0</value>
        public byte DeleteValueByte
        {
            get
            {
                CheckBuildStage1();
                return this._fileInfo.DeleteValueByte;
            }

            set
            {
                CheckBuildStage1();
                this._fileInfo.DeleteValueByte = value;
            }
        }

        /// <summary>
        /// Value used for marking a 'missing value' when the DFS file has Int as its data type
        /// </summary>
        /// <value>int.MaxValue</value>
        public int DeleteValueInt
        {
            get
            {
                CheckBuildStage1();
                return this._fileInfo.DeleteValueInt;
            }
            set
            {
                CheckBuildStage1();
                this._fileInfo.DeleteValueInt = value;
            }
        }

        /// <summary>
        /// Value used for marking a 'missing value' when the DFS file has UInt as its data type
        /// </summary>
        /// <value>Default is uint.MaxValue / 2</value>
        public uint DeleteValueUnsignedInt
        {
            get
            {
                CheckBuildStage1();
                return this._fileInfo.DeleteValueUnsignedInt;
            }

            set
            {
                CheckBuildStage1();
                this._fileInfo.DeleteValueUnsignedInt = value;
            }
        }

        /// <summary>
        /// Set the geographical projection
        /// </summary>
        /// <param name="projection">The geographical projection</param>
        public void SetGeographicalProjection(IDfsProjection projection)
        {
            CheckBuildStage1();

            this._fileInfo.Projection = projection;
            this._isSetProjection = true;
        }

        /// <summary>
        /// Set the temporal axis for the dynamic items in the file
        /// </summary>
        /// <param name="temporalAxis">The temporal axis</param>
        public void SetTemporalAxis(IDfsTemporalAxis temporalAxis)
        {
            CheckBuildStage1();

            this._fileInfo.TimeAxis = temporalAxis;
            this._isSetTemporalAxis = true;
        }

        /// <summary>
        /// Set the number of time steps.
        /// </summary>
        /// <param name="numberOfTimeSteps">The number of time steps</param>
        /// <remarks>
        /// <para>Only optional when file is empty, other file types not supported</para>
        /// </remarks>
        public void SetNumberOfTimeSteps(int numberOfTimeSteps)
        {
            CheckBuildStage1();

            this._numberOfTimeSteps = numberOfTimeSteps;
        }

        /// <summary>
        /// Set the time of the first time step and the time span in between the timesteps
        /// </summary>
        /// <param name="firstTime">Time of the first timestep</param>
        /// <param name="timeSpan">Time in between to timesteps</param>
        /// <remarks>
        /// <para>Only supported for files with an equidistant temporal axis</para>
        /// </remarks>
        public void SetTimeInfo(double firstTime, double timeSpan)
        {
            CheckBuildStage1();

            this._firstTime = firstTime;
            this._timeSpan = timeSpan;
        }

        /// <summary>
        /// Create a dynamic item builder
        /// </summary>
        /// <returns>DfsDynamicItemBuilder</returns>
        public DfsDynamicItemBuilder CreateDynamicItemBuilder()
        {
            CheckBuildStage1();
            return new DfsDynamicItemBuilder();
        }


        /// <summary>
        /// Add a reference to a dynamic item
        /// </summary>
        /// <param name="dynamicItem">The dynamic item</param>
        /// <remarks>
        /// <para>The references of the dynamic items are used for creating the dynamic items in the <see cref="CreateFile(string)" /> method</para>
        /// </remarks>
        public void AddDynamicItem(IDfsDynamicItemInfo dynamicItem)
        {
            // No stage guard and no null check here, so an item added after creation is ignored; a
            // null item only fails later, inside Validate.
            this._dynamicItems.Add(dynamicItem);
        }


        #region Options for adding custom blocks
        /// <summary>
        /// Add a custom block
        /// </summary>
        /// <param name="customBlock">The custom block</param>
        /// <remarks>
        /// <para>Add a custom block to the file that is being created</para>
        /// </remarks>
        public void AddCustomBlock(IDfsCustomBlock customBlock)
        {
            // No stage guard and no name check here; an invalid block is only reported by Validate
            // when the file is created.
            this._fileInfo.CustomBlocks.Add(customBlock);
        }

        /// <summary>
        /// Add a custom block with data input as a <see cref="System.Array" />. Object of type Array with an underlying type of float, double, bye, int, unint, short, ushort
        /// </summary>
        /// <param name="name">The name of the new custom block</param>
        /// <param name="arrayData">Array containing the custom block data with a underlying type of float, double, byte, int, uint, short, ushort</param>
        /// <remarks>
        ///     <para>The array is casted to correct type and added to the existing method with data as array</para> 
        /// </remarks>
        public void AddCustomBlock(string name, Array arrayData)
        {
            // The name is checked before the stage guard, so an empty name raises
            // ArgumentException even after the file has been created.
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Name of custom block can not be null or empty", "name");
            }
            CheckBuildStage1();

            // The match is on the exact runtime array type, so each branch forwards to its typed
            // overload; any other element type falls through to the throw at the end. A null
            // arrayData fails here with NullReferenceException.
            if (arrayData.GetType() == typeof (float[]))
            {
                float[] floatArray = arrayData as float[];
                if (floatArray != null)
                {
                    AddCustomBlock(name, floatArray);
                    return;
                }
            }
            else if (arrayData.GetType() == typeof (double[]))
            {
                double[] doubleArray = arrayData as double[];
                if (doubleArray != null)
                {
                    AddCustomBlock(name, doubleArray);
                    return;
                }
            }
            else if (arrayData.GetType() == typeof (byte[]))
            {
                byte[] byteArray = arrayData as byte[];
                if (byteArray != null)
                {
                    AddCustomBlock(name, byteArray);
                    return;
                }
            }
            else if (arrayData.GetType() == typeof (int[]))
            {
                int[] intArray = arrayData as int[];
                if (intArray != null)
                {
                    AddCustomBlock(name, intArray);
                    return;
                }
            }
            else if (arrayData.GetType() == typeof (uint[]))
            {
                uint[] uintArray = arrayData as uint[];
                if (uintArray != null)
                {
                    AddCustomBlock(name, uintArray);
                    return;
                }
            }
            else if (arrayData.GetType() == typeof (short[]))
            {
                short[] shortArray = arrayData as short[];
                if (shortArray != null)
                {
                    AddCustomBlock(name, shortArray);
                    return;
                }
            }
            else if (arrayData.GetType() == typeof (ushort[]))
            {
                ushort[] ushortArray = arrayData as ushort[];
                if (ushortArray != null)
                {
                    AddCustomBlock(name, ushortArray);
                    return;
                }
            }

            throw new ArgumentException("Array type is not supported", "arrayData");
        }

        /// <summary>
        /// Add a custom block with data input as a <see cref="float" />-array.
        /// </summary>
        /// <param name="name">The name of the new custom block</param>
        /// <param name="data">Array containing the custom block data</param>
        public void AddCustomBlock(string name, float[] data)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Name of custom block can not be null or empty", "name");
            }
            CheckBuildStage1();
            // The array is stored by reference, so changing it before CreateFile changes the block
            // that is written.
            this._fileInfo.CustomBlocks.Add(DfsCustomBlock<object>.Create(name, data));
        }


        /// <summary>
        /// Add a custom block with data input as a <see cref="double" />-array.
        /// </summary>
        /// <param name="name">The name of the new custom block</param>
        /// <param name="data">Array containing the custom block data</param>
        public void AddCustomBlock(string name, double[] data)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Name of custom block can not be null or empty", "name");
            }
            CheckBuildStage1();
            this._fileInfo.CustomBlocks.Add(DfsCustomBlock<object>.Create(name, data));
            
        }

        /// <summary>
        /// Add a custom block with data input as a <see cref="byte" />-array.
        /// </summary>
        /// <param name="name">The name of the new custom block</param>
        /// <param name="data">Array containing the custom block data</param>
        public void AddCustomBlock(string name, byte[] data)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Name of custom block can not be null or empty", "name");
            }
            CheckBuildStage1();
            this._fileInfo.CustomBlocks.Add(DfsCustomBlock<object>.Create(name, data));

        }

        /// <summary>
        /// Add a custom block with data input as a <see cref="int" />-array.
        /// </summary>
        /// <param name="name">The name of the new custom block</param>
        /// <param name="data">Array containing the custom block data</param>
        public void AddCustomBlock(string name, params int[] data)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Name of custom block can not be null or empty", "name");
            }
            CheckBuildStage1();
            this._fileInfo.CustomBlocks.Add(DfsCustomBlock<object>.Create(name, data));

        }

        /// <summary>
        /// Add a custom block with data input as a <see cref="uint" />-array.
        /// </summary>
        /// <param name="name">The name of the new custom block</param>
        /// <param name="data">Array containing the custom block data</param>
        public void AddCustomBlock(string name, uint[] data)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Name of custom block can not be null or empty", "name");
            }
            CheckBuildStage1();
            this._fileInfo.CustomBlocks.Add(DfsCustomBlock<object>.Create(name, data));

        }

        /// <summary>
        /// Add a custom block with data input as a <see cref="short" />-array.
        /// </summary>
        /// <param name="name">The name of the new custom block</param>
        /// <param name="data">Array containing the custom block data</param>
        public void AddCustomBlock(string name, short[] data)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Name of custom block can not be null or empty", "name");
            }
            CheckBuildStage1();
            this._fileInfo.CustomBlocks.Add(DfsCustomBlock<object>.Create(name, data));

        }

        /// <summary>
        /// Add a custom block with data input as a <see cref="ushort" />-array.
        /// </summary>
        /// <param name="name">The name of the new custom block</param>
        /// <param name="data">Array containing the custom block data</param>
        public void AddCustomBlock(string name, ushort[] data)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Name of custom block can not be null or empty", "name");
            }
            CheckBuildStage1();
            this._fileInfo.CustomBlocks.Add(DfsCustomBlock<object>.Create(name, data));
        }
        #endregion

        /// <summary>
        /// Set the encoding key for the dimensions used to decide the bucketing sizes for files with incremental data
        /// </summary>
        /// <param name="xKey">x-encode-key</param>
        /// <param name="yKey">y-encode-key</param>
        /// <param name="zKey">z0-encode-key</param>
        public void SetEncodingKey(int[] xKey, int[] yKey, int[] zKey)
        {
            // No stage guard here; the keys only take effect if set before CreateFile, because
            // CreateHeader is where they are copied into the header.
            this._fileInfo.SetEncodingKey(xKey, yKey, zKey);
        }


        /// <summary>
        /// Verifies that properties is set correctly for created file.
        /// </summary>
        /// <returns>List of errors</returns>
        public string[] Validate()
        {
            return Validate(false);
        }

        /// <summary>
        /// With dieOnError every error is collected first and thrown as one DfsException. With
        /// seekable false, any statistics type other than NoStat is rejected.
        /// </summary>
        private string[] Validate(bool dieOnError, bool seekable = true)
        {
            var errors = new List<string>();
            if (!this._isSetDataType)
            {
                errors.Add("DataType has not been set.");
            }
            if (!this._isSetProjection)
            {
                errors.Add("Projection information has not been set.");
            }
            if (!this._isSetTemporalAxis)
            {
                errors.Add("Temporal axis has not been set.");
            }

            bool isFileCompressed = this._fileInfo.IsFileCompressed;

            foreach (IDfsCustomBlock b in _fileInfo.CustomBlocks)
            {
                if (String.IsNullOrEmpty(b.Name))
                {
                    errors.Add("Custom block name can not be null or empty");
                }

                if (b.Count == 0)
                {
                    errors.Add("Custom block without data (count is zero) is invalid");
                }
            }

            if (this._dynamicItems.Count == 0)
            {
                errors.Add("No dynamic items defined");
            }
            else
            {
                // Errors number the items from 1, which matches the item numbers used in
                // CreateHeader.
                for (int i = 0; i < this._dynamicItems.Count; i++)
                {
                    IDfsDynamicItemInfo item = this._dynamicItems[i];

                    if (String.IsNullOrEmpty(item.Name))
                    {
                        errors.Add(String.Format("Name of dynamic item number {0} is null or empty", (i + 1)));
                    }

                    if (item.SpatialAxis == null)
                    {
                        errors.Add(String.Format("Spatial axis of dynamic item number {0} can not be null", (i + 1)));
                    }
                    else
                    {
                        if (isFileCompressed)
                        {
                            IDfsSpatialAxis spatialAxis = item.SpatialAxis;
                            int[] xKeys, yKeys, zKeys;
                            this._fileInfo.GetEncodeKey(out xKeys, out yKeys, out zKeys);

                            // The three key arrays are read as the same length; every key must be
                            // below its dimension size. For example, with a dimension size of 10,
                            // the highest allowed key is 9.
                            int numberOfkeys = xKeys.Length;

                            int maxX = spatialAxis.SizeOfDimension(1);
                            int maxY = spatialAxis.SizeOfDimension(2);
                            int maxZ = spatialAxis.SizeOfDimension(3);

                            bool allEncodeKeyAreValid = true;
                            for (int j = 0; j < numberOfkeys; j++)
                            {
                                if (xKeys[j] >= maxX || yKeys[j] >= maxY || zKeys[j] >= maxZ)
                                {
                                    allEncodeKeyAreValid = false;
                                    break;
                                }
                            }

                            if (!allEncodeKeyAreValid)
                            {
                                errors.Add(String.Format("Encode key values are not valid for axis of dynamic item number {0}", (i + 1)));
                            }

                            if (item.DataType != DfsSimpleType.Float)
                            {
                                errors.Add(String.Format("Compressed files dynamic items must all be of type float. Dynamic item number {0} is not of type float", (i + 1)));
                            }
                        }
                    }
                }
            }

            // Statistics need a seekable target, so streams must use NoStat.
            if (!seekable && this._fileInfo.StatsType != StatType.NoStat)
            {
                errors.Add(string.Format("StatsType {0} is not possible for a non-seekable stream. Set StatsType to StatType.NoStat", this._fileInfo.StatsType));
            }

            if (dieOnError)
            {
                if (errors.Count > 0)
                {
                    throw new DfsException(ErrorMessage(errors));
                }
            }

            return errors.ToArray();
        }

        internal static string ErrorMessage(List<string> errors)
        {
            // A single error is returned as it is; several errors are joined under a heading, one
            // indented line each.
            if (errors.Count == 1)
            {
                return errors[0];
            }
            string error = "Several issues:";
            foreach (string line in errors)
            {
                error += "\n  " + line;
            }

            return error;
        }

        #endregion



        #region Build stage 2

        /// <summary>
        /// Create a new DFS file of type .dfs0, .dfs1, .dfs2, .dfsu or .dfsample
        /// </summary>
        /// <param name="fileName">The name and path to the created head file</param>
        public void CreateFile(string fileName)
        {
            CheckBuildStage1();
            // Validate throws before any native resource is allocated, so a failed validation
            // leaves nothing to clean up.
            Validate(true);

            IntPtr header = IntPtr.Zero;
            IntPtr file;
            try
            {
                header = CreateHeader();
                DfsDLLWrapper.dfsFileCreate(fileName, header, out file);
            }
            catch (Exception)
            {
                // The header is destroyed only on failure; on success ownership passes to the
                // DfsFile created below.
                if (header != IntPtr.Zero)
                {
                    DfsDLLWrapper.dfsHeaderDestroy(ref header);
                }
                throw;
            }

            this._dfsFile = DfsFile.Create(fileName, header, file, DfsFileMode.Append, true, DfsFileFactory.CreateDefaultParameters());
            this._isFileCreated = true;
        }

        /// <summary>
        /// Create a new DFS Stream with the properties defined for this builder
        /// </summary>
        public void CreateStream(Stream stream)
        {
            CheckBuildStage1();
            // Streams are validated as non-seekable, so a statistics type other than NoStat is
            // rejected.
            Validate(true, false);

            IntPtr header = IntPtr.Zero;
            IntPtr file;
            DfsStreamBufferWriter dfsStreamBufferWriter;
            try
            {
                header = CreateHeader();
                // The stream is wrapped with a 64 KiB (65536-byte) buffer before the native writer
                // receives it.
                dfsStreamBufferWriter = new DfsStreamBufferWriter(stream, 65536);
                DfsDLLWrapper.dfsStreamCreate(dfsStreamBufferWriter, header, out file);

            }
            catch (Exception)
            {
                if (header != IntPtr.Zero)
                {
                    DfsDLLWrapper.dfsHeaderDestroy(ref header);
                }
                throw;
            }

            this._dfsFile = DfsFile.Create(dfsStreamBufferWriter, header, file, DfsFileMode.Append, true, DfsFileFactory.CreateDefaultParameters());
            this._isFileCreated = true;
        }

        private IntPtr CreateHeader()
        {
            //Create pointer to header
            IntPtr headerPointer;

            // An equidistant time axis selects the equidistant file type; any other axis selects
            // the non-equidistant type. The same item count and statistics type are passed in both
            // cases.
            if (_fileInfo.TimeAxis.IsEquidistant())
            {
                headerPointer = DfsDLLWrapper.dfsHeaderCreate(FileType.EqtimeFixedspaceAllitems, this._fileInfo.FileTitle, this._fileInfo.ApplicationTitle,
																  this._fileInfo.ApplicationVersion, this._dynamicItems.Count, this._fileInfo.StatsType);
            }
            else
            {
                headerPointer = DfsDLLWrapper.dfsHeaderCreate(FileType.NeqtimeFixedspaceAllitems, this._fileInfo.FileTitle, this._fileInfo.ApplicationTitle,
                                                                  this._fileInfo.ApplicationVersion, this._dynamicItems.Count, this._fileInfo.StatsType);
            }

            //Sets data type.
            DfsDLLWrapper.dfsSetDataType(headerPointer, this._fileInfo.DataType);

            //Sets delete values. Delete value is the value given to an element where the item has no valid data.
            DfsDLLWrapper.dfsSetDeleteValFloat(headerPointer, this._fileInfo.DeleteValueFloat);
            DfsDLLWrapper.dfsSetDeleteValDouble(headerPointer, this._fileInfo.DeleteValueDouble);
            DfsDLLWrapper.dfsSetDeleteValByte(headerPointer, this._fileInfo.DeleteValueByte);
            DfsDLLWrapper.dfsSetDeleteValInt(headerPointer, this._fileInfo.DeleteValueInt);
            DfsDLLWrapper.dfsSetDeleteValUnsignedInt(headerPointer, this._fileInfo.DeleteValueUnsignedInt);

            // sets geographic parameter and coordinate type
            IDfsProjection projection = this._fileInfo.Projection;
            if (projection.Type == ProjectionType.Undefined)
            {
                DfsDLLWrapper.dfsSetGeoInfoUndefined(headerPointer);
            }
            else
            {
                DfsDLLWrapper.dfsSetGeoInfoUTMProj(headerPointer, projection.WKTString, projection.Longitude, projection.Latitude, projection.Orientation);
            }

            DfsDLLWrapperUtil.dfsSetTemporalAxis(headerPointer, this._fileInfo.TimeAxis);

            // The step count is written only when SetNumberOfTimeSteps has replaced the
            // int.MinValue sentinel.
            if (this._numberOfTimeSteps != int.MinValue)
            {
                DfsDLLWrapper.dfsSetNumberOfTimeSteps(headerPointer, this._numberOfTimeSteps);
            }

            // Start and span are written if either differs from its default, so a call with a
            // first time of 0 and a span left at double.MinValue is treated as not set.
            if (this._firstTime != 0.0 || this._timeSpan != double.MinValue)
            {
                DfsDLLWrapper.dfsSetTimeStartEnd(headerPointer, this._firstTime, this._timeSpan);
            }

            // Set encoding keys. Used only if file is compressed
            if (this._fileInfo.IsFileCompressed)
            {
                int[] xKey, yKey, zKey;
                this._fileInfo.GetEncodeKey(out xKey, out yKey, out zKey);
                DfsDLLWrapper.dfsSetEncodeKey(headerPointer, xKey, yKey, zKey, zKey.Length);
            }

            // Creates all items, and set all header's information
            for (int i = 1; i <= this._dynamicItems.Count; i++)
            {
                IDfsDynamicItemInfo itemInfo = this._dynamicItems[i - 1];

                IntPtr itemPointer = DfsDLLWrapper.dfsItemD(headerPointer, i);

                SetValuesToItem(headerPointer, itemPointer, itemInfo);
                SetValuesToDynamicItem(headerPointer, itemPointer, i, itemInfo);
            }

            foreach (IDfsCustomBlock b in _fileInfo.CustomBlocks)
            {
                DfsDLLWrapperUtil.dfsAddCustomBlock(headerPointer, b);
            }

            return headerPointer;
        }

        /// <summary>
        /// Add a static item to the file that is being created with this builder
        /// </summary>
        /// <param name="staticItem">The static item</param>
        /// <returns>An item that represents the new item in the file. This item must be used for writing the item data</returns>
        /// <remarks>
        /// <para>The file creation must be completed first. See the three Create-methods for creating a new file</para>
        /// </remarks>
        public IDfsStaticItem AddStaticItem(IDfsStaticItem staticItem)
        {
            if (staticItem == null)
            {
                throw new ArgumentNullException("staticItem");
            }

            if (string.IsNullOrEmpty(staticItem.Name))
            {
                throw new ArgumentException("Name of static item is null or empty.", "staticItem");
            }

            IntPtr staticItemPointer = IntPtr.Zero;
            IntPtr itemPointer;

            try
            {
                // The stage check sits inside the try block, so the catch rethrows its exception
                // without destroying anything, because no static item has been allocated yet.
                CheckBuildStage2();

                staticItemPointer = DfsDLLWrapper.dfsStaticCreate();

                if (staticItemPointer == IntPtr.Zero)
                {
                    throw new DfsException("Unknown error creating a static item (DfsDLLWrapper.dfsStaticCreate returned null)");
                }

                itemPointer = DfsDLLWrapper.dfsItemS(staticItemPointer);
                SetValuesToItem(this._dfsFile.HeaderPointer, itemPointer, staticItem);
            }
            catch (Exception)
            {
                if (staticItemPointer != IntPtr.Zero)
                {
                    DfsDLLWrapper.dfsStaticDestroy(ref staticItemPointer);
                }

                throw;
            }

            // From here on the wrapper owns the static item pointer, and the data is written at
            // once when the item is added.
            var staticItemWrapper = DfsStaticItemWrapper.Create(this._dfsFile, staticItemPointer, itemPointer, staticItem);
            this._dfsFile.WriteStaticItemData(staticItemWrapper, staticItem.Data);

            return staticItemWrapper;
        }

        /// <summary>
        /// Create a <see cref="DfsStaticItemBuilder" /> that allows fluent definition of a static item
        /// </summary>
        public DfsStaticItemBuilder CreateStaticItemBuilder()
        {
            CheckBuildStage2();
            return new DfsStaticItemBuilder();
        }

        /// <summary>
        /// Add a static item to the file that is being created with this builder
        /// </summary>
        /// <param name="name">The name of the item</param>
        /// <param name="arrayData">The data</param>
        /// <returns>An item that represents the <i>new item</i> in the file. This item must be used for writing the item data</returns>
        /// <remarks>
        /// <para>The file creation must be completed first. See the three Create-methods for creating a new file</para>
        /// </remarks>
        public IDfsStaticItem AddStaticItem(string name, Array arrayData)
        {
            CheckBuildStage2();
            return AddStaticItem(name, eumQuantity.UnDefined, arrayData);
        }

        /// <summary>
        /// Add a static item to the file that is being created with this builder
        /// </summary>
        /// <param name="name">The name of the item</param>
        /// <param name="quantity">Quantity</param>
        /// <param name="arrayData">The data</param>
        /// <returns>An item that represents the <i>new item</i> in the file. This item must be used for writing the item data</returns>
        /// <remarks>
        /// <para>The file creation must be completed first. See the three Create-methods for creating a new file</para>
        /// </remarks>
        public IDfsStaticItem AddStaticItem(string name, eumQuantity quantity, Array arrayData)
        {
            CheckBuildStage2();

            IDfsStaticItem staticItem = new DfsFactory().CreateStaticItem(name, quantity, arrayData);
            return this.AddStaticItem(staticItem);
        }

        /// <summary>
        /// Get the created DfsFile file
        /// </summary>
        /// <returns><see cref="LANNOLOR.Generic.MikeZero.DFS.DfsFile" /></returns>
        /// <remarks>
        /// <para>THIS METHOD IS TO BE USED WHEN ITEMS IN A DFS HAVE BEEN UPDATED BY REAL-TIME UPDATES.
        /// CURRENTLY THIS IS THE CASE ONLY FOR REAL-TIME APPLICATIONS FROM THE MIKE ZERO SUITE LIKE THE FLOOD FORECASTING
        /// SYSTEM, THE MIKE 11 FLOOD FORECASTING MODULES AND THE LANNOLOR SCADA POOL CONTROLLER.</para>
        /// <para><inheritDoc cref="IDfsFileBuilder.GetFile" /></para>
        /// </remarks>
        public DfsFile GetFile()
        {
            if (this._dfsFile == null)
            {
                if (this._isFileCreated)
                {
                    throw new InvalidOperationException("File has been returned, action is not allowed");
                }

                throw new InvalidOperationException("CreateFile has not yet been called. Can not return any file");
            }

            // write the at least one time the dfsBlockTypeStartDynamic to get a reasource ptr so that we can always go to a given time step allready in real-time mode.
            DfsDLLWrapper.dfsWriteStartBlockDynamic(this._dfsFile.HeaderPointer, this._dfsFile.FilePointer);

            var dfsFile = this._dfsFile;
            // Clearing the field while _isFileCreated stays true marks the builder as "file
            // returned", so every later stage 1 or stage 2 call throws.
            this._dfsFile = null;
            // do not close the file or destroy header because the file is returned to the user
            return dfsFile;
        }

        #endregion

        /// <summary>
        /// Create the <see cref="DfsBuilder" /> by setting the fileTitle, appTitle, applicationVersionNo
        /// </summary>
        /// <param name="fileTitle">The title of the file referenced into the internal header</param>
        /// <param name="appTitle">The title of the application creating the file. This is written into the internal header</param>
        /// <param name="appVersionNo">Number indicating the LastCreatedVersion</param>
        /// <returns>A fluent builder by which all the mandatory properties can be set</returns>
        /// <remarks>
        /// <para>The other parameters have default values. Use the fluent methods to the set the other values</para>
        /// </remarks>
        public static DfsBuilder Create(string fileTitle, string appTitle, int appVersionNo)
        {
            if (string.IsNullOrEmpty(fileTitle))
            {
                fileTitle = string.Empty;
            }

            if (string.IsNullOrEmpty(appTitle))
            {
                appTitle = string.Empty;
            }

            // The object initializer runs after the constructor, so these values overwrite the
            // defaults while the delete values keep theirs.
            return new DfsBuilder
            {
                _fileInfo =
                {
                    FileTitle = fileTitle,
                    ApplicationTitle = appTitle,
                    ApplicationVersion = appVersionNo
                }
            };
        }

        private static void SetValuesToItem(IntPtr headerPointer, IntPtr itemPointer, IDfsItemInfo itemInfo)
        {
            eumQuantity quantity = itemInfo.Quantity;
            DfsDLLWrapper.dfsSetItemInfo(headerPointer, itemPointer, (int)quantity.Item, itemInfo.Name, (int)quantity.Unit, itemInfo.DataType);

            // Conversion calls are made only when a conversion is requested; NoConversion leaves
            // the native defaults in place.
            if (itemInfo.ConversionType != UnitConversionType.NoConversion)
            {
                DfsDLLWrapper.dfsSetItemUnitConversion(itemPointer, itemInfo.ConversionType, itemInfo.ConversionUnit);
            }

            if (itemInfo.AxisConversionType != UnitConversionType.NoConversion)
            {
                DfsDLLWrapper.dfsSetItemAxisUnitConversion(itemPointer, itemInfo.AxisConversionType, itemInfo.AxisConversionUnit);
            }

            DfsDLLWrapperUtil.dfsSetItemSpatialAxis(itemPointer, itemInfo.SpatialAxis);
            DfsDLLWrapper.dfsSetItemRefCoords(itemPointer, itemInfo.ReferenceCoordinateX, itemInfo.ReferenceCoordinateY, itemInfo.ReferenceCoordinateZ);
            DfsDLLWrapper.dfsSetItemAxisOrientation(itemPointer, itemInfo.OrientationAlpha, itemInfo.OrientationPhi, itemInfo.OrientationTheta);
        }

        private static void SetValuesToDynamicItem(IntPtr headerPointer, IntPtr itemPointer, int itemNumber, IDfsDynamicItemInfo itemInfo)
        {
            DfsDLLWrapper.dfsSetItemValueType(itemPointer, itemInfo.ValueType);

            // A null or empty list is skipped; each number links this dynamic item to a static
            // item in the header.
            if (itemInfo.AssociatedStaticItemNumbers != null && itemInfo.AssociatedStaticItemNumbers.Count > 0)
            {
                foreach (int staticItemNumber in itemInfo.AssociatedStaticItemNumbers)
                {
                    DfsDLLWrapper.dfsSetAssocStatic(headerPointer, itemNumber, staticItemNumber);
                }
            }
        }
    }
}
