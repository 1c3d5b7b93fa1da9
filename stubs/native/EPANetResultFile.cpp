// Stand-in for the native result file library EPANetResultFile.dll, whose entry points are bound
// by EPANetResultDllAccess and ResxResultDllAccess (part 003). It reads two binary formats.
//
// 1. EPANET result files (.out), public EPANET 2 binary output layout, little endian, 4-byte ints
//    and floats, ids 32 bytes NUL padded:
//      prolog  : int magic (516114521), version, nNodes, nTanks (reservoirs and tanks), nLinks,
//                nPumps, nValves, quality option, trace node, flow units, pressure units,
//                statistics flag, report start, report step, duration (seconds);
//                char[80] title x3; char[260] input file; char[260] report file;
//                char[32] chemical name; char[32] chemical units;
//                char[32] node id x nNodes; char[32] link id x nLinks;
//                int start node x nLinks; int end node x nLinks (1-based); int type x nLinks;
//                int tank node x nTanks (1-based); float tank area x nTanks;
//                float elevation x nNodes; float length x nLinks; float diameter x nLinks
//      energy  : per pump: int link index, float utilization, efficiency, kW/MGal, average kW,
//                peak kW, cost per day; then float peak demand cost
//      dynamic : per reporting period: float x nNodes for demand, head, pressure, quality, then
//                float x nLinks for flow, velocity, headloss, quality, status, setting, reaction
//                rate, friction factor (item numbers 0..11 in that order)
//      epilog  : float bulk, wall, tank and source rates; int nPeriods; int warning; int magic
//    Node indices handed out (link ends, tank nodes) are zero based.
//
// 2. Resx result files (.rsx, demand and tank volume results), the layout that part 010's managed
//    ResxResultFile also reads, little endian:
//      int magic: 516110001 (junctions), 516110002 (tanks, junctions),
//                 516110003 (tanks, junctions, pumps, 41-byte names) or 516120003 (as 516110003,
//                 257-byte names); other values are rejected
//      int version; int count per element type (1, 2 or 3 of them, in the order above);
//      int flow units; int volume units (not for 516110001); int report start; int report step;
//      int duration; names: one fixed-width NUL padded UTF-8 field per element, in type order;
//      int nPeriods;
//      per period, for each item in order, one float per element of the item's type. Items
//      (numbers from 1): 516110001: demand requested, delivered (junctions); 516110002: volume,
//      volume percentage (tanks), demand requested, delivered (junctions); 516110003 and
//      516120003: those four, then pump efficiency, cost, energy (pumps);
//      epilog (516110003 and 516120003 only): int n, float x n;
//      int magic again (a file whose last int differs was not completed).
//
// Error codes follow EPANetError: 0 no error, 1001 illegal time step, 1002 illegal item,
// 2001 read, 2003 open, 2004 close, 2005 invalid file, 2007 seek, 2009 index, 2014 size, 2024 magic number.

#include <cstdint>
#include <cstdio>
#include <cstring>
#include <string>
#include <type_traits>
#include <vector>

namespace
{
    const int32_t F_NO_ERROR = 0;
    const int32_t F_FAIL_DATA = 1000;
    const int32_t F_FAIL_ILLEGEAL_TSTEP = 1001;
    const int32_t F_FAIL_ILLEGEAL_ITEM = 1002;
    const int32_t F_ERR_READ = 2001;
    const int32_t F_ERR_OPEN = 2003;
    const int32_t F_ERR_CLOSE = 2004;
    const int32_t F_ERR_INVALID_FILE = 2005;
    const int32_t F_ERR_SEEK = 2007;
    const int32_t F_ERR_INDEX = 2009;
    const int32_t F_ERR_SIZE = 2014;
    const int32_t F_ERR_MAGICNUM = 2024;

    const int32_t EPANET_MAGIC = 516114521;
    const int ID_SIZE = 32;
    const int NODE_ITEMS = 4;
    const int LINK_ITEMS = 8;
    const long EPILOG_SIZE = 4 * 4 + 3 * 4;

