/*
 * Holds one reach of a result network: its name, topology id, direction, grid points with
 * chainages, digitised coordinate points and the indices of its end nodes. Grid points and digi
 * points are created empty on first read, so callers can fill them before use. Chainage queries
 * map a data item's IndexList onto the grid points. They do this either directly or shifted one
 * point down or up and clamped to the reach ends. The integer overloads first look the data item
 * up in the inherited _dataItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    [Guid("D5444BF3-42EF-4ff0-9D92-00B170B55A49")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Res1DReach : Res1DAbstractDataSet, IRes1DReach
    {
        private string _name;
        private DirectionTypes _directionType;
        private string _topoID;
        private IRes1DGridPoints _gridPoints;
        private ICoordinateSequence _digiPoints;
        private int _startNodeIndex = -1; // -1 means; not found.
        private int _endNodeIndex = -1;

        [DataMember(Name = "Name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Reference to IRes1DNodes.StartNodeIndex
        /// </summary>
        public int StartNodeIndex
        {
            get { return _startNodeIndex; }
            set { _startNodeIndex = value; }
        }

        /// <summary>
        /// Reference to IRes1DNodes.EndNodeIndex
        /// </summary>
        public int EndNodeIndex
        {
            get { return _endNodeIndex; }
            set { _endNodeIndex = value; }
        }

        /// <summary>
        /// Absolute difference between the last and first grid point chainage, so a reach running
        /// from 1200 down to 200 still gives 1000; needs at least one grid point.
        /// </summary>
        public double Length => Math.Abs(_gridPoints[_gridPoints.Count - 1].Chainage - _gridPoints[0].Chainage);

        [DataMember(Name = "DirectionType")]
        public DirectionTypes DirectionType
        {
            get { return _directionType; }
            set { _directionType = value; }
        }

        public bool ReverseDirection => DirectionType == DirectionTypes.Negative;

        double INetworkReach.MaximumDx => -1;

        [DataMember(Name = "TopoId")]
        public string TopoID
        {
            get { return _topoID; }
            set { _topoID = value; }
        }

        [DataMember(Name = "GridPoints")]
        public IRes1DGridPoints GridPoints
        {
            // The getter never returns null: an empty Res1DGridPoints is created and kept on first
            // read.
            get { return _gridPoints ?? (_gridPoints = new Res1DGridPoints()); }
            set { _gridPoints = value; }
        }

        IReadOnlyList<INetworkGridPoint> INetworkReach.GridPoints => _gridPoints;

        /// <summary>
        /// A new span is built on each read; Coordinates is null when the digi points are not a
        /// CoordinateList.
        /// </summary>
        public IXYZLocationSpan LocationSpan => new XYZLocationSpan(_name) { Coordinates = _digiPoints as CoordinateList };

        [DataMember(Name = "DigiPoints")]
        public ICoordinateSequence DigiPoints
        {
            // Lazily created as an empty XYZM list passed through CoordinateList.SetSortByM and
            // kept for later reads.
            get { return _digiPoints ?? (_digiPoints = CoordinateList.SetSortByM(CoordinateList.Create(CoordinateType.XYZM))); }
            set { _digiPoints = value; }
        }

        public int ReachListIndex { get; set; }

        [Obsolete]
        public Coords[] GetGridPointCoords()
        {
            var retCoords = new Coords[GridPoints.Count];
            for (var i = 0; i < GridPoints.Count; i++)
            {
                // Only the chainage is kept, narrowed to float in X, with Y and Z zero; the digi
                // point variant below does the same with M.
                retCoords[i] = new Coords((float)GridPoints[i].Chainage, 0, 0); ;
            }
            return retCoords;
        }

        [Obsolete]
        public Coords[] GetDigiPointCoords()
        {
            var retCoords = new Coords[DigiPoints.Count];
            for (var i = 0; i < DigiPoints.Count; i++)
            {
                retCoords[i] = new Coords((float)DigiPoints[i].M, 0, 0);
            }
            return retCoords;
        }

        /// <param name="chainage"></param>
        public int GridPointIndexForChainage(double chainage)
        {
            // Finds the grid point nearest to chainage and accepts it if the gap is under 0.01
            // absolute or under 0.0001 times the absolute chainage, else returns -1. Example:
            // chainage 500 with nearest point 500.03 fails the absolute test but passes 0.03 <
            // 0.05; chainage 100 with 100.03 fails both.
            const double eps_abs = 0.01;
            const double eps_rel = 0.0001;

            var eps = double.MaxValue;
            var index = -1;
            for (var i = 0; i < GridPoints.Count; i++)
            {
                var e = Math.Abs(GridPoints[i].Chainage - chainage);
                // The strict comparison keeps the earliest of equally near points; with no grid
                // points eps stays MaxValue and the result is -1.
                if (e < eps)
                {
                    eps = e;
                    index = i;
                }
            }
            if (eps < eps_abs) return index;
            var reps = Math.Abs(chainage);
            return eps < eps_rel * reps ? index : -1;
        }

        /// <param name="dataItem"></param>
        public double[] GetChainages(IDataItem dataItem)
        {
            // Structure reach items are accepted as well as plain reach items; any other group
            // throws.
            if (dataItem.ItemTypeGroup != ItemTypeGroup.ReachItem && dataItem.ItemTypeGroup != ItemTypeGroup.ReachStructureItem)
                throw new ArgumentException("DataItem must be in ItemTypeGroup ReachItem", "dataItem");

            var retVals = new double[dataItem.NumberOfElements];
            for (var i = 0; i < dataItem.NumberOfElements; i++)
            {
                // IndexList maps the data item's element i to a grid point index on this reach.
                var index = dataItem.IndexList[i];
                retVals[i] = GridPoints[index].Chainage;
            }
            return retVals;
        }

        public double[] GetChainages(int dataItemIndex)
        {
            // Looks the data item up by its position in the inherited _dataItems.
            return GetChainages(_dataItems[dataItemIndex]);
        }

        public double[] GetLowerLimitChainages(IDataItem dataItem)
        {
            return GetOffsettedChainage(dataItem, -1);
        }

        public double[] GetLowerLimitChainages(int dataItemIndex)
        {
            return GetLowerLimitChainages(_dataItems[dataItemIndex]);
        }

        public double[] GetUpperLimitChainages(IDataItem dataItem)
        {
            return GetOffsettedChainage(dataItem, 1);
        }

        public double[] GetUpperLimitChainages(int dataItemIndex)
        {
            return GetUpperLimitChainages(_dataItems[dataItemIndex]);
        }

        public virtual bool IsStructureReach => false;

        private double[] GetOffsettedChainage(IDataItem dataItem, int indexOffset)
        {
            var retVals = new double[dataItem.NumberOfElements];
            var maxIndex = _gridPoints.Count - 1;
            for (var i = 0; i < retVals.Length; i++)
            {
                var index = dataItem.IndexList[i] + indexOffset;
                // Clamping keeps neighbours inside the reach: with 5 grid points and IndexList [0,
                // 2, 4], offset -1 gives indices 0, 1, 3 and offset +1 gives 1, 3, 4.
                index = Math.Min(maxIndex, Math.Max(0, index));
                retVals[i] = _gridPoints[index].Chainage;
            }
            return retVals;
        }

        public override string ToString()
        {
            // Shows the id with the M values of the first and last digi points, so digi points
            // must be set and non-empty.
            return "Res1DReach: " + _id + " (" + _digiPoints.First().M + "-" + _digiPoints.Last().M + ")";
        }
    }
}
