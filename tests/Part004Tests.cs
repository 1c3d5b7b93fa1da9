/*
 * Writes dfs0, dfs1, dfs2, dfs3 and dfsu files into a temporary directory for each test, using
 * builders or low-level wrapper calls. Each file is reopened through the generic factory, and the
 * test checks its titles, axes, projection, items, static data and values. Other tests run open
 * files through unit, delete-value and float-to-double converters, compare two files with DfsDiff,
 * and regrid a dfs2 with Dfs2Reprojector. The rest read a text mesh, query mesh and point quad
 * trees, and check that validation and bad arguments give the expected errors. Item numbers passed
 * to the read and write calls start at 1, and time step indices start at 0.
 */
using System;
using System.IO;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Generic.MikeZero.DFS.Converters;
using LANNOLOR.Generic.MikeZero.DFS.Diff;
using LANNOLOR.Generic.MikeZero.DFS.dfs123;
using LANNOLOR.Generic.MikeZero.DFS.dfsu;
using LANNOLOR.Generic.MikeZero.DFS.mesh;
using LANNOLOR.Mesh;
using Xunit;

namespace LANNOLOR.Tests
{
    public class Part004Tests : IDisposable
    {
        /// <summary>
        /// Projection text for the dfs2, dfsu and mesh tests; the dfs2 test checks that it comes
        /// back unchanged from WKTString.
        /// </summary>
        private const string Utm32 =
            "PROJCS[\"WGS_1984_UTM_Zone_32N\",GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\",SPHEROID[\"WGS_1984\",6378137.0,298.257223563]],PRIMEM[\"Greenwich\",0.0],UNIT[\"Degree\",0.0174532925199433]],PROJECTION[\"Transverse_Mercator\"],PARAMETER[\"False_Easting\",500000.0],PARAMETER[\"False_Northing\",0.0],PARAMETER[\"Central_Meridian\",9.0],PARAMETER[\"Scale_Factor\",0.9996],PARAMETER[\"Latitude_Of_Origin\",0.0],UNIT[\"Meter\",1.0]]";

        private readonly string _dir;

        public Part004Tests()
        {
            _dir = Path.Combine(Path.GetTempPath(), "part004_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // An IOException during cleanup is ignored, so a file that is still open does not fail
            // the test.
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }

        private string PathOf(string name) => Path.Combine(_dir, name);

        // A dfs0 time series with a float water level (in feet) and a double discharge item.
        private string CreateDfs0(string name, float[] levels, double[] flows, float deleteValue = -1e-35f)
        {
            var factory = new DfsFactory();
            // The titles given here are read back later as FileTitle "Series" and ApplicationTitle
            // "Part004".
            DfsBuilder builder = DfsBuilder.Create("Series", "Part004", 7);
            builder.SetDataType(1);
            builder.SetGeographicalProjection(factory.CreateProjectionUndefined());
            // This is a non-equidistant calendar axis, so every time step takes its time from the
            // write call.
            builder.SetTemporalAxis(factory.CreateTemporalNonEqCalendarAxis(eumUnit.eumUsec, new DateTime(2020, 1, 2, 3, 4, 5)));
            // The default delete value is also passed as a level in the converter tests, where it
            // marks the missing second value.
            builder.DeleteValueFloat = deleteValue;

            var item = builder.CreateDynamicItemBuilder();
            item.Set("Level", new eumQuantity(eumItem.eumIWaterLevel, eumUnit.eumUfeet), DfsSimpleType.Float);
            item.SetValueType(DataValueType.Instantaneous);
            item.SetAxis(factory.CreateAxisEqD0());
            builder.AddDynamicItem(item.GetDynamicItemInfo());

            // Items keep the order they are added in: Level is ItemInfo[0] (item 1) and Flow is
            // ItemInfo[1] (item 2).
            item = builder.CreateDynamicItemBuilder();
            item.Set("Flow", new eumQuantity(eumItem.eumIDischarge, eumUnit.eumUm3PerSec), DfsSimpleType.Double);
            item.SetValueType(DataValueType.MeanStepBackward);
            item.SetAxis(factory.CreateAxisEqD0());
            builder.AddDynamicItem(item.GetDynamicItemInfo());

            string path = PathOf(name);
            builder.CreateFile(path);
            DfsFile file = builder.GetFile();
            // WriteItemTimeStepNext moves through the items and then on to the next step, so each
            // step writes Level then Flow, with arrays matching their float and double types; the
            // times are 0, 1800, 3600 and so on.
            for (int t = 0; t < levels.Length; t++)
            {
                file.WriteItemTimeStepNext(t * 1800.0, new[] { levels[t] });
                file.WriteItemTimeStepNext(t * 1800.0, new[] { flows[t] });
            }
            file.Close();
            return path;
        }

        [Fact]
        public void Dfs0_WrittenWithBuilder_ReadsBackHeaderItemsTimesAndValues()
        {
            string path = CreateDfs0("a.dfs0", new[] { 1.5f, 2.5f, 3.5f }, new[] { 10.0, 20.0, 30.0 });

            IDfsFile file = DfsFileFactory.DfsGenericOpen(path);
            Assert.Equal("Series", file.FileInfo.FileTitle);
            Assert.Equal("Part004", file.FileInfo.ApplicationTitle);
            // A non-equidistant calendar axis with fixed space and all items gives this file type.
            Assert.Equal(FileType.NeqtimeFixedspaceAllitems, file.FileInfo.FileType);
            var axis = Assert.IsAssignableFrom<IDfsNonEqCalendarAxis>(file.FileInfo.TimeAxis);
            Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), axis.StartDateTime);
            Assert.Equal(3, axis.NumberOfTimeSteps);
            // The time span is the last time minus the first: 2 * 1800 = 3600 seconds.
            Assert.Equal(3600.0, axis.TimeSpan);

