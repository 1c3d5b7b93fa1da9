/*
 * Tests how cross sections are built, processed into level tables, decorated with top slots and
 * sediment, interpolated along a reach and stored in files. Sections come from CrossSectionFactory
 * in a fixed sequence: choose a kind, set the points, radius type, resistance and location, then
 * call GetCrossSection. Initialize then processes the geometry into tables that GetArea,
 * GetStorageWidth, GetHydraulicRadius and GetConveyance read by absolute water level, that is, the
 * datum Z plus the depth. PrepareRelative also resolves a relative resistance against bed
 * resistance from HDParameterData. File tests write to uniquely named temporary files and delete
 * them in finally.
 */
using System;
using System.IO;
using System.Linq;
using LANNOLOR.Mike1D.CrossSectionModule;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.HDParameterDataAccess;
using Xunit;

namespace LANNOLOR.Tests
{
    public class Part007Tests
    {
        private const double Tol = 1e-9;

        /// <summary>Open trapezoid: bottom 2 wide at z 0, 6 wide at z 2 (side slopes 1:1).</summary>
        private static CrossSectionLocated BuildOpen(string reach, double chainage, double scaleX = 1)
        {
            // A new factory per call, so sections built by separate calls share no builder state.
            var factory = new CrossSectionFactory();
            // Chooses the open kind, named from reach and chainage.
            factory.BuildOpen(reach + " " + chainage);
            var points = new CrossSectionPointList();
            // Points are (x, z) pairs; scaleX stretches only the widths and leaves the levels at 0
            // and 2.
            points.AddRange(new ICrossSectionPoint[]
            {
                new CrossSectionPoint(0, 2), new CrossSectionPoint(2 * scaleX, 0),
                new CrossSectionPoint(4 * scaleX, 0), new CrossSectionPoint(6 * scaleX, 2)
            });
            factory.SetRawPoints(points);
            // Open sections must have a radius type; without one GetCrossSection fails, as
            // FactoryRefusesIncompleteDefinitions shows.
            factory.SetRadiusType(RadiusType.HydraulicRadiusTotalArea);
            // Uniform Manning M of 30, which the conveyance check in
            // OpenSectionFromPointsIsProcessedIntoLevelTables uses directly.
            factory.SetFlowResistance(new FlowResistance
            {
                Formulation = ResistanceFormulation.Manning_M,
                ResistanceDistribution = ResistanceDistribution.Uniform,
                ResistanceValue = 30
            });
            // Z = 10 is the datum, so the raw levels 0 and 2 become absolute levels 10 and 12.
            factory.SetLocation(new ZLocation(reach, chainage) { Z = 10 });
            var xs = factory.GetCrossSection();
            // The "topo" key set here is the one the CrossSectionData lookups pass.
            xs.TopoID = "topo";
            return xs;
        }

        /// <summary>The open trapezoid with relative resistance, prepared against the given bed resistance.</summary>
        private static CrossSectionLocated PrepareRelative(ResistanceDistribution distribution, ResistanceFormulation bedFormulation,
            double[] bedValues, double[] depthZones = null, bool derivatives = true, double leftBank = 2, double rightBank = 2)
        {
            // The section is built but not initialized; Initialize runs below, after the
            // resistance has been replaced.
            var xs = BuildOpen("river", 0);
            var raw = (XSBaseRaw)xs.BaseCrossSection;
            // A relative factor of 2 replaces the Manning value; the actual resistance is only
            // known once Prepare has combined it with the bed resistance.
            raw.FlowResistance = new FlowResistance { Formulation = ResistanceFormulation.Relative, ResistanceDistribution = distribution, ResistanceValue = 2 };
            // Per-point values on points 1 to 3; with the default arguments all three equal the
            // section-wide factor 2.
            raw.Points[1].DistributedResistance = leftBank;
            raw.Points[2].DistributedResistance = 2;
            raw.Points[3].DistributedResistance = rightBank;
            // Initialize reprocesses the changed raw data before Prepare reads it.
            xs.Initialize();
            var hd = new HDParameterData();
            // Passes the derivative option through, so
            // ResistanceDerivativeFollowsTheConvertedFactorsWithoutProcessedDerivatives can turn
            // it off.
            hd.Options.XSProcessedDerivatives = derivatives;
            hd.BedResistance.ResistanceFormulation = bedFormulation;
            hd.BedResistance.ResistanceValues.GlobalValue = bedValues;
            // Depth zones switch the bed resistance to the multi-zone approach; each multi-zone
            // call in this class passes one separator and two bed values.
            if (depthZones != null)
            {
                hd.BedResistance.ResistanceZoneApproach = ResistanceZoneApproachType.MultiZone;
                hd.BedResistance.ZoneLevels.GlobalValue = new BedResistance.BedResistanceZoneSeperators(true, depthZones);
            }
            // Prepare resolves the relative resistance; a fresh Diagnostics collects any messages
            // and is not inspected.
            xs.Prepare(hd, new Diagnostics());
            return xs;
        }

