/*
 * Collects header settings and dynamic item definitions for a dfs file in which every item shares
 * one spatial axis, and forwards most settings at once to an internal DfsBuilder. Item builders
 * wait in a list until AddItems gives each one the file's axis and hands it to the DfsBuilder.
 * Validate, CreateFile and CreateStream all trigger AddItems. CreateFile or CreateStream closes
 * the first stage: after that, the title, version, data type, encoding key, dynamic item and
 * custom block setters throw InvalidOperationException. Static items are added afterwards, and
 * GetDfsFile returns the file from the DfsBuilder.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LANNOLOR.Generic.MikeZero.DFS.dfs123
{
    /// <summary>
    /// Base of the dfs1, dfs2 and dfs3 builders: a dfs file where every item has the same spatial axis.
    /// <para>Header and items are set first; after CreateFile, static items are added, and GetFile returns the file.</para>
    /// </summary>
    public abstract class Dfs123Builder : IDfs123Builder
    {
        /// <summary>
        /// The base class only reads these fields. AddItems needs _isSetSpatialAxis to be true, so
        /// a subclass's SpatialAxis setter has to set both fields.
        /// </summary>
        protected IDfsSpatialAxis _spatialAxis;
        protected bool _isSetSpatialAxis;

        /// <summary>
        /// Created with empty titles and version 0; the property setters overwrite these values.
        /// </summary>
        private readonly DfsBuilder _dfsBuilder = DfsBuilder.Create(string.Empty, string.Empty, 0);
        private readonly List<DfsDynamicItemBuilder> _itemBuilders = new List<DfsDynamicItemBuilder>();
        private IDfsProjection _projection;
        private IDfsTemporalAxis _temporalAxis;
        private int _dataType;
        private string _fileTitle = string.Empty;
        private string _applicationTitle = string.Empty;
        private int _applicationVersion;
        private bool _isFileCreated;

        /// <summary>
        /// Guards the settings that must be final before the file is created.
        /// </summary>
        internal void CheckBuildStage1()
        {
            if (_isFileCreated)
            {
                throw new InvalidOperationException("CreateFile has been called, action is not allowed");
            }
        }

        public abstract IDfsSpatialAxis SpatialAxis { get; set; }

        public void SetSpatialAxis(IDfsSpatialAxis spatialAxis)
        {
            SpatialAxis = spatialAxis;
        }

        public string FileTitle
        {
            get { return _fileTitle; }
            set
            {
                CheckBuildStage1();
                // Null is stored as an empty string, both here and in the DfsBuilder.
                _fileTitle = value ?? string.Empty;
                _dfsBuilder.SetFileTitle(_fileTitle);
            }
        }

        public string ApplicationTitle
        {
            get { return _applicationTitle; }
            set
            {
                CheckBuildStage1();
                _applicationTitle = value ?? string.Empty;
                _dfsBuilder.SetApplicationTitle(_applicationTitle);
            }
        }

        public int ApplicationVersion
        {
            get { return _applicationVersion; }
            set
            {
                CheckBuildStage1();
                _applicationVersion = value;
                _dfsBuilder.SetApplicationVersionNo(value);
            }
        }

        public void SetDataType(int dataType)
        {
            DataType = dataType;
        }

        public int DataType
        {
            get { return _dataType; }
            set
            {
                CheckBuildStage1();
                _dataType = value;
                _dfsBuilder.SetDataType(value);
            }
        }

        /// <summary>
        /// Delete values are held only by the DfsBuilder, so each getter reads back what the
        /// DfsBuilder holds.
        /// </summary>
        public float DeleteValueFloat
        {
            get { return _dfsBuilder.DeleteValueFloat; }
            set { _dfsBuilder.DeleteValueFloat = value; }
        }

        public double DeleteValueDouble
        {
            get { return _dfsBuilder.DeleteValueDouble; }
            set { _dfsBuilder.DeleteValueDouble = value; }
        }

        public byte DeleteValueByte
        {
            get { return _dfsBuilder.DeleteValueByte; }
            set { _dfsBuilder.DeleteValueByte = value; }
        }

        public int DeleteValueInt
        {
            get { return _dfsBuilder.DeleteValueInt; }
            set { _dfsBuilder.DeleteValueInt = value; }
        }

        public uint DeleteValueUnsignedInt
        {
            get { return _dfsBuilder.DeleteValueUnsignedInt; }
            set { _dfsBuilder.DeleteValueUnsignedInt = value; }
        }

        public void SetGeographicalProjection(IDfsProjection projection)
        {
            Projection = projection;
        }

        public void SetTemporalAxis(IDfsTemporalAxis temporalAxis)
        {
            TemporalAxis = temporalAxis;
        }

        public IDfsProjection Projection
        {
            get { return _projection; }
            // Unlike the title setters, this does not call CheckBuildStage1. The DfsBuilder is
            // called first, so if it throws, the stored projection keeps its old value.
            set
            {
                _dfsBuilder.SetGeographicalProjection(value);
                _projection = value;
            }
        }

        public IDfsTemporalAxis TemporalAxis
        {
            get { return _temporalAxis; }
            // Same order as Projection: the field changes only after the DfsBuilder accepts the
            // axis.
            set
            {
                _dfsBuilder.SetTemporalAxis(value);
                _temporalAxis = value;
            }
        }

        public void SetEncodingKeys(int[] xKey, int[] yKey, int[] zKey)
        {
            CheckBuildStage1();
            _dfsBuilder.SetEncodingKey(xKey, yKey, zKey);
        }

        public void SetNumberOfTimeSteps(int numberOfTimeSteps)
        {
            _dfsBuilder.SetNumberOfTimeSteps(numberOfTimeSteps);
        }

        public void SetTimeInfo(double firstTime, double timeSpan)
        {
            _dfsBuilder.SetTimeInfo(firstTime, timeSpan);
        }

        /// <summary>
        /// The item gets no axis here; AddItems sets it later, so items may be added before the
        /// spatial axis is known.
        /// </summary>
        public void AddDynamicItem(string name, eumQuantity quantity, DfsSimpleType dataType, DataValueType valueType)
        {
            CheckBuildStage1();
            DfsDynamicItemBuilder itemBuilder = _dfsBuilder.CreateDynamicItemBuilder();
            itemBuilder.Set(name, quantity, dataType);
            itemBuilder.SetValueType(valueType);
            _itemBuilders.Add(itemBuilder);
        }

        public void AddCustomBlock(IDfsCustomBlock customBlock)
        {
            CheckBuildStage1();
            _dfsBuilder.AddCustomBlock(customBlock);
        }

        /// <summary>
        /// Validation has a side effect: when an axis is set, AddItems hands the pending items to
        /// the DfsBuilder. An empty array means no errors were found.
        /// </summary>
        public string[] Validate()
        {
            var errors = new List<string>();
            if (!_isSetSpatialAxis)
            {
                errors.Add("Spatial axis has not been set.");
            }
            else
            {
                AddItems();
            }
            // Item builders are validated only once they have been given an axis.
            foreach (var itemBuilder in _itemBuilders)
            {
                if (_isSetSpatialAxis)
                {
                    errors.AddRange(itemBuilder.Validate());
                }
            }
            errors.AddRange(_dfsBuilder.Validate());
            return errors.ToArray();
        }

        // The items get the spatial axis of the file, and each is handed to the dfs builder once.
        private int _itemsAdded;

        private void SetItemAxes()
        {
            foreach (var itemBuilder in _itemBuilders)
            {
                itemBuilder.SetAxis(_spatialAxis);
            }
        }

        private void AddItems()
        {
            if (!_isSetSpatialAxis)
            {
                throw new DfsException("Spatial axis has not been set.");
            }
            SetItemAxes();
            // _itemsAdded carries over from earlier calls, so calling Validate and then CreateFile
            // adds each item only once. Items added between the two calls are picked up on the
            // next call.
            for (; _itemsAdded < _itemBuilders.Count; _itemsAdded++)
            {
                _dfsBuilder.AddDynamicItem(_itemBuilders[_itemsAdded].GetDynamicItemInfo());
            }
        }

        public void CreateFile(string filename)
        {
            CheckBuildStage1();
            // Throws DfsException before anything is created when no spatial axis has been set.
            AddItems();
            _dfsBuilder.CreateFile(filename);
            // Set only after creation succeeds, so a failed CreateFile leaves the first stage
            // open.
            _isFileCreated = true;
        }

        public void CreateStream(Stream stream)
        {
            CheckBuildStage1();
            AddItems();
            _dfsBuilder.CreateStream(stream);
            _isFileCreated = true;
        }

        /// <summary>
        /// Adds a static item with the spatial axis of the file.
        /// </summary>
        public void AddStaticItem(string name, eumQuantity quantity, Array arrayData)
        {
            // Needs the spatial axis; with none set, _spatialAxis is null and reading SizeOfData
            // throws.
            AddStaticItem(name, quantity, _spatialAxis, arrayData);
        }

        public void AddStaticItem(string name, eumQuantity quantity, IDfsSpatialAxis axis, Array arrayData)
        {
            // ElementCount comes from the axis, and the dfs data type comes from the element type
            // of arrayData.
            var staticItem = new DfsStaticItem
            {
                Name = name,
                Quantity = quantity,
                Data = arrayData,
                DataType = DfsDLLWrapperUtil.GetDfsType(arrayData),
                SpatialAxis = axis,
                ElementCount = axis.SizeOfData
            };
            _dfsBuilder.AddStaticItem(staticItem);
        }

        internal DfsFile GetDfsFile()
        {
            return _dfsBuilder.GetFile();
        }
    }
}