    bool readAt(FILE* f, long offset, void* buf, size_t bytes)
    {
        if (fseek(f, offset, SEEK_SET) != 0)
            return false;
        return bytes == 0 || fread(buf, 1, bytes, f) == bytes;
    }

    long fileSize(FILE* f)
    {
        if (fseek(f, 0, SEEK_END) != 0)
            return -1;
        return ftell(f);
    }

    std::string fixedString(const char* p, size_t width)
    {
        size_t n = 0;
        while (n < width && p[n] != '\0')
            n++;
        return std::string(p, n);
    }

    // ---------------------------------------------------------------- EPANET .out

    // Layout of EPANetResultHeaderInfo (820 bytes).
    struct OutHeaderRaw
    {
        int32_t Magic_Number;
        int32_t Version;
        int32_t Number_Nodes;
        int32_t Number_Reservoirs_Tanks;
        int32_t Number_Links;
        int32_t Number_Pumps;
        int32_t Number_Valves;
        int32_t Water_Quality_Option;
        int32_t Index_Node;
        int32_t Flow_Units_Option;
        int32_t Pressure_Units_Option;
        int32_t Time_Statistics_Flag;
        int32_t Reporting_Start_Time;
        int32_t Reporting_Time_Step;
        int32_t Simulation_Duration;
        char Problem_Title1[80];
        char Problem_Title2[80];
        char Problem_Title3[80];
        char Name_Input_File[260];
        char Name_Report_File[260];
    };
    static_assert(sizeof(OutHeaderRaw) == 820, "header layout");

    // Layout of StEnergyUse / PumpEnegyStatistic.
    struct StEnergyUse
    {
        int32_t Id;
        float Util;
        float Effic;
        float AkwMG;
        float Akw;
        float Peakkw;
        float ACost;
    };
    static_assert(sizeof(StEnergyUse) == 28, "pump record layout");

    // Layout of EnergyUse.
    struct EnergyUse
    {
        int32_t PumpsNumber;
        StEnergyUse* PumpsEnegyStatistic;
        float PeakDemandCost;
    };

    struct OutFile
    {
        FILE* f;
        int32_t nNodes, nTanks, nLinks, nPumps;
        long prologSize;
        long dynamicStart;
        long periodSize;
        int32_t nPeriods;
    };

    // The handle given out points at raw, the first member.
    struct OutHeader
    {
        OutHeaderRaw raw;
        std::vector<std::string> nodeIds;
        std::vector<std::string> linkIds;
        std::vector<int32_t> linkHead, linkTail, linkType, tankNode;
        std::vector<float> tankArea, elevation, length, diameter;
        bool energyRead;
        EnergyUse energy;
        std::vector<StEnergyUse> pumps;
    };
    static_assert(std::is_standard_layout<OutHeader>::value, "header handle must start with raw");

    long outPrologSize(int32_t nNodes, int32_t nTanks, int32_t nLinks)
    {
        return 15 * 4 + 3 * 80 + 2 * 260 + 2 * 32
            + (long)ID_SIZE * (nNodes + nLinks)
            + 3L * 4 * nLinks + 2L * 4 * nTanks
            + 4L * nNodes + 2L * 4 * nLinks;
    }

    int32_t outItemElements(const OutHeaderRaw& h, int32_t itemNo)
    {
        if (itemNo >= 0 && itemNo < NODE_ITEMS)
            return h.Number_Nodes;
        if (itemNo >= NODE_ITEMS && itemNo < NODE_ITEMS + LINK_ITEMS)
            return h.Number_Links;
        return 0;
    }

    long outItemOffset(const OutFile* file, int32_t itemNo)
    {
        if (itemNo < NODE_ITEMS)
            return 4L * itemNo * file->nNodes;
        return 4L * NODE_ITEMS * file->nNodes + 4L * (itemNo - NODE_ITEMS) * file->nLinks;
    }

    template <typename T>
    bool readArray(FILE* f, std::vector<T>& v, int32_t n)
    {
        v.resize(n > 0 ? n : 0);
        return n <= 0 || fread(v.data(), sizeof(T), n, f) == (size_t)n;
    }

    // ---------------------------------------------------------------- resx

