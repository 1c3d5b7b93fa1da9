/*
 * Builds a cross section lying between two neighbouring cross sections by blending their processed
 * tables (levels, flow areas, storage widths, radii and, when tabulated, resistance factors) with
 * distance weights. The located shell comes from InterpolateXSLocated.GetIntermediateCrossSection,
 * and its base is then replaced by a new XSProcessedInterp that is filled here. Each input has its
 * processed data computed first if it is missing, because the blending reads those tables
 * directly. The resistance branches set two flags that decide, inside the level loop, whether
 * resistance factors are blended, copied from the before section or left at zero.
 */
namespace LANNOLOR.Mike1D.CrossSectionModule
{
    using System;
    using System.Linq;
    using LANNOLOR.Mike1D.Generic;

    internal static class InterpolateXSProcessed
    {
        /// <summary>
        ///   Creates an interpolated (=intermediate) cross section, which is placed in the indicated location. The interpolated objects are based on ratios of the 'weight'-ratios of the two boundary cross sections.
        ///   The further interpolated levels or values are placed at such elevations found by dividing the height interval into the same number of processed intervals. If the number of processed intervals is
        ///   not the same in both boundary cross sections, then the maximum of these numbers is used and linear extrapolation performed as needed.
        /// </summary>
        /// <param name="newLocation">The location indicated for the interpolated cross section.</param>
        /// <param name="xsBefore">The (cross section) object at lesser location.</param>
        /// <param name="xsAfter">The (cross section) object at greater location.</param>
        /// <param name="diagnostics">Instance of diagnostics class for error handling in case of null cross sections.</param>
        /// <returns>An object of type CrossSectionLocated.</returns>
        public static ICrossSection Interpolate(ILocation newLocation, ICrossSection xsBefore, ICrossSection xsAfter, Diagnostics diagnostics)
        {
            if (xsBefore == null || xsAfter == null)
            {
                diagnostics.RuntimeError(new DiagnosticItemID("XS_ERR_NullXSInInterpolation"));
            }

            var interpolated = InterpolateXSLocated.GetIntermediateCrossSection(newLocation, xsBefore, xsAfter, diagnostics);

            // No metadata, so no other available checks
            if (xsBefore.BaseCrossSection == null || xsAfter.BaseCrossSection == null)
            {
                diagnostics.RuntimeError(new DiagnosticItemID("XS_ERR_NullXSBaseInInterpolation"));
            }

            // Processed tables are computed on demand, so that the level loop below can read the
            // ProcessedLevel, area, width and radius arrays of both sections.
            if (xsBefore.BaseCrossSection.ProcessedLevels == null || xsBefore.BaseCrossSection.ProcessedLevels.Length == 0)
            {
                xsBefore.BaseCrossSection.CalculateProcessedData();
            }

            if (xsAfter.BaseCrossSection.ProcessedLevels == null || xsAfter.BaseCrossSection.ProcessedLevels.Length == 0)
            {
                xsAfter.BaseCrossSection.CalculateProcessedData();
            }

            XSProcessedInterp newProcessed = new XSProcessedInterp();
            // The shell's base section is swapped for a new processed one, so every table on the
            // result comes from this method rather than from the shell.
            interpolated.BaseCrossSection = newProcessed;

            newProcessed.Interpolated = true;

            // ratioToAfter is the weight given to xsAfter and ratioToBefore the weight given to
            // xsBefore. A ratio of 0 reproduces the before values, and 0.25 gives 0.75*before +
            // 0.25*after.
            double ratioToAfter = Location.CalculateRatio(xsBefore.Location, xsAfter.Location, newLocation);
            double ratioToBefore = 1.0 - ratioToAfter;

            if (xsBefore.BaseCrossSection.CrossSectionType == xsAfter.BaseCrossSection.CrossSectionType)
            {
                newProcessed.OpenCloseType = xsBefore.BaseCrossSection.CrossSectionType;
            }
            else
            {
                // When the open/closed types differ, the nearer section wins. An exact midpoint
                // (0.5) takes the after section's type.
                if (ratioToAfter < 0.5)
                {
                    newProcessed.OpenCloseType = xsBefore.BaseCrossSection.CrossSectionType;
                }
                else
                {
                    newProcessed.OpenCloseType = xsAfter.BaseCrossSection.CrossSectionType;
                }
            }

            int ln1 = xsBefore.BaseCrossSection.NumberOfProcessedLevels;
            int ln2 = xsAfter.BaseCrossSection.NumberOfProcessedLevels;
            // The result gets as many levels as the longer table, for example 5 when the two
            // sections have 3 and 5.
            int n = Math.Max(ln1, ln2);

            if (xsBefore.BaseCrossSection.NumberOfProcessedLevels == 0 || xsAfter.BaseCrossSection.NumberOfProcessedLevels == 0)
            {
                diagnostics.RuntimeError(new DiagnosticItemID("XS_ERR_NoProcessedLevelsInInterpolate"));
            }

            // Other remaining details
            bool isTabulated = false;
            bool isInterpolation = false;
            double[] tmpResistanceFactorBefore = null;
            double[] tmpResistanceFactorAfter = null;

            // These locals can be replaced by the standard formulations returned from
            // ConvertToStandardResistances, so later comparisons use them and not the originals.
            ResistanceFormulation formulationBefore = xsBefore.BaseCrossSection.FlowResistance.Formulation;
            ResistanceFormulation formulationAfter = xsAfter.BaseCrossSection.FlowResistance.Formulation;

            // Setup original resistance factors
            if (xsBefore.BaseCrossSection.FlowResistance.IsTabulated() && xsAfter.BaseCrossSection.FlowResistance.IsTabulated()) // Both is Processed
            {
                isTabulated = true;

                // With differing formulations, both tabulated factor sets are converted into the
                // temporary arrays, using each section's processed radii, before their
                // formulations are compared again.
                if (formulationBefore != formulationAfter)
                {
                    FlowResistance.ConvertToStandardResistances(xsBefore.BaseCrossSection.FlowResistance.Formulation, out formulationBefore, xsBefore.BaseCrossSection.ProcessedResistanceFactors, ref tmpResistanceFactorBefore, xsBefore.BaseCrossSection.ProcessedRadii);
                    FlowResistance.ConvertToStandardResistances(xsAfter.BaseCrossSection.FlowResistance.Formulation, out formulationAfter, xsAfter.BaseCrossSection.ProcessedResistanceFactors, ref tmpResistanceFactorAfter, xsAfter.BaseCrossSection.ProcessedRadii);
                }
                else
                {
                    tmpResistanceFactorBefore = xsBefore.BaseCrossSection.ProcessedResistanceFactors;
                    tmpResistanceFactorAfter = xsAfter.BaseCrossSection.ProcessedResistanceFactors;
                }

                if (formulationBefore == formulationAfter)
                {
                    // A FlowResistance object is interpolated only when the original formulations
                    // already matched. After a conversion, only the formulation and distribution
                    // are set on the result.
                    if (xsBefore.BaseCrossSection.FlowResistance.Formulation == xsAfter.BaseCrossSection.FlowResistance.Formulation)
                    {
                        newProcessed.FlowResistance = FlowResistance.Interp(xsBefore.BaseCrossSection.FlowResistance, xsAfter.BaseCrossSection.FlowResistance, ratioToAfter);
                    }

                    newProcessed.FlowResistance.ResistanceDistribution = ResistanceDistribution.Uniform;
                    newProcessed.FlowResistance.Formulation = formulationBefore;
                    newProcessed.ModifiedFormulation = CrossSectionExtensions.ToProcessedFormulation(formulationBefore);
                    // isInterpolation makes the loop blend the two resistance tables level by
                    // level.
                    isInterpolation = true;
                }
                else
                {
                    // The formulations still differ after conversion, so the before section's
                    // resistance settings are cloned, a warning is raised, and the loop copies the
                    // before factors unblended.
                    tmpResistanceFactorBefore = xsBefore.BaseCrossSection.ProcessedResistanceFactors;
                    tmpResistanceFactorAfter = xsBefore.BaseCrossSection.ProcessedResistanceFactors;
                    newProcessed.FlowResistance = (FlowResistance)xsBefore.BaseCrossSection.FlowResistance.Clone();
                    newProcessed.ModifiedFormulation = CrossSectionExtensions.ToProcessedFormulation(newProcessed.FlowResistance.Formulation);
                    diagnostics.Warning(new DiagnosticItemID("XS_WAR_DiffRFormulationInXSInterpolation", new object[] { interpolated.Location.ID, interpolated.Location.ChainageAsDiagnosticsValue() }));
                }
            }
            else if (xsBefore.BaseCrossSection.FlowResistance.IsTabulated() || xsAfter.BaseCrossSection.FlowResistance.IsTabulated()) // One is Processed the other is original resistance
            {
                // If only xsBefore is tabulated, its factors are copied through the loop. If only
                // xsAfter is tabulated, isTabulated stays false and the resistance table stays all
                // zeros.
                if (xsBefore.BaseCrossSection.FlowResistance.IsTabulated())
                {
                    tmpResistanceFactorBefore = xsBefore.BaseCrossSection.ProcessedResistanceFactors;
                    tmpResistanceFactorAfter = xsBefore.BaseCrossSection.ProcessedResistanceFactors;
                    isTabulated = true;
                }

                // The result holds the before section's FlowResistance object itself, not a copy.
                newProcessed.FlowResistance = xsBefore.BaseCrossSection.FlowResistance;
                newProcessed.ModifiedFormulation = CrossSectionExtensions.ToProcessedFormulation(newProcessed.FlowResistance.Formulation);
                diagnostics.Warning(new DiagnosticItemID("XS_WAR_DiffRFormulationInXSInterpolation", new object[] { interpolated.Location.ID, interpolated.Location.ChainageAsDiagnosticsValue() }));
            }
            else if (xsBefore.BaseCrossSection.FlowResistance.Formulation == xsAfter.BaseCrossSection.FlowResistance.Formulation)
            {
                // Neither section is tabulated and the formulations match, so the resistance
                // descriptions are blended with the same weight as the geometry.
                newProcessed.FlowResistance = FlowResistance.Interp(xsBefore.BaseCrossSection.FlowResistance, xsAfter.BaseCrossSection.FlowResistance, ratioToAfter);
                newProcessed.ModifiedFormulation = CrossSectionExtensions.ToProcessedFormulation(newProcessed.FlowResistance.Formulation);
            }
            else
            {
                diagnostics.Warning(new DiagnosticItemID("XS_WAR_DiffRFormulationInXSInterpolation", new object[] { interpolated.Location.ID, interpolated.Location.ChainageAsDiagnosticsValue() }));
                // The formulations cannot be blended, so the before section's resistance object is
                // reused as it is.
                newProcessed.FlowResistance = xsBefore.BaseCrossSection.FlowResistance;
                newProcessed.ModifiedFormulation = CrossSectionExtensions.ToProcessedFormulation(newProcessed.FlowResistance.Formulation);
            }

            double[] tmpLevels = new double[n];
            double[] tmpFlowAreas = new double[n];
            double[] tmpStorageWidths = new double[n];
            double[] tmpRadii = new double[n];
            double[] tmpProcessedResistances = new double[n];
            double[] tmpAdditionalSurfaceAreas = new double[n];

            // Tables are aligned from their top entries downward. With ln1=3, ln2=5 and n=5, i=1
            // pairs before[2] with after[4] into slot 4, and i=3 pairs before[0] with after[2]
            // into slot 2.
            for (int i = 1; i <= n; i++)
            {
                int j = n - i;
                int i1 = ln1 - i;
                int i2 = ln2 - i;

                // A shorter table's index is clamped at 0. In the example above, slots 1 and 0
                // both reuse before[0], paired with after[1] and after[0].
                if (i1 < 0)
                {
                    i1 = 0;
                }

                if (i2 < 0)
                {
                    i2 = 0;
                }

                // Each value is a weighted sum of the paired entries. For example, levels 10 and
                // 14 with ratioToAfter 0.25 give 11.
                tmpLevels[j] = ratioToBefore * xsBefore.BaseCrossSection.ProcessedLevel(i1) + ratioToAfter * xsAfter.BaseCrossSection.ProcessedLevel(i2);
                tmpFlowAreas[j] = ratioToBefore * xsBefore.BaseCrossSection.ProcessedFlowAreas[i1] + ratioToAfter * xsAfter.BaseCrossSection.ProcessedFlowAreas[i2];
                tmpStorageWidths[j] = ratioToBefore * xsBefore.BaseCrossSection.ProcessedStorageWidths[i1] + ratioToAfter * xsAfter.BaseCrossSection.ProcessedStorageWidths[i2];
                tmpRadii[j] = ratioToBefore * xsBefore.BaseCrossSection.ProcessedRadii[i1] + ratioToAfter * xsAfter.BaseCrossSection.ProcessedRadii[i2];

                if (isTabulated)
                {
                    if (isInterpolation)
                    {
                        // Blending is done on the converted (or original) factor arrays, which
                        // match the shared formulation set above.
                        tmpProcessedResistances[j] = ratioToBefore * tmpResistanceFactorBefore[i1] + ratioToAfter * tmpResistanceFactorAfter[i2];
                    }
                    else
                    {
                        // Without a common formulation, the before section's factor at the clamped
                        // index is copied unchanged.
                        tmpProcessedResistances[j] = tmpResistanceFactorBefore[i1];
                    }
                }
            }

            // The argument order is levels, storage widths, flow areas, radii, resistances,
            // additional surface areas. Additional surface areas are passed as zeros.
            newProcessed.SetAllProcessedValues(
                tmpLevels,
                tmpStorageWidths,
                tmpFlowAreas,
                tmpRadii,
                tmpProcessedResistances,
                tmpAdditionalSurfaceAreas);

            // Marks the interpolated tables as needing recalculation.
            newProcessed.ProcessedDataStatus = ProcessedDataStatus.NotUpdated;
            // The height is blended with the same weights as the tables, so it matches the
            // interpolated geometry at that location.
            newProcessed.Height = ratioToBefore * xsBefore.BaseCrossSection.Height + ratioToAfter * xsAfter.BaseCrossSection.Height;
            return interpolated;
        }
    }
}
