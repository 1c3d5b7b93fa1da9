/*
 * Exercises the projection API: a UTM round trip from longitude/latitude to easting/northing, the
 * static checks on projection strings, rejection of unknown strings, and resampling a
 * longitude/latitude grid onto a UTM grid. The grid test checks each converted cell by projecting
 * its position back to geographic coordinates.
 */
using System;
using LANNOLOR.Projections;
using Xunit;

namespace LANNOLOR.Tests
{
    public class Part011Tests
    {
        private const string Utm32Wkt =
            "PROJCS[\"UTM32\",GEOGCS[\"Europe32WGS84\",DATUM[\"WGS84\",SPHEROID[\"WGS84\",6378137,298.257223563]],PRIMEM[\"Greenwich\",0],UNIT[\"degree\",0.0174532925199433]],PROJECTION[\"Transverse_Mercator\"],PARAMETER[\"central_meridian\",9],PARAMETER[\"scale_factor\",0.9996],PARAMETER[\"false_easting\",500000],PARAMETER[\"false_northing\",0],UNIT[\"m\",1]]";

        [Fact]
        public void GeoToUtmAndBack()
        {
            var proj = new MapProjection("UTM-33");
            proj.Geo2Proj(12, 55, out double east, out double north);
            // Zone 33 has its central meridian at 15 degrees east, so 12 degrees lies about 191 km west of false easting.
            Assert.InRange(east, 308000, 309000);
            Assert.InRange(north, 6098000, 6100000);
            proj.Proj2Geo(east, north, out double lon, out double lat);
            // Near 55 degrees north one degree of longitude is about 64 km, so the product is the
            // round-trip error in metres, here required below one millimetre.
            Assert.True(System.Math.Abs(lon - 12) * 64000 < 0.001);
            // One degree of latitude is about 111 km, so this also bounds the error to under a
            // millimetre.
            Assert.True(System.Math.Abs(lat - 55) * 111000 < 0.001);

            // The same zone written as WKT gives the same result as the short name.
            new MapProjection(Utm32Wkt).Geo2Proj(9, 55, out double e32, out _);
            // Longitude 9 is this WKT's central_meridian, so the easting must equal its
            // false_easting of 500000.
            Assert.Equal(500000, e32, 3);
        }

        [Fact]
        public void StaticQueries()
        {
            Assert.True(MapProjection.IsValid(Utm32Wkt));
            Assert.False(MapProjection.IsValid("PROJCS[\"broken\",GEOGCS["));
            Assert.True(MapProjection.IsGeographical("LONG/LAT"));
            Assert.False(MapProjection.IsGeographical(Utm32Wkt));
            Assert.Equal("UTM-33", MapProjection.Longitude2UtmZone(12));
            // (179.9 + 180) / 6 = 59.98 truncates to 59, giving zone 60, the last zone before the
            // antimeridian.
            Assert.Equal("UTM-60", MapProjection.Longitude2UtmZone(179.9));
        }

        [Fact]
        public void InvalidProjectionStringIsRejected()
        {
            Assert.Throws<ArgumentException>(() => new MapProjection("no projection"));
            Assert.Throws<ArgumentException>(() => new MapProjection(""));
            Assert.Throws<ArgumentException>(() => MapProjection.ProjectionOrigin("no projection", out _, out _));
            var reprojector = new GridReprojector(new GridReprojector.GridInfo { ProjectionString = "LONG/LAT", XCount = 2, YCount = 2, Dx = 1, Dy = 1 });
            // SetTarget rejects the unknown string as soon as it is called, before Initialize.
            Assert.Throws<ArgumentException>(() => reprojector.SetTarget("no projection", 0));
        }

        [Fact]
        public void ReprojectGridFromLongLatToUtm()
        {
            // 10 x 10 cells of 0.1 degree; the value of each cell is its centre longitude.
            var source = new GridReprojector.GridInfo
                         {
                             ProjectionString = "LONG/LAT", LonOrigin = 11.5, LatOrigin = 54.5,
                             Dx = 0.1, Dy = 0.1, XCount = 10, YCount = 10
                         };
            var values = new float[100];
            for (int i = 0; i < 100; i++)
                values[i] = (float)(11.5 + 0.1 * (i % 10));

            var reprojector = new GridReprojector(source) { DoInterpolate = true };
            reprojector.SetTarget("UTM-33", 0.0);
            reprojector.Initialize();
            var target = reprojector.TargetGridInfo;
            Assert.Equal(10, target.XCount);
            // A tenth of a degree of longitude at about 55 degrees north is roughly 6.4 km, which
            // sets the lower bound.
            Assert.InRange(target.Dx, 6400, 7500);

            var result = new float[100];
            reprojector.Convert(values, result, -1e-35f, -99f);

            // The target axes follow the UTM axes, so cell (i,k) lies Dx*i east and Dy*k north of the origin.
            var utm = new MapProjection("UTM-33");
            utm.Geo2Proj(target.LonOrigin, target.LatOrigin, out double e0, out double n0);
            int inside = 0, checkedCells = 0;
            for (int k = 0; k < 10; k++)
            {
                for (int i = 0; i < 10; i++)
                {
                    float value = result[i + k * 10];
                    // The test treats -99 as the value Convert writes into target cells that have
                    // no source value.
                    if (value == -99f)
                        continue;
                    inside++;
                    utm.Proj2Geo(e0 + i * target.Dx, n0 + k * target.Dy, out double lon, out double lat);
                    // The bounds are the source's outer cell edges, 54.45 and 55.45, with a
                    // thousandth of a degree of slack.
                    Assert.InRange(lat, 54.449, 55.451);
                    // Outside the span of the cell centres there is no pair of centres to
                    // interpolate between, so only interior cells are compared.
                    if (lon < 11.5 || lon > 12.4)
                        continue;
                    checkedCells++;
                    // The source values are linear in longitude, so the interpolated value must
                    // match the cell's own longitude.
                    Assert.Equal(lon, value, 3);
                }
            }
            // The UTM grid is turned against the meridians, so a few corner cells fall outside the
            // source and stay at -99.
            Assert.InRange(inside, 80, 100);
            Assert.True(checkedCells > 50);
        }
    }
}
