/*
 * Reopens an existing result file for editing so that new time steps can be written from a given
 * start date. Prepare rejects a read-only file, builds the node, reach and catchment item groups,
 * then opens the file, checks its version and copies its start time, end time and projection into
 * the result data. One running index then matches each dynamic item, in the order node, reach,
 * catchment and global, against the file item at the same position, checking element count and
 * quantity and setting a unit conversion where units differ. Last, it binary-searches the file's
 * time axis for the start date and moves the file to that step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
	/// <summary>
	/// Bridge for append result files
	/// </summary>
	internal class Res1DAppendBridge : Res1DBridge
	{
		#region Private fields

		/// <summary>
		/// Used only at the end of Prepare, to choose the time step in the existing file where
		/// writing resumes.
		/// </summary>
		private readonly DateTime _startDate;

		#endregion
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="Res1DAppendBridge" /> class.
		/// </summary>
		/// <param name="resultData">The result data.</param>
		/// <param name="startDate">The start date for appending</param>
		public Res1DAppendBridge(ResultData resultData, DateTime startDate)
			: base(resultData)
		{
			_startDate = startDate;
		}

		#endregion

		#region Override methods

		/// <summary>
		/// Prepares the bridge
		/// </summary>
		/// <param name="diagnostics">The diagnostics.</param>
		public override void Prepare(IDiagnostics diagnostics)
		{
			// A file that is already open means Prepare has already run, so a repeat call does
			// nothing.
			if (_dfsFile != null)
			{
				return;
			}

			// Check if the file exists
			if (Util.FileExists(_connection.FilePath))
			{
				// Check if file is read-only
				if ((File.GetAttributes(_connection.FilePath.FullFilePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
				{
					// A read-only file cannot be opened for editing, so Prepare stops here.
					diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_FileIsReadOnly", _connection.FilePath.Path));
					return;
				}
			}
			else
			{
				diagnostics.RuntimeError(new DiagnosticItemID("RES_ERR_AppendFileNotExist", _connection.FilePath.Path));
			}

			List<DataItemCollectionInfo> nodeDataItems;
			List<DataItemCollectionInfo> reachDataItems;
			List<DataItemCollectionInfo> catchmentDataItems;

			// Each list entry holds the data items of one quantity group together with their
			// indices; their counts, plus the global items, give the expected number of file
			// items.
			CreateDynamicItemInfos(out nodeDataItems, out reachDataItems, out catchmentDataItems);
			int totalCount = nodeDataItems.Count;
			totalCount += reachDataItems.Count;
			totalCount += catchmentDataItems.Count;
			totalCount += _resultData.GlobalData.DataItems.Count;

			if (totalCount == 0)
			{
				diagnostics.RuntimeError(new DiagnosticItemID("BR_ERR_NoItems"));
			}

			// Open the file for editing
			IDfsParameters parameters = DfsFileFactory.CreateDefaultParameters();
			_dfsFile = DfsFileFactory.DfsGenericOpenEdit(_connection.FilePath.FullFilePath, parameters);

			// Sized from the items actually in the file, not from totalCount, so there is one slot
			// per file item.
			_predefItemData = new IDfsItemData<float>[_dfsFile.ItemInfo.Count];

			// Check file result file version
			float version = GetFloat(ReadStaticItemNext("Version", diagnostics, true), 0);
			// The version is read as the first static item; it is compared as a float with
			// RES1D_VERSION.
			if (version != RES1D_VERSION)
			{
				// The file is closed before the mismatch is reported, so it is not left open for
				// editing.
				_dfsFile.Close();
				diagnostics.RuntimeError(
					"RES_ERR_AppendFileVersionMismatch",
					  version.ToString("0.00", CultureInfo.InvariantCulture),
					  RES1D_VERSION.ToString("0.00", CultureInfo.InvariantCulture),
					  _connection.FilePath.Path);
			}

			// Set start time info
			_resultData.StartTime = ((IDfsNonEqCalendarAxis)_dfsFile.FileInfo.TimeAxis).StartDateTime;
			// The end time is the start time plus the span of the non-equidistant time axis in
			// seconds.
			_resultData.EndTime = _resultData.StartTime.AddSeconds(_dfsFile.FileInfo.TimeAxis.TimeSpanInSeconds());
			_resultData.ProjectionString = _dfsFile.FileInfo.Projection.WKTString;

			//////////////////////////////////////////
			// Checks file items against proposed items
			// Check number of items
			if (totalCount != _dfsFile.ItemInfo.Count)
			{
				diagnostics.RuntimeError(new DiagnosticItemID("RES_ERR_AppendFileItemMisMatch", _connection.FilePath.Path));
			}

			// Creating dynamic items
			_dynamicItems = new IDynamicItem[totalCount];
			// Starts at -1 and is incremented before each use, so the first group gets 0. It runs
			// on through all four loops, so dynamic item k is always checked against file item k.
			int index = -1;
			foreach (DataItemCollectionInfo tuple in nodeDataItems)
			{
				index++;
				var ditemNodeStructure = new DataItemCollection(ItemTypeGroup.NodeItem, tuple.DataItems);
				ditemNodeStructure.IndexList = tuple.Indices;
				_dynamicItems[index] = ditemNodeStructure;
				// The first item stands for the whole group: its description, quantity and unit
				// are used for the collection and for the checks below.
				IDataItem firstItem = tuple.DataItems[0];
				ditemNodeStructure.QuantityDescription = firstItem.Quantity.Description;

				// Perform checks
				// Number of elements
				if (tuple.DataItems.Count != _dfsFile.ItemInfo[index].ElementCount)
				{
					diagnostics.RuntimeError(new DiagnosticItemID("RES_ERR_AppendNodeQuantitySizeMismatch", _connection.FilePath.Path, tuple.DataItems[0].Quantity.Description));
				}

				// Check quantity type
				if (tuple.DataItems[0].Quantity.EumQuantity.Item != _dfsFile.ItemInfo[index].Quantity.Item)
				{
					diagnostics.RuntimeError(new DiagnosticItemID("RES_ERR_AppendQuantityMismatch", _connection.FilePath.Path));
				}

				// Change unit if not equal
				if (_dfsFile.ItemInfo[index].Quantity.Unit != firstItem.Quantity.EumQuantity.Unit)
				{
					// Make unit conversion
					_dfsFile.ItemInfo[index].SetUnitConversion(UnitConversionType.FreeConversion, firstItem.Quantity.EumQuantity.Unit);
				}
			}
			foreach (DataItemCollectionInfo tuple in reachDataItems)
			{
				index++;
				var ditemReachStructure = new DataItemReachCollection(tuple.DataItems);
				ditemReachStructure.IndexList = tuple.Indices;
				_dynamicItems[index] = ditemReachStructure;
				IDataItem firstItem = tuple.DataItems[0];
				// For reaches the element count is checked against the collection's Size rather
				// than the number of data items.
				ditemReachStructure.QuantityDescription = firstItem.Quantity.Description;

				// Perform checks
				// Number of elements
				if (ditemReachStructure.Size != _dfsFile.ItemInfo[index].ElementCount)
				{
					diagnostics.RuntimeError(new DiagnosticItemID("RES_ERR_AppendReachQuantitySizeMismatch", _connection.FilePath.Path, tuple.DataItems[0].Quantity.Description));
				}

				// Check quantity type
				if (tuple.DataItems[0].Quantity.EumQuantity.Item != _dfsFile.ItemInfo[index].Quantity.Item)
				{
					diagnostics.RuntimeError(new DiagnosticItemID("RES_ERR_AppendQuantityMismatch", _connection.FilePath.Path));
				}

				// Change unit if not equal
				if (_dfsFile.ItemInfo[index].Quantity.Unit != firstItem.Quantity.EumQuantity.Unit)
				{
					// Make unit conversion
					_dfsFile.ItemInfo[index].SetUnitConversion(UnitConversionType.FreeConversion, firstItem.Quantity.EumQuantity.Unit);
				}
			}

			foreach (DataItemCollectionInfo tuple in catchmentDataItems)
			{
				index++;
				var ditemCatchmentStructure = new DataItemCollection(ItemTypeGroup.CatchmentItem, tuple.DataItems);
				ditemCatchmentStructure.IndexList = tuple.Indices;
				_dynamicItems[index] = ditemCatchmentStructure;
				IDataItem firstItem = tuple.DataItems[0];
				ditemCatchmentStructure.QuantityDescription = firstItem.Quantity.Description;

				// Perform checks
				// Number of elements
				if (tuple.DataItems.Count != _dfsFile.ItemInfo[index].ElementCount)
				{
					diagnostics.RuntimeError(new DiagnosticItemID("RES_ERR_AppendQuantitySizeMismatch", _connection.FilePath.Path, tuple.DataItems[0].Quantity.Description));
				}
		
				// Check quantity type
				if (tuple.DataItems[0].Quantity.EumQuantity.Item != _dfsFile.ItemInfo[index].Quantity.Item)
				{
					diagnostics.RuntimeError(new DiagnosticItemID("RES_ERR_AppendQuantityMismatch", _connection.FilePath.Path));
				}
		
				// Change unit if not equal
				if (_dfsFile.ItemInfo[index].Quantity.Unit != firstItem.Quantity.EumQuantity.Unit)
				{
					// Make unit conversion
					_dfsFile.ItemInfo[index].SetUnitConversion(UnitConversionType.FreeConversion, firstItem.Quantity.EumQuantity.Unit);
				}
			}

			// 1D global
			foreach (IDataItem dItem in _resultData.DataItems)
			{
				// Only items outside the node, catchment and reach groups get a single-instance
				// dynamic item here, after all grouped items.
				if (dItem.ItemTypeGroup != ItemTypeGroup.NodeItem && dItem.ItemTypeGroup != ItemTypeGroup.CatchmentItem &&
					dItem.ItemTypeGroup != ItemTypeGroup.CatchmentSurfaceItem && dItem.ItemTypeGroup != ItemTypeGroup.ReachItem && dItem.ItemTypeGroup != ItemTypeGroup.ReachStructureItem)
				{
					index++;
					// Unlike the groups above, each of these items becomes its own dynamic item.
					_dynamicItems[index] = new DataItemInstance(dItem) { QuantityDescription = dItem.Quantity.Description };

					// Perform checks
					// Number of elements
					if (dItem.NumberOfElements != _dfsFile.ItemInfo[index].ElementCount)
					{
						if (dItem.ItemTypeGroup == ItemTypeGroup.ReachItem || dItem.ItemTypeGroup == ItemTypeGroup.ReachStructureItem)
						{
							diagnostics.RuntimeError(new DiagnosticItemID("RES_ERR_AppendReachQuantitySizeMismatch", _connection.FilePath.Path, _resultData.Reaches[dItem.NumberWithinGroup].LocationSpan().ID, dItem.Quantity.Description));
						}
						else
						{
							diagnostics.RuntimeError(new DiagnosticItemID("RES_ERR_AppendQuantitySizeMismatch", _connection.FilePath.Path, dItem.Quantity.Description));
						}
					}
			
					// Check quantity type
					if (dItem.Quantity.EumQuantity.Item != _dfsFile.ItemInfo[index].Quantity.Item)
					{
						diagnostics.RuntimeError(new DiagnosticItemID("RES_ERR_AppendQuantityMismatch", _connection.FilePath.Path));
					}
			
					// Change unit if not equal
					if (_dfsFile.ItemInfo[index].Quantity.Unit != dItem.Quantity.EumQuantity.Unit)
					{
						// Make unit conversion
						_dfsFile.ItemInfo[index].SetUnitConversion(UnitConversionType.FreeConversion, dItem.Quantity.EumQuantity.Unit);
					}
				}
			}

			// Find index of start date
			var lazyList = new DataReaderLazy.DateTimeLazyListReadTimeOnly(this, _dfsFile.FileInfo.TimeAxis.NumberOfTimeSteps);

			// BinarySearch returns the index on an exact match, otherwise the bitwise complement
			// of the index where the date would be inserted.
			int indexIfAppend = lazyList.BinarySearch(_startDate);
			if (indexIfAppend >= 0) //exists
			{
				// The start date equals an existing time step, so the file is positioned at that
				// step.
				_dfsFile.FindTimeStep(indexIfAppend);
				return;
			}
			
			// Example: steps at t0, t1, t2 and a start date between t0 and t1 give ~1, so
			// nextIndex is 1.
			int nextIndex = ~indexIfAppend;
			// A date strictly between two existing steps moves the file to the first step after
			// it.
			if (0 < nextIndex && nextIndex < lazyList.Count)
			{
				_dfsFile.FindTimeStep(nextIndex);
				return;
			}
			
			// nextIndex 0 means the start date is before the file's first time step, so there is
			// nothing to append after.
			if (nextIndex == 0)
			{
				diagnostics.RuntimeError(new DiagnosticItemID("RES_ERR_AppendFileStartTime", _connection.FilePath.Path));
				// Returning here leaves the file open but with no time step selected.
				return;
			}

			// last index
			_dfsFile.FindTimeStep(nextIndex);
		}
		#endregion
	}
}
