using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using LANNOLOR.Generic.MikeZero.DFS.mesh;
using LANNOLOR.Generic.MikeZero.EUM;
using LANNOLOR.Projections;

namespace LANNOLOR.Generic.MikeZero.DFS.dfsu
{
	/// <summary>
	/// DFSU file builder
	/// </summary>
	[ComVisible(true)]
	[Guid("038A8610-7FE5-44db-9EA4-EFF25F9B1FFD")]
	[ClassInterface(ClassInterfaceType.None)]
	public class DfsuBuilder : IDfsuBuilder
	{
		#region Members
		/// <summary>
		/// Member to check if projection has been set already
		/// </summary>
		private bool _isSetProjection = false;

		/// <summary>
		/// Member to check if time info has been set already
		/// </summary>
		private bool _isSetTimeInfo = false;

		/// <summary>
		/// These flags record which Set calls were made. Validate uses them to report missing
		/// setup.
		/// </summary>
		private bool _isSetNodes = false;
		private bool _isSetConnectivity = false;
		private bool _isSetNumberOfSigmaLayers = false;

		/// <summary>
		/// Number of sigma layers in the resulting file
		/// </summary>
		private int _numberOfSigmaLayers;

		private eumQuantity _zQuantity;
		private eumUnit _zUnit = eumUnit.eumUmeter;

		/// <summary>
		/// Type of dfsu file to build
		/// </summary>
		private DfsuFileType _dfsuFileType;

		/// <summary>
		/// Map projection
		/// </summary>
		private IDfsProjection _dfsProjection = null;

		/// <summary>
		/// Time axis
		/// </summary>
		private IDfsTemporalAxis _timeAxis;

		private DateTime _startDateTime;
		private double _timeStepInSeconds;

		/// <summary>
		/// Int32.MinValue means the count was not set. It is only passed to the builder by
		/// CreateStream.
		/// </summary>
		private int _numberOfTimeSteps = Int32.MinValue;

		/// <summary>
		/// Optional. When left null, ids 1..n are created by SetupConnectivityArrays.
		/// </summary>
		private int[] _nodeIds = null;

		private double[] _x = null;
		private double[] _y = null;
		private float[] _z = null;
		private int[] _code = null;

		private int[][] _connectivity = null;
		private int[] _elementIds = null;

		private readonly List<DynamicItemData> _dynamicItemData = new List<DynamicItemData>();

		#endregion Members

		/// <summary>
		/// Initializes a new instance of the DfsuBuilder.
		/// </summary>
		private DfsuBuilder(DfsuFileType dfsuFileType)
		{
			// The title depends on the file type. Sigma and sigma-z variants share a title.
			_dfsuFileType = dfsuFileType;
			switch (dfsuFileType)
			{
				case DfsuFileType.Dfsu2D:
					FileTitle = "Area Series";
					break;
				case DfsuFileType.DfsuVerticalColumn:
					FileTitle = "Vertical column series";
					break;
				case DfsuFileType.DfsuVerticalProfileSigma:
					FileTitle = "2D vertical profile series";
					break;
				case DfsuFileType.DfsuVerticalProfileSigmaZ:
					FileTitle = "2D vertical profile series";
					break;
				case DfsuFileType.Dfsu3DSigma:
					FileTitle = "3D volume series";
					break;
				case DfsuFileType.Dfsu3DSigmaZ:
					FileTitle = "3D volume series";
					break;
				default:
					FileTitle = "Area Series";
					break;
			}

			// Defaults so the header always gets a non-null title and a version of 0 unless the
			// caller sets them.
			ApplicationTitle = "";
			ApplicationVersion = 0;
		}

		/// <summary>
		/// Sets the file title. This title will be displayed in the FIleInfo section in Mike Zero applications
		/// </summary>
		public string FileTitle { get; set; }

		/// <summary>
		/// Sets the application title
		/// </summary>
		public string ApplicationTitle { get; set; }