        private static CrossSectionLocated BuildClosed(Action<CrossSectionFactory> build)
        {
            // The callback chooses the closed kind and its size; a default resistance and a datum
            // of 5 are added after it, and the section is returned already initialized.
            var factory = new CrossSectionFactory();
            build(factory);
            factory.SetFlowResistance(new FlowResistance());
            factory.SetLocation(new ZLocation("pipe", 0) { Z = 5 });
            var xs = factory.GetCrossSection();
            xs.Initialize();
            return xs;
        }

        [Fact]
        public void OpenSectionFromPointsIsProcessedIntoLevelTables()
        {
            // Chainage 100 only changes the location; the geometry matches every other BuildOpen
            // section.
            var xs = BuildOpen("river", 100);
            xs.Initialize();

            // After Initialize the processed data is marked Updated.
            Assert.Equal(ProcessedDataStatus.Updated, xs.BaseCrossSection.ProcessedDataStatus);
            Assert.True(xs.IsOpen);
            // ZMin and ZMax are the datum 10 plus the lowest and highest raw levels, 0 and 2.
            Assert.Equal(10, xs.ZMin, 9);
            Assert.Equal(12, xs.ZMax, 9);
            // Depth 1: surface width 2 + 2*1, area (2 + 4) / 2, wetted perimeter 2 + 2*sqrt(2).
            Assert.Equal(4, xs.GetStorageWidth(11), 9);
            Assert.Equal(3, xs.GetArea(11), 9);
            // Hydraulic radius on the total area: 3 / (2 + 2 * 1.414) = 3 / 4.828, about 0.621.
            Assert.Equal(3 / (2 + 2 * System.Math.Sqrt(2)), xs.GetHydraulicRadius(11), 9);
            // Manning M conveyance: M * A * R^(2/3).
            Assert.Equal(30 * 3 * System.Math.Pow(3 / (2 + 2 * System.Math.Sqrt(2)), 2.0 / 3), xs.GetConveyance(11), 9);
        }

        [Fact]
        public void ColebrookWhiteConveyanceIsZeroAtTheBed()
        {
            var factory = new CrossSectionFactory();
            factory.BuildCircular(2);
            // Colebrook-White with a roughness of 0.001; the same value is passed again to the
            // three-argument GetConveyance, which is read at level 5, the invert.
            factory.SetFlowResistance(new FlowResistance { Formulation = ResistanceFormulation.ColebrookWhite, ResistanceValue = 0.001 });
            factory.SetLocation(new ZLocation("pipe", 0) { Z = 5 });
            var xs = factory.GetCrossSection();
            xs.Initialize();

            // A dry pipe carries nothing; area and radius are both zero at the bed.
            Assert.Equal(0, xs.GetConveyance(5, 0.001, null));
        }

