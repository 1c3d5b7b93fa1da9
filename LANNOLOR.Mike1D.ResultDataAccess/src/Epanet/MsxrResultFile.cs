/*
 * Reads a binary water-quality result file with one float per node or link for each species and
 * reporting period. OpenFile opens a shared read-only stream and reader. ReadResultFileHeader
 * parses the prolog from the start of the file: magic number, version, element counts, species
 * count, reporting step, element IDs, species IDs and 16-byte unit strings. It also reads the
 * 16-byte epilog at the end and builds the node, link, species and item tables.
 * ReadItemTimestepData then seeks straight to one item's block in one period, so it needs the
 * header read first. CloseFile disposes the stream and reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    public class MsxrResultFile
    {
        /// <summary>
        /// Numeric values equal the element-type index used in InitDynItemsDef, through
        /// ItemNo2ItemType: 0 is nodes, 1 is links.
        /// </summary>
        public enum MsxrItemType
        {
            Undefined = -1,
            NodeWaterQuality = 0,
            LinkWaterQuality = 1,
        }

        /// <summary>
        /// GetNetworkTypeIndexInFile turns these into indexes into _elemTypeNum: Node is 0, Link is
        /// 1.
        /// </summary>
        public enum MsxrPrologItemType
        {
            Undefined = -1,
            Node = 0,
            Link = 1
        }

        /// <summary>
        /// Epilog is a struct, so this holds the copy taken at open time; the magic number later
        /// read into _msxrFileEpilogItem does not appear here.
        /// </summary>
        public struct MsxResultFile
        {
            public FileStream PFile;
            public MsxrFileEpilogItem Epilog;

            public MsxResultFile(FileStream pFile, MsxrFileEpilogItem epilog)
            {
                PFile = pFile;
                Epilog = epilog;
            }
        }

        public struct MsxrFileEpilogItem
        {
            public int MagicNumber;
        }

        /// <summary>
        /// ItemIDNo receives the element count of the element's type, not a per-element number.
        /// </summary>
        public struct MsxrPrologItems
        {
            public string IDString;
            public int ItemIDNo;
            public int IDLength;
        }

        /// <summary>
        /// OffsetPerPeriod is the byte offset of this item inside one reporting period's block of
        /// results.
        /// </summary>
        public struct MsxrDynItemDef
        {
            public MsxrItemType ItemType;
            public int DataBytes;
            public long OffsetPerPeriod;
            public string Species;
        }

        /// <summary>
        /// Keys are 1-based item numbers: 1 to S are node items and S+1 to 2S are link items, for S
        /// species.
        /// </summary>
        public Dictionary<int, MsxrItemType> ResultItemNoType { get; private set; }

        /// <summary>
        /// Same 1-based keys; items whose species name is null or empty are left out.
        /// </summary>
        public Dictionary<int, string> ResultItemNoSpecies { get; private set; }

        public Dictionary<string, string> ResultSpeciesUnits { get { return _speciesUnits; } }


        /// <summary>
        /// Set to twice the species count in InitDynItemsDef, one node item and one link item per
        /// species.
        /// </summary>
        private int _noItem;
        private int _noTimeSteps;
        private List<NodeItem> _nodeItems;
        private List<LinkItem> _linkItems;
        private List<SpeciesItem> _specieItems;

        private readonly string _filePath;
        private List<MsxrDynItemDef> _msxrItemDefs;
        /// <summary>
        /// Element counts from the prolog: index 0 holds nodes and index 1 holds links.
        /// </summary>
        private List<int> _elemTypeNum;
        private int _speciesNum;
        /// <summary>
        /// Maps each species ID to its byte length in the file; a repeated ID is kept once, with
        /// its first length, and key positions from ElementAt serve as species indexes.
        /// </summary>
        private Dictionary<string, int> _speciesIDs;
        private Dictionary<string, string> _speciesUnits;
        private List<MsxrPrologItems> _prologItems;


        public int ItemNo { get { return _noItem; } }
        public int NoOfTimeSteps { get { return _noTimeSteps; } }
        public int NoOfNodes { get; private set; }
        public int NoOfLinks { get; private set; }
        public int NoOfSpecies { get; private set; }

        /// <summary>
        /// Comes from the prolog; StartTime below comes from the epilog.
        /// </summary>
        public int TimeStep { get { return _headerInfo.ReportingTimeStep; } }
        public int StartTime { get { return _headerInfo.ReportingStartTime; } }

        public string ResultFileWarning { get; private set; }
        

        public List<NodeItem> NodeItems { get { return _nodeItems; } }
        public List<LinkItem> LinkItems { get { return _linkItems; } }
        public List<SpeciesItem> SpeciesItems { get { return _specieItems; } }

        public string FilePath { get { return _filePath; } }

        public MsxrResultFile(string filePath)
        {
            _filePath = filePath;
        }

        /// <summary>
        /// Zero returns silently; any other code is cast to EpanetError and thrown with its text
        /// from ResxResultFile.EpanetErrorToString and the enum name.
        /// </summary>
        internal void CheckReturnCode(int rc)
        {
            if (rc != 0)
            {
                EpanetError epanetError = (EpanetError)rc;
                string epanetErrorString = ResxResultFile.EpanetErrorToString(epanetError);
                throw new EpanetResultFileException(epanetError, epanetErrorString + " (" + epanetError + ")");
            }
        }

        /// <summary>
        /// As above, but appends the extra text after a colon, which callers use for the file path.
        /// </summary>
        internal void CheckReturnCode(int rc, string add)
        {
            if (rc != 0)
            {
                EpanetError epanetError = (EpanetError)rc;
                string epanetErrorString = ResxResultFile.EpanetErrorToString(epanetError);
                throw new EpanetResultFileException(epanetError, epanetErrorString + " (" + epanetError + "): " + add);
            }
        }

        /// <summary>
        /// CanRead turns false once the stream is disposed, so a closed file reports false.
        /// </summary>
        public bool IsOpen()
        {
            return (_fileStream != null) && _fileStream.CanRead;
        }

        /// <summary>
        /// The existence check gives a FileNotFoundException for a missing file; any other open
        /// failure comes back as FErrOpen and is thrown by CheckReturnCode.
        /// </summary>
        public void OpenFile()
        {
            if (!File.Exists(_filePath))
            {
                throw new FileNotFoundException(_filePath);
            }

            EpanetError epanetError = MsxrResultFileOpenExisting(_filePath);
            CheckReturnCode((int)epanetError, _filePath);
        }

        private FileStream _fileStream;
        private BinaryReader _binReader;
        private MsxrFileEpilogItem _msxrFileEpilogItem;
        private MsxResultFile _msxResultFile;
        private MsxrResultHeaderInfo _headerInfo;
        /// <summary>
        /// Any exception while creating the stream or reader disposes whatever exists and becomes
        /// FErrOpen instead of propagating.
        /// </summary>
        private EpanetError MsxrResultFileOpenExisting(string pathName)
        {
            try
            {
                _fileStream = new FileStream(pathName, FileMode.Open, FileAccess.Read, FileShare.Read);
                _binReader = new BinaryReader(_fileStream);
                _msxrFileEpilogItem = new MsxrFileEpilogItem();
                _msxResultFile = new MsxResultFile(_fileStream, _msxrFileEpilogItem);
                return EpanetError.FNoError;
            }
            catch
            {
                _fileStream?.Dispose();
                _binReader?.Dispose();
                return EpanetError.FErrOpen;
            }
        }

        /// <summary>
        /// Disposal happens only if the file still exists on disk; if it has been deleted,
        /// FErrClose is thrown and nothing is disposed.
        /// </summary>
        public void CloseFile()
        {
            EpanetError epanetError;
            if (File.Exists(_filePath))
            {
                _fileStream.Dispose();
                _binReader.Dispose();
                epanetError = EpanetError.FNoError;
            }
            else
            {
                epanetError = EpanetError.FErrClose;
            }
            CheckReturnCode((int)epanetError);
        }

        /// <summary>
        /// Expects the stream at its start, as OpenFile leaves it, because the prolog is read
        /// sequentially; it rewinds at the end, so a second call parses the prolog again.
        /// </summary>
        public void ReadResultFileHeader(int includeDynPart=1)
        {
            _headerInfo = MsxrResultReadHeader(includeDynPart);
            EpanetError epanetError = EpanetError.FNoError;
            // The epilog is the last 16 bytes: reporting start time, number of periods, an int
            // that is skipped, and the magic number.
            _fileStream.Seek(-16, SeekOrigin.End);
            _headerInfo.ReportingStartTime = _binReader.ReadInt32();
            _noTimeSteps = _binReader.ReadInt32();
            _binReader.ReadInt32();

            _msxrFileEpilogItem.MagicNumber = _binReader.ReadInt32();
            // A magic number mismatch is only recorded here; the item tables below are still
            // built, and the stream is disposed at the end before the error is raised.
            if (_headerInfo.MagicNumber != _msxrFileEpilogItem.MagicNumber)
            {
                epanetError = EpanetError.FErrMagicnum;
            }
            // Rewinds to the start; everything after this is built from memory, not from the
            // stream.
            _fileStream.Seek(0, SeekOrigin.Begin);

            // These tables rely on _msxrItemDefs, which MsxrResultReadHeader filled through
            // InitDynItemsDef.
            ResultItemNoType = ResultItemNoToQuantityType(_headerInfo);
            ResultItemNoSpecies = ResultItemNoToSpecies(_headerInfo);
            _nodeItems = GetPrologNodeItems(_headerInfo);
            _linkItems = GetPrologLinkItems(_headerInfo);
            _specieItems = GetPrologSpeciesItems(_headerInfo);
            this.NoOfNodes = NodeItems.Count;
            this.NoOfLinks = LinkItems.Count;
            this.NoOfSpecies = SpeciesItems.Count;
            
            // The error is raised only after all tables are built, so the counts stay filled in
            // even when the magic numbers differ.
            if (epanetError != EpanetError.FNoError)
            {
                _fileStream.Dispose();
                _binReader.Dispose();
                CheckReturnCode((int)epanetError, _filePath);
            }
        }

        /// <summary>
        /// itemNo is 1-based and must be between 1 and ItemNo, e.g. 1 to 4 for two species; when a
        /// check fails an empty array comes back and nothing is thrown.
        /// </summary>
        public float[] ReadItemTimestepData(int itemNo, int indexOfTimestep)
        {
            var reVal = new float[0];
            if (itemNo > 0 && _noItem >= itemNo && indexOfTimestep < _noTimeSteps)
            {
                reVal = GetItemValues(itemNo, indexOfTimestep);
            }
            return reVal;
        }

        internal const int MagNum16 = 516110000;
        /// <summary>
        /// Reads the prolog in file order, so the order of reads here must match the file layout.
        /// </summary>
        private MsxrResultHeaderInfo MsxrResultReadHeader(int includeDynPart)
        {
            _headerInfo = new MsxrResultHeaderInfo();
            _headerInfo.MagicNumber = _binReader.ReadInt32();
            _headerInfo.Version = _binReader.ReadInt32();

            // Always two element types, nodes then links, whatever the magic number.
            var netTypeNum = GetNetworkTypeNumber(_headerInfo.MagicNumber);
            _headerInfo.NumberNetworkElementType = netTypeNum;

            _elemTypeNum = new List<int>(netTypeNum);
            for (int i = 0; i < netTypeNum; i++)
            {
                // Each element needs at least its 4-byte ID length, so a count needing more bytes
                // than remain is rejected.
                int iDefinedElemNum = ReadCount(4);
                _elemTypeNum.Add(iDefinedElemNum);
            }

            // Each species needs at least a 4-byte ID length and a 16-byte unit field, hence 20
            // bytes per unit.
            _speciesNum = ReadCount(20);
            _headerInfo.ReportingTimeStep = _binReader.ReadInt32();
            _prologItems = new List<MsxrPrologItems>();
            for (int i = 0; i < netTypeNum; i++)
            {
                int numberOfNetworkElements = GetNetElementCount(_headerInfo, i);
                if (numberOfNetworkElements > 0)
                {
                    for (int ii = 0; ii < numberOfNetworkElements; ii++)
                    {
                        // The ID length is checked against the remaining bytes before those ID
                        // bytes are read.
                        int nodeIdLength = ReadCount(1);
                        var networkElementProlog = new MsxrPrologItems();
                        networkElementProlog.ItemIDNo = numberOfNetworkElements;
                        networkElementProlog.IDLength = nodeIdLength;
                        var id = _binReader.ReadBytes(nodeIdLength);
                        var idString = Encoding.UTF8.GetString(id);
                        // Trailing NUL padding is trimmed from element IDs; species IDs below are
                        // kept as read.
                        networkElementProlog.IDString = idString.TrimEnd('\0');
                        _prologItems.Add(networkElementProlog);
                    }
                }
            }


            _speciesIDs = new Dictionary<string, int>();
            for (int i = 0; i < _speciesNum; i++)
            {
                var idLength = ReadCount(1);
                
                var idString = Encoding.UTF8.GetString(_binReader.ReadBytes(idLength));
                if (!_speciesIDs.ContainsKey(idString))
                {
                    _speciesIDs.Add(idString, idLength);
                }
                
            }

            _speciesUnits = new Dictionary<string, string>();
            for (int i = 0; i < _speciesNum; i++)
            {
                // Units take a fixed 16-byte field cut at the first zero byte; a field with no
                // zero uses all 16 bytes.
                byte[] qualUnits = _binReader.ReadBytes(16);
                int terminatorIndex = Array.IndexOf(qualUnits, (byte)0);
                string unitString = Encoding.UTF8.GetString(qualUnits, 0, terminatorIndex >= 0 ? terminatorIndex : qualUnits.Length);
                // Pairs the i-th unit with the i-th species key, so it depends on the species loop
                // above having added keys in file order.
                var idString = _speciesIDs.Keys.ElementAt(i);
                if (!_speciesUnits.ContainsKey(idString))
                {
                    _speciesUnits.Add(idString, unitString);
                }
            }

            // Needs _speciesNum, _speciesIDs and _elemTypeNum, so it must run after they are read.
            InitDynItemsDef(_headerInfo.MagicNumber);
            return _headerInfo;
        }

        /// <summary>
        /// Reads an int count and rejects negative values and values that cannot fit in the
        /// remaining bytes at minBytesPerUnit each; e.g. count 10 at 20 bytes needs 200, so with
        /// 150 bytes left it throws InvalidDataException. The long product avoids int overflow.
        /// </summary>
        private int ReadCount(int minBytesPerUnit)
        {
            int count = _binReader.ReadInt32();
            long remaining = _fileStream.Length - _fileStream.Position;
            if (count < 0 || (long)count * minBytesPerUnit > remaining)
            {
                throw new InvalidDataException("Invalid count " + count + " in result file: " + _filePath);
            }
            return count;
        }
        /// <summary>
        /// Builds item number to type from _msxrItemDefs, using positions 0 to ItemsNo-1.
        /// </summary>
        private Dictionary<int, MsxrItemType> ResultItemNoToQuantityType(MsxrResultHeaderInfo headerInfo)
        {
            var reVal = new Dictionary<int, MsxrItemType>();
            for (int i = 0; i < headerInfo.ItemsNo; i++)
            {
                var qualityVarNo = i + 1;
                if (qualityVarNo <= headerInfo.ItemsNo && qualityVarNo >= 1)
                {
                    var reType = _msxrItemDefs[qualityVarNo - 1].ItemType;
                    reVal.Add(qualityVarNo, reType);
                }
            }
            return reVal;
        }

        private Dictionary<int, string> ResultItemNoToSpecies(MsxrResultHeaderInfo headerInfo)
        {
            var reVal = new Dictionary<int, string>();
            for (int i = 0; i < headerInfo.ItemsNo; i++)
            {
                var qualityVarNo = i + 1;
                if (qualityVarNo <= headerInfo.ItemsNo && qualityVarNo >= 1)
                {
                    var val = _msxrItemDefs[qualityVarNo - 1].Species;
                    if (!String.IsNullOrEmpty(val))
                    {
                        reVal.Add(qualityVarNo, val);
                    }
                }
            }
            return reVal;
        }
        private int GetNetworkTypeNumber(int magicNumber)
        {
            return 2;
        }

        /// <summary>
        /// Lays out one period: all species for nodes, then all species for links, each item taking
        /// 4 bytes per element. With 3 nodes, 2 links and 2 species, items 1 and 2 sit at offsets 0
        /// and 12, items 3 and 4 at 24 and 32, and a period is 40 bytes.
        /// </summary>
        private int InitDynItemsDef(int epilogMagicNumber)
        {
            var netTypeNum = GetNetworkTypeNumber(epilogMagicNumber);
            
            _noItem = _speciesNum * 2;
            _headerInfo.ItemsNo = _noItem;
            _msxrItemDefs = new List<MsxrDynItemDef>(_noItem);
            long periodSize = 0;
            int iterNo = 0;
            for (int i = 0; i < netTypeNum; i++)
            {
                for (int ii = 0; ii < _speciesNum; ii++)
                {
                    var itemNo2ItemType = ItemNo2ItemType(epilogMagicNumber, i);
                    MsxrDynItemDef itemDef;
                    itemDef.ItemType = itemNo2ItemType;
                    itemDef.DataBytes = 4;
                    itemDef.OffsetPerPeriod = periodSize;
                    itemDef.Species = _speciesIDs.Keys.ElementAt(ii);
                    _msxrItemDefs.Add(itemDef);
                    iterNo++;
                    periodSize += (long)itemDef.DataBytes * GetNetworkElementNumberOfItemType(epilogMagicNumber, itemDef.ItemType);
                }
            }
            return iterNo;
        }

        /// <summary>
        /// Node IDs are the first _elemTypeNum[0] prolog entries.
        /// </summary>
        private List<NodeItem> GetPrologNodeItems(MsxrResultHeaderInfo headerInfo)
        {
            var nodeNumber = _elemTypeNum[0];
            var nodes = new List<NodeItem>(nodeNumber);
            for (int i = 0; i < nodeNumber; i++)
            {
                NodeItem item = new NodeItem();
                item.IDString = _prologItems[i].IDString;
                nodes.Add(item);
            }
            return nodes;
        }
        /// <summary>
        /// Link IDs follow the node IDs in _prologItems, hence the nodeNumber offset.
        /// </summary>
        private List<LinkItem> GetPrologLinkItems(MsxrResultHeaderInfo headerInfo)
        {
            var links = new List<LinkItem>();
            var linkNumber = _elemTypeNum[1];
            var nodeNumber = _elemTypeNum[0];
            for (int i = 0; i < linkNumber; i++)
            {
                LinkItem item = new LinkItem();
                item.IDString = _prologItems[nodeNumber+i].IDString;
                links.Add(item);
            }
            return links;
        }
        
        /// <summary>
        /// Each species' unit is looked up by its ID in _speciesUnits.
        /// </summary>
        private List<SpeciesItem> GetPrologSpeciesItems(MsxrResultHeaderInfo headerInfo)
        {
            var speciesNumber = _speciesNum;
            var species = new List<SpeciesItem>();
            for (int i = 0; i < speciesNumber; i++)
            {
                SpeciesItem item = new SpeciesItem();
                item.IDString = _speciesIDs.Keys.ElementAt(i);
                item.Unit = _speciesUnits[item.IDString];
                species.Add(item);
            }
            return species;
        }

        /// <summary>
        /// Number of floats an item holds per period: the node or link count; Undefined gives 0.
        /// </summary>
        private int GetNetworkElementNumberOfItemType(int magicNumber, MsxrItemType itemType)
        {
            int count=0;
            switch (itemType)
            {
                case MsxrItemType.NodeWaterQuality:
                    var idx = GetNetworkTypeIndexInFile(magicNumber, MsxrPrologItemType.Node);
                    if (idx > -1)
                    {
                        count = GetNetElementCount(_headerInfo, idx);
                    }
                    break;

                case MsxrItemType.LinkWaterQuality:
                    idx = GetNetworkTypeIndexInFile(magicNumber, MsxrPrologItemType.Link);
                    if (idx > -1)
                    {
                        count = GetNetElementCount(_headerInfo, idx);
                    }
                    break;
            }
            return count;

        }

        /// <summary>
        /// Indexes at or beyond the element-type count give 0 instead of reading _elemTypeNum.
        /// </summary>
        private int GetNetElementCount(MsxrResultHeaderInfo headerInfo, int networkElementIndexInHeader)
        {
            var count = 0;
            var netNo = GetNetworkTypeNumber(headerInfo.MagicNumber);
            if (netNo > networkElementIndexInHeader)
            {
                count = _elemTypeNum[networkElementIndexInHeader];
            }
            return count;
        }
        private int GetNetworkTypeIndexInFile(int magicNumber, MsxrPrologItemType networkType)
        {
            int reVal = -1;
            switch (networkType)
            {
                case MsxrPrologItemType.Node:
                    reVal = 0;
                    break;
                case MsxrPrologItemType.Link:
                    reVal = 1;
                    break;
            }
            return reVal;
        }

        private MsxrItemType ItemNo2ItemType(int magicNumber, int itemNo)
        {
            var item = MsxrItemType.Undefined;
            switch (itemNo)
            {
                case 0:
                    item = MsxrItemType.NodeWaterQuality;
                    break;
                case 1:
                    item = MsxrItemType.LinkWaterQuality;
                    break;
            }
            return item;
        }
        /// <summary>
        /// Per species: a 4-byte length plus the stored ID length, plus 16 unit bytes for each unit
        /// entry.
        /// </summary>
        private int CalSpeciesDefPrologByteLength()//only propper with unsigned char strdata
        {
            int netLength = 0;
            for (int i = 0; i < _speciesIDs.Count; i++)
            {
                netLength += 4 + _speciesIDs.Values.ElementAt(i);
            }
            netLength += _speciesUnits.Count * 16;
            return netLength;
        }

        /// <summary>
        /// Per element: a 4-byte length plus its ID bytes.
        /// </summary>
        private int CalNetElementDefPrologByteLength()//only propper with unsigned char strdata
        {
            int netLength = 0;
            foreach (var item in _prologItems)
            {
                netLength += 4 + item.IDLength;
            }
            return netLength;
        }
        /// <summary>
        /// Finds the byte position as prolog size plus period index times period size plus the
        /// item's offset, then reads one float per element of the item's type.
        /// </summary>
        private float[] GetItemValues(int itemNo, int indexOfTimeStep)
        {
            MsxrDynItemDef itemDef = _msxrItemDefs[itemNo - 1];
            MsxrItemType itemType = itemDef.ItemType;
            // Results begin after the prolog: 16 bytes of fixed ints (magic, version, species
            // count, reporting step), 4 per element-type count, per element 4 plus its ID length,
            // then per species 4 plus its ID length and 16 unit bytes. For example 3 nodes and 2
            // links with 4-byte IDs and one 2-byte species ID: 16 + 8 + 40 + 4 + 2 + 16 = 86.
            long locP = 16 + _headerInfo.NumberNetworkElementType * 4 + CalNetElementDefPrologByteLength() + CalSpeciesDefPrologByteLength();
            var noEI = GetNetworkElementNumberOfItemType(_headerInfo.MagicNumber, itemType);
            long tsSize = 0;
            // Period size is the sum over all items of element count times 4 bytes: 20 in the
            // one-species example below, where the node item takes 12 and the link item 8.
            for (int i = 0; i < ItemNo; i++)
            {
                tsSize += (long)GetNetworkElementNumberOfItemType(_headerInfo.MagicNumber, _msxrItemDefs[i].ItemType) * _msxrItemDefs[i].DataBytes;
            }
            // Example: item 2, the link item at offset 12, in period 2 sits at 86 + 2 * 20 + 12 =
            // 138, and two floats are read.
            long dynPartPos = (long)indexOfTimeStep * tsSize + itemDef.OffsetPerPeriod;
            _fileStream.Seek(locP + dynPartPos, SeekOrigin.Begin);
            var iValues = new float[noEI];
            for (int i = 0; i < noEI; i++)
            {
                iValues[i] = _binReader.ReadSingle();
            }
            return iValues;
        }
        private int StrLength(int magicNumber)
        {
            return 41; //unsigned char
        }

        /// <summary>
        /// ReportingStartTime is filled from the epilog and ItemsNo by InitDynItemsDef, not from
        /// the prolog.
        /// </summary>
        public struct MsxrResultHeaderInfo
        {
            public int MagicNumber;
            public int Version;
            public int NumberNetworkElementType;
            public int ReportingTimeStep;
            public int ReportingStartTime;
            public int ItemsNo;
        }
        public struct NodeItem
        {
            public string IDString;
        }
        public struct LinkItem
        {
            public string IDString;
        }
        /// <summary>
        /// Pairs a species ID with its unit text from the 16-byte field.
        /// </summary>
        public struct SpeciesItem
        {
            public string IDString;
            public string Unit;
        }
    }
}