		/// <summary>
		/// Sets the application version
		/// </summary>
		public int ApplicationVersion { get; set; }

		/// <summary>
		/// Sets the projection of the nodes
		/// </summary>
		public void SetProjection(IDfsProjection projection)
		{
			if (projection == null)
				throw new ArgumentNullException("projection");

			_dfsProjection = projection;
			_isSetProjection = true;
		}

		/// <summary>
		/// Sets the number of sigma layers. Note that this cannot be applied to 2D dfsu files
		/// </summary>
		public void SetNumberOfSigmaLayers(int numberOfSigmaLayers)
		{
			// Any type other than the six listed throws ArgumentOutOfRangeException.
			switch (_dfsuFileType)
			{
				case DfsuFileType.Dfsu2D:
					throw new InvalidOperationException("Can not set number of sigma layers on a 2D dfsu file");
				case DfsuFileType.DfsuVerticalColumn:
				case DfsuFileType.DfsuVerticalProfileSigma:
				case DfsuFileType.DfsuVerticalProfileSigmaZ:
				case DfsuFileType.Dfsu3DSigma:
				case DfsuFileType.Dfsu3DSigmaZ:
					_numberOfSigmaLayers = numberOfSigmaLayers;
					_isSetNumberOfSigmaLayers = true;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Set the time axis for the file
		/// </summary>
		public void SetTemporalAxis(IDfsTemporalAxis timeAxis)
		{
			// An explicit axis takes precedence over SetTimeInfo in SetupBuilder, whichever of the
			// two was called last.
			_timeAxis = timeAxis;

			_isSetTimeInfo = true;
		}

		/// <summary>
		/// Set the time information for the file. The temporal axis is then set to an equidistant calendar axis
		/// </summary>
		public void SetTimeInfo(DateTime startDateTime, double timeStepInSeconds)
		{
			// Used only when no temporal axis was set. An equidistant calendar axis in seconds is
			// then built from these values.
			_startDateTime = startDateTime;
			_timeStepInSeconds = timeStepInSeconds;

			_isSetTimeInfo = true;
		}

		/// <summary>
		/// Sets or Overrides the number of timesteps to be created in the file.  Use this call if there is a different
		/// number of timesteps to be specified
		/// </summary>
		public void SetNumberOfTimeSteps(int numberOfTimeSteps)
		{
			_numberOfTimeSteps = numberOfTimeSteps;
		}

		/// <summary>
		/// Sets the nodes. x,y,z and code must all have equals length
		/// </summary>
		public void SetNodes(double[] x, double[] y, float[] z, int[] code)
		{
			if (x == null)
				throw new ArgumentNullException("x");
			if (y == null)
				throw new ArgumentNullException("y");
			if (z == null)
				throw new ArgumentNullException("z");
			if (code == null)
				throw new ArgumentNullException("code");

			int n = x.Length;
			if (n != y.Length || n != z.Length || n != code.Length)
			{
				throw new ArgumentException(
					string.Format("All arguments must have same length. Lengths are: x={0}, y={1}, z={2}, code={3}", x.Length, y.Length, z.Length,
						code.Length));
			}

			// The length must agree with node ids if they were set first. SetNodeIds makes the
			// same check in the other order.
			if (_nodeIds != null)
			{
				if (n != _nodeIds.Length)
					throw new ArgumentException("Arguments does not have same length as the number of node ids. These must match");
			}

			// The arrays are kept by reference, not copied, so changing them later changes what
			// gets written.
			_x = x;
			_y = y;
			_z = z;
			_code = code;
			_isSetNodes = true;
		}

		/// <summary>
		/// Sets the nodes of the mesh. x,y,z and code must all have equals length
		/// </summary>
		[Obsolete("Use method with double X and Y arguments instead.", true)]
		public void SetNodes(float[] x, float[] y, float[] z, int[] code)
		{
			if (x == null)
				throw new ArgumentNullException("x");
			if (y == null)
				throw new ArgumentNullException("y");

			SetNodes(x.ToDoubleArray(), y.ToDoubleArray(), z, code);
		}

		/// <summary>
		/// Set the z-unit. One of the custom units specified in the EUM names file eumSPECIAL. The unit must be a length unit
		/// </summary>
		public void SetZUnit(eumUnit zUnit)
		{
			// Accepts any unit equivalent to meter, which means any length unit.
			if (EUMWrapper.eumUnitsEqv((int)eumUnit.eumUmeter, (int)zUnit))
				_zUnit = zUnit;
			else
				throw new ArgumentException("Unit of z coordinate is not a length unit");
		}

		/// <summary>
		/// Sets the node id's. The length must be the same as the nodes
		/// </summary>
		public void SetNodeIds(int[] nodeIds)
		{
			// Null clears earlier ids, so default sequential ids are used again.
			if (nodeIds == null)
			{
				_nodeIds = null;
				return;
			}
			if (_x != null)
			{
				if (nodeIds.Length != _x.Length)
					throw new ArgumentException("Number of node id's does not match number of nodes", "nodeIds");
			}
			_nodeIds = nodeIds;
		}

		/// <summary>
		/// Defines the elements from the node table in the DFSU file
		/// </summary>
		/// <param name="connectivity">Table with 3-8 columns. Each row defines an element</param>
		public void SetElements(int[][] connectivity)
		{
			if (connectivity == null)
				throw new ArgumentNullException("connectivity");
			if (connectivity.Length == 0)
				throw new ArgumentException("Element table has no rows. There must be at least one row");
			// Checked against element ids when they were set first. SetElementIds makes the same
			// check in the other order.
			if (_elementIds != null)
			{
				if (_elementIds.Length != connectivity.Length)
					throw new ArgumentException("Number of elements is not the same as number of element ids. They must match");
			}

			// Only 2D and 3D sigma row widths are checked here. The other types are checked only
			// by SetupConnectivityArrays, which accepts widths 2, 3, 4, 6 and 8.
			switch (_dfsuFileType)
			{
				case DfsuFileType.Dfsu2D:
					for (int i = 0; i < connectivity.Length; i++)
					{
						int[] row = connectivity[i];
						if ((row.Length < 3) || (row.Length > 4))
						{
							throw new
								ArgumentException(string.Format("All elements must have 3 or 4 nodes. Element number {0} has {1} nodes", (i + 1), row.Length));
						}
					}
					break;
				case DfsuFileType.Dfsu3DSigma:
					for (int i = 0; i < connectivity.Length; i++)
					{
						int[] row = connectivity[i];
						if ((row.Length != 6) && (row.Length != 8))
						{
							throw new ArgumentException(
								string.Format("All elements must have 6 or 8 nodes. Element number {0} has {1} nodes", (i + 1), row.Length));
						}
					}
					break;
			}

			_connectivity = connectivity;
			_isSetConnectivity = true;
		}

		/// <summary>
		/// Sets the element id's. The length must be the same as the number of elements
		/// </summary>
		public void SetElementIds(int[] elementIds)
		{
			// elementIds is not null-checked here. A null value with connectivity already set
			// throws NullReferenceException.
			if (_connectivity != null)
			{
				if (_connectivity.Length != elementIds.Length)
					throw new ArgumentException("Number of element id's does not match number of elements", "elementIds");
			}
			_elementIds = elementIds;
		}

		/// <summary>
		/// Sets the mesh from a mesh-file
		/// </summary>
		/// <param name="meshFile">Mesh-file with meshdata</param>
		public void SetFromMeshFile(MeshFile meshFile)
		{
			// Replaces projection, nodes, ids and elements in one step, and sets their flags. The
			// z unit is taken from the mesh quantity without the length check in SetZUnit.
			_dfsProjection = DfsProjection.Create(meshFile.ProjectionString);
			_isSetProjection = true;
			_nodeIds = meshFile.NodeIds;

			_x = meshFile.X;
			_y = meshFile.Y;
			_z = MeshBuilder.Convert(meshFile.Z);
			_code = meshFile.Code;
			_zUnit = meshFile.EumQuantity.Unit;
			_isSetNodes = true;

			_elementIds = meshFile.ElementIds;
			_connectivity = meshFile.ElementTable;
			_isSetConnectivity = true;
		}

		/// <summary>
		/// Add custom dynamic item for writing additional dynamic data to the file
		/// </summary>
		public void AddDynamicItem(string itemName, eumQuantity quantity)
		{
			// Items are written after the Z item, in the order they were added, with one value per
			// element.
			_dynamicItemData.Add(new DynamicItemData(itemName, quantity));
		}

		/// <summary>
		/// Validates the file that is going to be created. A list of the errors that was found is returned
		/// </summary>
		public string[] Validate()
		{
			return Validate(false);
		}

		/// <summary>
		/// When dieOnError is true, all errors found are collected and then thrown together as one
		/// DfsException.
		/// </summary>
		private string[] Validate(bool dieOnError)
		{
			List<string> errors = new List<string>();

			if (!_isSetProjection)
				errors.Add("Projection has not been set");
			if (!_isSetTimeInfo)
				errors.Add("Time information has not been set");
			if (!_isSetNodes)
				errors.Add("Nodes have not been set");
			if (!_isSetConnectivity)
				errors.Add("Elements have not been set");
			if (!_isSetNumberOfSigmaLayers)
			{
				if (_dfsuFileType != DfsuFileType.Dfsu2D)
					errors.Add("Number of sigma layers has not been set");
			}

			// The element table checks below need both nodes and elements, so they are skipped
			// when either is missing.
			if (_connectivity == null || _x == null)
			{
				if (dieOnError && errors.Count > 0)
					throw new DfsException(DfsBuilder.ErrorMessage(errors));
				return errors.ToArray();
			}

			bool nodesOk = true;
			foreach (int[] row in _connectivity)
			{
				foreach (int i in row)
				{
					// Node numbers in the element table are 1-based. Example: with 10 nodes, the
					// valid range is 1 to 10.
					if ((i <= 0) || (i > _x.Length))
					{
						nodesOk = false;
						break;
					}
				}
				if (!nodesOk)
					break;
			}
			if (!nodesOk)
			{
				errors.Add(
					"At least one element has an invalid node number. Node numbers must be within [1,numberOfNodes]");
			}

			switch (_dfsuFileType)
			{
				case DfsuFileType.Dfsu2D:
					break;
				case DfsuFileType.DfsuVerticalColumn:
					// A single column must end in exactly one top-layer element.
					if (DfsuUtil.FindTopLayerElements(_connectivity).Count != 1)
						errors.Add("Elements does not seem to be on top of each other. Element table is invalid");
					break;
				case DfsuFileType.DfsuVerticalProfileSigma:
					IList<int> profileTopLayer = DfsuUtil.FindTopLayerElements(_connectivity);
					int profileMaxLayers = DfsuUtil.FindMaxNumberOfLayers(profileTopLayer);
					int profileMinLayers = DfsuUtil.FindMinNumberOfLayers(profileTopLayer);
					// Pure sigma requires every column to have exactly the sigma layer count.
					if ((profileMaxLayers != _numberOfSigmaLayers) || (profileMinLayers != _numberOfSigmaLayers))
						errors.Add("The number of layers does not everywhere equal the number of sigma layers. Element table is invalid");
					break;
				case DfsuFileType.DfsuVerticalProfileSigmaZ:
					IList<int> profileZTopLayer = DfsuUtil.FindTopLayerElements(_connectivity);
					// Sigma-z columns may be deeper than the sigma count, but never shallower.
					if (DfsuUtil.FindMinNumberOfLayers(profileZTopLayer) < _numberOfSigmaLayers)
						errors.Add("The minimum number of layers is smaller than the number of sigma layers. Element table is invalid");
					break;
				case DfsuFileType.Dfsu3DSigma:
					IList<int> volumeTopLayer = DfsuUtil.FindTopLayerElements(_connectivity);
					int volumeMaxLayers = DfsuUtil.FindMaxNumberOfLayers(volumeTopLayer);
					int volumeMinLayers = DfsuUtil.FindMinNumberOfLayers(volumeTopLayer);
					if ((volumeMaxLayers != _numberOfSigmaLayers) || (volumeMinLayers != _numberOfSigmaLayers))
						errors.Add("The number of layers does not everywhere equal the number of sigma layers. Element table is invalid");
					break;
				case DfsuFileType.Dfsu3DSigmaZ:
					IList<int> volumeZTopLayer = DfsuUtil.FindTopLayerElements(_connectivity);
					if (DfsuUtil.FindMinNumberOfLayers(volumeZTopLayer) < _numberOfSigmaLayers)
						errors.Add("The minimum number of layers is smaller than the number of sigma layers. Element table is invalid");
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			if (dieOnError && errors.Count > 0)
				throw new DfsException(DfsBuilder.ErrorMessage(errors));
			return errors.ToArray();
		}

		private void SetupConnectivityArrays(out int[] elementType, out int[] nodesPerElmt, out int[] connectivityArray)
		{
			// Default ids run 1..n. They are stored on the builder, so later calls reuse them.
			if (_nodeIds == null)
			{
				_nodeIds = new int[_x.Length];
				for (int i = 0; i < _x.Length; i++)
					_nodeIds[i] = i + 1;
			}
			if (_elementIds == null)
			{
				_elementIds = new int[_connectivity.Length];
				for (int i = 0; i < _connectivity.Length; i++)
					_elementIds[i] = i + 1;
			}

			// Create connectivity arrays
			elementType = new int[_connectivity.Length];
			nodesPerElmt = new int[_connectivity.Length];
			int connectivityArrayLength = 0;
			for (int i = 0; i < elementType.Length; i++)
			{
				int[] row = _connectivity[i];
				int elmType;
				// Element type code by row width: 2 gives 11, 3 gives 21, 4 gives 25, 6 gives 32
				// and 8 gives 33.
				switch (row.Length)
				{
					case 2:
						elmType = 11; // line
						break;
					case 3:
						elmType = 21; // triangle
						break;
					case 4:
						elmType = 25; // quadrilateral
						break;
					case 6:
						elmType = 32; // prism
						break;
					case 8:
						elmType = 33; // hexahedron
						break;
					default:
						throw new DfsException("Element with invalid number of nodes encountered");
				}
				elementType[i] = elmType;
				nodesPerElmt[i] = row.Length;
				connectivityArrayLength += row.Length;
			}

			// All rows are flattened into one array. Example: a triangle and a quad give 3+4=7
			// entries, and nodesPerElmt is [3,4].
			connectivityArray = new int[connectivityArrayLength];
			int index = 0;
			for (int i = 0; i < elementType.Length; i++)
			{
				int[] row = _connectivity[i];
				for (int j = 0; j < row.Length; j++)
				{
					connectivityArray[index++] = row[j];
				}
			}
		}

		private DfsBuilder SetupBuilder()
		{
			// The z quantity is created here from the current unit, so SetZUnit must be called
			// before creating the file.
			_zQuantity = new eumQuantity(eumItem.eumIBathymetry, _zUnit);
			DfsFactory factory = new DfsFactory();

			DfsBuilder builder = DfsBuilder.Create(FileTitle, ApplicationTitle, ApplicationVersion);

			builder.SetDataType(2001);

			builder.SetGeographicalProjection(_dfsProjection);

			if (_timeAxis != null)
				builder.SetTemporalAxis(_timeAxis);
			else
				builder.SetTemporalAxis(
					factory.CreateTemporalEqCalendarAxis(eumUnit.eumUsec, _startDateTime, 0,
					                                     _timeStepInSeconds));

			// The delete value for float data is 1e-35.
			builder.DeleteValueFloat = 1e-35f;

			int nVerticalLayers;

			switch (_dfsuFileType)
			{
				case DfsuFileType.Dfsu2D:
					builder.AddCustomBlock("MIKE_FM", _x.Length, _connectivity.Length, 2, 0, 0);
					break;
				case DfsuFileType.DfsuVerticalColumn:
					// A vertical column has one element per layer, so the number of layers equals
					// the number of elements.
					nVerticalLayers = _connectivity.Length;
					builder.AddCustomBlock("MIKE_FM", _x.Length, _connectivity.Length, 1, nVerticalLayers, _numberOfSigmaLayers);
					break;
				case DfsuFileType.DfsuVerticalProfileSigma:
					nVerticalLayers = _numberOfSigmaLayers;
					builder.AddCustomBlock("MIKE_FM", _x.Length, _connectivity.Length, 2, nVerticalLayers, _numberOfSigmaLayers);
					break;
				case DfsuFileType.DfsuVerticalProfileSigmaZ:
					// Sigma-z files store the deepest column's layer count as the vertical layer
					// count.
					nVerticalLayers = DfsuUtil.FindMaxNumberOfLayers(DfsuUtil.FindTopLayerElements(_connectivity));
					builder.AddCustomBlock("MIKE_FM", _x.Length, _connectivity.Length, 2, nVerticalLayers, _numberOfSigmaLayers);
					break;
				case DfsuFileType.Dfsu3DSigma:
					nVerticalLayers = _numberOfSigmaLayers;
					builder.AddCustomBlock("MIKE_FM", _x.Length, _connectivity.Length, 3, nVerticalLayers, _numberOfSigmaLayers);
					break;
				case DfsuFileType.Dfsu3DSigmaZ:
					nVerticalLayers = DfsuUtil.FindMaxNumberOfLayers(DfsuUtil.FindTopLayerElements(_connectivity));
					builder.AddCustomBlock("MIKE_FM", _x.Length, _connectivity.Length, 3, nVerticalLayers, _numberOfSigmaLayers);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}


			// Files that are not 2D store node z coordinates as a dynamic item, with one value per
			// node.
			if (_dfsuFileType != DfsuFileType.Dfsu2D)
			{
				var zItem = builder.CreateDynamicItemBuilder();
				zItem.Set("Z coordinate", _zQuantity, DfsSimpleType.Float);
				zItem.SetValueType(DataValueType.Instantaneous);
				zItem.SetAxis(factory.CreateAxisEqD1(eumUnit.eumUmeter, _x.Length, 0, 1));
				zItem.SetReferenceCoordinates(-1e-35f, -1e-35f, -1e-35f);
				zItem.SetOrientation(-1e-35f, -1e-35f, -1e-35f);
				builder.AddDynamicItem(zItem.GetDynamicItemInfo());
			}


			for (int i = 0; i < _dynamicItemData.Count; i++)
			{
				DynamicItemData item = _dynamicItemData[i];

				var itemBuilder = builder.CreateDynamicItemBuilder();
				itemBuilder.Set(item.Name, item.Quantity, DfsSimpleType.Float);
				itemBuilder.SetValueType(DataValueType.Instantaneous);
				itemBuilder.SetAxis(factory.CreateAxisEqD1(eumUnit.eumUmeter, _connectivity.Length, 0, 1));
				itemBuilder.SetReferenceCoordinates(-1e-35f, -1e-35f, -1e-35f);
				itemBuilder.SetOrientation(-1e-35f, -1e-35f, -1e-35f);
				builder.AddDynamicItem(itemBuilder.GetDynamicItemInfo());
			}
			return builder;
		}

		/// <summary>
		/// Creates the dfsu file
		/// </summary>
		/// <param name="filename">Path to file to create</param>
		public DfsuFile CreateFile(string filename)
		{
			// Validation happens before anything is written, so no file is created when the setup
			// is invalid.
			Validate(true);

			int[] elementType;
			int[] nodesPerElmt;
			int[] connectivityArray;
			SetupConnectivityArrays(out elementType, out nodesPerElmt, out connectivityArray);

			DfsBuilder builder = SetupBuilder();

			builder.CreateFile(filename);

			return CreateDfsu(builder, elementType, nodesPerElmt, connectivityArray);
		}

		/// <summary>
		/// Creates the dfsu in a stream (e.g. memory stream) Usefull for live data.
		/// That is data which can be written to the stream and subsequently read while writing.
		/// </summary>
		public DfsuFile CreateStream(Stream stream)
		{
			Validate(true);

			int[] elementType;
			int[] nodesPerElmt;
			int[] connectivityArray;
			SetupConnectivityArrays(out elementType, out nodesPerElmt, out connectivityArray);

			DfsBuilder builder = SetupBuilder();
			// The time step count goes into the stream header. If it was never set, Int32.MinValue
			// is written.
			builder.SetNumberOfTimeSteps(_numberOfTimeSteps);

			builder.CreateStream(stream);

			return CreateDfsu(builder, elementType, nodesPerElmt, connectivityArray);
		}

		private DfsuFile CreateDfsu(DfsBuilder dfsBuilder, int[] elementType, int[] nodesPerElmt, int[] connectivityArray)
		{
			eumQuantity intQuantity = new eumQuantity(eumItem.eumIIntegerCode, eumUnit.eumUintCode);
			eumQuantity quantityHorizontal = new eumQuantity(eumItem.eumIEasting, eumUnit.eumUmeter);

			// Coordinates are written as longitude degrees for a valid geographical projection,
			// and as easting meters otherwise.
			if (MapProjection.IsValid(_dfsProjection.WKTString) && MapProjection.IsGeographical(_dfsProjection.WKTString))
				quantityHorizontal = new eumQuantity(eumItem.eumILongitude, eumUnit.eumUlongitudedegree);

			IDfsStaticItem nodeIdItem = dfsBuilder.AddStaticItem("Node id", intQuantity, _nodeIds);
			IDfsStaticItem xItem = dfsBuilder.AddStaticItem("X-coord", quantityHorizontal, _x);
			IDfsStaticItem yItem = dfsBuilder.AddStaticItem("Y-coord", quantityHorizontal, _y);
			IDfsStaticItem zItem = dfsBuilder.AddStaticItem("Z-coord", _zQuantity, _z);
			IDfsStaticItem codeItem = dfsBuilder.AddStaticItem("Code", intQuantity, _code);

			IDfsStaticItem elementIdItem = dfsBuilder.AddStaticItem("Element id", intQuantity, _elementIds);

			dfsBuilder.AddStaticItem("Element type", intQuantity, elementType);
			dfsBuilder.AddStaticItem("No of nodes", intQuantity, nodesPerElmt);
			dfsBuilder.AddStaticItem("Connectivity", intQuantity, connectivityArray);

			DfsFile dfsFile = dfsBuilder.GetFile();

			return new DfsuFile(dfsFile, nodeIdItem, xItem, yItem, zItem, codeItem, elementIdItem, _nodeIds, _x, _y, _z, _code,_elementIds,
			                    elementType, _connectivity, _zUnit);
		}

		#region Static create methods

		public static DfsuBuilder Create(DfsuFileType fileType)
		{
			return new DfsuBuilder(fileType);
		}

		#endregion Static create methods

		private class DynamicItemData
		{
			public DynamicItemData(string name, eumQuantity quantity)
			{
				Name = name;
				Quantity = quantity;
			}

			public string Name { get; set; }
			public eumQuantity Quantity { get; set; }
		}
	}
}