            Assert.Equal(2, file.ItemInfo.Count);
            Assert.Equal("Flow", file.ItemInfo[1].Name);
            Assert.Equal(eumUnit.eumUfeet, file.ItemInfo[0].Quantity.Unit);
            Assert.Equal(DfsSimpleType.Double, file.ItemInfo[1].DataType);
            Assert.Equal(DataValueType.MeanStepBackward, file.ItemInfo[1].ValueType);

            // Item 2 at step 1 is Flow at 1800 seconds, holding flows[1] = 20.0.
            IDfsItemData data = file.ReadItemTimeStep(2, 1);
            Assert.Equal(1800.0, data.Time);
            Assert.Equal(20.0, ((double[])data.Data)[0]);
            // The next read after item 2 of step 1 is item 1 of step 2, which is levels[2] = 3.5.
            IDfsItemData next = file.ReadItemTimeStepNext();
            Assert.Equal(3.5f, ((float[])next.Data)[0]);
            Assert.Equal(2, next.TimeStepIndex);
            file.Close();
        }

        [Fact]
        public void Dfs2_WrittenWithBuilder_ReadsBackGridStaticItemAndValues()
        {
            string path = PathOf("grid.dfs2");
            var factory = new DfsFactory();
            Dfs2Builder builder = Dfs2Builder.Create("Grid", "Part004", 1);
            builder.SetDataType(0);
            // The origin is at longitude 9 and latitude 55 with orientation 0; the latitude is
            // checked after reading.
            builder.SetGeographicalProjection(factory.CreateProjectionGeoOrigin(Utm32, 9.0, 55.0, 0));
            builder.SetTemporalAxis(factory.CreateTemporalEqCalendarAxis(eumUnit.eumUsec, new DateTime(2021, 6, 1), 0, 60));
            // The assertions show the argument order (count, origin, spacing) for x and then for
            // y: 3 cells of 100 and 2 cells of 50.
            builder.SetSpatialAxis(factory.CreateAxisEqD2(eumUnit.eumUmeter, 3, 0, 100, 2, 0, 50));
            // 1e-30f in this custom block comes back as LandValue().
            builder.AddCustomBlock(Dfs2Util.CreateM21MiscCustomBlock(0, 0.1f, 1e-30f));
            builder.AddDynamicItem("Depth", new eumQuantity(eumItem.eumIWaterLevel, eumUnit.eumUmeter), DfsSimpleType.Float, DataValueType.Instantaneous);
            builder.CreateFile(path);
            // In this sequence the static item is added after CreateFile and before GetFile, with
            // one value per grid cell (3 × 2 = 6).
            builder.AddStaticItem("Bathymetry", new eumQuantity(eumItem.eumIBathymetry, eumUnit.eumUmeter), new float[] { -1, -2, -3, -4, -5, -6 });
            Dfs2File file = builder.GetFile();
            // Values run with x fastest, so data[1, 1] of step 1 is index 1 * 3 + 1 = 4 of the
            // second array, which is 14.
            file.WriteItemTimeStepNext(0, new float[] { 0, 1, 2, 3, 4, 5 });
            file.WriteItemTimeStepNext(0, new float[] { 10, 11, 12, 13, 14, 15 });
            file.Close();

            var read = new Dfs2File(DfsFileFactory.DfsGenericOpen(path));
            var axis = Assert.IsAssignableFrom<IDfsAxisEqD2>(read.SpatialAxis);
            Assert.Equal(3, axis.XCount);
            Assert.Equal(2, axis.YCount);
            Assert.Equal(50.0, axis.Dy);
            Assert.Equal(Utm32, read.FileInfo.Projection.WKTString);
            Assert.Equal(55.0, read.FileInfo.Projection.Latitude);
            Assert.Equal(1e-30f, read.LandValue());
            Assert.Equal(2, read.FileInfo.TimeAxis.NumberOfTimeSteps);

            IDfsStaticItem bathymetry = read.ReadStaticItemNext();
            Assert.Equal("Bathymetry", bathymetry.Name);
            Assert.Equal(-6f, ((float[])bathymetry.Data)[5]);

            // Step 1 of an equidistant axis with a 60-second step lies at 60 seconds.
            IDfsItemData2D data = read.ReadItemTimeStep(1, 1);
            Assert.Equal(60.0, data.Time);
            Assert.Equal(14f, (float)data[1, 1]);
            read.Close();
        }