        [Fact]
        public void CircularSectionIsProcessedIntoLevelTables()
        {
            // BuildClosed puts the invert at 5, so with a diameter of 2 level 6 is half full and
            // level 7 full.
            var xs = BuildClosed(f => f.BuildCircular(2));

            Assert.False(xs.IsOpen);
            // Half full pipe of diameter 2: area pi/2, surface width 2, radius D/4.
            Assert.Equal(System.Math.PI / 2, xs.GetArea(6), 9);
            Assert.Equal(2, xs.GetStorageWidth(6), 9);
            // Half full, the area pi/2 over the wetted half-perimeter pi gives 0.5, which is D/4.
            Assert.Equal(0.5, xs.GetHydraulicRadius(6), 9);
            // Full pipe: area pi * 1^2.
            Assert.Equal(System.Math.PI, xs.GetArea(7), 9);
        }

        [Fact]
        public void CircularBottomLevelFollowsThePipeWall()
        {
            var xs = BuildClosed(f => f.BuildCircular(2));

            // Pipe of diameter 2 with its invert at 5: the wall is at the centre height 6 at the
            // side, and 1 - sqrt(0.75) above the invert half a metre from the centre.
            Assert.Equal(5, xs.ZMinFromCenter(0), 9);
            // At offset 0.5 the circle x^2 + y^2 = 1 has its lower wall sqrt(0.75) below the
            // centre at 6.
            Assert.Equal(6 - System.Math.Sqrt(0.75), xs.ZMinFromCenter(0.5), 9);
            // At offset 1, equal to the radius, the wall reaches the centre height.
            Assert.Equal(6, xs.ZMinFromCenter(1), 9);
        }

        [Fact]
        public void RectangularSectionIsProcessedIntoLevelTables()
        {
            // A rectangle 2 high and 3 wide, as Height and the widths below show, with its bottom
            // at 5.
            var xs = BuildClosed(f => f.BuildRectangular(2, 3));

            Assert.Equal(2, xs.Height, 9);
            // Depth 0.5 at level 5.5: area 3 * 0.5 = 1.5, wetted perimeter 3 + 2 * 0.5 = 4, so R =
            // 1.5 / 4.
            Assert.Equal(1.5, xs.GetArea(5.5), 9);
            Assert.Equal(3, xs.GetStorageWidth(5.5), 9);
            Assert.Equal(1.5 / 4, xs.GetHydraulicRadius(5.5), 9);
        }

        [Fact]
        public void CriticalDepthDoesNotDependOnFlowDirection()
        {
            // Only the magnitude of the discharge matters: 1.5 and -1.5 give the same critical
            // depth for both shapes.
            var rectangle = BuildClosed(f => f.BuildRectangular(2, 3)).BaseCrossSection;
            var circle = BuildClosed(f => f.BuildCircular(2)).BaseCrossSection;

            Assert.Equal(rectangle.GetCriticalDepth(1.5), rectangle.GetCriticalDepth(-1.5), 9);
            Assert.Equal(circle.GetCriticalDepth(1.5), circle.GetCriticalDepth(-1.5), 9);
        }

        [Fact]
        public void PreprocessedRectangleAreaIsScaledLikeItsFlowArea()
        {
            // The preprocessed rectangle must give the same geometry as the plain one: area 3 *
            // 0.5, equal to its flow area.
            var xs = BuildClosed(f => f.BuildRectangularPreprocessed(2, 3));

            Assert.Equal(1.5, xs.GetArea(5.5), 9);
            Assert.Equal(xs.GetFlowArea(5.5), xs.GetArea(5.5), 9);
        }

        [Fact]
        public void FactoryRefusesIncompleteDefinitions()
        {
            var factory = new CrossSectionFactory();
            // An empty factory has no kind chosen, so it cannot produce a section.
            Assert.Throws<Mike1DException>(() => factory.GetCrossSection());

            // An open section with resistance but no radius type is refused with this exact
            // message.
            factory.BuildOpen("no radius type");
            factory.SetFlowResistance(new FlowResistance());
            Assert.Equal("Radius type is not set", Assert.Throws<Mike1DException>(() => factory.GetCrossSection()).Message);

            // After switching to circular, raw points are refused, since the shape is set by its
            // diameter.
            factory.BuildCircular(1);
            Assert.Throws<NotSupportedException>(() => factory.SetRawPoints(new CrossSectionPointList()));
            // After CrossSectionNeedsLocation a missing location is an error, even though
            // resistance is set.
            factory.CrossSectionNeedsLocation();
            factory.SetFlowResistance(new FlowResistance());
            Assert.Equal("Location is not set", Assert.Throws<Mike1DException>(() => factory.GetCrossSection()).Message);
        }

