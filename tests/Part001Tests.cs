using System.Drawing;
using LANNOLOR.Chart.Map;
using LANNOLOR.Generic.MikeZero;
using Xunit;
using MapChart = LANNOLOR.Chart.Map.Chart;

namespace LANNOLOR.Tests
{
    public class Part001Tests
    {
        private static Grid2DOrthoNeqOverlay GridOverlay(Palette palette)
        {
            // 10 x 5 grid, values 0..9 growing to the right
            var z = new float[50];
            for (int i = 0; i < z.Length; i++)
                z[i] = i % 10;
            var grid = new Grid2DOrthoNeqOverlay();
            grid.GetData().CreateGridAndGeometry(10, 5, eumUnit.eumUmeter, 0, 0, 1, 1, z);
            grid.Palette = palette;
            return grid;
        }

        [Fact]
        public void ChartWithGridFemAndVectorOverlaysDrawsToBitmap()
        {
            MapChart.Init();
            using (var chart = new MapChart())
            using (var palette = new Palette())
            {
                chart.SetSize(200, 100);
                chart.CoordinateSystem.SetAspectRatio(CoordinateSystem.EAspectType.Fixed, 1.0);
                palette.ColorCount = 2;

                var grid = GridOverlay(palette);
                grid.FillFromTop = true;
                grid.EnableNiceValue = true;
                grid.TransparencyIntensity = 0.5f;

                var fem = new FemGridOverlay();
                fem.ShadingColorType = EDrawColorType.blendColors;

                var vector = new Vector2DOrthoNeqOverlay();
                vector.GetData().CreateUVandGeometry(3, 3, eumUnit.eumUmeter, 0, 0, 1, 1);
                vector.LineColor = Color.Red;
                vector.SetScale(VectorOverlay.EScaleType.UserDefinedScale, 2.5);
                vector.EnableCartesian = true;

                chart.AddOverlay(grid);
                chart.AddOverlay(fem);
                chart.AddOverlay(vector);

                using (Bitmap bmp = chart.DrawBitmap())
                {
                    Assert.Equal(new Size(200, 100), bmp.Size);
                    // auto scaled palette over 0..9: low values in the first colour, high in the last
                    Color left = bmp.GetPixel(5, 50), right = bmp.GetPixel(195, 50);
                    Assert.NotEqual(left.ToArgb(), right.ToArgb());
                    Assert.NotEqual(Color.White.ToArgb(), left.ToArgb());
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
            using (var palette = new Palette())
            {
                // fixed ranges 0 and 1: values above 1 are not coloured and show the background
                palette.PaletteType = Palette.EPaletteType.Fixed;
                palette.ColorCount = 2;
                chart.AddOverlay(GridOverlay(palette));
                chart.BackgroundColor = Color.White;
                using (var bmp = new Bitmap(200, 100))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                        g.Clear(Color.Green);
                    // Draw takes the target's size, and the white background becomes transparent
                    chart.FillBackground = false;
                    chart.Draw(bmp);
                    Assert.Equal(Color.Green.ToArgb(), bmp.GetPixel(100, 2).ToArgb());
                    Assert.NotEqual(Color.Green.ToArgb(), bmp.GetPixel(5, 50).ToArgb());

                    chart.FillBackground = true;
                    chart.Draw(bmp);
                    Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(100, 2).ToArgb());
                }
            }
        }
    }
}
