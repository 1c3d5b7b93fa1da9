/*
 * A COM-visible factory that lets callers create result objects through IRes1DFactory without
 * naming concrete classes. Each method returns a new default-constructed instance typed as its
 * interface, leaving further setup to the caller through properties. Nothing is cached or shared
 * between calls.
 */
using System;
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [ComVisible(true)]
    [Guid("45632607-6416-4e39-B6F5-0B27ABE490BA")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Res1DFactory : IRes1DFactory
    {
        public IFilter CreateFilter()
        {
            return new Filter();
        }

        public IRes1DGlobalData CreateGlobalData()
        {
            return new Res1DGlobalData();
        }

        public IPeriod CreatePeriod()
        {
            return new Period();
        }

        /// <summary>
        /// The parameterless constructor leaves diameter and center level at 0 and the id null.
        /// </summary>
        public IRes1DCircularCrossSection CreateRes1DCircularCrossSection()
        {
            return new Res1DCircularCrossSection();
        }

        public IRes1DClosedPolygonCrossSection CreateRes1DClosedPolygonCrossSection()
        {
            // Its Points list is created empty on first read.
            return new Res1DClosedPolygonCrossSection();
        }

        public IRes1DCrossSectionPoint CreateRes1DCrossSectionPoint()
        {
            return new Res1DCrossSectionPoint();
        }

        /// <summary>
        /// Returns an egg-shaped cross section with a null id and diameter and center level at 0.
        /// </summary>
        public IRes1DEggshapedCrossSection CreateRes1DEggshapedCrossSectio()
        {
            return new Res1DEggshapedCrossSection();
        }

        public IRes1DHGridPoint CreateRes1DHGridPoint()
        {
            return new Res1DHGridPoint();
        }

        public IRes1DManhole CreateRes1DManhole()
        {
            return new Res1DManhole();
        }

        public IRes1DNode CreateRes1DNode()
        {
            return new Res1DNode();
        }

        public IRes1DOpenCrossSection CreateRes1DOpenCrossSection()
        {
            return new Res1DOpenCrossSection();
        }

        public IRes1DOutlet CreateRes1DOutlet()
        {
            return new Res1DOutlet();
        }

        public IRes1DBasin CreateRes1DBasin()
        {
            return new Res1DBasin();
        }

        public IRes1DSewerJunction CreateRes1DSewerJunction()
        {
            return new Res1DSewerJunction();
        }

        public IRes1DQGridPoint CreateRes1DQGridPoint()
        {
            return new Res1DQGridPoint();
        }

        public IRes1DReach CreateRes1DReach()
        {
            return new Res1DReach();
        }

        public IRes1DRectangularCrossSection CreateRes1DRectangularCrossSection()
        {
            return new Res1DRectangularCrossSection();
        }

        public IRes1DSewerNode CreateRes1DSewerNode()
        {
            return new Res1DSewerNode();
        }

        /// <summary>
        /// Creates an empty ResultData, the type the Res1DBridge constructor takes.
        /// </summary>
        public IResultData CreateResultData()
        {
            return new ResultData();
        }
    }
}
