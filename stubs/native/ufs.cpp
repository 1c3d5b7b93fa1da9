// Stand-in for the native cross-section file library "ufs" (xfs functions used by
// CrossSectionXfsAccess / CrossSectionXnsBridge): creates cross-section records, writes them to a
// cross-section file and loads a file into a searchable table.
//
// File format (own format, little-endian, binary):
//   header : 4 bytes "XFS1", int32 table version (106)
//   records until end of file, each:
//     4 bytes "XSEC"
//     double chainage; strings river name, topo id, section info (each uint32 length + bytes)
//     the 25 uint16 of XSecUshort, then the 23 doubles of XSecDouble, in declaration order
//     uint32 NoRaw,    then NoRaw doubles each of x, z, RelRes, VegDepth,
//                      then NoRaw int16 each of UserMarker, SegmentType
//     uint32 NoSel,    then NoSel doubles SelLevel
//     uint32 NoPrc,    then NoPrc doubles each of Level, Area, Radius, Width, AddFloodA, Resist
//     uint32 NoCoords, then NoCoords doubles each of xc, east, north
#include "xfs_record.h"

#include <cmath>
#include <cstdio>
#include <string>
#include <strings.h>
#include <vector>

namespace
{
const char FileMagic[4] = {'X', 'F', 'S', '1'};
const char RecordMagic[4] = {'X', 'S', 'E', 'C'};
const int32_t TableVersion = 106;

struct Cursor
{
    std::string river;
    std::string topo;
    double chainage;
    size_t next;
};

struct Table
{
    int32_t version;
    std::vector<XSec*> records;
    std::vector<Cursor*> cursors;
};

template <typename T>
void put(FILE* f, const T* data, size_t count)
{
    if (count > 0)
        std::fwrite(data, sizeof(T), count, f);
}

void putString(FILE* f, const char* s)
{
    uint32_t n = s ? static_cast<uint32_t>(std::strlen(s)) : 0;
    put(f, &n, 1);
    put(f, s, n);
}

template <typename T>
bool get(FILE* f, T* data, size_t count)
{
    return count == 0 || std::fread(data, sizeof(T), count, f) == count;
}

bool getString(FILE* f, char** s)
{
    uint32_t n;
    if (!get(f, &n, 1) || n > (1u << 24))
        return false;
    std::string text(n, '\0');
    if (!get(f, &text[0], n))
        return false;
    *s = xfs_strdup(text.c_str());
    return true;
}

// Reads one record after its magic; false when the file ends inside it.
bool readRecord(FILE* f, XSec* x)
{
    if (!get(f, &x->id.Chainage, 1) || !getString(f, &x->id.RiverName) || !getString(f, &x->id.TopoID) ||
        !getString(f, &x->id.SectionInfo))
        return false;
    if (!get(f, &x->daUs, 1) || !get(f, &x->daD, 1))
        return false;

    uint32_t n;
    if (!get(f, &n, 1))
        return false;
    xfs_set_raw(x, n);
    if (!get(f, x->daDp.x, n) || !get(f, x->daDp.z, n) || !get(f, x->daDp.RelRes, n) || !get(f, x->daDp.VegDepth, n) ||
        !get(f, x->daDp.UserMarker, n) || !get(f, x->daDp.SegmentType, n))
        return false;

    if (!get(f, &n, 1))
        return false;
    xfs_set_sel(x, n);
    if (!get(f, x->daDp.SelLevel, n))
        return false;

    if (!get(f, &n, 1))
        return false;
    xfs_set_prc(x, n);
    if (!get(f, x->daDp.Level, n) || !get(f, x->daDp.Area, n) || !get(f, x->daDp.Radius, n) || !get(f, x->daDp.Width, n) ||
        !get(f, x->daDp.AddFloodA, n) || !get(f, x->daDp.Resist, n))
        return false;

    if (!get(f, &n, 1))
        return false;
    xfs_set_coords(x, n);
    return get(f, x->daDp.xc, n) && get(f, x->daDp.east, n) && get(f, x->daDp.north, n);
}

// An empty river name and topo id match every record; otherwise names match without regard to
// case and a given river name also requires the chainage within 1e-6.
bool matches(const Cursor* c, const XSec* x)
{
    if (!c->river.empty() && (strcasecmp(c->river.c_str(), x->id.RiverName) != 0 || std::fabs(c->chainage - x->id.Chainage) > 1e-6))
        return false;
    return c->topo.empty() || strcasecmp(c->topo.c_str(), x->id.TopoID) == 0;
}

XSec* advance(Table* table, Cursor* c)
{
    while (c->next < table->records.size())
    {
        XSec* x = table->records[c->next++];
        if (matches(c, x))
            return x;
    }
    return nullptr;
}
} // namespace