        [Fact]
        public void Dfs2_OnlyStaticItems_FirstStaticReadGivesFirstItem()
        {
            string path = PathOf("static.dfs2");
            var factory = new DfsFactory();
            // This file is built with raw wrapper calls and holds only the two static items,
            // written in order.
            IntPtr header = DfsDLLWrapper.dfsHeaderCreate(FileType.EqtimeFixedspaceAllitems, "Static", "Part004", 1, 0, StatType.NoStat);
            DfsDLLWrapper.dfsSetDataType(header, 0);
            DfsDLLWrapperUtil.dfsSetTemporalAxis(header, factory.CreateTemporalEqTimeAxis(eumUnit.eumUsec, 0, 60));
            DfsDLLWrapper.dfsFileCreate(path, header, out IntPtr filePointer);
            foreach (string name in new[] { "First", "Second" })
            {
                // Each static item is created, described, given its spatial axis, written and
                // destroyed before the next one is made.
                IntPtr staticItem = DfsDLLWrapper.dfsStaticCreate();
                IntPtr item = DfsDLLWrapper.dfsItemS(staticItem);
                DfsDLLWrapper.dfsSetItemInfo(header, item, (int)eumItem.eumIBathymetry, name, (int)eumUnit.eumUmeter, DfsSimpleType.Float);
                DfsDLLWrapperUtil.dfsSetItemSpatialAxis(item, factory.CreateAxisEqD2(eumUnit.eumUmeter, 3, 0, 100, 2, 0, 50));
                DfsDLLWrapper.dfsStaticWrite(staticItem, filePointer, new float[] { 1, 2, 3, 4, 5, 6 });
                DfsDLLWrapper.dfsStaticDestroy(ref staticItem);
            }
            // dfsFileClose takes both the header and the file pointer and ends the raw write
            // sequence.
            DfsDLLWrapper.dfsFileClose(header, ref filePointer);

            var read = new Dfs2File(DfsFileFactory.DfsGenericOpen(path));
            Assert.Equal(3, ((IDfsAxisEqD2)read.SpatialAxis).XCount);
            // The first static read on a newly opened file must return the item written first.
            Assert.Equal("First", read.ReadStaticItemNext().Name);
            read.Close();
        }

