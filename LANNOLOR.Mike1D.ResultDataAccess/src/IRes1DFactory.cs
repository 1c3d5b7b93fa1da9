using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    ///  RES1D factory interface
    /// </summary>
    [ComVisible(true)]
    [Guid("98CC0D3B-0AE2-472f-8111-21AEF0CA1D87")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRes1DFactory
    {
        /// <summary>
        /// Creates the filter.
        /// </summary>
        IFilter CreateFilter();

        /// <summary>
        /// Creates the global data.
        /// </summary>
        IRes1DGlobalData CreateGlobalData();

        /// <summary>
        /// Creates the period.
        /// </summary>
        IPeriod CreatePeriod();  

        /// <summary>
        /// Creates res1d basin.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "1D")]
        IRes1DBasin CreateRes1DBasin();

        /// <summary>
        /// Creates res1d circular cross section.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords")]
        IRes1DCircularCrossSection CreateRes1DCircularCrossSection();

        /// <summary>
        /// Create res1d closed polygon cross section.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords")]
        IRes1DClosedPolygonCrossSection CreateRes1DClosedPolygonCrossSection();

        /// <summary>
        /// Create res1d cross section point.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords")]
        IRes1DCrossSectionPoint CreateRes1DCrossSectionPoint();

        /// <summary>
        /// Create res1d eggshaped cross section.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords")]
        IRes1DEggshapedCrossSection CreateRes1DEggshapedCrossSectio();

        /// <summary>
        /// Create res1d h grid point.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords")]
        IRes1DHGridPoint CreateRes1DHGridPoint();

        /// <summary>
        /// Creates res1d manhole.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "1D")]
        IRes1DManhole CreateRes1DManhole();

        /// <summary>
        /// Creates res1d node.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "1D")]
        IRes1DNode CreateRes1DNode();

        /// <summary>
        /// Create res1d open cross section.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords")]
        IRes1DOpenCrossSection CreateRes1DOpenCrossSection();

        /// <summary>
        /// Creates res1d outlet.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "1D")]
        IRes1DOutlet CreateRes1DOutlet();

        /// <summary>
        /// Create res1d Q grid point.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords")]
        IRes1DQGridPoint CreateRes1DQGridPoint();

        /// <summary>
        /// Creates res1d reach.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "1D")]
        IRes1DReach CreateRes1DReach();

        /// <summary>
        /// Create res1d rectangular cross section.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords")]
        IRes1DRectangularCrossSection CreateRes1DRectangularCrossSection();

        /// <summary>
        /// Creates res1d sewer node.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "1D")]
        IRes1DSewerNode CreateRes1DSewerNode();

        /// <summary>
        /// Creates res1d sewer junction.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "1D")]
        IRes1DSewerJunction CreateRes1DSewerJunction();

        /// <summary>
        /// Creates result data 
        /// </summary>
        IResultData CreateResultData();
    }
}