        [Fact]
        public void ValidationReportsUserLevelsThatDoNotIncrease()
        {
            var xs = BuildOpen("river", 0);
            var specs = xs.BaseCrossSection.ProcessingLevelsSpecs;
            // User-defined levels must rise strictly: the repeated 1.0 counts as one error, and
            // the rising list 0, 1, 2 gives none.
            specs.Option = ProcessingOption.UserDefinedLevels;
            specs.NoOfLevels = 3;
            specs.UserDefLevels = new[] { 0.0, 1.0, 1.0 };

            Assert.Equal(1, xs.BaseCrossSection.Validate().ErrorCountRecursive);
            specs.UserDefLevels = new[] { 0.0, 1.0, 2.0 };
            Assert.Equal(0, xs.BaseCrossSection.Validate().ErrorCountRecursive);
        }

        [Fact]
        public void TopSlotContinuesTheSectionAboveItsTop()
        {
            var xs = BuildClosed(f => f.BuildRectangular(2, 3));
            var slotted = new CrossSectionSlotDecorator(xs);
            // A vertical slot on the rectangle whose top is at 7 (bottom 5 plus height 2).
            slotted.SetTopSlot(TopSlotType.Vertical, 2);

            // Full rectangle 6 plus 0.5 m of a slot as wide as the top (3).
            Assert.Equal(7.5, slotted.GetArea(7.5), 9);
            // Above the top the storage width stays at the top width of 3.
            Assert.Equal(3, slotted.GetStorageWidth(7.5), 9);
            // Below the top the decorator gives the rectangle itself: 1 m of depth times 3.
            Assert.Equal(3, slotted.GetArea(6), 9);

            // An angle parameter of -1 or of 2.5 is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => slotted.SetTopSlot(TopSlotType.Angle, -1));
            Assert.Throws<ArgumentException>(() => slotted.SetTopSlot(TopSlotType.Angle, 2.5));
        }

        [Fact]
        public void DatumOfASectionWithoutTopSlotCanBeChanged()
        {
            var xs = BuildClosed(f => f.BuildRectangular(2, 3));
            var slotted = new CrossSectionSlotDecorator(xs);

            // Moving the datum from 5 to 6 shifts every level up by 1: level 7 is now 1 m deep, so
            // the area is 3.
            slotted.UpdateDatum(6);

            Assert.Equal(6, slotted.BottomLevel, 9);
            Assert.Equal(3, slotted.GetArea(7), 9);
        }

        [Fact]
        public void SedimentDoesNotLowerTheTopSlot()
        {
            var xs = BuildClosed(f => f.BuildCircular(2));
            var slotted = new CrossSectionSlotDecorator(xs);
            slotted.SetTopSlot(TopSlotType.Vertical, 2);
            // Sediment is given as an area and taken off the wet area below the crown; the slot
            // above the crown keeps its position.
            slotted.UpdateSedimentArea(0.5);

            // Below the crown at 7 the water is still inside the pipe, less the sediment.
            Assert.Equal(xs.GetArea(6.9) - 0.5, slotted.GetArea(6.9), 9);
        }