    const int32_t PDD_RESX = 516110001;
    const int32_t PDD_TANKS_RESX = 516110002;
    const int32_t PDD_TANKS_PUMPS_RESX = 516110003;
    const int32_t MAGIC_257 = 516120003;

    const int32_t TYPE_TANK = 0;
    const int32_t TYPE_JUNCTION = 1;
    const int32_t TYPE_PUMP = 2;

    // Quantity type index of each item, as ResxItemType.
    const int32_t Q_VOLUME = 0, Q_VOLUME_PCT = 1, Q_DEMAND_REQUEST = 2, Q_DEMAND_DELIVERED = 3,
        Q_PUMP_EFFICIENCY = 4, Q_PUMP_COST = 5, Q_PUMP_ENERGY = 6;

    // Layout of ResxResultHeaderInfo.
    struct ResxHeaderRaw
    {
        int32_t Magic_Number;
        int32_t Version;
        int32_t Number_NetworkElementType;
        int32_t* Pointer_Of_NetworkNumber;
        int32_t Flow_Units_Option;
        int32_t Volume_Units_Option;
        int32_t Reporting_Start_Time;
        int32_t Reporting_Time_Step;
        int32_t Simulation_Duration;
    };

    struct ResxHeader
    {
        ResxHeaderRaw raw;
        int32_t counts[3];
        int32_t nPeriods;
        std::vector<std::string> names[3];
        std::vector<int32_t> itemTypes;
    };
    static_assert(std::is_standard_layout<ResxHeader>::value, "header handle must start with raw");

    struct ResxFile
    {
        FILE* f;
        int32_t magic;
    };

    int resxTypeCount(int32_t magic)
    {
        switch (magic)
        {
            case PDD_RESX: return 1;
            case PDD_TANKS_RESX: return 2;
            case PDD_TANKS_PUMPS_RESX:
            case MAGIC_257: return 3;
        }
        return 0;
    }

    int resxNameLength(int32_t magic)
    {
        return magic == MAGIC_257 ? 257 : 41;
    }

    // Position of an element type in the file's count list, or -1 when the file has none.
    int resxTypePosition(int32_t magic, int32_t type)
    {
        if (magic == PDD_RESX)
            return type == TYPE_JUNCTION ? 0 : -1;
        if (type < 0 || type >= resxTypeCount(magic))
            return -1;
        return type;
    }

    std::vector<int32_t> resxItems(int32_t magic)
    {
        if (magic == PDD_RESX)
            return { Q_DEMAND_REQUEST, Q_DEMAND_DELIVERED };
        if (magic == PDD_TANKS_RESX)
            return { Q_VOLUME, Q_VOLUME_PCT, Q_DEMAND_REQUEST, Q_DEMAND_DELIVERED };
        return { Q_VOLUME, Q_VOLUME_PCT, Q_DEMAND_REQUEST, Q_DEMAND_DELIVERED,
                 Q_PUMP_EFFICIENCY, Q_PUMP_COST, Q_PUMP_ENERGY };
    }

    int32_t resxTypeOfQuantity(int32_t quantity)
    {
        if (quantity == Q_VOLUME || quantity == Q_VOLUME_PCT)
            return TYPE_TANK;
        if (quantity == Q_DEMAND_REQUEST || quantity == Q_DEMAND_DELIVERED)
            return TYPE_JUNCTION;
        return TYPE_PUMP;
    }

    int32_t resxCountOfType(const ResxHeader* h, int32_t type)
    {
        int pos = resxTypePosition(h->raw.Magic_Number, type);
        return pos < 0 ? 0 : h->counts[pos];
    }

    // Elements of item itemNo (from 1), 0 when the number is out of range.
    int32_t resxItemElements(const ResxHeader* h, int32_t itemNo)
    {
        if (itemNo < 1 || itemNo > (int32_t)h->itemTypes.size())
            return 0;
        return resxCountOfType(h, resxTypeOfQuantity(h->itemTypes[itemNo - 1]));
    }