        [Fact]
        public void Dfs1AndDfs3_WrittenWithBuilders_ReadBackAxesAndValues()
        {
            var factory = new DfsFactory();
            Dfs1Builder builder1 = Dfs1Builder.Create("Line", "Part004", 1);
            builder1.SetDataType(0);
            builder1.SetGeographicalProjection(factory.CreateProjectionUndefined());
            builder1.SetTemporalAxis(factory.CreateTemporalEqTimeAxis(eumUnit.eumUsec, 0, 30));
            // One axis of 4 points starting at 10 with a spacing of 25, as the XCount and Dx
            // assertions confirm.
            builder1.SetSpatialAxis(factory.CreateAxisEqD1(eumUnit.eumUmeter, 4, 10, 25));
            builder1.AddDynamicItem("Level", new eumQuantity(eumItem.eumIWaterLevel, eumUnit.eumUmeter), DfsSimpleType.Float, DataValueType.Instantaneous);
            builder1.CreateFile(PathOf("line.dfs1"));
            Dfs1File file1 = builder1.GetFile();
            file1.WriteItemTimeStepNext(0, new float[] { 1, 2, 3, 4 });
            file1.WriteItemTimeStepNext(0, new float[] { 5, 6, 7, 8 });
            file1.Close();

            Dfs3Builder builder3 = Dfs3Builder.Create("Cube", "Part004", 1);
            builder3.SetDataType(0);
            builder3.SetGeographicalProjection(factory.CreateProjectionUndefined());
            builder3.SetTemporalAxis(factory.CreateTemporalEqTimeAxis(eumUnit.eumUsec, 0, 30));
            // Counts are 2, 3 and 2 along x, y and z, with z starting at -5; the 12 values run x
            // fastest, then y, then z.
            builder3.SetSpatialAxis(factory.CreateAxisEqD3(eumUnit.eumUmeter, 2, 0, 10, 3, 0, 20, 2, -5, 1));
            builder3.AddDynamicItem("Temp", new eumQuantity(eumItem.eumIWaterLevel, eumUnit.eumUmeter), DfsSimpleType.Float, DataValueType.Instantaneous);
            builder3.CreateFile(PathOf("cube.dfs3"));
            Dfs3File file3 = builder3.GetFile();
            var values = new float[12];
            for (int i = 0; i < values.Length; i++)
                values[i] = i;
            file3.WriteItemTimeStepNext(0, values);
            file3.Close();

            var read1 = new Dfs1File(DfsFileFactory.DfsGenericOpen(PathOf("line.dfs1")));
            Assert.Equal("Line", read1.FileInfo.FileTitle);
            var axis1 = Assert.IsAssignableFrom<IDfsAxisEqD1>(read1.SpatialAxis);
            Assert.Equal(4, axis1.XCount);
            Assert.Equal(25.0, axis1.Dx);
            Assert.Equal(2, read1.FileInfo.TimeAxis.NumberOfTimeSteps);
            IDfsItemData data1 = read1.ReadItemTimeStep(1, 1);
            Assert.Equal(30.0, data1.Time);
            Assert.Equal(new float[] { 5, 6, 7, 8 }, (float[])data1.Data);
            read1.Close();

            var read3 = new Dfs3File(DfsFileFactory.DfsGenericOpen(PathOf("cube.dfs3")));
            Assert.Equal("Cube", read3.FileInfo.FileTitle);
            var axis3 = Assert.IsAssignableFrom<IDfsAxisEqD3>(read3.SpatialAxis);
            Assert.Equal(3, axis3.YCount);
            Assert.Equal(-5.0, axis3.Z0);
            Assert.Equal("Temp", read3.ItemInfo[0].Name);
            IDfsItemData3D data3 = read3.ReadItemTimeStep(1, 0);
            // The index is x + 2 * y + 6 * z: [1, 2, 1] gives 1 + 4 + 6 = 11 and [1, 0, 1] gives 1
            // + 0 + 6 = 7.
            Assert.Equal(11f, (float)data3[1, 2, 1]);
            Assert.Equal(7f, (float)data3[1, 0, 1]);
            read3.Close();
        }

        /// <summary>
        /// A square of four nodes, 10 by 10, split into two triangles; the one dynamic item holds
        /// one value per element.
        /// </summary>
        private static DfsuBuilder CreateDfsuBuilder()
        {
            DfsuBuilder builder = DfsuBuilder.Create(DfsuFileType.Dfsu2D);
            builder.SetProjection(new DfsFactory().CreateProjection(Utm32));
            builder.SetTimeInfo(new DateTime(2022, 3, 4), 3600);
            builder.SetNodes(new double[] { 0, 10, 10, 0 }, new double[] { 0, 0, 10, 10 }, new float[] { -1, -2, -3, -4 }, new[] { 1, 0, 0, 1 });
            // Element node numbers start at 1, and the read test gets the same 1-based table back.
            builder.SetElements(new[] { new[] { 1, 2, 3 }, new[] { 1, 3, 4 } });
            builder.AddDynamicItem("Speed", new eumQuantity(eumItem.eumIWaterLevel, eumUnit.eumUmeter));
            return builder;
        }

        [Fact]
        public void Dfsu_WrittenWithBuilder_ReadsBackMeshAndValues()
        {
            string path = PathOf("mesh.dfsu");
            DfsuFile file = CreateDfsuBuilder().CreateFile(path);
            // Two values per step, one for each element; step 1, element 2 is later read back as
            // 1.25.
            file.WriteItemTimeStepNext(0, new float[] { 0.5f, 0.25f });
            file.WriteItemTimeStepNext(0, new float[] { 1.5f, 1.25f });
            file.Close();

            var read = new DfsuFile(DfsFileFactory.DfsGenericOpen(path));
            Assert.Equal(DfsuFileType.Dfsu2D, read.DfsuFileType);
            Assert.Equal(4, read.NumberOfNodes);
            Assert.Equal(new[] { 1, 3, 4 }, read.ElementTable[1]);
            Assert.Equal(10.0, read.Y[2]);
            Assert.Equal(-4f, read.Z[3]);
            Assert.Equal(new DateTime(2022, 3, 4), read.StartDateTime);
            Assert.Equal(3600.0, read.TimeStepInSeconds);
            Assert.Equal("Speed", read.ItemInfo[0].Name);
            Assert.Equal(1.25f, ((float[])read.ReadItemTimeStep(1, 1).Data)[1]);
            read.Close();
        }

