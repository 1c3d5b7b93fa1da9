/*
 * Builds map chart overlays, styles them, adds them to a chart, draws the chart to bitmaps, and
 * round-trips a palette through a PFS section. Each test creates its chart and palette in using
 * blocks, so both are disposed even when an assertion fails. In the draw tests, overlays without
 * data are expected to leave the background white, so checking the bitmap size and one sample
 * pixel is enough. The property checks after drawing confirm that adding overlays and drawing did
 * not reset their styling.
 */
using System;
using System.Drawing;
using System.IO;
using LANNOLOR.Chart.Map;
using LANNOLOR.PFS;
using Xunit;
using MapChart = LANNOLOR.Chart.Map.Chart;

namespace LANNOLOR.Tests
{
    public class Part001Tests
    {
        [Fact]
        public void ChartWithGridFemAndVectorOverlaysDrawsToBitmap()
        {
            // The static Init runs before this test constructs its chart; the other tests in this
            // class construct charts without calling it.
            MapChart.Init();
            using (var chart = new MapChart())
            using (var palette = new Palette())
            {
                // The bitmap is expected at exactly this size, and the pixel sampled at (100, 50)
                // is its centre.
                chart.SetSize(200, 100);
                // The fixed aspect type and the ratio of 1.0 are both read back unchanged after
                // drawing.
                chart.CoordinateSystem.SetAspectRatio(CoordinateSystem.EAspectType.Fixed, 1.0);

                var grid = new Grid2DOrthoNeqOverlay();
                grid.Palette = palette;
                grid.FillFromTop = true;
                grid.EnableNiceValue = true;
                // 0.5f is exactly representable as a float, so the later equality check on it is
                // exact.
                grid.TransparencyIntensity = 0.5f;

                var fem = new FemGridOverlay();
                fem.ShadingColorType = EDrawColorType.blendColors;

                var vector = new Vector2DOrthoNeqOverlay();
                vector.LineColor = Color.Red;
                // The scale type and value are set in one call, and GetScale is expected to return
                // the 2.5 given here.
                vector.SetScale(VectorOverlay.EScaleType.UserDefinedScale, 2.5);
                vector.EnableCartesian = true;

                chart.AddOverlay(grid);
                chart.AddOverlay(fem);
                chart.AddOverlay(vector);

                // DrawBitmap returns a new bitmap, which the test owns and disposes.
                using (Bitmap bmp = chart.DrawBitmap())
                {
                    Assert.Equal(new Size(200, 100), bmp.Size);
                    // Colours are compared as ARGB integers because Color equality also compares
                    // the name, and a pixel read from a bitmap never equals the named Color.White.
                    Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(100, 50).ToArgb());
                }

                Assert.Equal(CoordinateSystem.EAspectType.Fixed, chart.CoordinateSystem.AspectType);
                Assert.Equal(1.0, chart.CoordinateSystem.AspectRatio);
                Assert.Same(palette, grid.Palette);
                Assert.True(grid.FillFromTop);
                Assert.True(grid.EnableNiceValue);
                Assert.Equal(0.5f, grid.TransparencyIntensity);
                Assert.Equal(EDrawColorType.blendColors, fem.ShadingColorType);
                Assert.Equal(Color.Red.ToArgb(), vector.LineColor.ToArgb());
                Assert.Equal(2.5, vector.GetScale());
                Assert.True(vector.EnableCartesian);
            }
        }

