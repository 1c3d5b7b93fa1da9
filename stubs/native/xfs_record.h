// Stand-in support for the cross-section native libraries "ufs" and "M11CrossSectionAlg":
// the in-memory cross-section record shared by both (ufs.cpp, M11CrossSectionAlg.cpp).
// The layout matches the managed structs XSec/XSecId/XSecUshort/XSecDouble/XSecDoubleP of
// CrossSectionXfsAccess (sequential, packed to 2 bytes). Arrays and strings are malloc'ed and
// belong to the record; xfs_free_record releases everything.
#pragma once
#include <cstdint>
#include <cstdlib>
#include <cstring>

#pragma pack(push, 2)
struct XSecId
{
    double Chainage;
    char* RiverName;
    char* TopoID;
    char* SectionInfo;
};

struct XSecUshort
{
    uint16_t SectionType, RadiusType, Marker1, Marker2, Marker3, Marker4, Marker5, Marker6,
        DivideXsec, LevelSelType, NoPrcPreDef, MinPrcLevSelected, MaxPrcLevSelected, CoorType,
        RawStatus, PrcStatus, ApplyCoords, ApplyCorrect, Interpolated, Marker7, Resistance,
        ResistanceOptions, Marker9, TransDistri, bPasche;
};

struct XSecDouble
{
    double Datum, Direction, LevelOfDiv, MinPrcLev, MaxPrcLev, XCoorLeft, XCoorRight, YCoorLeft,
        YCoorRight, CorrectAngle, LeftHighFlow, LowFlow, RightHighFlow, Vegetation, Uniform,
        PaSlope, PaShape, AxL, AxR, AyL, AyR, DpL, DpR;
};

struct XSecDoubleP
{
    uint32_t NoRaw;
    double* x;
    double* z;
    double* RelRes;
    uint32_t NoSel;
    double* SelLevel;
    uint32_t NoPrc;
    double* Level;
    double* Area;
    double* Radius;
    double* Width;
    double* AddFloodA;
    double* Resist;
    double* VegDepth;
    int16_t* UserMarker;
    int16_t* SegmentType;
    uint32_t NoCoords;
    double* xc;
    double* east;
    double* north;
};

struct XSec
{
    XSecId id;
    XSecUshort daUs;
    XSecDouble daD;
    XSecDoubleP daDp;
    void* reserved;
};
#pragma pack(pop)

static inline char* xfs_strdup(const char* s)
{
    if (!s)
        s = "";
    size_t n = std::strlen(s) + 1;
    char* r = static_cast<char*>(std::malloc(n));
    std::memcpy(r, s, n);
    return r;
}

template <typename T>
static inline T* xfs_array(uint32_t n, T init)
{
    if (n == 0)
        return nullptr;
    T* a = static_cast<T*>(std::malloc(sizeof(T) * n));
    for (uint32_t i = 0; i < n; i++)
        a[i] = init;
    return a;
}

static inline XSec* xfs_new_record(const char* river, double chainage, const char* topo, const char* info)
{
    XSec* x = static_cast<XSec*>(std::calloc(1, sizeof(XSec)));
    x->id.Chainage = chainage;
    x->id.RiverName = xfs_strdup(river);
    x->id.TopoID = xfs_strdup(topo);
    x->id.SectionInfo = xfs_strdup(info);
    return x;
}

// Sizing the arrays replaces any earlier ones. Raw points: x, z, relative resistance (1),
// vegetation depth, user marker and zone; processed levels: level, area, radius, width,
// additional flood area and resistance factor (1).
static inline void xfs_set_raw(XSec* x, uint32_t n)
{
    std::free(x->daDp.x); std::free(x->daDp.z); std::free(x->daDp.RelRes); std::free(x->daDp.VegDepth);
    std::free(x->daDp.UserMarker); std::free(x->daDp.SegmentType);
    x->daDp.NoRaw = n;
    x->daDp.x = xfs_array(n, 0.0);
    x->daDp.z = xfs_array(n, 0.0);
    x->daDp.RelRes = xfs_array(n, 1.0);
    x->daDp.VegDepth = xfs_array(n, 0.0);
    x->daDp.UserMarker = xfs_array<int16_t>(n, 0);
    x->daDp.SegmentType = xfs_array<int16_t>(n, 0);
}

static inline void xfs_set_sel(XSec* x, uint32_t n)
{
    std::free(x->daDp.SelLevel);
    x->daDp.NoSel = n;
    x->daDp.SelLevel = xfs_array(n, 0.0);
}

static inline void xfs_set_prc(XSec* x, uint32_t n)
{
    std::free(x->daDp.Level); std::free(x->daDp.Area); std::free(x->daDp.Radius);
    std::free(x->daDp.Width); std::free(x->daDp.AddFloodA); std::free(x->daDp.Resist);
    x->daDp.NoPrc = n;
    x->daDp.Level = xfs_array(n, 0.0);
    x->daDp.Area = xfs_array(n, 0.0);
    x->daDp.Radius = xfs_array(n, 0.0);
    x->daDp.Width = xfs_array(n, 0.0);
    x->daDp.AddFloodA = xfs_array(n, 0.0);
    x->daDp.Resist = xfs_array(n, 1.0);
}

static inline void xfs_set_coords(XSec* x, uint32_t n)
{
    std::free(x->daDp.xc); std::free(x->daDp.east); std::free(x->daDp.north);
    x->daDp.NoCoords = n;
    x->daDp.xc = xfs_array(n, 0.0);
    x->daDp.east = xfs_array(n, 0.0);
    x->daDp.north = xfs_array(n, 0.0);
}

static inline void xfs_free_record(XSec* x)
{
    if (!x)
        return;
    std::free(x->id.RiverName); std::free(x->id.TopoID); std::free(x->id.SectionInfo);
    xfs_set_raw(x, 0);
    xfs_set_sel(x, 0);
    xfs_set_prc(x, 0);
    xfs_set_coords(x, 0);
    std::free(x);
}