        [Fact]
        public void RawSectionIsInterpolatedBetweenTwoSections()
        {
            // Raw interpolation between the narrow section at chainage 0 and one twice as wide at
            // 100.
            var data = new CrossSectionData { XSInterpolationType = XSInterpolationTypes.Raw };
            data.Add(BuildOpen("river", 0));
            data.Add(BuildOpen("river", 100, scaleX: 2));

            // Chainage 25 has no stored section, so one is built from its neighbours under the
            // same topo key.
            var xs = data.GetCrossSection(new ZLocation("river", 25), "topo");
            xs.Initialize();

            var raw = (XSBaseRaw)xs.BaseCrossSection;
            // The generated section is flagged as interpolated and placed at the requested
            // chainage.
            Assert.True(raw.Interpolated);
            Assert.Equal(25, xs.Location.Chainage, 9);
            // A quarter of the way from the narrow to the wide section: x scaled by 1.25.
            Assert.Equal(new[] { 0, 2.5, 5, 7.5 }, raw.Points.Select(p => System.Math.Round(p.X, 9)));
            // Depth 1: bottom 2.5 wide, banks 1.25 out per metre, so 5 wide at the surface.
            Assert.Equal(0.5 * (2.5 + 5), xs.GetArea(11), 9);
        }

        [Fact]
        public void BankLevelsOfASpanBetweenTwoSectionsAreInterpolated()
        {
            // Default interpolation type; only the bank-level table is examined.
            var data = new CrossSectionData();
            var upstream = BuildOpen("river", 0);
            data.Add(upstream);
            var downstream = BuildOpen("river", 100);
            // Raising the downstream datum to 14 makes the two bank levels differ, so the weights
            // become visible.
            downstream.Location.Z = 14;
            data.Add(downstream);
            var upBank = CrossSectionExtensions.GetBankLevel(upstream, ReachSide.Left);
            var downBank = CrossSectionExtensions.GetBankLevel(downstream, ReachSide.Left);

            // No section lies inside the span 40-60, so its bank levels come from the neighbours.
            var table = data.GetRiverBankLevels(new LocationSpan("river", 40, 60), "topo", ReachSide.Left);

            Assert.Equal(new[] { 40.0, 60 }, table.XValues);
            // Linear weighting by chainage over 0-100: at 40 the upstream weight is 0.6 and the
            // downstream 0.4, and at 60 the reverse.
            Assert.Equal(0.6 * upBank + 0.4 * downBank, table.YValues[0], 9);
            Assert.Equal(0.4 * upBank + 0.6 * downBank, table.YValues[1], 9);
        }

        [Fact]
        public void InterpolationRefusesMixedSectionKinds()
        {
            // A raw open section and a circular one cannot be blended, so a lookup between them
            // throws.
            var data = new CrossSectionData { XSInterpolationType = XSInterpolationTypes.Raw };
            data.Add(BuildOpen("river", 0));
            var circle = BuildClosed(f => f.BuildCircular(2));
            // Same reach and topo key as the open section, so the lookup at 50 falls between the
            // two.
            circle.Location = new ZLocation("river", 100);
            circle.TopoID = "topo";
            data.Add(circle);

            Assert.Throws<Mike1DException>(() => data.GetCrossSection(new ZLocation("river", 50), "topo"));
        }

