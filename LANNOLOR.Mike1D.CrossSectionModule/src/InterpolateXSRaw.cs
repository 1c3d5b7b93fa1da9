namespace LANNOLOR.Mike1D.CrossSectionModule
{
    using System;
    using LANNOLOR.Mike1D.Generic;
    using System.Runtime.InteropServices;

    /// <summary>
    /// MIKE 1D Cross section interpolation routine for cross sections with rad or topo information.
    /// </summary>
    public class InterpolateXSRaw
    {
        [DllImport("M11CrossSectionAlg.dll", EntryPoint = "XNSInterpolateXsec", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr XNSInterpolateXsec(System.IntPtr xSec1, System.IntPtr xSec2, double ratio, long nInterPolateType, long nResistType, long nRadiusType);

        /// <summary>
        ///   Creates an interpolated (=intermediate) cross section, which is placed in the indicated location. The interpolated objects are based on ratios of the 'weight'-ratios of the two boundary cross sections.
        ///   The further interpolated levels or values are placed at such elevations found by dividing the height interval into the same number of processed intervals. If the number of processed intervals is
        ///   not the same in both boundary cross sections, then the maximum of these numbers is used and linear extrapolation performed as needed.
        /// </summary>
        /// <param name="location">The location indicated for the interpolated cross section.</param>
        /// <param name="xsBefore">The (cross section) object at lesser location.</param>
        /// <param name="xsAfter">The (cross section) object at greater location.</param>
        /// <param name="diagnostics">Instance of diagnostics class for error handling in case of null cross section.</param>
        /// <returns>An object of type CrossSectionLocated.</returns>
        /// <exception cref="Mike1DException">Raw interpolation not possible: Cross section does not contain raw data:  + xsBefore.Location.ToStringInUserUnits()</exception>
        public static CrossSectionLocated GetIntermediateCrossSection(ILocation location, string Topo_ID, CrossSectionLocated xsBefore, CrossSectionLocated xsAfter, Diagnostics diagnostics)
        {
            // Both neighbours must carry raw data (XSBaseRaw), because the native routine works on
            // the raw survey structure.
            if (xsBefore.BaseCrossSection == null || !(xsBefore.BaseCrossSection is XSBaseRaw))
            {
                throw new Mike1DException("Raw interpolation not possible: Cross section does not contain raw data: " + xsBefore.Location.ToStringInUserUnits());
            }
            if (xsAfter.BaseCrossSection == null || !(xsAfter.BaseCrossSection is XSBaseRaw))
            {
                throw new Mike1DException("Raw interpolation not possible: Cross section does not contain raw data: " + xsAfter.Location.ToStringInUserUnits());
            }

            // These are unmanaged structures. They must each be released with xfsXsecFree once the
            // native call has used them.
            IntPtr xSec1 = CrossSectionXfsAccess.CreateXfsStructFromCrossSection(xsBefore, null);
            IntPtr xSec2 = CrossSectionXfsAccess.CreateXfsStructFromCrossSection(xsAfter, null);

			// linear interpolation using ratio
			double ratio = (xsAfter.Location.Chainage - location.Chainage) / (xsAfter.Location.Chainage - xsBefore.Location.Chainage);

            // The arguments are passed as (after, before), with the ratio measured from xsAfter.
            // Swapping either one alone would mirror the interpolation.
            IntPtr xSecNew = XNSInterpolateXsec(xSec2, xSec1, ratio, 0, 1, 1);

            CrossSectionXfsAccess.xfsXsecFree(ref xSec1);
            CrossSectionXfsAccess.xfsXsecFree(ref xSec2);
            // The managed cross section is built before the native result is freed. Reversing this
            // order would read released memory.
            CrossSectionLocated csLocated = CrossSectionXfsAccess.CreateCrossSectionFromXfsStruct(xSecNew, null);
            CrossSectionXfsAccess.xfsXsecFree(ref xSecNew);

            return csLocated;
        }
    }
}