        [Fact]
        public void Dfsu_ElementNodeOutOfRange_IsRejectedByValidation()
        {
            DfsuBuilder builder = CreateDfsuBuilder();
            // Node 5 does not exist in a mesh of 4 nodes, so creating the file fails with
            // DfsException.
            builder.SetElements(new[] { new[] { 1, 2, 5 } });
            Assert.Throws<DfsException>(() => builder.CreateFile(PathOf("bad.dfsu")));
        }

        [Fact]
        public void DfsuBuilder_NothingSet_ValidateListsMissingSetup()
        {
            // Validate returns its messages as strings and does not throw, so one call can report
            // every missing setting.
            string[] errors = DfsuBuilder.Create(DfsuFileType.Dfsu2D).Validate();
            Assert.Contains("Nodes have not been set", errors);
            Assert.Contains("Elements have not been set", errors);
        }

        [Fact]
        public void Converters_ToBaseUnitAndDeleteValues_ChangeValuesReadFromOpenFile()
        {
            string path = CreateDfs0("c.dfs0", new[] { 10f, -1e-35f }, new[] { 1.0, 2.0 });
            IDfsFile file = DfsFileFactory.DfsGenericOpen(path);

            var toBase = new DfsConvertToBaseUnit();
            toBase.Initialize(file);
            IDfsDynamicItemInfo converted = toBase.Convert(file.ItemInfo[0]);
            // The feet water level is reported in meters after conversion to the base unit.
            Assert.Equal(eumUnit.eumUmeter, converted.Quantity.Unit);

            // The arguments are the replacement values for double and float delete values.
            var deleteValues = new DfsConvertDeleteValues(-999.0, -999f);
            deleteValues.Initialize(file);
            float[] first = (float[])deleteValues.Convert(file.ReadItemTimeStep(1, 0)).Data;
            float[] second = (float[])deleteValues.Convert(file.ReadItemTimeStep(1, 1)).Data;
            // 10 feet is 3.048 meters, compared to 4 decimals; the delete value at step 1 becomes
            // -999.
            Assert.Equal(3.048f, first[0], 4);
            Assert.Equal(-999f, second[0]);
            file.Close();
        }

        [Fact]
        public void Converters_UbgAndFloatToDouble_ChangeItemsAndValuesReadFromOpenFile()
        {
            string path = CreateDfs0("d.dfs0", new[] { 10f, -1e-35f }, new[] { 1.0, 2.0 });
            IDfsFile file = DfsFileFactory.DfsGenericOpen(path);

            var ubg = new DfsConvertToUbg();
            ubg.Initialize(file);
            IDfsDynamicItemInfo converted = ubg.Convert(file.ItemInfo[0]);
            // The Ubg conversion also changes this feet item to meters.
            Assert.Equal(eumUnit.eumUmeter, converted.Quantity.Unit);

            var toDouble = new DfsConvertFloatToDouble();
            toDouble.Initialize(file);
            // After conversion the float item reports the Double type, and its values come back as
            // double[].
            Assert.Equal(DfsSimpleType.Double, toDouble.Convert(converted).DataType);
            double[] first = (double[])toDouble.Convert(file.ReadItemTimeStep(1, 0)).Data;
            double[] second = (double[])toDouble.Convert(file.ReadItemTimeStep(1, 1)).Data;
            Assert.Equal(3.048, first[0], 4);
            // A float delete value comes back as the file's double delete value.
            Assert.Equal(file.FileInfo.DeleteValueDouble, second[0]);
            file.Close();
        }

