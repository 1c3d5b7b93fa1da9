/*
 * Builds a cross section at a location between two others by linear interpolation.
 * InterpolateXSLocated clones the first section and blends its datum and coordinates, leaving the
 * base geometry empty. InterpolateXS calls it, then builds a new base geometry only when both
 * sections share one of four shape kinds. It blends resistance, processing-level settings and the
 * morphological division with the same fraction. Any other pair of shapes logs an error, when
 * diagnostics are given, and then throws.
 */
using System;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Spatial;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
	internal class InterpolateXSLocated
	{
		internal static CrossSectionLocated GetIntermediateCrossSection(
			ILocation location,
			ICrossSection xsBefore,
			ICrossSection xsAfter,
			Diagnostics diagnostics)
		{
			// The fraction weights the second section and invFraction the first. For example, with
			// fraction 0.25, datums 10 and 14 give 0.75*10 + 0.25*14 = 11.
			var fraction = Location.CalculateRatio(xsBefore.Location, xsAfter.Location, location);
			var invFraction = 1.0 - fraction;

			var result = (CrossSectionLocated) xsBefore.Clone();
			// The result carries no geometry from the first section; InterpolateXS sets a new one
			// afterwards.
			result.BaseCrossSection = null;
			result.Location = new ZLocation(location.ID, location.Chainage);
			result.Location.Z = (invFraction * xsBefore.Location.Z + fraction * xsAfter.Location.Z);
			result.Coordinates = SpatialExtensions.Interpolate(fraction,xsBefore.Coordinates,xsAfter.Coordinates);
			return result;
		}
	}

	internal class InterpolateXS
	{
		internal static CrossSectionLocated GetIntermediateCrossSection(
			ILocation location,
			CrossSectionLocated xsBefore,
			CrossSectionLocated xsAfter,
			Diagnostics diagnostics)
		{
			var fraction = Location.CalculateRatio(xsBefore.Location, xsAfter.Location, location);
			var invFraction = 1.0 - fraction;
			// The result gets the same location, datum and coordinates as from the located
			// interpolation; only its geometry is built here.
			var result = InterpolateXSLocated.GetIntermediateCrossSection(location, xsBefore, xsAfter, diagnostics);
			XSBase xsInterp;

			// Both sections must be of the same kind for a branch to match; a mixed pair falls
			// through to the error branch.
			if (xsBefore.BaseCrossSection is XSRectangularPreprocessed && xsAfter.BaseCrossSection is XSRectangularPreprocessed)
			{
				// Heights 2 and 4 at fraction 0.25 give 0.75*2 + 0.25*4 = 2.5.
				var height = invFraction * ((XSRectangularPreprocessed) xsBefore.BaseCrossSection).RectangleHeight + fraction * ((XSRectangularPreprocessed) xsAfter.BaseCrossSection).RectangleHeight;
				var width = invFraction * ((XSRectangularPreprocessed) xsBefore.BaseCrossSection).RectangleWidth + fraction * ((XSRectangularPreprocessed) xsAfter.BaseCrossSection).RectangleWidth;
				xsInterp = new XSRectangularPreprocessed(height, width);
			}
			else if (xsBefore.BaseCrossSection is XSCircularPreprocessed && xsAfter.BaseCrossSection is XSCircularPreprocessed)
			{
				var diameter = invFraction * ((XSCircularPreprocessed) xsBefore.BaseCrossSection).Diameter + fraction * ((XSCircularPreprocessed) xsAfter.BaseCrossSection).Diameter;
				// The coefficients type comes from the first section only.
				xsInterp = new XSCircularPreprocessed(diameter,((XSCircularPreprocessed) xsBefore.BaseCrossSection).CoefficientsType);
			}
			else if (xsBefore.BaseCrossSection is XSCircular && xsAfter.BaseCrossSection is XSCircular)
			{
				var diameter = invFraction * ((XSCircular) xsBefore.BaseCrossSection).Diameter + fraction * ((XSCircular) xsAfter.BaseCrossSection).Diameter;
				xsInterp = new XSCircular(diameter);
			}
			else if (xsBefore.BaseCrossSection is XSRectangular && xsAfter.BaseCrossSection is XSRectangular)
			{
				var height = invFraction * ((XSRectangular) xsBefore.BaseCrossSection).RectangleHeight + fraction * ((XSRectangular) xsAfter.BaseCrossSection).RectangleHeight;
				var width = invFraction * ((XSRectangular) xsBefore.BaseCrossSection).RectangleWidth + fraction * ((XSRectangular) xsAfter.BaseCrossSection).RectangleWidth;
				xsInterp = new XSRectangular(height, width);
			}
			else
			{
				if (diagnostics != null)
				{
					diagnostics.Error(new DiagnosticItemID("XS_ERR_UnableToInterpolate between specified cross section",
						new object[] { xsBefore.Location.ID, xsBefore.Location.ChainageAsDiagnosticsValue(), xsAfter.Location.ID, xsAfter.Location.ChainageAsDiagnosticsValue() }));
				}
				throw new Mike1DException("Unable to interpolate between specified cross section");
			}

			xsInterp.Interpolated = true;
			xsInterp.ProcessedDataProtected = false;
			xsInterp.FlowResistance = FlowResistance.Interp(xsBefore.BaseCrossSection.FlowResistance, xsAfter.BaseCrossSection.FlowResistance, fraction);

			if (xsInterp.ProcessingLevelsSpecs == null)
			{
				// A specs object is created if the new geometry has none, so the assignments below
				// have a target.
				xsInterp.ProcessingLevelsSpecs = new ProcessingLevelsSpecs(xsInterp);
			}
			// The larger of the two level counts is taken, so the result is processed at least as
			// finely as the finer neighbour.
			xsInterp.ProcessingLevelsSpecs.NoOfLevels = Math.Max(xsBefore.BaseCrossSection.ProcessingLevelsSpecs.NoOfLevels, xsAfter.BaseCrossSection.ProcessingLevelsSpecs.NoOfLevels);
			xsInterp.ProcessingLevelsSpecs.MaxLevel = invFraction * xsBefore.BaseCrossSection.ProcessingLevelsSpecs.MaxLevel + fraction * xsAfter.BaseCrossSection.ProcessingLevelsSpecs.MaxLevel;
			xsInterp.ProcessingLevelsSpecs.MinLevel = invFraction * xsBefore.BaseCrossSection.ProcessingLevelsSpecs.MinLevel + fraction * xsAfter.BaseCrossSection.ProcessingLevelsSpecs.MinLevel;
			// The division type is kept only when both sections agree; otherwise it is None, while
			// the division value below is still blended.
			if (xsBefore.BaseCrossSection.MorphologicalDivisionType == xsAfter.BaseCrossSection.MorphologicalDivisionType)
			{
				xsInterp.MorphologicalDivisionType = xsBefore.BaseCrossSection.MorphologicalDivisionType;
			}
			else
			{
				xsInterp.MorphologicalDivisionType = MorphologicalDivisionType.None;
			}
			xsInterp.MorphologicalDivision = invFraction * xsBefore.BaseCrossSection.MorphologicalDivision + fraction * xsAfter.BaseCrossSection.MorphologicalDivision;
			result.BaseCrossSection = xsInterp;

			return result;
		}
	}
}