    long resxDataStart(const ResxHeader* h)
    {
        int types = resxTypeCount(h->raw.Magic_Number);
        long total = 0;
        for (int i = 0; i < types; i++)
            total += h->counts[i];
        long fixedInts = 2 + types + 1 + (h->raw.Magic_Number >= PDD_TANKS_RESX ? 1 : 0) + 3 + 1;
        return 4 * fixedInts + total * resxNameLength(h->raw.Magic_Number);
    }

    long resxPeriodSize(const ResxHeader* h)
    {
        long size = 0;
        for (size_t i = 0; i < h->itemTypes.size(); i++)
            size += 4L * resxItemElements(h, (int32_t)i + 1);
        return size;
    }

    long resxItemOffset(const ResxHeader* h, int32_t itemNo)
    {
        long offset = 0;
        for (int32_t i = 1; i < itemNo; i++)
            offset += 4L * resxItemElements(h, i);
        return offset;
    }
}

extern "C"
{
    // ---------------------------------------------------------------- EPANET .out

    int32_t epanetResultFileOpen(const char* pathname, void** fileHandleRtn)
    {
        *fileHandleRtn = nullptr;
        FILE* f = pathname ? fopen(pathname, "rb") : nullptr;
        if (!f)
            return F_ERR_OPEN;

        int32_t head[7];
        if (!readAt(f, 0, head, sizeof(head)))
        {
            fclose(f);
            return F_ERR_READ;
        }
        if (head[0] != EPANET_MAGIC)
        {
            fclose(f);
            return F_ERR_INVALID_FILE;
        }

        OutFile* file = new OutFile();
        file->f = f;
        file->nNodes = head[2];
        file->nTanks = head[3];
        file->nLinks = head[4];
        file->nPumps = head[5];
        file->prologSize = outPrologSize(file->nNodes, file->nTanks, file->nLinks);
        file->dynamicStart = file->prologSize + 28L * file->nPumps + 4;
        file->periodSize = 4L * (NODE_ITEMS * file->nNodes + LINK_ITEMS * file->nLinks);

        long size = fileSize(f);
        int32_t tail[3];
        int32_t rc = F_NO_ERROR;
        if (size < file->dynamicStart + EPILOG_SIZE || !readAt(f, size - 12, tail, sizeof(tail)))
            rc = F_ERR_SIZE;
        else if (tail[2] != EPANET_MAGIC)
            rc = F_ERR_MAGICNUM;
        else if (tail[0] < 0 || size != file->dynamicStart + tail[0] * file->periodSize + EPILOG_SIZE)
            rc = F_ERR_SIZE;
        if (rc != F_NO_ERROR)
        {
            fclose(f);
            delete file;
            return rc;
        }
        file->nPeriods = tail[0];
        *fileHandleRtn = file;
        return F_NO_ERROR;
    }

    int32_t epanetResultFileReadHeader(void* fileHandle, int32_t includeDynamicPart, void** headerHandleRtn)
    {
        *headerHandleRtn = nullptr;
        OutFile* file = static_cast<OutFile*>(fileHandle);
        if (!file)
            return F_ERR_INVALID_FILE;

        OutHeader* h = new OutHeader();
        h->energyRead = false;
        h->energy = EnergyUse();
        FILE* f = file->f;
        char chemical[64];
        bool ok = readAt(f, 0, &h->raw, sizeof(h->raw)) && fread(chemical, 1, sizeof(chemical), f) == sizeof(chemical);

        std::vector<char> ids;
        if (ok)
        {
            int32_t n = file->nNodes + file->nLinks;
            ids.resize((size_t)ID_SIZE * (n > 0 ? n : 0));
            ok = ids.empty() || fread(ids.data(), 1, ids.size(), f) == ids.size();
        }
        ok = ok && readArray(f, h->linkHead, file->nLinks) && readArray(f, h->linkTail, file->nLinks)
            && readArray(f, h->linkType, file->nLinks) && readArray(f, h->tankNode, file->nTanks)
            && readArray(f, h->tankArea, file->nTanks) && readArray(f, h->elevation, file->nNodes)
            && readArray(f, h->length, file->nLinks) && readArray(f, h->diameter, file->nLinks);
        if (!ok)
        {
            delete h;
            return F_ERR_READ;
        }
        for (int32_t i = 0; i < file->nNodes; i++)
            h->nodeIds.push_back(fixedString(&ids[(size_t)ID_SIZE * i], ID_SIZE));
        for (int32_t i = 0; i < file->nLinks; i++)
            h->linkIds.push_back(fixedString(&ids[(size_t)ID_SIZE * (file->nNodes + i)], ID_SIZE));
        // The file counts nodes from 1.
        for (auto& v : h->linkHead) v -= 1;
        for (auto& v : h->linkTail) v -= 1;
        for (auto& v : h->tankNode) v -= 1;

        if (includeDynamicPart == 1)
        {
            h->pumps.resize(file->nPumps > 0 ? file->nPumps : 0);
            float peak = 0;
            if (!readAt(f, file->prologSize, h->pumps.data(), h->pumps.size() * sizeof(StEnergyUse))
                || fread(&peak, 4, 1, f) != 1)
            {
                delete h;
                return F_ERR_READ;
            }
            h->energy.PumpsNumber = (int32_t)h->pumps.size();
            h->energy.PumpsEnegyStatistic = h->pumps.data();
            h->energy.PeakDemandCost = peak;
            h->energyRead = true;
        }
        *headerHandleRtn = h;
        return F_NO_ERROR;
    }

    int32_t epanetResultFileClose(void* headerHandleRtn, void* fileHandle)
    {
        delete static_cast<OutHeader*>(headerHandleRtn);
        OutFile* file = static_cast<OutFile*>(fileHandle);
        if (!file)
            return F_NO_ERROR;
        int rc = fclose(file->f);
        delete file;
        return rc == 0 ? F_NO_ERROR : F_ERR_CLOSE;
    }

    int32_t getNoOfItems(void* resultHeaderHandle)
    {
        return resultHeaderHandle ? NODE_ITEMS + LINK_ITEMS : 0;
    }

    int32_t getResultNumberOfPeriod(void* fileHandle)
    {
        OutFile* file = static_cast<OutFile*>(fileHandle);
        return file ? file->nPeriods : 0;
    }

    int32_t getResultNumberOfItemElements(void* resultHeaderHandle, int32_t itemNo)
    {
        OutHeader* h = static_cast<OutHeader*>(resultHeaderHandle);
        return h ? outItemElements(h->raw, itemNo) : 0;
    }

    int32_t getReportingTimestep(void* resultHeaderHandle)
    {
        OutHeader* h = static_cast<OutHeader*>(resultHeaderHandle);
        return h ? h->raw.Reporting_Time_Step : 0;
    }

    int32_t getReportingStartTime(void* resultHeaderHandle)
    {
        OutHeader* h = static_cast<OutHeader*>(resultHeaderHandle);
        return h ? h->raw.Reporting_Start_Time : 0;
    }

    int32_t getSimulationDuration(void* resultHeaderHandle)
    {
        OutHeader* h = static_cast<OutHeader*>(resultHeaderHandle);
        return h ? h->raw.Simulation_Duration : 0;
    }

    int32_t getItemTimeStepValues(void* fileHandle, void* headerHandle, int32_t itemNo, int32_t indexOfTimeStep, float* pItemValues)
    {
        OutFile* file = static_cast<OutFile*>(fileHandle);
        OutHeader* h = static_cast<OutHeader*>(headerHandle);
        if (!file || !h)
            return F_ERR_INVALID_FILE;
        int32_t count = outItemElements(h->raw, itemNo);
        if (itemNo < 0 || itemNo >= NODE_ITEMS + LINK_ITEMS)
            return F_FAIL_ILLEGEAL_ITEM;
        if (indexOfTimeStep < 0 || indexOfTimeStep >= file->nPeriods)
            return F_FAIL_ILLEGEAL_TSTEP;
        long offset = file->dynamicStart + indexOfTimeStep * file->periodSize + outItemOffset(file, itemNo);
        if (fseek(file->f, offset, SEEK_SET) != 0)
            return F_ERR_SEEK;
        if (count > 0 && fread(pItemValues, 4, count, file->f) != (size_t)count)
            return F_ERR_READ;
        return F_NO_ERROR;
    }

    void getItemValues(void* fileHandle, void* headerHandle, int32_t itemNo, float* pItemValues)
    {
        OutFile* file = static_cast<OutFile*>(fileHandle);
        OutHeader* h = static_cast<OutHeader*>(headerHandle);
        if (!file || !h)
            return;
        int32_t count = outItemElements(h->raw, itemNo);
        for (int32_t t = 0; t < file->nPeriods; t++)
            if (getItemTimeStepValues(fileHandle, headerHandle, itemNo, t, pItemValues + (size_t)t * count) != F_NO_ERROR)
                return;
    }

    int32_t epanetResultFileGetPrologNodeItem(void* headerHandle, int32_t indexOfNode, const char** idRtn, int32_t* byteCount, float* elevation)
    {
        OutHeader* h = static_cast<OutHeader*>(headerHandle);
        *idRtn = nullptr;
        *byteCount = 0;
        *elevation = 0;
        if (!h)
            return F_ERR_INVALID_FILE;
        if (indexOfNode < 0 || indexOfNode >= (int32_t)h->nodeIds.size())
            return F_ERR_INDEX;
        *idRtn = h->nodeIds[indexOfNode].c_str();
        *byteCount = (int32_t)h->nodeIds[indexOfNode].size();
        *elevation = h->elevation[indexOfNode];
        return F_NO_ERROR;
    }

    int32_t epanetResultFileGetPrologLinkItem(void* headerHandle, int32_t indexOfLink, const char** idRtnPtr, int32_t* byteCount,
        int32_t* indexHead, int32_t* indexTail, int32_t* typeCode, float* length, float* diameter)
    {
        OutHeader* h = static_cast<OutHeader*>(headerHandle);
        *idRtnPtr = nullptr;
        *byteCount = *indexHead = *indexTail = *typeCode = 0;
        *length = *diameter = 0;
        if (!h)
            return F_ERR_INVALID_FILE;
        if (indexOfLink < 0 || indexOfLink >= (int32_t)h->linkIds.size())
            return F_ERR_INDEX;
        *idRtnPtr = h->linkIds[indexOfLink].c_str();
        *byteCount = (int32_t)h->linkIds[indexOfLink].size();
        *indexHead = h->linkHead[indexOfLink];
        *indexTail = h->linkTail[indexOfLink];
        *typeCode = h->linkType[indexOfLink];
        *length = h->length[indexOfLink];
        *diameter = h->diameter[indexOfLink];
        return F_NO_ERROR;
    }

    int32_t epanetResultFileGetPrologTankItem(void* headerHandle, int32_t indexOfTank, int32_t* tankIndex, float* crossecArea)
    {
        OutHeader* h = static_cast<OutHeader*>(headerHandle);
        *tankIndex = 0;
        *crossecArea = 0;
        if (!h)
            return F_ERR_INVALID_FILE;
        if (indexOfTank < 0 || indexOfTank >= (int32_t)h->tankNode.size())
            return F_ERR_INDEX;
        *tankIndex = h->tankNode[indexOfTank];
        *crossecArea = h->tankArea[indexOfTank];
        return F_NO_ERROR;
    }

    int32_t epanetResultFileGetNoOfNodes(void* resultHeaderHandle)
    {
        OutHeader* h = static_cast<OutHeader*>(resultHeaderHandle);
        return h ? (int32_t)h->nodeIds.size() : 0;
    }

    int32_t epanetResultFileGetNoOfLinks(void* resultHeaderHandle)
    {
        OutHeader* h = static_cast<OutHeader*>(resultHeaderHandle);
        return h ? (int32_t)h->linkIds.size() : 0;
    }

    int32_t epanetResultFileGetNoOfTanks(void* resultHeaderHandle)
    {
        OutHeader* h = static_cast<OutHeader*>(resultHeaderHandle);
        return h ? (int32_t)h->tankNode.size() : 0;
    }

    int32_t getenergyUseInfo(void* resultHeaderHandle, EnergyUse** energyUse)
    {
        OutHeader* h = static_cast<OutHeader*>(resultHeaderHandle);
        *energyUse = nullptr;
        if (!h || !h->energyRead)
            return F_FAIL_DATA;
        *energyUse = &h->energy;
        return F_NO_ERROR;
    }

    // ---------------------------------------------------------------- resx

    int32_t resxResultFileOpen(const char* pathname, void** fileHandleRtn)
    {
        *fileHandleRtn = nullptr;
        FILE* f = pathname ? fopen(pathname, "rb") : nullptr;
        if (!f)
            return F_ERR_OPEN;
        int32_t magic = 0, last = 0;
        long size = fileSize(f);
        int32_t rc = F_NO_ERROR;
        if (size < 8 || !readAt(f, 0, &magic, 4) || !readAt(f, size - 4, &last, 4))
            rc = F_ERR_READ;
        else if (resxTypeCount(magic) == 0)
            rc = F_ERR_INVALID_FILE;
        else if (last != magic)
            rc = F_ERR_MAGICNUM;
        if (rc != F_NO_ERROR)
        {
            fclose(f);
            return rc;
        }
        ResxFile* file = new ResxFile();
        file->f = f;
        file->magic = magic;
        *fileHandleRtn = file;
        return F_NO_ERROR;
    }

    int32_t resxResultFileReadHeader(void* fileHandle, int32_t includeDynamicPart, void** headerHandleRtn)
    {
        *headerHandleRtn = nullptr;
        ResxFile* file = static_cast<ResxFile*>(fileHandle);
        if (!file)
            return F_ERR_INVALID_FILE;
        FILE* f = file->f;
        ResxHeader* h = new ResxHeader();
        h->raw = ResxHeaderRaw();
        h->nPeriods = 0;
        int types = resxTypeCount(file->magic);
        bool ok = readAt(f, 0, &h->raw.Magic_Number, 4) && fread(&h->raw.Version, 4, 1, f) == 1
            && fread(h->counts, 4, types, f) == (size_t)types
            && fread(&h->raw.Flow_Units_Option, 4, 1, f) == 1
            && (file->magic < PDD_TANKS_RESX || fread(&h->raw.Volume_Units_Option, 4, 1, f) == 1)
            && fread(&h->raw.Reporting_Start_Time, 4, 1, f) == 1
            && fread(&h->raw.Reporting_Time_Step, 4, 1, f) == 1
            && fread(&h->raw.Simulation_Duration, 4, 1, f) == 1;
        h->raw.Number_NetworkElementType = types;
        h->raw.Pointer_Of_NetworkNumber = h->counts;
        h->itemTypes = resxItems(file->magic);

        // Names and the stored period count make up the dynamic part of the header.
        if (ok && includeDynamicPart == 1)
        {
            int width = resxNameLength(file->magic);
            std::vector<char> name(width);
            for (int t = 0; ok && t < types; t++)
                for (int32_t i = 0; ok && i < h->counts[t]; i++)
                {
                    ok = fread(name.data(), 1, width, f) == (size_t)width;
                    if (ok)
                        h->names[t].push_back(fixedString(name.data(), width));
                }
            ok = ok && fread(&h->nPeriods, 4, 1, f) == 1;
        }
        if (!ok)
        {
            delete h;
            return F_ERR_READ;
        }
        *headerHandleRtn = h;
        return F_NO_ERROR;
    }

    int32_t resxResultFileClose(void* headerHandleRtn, void* fileHandle)
    {
        delete static_cast<ResxHeader*>(headerHandleRtn);
        ResxFile* file = static_cast<ResxFile*>(fileHandle);
        if (!file)
            return F_NO_ERROR;
        int rc = fclose(file->f);
        delete file;
        return rc == 0 ? F_NO_ERROR : F_ERR_CLOSE;
    }

    int32_t getResxNoOfItems(void* resultHeaderHandle)
    {
        ResxHeader* h = static_cast<ResxHeader*>(resultHeaderHandle);
        return h ? (int32_t)h->itemTypes.size() : 0;
    }

    int32_t getResxNumberOfPeriod(void* resultHeaderHandle)
    {
        ResxHeader* h = static_cast<ResxHeader*>(resultHeaderHandle);
        return h ? h->nPeriods : 0;
    }

    int32_t getResxNumberOfItemElements(void* resultHeaderHandle, int32_t itemNo)
    {
        ResxHeader* h = static_cast<ResxHeader*>(resultHeaderHandle);
        return h ? resxItemElements(h, itemNo) : 0;
    }

    int32_t getResxReportingTimestep(void* resultHeaderHandle)
    {
        ResxHeader* h = static_cast<ResxHeader*>(resultHeaderHandle);
        return h ? h->raw.Reporting_Time_Step : 0;
    }

    int32_t getResxReportingStartTime(void* resultHeaderHandle)
    {
        ResxHeader* h = static_cast<ResxHeader*>(resultHeaderHandle);
        return h ? h->raw.Reporting_Start_Time : 0;
    }

    int32_t getResxSimulationDuration(void* resultHeaderHandle)
    {
        ResxHeader* h = static_cast<ResxHeader*>(resultHeaderHandle);
        return h ? h->raw.Simulation_Duration : 0;
    }

    int32_t getResxItemTimeStepValues(void* fileHandle, void* headerHandle, int32_t itemNo, int32_t indexOfTimeStep, float* pItemValues)
    {
        ResxFile* file = static_cast<ResxFile*>(fileHandle);
        ResxHeader* h = static_cast<ResxHeader*>(headerHandle);
        if (!file || !h)
            return F_ERR_INVALID_FILE;
        if (itemNo < 1 || itemNo > (int32_t)h->itemTypes.size())
            return F_FAIL_ILLEGEAL_ITEM;
        if (indexOfTimeStep < 0 || indexOfTimeStep >= h->nPeriods)
            return F_FAIL_ILLEGEAL_TSTEP;
        int32_t count = resxItemElements(h, itemNo);
        long offset = resxDataStart(h) + indexOfTimeStep * resxPeriodSize(h) + resxItemOffset(h, itemNo);
        if (fseek(file->f, offset, SEEK_SET) != 0)
            return F_ERR_SEEK;
        if (count > 0 && fread(pItemValues, 4, count, file->f) != (size_t)count)
            return F_ERR_READ;
        return F_NO_ERROR;
    }

    void getResxItemValues(void* fileHandle, void* headerHandle, int32_t itemNo, float* pItemValues)
    {
        ResxHeader* h = static_cast<ResxHeader*>(headerHandle);
        if (!fileHandle || !h)
            return;
        int32_t count = resxItemElements(h, itemNo);
        for (int32_t t = 0; t < h->nPeriods; t++)
            if (getResxItemTimeStepValues(fileHandle, headerHandle, itemNo, t, pItemValues + (size_t)t * count) != F_NO_ERROR)
                return;
    }

    int32_t resxResultFileGetPrologItem(void* headerHandle, int32_t itemType, int32_t indexOfNode, const char** idRtn, int32_t* byteCount)
    {
        ResxHeader* h = static_cast<ResxHeader*>(headerHandle);
        *idRtn = nullptr;
        *byteCount = 0;
        if (!h)
            return F_ERR_INVALID_FILE;
        int pos = resxTypePosition(h->raw.Magic_Number, itemType);
        if (pos < 0)
            return F_FAIL_DATA;
        if (indexOfNode < 0 || indexOfNode >= (int32_t)h->names[pos].size())
            return F_ERR_INDEX;
        *idRtn = h->names[pos][indexOfNode].c_str();
        *byteCount = (int32_t)h->names[pos][indexOfNode].size();
        return F_NO_ERROR;
    }

    int32_t resxResultFileGetNoOfItem(void* resultHeaderHandle, int32_t itemType)
    {
        ResxHeader* h = static_cast<ResxHeader*>(resultHeaderHandle);
        return h ? resxCountOfType(h, itemType) : 0;
    }

    int32_t getResxResultNumberToQuantityTypeIndex(void* resultHeaderHandle, int32_t itemNo)
    {
        ResxHeader* h = static_cast<ResxHeader*>(resultHeaderHandle);
        if (!h || itemNo < 1 || itemNo > (int32_t)h->itemTypes.size())
            return -1;
        return h->itemTypes[itemNo - 1];
    }
}