        [Fact]
        public void DfsDiff_FilesDifferingInOneValue_ReportsThatValue()
        {
            string a = CreateDfs0("ref.dfs0", new[] { 1f, 2f, 3f }, new[] { 1.0, 2.0, 3.0 });
            string b = CreateDfs0("new.dfs0", new[] { 1f, 2f, 3f }, new[] { 1.0, 2.5, 3.0 });
            IDfsFile fileRef = DfsFileFactory.DfsGenericOpen(a);
            IDfsFile fileNew = DfsFileFactory.DfsGenericOpen(b);

            // The two files differ only in Flow at step 1 (2.0 against 2.5), so the Level diff
            // count is zero.
            var diff = new DfsDiff(fileRef, fileNew);
            // Compare returns true when differences are found; comparing a file with itself below
            // returns false.
            Assert.True(diff.Compare());
            Assert.Equal(0, diff.DynamicItemDiffs[0].NumberOfDiffValues);
            DfsDiffData flow = diff.DynamicItemDiffs[1];
            Assert.Equal(1, flow.NumberOfDiffValues);
            Assert.Equal(0.5, flow.MaxDiff, 10);
            Assert.Equal(1, flow.FirstDiffTimeStep);
            Assert.Contains("FAILED", new DfsDiffTextReporter(diff).GetReport());

            var same = new DfsDiff(fileRef, DfsFileFactory.DfsGenericOpen(a));
            Assert.False(same.Compare());
            fileRef.Close();
            fileNew.Close();
        }

        [Fact]
        public void Dfs2Reprojector_ShiftedTargetGrid_TakesValuesOfSourceCells()
        {
            string source = PathOf("src.dfs2");
            var factory = new DfsFactory();
            Dfs2Builder builder = Dfs2Builder.Create("Grid", "Part004", 1);
            builder.SetDataType(0);
            var projection = new LANNOLOR.Projections.MapProjection(Utm32, true);
            // The projected point at easting 500000 and northing 6000000 is converted to longitude
            // and latitude and used as the grid origin.
            projection.Proj2Geo(500000, 6000000, out double lon0, out double lat0);
            builder.SetGeographicalProjection(factory.CreateProjectionGeoOrigin(Utm32, lon0, lat0, 0));
            builder.SetTemporalAxis(factory.CreateTemporalEqTimeAxis(eumUnit.eumUsec, 0, 60));
            builder.SetSpatialAxis(factory.CreateAxisEqD2(eumUnit.eumUmeter, 4, 0, 100, 3, 0, 100));
            builder.AddDynamicItem("Value", new eumQuantity(eumItem.eumIWaterLevel, eumUnit.eumUmeter), DfsSimpleType.Float, DataValueType.Instantaneous);
            builder.CreateFile(source);
            Dfs2File file = builder.GetFile();
            // A grid of 4 by 3 cells of 100 meters with values 0 to 11, x fastest.
            var values = new float[12];
            for (int i = 0; i < values.Length; i++)
                values[i] = i;
            file.WriteItemTimeStepNext(0, values);
            file.Close();

            string target = PathOf("target.dfs2");
            var src = new Dfs2File(DfsFileFactory.DfsGenericOpen(source));
            var reprojector = new Dfs2Reprojector(src, target);
            // The target grid is 3 by 3 and starts 100 meters to the right, as the X0 assertion
            // shows, so it covers source columns 1 to 3 of every row.
            reprojector.SetTarget(Utm32, lon0, lat0, 0, 3, 100, 100, 3, 0, 100);
            reprojector.Process();
            src.Close();

            var result = new Dfs2File(DfsFileFactory.DfsGenericOpen(target));
            Assert.Equal(100.0, ((IDfsAxisEqD2)result.SpatialAxis).X0, 6);
            float[] data = (float[])result.ReadItemTimeStep(1, 0).Data;
            // Source value = row * 4 + column: row 0 gives 1, 2, 3, row 1 gives 5, 6, 7 and row 2
            // gives 9, 10, 11.
            Assert.Equal(new float[] { 1, 2, 3, 5, 6, 7, 9, 10, 11 }, data);
            result.Close();
        }

        [Fact]
        public void Dfs2_ValidBuilder_ValidatesAndOpensThroughFactoryWithValuesMaxAndMin()
        {
            var factory = new DfsFactory();
            Dfs2Builder builder = Dfs2Builder.Create("Grid", "Part004", 1);
            builder.SetDataType(0);
            builder.SetGeographicalProjection(factory.CreateProjectionUndefined());
            builder.SetTemporalAxis(factory.CreateTemporalEqTimeAxis(eumUnit.eumUsec, 0, 60));
            builder.SetSpatialAxis(factory.CreateAxisEqD2(eumUnit.eumUmeter, 2, 0, 10, 2, 0, 10));
            builder.AddDynamicItem("Depth", new eumQuantity(eumItem.eumIWaterLevel, eumUnit.eumUmeter), DfsSimpleType.Float, DataValueType.Instantaneous);
            Assert.Empty(builder.Validate());
            builder.CreateFile(PathOf("stats.dfs2"));
            Dfs2File file = builder.GetFile();
            // The third cell of step 0 holds the delete value; the asserted maximum of -1 and
            // minimum of -7 come only from the other seven values.
            file.WriteItemTimeStepNext(0, new[] { -1f, -3f, file.FileInfo.DeleteValueFloat, -2f });
            file.WriteItemTimeStepNext(0, new[] { -7f, -4f, -5f, -6f });
            file.Close();

            IDfs2File read = new DfsFileFactoryCom().Dfs2FileOpen(PathOf("stats.dfs2"));
            // Index [1, 1] of a 2 by 2 grid is the fourth value, -2.
            Assert.Equal(-2f, (float)read.ReadItemTimeStep(1, 0)[1, 1]);
            Assert.Equal(-1.0, ((IDfsFile)read).ItemInfo[0].MaxValue);
            Assert.Equal(-7.0, ((IDfsFile)read).ItemInfo[0].MinValue);
            read.Close();
        }

