/*
 * Holds one catchment's result data set, with its name, type, shape, area and center point. Its
 * helpers split the inherited DataItems by item type group, picking catchment-level items and the
 * items of one surface with separate filters. The INetworkCatchment ID maps to the inherited Id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;
 
 namespace LANNOLOR.Mike1D.ResultDataAccess
{
	[ComVisible(true)]
	[Guid("5C4751A5-5B4D-49b7-B42B-CBA596BB45D1")]
	[ClassInterface(ClassInterfaceType.None)]
	public class Res1DCatchment : Res1DAbstractDataSet, IRes1DCatchment, INetworkCatchment  
	{
        public string CatchmentName { get; set; }
        public string Type { get; set; }
        IElementSetDefinition _shape;
        public IElementSetDefinition Shape
        {
            get { return _shape; }
            set { _shape = value; }
        }

        double _area;
        public double Area
		{
			get { return _area; }
			set { _area = value; }
		}

        ICoordinate _centerPoint;
        public ICoordinate CenterPoint 
		{ 
			get { return _centerPoint; } 
			set { _centerPoint = value; } 
		}

		#region Methods

		/// <summary>
		/// Returns a new list, so changing it leaves DataItems unchanged; surface items are left
		/// out.
		/// </summary>
		public IList<IDataItem> GetDataItemsExcludingSurfaces()
		{
			var list = new List<IDataItem>();

			foreach (var item in DataItems)
			{
				if (item.ItemTypeGroup == ItemTypeGroup.CatchmentItem)
				{
					list.Add(item);
				}
			}

			return list;
		}

		/// <summary>
		/// Keeps only catchment surface items whose ItemId equals surfaceId by ordinal,
		/// case-sensitive comparison; an unmatched surfaceId gives an empty list.
		/// </summary>
		public IList<IDataItem> GetDataItemsForSurface(string surfaceId)
		{
			var list = new List<IDataItem>();

			foreach (var item in DataItems)
			{
				var isSurfaceType = item.ItemTypeGroup == ItemTypeGroup.CatchmentSurfaceItem;
				var hasSurfaceId = isSurfaceType && item.ItemId.Equals(surfaceId, StringComparison.Ordinal);

				if (isSurfaceType && hasSurfaceId)
				{
					list.Add(item);
				}
			}

			return list;
		}

        #endregion
        string INetworkCatchment.ID 
        { 
            get 
            { 
                return Id; 
            }
        }
    }
}