extern "C"
{
    void* xfsXsecCreateEx(const char* riverName, double chainage, const char* topoID, const char* sectionInfo)
    {
        return xfs_new_record(riverName, chainage, topoID, sectionInfo);
    }

    void xfsXsecFree(XSec** xSec)
    {
        if (xSec && *xSec)
        {
            xfs_free_record(*xSec);
            *xSec = nullptr;
        }
    }

    int xfsXsecSetNoRaw(XSec* xSec, uint16_t n)
    {
        if (!xSec)
            return 0;
        xfs_set_raw(xSec, n);
        return 1;
    }

    int xfsXsecSetNoSel(XSec* xSec, uint16_t n)
    {
        if (!xSec)
            return 0;
        xfs_set_sel(xSec, n);
        return 1;
    }

    int xfsXsecSetNoPrc(XSec* xSec, uint16_t n)
    {
        if (!xSec)
            return 0;
        xfs_set_prc(xSec, n);
        return 1;
    }

    int xfsXsecSetNoCoords(XSec* xSec, uint16_t n)
    {
        if (!xSec)
            return 0;
        xfs_set_coords(xSec, n);
        return 1;
    }

    int xfsFileOpenCreate(const char* pathname, FILE** handle)
    {
        *handle = std::fopen(pathname, "wb");
        if (!*handle)
            return 1;
        put(*handle, FileMagic, 4);
        put(*handle, &TableVersion, 1);
        return 0;
    }

    int xfsFileClose(FILE** handle)
    {
        if (!handle || !*handle)
            return 1;
        int rc = std::fclose(*handle);
        *handle = nullptr;
        return rc == 0 ? 0 : 1;
    }

    int xfsXsecWrite(XSec* x, FILE* f)
    {
        if (!x || !f)
            return 1;
        put(f, RecordMagic, 4);
        put(f, &x->id.Chainage, 1);
        putString(f, x->id.RiverName);
        putString(f, x->id.TopoID);
        putString(f, x->id.SectionInfo);
        put(f, &x->daUs, 1);
        put(f, &x->daD, 1);

        const XSecDoubleP& p = x->daDp;
        put(f, &p.NoRaw, 1);
        put(f, p.x, p.NoRaw); put(f, p.z, p.NoRaw); put(f, p.RelRes, p.NoRaw); put(f, p.VegDepth, p.NoRaw);
        put(f, p.UserMarker, p.NoRaw); put(f, p.SegmentType, p.NoRaw);
        put(f, &p.NoSel, 1);
        put(f, p.SelLevel, p.NoSel);
        put(f, &p.NoPrc, 1);
        put(f, p.Level, p.NoPrc); put(f, p.Area, p.NoPrc); put(f, p.Radius, p.NoPrc); put(f, p.Width, p.NoPrc);
        put(f, p.AddFloodA, p.NoPrc); put(f, p.Resist, p.NoPrc);
        put(f, &p.NoCoords, 1);
        put(f, p.xc, p.NoCoords); put(f, p.east, p.NoCoords); put(f, p.north, p.NoCoords);
        return std::ferror(f) ? 1 : 0;
    }

    // Returns 0 on success, 1 when the file can not be opened, 2 when it is not a cross-section
    // file and 3 when it ends inside a record.
    int xfsXsecTableLoad(const char* pathname, Table** table, uint32_t /*options*/)
    {
        *table = nullptr;
        FILE* f = std::fopen(pathname, "rb");
        if (!f)
            return 1;
        char magic[4];
        int32_t version;
        if (!get(f, magic, 4) || std::memcmp(magic, FileMagic, 4) != 0 || !get(f, &version, 1))
        {
            std::fclose(f);
            return 2;
        }

        Table* t = new Table{version, {}, {}};
        int rc = 0;
        while (get(f, magic, 4))
        {
            XSec* x = static_cast<XSec*>(std::calloc(1, sizeof(XSec)));
            t->records.push_back(x);
            if (std::memcmp(magic, RecordMagic, 4) != 0 || !readRecord(f, x))
            {
                xfs_free_record(x);
                t->records.pop_back();
                rc = 3;
                break;
            }
        }
        std::fclose(f);
        *table = t;
        return rc;
    }

    void xfsXsecTableFree(Table** table)
    {
        if (!table || !*table)
            return;
        for (XSec* x : (*table)->records)
            xfs_free_record(x);
        for (Cursor* c : (*table)->cursors)
            delete c;
        delete *table;
        *table = nullptr;
    }

    int xfsXsecTableVersion(Table** table)
    {
        return (table && *table) ? (*table)->version : 0;
    }

    XSec* xfsXsecFind(Table* table, const char* riverName, double chainage, const char* topoID, Cursor** listRef)
    {
        if (!table)
            return nullptr;
        Cursor* c = new Cursor{riverName ? riverName : "", topoID ? topoID : "", chainage, 0};
        table->cursors.push_back(c);
        *listRef = c;
        return advance(table, c);
    }

    XSec* xfsXsecFindNext(Table* table, Cursor* listRef)
    {
        if (!table || !listRef)
            return nullptr;
        return advance(table, listRef);
    }
}