        [Fact]
        public void MeshFileRead_TrianglesAndQuad_FindsElementOfPointAndBuildsDfsu()
        {
            string meshPath = PathOf("grid.mesh");
            // Each node line holds its number, x, y, z and code; each element line holds its
            // number and its nodes, and triangles carry a trailing 0.
            File.WriteAllLines(meshPath, new[]
            {
                (int)eumItem.eumIBathymetry + " 1000 6 " + Utm32,
                "1 0 0 -1 1", "2 10 0 -2 0", "3 10 10 -3 0", "4 0 10 -4 1", "5 20 0 -5 1", "6 20 10 -6 1",
                "3 4 25",
                "1 1 2 3 0", "2 1 3 4 0", "3 2 5 6 3",
            });
            MeshFile mesh = new DfsFileFactoryCom().MeshFileRead(meshPath);
            Assert.Equal(eumItem.eumIBathymetry, mesh.EumQuantity.Item);
            // The trailing 0 is dropped when the mesh is read, so the second triangle has three
            // nodes.
            Assert.Equal(new[] { 1, 3, 4 }, mesh.ElementTable[1]);
            // The point (15, 4) lies in the quad 2-5-6-3, the third element, so its 0-based
            // ElementId is 2.
            Assert.Equal(2, CreateTree(mesh.ElementTable, mesh.X, mesh.Y).Query(new QueryPoint { X = 15, Y = 4 })[0].ElementId);

            DfsuBuilder builder = DfsuBuilder.Create(DfsuFileType.Dfsu2D);
            builder.SetFromMeshFile(mesh);
            builder.SetTimeInfo(new DateTime(2022, 3, 4), 3600);
            builder.AddDynamicItem("Speed", new eumQuantity(eumItem.eumIWaterLevel, eumUnit.eumUmeter));
            DfsuFile file = builder.CreateFile(PathOf("mesh.dfsu"));
            // Three values, one for each element read from the mesh file.
            file.WriteItemTimeStepNext(0, new float[] { 0.5f, 0.25f, 0.75f });
            file.Close();

            IDfsuFile read = new DfsFileFactoryCom().DfsuFileOpen(PathOf("mesh.dfsu"));
            // The quad keeps all four nodes in the dfsu file, and Z[5] is the depth of node 6.
            Assert.Equal(new[] { 2, 5, 6, 3 }, read.ElementTable[2]);
            Assert.Equal(-6f, read.Z[5]);
            Assert.Equal(0.75f, ((float[])read.ReadItemTimeStep(1, 0).Data)[2]);
            read.Close();
        }

        /// <summary>
        /// The extent spans all node coordinates; ElementId is the 0-based row in the element
        /// table, and the table holds 1-based node numbers.
        /// </summary>
        private static MeshQuadTree CreateTree(int[][] elements, double[] x, double[] y)
        {
            var mesh = new MeshFile { X = x, Y = y, ElementTable = elements };
            var extent = new RectangleExtent();
            for (int i = 0; i < x.Length; i++)
                extent.Include(x[i], y[i]);
            var tree = new MeshQuadTree(extent, mesh);
            for (int i = 0; i < elements.Length; i++)
                tree.Insert(new ElementItem { ElementId = i });
            return tree;
        }

        [Fact]
        public void MeshQuadTree_FindsElementContainingPoint()
        {
            // Two triangles over the square [0,10]x[0,10], a third one to the right.
            var tree = CreateTree(new[] { new[] { 1, 2, 3 }, new[] { 1, 3, 4 }, new[] { 2, 5, 3 } },
                                  new double[] { 0, 10, 10, 0, 20 }, new double[] { 0, 0, 10, 10, 5 });
            // (2, 7) lies above the diagonal from node 1 to node 3, so only the triangle 1-3-4
            // (index 1) contains it; (25, 5) is outside every element.
            var found = tree.Query(new QueryPoint { X = 2, Y = 7 });
            Assert.Single(found);
            Assert.Equal(1, found[0].ElementId);
            Assert.Empty(tree.Query(new QueryPoint { X = 25, Y = 5 }));
        }

