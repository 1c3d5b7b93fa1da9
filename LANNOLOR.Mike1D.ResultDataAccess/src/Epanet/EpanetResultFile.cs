using System.Collections.Generic;
using LANNOLOR.EPANetResult.EpanetResultWrapper;

namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    /// <summary>
    /// Binary EPANET result file (.out), read through the result file library wrapper. Usage order
    /// is OpenFile, ReadResultFileHeader, ReadItemTimestepData, CloseFile. Node indices handed out
    /// here (link ends, tank nodes, pump links) count from 1, as in the file.
    /// </summary>
    public class EpanetResultFile
    {
        /// <summary>
        /// Result items in file order; item number = value + 1.
        /// </summary>
        public enum ItemType
        {
            NodeDemand = 0,
            NodeHead,
            NodePressure,
            NodeWaterQuality,
            LinkFlow,
            LinkVelocity,
            LinkHeadlossPer1000Unit,
            LinkAvgWaterQuality,
            LinkStatusCode,
            LinkSetting,
            LinkReactorRate,
            LinkFrictionFactor,
        }

        public struct NodeItem
        {
            public string IDString;
            public float Elevation;
        }

        public struct LinkItem
        {
            public string IDString;
            public int IndexHead;
            public int IndexTail;
            public int TypeCode;
            public float Length;
            public float Diameter;
        }

        public struct TankItem
        {
            public int NodeIndex;
        }

        private readonly EPANetResultFile _file;
        private readonly List<NodeItem> _nodeItems = new List<NodeItem>();
        private readonly List<LinkItem> _linkItems = new List<LinkItem>();
        private readonly List<TankItem> _tankItems = new List<TankItem>();
        private readonly List<PumpEnegyStatistic> _pumpsStatistic = new List<PumpEnegyStatistic>();

        public EpanetResultFile(string filePath)
        {
            _file = new EPANetResultFile(filePath);
        }

        public string FilePath => _file.FilePath;
        public string ResultFileWarning => _file.ResultFileWarning;
        public float PeakDemandCost => _file.PeakDemandCost;
        public int ItemNo => _file.ItemNo;
        public int NoOfTimeSteps => _file.NoOfTimeSteps;
        public int NoOfNodes => _file.NoOfNodes;
        public int NoOfLinks => _file.NoOfLinks;
        public int TimeStep => _file.TimeStep;
        public int Duration => _file.Duration;
        public int StartTime => _file.StartTime;
        public int FlowUnitsOption => _file.Flow_Units_Option;
        public int PressureUnitsOption => _file.Pressure_Units_Option;
        public int WaterQualityOption => _file.Water_Quality_Option;

        /// <summary>
        /// Source tracing node, counted from 1; 0 when there is none.
        /// </summary>
        public int WQSourceTracingNodeIndex => _file.WQ_SourceTracing_NodeIndex;

        public List<NodeItem> NodeItems => _nodeItems;
        public List<LinkItem> LinkItems => _linkItems;
        public List<TankItem> TankItems => _tankItems;

        /// <summary>
        /// Pump energy figures; Index is the pump's link index counted from 1.
        /// </summary>
        public List<PumpEnegyStatistic> PumpsStatistic => _pumpsStatistic;

        public bool IsOpen()
        {
            return _file.IsOpen();
        }

        /// <summary>
        /// A missing file throws FileNotFoundException; a file the library rejects throws
        /// <see cref="EpanetResultFileException"/> with the library's code.
        /// </summary>
        public void OpenFile()
        {
            try
            {
                _file.OpenFile();
            }
            catch (EPANetResultFileException e)
            {
                throw new EpanetResultFileException((EpanetError)(int)e.Error, e.Message);
            }
        }

        public void CloseFile()
        {
            _file.CloseFile();
        }

        public string GetInpFilePath()
        {
            return _file.GetInpFilePath();
        }

        /// <summary>
        /// Reads the header; with includeDynPart 1 also the pump energy figures. The element lists
        /// are refilled from the header on every call.
        /// </summary>
        public EpanetError ReadResultFileHeader(int includeDynPart)
        {
            EpanetError error = (EpanetError)(int)_file.ReadResultFileHeader(includeDynPart);

            _nodeItems.Clear();
            _linkItems.Clear();
            _tankItems.Clear();
            _pumpsStatistic.Clear();
            if (_file.NodeItems != null)
            {
                foreach (var ni in _file.NodeItems)
                    _nodeItems.Add(new NodeItem { IDString = ni.ID_String, Elevation = ni.Elevation });
            }
            if (_file.LinkItems != null)
            {
                // The library hands out zero based node indices.
                foreach (var li in _file.LinkItems)
                    _linkItems.Add(new LinkItem
                    {
                        IDString = li.ID_String,
                        IndexHead = li.Index_Head + 1,
                        IndexTail = li.Index_Tail + 1,
                        TypeCode = li.Type_Code,
                        Length = li.Length,
                        Diameter = li.Diameter
                    });
            }
            if (_file.TankItems != null)
            {
                foreach (var ti in _file.TankItems)
                    _tankItems.Add(new TankItem { NodeIndex = ti.Node_Index + 1 });
            }
            if (_file.PumpsStatistic != null)
                _pumpsStatistic.AddRange(_file.PumpsStatistic);

            return error;
        }

        /// <summary>
        /// Values of item itemNo (from 1) at time step indexOfTimestep (from 0), one per element.
        /// The library numbers items from 0 (the <see cref="ItemType"/> value).
        /// </summary>
        public float[] ReadItemTimestepData(int itemNo, int indexOfTimestep)
        {
            return _file.ReadItemTimestepData(itemNo - 1, indexOfTimestep);
        }
    }
}
