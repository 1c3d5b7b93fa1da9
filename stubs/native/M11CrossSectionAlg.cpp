// Stand-in for the native cross-section algorithm library "M11CrossSectionAlg"
// (XNSInterpolateXsec, used by InterpolateXSRaw): interpolates a raw cross section between two
// raw cross-section records.
//
// The result is (1 - ratio) * first + ratio * second. Both sections are mapped onto a relative
// transversal position s = (x - xFirstPoint) / (xLastPoint - xFirstPoint); the new points are
// placed at every s of either section, their x between the two sections' x at that s, their
// level and relative resistance between the two sections' values there. Datum, chainage and the
// processing level limits are interpolated the same way; names, flags and resistance settings
// come from the first section. The result has no processed data, its levee banks at the end
// points and its lowest point marker at the lowest point, and is marked as interpolated and in
// need of processing. The interpolation, resistance and radius type arguments are not used.
#include "xfs_record.h"

#include <algorithm>
#include <cmath>
#include <vector>

namespace
{
struct Profile
{
    std::vector<double> s, z, res;
    double xMin, width;
};

Profile profile(const XSec* x)
{
    Profile p;
    uint32_t n = x->daDp.NoRaw;
    p.xMin = n > 0 ? x->daDp.x[0] : 0;
    p.width = n > 1 ? x->daDp.x[n - 1] - p.xMin : 0;
    for (uint32_t i = 0; i < n; i++)
    {
        p.s.push_back(p.width != 0 ? (x->daDp.x[i] - p.xMin) / p.width : 0);
        p.z.push_back(x->daDp.z[i]);
        p.res.push_back(x->daDp.RelRes[i]);
    }
    return p;
}

// Value of a table at the relative position s; a vertical wall (equal s) takes its first point.
double at(const std::vector<double>& s, const std::vector<double>& v, double position)
{
    if (s.empty())
        return 0;
    if (position <= s.front())
        return v.front();
    for (size_t i = 1; i < s.size(); i++)
    {
        if (position <= s[i])
        {
            double ds = s[i] - s[i - 1];
            double w = ds > 0 ? (position - s[i - 1]) / ds : 0;
            return v[i - 1] + w * (v[i] - v[i - 1]);
        }
    }
    return v.back();
}
} // namespace

extern "C" void* XNSInterpolateXsec(const XSec* first, const XSec* second, double ratio, int64_t /*interpolateType*/,
                                    int64_t /*resistType*/, int64_t /*radiusType*/)
{
    if (!first || !second || first->daDp.NoRaw < 2 || second->daDp.NoRaw < 2)
        return nullptr;

    auto mix = [ratio](double a, double b) { return (1 - ratio) * a + ratio * b; };
    Profile p1 = profile(first), p2 = profile(second);

    std::vector<double> positions(p1.s);
    positions.insert(positions.end(), p2.s.begin(), p2.s.end());
    std::sort(positions.begin(), positions.end());
    positions.erase(std::unique(positions.begin(), positions.end(), [](double a, double b) { return std::fabs(a - b) < 1e-9; }),
                    positions.end());

    XSec* x = xfs_new_record(first->id.RiverName, mix(first->id.Chainage, second->id.Chainage), first->id.TopoID,
                             first->id.SectionInfo);
    x->daUs = first->daUs;
    x->daD = first->daD;
    x->daD.Datum = mix(first->daD.Datum, second->daD.Datum);
    x->daD.MinPrcLev = mix(first->daD.MinPrcLev, second->daD.MinPrcLev);
    x->daD.MaxPrcLev = mix(first->daD.MaxPrcLev, second->daD.MaxPrcLev);

    uint32_t n = static_cast<uint32_t>(positions.size());
    xfs_set_raw(x, n);
    uint32_t lowest = 0;
    for (uint32_t i = 0; i < n; i++)
    {
        double s = positions[i];
        x->daDp.x[i] = mix(p1.xMin + s * p1.width, p2.xMin + s * p2.width);
        x->daDp.z[i] = mix(at(p1.s, p1.z, s), at(p2.s, p2.z, s));
        x->daDp.RelRes[i] = mix(at(p1.s, p1.res, s), at(p2.s, p2.res, s));
        if (x->daDp.z[i] < x->daDp.z[lowest])
            lowest = i;
    }

    xfs_set_sel(x, first->daDp.NoSel);
    for (uint32_t i = 0; i < first->daDp.NoSel; i++)
        x->daDp.SelLevel[i] = first->daDp.SelLevel[i];

    x->daUs.Marker1 = 1;
    x->daUs.Marker2 = static_cast<uint16_t>(lowest + 1);
    x->daUs.Marker3 = static_cast<uint16_t>(n);
    x->daUs.Marker4 = x->daUs.Marker5 = x->daUs.Marker6 = x->daUs.Marker7 = x->daUs.Marker9 = 0;
    x->daUs.ApplyCoords = 0;
    x->daUs.PrcStatus = 0;
    x->daUs.RawStatus = 1;
    x->daUs.Interpolated = 1;
    x->daD.XCoorLeft = x->daD.XCoorRight = x->daD.YCoorLeft = x->daD.YCoorRight = 0;
    return x;
}