        [Fact]
        public void MeshQuadTree_QuadElement_CoversBothHalves()
        {
            // Points on both sides of the diagonal from (0, 0) to (10, 10) each find the single
            // quad, so it is searched over its whole area.
            var tree = CreateTree(new[] { new[] { 1, 2, 3, 4 } }, new double[] { 0, 10, 10, 0 }, new double[] { 0, 0, 10, 10 });
            Assert.Single(tree.Query(new QueryPoint { X = 8, Y = 2 }));
            Assert.Single(tree.Query(new QueryPoint { X = 1, Y = 7 }));
        }

        [Fact]
        public void QuadTrees_ItemOnSplitLine_QueriedOnce()
        {
            // (5,5) lies on both midlines of the root box when it splits, (5,7) on the vertical one.
            var points = new PointQuadTree(new RectangleExtent(0, 10, 0, 10), 1);
            points.Insert(new LANNOLOR.Mesh.Point { X = 5, Y = 5 });
            points.Insert(new LANNOLOR.Mesh.Point { X = 1, Y = 1 });
            // The small box around (5, 5) returns that point only once, and the full box returns
            // both points.
            Assert.Single(points.Query(new QueryExtent(new RectangleExtent(4, 6, 4, 6))));
            Assert.Equal(2, points.Query(new QueryExtent(new RectangleExtent(0, 10, 0, 10))).Count);

            var mesh = new MeshFile { X = new double[] { 1, 3, 1, 4, 6, 6, 4 }, Y = new double[] { 1, 1, 3, 6, 6, 8, 8 },
                                      ElementTable = new[] { new[] { 1, 2, 3 }, new[] { 4, 5, 6, 7 } } };
            // A triangle near the origin and a quad spanning x from 4 to 6 and y from 6 to 8; (5,
            // 7) lies inside the quad on the vertical midline.
            var elements = new MeshQuadTree(new RectangleExtent(0, 10, 0, 10), 1, mesh);
            elements.Insert(new ElementItem { ElementId = 0 });
            elements.Insert(new ElementItem { ElementId = 1 });
            Assert.Single(elements.Query(new QueryPoint { X = 5, Y = 7 }));
        }

        [Fact]
        public void ErrorPaths_MissingFileWrongItemAndWrongDataType_Throw()
        {
            // Opening a missing file throws DfsException, and its message names the file.
            var ex = Assert.Throws<DfsException>(() => DfsFileFactory.DfsGenericOpen(PathOf("missing.dfs0")));
            Assert.Contains("missing.dfs0", ex.Message);

            string path = CreateDfs0("e.dfs0", new[] { 1f }, new[] { 1.0 });
            IDfsFile file = DfsFileFactory.DfsGenericOpenEdit(path, DfsFileFactory.CreateDefaultParameters());
            // The file has only two items, so item 3 is out of range; it has one time step, so
            // step 1 is out of range too.
            Assert.Throws<ArgumentOutOfRangeException>(() => file.ReadItemTimeStep(3, 0));
            Assert.Throws<ArgumentOutOfRangeException>(() => file.ReadItemTimeStep(1, 1));
            // Item 1 is stored as float, so writing a double array to it throws ArgumentException.
            Assert.Throws<ArgumentException>(() => file.WriteItemTimeStep(1, 0, 0, new double[] { 1 }));
            Assert.Throws<ArgumentOutOfRangeException>(() => file.WriteItemTimeStep(2, 1, 0, new[] { 1.0 }));
            file.Close();
            // Reading after Close throws IOException.
            Assert.Throws<IOException>(() => file.ReadItemTimeStepNext());
        }

        [Fact]
        public void DfsBuilder_MissingTemporalAxis_FailsValidation()
        {
            DfsBuilder builder = DfsBuilder.Create("t", "a", 1);
            builder.SetDataType(0);
            builder.SetGeographicalProjection(new DfsFactory().CreateProjectionUndefined());
            string[] errors = builder.Validate();
            Assert.Contains("Temporal axis has not been set.", errors);
            // CreateFile fails for the same missing temporal axis that Validate reports.
            Assert.Throws<DfsException>(() => builder.CreateFile(PathOf("x.dfs0")));
        }
    }
}
