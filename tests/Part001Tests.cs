using System.Drawing;
using LANNOLOR.Chart.Map;
using Xunit;
using MapChart = LANNOLOR.Chart.Map.Chart;

namespace LANNOLOR.Tests
{
    public class Part001Tests
    {
        [Fact]
        public void ChartWithGridFemAndVectorOverlaysDrawsToBitmap()
        {
            MapChart.Init();
            using (var chart = new MapChart())
            using (var palette = new Palette())
            {
                chart.SetSize(200, 100);
                chart.CoordinateSystem.SetAspectRatio(CoordinateSystem.EAspectType.Fixed, 1.0);

                var grid = new Grid2DOrthoNeqOverlay();
                grid.Palette = palette;
                grid.FillFromTop = true;
                grid.EnableNiceValue = true;
                grid.TransparencyIntensity = 0.5f;

                var fem = new FemGridOverlay();
                fem.ShadingColorType = EDrawColorType.blendColors;

                var vector = new Vector2DOrthoNeqOverlay();
                vector.LineColor = Color.Red;
                vector.SetScale(VectorOverlay.EScaleType.UserDefinedScale, 2.5);
                vector.EnableCartesian = true;

                chart.AddOverlay(grid);
                chart.AddOverlay(fem);
                chart.AddOverlay(vector);

                using (Bitmap bmp = chart.DrawBitmap())
                {
                    Assert.Equal(new Size(200, 100), bmp.Size);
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
        public void DrawKeepsTargetWhereBackgroundUnlessFilled()
        {
            using (var chart = new MapChart(50, 50))
            using (var bmp = new Bitmap(200, 100))
            {
                chart.BackgroundColor = Color.Blue;
                using (Graphics g = Graphics.FromImage(bmp))
                    g.Clear(Color.Green);

                // The background becomes transparent, so the target keeps its content.
                chart.FillBackground = false;
                chart.Draw(bmp);
                Assert.Equal(Color.Green.ToArgb(), bmp.GetPixel(150, 80).ToArgb());

                // Filled, the chart covers the whole target: Draw takes the target's size.
                chart.FillBackground = true;
                chart.Draw(bmp);
                Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(150, 80).ToArgb());
            }
        }
    }
}