        [Fact]
        public void CrossSectionFileIsWrittenAndReadBack()
        {
            // A unique temporary name avoids clashes between runs; the finally block removes the
            // file even when an assertion fails.
            var path = Path.Combine(Path.GetTempPath(), "part007_" + Guid.NewGuid().ToString("N") + ".xns11");
            try
            {
                var open = BuildOpen("river", 100);
                open.Initialize();
                var circle = BuildClosed(f => f.BuildCircular(2));
                circle.Location = new ZLocation("pipe", 50) { Z = 5 };
                var data = new CrossSectionData();
                data.Add(open);
                data.Add(circle);
                data.Connection.FilePath = new FilePath(path);
                // Save takes the target from the connection: the file path and the "xns11" bridge
                // name.
                data.Connection.BridgeName = "xns11";
                CrossSectionDataFactory.Save(data);

                // Reads through a new factory, so nothing comes from the objects that were saved.
                var read = new CrossSectionDataFactory().Open(path, new Diagnostics());

                Assert.Equal(2, read.Count);
                var readOpen = read.FindCrossSection(new ZLocation("river", 100), "topo");
                var raw = (XSBaseRaw)readOpen.BaseCrossSection;
                // Raw points come back with their exact coordinates, and the datum with them.
                Assert.Equal(new[] { 0.0, 2, 4, 6 }, raw.Points.Select(p => p.X));
                Assert.Equal(new[] { 2.0, 0, 0, 2 }, raw.Points.Select(p => p.Z));
                Assert.Equal(10, readOpen.Location.Z, 9);
                // The processed levels are stored and read back too, not only the raw points.
                Assert.Equal(open.BaseCrossSection.ProcessedLevels, readOpen.BaseCrossSection.ProcessedLevels);
                Assert.Equal(3, readOpen.GetArea(11), 9);

                // The circle never got a TopoID and is found with an empty one.
                var readCircle = read.FindCrossSection(new ZLocation("pipe", 50), "");
                Assert.Equal(2, ((XSCircular)readCircle.BaseCrossSection).Diameter);
                Assert.Equal(System.Math.PI / 2, readCircle.GetFlowArea(6), 9);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ReadingMissingOrForeignFilesFails()
        {
            var factory = new CrossSectionDataFactory();
            var missing = Path.Combine(Path.GetTempPath(), "part007_missing_" + Guid.NewGuid().ToString("N") + ".xns11");
            var diagnostics = new Diagnostics();
            // A missing file throws InvalidDataException and also records exactly one error in the
            // diagnostics.
            Assert.Throws<InvalidDataException>(() => factory.Open(missing, diagnostics));
            Assert.Equal(1, diagnostics.ErrorCountRecursive);

            var foreign = Path.Combine(Path.GetTempPath(), "part007_foreign_" + Guid.NewGuid().ToString("N") + ".xns11");
            try
            {
                // A file with the right extension but foreign content is also rejected with
                // InvalidDataException.
                File.WriteAllText(foreign, "not a cross section file");
                Assert.Throws<InvalidDataException>(() => factory.Open(foreign, new Diagnostics()));
            }
            finally
            {
                File.Delete(foreign);
            }

            // An unknown extension with null diagnostics throws exactly Exception, since
            // Assert.Throws checks the exact type.
            Assert.Throws<Exception>(() => factory.Open(Path.ChangeExtension(foreign, ".txt"), null));
        }

        [Fact]
        public void VegetationHeightIsKeptInEveryVegetatedZone()
        {
            var path = Path.Combine(Path.GetTempPath(), "part007_" + Guid.NewGuid().ToString("N") + ".xns11");
            try
            {
                var open = BuildOpen("river", 100);
                // One zone kind per point, each with vegetation height 0.5; after writing and
                // reading, every zone keeps its height.
                var zones = new[] { CrossSectionZone.LeftVegetation, CrossSectionZone.MainVegetation, CrossSectionZone.MainWithVegetation, CrossSectionZone.RightWithVegetation };
                var points = ((XSBaseRaw)open.BaseCrossSection).Points;
                for (int i = 0; i < 4; i++)
                {
                    points[i].Zone = zones[i];
                    points[i].VegetationHeight = 0.5;
                }
                open.Initialize();
                var data = new CrossSectionData();
                data.Add(open);
                data.Connection.FilePath = new FilePath(path);
                data.Connection.BridgeName = "xns11";
                CrossSectionDataFactory.Save(data);

                var read = new CrossSectionDataFactory().Open(path, new Diagnostics()).FindCrossSection(new ZLocation("river", 100), "topo");
                var readPoints = ((XSBaseRaw)read.BaseCrossSection).Points;
                Assert.Equal(zones, readPoints.Select(p => p.Zone).ToArray());
                Assert.Equal(new[] { 0.5, 0.5, 0.5, 0.5 }, readPoints.Select(p => p.VegetationHeight));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void RelativeResistanceGivesOneManningMWhetherTheBedIsGivenAsNOrM()
        {
            // Relative factor 2 on a bed of n = 0.04, that is M = 25: the section has M = 25 / 2.
            var fromN = PrepareRelative(ResistanceDistribution.Uniform, ResistanceFormulation.Manning_n, new[] { 0.04 });
            // Giving the bed as M = 25 directly must match the n = 0.04 form, since 1 / 0.04 = 25.
            var fromM = PrepareRelative(ResistanceDistribution.Uniform, ResistanceFormulation.Manning_M, new[] { 25.0 });
            // Two equal zone values with one separator at depth 1 must give the same factor as a
            // single value.
            var multiZone = PrepareRelative(ResistanceDistribution.Uniform, ResistanceFormulation.Manning_M, new[] { 25.0, 25.0 }, new[] { 1.0 });

            Assert.Equal(12.5, fromN.GetResistanceFactor(11), 9);
            Assert.Equal(12.5, fromM.GetResistanceFactor(11), 9);
            Assert.Equal(12.5, multiZone.GetResistanceFactor(11), 9);
        }

        [Fact]
        public void MultiZoneDarcyWeisbachBedGivesChezyConveyance()
        {
            // The same Darcy-Weisbach bed friction, once as a single value and once split into two
            // equal zones.
            var single = PrepareRelative(ResistanceDistribution.Uniform, ResistanceFormulation.DarcyWeisbach, new[] { 0.05 });
            var multiZone = PrepareRelative(ResistanceDistribution.Uniform, ResistanceFormulation.DarcyWeisbach, new[] { 0.05, 0.05 }, new[] { 1.0 });

            // The multi-zone section reports Chezy, its factor equals the single-zone one, and
            // conveyance follows C * A * sqrt(R).
            Assert.Equal(ResistanceFormulation.Chezy, multiZone.ResistanceFormulation);
            var chezy = multiZone.GetResistanceFactor(11);
            Assert.Equal(single.GetResistanceFactor(11), chezy, 9);
            Assert.Equal(chezy * multiZone.GetFlowArea(11) * System.Math.Sqrt(multiZone.GetHydraulicRadius(11)), multiZone.GetConveyance(11), 9);
        }

        [Fact]
        public void ResistanceDerivativeFollowsTheConvertedFactorsWithoutProcessedDerivatives()
        {
            // Banks rougher than the bed, so the factor changes with depth.
            var xs = PrepareRelative(ResistanceDistribution.Distributed, ResistanceFormulation.Chezy, new[] { 40.0 }, derivatives: false, leftBank: 4, rightBank: 4);
            // Processed levels are depths above the datum 10, hence 10 + levels[i].
            var levels = xs.BaseCrossSection.ProcessedLevels;
            // Takes the interval starting at the middle processed level, away from both ends of
            // the table.
            int i = levels.Length / 2;
            double low = 10 + levels[i], high = 10 + levels[i + 1];

            // Chord slope of the factor across that one interval; a nonzero value confirms the
            // factor varies there.
            var slope = (xs.GetResistanceFactor(high) - xs.GetResistanceFactor(low)) / (high - low);
            Assert.NotEqual(0, slope, 6);
            // The derivative 30% of the way into the interval must equal that chord slope, as it
            // would if the factor is linear between processed levels.
            Assert.Equal(slope, xs.GetResistanceFactorDerivative(low + 0.3 * (high - low)), 9);
        }

        [Fact]
        public void ClonedProcessedSectionHasItsOwnResistance()
        {
            // ProcessedTopDown interpolation gives an XSProcessedInterp section at chainage 25.
            var data = new CrossSectionData { XSInterpolationType = XSInterpolationTypes.ProcessedTopDown };
            data.Add(BuildOpen("river", 0));
            data.Add(BuildOpen("river", 100, scaleX: 2));
            var xs = data.GetCrossSection(new ZLocation("river", 25), "topo");
            Assert.IsType<XSProcessedInterp>(xs.BaseCrossSection);

            // Setting the clone's resistance to 99 leaves the original at 30, so the clone has its
            // own FlowResistance object.
            var clone = (XSBase)xs.BaseCrossSection.Clone();
            clone.FlowResistance.ResistanceValue = 99;

            Assert.Equal(30, xs.BaseCrossSection.FlowResistance.ResistanceValue, 9);
        }
    }
}