        [Fact]
        public void PaletteWrittenToPfsSectionReadsBack()
        {
            // The GUID in "N" format adds 32 hex digits to the name, so concurrent runs do not
            // share the file; the finally block removes it.
            string path = Path.Combine(Path.GetTempPath(), "palette001_" + Guid.NewGuid().ToString("N") + ".pfs");
            try
            {
                using (var palette = new Palette())
                {
                    palette.PaletteType = Palette.EPaletteType.LandWaterFixed;
                    palette.ColorCount = 12;
                    palette.LandColor = Color.FromArgb(10, 200, 30);
                    palette.DeleteColor = Color.FromArgb(1, 2, 3);
                    palette.LandValue = 0.1f;
                    palette.LandAbove = true;
                    palette.NiceAutoScaleValues = true;
                    palette.Locked = true;
                    palette.ShowTopmostValue = true;
                    // The palette writes its content between AddTarget and EndSection, so the
                    // "Palette" target must be opened first and closed before the file is written.
                    var builder = new PFSBuilder();
                    builder.AddTarget("Palette");
                    palette.WritePaletteToPfs(builder);
                    builder.EndSection();
                    builder.Write(path);
                }

                var file = new PFSFile(path);
                // Index 1 selects the only "Palette" target written above, so target indices here
                // start at 1.
                using (Palette read = Palette.ReadFromPfs(file.GetTarget("Palette", 1)))
                {
                    Assert.Equal(Palette.EPaletteType.LandWaterFixed, read.PaletteType);
                    Assert.Equal(12, read.ColorCount);
                    Assert.Equal(Color.FromArgb(10, 200, 30).ToArgb(), read.LandColor.ToArgb());
                    Assert.Equal(Color.FromArgb(1, 2, 3).ToArgb(), read.DeleteColor.ToArgb());
                    Assert.Equal(0.1f, read.LandValue);
                    Assert.True(read.LandAbove && read.NiceAutoScaleValues && read.Locked && read.ShowTopmostValue);
                }
            }
            finally
            {
                // Runs even when an assertion fails; File.Delete does not throw if the file was
                // never created.
                File.Delete(path);
            }
        }

        [Fact]
        public void OverlaysWithoutDataAreCreatedStyledAndDrawn()
        {
            // The size is given in the constructor this time, and (20, 15) is the centre of the 40
            // by 30 bitmap.
            using (var chart = new MapChart(40, 30))
            using (var palette = new Palette())
            {
                var zOverlays = new ZOverlay[]
                {
                    new FemVolGridOverlay { DrawAsFiniteElement = true }, new Grid2DOrthoRotatedFlowPathOverlay(),
                    new Iso2DCurveGridOverlay(), new Iso2DCurveGridOverlayEx(), new Iso2DOrthoRotatedGridOverlay(),
                    new IsoFemVolGridOverlay(), new ParticleInstantaneousOverlay(), new ParticleTrackOverlay(),
                };
                foreach (ZOverlay z in zOverlays)
                {
                    // All eight overlays share one palette, and each is expected to keep its
                    // transparency after being added.
                    z.Palette = palette;
                    z.TransparencyIntensity = 0.25f;
                    chart.AddOverlay(z);
                    Assert.Equal(0.25f, z.TransparencyIntensity);
                }
                var vectors = new VectorOverlay[] { new FemVolVectorOverlay(), new Vector2DCurveOverlay() };
                foreach (VectorOverlay v in vectors)
                {
                    v.LineColor = Color.Blue;
                    chart.AddOverlay(v);
                    Assert.Equal(Color.Blue.ToArgb(), v.LineColor.ToArgb());
                }
                var geo = new GeoGridOverlay { EnableLonLatGrid = true };
                chart.AddOverlay(geo);

                using (Bitmap bmp = chart.DrawBitmap())
                    Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(20, 15).ToArgb());
            }
        }

        [Fact]
        public void DrawKeepsTargetWhereBackgroundUnlessFilled()
        {
            // The chart is set to 50 by 50 but the target is 200 by 100, so the pixel at (150, 80)
            // lies outside the chart's own size and shows whether Draw covered the whole target.
            using (var chart = new MapChart(50, 50))
            using (var bmp = new Bitmap(200, 100))
            {
                chart.BackgroundColor = Color.Blue;
                // The target is painted green first, so a green pixel after drawing means the
                // chart left it untouched.
                using (Graphics g = Graphics.FromImage(bmp))
                    g.Clear(Color.Green);

                // The background becomes transparent, so the target keeps its content.
                chart.FillBackground = false;
                chart.Draw(bmp);
                Assert.Equal(Color.Green.ToArgb(), bmp.GetPixel(150, 80).ToArgb());

                // Filled, the chart covers the whole target: Draw takes the target's size.
                chart.FillBackground = true;
                // The same bitmap is drawn again, now with fill on, over the green from before.
                chart.Draw(bmp);
                Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(150, 80).ToArgb());
            }
        }
    }
}
