using System;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.HDParameterDataAccess;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
	/// <summary>
	/// Contains extension methods belonging to the Cross Section module.
	/// </summary>
	public static class CrossSectionExtensions
	{
		/// <summary>
		/// Calculates the absolute change of water depth which is the lowest between changing depth with an absolute amount or a percentage of the cross section height.
		/// </summary>
		/// <param name="crossSection"></param>
		/// <param name="solverSettings"></param>
		/// <returns></returns>
		public static double GetDelh(this ICrossSection crossSection, SolverSettings solverSettings)
		{
			// For a closed section the step is capped by a fraction of its height, so a low pipe
			// takes steps no larger than that fraction; open sections always use the absolute
			// Delh.
			return !crossSection.IsOpen ? Math.Min(solverSettings.DelhRelative * crossSection.Height, solverSettings.Delh) : solverSettings.Delh;
		}

		/// <summary>
		/// Clones the cross section data.
		/// </summary>
		public static CrossSectionData Clone(this CrossSectionData crossSectionData)
		{
			return CrossSectionXnsBridge.Clone(crossSectionData);
		}

		/// <summary>
		/// Casts raw formulation to processed formulation.
		/// </summary>
		public static ResistanceFormulation ToProcessedFormulation(this ResistanceFormulation rawFormulation)
		{
			// ManningModified is processed as Chezy, so conveyance and other code only need to
			// handle the processed value; every other formulation passes through unchanged.
			return rawFormulation == ResistanceFormulation.ManningModified ? ResistanceFormulation.Chezy : rawFormulation;
		}

		/// <summary>
		/// Calculates the conveyance based on the level-dependent resistanceNumber.
		/// </summary>
		public static double GetConveyance(this XSBase xsBase, int processedLevel)
		{
			// Only Manning and Chezy are handled here, and any other processed formulation throws.
			// The stored factor is multiplied directly, so for Manning it is M (the reciprocal of
			// n), and K = M * A * R^(2/3).
			if (xsBase.ModifiedFormulation == ResistanceFormulation.Manning_M)
			{
				var n = xsBase.ModifiedResistanceFactors[processedLevel];
				var r = xsBase.GetHydraulicRadius(processedLevel);
				var a = xsBase.GetFlowArea(processedLevel);
				return n * a * Math.Pow(r, 2 / 3.0);
			}
			if (xsBase.ModifiedFormulation == ResistanceFormulation.Chezy)
			{
				var n = xsBase.ModifiedResistanceFactors[processedLevel];
				var r = xsBase.GetHydraulicRadius(processedLevel);
				var a = xsBase.GetFlowArea(processedLevel);
				return n * a * Math.Pow(r, .5);
			}
			throw new Mike1DException("Can not calculate conveyance for resistance formulation " + xsBase.ModifiedFormulation);
		}

		/// <summary>
		/// Gets the cros section capacity.
		/// </summary>
		/// <param name="cs"></param>
		/// <param name="waterLevel"></param>
		/// <param name="slope">Absolute slope value is used.</param>
		/// <param name="hdParams"></param>
		/// <returns></returns>
		public static double GetCapacity(this ICrossSection cs, double waterLevel, double slope, HDParameterData hdParams)
		{
			// The sign of the slope only gives the flow direction; capacity is K * sqrt(|S|), so a
			// slope of -0.0004 gives K * 0.02.
			slope = Math.Abs(slope);
			return GetConveyance(cs, waterLevel, slope, hdParams) * Math.Sqrt(slope);
		}

		/// <summary>
		/// Gets the cross section conveyance.
		/// </summary>
		/// <param name="cs"></param>
		/// <param name="absSlope">Absolute slope value is used.</param>
		/// <returns></returns>
		public static double GetConveyance(this ICrossSection cs, double waterLevel, double absSlope, HDParameterData hdParams)
		{
			// A level at or below the bottom gives zero area and no conveyance.
			if (waterLevel <= cs.BottomLevel)
			{
				return 0;	//if water level is below bottom level then there is no conveyance in the cross section
			}
			var a = cs.GetFlowArea(waterLevel);
			var resistanceNumber = cs.GetResistanceFactor(waterLevel);
			var hydraulicRadius = cs.GetHydraulicRadius(waterLevel);
			// The slope is passed on because ManningIndica and ColebrookWhite depend on it;
			// Manning and Chezy ignore it.
			var c = CalculateSpecificConveyance(cs.ResistanceFormulation, resistanceNumber, hydraulicRadius, hdParams, absSlope);
			return a * c;
		}

		/// <summary>
		/// Calculates the specific cross section conveyance.
		/// </summary>
		/// <param name="resistanceType"></param>
		/// <param name="resistanceNumber">Resistance number (e.g. Manning M or Chezy C).</param>
		/// <param name="hydraulicRadius"></param>
		/// <param name="slope">if negative, the kinematic approximation is used</param>
		/// <returns></returns>
		public static double CalculateSpecificConveyance(this ResistanceFormulation resistanceType, double resistanceNumber, double hydraulicRadius, HDParameterData hdParams, double slope = -1)
		{
			// The result is conveyance per unit flow area (velocity per sqrt of slope); the caller
			// multiplies it by the area.
			double conveyance;
			switch (resistanceType)
			{
				case ResistanceFormulation.Manning_M:
					conveyance = resistanceNumber * Math.Pow(hydraulicRadius, 2.0 / 3.0);
					break;
				case ResistanceFormulation.ManningIndica:
					var snm = resistanceNumber;
					// A negative slope means no slope is known, so the S^0.04 factor is dropped. A
					// slope of 0 makes that factor 0 and gives zero conveyance.
					conveyance = slope >= 0 ? snm * 0.849 * Math.Pow(hydraulicRadius, 0.63) * Math.Pow(slope, 0.04) : snm * 0.849 * Math.Pow(hydraulicRadius, 0.63);
					break;
				case ResistanceFormulation.ColebrookWhite:
					var roughnessK = resistanceNumber;
					// A null parameter set falls back to the defaults, so callers without HD
					// parameters can still use ColebrookWhite.
					if (hdParams == null)
					{
						hdParams = HDParameterData.Default;
					}
					var nu = hdParams.KinematicViscosity;
					var cw1 = hdParams.BedResistance.ColebrookWhiteCoefficients.Cw1;
					var cw2 = hdParams.BedResistance.ColebrookWhiteCoefficients.Cw2;
					var cw3 = hdParams.BedResistance.ColebrookWhiteCoefficients.Cw3;
					var cw4 = hdParams.BedResistance.ColebrookWhiteCoefficients.Cw4;
					var g = 9.81;
					double w;
					if (slope >= 0)
					{
						// The slope is floored at 1E-9 so the shear velocity u is never zero and
						// cw3 * nu / u cannot divide by zero.
						var u = Math.Sqrt(g * hydraulicRadius * Math.Max(slope, 1E-9));
						w = cw1 + cw2 * Math.Log((cw3 * nu / u + cw4 * roughnessK) / hydraulicRadius);
					}
					else
					{
						// The kinematic branch drops the viscous term and keeps only the roughness
						// part inside the logarithm.
						w = cw1 + cw2 * Math.Log(cw4 * roughnessK / hydraulicRadius);
					}
					conveyance = Math.Sqrt(g * hydraulicRadius) * w;
					break;
				case ResistanceFormulation.Chezy:
					conveyance = resistanceNumber * Math.Sqrt(hydraulicRadius);
					break;
				default:
					throw new Exception("Engine does not support ResistenceFormulation: " + resistanceType);
			}
			// Negative results are clamped to zero, which can happen when the ColebrookWhite
			// logarithm makes w negative for large roughness relative to R.
			return Math.Max(conveyance, 0);
		}

		/// <summary>
		/// The ColebrookWhite critical slope calculation.
		/// </summary>
		/// <param name="roughnessK"></param>
		/// <param name="hydraulicRadius"></param>
		/// <param name="hdParameters"></param>
		/// <returns></returns>
		internal static double ColebrookWhiteCriticalSlope(double roughnessK, double hydraulicRadius, HDParameterData hdParameters)
		{
			var nu = hdParameters.KinematicViscosity;
			var cw1 = hdParameters.BedResistance.ColebrookWhiteCoefficients.Cw1;
			var cw2 = hdParameters.BedResistance.ColebrookWhiteCoefficients.Cw2;
			var cw3 = hdParameters.BedResistance.ColebrookWhiteCoefficients.Cw3;
			var cw4 = hdParameters.BedResistance.ColebrookWhiteCoefficients.Cw4;
			const double GRAVITATION = 9.81; //g
			var numerator = (cw3 * nu);
			// The denominator is zero when exp(-cw1/cw2) * R equals cw4 * k, and the result is
			// then infinite. Only the square is returned, so the sign of the quotient is lost.
			var denominator = Math.Sqrt(hydraulicRadius * GRAVITATION) * (Math.Exp(-cw1 / cw2) * hydraulicRadius - cw4 * roughnessK);
			var quotient = numerator / denominator;
			return quotient * quotient;
		}

		/// <summary>
		/// Calculates the natural depth
		/// </summary>
		/// <param name="cs"></param>
		/// <param name="discharge"></param>
		/// <param name="slope"></param>
		/// <param name="maxDepth">Maximum depth above bottom. This is used when level reaches top or above main channel</param>
		/// <returns></returns>
		public static double CalculateNaturalDepth(this ICrossSection cs, double discharge, double slope, double maxDepth, HDParameterData hdParams)
		{
			// Discharge and slope enter only as magnitudes, so flow direction does not change the
			// depth.
			discharge = Math.Abs(discharge);
			slope = Math.Abs(slope);

			if (discharge < 1E-10)
			{
				return 0; //zero depth for zero discharge or slope
			}

			var xs = cs.BaseCrossSection;
			var levelCount = xs.NumberOfProcessedLevels;

			var sqrtSlope = Math.Sqrt(slope);
			var height = cs.Height;
			var zmin = cs.ZMin;

			var bottomLevel = cs.BottomLevel;
			var topLevel = zmin + height;

			// A cutoff below 1 means flow beyond top-level capacity is not searched for level by
			// level. The depth is instead scaled linearly with the excess discharge and capped at
			// height.
			if (xs.RelativeConveyanceCutoff < 1.0)
			{
				var conveyanceTop = cs.GetConveyance(topLevel, slope, hdParams) * sqrtSlope;
				if (discharge > conveyanceTop)
				{
					//NOTE: If a flow is on main channel, this cutoff is less realistic because the flow area reduces at top level rather than increadses.
					var depthCutoff = height * xs.RelativeConveyanceCutoff * discharge / conveyanceTop;
					return depthCutoff < height ? depthCutoff : height; //still cutaoff to set the natural depth in some cases, otherwise it will be fixed to height at the end
				}
			}

			double conveyance = 0;
			double conveyanceBefore = 0;
			int indx;
			//for sorted levels
			for (indx = 1; indx < levelCount; indx++) // level 0 is assumed to be smaller than any other level
			{
				conveyanceBefore = conveyance;
				// Processed levels are relative to the section datum, so the location Z is added
				// to make them absolute levels.
				var level = xs.Level(indx) + cs.Location.Z; //absolute level
				// Levels below the bottom contribute nothing, so conveyance keeps its previous
				// value and the interpolation still brackets correctly.
				if (level >= bottomLevel)
				{
					conveyance = cs.GetConveyance(level, slope, hdParams) * sqrtSlope;
					if (conveyance >= discharge)
					{
						break;
					}
					// This is checked only after the capacity test, so a level that already
					// carries the discharge is still interpolated even above maxDepth.
					if (level - bottomLevel > maxDepth)
					{	// water level is above main channel so the flood plains are present -> most probably the main channel is full!
						return maxDepth;
					}
				}
			}

			double waterLevel;
			// The discharge exceeds the capacity at every level, so the depth is the full section
			// height.
			if (indx == levelCount)
			{
				waterLevel = height + zmin;
			}
			else if (indx == 1)
			{
				// Between level 0 and level 1, conveyance at level 0 is taken as zero. Example:
				// discharge 3 with conveyance 12 at level 1 gives frac 0.25.
				var frac = discharge / conveyance;
				waterLevel = (1.0 - frac) * xs.Level(0) + frac * xs.Level(1);
				waterLevel += cs.Location.Z;
			}
			else
			{
				// Linear interpolation in conveyance between the two bracketing levels. Example:
				// 10 and 20 bracketing 14 give frac 0.4.
				var frac = (discharge - conveyanceBefore) / (conveyance - conveyanceBefore);
				waterLevel = (1.0 - frac) * xs.Level(indx - 1) + frac * xs.Level(indx);
				waterLevel += cs.Location.Z;
			}

			if (waterLevel > topLevel)
			{
				waterLevel = topLevel; //depth cannot be bigger than cross section height, otherwise the discharge cannot be calculated with GetDischarge
			}

			// The absolute level is converted to a depth above ZMin.
			return waterLevel - zmin;
		}

		/// <summary>
		/// Auto process
		/// </summary>
		/// <param name="crossSectionData"></param>
		/// <param name="autoProcess"></param>
		public static void AutoProcess(this CrossSectionData crossSectionData, bool autoProcess = true)
		{
			foreach (var crossSection in crossSectionData)
			{
				if (crossSection.BaseCrossSection != null)
				{
					crossSection.BaseCrossSection.AutoProcess = autoProcess;
				}
			}
		}

		/// <summary>
		/// Returns the upstream and the downstream cross-sections around the input location.
		/// </summary>
		/// <param name="crossSectionData"></param>
		/// <param name="location"></param>
		/// <param name="topoID"></param>
		/// <param name="reverseDirection"></param>
		/// <param name="upstreamCrossSection"></param>
		/// <param name="downstreamCrossSection"></param>
		public static void GetCrossSections(this CrossSectionData crossSectionData, ILocation location, string topoID, bool reverseDirection, out ICrossSection upstreamCrossSection, out ICrossSection downstreamCrossSection)
		{
			upstreamCrossSection = null;
			downstreamCrossSection = null;
			if (crossSectionData != null)
			{
				// The direction flag is always false here; reversal is applied afterwards by
				// swapping.
				crossSectionData.FindNeighborCrossSections(location, topoID, false, out upstreamCrossSection, out downstreamCrossSection);
			}

			if (upstreamCrossSection == null)
			{
				// A missing neighbour is replaced by a very large section, so callers always
				// receive non-null sections.
				upstreamCrossSection = CrossSectionData.GetVeryLargeCrossSection();
			}
			if (downstreamCrossSection == null)
			{
				downstreamCrossSection = CrossSectionData.GetVeryLargeCrossSection();
			}

			if (reverseDirection)
			{
				GenericExtensions.Swap(ref upstreamCrossSection, ref downstreamCrossSection);
			}
		}

		/// <summary>
		/// Returns the bank levels for a given location span. Used for calculating an output piecewise linear table of headwater levels around a structure.
		/// </summary>
		public static XYTable GetRiverBankLevels(this CrossSectionData crossSections, ILocationSpan span, string topoId, ReachSide reachSide, bool lowflowBankCrest = false)
		{
			crossSections.FindNeighborCrossSections(span.GetStartLocation(), topoId, false, out var xsUpStart, out var xsDownStart);
			// xsDownStart from the first search is overwritten; from the end search only the
			// downstream neighbour xsDownEnd is used.
			crossSections.FindNeighborCrossSections(span.GetEndLocation(), topoId, false, out xsDownStart, out var xsDownEnd);
			var filteredList = crossSections.FindCrossSectionsForLocationSpan(span, topoId, false);
			var relevantList = new System.Collections.Generic.List<ICrossSection>(filteredList.Count + 2);
			// The neighbours are added only when they do not coincide with the first or last
			// section inside the span, so no chainage appears twice. When filteredList is empty,
			// both neighbours are added.
			if (xsUpStart != null && (filteredList.Count == 0 || !xsUpStart.Location.ChainageEquals(filteredList[0].Location.Chainage)))
			{
				relevantList.Add(xsUpStart);
			}
			relevantList.AddRange(filteredList);
			if (xsDownEnd != null && (filteredList.Count == 0 || !xsDownEnd.Location.ChainageEquals(filteredList[filteredList.Count - 1].Location.Chainage)))
			{
				relevantList.Add(xsDownEnd);
			}
			return GetRiverBankLevels(span, relevantList, reachSide, lowflowBankCrest);
		}

		/// <summary>
		///     Return XYTable with chainage locations and bank levels for a specified listof cross sections.
		/// </summary>
		/// <param name="span"></param>
		/// <param name="css">Must be ordered</param>
		/// <param name="reachSide"></param>
		/// <param name="lowflowBankCrest"> When getting the headwater levels for the output, set this to false. When getting headwater levels for calculation, do this instead.</param>
		public static XYTable GetRiverBankLevels(ILocationSpan span, System.Collections.Generic.List<ICrossSection> css, ReachSide reachSide, bool lowflowBankCrest = false)
		{
			var positions = new System.Collections.Generic.List<double>(css.Count);
			var levels = new System.Collections.Generic.List<double>(css.Count);
			int startindex;
			int endindex;

			// A single section is returned as one point only if it lies inside the span; otherwise
			// there is no table.
			if (css.Count == 1)
			{
				if (span.ContainsChainage(css[0].Location.Chainage))
				{
					var cs = css[0];
					var level = GetBankLevel(cs, reachSide, lowflowBankCrest);
					positions.Add(cs.Location.Chainage);
					levels.Add(level);
					return new XYTable(positions.ToArray(), levels.ToArray());
				}
				return null;	//None cross section points apply in this span
			}

			if (span.StartChainage > css[0].Location.Chainage)
			{
				var firstDistance = css[0].Location.Chainage;
				var secondDistance = css[1].Location.Chainage;
				// When the second section is within 0.01 past the span start, its own level is
				// used and it is skipped in the loop, so no near-duplicate point is added.
				if (secondDistance - span.StartChainage > 0.01)
				{
					// frac is floored at 0 but not capped at 1. Example: start 150 between
					// sections at 100 and 200 gives frac 0.5.
					var frac = Math.Max((span.StartChainage - firstDistance) / (secondDistance - firstDistance), 0);
					var levelfirst = GetBankLevel(css[0], reachSide, lowflowBankCrest);
					var levelsecond = GetBankLevel(css[1], reachSide, lowflowBankCrest);
					var level = (1.0 - frac) * levelfirst + frac * levelsecond;
					positions.Add(span.StartChainage);
					levels.Add(level);
					startindex = 1;
				}
				else
				{
					var level = GetBankLevel(css[1], reachSide, lowflowBankCrest);
					positions.Add(span.StartChainage);
					levels.Add(level);
					startindex = 2;
				}
			}
			else
			{
				startindex = 0;
			}

			if (span.EndChainage < css[css.Count - 1].Location.Chainage)
			{
				// The last section lies beyond the span end, so it is left out of the loop and an
				// interpolated end point is appended below.
				endindex = css.Count - 2;
				// A second-last section within 0.01 of the span end is also skipped, because the
				// end point below takes its level.
				if (span.EndChainage - css[css.Count - 2].Location.Chainage < 0.01)
				{
					endindex = css.Count - 3;
				}
			}
			else
			{
				endindex = css.Count - 1;
			}

			for (var i = startindex; i <= endindex; i++)
			{
				var css1 = css[i];
				var level = GetBankLevel(css1, reachSide, lowflowBankCrest);
				positions.Add(css1.Location.Chainage);
				levels.Add(level);
			}


			if (span.EndChainage < css[css.Count - 1].Location.Chainage)
			{
				var firstDistance = css[css.Count - 2].Location.Chainage;
				var secondDistance = css[css.Count - 1].Location.Chainage;
				if (span.EndChainage - firstDistance > 0.01)
				{
					// frac is capped at 1, so the end level never extrapolates past the last
					// section.
					var frac = Math.Min((span.EndChainage - firstDistance) / (secondDistance - firstDistance), 1.0);
					var levelfirst = GetBankLevel(css[css.Count - 2], reachSide, lowflowBankCrest);
					var levelsecond = GetBankLevel(css[css.Count - 1], reachSide, lowflowBankCrest);
					var level = (1.0 - frac) * levelfirst + frac * levelsecond;
					positions.Add(span.EndChainage);
					levels.Add(level);
				}
				else
				{
					var level = GetBankLevel(css[css.Count - 2], reachSide, lowflowBankCrest);
					positions.Add(span.EndChainage);
					levels.Add(level);
				}
			}
			return new XYTable(positions.ToArray(), levels.ToArray());
		}

		/// <summary>
		/// Returns the top of the cross section or the left/right bank top depending on whether the cross section has one or not.
		/// </summary>
		/// <param name="cs"></param>
		/// <param name="reachSide"></param>
		/// <param name="lowflowBankCrest">Default false</param>
		/// <returns></returns>
		public static double GetBankLevel(ICrossSection cs, ReachSide reachSide, bool lowflowBankCrest = false)
		{
			var xs = cs.BaseCrossSection;
			// Only raw sections carry bank markers. Others, and raw sections without the requested
			// bank, fall back to the section top.
			var xsRaw = xs as XSBaseRaw;
			var csLocationZ = cs.Location.Z;
			if (xsRaw != null)
			{
				if (reachSide == ReachSide.Left)
				{
					// The low-flow bank is used only when asked for and present; otherwise the
					// levee bank is tried.
					if (lowflowBankCrest && xsRaw.LeftLowFlowBank != null)
					{
						return xsRaw.LeftLowFlowBank.Z + csLocationZ;
					}
					if (xsRaw.LeftLeveeBank != null)
					{
						return xsRaw.LeftLeveeBank.Z + csLocationZ;
					}
				}
				else
				{
					if (lowflowBankCrest && xsRaw.RightLowFlowBank != null)
					{
						return xsRaw.RightLowFlowBank.Z + csLocationZ;
					}
					if (xsRaw.RightLeveeBank != null)
					{
						return xsRaw.RightLeveeBank.Z + csLocationZ;
					}
				}
			}
			return xs.BottomLevel + xs.Height + csLocationZ;
		}

		/// <summary>
		/// Gets the wetted perimeter of the hydraulic cross section.
		/// </summary>
		/// <param name="cs"></param>
		/// <param name="waterLevel"></param>
		/// <param name="doLimit"></param>
		/// <returns></returns>
		public static double GetWettedPerimeterHydraulic(this ICrossSection cs, double waterLevel, bool doLimit = true)
		{
			var r = cs.GetHydraulicRadius(waterLevel);
			var a = cs.GetArea(waterLevel);
			// The hydraulic perimeter is derived as P = A / R, and it is 0 when the radius is not
			// positive.
			var perimeter = r > 0 ? a / r : 0;
			return LimitWettedPerimeter(cs, waterLevel, perimeter, doLimit);
		}

		/// <summary>
		/// private method used by other GetWettedPerimeter methodss.
		/// </summary>
		/// <param name="cs"></param>
		/// <param name="waterLevel"></param>
		/// <param name="perimeter"></param>
		/// <param name="doLimit">Governs the limitiation of the wetted perimeter by the storage width (true by default).</param>
		/// <returns></returns>
		private static double LimitWettedPerimeter(this ICrossSection cs, double waterLevel, double perimeter, bool doLimit)
		{
			if (doLimit)
			{
				//cap upon water surface width - this is within 1D flow model
				var storageWidth = cs.GetStorageWidth(waterLevel);
				// The perimeter is never smaller than the water surface width, so very flat
				// sections do not get a too-small perimeter.
				perimeter = storageWidth > perimeter ? storageWidth : perimeter;
			}
			return perimeter;
		}

		/// <summary>
		/// Gets the wetted perimeter of the geometric cross section
		/// </summary>
		/// <param name="cs"></param>
		/// <param name="waterLevel"></param>
		/// <param name="doLimit"></param>
		/// <returns></returns>
		public static double GetWettedPerimeterGeometric(this ICrossSection cs, double waterLevel, bool doLimit = true)
		{
			var xs = cs.BaseCrossSection as XSBaseRaw;
			if (xs == null)
			{
				// Non-raw sections have no geometry, so the hydraulic perimeter is used, with the
				// limit always on, whatever doLimit is.
				return cs.GetWettedPerimeterHydraulic(waterLevel);
			}
			var datum = cs.Location.Z;
			// The raw geometry works in levels relative to the section, so the location Z is
			// subtracted.
			var perimeter = xs.GetWettedPerimeterGeometric(waterLevel - datum);
			return LimitWettedPerimeter(cs, waterLevel, perimeter, doLimit);
		}

		/// <summary>
		/// Gets the coordinates limited to a given level.
		/// </summary>
		/// <param name="x1">x of point 1</param>
		/// <param name="z1">z of point 1</param>
		/// <param name="x2">x of point 2</param>
		/// <param name="z2">z of point 2</param>
		/// <param name="zLevel">level to be limited to</param>
		public static (double x1New, double z1New, double x2New, double z2New) LimitCoordinatesToLevel(double x1, double z1, double x2, double z2, double zLevel)
		{
			var x1New = x1;
			var z1New = z1;
			var x2New = x2;
			var z2New = z2;
			// Only segments that cross the level are clipped; the endpoint above the level is
			// moved onto it along the line. Segments entirely below or above are returned
			// unchanged.
			if (z1 < zLevel && zLevel <= z2)
			{
				z2New = zLevel;
				x2New = x1 + (x2 - x1) * (zLevel - z1) / (z2 - z1);
			}
			if (z2 < zLevel && zLevel <= z1)
			{
				z1New = zLevel;
				x1New = x1 + (x2 - x1) * (zLevel - z1) / (z2 - z1);
			}
			return (x1New, z1New, x2New, z2New);
		}
	}
}
