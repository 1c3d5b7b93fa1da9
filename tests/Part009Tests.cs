/*
 * Checks the 1D parameter model, where values are set at locations along a reach, interpolated
 * between those locations, and replaced by a global value elsewhere. The values covered are HD
 * initial conditions, bed resistance, AD dispersion and the ST active layer. The tests also check
 * that the Validate methods collect errors and warnings as diagnostics with string IDs. Most data
 * is built in memory, but the hot start tests write small DFS files to the temp folder.
 * Diagnostics are compared by ID, and where a test compares whole sequences, the IDs must also
 * come in the order validation adds them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Mike1D.ADDataAccess;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.HDParameterDataAccess;
using LANNOLOR.Mike1D.STDataAccess;
using Xunit;

namespace LANNOLOR.Tests
{
  public class Part009Tests
  {
    /// <summary>
    /// Keeps only DiagnosticItemID items and projects their IDs; items of other types are dropped,
    /// so an expected ID reported through another item type would not be found.
    /// </summary>
    private static IEnumerable<string> Ids(IEnumerable<IDiagnosticItem> items)
    {
      return items.OfType<DiagnosticItemID>().Select(i => i.ID);
    }

    [Fact]
    public void HDInitialConditionsGiveLocalInterpolatedValuesAndGlobalElsewhere()
    {
      var hd = new HDParameterData();
      var wl = hd.InitialConditions.WaterLevelDepth;
      wl.GlobalValue = new HDWaterLevelDepth(true, 5);
      wl.AddValue(new Location("R1", 0), new HDWaterLevelDepth(true, 10));
      wl.AddValue(new Location("R1", 100), new HDWaterLevelDepth(true, 20));
      var q = hd.InitialConditions.Discharge;
      q.GlobalValue = HDInitDischarge.Create(1);
      q.AddValue(new Location("R1", 0), HDInitDischarge.Create(4));
      q.AddValue(new Location("R1", 100), HDInitDischarge.Create(8));

      HDWaterLevelDepth level;
      // Location 25 lies a quarter of the way between the values at 0 and 100: 10 + 0.25 × (20 −
      // 10) = 12.5, and the level based flag is kept.
      Assert.True(wl.GetValue(new Location("R1", 25), out level));
      Assert.True(level.LevelBased);
      Assert.Equal(12.5, level.LevelDepth, 10);
      // Reach R2 has no local values, so the global 5 is returned.
      Assert.True(wl.GetValue(new Location("R2", 25), out level));
      Assert.Equal(5, level.LevelDepth);

      HDInitDischarge discharge;
      // The same quarter applies to discharge: 4 + 0.25 × (8 − 4) = 5.
      Assert.True(q.GetValue(new Location("R1", 25), out discharge));
      Assert.Equal(5, discharge.Discharge, 10);
      Assert.True(q.GetValue(new Location("R2", 25), out discharge));
      Assert.Equal(1, discharge.Discharge);
    }

    [Fact]
    public void InitialValueInterpolationRules()
    {
      var wli = new HDWaterLevelDepthInterpolatable();
      var flush = new HDWaterLevelDepth(true, 3, HDWaterLevelDepthTypes.FlushIn);
      var level = new HDWaterLevelDepth(true, 10);
      var depth = new HDWaterLevelDepth(false, 1);
      // A level value cannot be interpolated with a flush-in value, yet Interpolate still returns
      // a result, and that result takes the flush-in type.
      Assert.False(wli.CanInterpolate(0.5, level, flush));
      Assert.Equal(HDWaterLevelDepthTypes.FlushIn, wli.Interpolate(0.5, level, flush).Type);
      // Level against depth: the depth based end is kept, whichever side it is on.
      Assert.False(wli.Interpolate(0.5, level, depth).LevelBased);
      Assert.False(wli.Interpolate(0.5, depth, level).LevelBased);

      var qi = new HDInitDischargeInterpolatable();
      // Blending a plain discharge with natural flow yields natural flow.
      var natural = qi.Interpolate(0.5, HDInitDischarge.Create(2), HDInitDischarge.CreateNaturalFlow());
      Assert.True(natural.UseNaturalFlow);
    }

    [Fact]
    public void BedResistanceLocalGlobalAndInterpolatedZones()
    {
      var br = new HDParameterData().BedResistance;
      var diag = new Diagnostics("test");
      br.GlobalResistanceValue = 0.03;
      br.ResistanceValues.AddValue(new Location("R1", 0), new[] { 0.05 });
      // The local 0.05 applies on R1 at chainage 0, and R2, which has no local value, falls back
      // to the global 0.03.
      Assert.Equal(0.05, br.GetBedResistanceValues(new Location("R1", 0), 0, diag).UniformResistantValue);
      Assert.Equal(0.03, br.GetBedResistanceValues(new Location("R2", 0), 0, diag).UniformResistantValue);

      // Multi zone: level based separators interpolated along the reach and made relative to the bed.
      var mz = new BedResistance { ResistanceZoneApproach = ResistanceZoneApproachType.MultiZone };
      mz.ResistanceValues.GlobalValue = new[] { 0.02, 0.03, 0.04 };
      // False marks these separators as level based. At 0 they are {10, 12}, and at 100 they are
      // {14, 16}.
      mz.ZoneLevels.AddValue(new Location("R1", 0), new BedResistance.BedResistanceZoneSeperators(false, new[] { 10.0, 12.0 }));
      mz.ZoneLevels.AddValue(new Location("R1", 100), new BedResistance.BedResistanceZoneSeperators(false, new[] { 14.0, 16.0 }));
      // At 25 the separators interpolate to 10 + 0.25 × 4 = 11 and 12 + 0.25 × 4 = 13. Subtracting
      // the bed level of 9 gives the expected 2 and 4.
      var set = mz.GetBedResistanceValues(new Location("R1", 25), 9, diag);
      Assert.True(set.MultiZone);
      // Three resistance values go with two separators, one for each zone.
      Assert.Equal(new[] { 0.02, 0.03, 0.04 }, set.MultiZoneResistanceValues);
      Assert.Equal(2, set.MultiZoneResistanceSeperators[0], 10);
      Assert.Equal(4, set.MultiZoneResistanceSeperators[1], 10);
      // The successful lookups add nothing to the diagnostics.
      Assert.Equal(0, diag.IssueCountRecursive);
    }

    [Fact]
    public void BedResistanceErrorPaths()
    {
      // Single zone without any value warns and uses 1.0.
      var single = new BedResistance();
      var diag = new Diagnostics("test");
      // With no local or global value the result is 1.0, and the warning ID is expected among the
      // warnings.
      Assert.Equal(1.0, single.GetBedResistanceValues(new Location("R1", 0), 0, diag).UniformResistantValue);
      Assert.Contains("HD_WAR_NoResistanceValuesInHDParameters", Ids(diag.Warnings));

      // Multi zone without any value throws.
      var mz = new BedResistance { ResistanceZoneApproach = ResistanceZoneApproachType.MultiZone };
      // Multi zone with no resistance values throws instead of falling back to a default.
      Assert.Throws<Mike1DException>(() => mz.GetBedResistanceValues(new Location("R1", 0), 0, diag));

      // Two separators need three values.
      mz.ResistanceValues.GlobalValue = new[] { 0.02, 0.03 };
      mz.ZoneLevels.GlobalValue = new BedResistance.BedResistanceZoneSeperators(true, new[] { 1.0, 2.0 });
      // Two global values against two depth based separators is one value short, so the lookup
      // throws.
      Assert.Throws<Mike1DException>(() => mz.GetBedResistanceValues(new Location("R1", 0), 0, diag));

      // Depth and level based separators, or different counts, cannot be blended.
      var zi = new BedResistance.BedResistenceZoneSeperatorInterpolatable();
      var depth = new BedResistance.BedResistanceZoneSeperators(true, new[] { 1.0 });
      // Depth based (true) and level based (false) separators cannot be blended.
      Assert.Throws<Mike1DException>(() => zi.Interpolate(0.5, depth, new BedResistance.BedResistanceZoneSeperators(false, new[] { 1.0 })));
      // Separator lists of different lengths cannot be blended either.
      Assert.Throws<Mike1DException>(() => zi.Interpolate(0.5, depth, new BedResistance.BedResistanceZoneSeperators(true, new[] { 1.0, 2.0 })));
    }

    [Fact]
    public void HDValidateReportsDecoupledWithoutFileAndMissingHotstartFile()
    {
      // Decoupled mode is switched on with an empty file path, which should raise the no-file
      // error.
      var hd = new HDParameterData { HDDecoupled = true, HDDecoupledFile = new FilePath() };
      var hotstart = new HotstartInfo();
      // The GUID path is never created, so the hot start file is missing.
      hotstart.Connection.FilePath = new FilePath(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".res1d"));
      hotstart.Connection.BridgeName = "res1d";
      hd.InitialConditions.HotstartInfos.Add(hotstart);

      // The decoupled error lands in the top-level errors, while the hot start error is found only
      // among the child diagnostics.
      var diag = hd.Validate(new DateTime(2020, 1, 1), new DateTime(2020, 1, 2));
      Assert.Contains("HD_ERR_HDDecoupledNoFile", Ids(diag.Errors));
      Assert.Contains("HD_ERR_HotstartFileNotFound", Ids(diag.Children.SelectMany(c => c.Errors)));

      // Without issues the initial conditions give no child diagnostics.
      Assert.Null(new InitialConditions().Validate(DateTime.MinValue));
    }

    /// <summary>
    /// Writes a result file with hourly time steps from 2020-01-01 and returns its hot start info.
    /// </summary>
    private static HotstartInfo HotstartFile(int timeSteps)
    {
      // The caller deletes the file after use.
      string path = Path.Combine(Path.GetTempPath(), "hs009_" + Guid.NewGuid().ToString("N") + ".res1d");
      var factory = new DfsFactory();
      var builder = DfsBuilder.Create("hotstart", "test", 1);
      builder.SetDataType(0);
      builder.SetGeographicalProjection(factory.CreateProjectionUndefined());
      // This is an equidistant calendar axis in seconds that starts at 2020-01-01 00:00 with a
      // step of 3600. With three steps the times are 00:00, 01:00 and 02:00.
      builder.SetTemporalAxis(factory.CreateTemporalEqCalendarAxis(eumUnit.eumUsec, new DateTime(2020, 1, 1), 0, 3600));
      var item = builder.CreateDynamicItemBuilder();
      item.Set("WaterLevel", eumQuantity.Create(eumItem.eumIWaterLevel), DfsSimpleType.Float);
      item.SetAxis(factory.CreateAxisEqD0());
      item.SetValueType(DataValueType.Instantaneous);
      builder.AddDynamicItem(item.GetDynamicItemInfo());
      builder.CreateFile(path);
      var file = builder.GetFile();
      // Each step writes one float for the single item; with zero steps the file holds no time
      // steps at all.
      for (int i = 0; i < timeSteps; i++)
        file.WriteItemTimeStepNext(0, new float[] { 1f });
      file.Close();

      var hotstart = new HotstartInfo();
      hotstart.Connection.FilePath = new FilePath(path);
      hotstart.Connection.BridgeName = "res1d";
      return hotstart;
    }

    [Fact]
    public void HotstartTimeIsCheckedAgainstTheFile()
    {
      // A hot start without a time of its own is checked at the simulation start.
      var full = HotstartFile(3);
      var empty = HotstartFile(0);
      var diag = new Diagnostics("test");
      // 01:30 falls within the 00:00 to 02:00 span of the file, so no issue is added.
      InitialConditions.ValidateHotstartTime(full, new DateTime(2020, 1, 1, 1, 30, 0), diag);
      Assert.Equal(0, diag.IssueCountRecursive);

      InitialConditions.ValidateHotstartTime(full, new DateTime(2020, 1, 2), diag);
      InitialConditions.ValidateHotstartTime(empty, new DateTime(2020, 1, 1), diag);
      // 2020-01-02 lies past the last step at 02:00, which gives the mismatch, and the empty file
      // gives the empty-file error; the IDs appear in the order of the two calls.
      Assert.Equal(new[] { "HD_ERR_HotstartTimeMismatch", "HD_ERR_HotstartFileEmpty" }, Ids(diag.Errors));
      File.Delete(full.FileName.FullFilePath);
      File.Delete(empty.FileName.FullFilePath);
    }

    [Fact]
    public void ADDispersionParametersLocalInterpolatedAndGlobal()
    {
      var ad = new ADComponentData();
      var disp = ad.DispersionParameters;
      // Interpolation is switched on explicitly for the dispersion parameters.
      disp.CanInterpolate = true;
      disp.GlobalValue = new ADDispersionParameters { Factor = 1, Exponent = 0.5, MinimumCoefficient = 0, MaximumCoefficient = 10 };
      disp.AddValue(new Location("R1", 0), new ADDispersionParameters { Factor = 2, Exponent = 1, MinimumCoefficient = 1, MaximumCoefficient = 20 });
      disp.AddValue(new Location("R1", 100), new ADDispersionParameters { Factor = 6, Exponent = 1, MinimumCoefficient = 1, MaximumCoefficient = 40 });

      ADDispersionParameters p;
      // At 25, Factor is 2 + 0.25 × (6 − 2) = 3 and MaximumCoefficient is 20 + 0.25 × (40 − 20) =
      // 25.
      Assert.True(disp.GetValue(new Location("R1", 25), out p));
      Assert.Equal(3, p.Factor, 10);
      Assert.Equal(25, p.MaximumCoefficient, 10);
      Assert.True(disp.GetValue(new Location("R2", 25), out p));
      Assert.Equal(1, p.Factor);

      ad.Components.Add(new ADComponent { Id = "Salt" });
      // "SALT" finds "Salt" at index 0, so the lookup by ID ignores case.
      Assert.Equal(0, ad.GetComponentIndex("SALT"));
      Assert.Null(ad.GetComponent("Other"));
    }

    [Fact]
    public void ADValidateReportsDuplicatesAndWaterAge()
    {
      var ad = new ADComponentData();
      var age = new eumQuantity((eumItem)100399, eumUnit.eumUUnitUndefined);
      ad.Components.Add(new ADComponent { Id = "Age", EumQuantity = age });
      ad.Components.Add(new ADComponent { Id = "AGE", EumQuantity = age });
      // The three IDs differ only in case, which yields two duplicate errors; the first two
      // components also share one quantity, and the test expects the water age warning for them.
      ad.Components.Add(new ADComponent { Id = "age" });
      var diag = ad.Validate();
      Assert.Equal(2, Ids(diag.Errors).Count(id => id == "AD_ERR_DuplicateComponents"));
      Assert.Contains("AD_WAR_TooManyWaterAgeComp", Ids(diag.Warnings));
    }

    [Fact]
    public void STDataComponentsAndActiveLayer()
    {
      var st = new STData();
      st.STNonCohesiveData = new STNonCohesiveData();
      // The Engelund-Hansen bed model with no suspended model gives bed load but no suspension.
      var sand = new STNonCohesiveComponent { Id = "Sand", Porosity = 0.4, STBedModel = NonCohesiveSTBedSuspModel.EngelundHansen, STSuspModel = NonCohesiveSTBedSuspModel.NoModel };
      sand.GrainDiameter.GlobalValue = 0.0003;
      st.STNonCohesiveData.Components.Add(sand);
      Assert.True(st.HasBedLoadComponents());
      Assert.False(st.HasSuspendedComponents());
      st.STCohesiveData = new STCohesiveData();
      var mud = new STCohesiveComponent { Id = "Mud" };
      mud.ErosionExponent.GlobalValue = 1;
      st.STCohesiveData.Components.Add(mud);
      // Adding a cohesive component is enough to make suspended components present.
      Assert.True(st.HasSuspendedComponents());
      // HasBedLoad is read through the base type, and it is false for the cohesive component and
      // true for the sand.
      Assert.False(((STBaseComponent)mud).HasBedLoad);
      Assert.True(((STBaseComponent)sand).HasBedLoad);
      // Lookup by ID ignores case and returns the same instance that was added.
      Assert.Same(mud, st.STCohesiveData.GetComponent("MUD"));

      // Active layer: global value elsewhere, interpolated between local factor-on-depth values.
      st.ActiveLayerEquilibrium.GlobalValue = new STActiveLayerData(0.5);
      // The three-argument constructor gives FactorOnDepth type. At 25, the factor becomes 0.1 +
      // 0.25 × 0.2 = 0.15, and MaxThickness becomes 1.0 + 0.25 × 1.0 = 1.25.
      st.ActiveLayerEquilibrium.AddValue(new Location("R1", 0), new STActiveLayerData(0.1, 0.2, 1.0));
      st.ActiveLayerEquilibrium.AddValue(new Location("R1", 100), new STActiveLayerData(0.3, 0.4, 2.0));
      STActiveLayerData layer;
      Assert.True(st.ActiveLayerEquilibrium.GetValue(new Location("R1", 25), out layer));
      Assert.Equal(STActiveLayerDepthType.FactorOnDepth, layer.DepthType);
      Assert.Equal(0.15, layer.FactorOnDepth, 10);
      Assert.Equal(1.25, layer.MaxThickness, 10);
      Assert.True(st.ActiveLayerEquilibrium.GetValue(new Location("R2", 25), out layer));
      Assert.Equal(STActiveLayerDepthType.Depth, layer.DepthType);
      Assert.Equal(0.5, layer.Thickness);

      st.BedLayerLayout = BedLayerLayout.ActivePassive;
      // An ActivePassive layout with a global active layer value gives no errors.
      Assert.Equal(0, st.Validate().ErrorCountRecursive);
    }

    [Fact]
    public void STValidateRules()
    {
      var st = new STData { BedLayerLayout = BedLayerLayout.FullyAlluvial };
      st.STNonCohesiveData = new STNonCohesiveData();
      // Validation is expected to switch Egiazaroff off and report it as a warning.
      st.STNonCohesiveData.ModelParameters.UseEgiazaroff = true;
      // A porosity of 1.5 gives the porosity error.
      var sand = new STNonCohesiveComponent { Id = "Sand", Porosity = 1.5 };
      // A grain diameter of 0.06 gives the big grain size warning.
      sand.GrainDiameter.GlobalValue = 0.06;
      st.STNonCohesiveData.Components.Add(sand);
      st.STCohesiveData = new STCohesiveData();
      var mud = new STCohesiveComponent { Id = "Mud" };
      // An erosion exponent of 7 gives the erosion exponent warning.
      mud.ErosionExponent.GlobalValue = 7;
      st.STCohesiveData.Components.Add(mud);

      var diag = st.Validate();
      Assert.False(st.STNonCohesiveData.ModelParameters.UseEgiazaroff);
      // Errors and warnings are each compared as whole sequences, so both the order and the count
      // of IDs must match.
      Assert.Equal(new[] { "STM_ERR_Porosity", "STM_ERR_ZeroLayer", "STM_ERR_ActiveLayerEquilibriumGlobalNotDefined" }, Ids(diag.Errors));
      Assert.Equal(new[] { "STM_WAR_ErosionExponent", "STM_WAR_Egiazaroff", "STM_WAR_GrainSizeBig" }, Ids(diag.Warnings));

      // Two layers need two fractions in total.
      var two = new STData { BedLayerLayout = BedLayerLayout.ActivePassive };
      two.ActiveLayerEquilibrium.GlobalValue = new STActiveLayerData(0.5);
      // With no components at all, the ActivePassive layout reports only the two-layer error.
      Assert.Equal(new[] { "STM_ERR_TwoLayers" }, Ids(two.Validate().Errors));
    }
  }
}
