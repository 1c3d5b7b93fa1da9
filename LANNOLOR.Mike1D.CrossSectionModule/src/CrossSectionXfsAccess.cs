/*
 * Converts cross sections between the managed model, a CrossSectionLocated holding an XSBase
 * geometry, and a native cross-section record reached through P/Invoke into the ufs library.
 * Reading copies the native XSec struct, builds an XSBase subclass from its section type code,
 * fills in identity and location, and lets an optional filter reject the section. Only then does
 * it read resistance, processing specs, raw points, processed tables and coordinates. Writing
 * creates a native record, sets its raw, selected, processed and coordinate counts, and reads the
 * record back as XSec. It then copies values and arrays into the buffers that the record's
 * pointers name, and writes the struct back to the same memory. Each section type has a paired Get
 * and Set routine, and both sides of a pair must use the same flag, bit and datum conventions so
 * that a written record reads back as the same section.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
    /// <summary>
    /// Holds only static members: the P/Invoke declarations, the conversions in both directions and
    /// the marshalled struct layouts. It keeps no state between calls, so each conversion works
    /// only on the pointer and objects passed to it.
    /// </summary>
    internal class CrossSectionXfsAccess
    {
        #region Boolean values

        /// <summary>
        /// Native flags are ushort values. Most readers compare a flag with UTrue, so any stored
        /// value other than 1 reads as false. ApplyCoords is instead tested against UFalse, so any
        /// non-zero value reads as true there.
        /// </summary>
        private const ushort UTrue = 1;
        private const ushort UFalse = 0;

        #endregion

        #region Dll import stuff

        /// <summary>
        /// Library name given to DllImport; the runtime resolves it to the platform's file name for
        /// that library. No CharSet is given, so the string parameters use the default ANSI
        /// marshalling.
        /// </summary>
        private const string XfsPath = "ufs";
        private const CallingConvention XfsCallConv = CallingConvention.StdCall;

        /// <summary>
        /// Creates a native record from the identity fields. The returned pointer is what the count
        /// setters, xfsXsecWrite and xfsXsecFree take.
        /// </summary>
        [DllImport(XfsPath, CallingConvention = XfsCallConv)]
        private static extern IntPtr xfsXsecCreateEx(string riverName, double chainage, string topoID, string sectionInfo);

        [DllImport(XfsPath, CallingConvention = XfsCallConv)]
        internal static extern void xfsXsecFree(ref IntPtr xSec);

        /// <summary>
        /// The count setters are called on a new record before its struct is read back in
        /// CreateXfsStructFromCrossSection, so the counts and array pointers read there reflect
        /// these calls.
        /// </summary>
        [DllImport(XfsPath, CallingConvention = XfsCallConv)]
        private static extern bool xfsXsecSetNoRaw(IntPtr xSec, ushort noRaw);

        [DllImport(XfsPath, CallingConvention = XfsCallConv)]
        private static extern bool xfsXsecSetNoSel(IntPtr xSec, ushort noSel);

        [DllImport(XfsPath, CallingConvention = XfsCallConv)]
        private static extern bool xfsXsecSetNoPrc(IntPtr xSec, ushort noPrc);

        [DllImport(XfsPath, CallingConvention = XfsCallConv)]
        private static extern bool xfsXsecSetNoCoords(IntPtr xSec, ushort noPrc);

        [DllImport(XfsPath, CallingConvention = XfsCallConv)]
        internal static extern int xfsXsecWrite(IntPtr xSec, IntPtr ufsHandleFi);

        // ReSharper disable once InconsistentNaming
        [DllImport(XfsPath, CallingConvention = XfsCallConv)]
        internal static extern int xfsXsecTableLoad(string pathname, ref IntPtr xfsTable, uint options);

        [DllImport(XfsPath, CallingConvention = XfsCallConv)]
        internal static extern void xfsXsecTableFree(ref IntPtr xfsTable);

        // ReSharper disable once InconsistentNaming
        [DllImport(XfsPath, CallingConvention = XfsCallConv)]
        internal static extern int xfsXsecTableVersion(ref IntPtr xfsTable);

        [DllImport(XfsPath, CallingConvention = XfsCallConv)]
        internal static extern IntPtr xfsXsecFind(IntPtr xfsTable, string riverName, double chainage, string topoID, ref IntPtr listRef);

        [DllImport(XfsPath, CallingConvention = XfsCallConv)]
        internal static extern IntPtr xfsXsecFindNext(IntPtr xfsTable, IntPtr listRef);

        [DllImport(XfsPath, CallingConvention = XfsCallConv)]
        internal static extern int xfsFileOpenCreate(string pathname, ref IntPtr ufsHandleFp);

        [DllImport(XfsPath, CallingConvention = XfsCallConv)]
        internal static extern int xfsFileClose(ref IntPtr ufsHandleFp);

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds a located cross section from the native record at pXfsStructPtr, or returns null
        /// when xsFilterOpen rejects it. Identity, location, datum, info and topo ID are filled
        /// before the filter runs, so a filter can test them. Resistance, geometry, processed data
        /// and coordinates are read only for sections that pass.
        /// </summary>
        public static CrossSectionLocated CreateCrossSectionFromXfsStruct(IntPtr pXfsStructPtr, ICrossSectionFilter xsFilterOpen)
        {
            XSec currXSec;
            // idOk becomes true once river name, topo ID and chainage have been read. Exceptions
            // thrown before that propagate unchanged. Later ones are wrapped with those values so
            // the message names the failing section.
            bool idOk = false;
            string riverName = string.Empty;
            string topoID = string.Empty;
            double chainage = double.MinValue;
            try
            {
                // Copies the native struct into a managed value. Its IntPtr fields still point
                // into native memory, and every later Marshal.Copy reads through them.
                currXSec = (XSec)Marshal.PtrToStructure(pXfsStructPtr, typeof (XSec));

                var xs = new CrossSectionLocated();
                // The subclass is chosen from the section type code. An unknown code throws here,
                // before idOk is set, so that exception is rethrown unwrapped.
                XSBase xsBase = CreateXsBaseFromXfsType(currXSec);
                xs.BaseCrossSection = xsBase;

                // A null native string becomes a placeholder: "-" for the river name,
                // "-undefined-" for the topo ID and an empty string for the info. All three are
                // trimmed.
                riverName = (Marshal.PtrToStringAnsi(currXSec.id.RiverName) ?? "-").Trim();
                topoID = (Marshal.PtrToStringAnsi(currXSec.id.TopoID) ?? "-undefined-").Trim();
                chainage = currXSec.id.Chainage;
                idOk = true;
                string sectionInfo = (Marshal.PtrToStringAnsi(currXSec.id.SectionInfo) ?? "").Trim();

                xs.Location = new ZLocation(riverName, chainage);
                xs.Location.Z = currXSec.daD.Datum;
                xs.Info = sectionInfo;

                // "-undefined-", compared in any letter case, maps back to an empty topo ID. This
                // mirrors the writer, which stores an empty topo ID as "-undefined-".
                xsBase.TopoID = string.Equals(topoID, "-undefined-", StringComparison.OrdinalIgnoreCase) ? "" : topoID;

                if (xsFilterOpen != null)
                {
                    if (!xsFilterOpen.Passes(xs))
                    {
                        // do not open cross section, just return.
                        return null;
                    }
                }

                // Common resistance data is read first, then the type-specific data. For raw,
                // circular and rectangular types the specific readers shift processing levels by
                // daD.Datum.
                GetXsCommonFromXfs(xsBase, currXSec);
                GetXsSpecificFromXfs(xsBase, ref currXSec);

                // NoCoords 0 means the record holds at most the left/right pair in daD. A
                // two-point line is built only when one of the four values is non-zero, and its M
                // values are the section's sMin and sMax; a circular diameter of 2 gives M values
                // -1 and 1.
                if (currXSec.daDp.NoCoords == 0)
                {
                    if (currXSec.daD.XCoorLeft != (float)0 || currXSec.daD.YCoorLeft != (float)0 || currXSec.daD.XCoorRight != (float)0 || currXSec.daD.YCoorRight != (float)0)
                    {
                        var cList = CoordinateList.Create(CoordinateType.XYM);
                        double sMin, sMax;
                        // GetSMinMax fails only for a raw section with no points. M then falls
                        // back to -1 and 1.
                        if (!GetSMinMax(xsBase, (XfsCrossSectionType) currXSec.daUs.SectionType, out sMin, out sMax))
                        {
                            sMin = -1;
                            sMax = 1;
                        }
                        cList.Add(Coordinate.CreateXYM(currXSec.daD.XCoorLeft, currXSec.daD.YCoorLeft, sMin));
                        cList.Add(Coordinate.CreateXYM(currXSec.daD.XCoorRight, currXSec.daD.YCoorRight, sMax));
                        xs.Coordinates = cList;
                    }
                }
                else if (currXSec.daDp.NoCoords > 0)
                {
                    // With NoCoords above zero, the list comes from three parallel native arrays:
                    // xc gives M, east gives X and north gives Y, in stored order.
                    var dXc = new double[currXSec.daDp.NoCoords];
                    var dEast = new double[currXSec.daDp.NoCoords];
                    var dNorth = new double[currXSec.daDp.NoCoords];
                    Marshal.Copy(currXSec.daDp.xc, dXc, 0, (int) currXSec.daDp.NoCoords);
                    Marshal.Copy(currXSec.daDp.east, dEast, 0, (int)currXSec.daDp.NoCoords);
                    Marshal.Copy(currXSec.daDp.north, dNorth, 0, (int)currXSec.daDp.NoCoords);
                    var cList = CoordinateList.Create(CoordinateType.XYM, (int)currXSec.daDp.NoCoords);

                    for (int i = 0; i < currXSec.daDp.NoCoords; i++)
                    {
                        cList.Add(Coordinate.CreateXYM(dEast[i], dNorth[i], dXc[i]));
                    }
                    xs.Coordinates = cList;
                }

                // A value of 1, written for a two-point line, and a value of 2, written for a full
                // list, both read as true.
                xs.ApplyCoordinates = currXSec.daUs.ApplyCoords != UFalse;
                xsBase.ProcessedDataStatus = (ProcessedDataStatus)currXSec.daUs.RawStatus;
                return xs;

            }
            catch (Exception) when (!idOk)
            {
                throw;
            }
            catch (Exception exc)
            {
                // Failures after the identity is known are wrapped as InvalidDataException, naming
                // reach, topo ID and chainage, with the original exception kept as the inner
                // exception.
                throw new InvalidDataException((string.Format("Cross section at reach: '{0}', topo-id: '{1}', chainage: {2}", riverName, topoID, chainage)), exc);
            }
        }

        /// <summary>
        /// Creates a native record from xs and returns its pointer. If any step fails, a record
        /// that was already created is freed before a Mike1DException is thrown, so no pointer
        /// escapes on failure.
        /// </summary>
        public static IntPtr CreateXfsStructFromCrossSection(CrossSectionLocated xs, ICrossSectionFilter xsFilter)
        {
            IntPtr xfsPtr = IntPtr.Zero;
            try
            {
                XSBase xsBase = xs.BaseCrossSection;
                // Called first, so the counts and processed arrays written below come from the
                // section as it stands after this call. This call and the Info replacement below
                // both change xs itself.
                xsBase.RestoreOriginalProcessedData();

                if (xs.Info == null)
                {
                    xs.Info = string.Empty;
                }
                // A null or empty topo ID is stored as "-undefined-", which the reader turns back
                // into an empty string.
                string xsTopoID = xs.TopoID;
                if (string.IsNullOrEmpty(xsTopoID))
                {
                    xsTopoID = "-undefined-";
                }
                int numRaw, numSel, numPrc;
                int numCoords = 0;

                // Returns the native type code and the raw, processed and user-level counts. The
                // out parameter order is nRaw, nPrc, nSel.
                XfsCrossSectionType xsType = GetXsData(xsBase, out numRaw, out numPrc, out numSel);
                // A two-coordinate line whose M values equal the section's sMin and sMax is stored
                // only in the left/right fields, so numCoords stays 0 and no coordinate arrays are
                // requested. Any other list gets NoCoords equal to its count.
                bool coordinateType1 = CheckCoordinateType1(xsType, xs);
                if (xs.Coordinates != null)
                {
                    if (coordinateType1)
                    {
                        numCoords = 0;
                    }
                    else
                    {
                        numCoords = xs.Coordinates.Count;
                    }
                }


                xfsPtr = xfsXsecCreateEx(xs.Location.ID, xs.Location.Chainage, xsTopoID, xs.Info);

                xfsXsecSetNoRaw(xfsPtr, (ushort) numRaw);
                xfsXsecSetNoSel(xfsPtr, (ushort)numSel);
                xfsXsecSetNoPrc(xfsPtr, (ushort)numPrc);
                // NoCoords is set only when positive; a record with none keeps whatever count it
                // was created with.
                if (numCoords > 0)
                {
                    xfsXsecSetNoCoords(xfsPtr, (ushort) numCoords);
                }

                // Read after the setters, so the copy holds the counts and buffer pointers that
                // the copies below write into. Changes to this managed copy reach native memory
                // only through StructureToPtr further down.
                XSec xfsStruct = (XSec)Marshal.PtrToStructure(xfsPtr, typeof (XSec));

                // SetXsCommonToXfs sets daD.Datum, which the processing-spec and processed-level
                // writers inside SetXsSpecificToXfs subtract. It must therefore run first.
                SetXsCommonToXfs(xs, ref xfsStruct);
                SetXsSpecificToXfs(xsType, xsBase, ref xfsStruct);
                SetCoordinates(xs, coordinateType1, ref xfsStruct);

                // fDeleteOld is false, so the native memory the struct's pointers refer to is not
                // released before the struct is written back.
                Marshal.StructureToPtr(xfsStruct, xfsPtr, false);

                return xfsPtr;
            }
            catch (Exception e)
            {
                if (xfsPtr != IntPtr.Zero)
                {
                    xfsXsecFree(ref xfsPtr);
                }
                throw new Mike1DException("Unable to convert CrossSectionLocated to XFSStruct: " + e, e);
            }
        }

        /// <summary>
        /// True when xs has exactly two coordinates whose M values equal the section's sMin and
        /// sMax within a relative tolerance of 1e-10. Example: sMin -5 and a first M of
        /// -5.0000000001 differ by 1e-10, under the limit (5+5)*1e-10 = 1e-9, so the check passes.
        /// A failing GetSMinMax, which happens with no raw points, gives false.
        /// </summary>
        private static bool CheckCoordinateType1(XfsCrossSectionType xsType, CrossSectionLocated cs)
        {
            if (cs.Coordinates == null || cs.Coordinates.Count != 2)
            {
                return false;
            }
            double sMin, sMax;
            if (GetSMinMax(cs.BaseCrossSection, xsType, out sMin, out sMax))
            {
                if (Math.Abs(sMin - cs.Coordinates[0].M) <= (Math.Abs(sMin) + Math.Abs(cs.Coordinates[0].M)) * 1E-10 &&
                    Math.Abs(sMax - cs.Coordinates[1].M) <= (Math.Abs(sMax) + Math.Abs(cs.Coordinates[1].M)) * 1E-10)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Maps an XSBase to its native type code and counts. Open and closed raw sections report
        /// their point count. Circular and rectangular sections use one raw point that carries
        /// their dimensions. Preprocessed shapes use one raw point and no processed or user levels.
        /// Any other type throws NotSupportedException.
        /// </summary>
        private static XfsCrossSectionType GetXsData(XSBase xsBase, out int nRaw, out int nPrc, out int nSel)
        {
            if (xsBase.CrossSectionType == CrossSectionType.Open && xsBase is XSBaseRaw)
            {
                XSBaseRaw xsBaseRaw = xsBase as XSBaseRaw;
                nRaw = xsBaseRaw.Points.Count;
                nPrc = xsBaseRaw.NumberOfProcessedLevels;
                nSel = NumLevelSpecsUserLevels(xsBaseRaw);
                return XfsCrossSectionType.Open;
            }


            if (xsBase.CrossSectionType == CrossSectionType.Closed && xsBase is XSBaseRaw)
            {
                XSBaseRaw xsBaseRaw = xsBase as XSBaseRaw;
                nRaw = xsBaseRaw.Points.Count;
                nPrc = xsBaseRaw.NumberOfProcessedLevels;
                nSel = NumLevelSpecsUserLevels(xsBaseRaw);
                return XfsCrossSectionType.ClosedIrregular;
            }


            if (xsBase is XSCircular)
            {
                nRaw = 1;
                nPrc = xsBase.NumberOfProcessedLevels;
                nSel = NumLevelSpecsUserLevels(xsBase);
                return XfsCrossSectionType.Circular;
            }


            if (xsBase is XSCircularPreprocessed)
            {
                XSCircularPreprocessed xsCircPreproc = xsBase as XSCircularPreprocessed;
                nRaw = 1;
                nPrc = 0;
                nSel = 0;
                // CoefficientsType selects one of the three preprocessed codes. Any other value
                // throws ArgumentOutOfRangeException.
                switch (xsCircPreproc.CoefficientsType)
                {
                    case StandardCrossSectionType.CircularMU:
                        return XfsCrossSectionType.CircularPreprocessed;
                    case StandardCrossSectionType.EggShaped:
                        return XfsCrossSectionType.EggShapedPreprocessed;
                    case StandardCrossSectionType.OShaped:
                        return XfsCrossSectionType.OShapedPreprocessed;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }


            if (xsBase is XSRectangular)
            {
                nRaw = 1;
                nPrc = xsBase.NumberOfProcessedLevels;
                nSel = NumLevelSpecsUserLevels(xsBase);
                return XfsCrossSectionType.Rectangular;
            }

            throw new NotSupportedException("Cross section of type: " + xsBase.GetType());

        }

        /// <summary>
        /// Maps the native section type code to a new, empty subclass instance. The preprocessed
        /// shapes get their diameter later, in GetCircularPreprocFromXfs. Codes outside the seven
        /// known values throw.
        /// </summary>
        private static XSBase CreateXsBaseFromXfsType(XSec currXSec)
        {
            switch ((XfsCrossSectionType) currXSec.daUs.SectionType)
            {
                case XfsCrossSectionType.Open:
                    return new XSOpen();
                case XfsCrossSectionType.ClosedIrregular:
                    return new XSPolygon();
                case XfsCrossSectionType.Circular:
                    return new XSCircular();
                case XfsCrossSectionType.Rectangular:
                    return new XSRectangular();
                case XfsCrossSectionType.CircularPreprocessed:
                    return new XSCircularPreprocessed(0, StandardCrossSectionType.CircularMU);
                case XfsCrossSectionType.OShapedPreprocessed:
                    return new XSCircularPreprocessed(0, StandardCrossSectionType.OShaped);
                case XfsCrossSectionType.EggShapedPreprocessed:
                    return new XSCircularPreprocessed(0, StandardCrossSectionType.EggShaped);

            }
            throw new InvalidOperationException("Unknown geometry type in xns11 file");
        }

        /// <summary>
        /// Open and ClosedIrregular share GetOpenPolygonFromXfs and differ only in IsOpen.
        /// GetRawFromXfs also sets IsOpen from the type code before using it to choose marker
        /// defaults, so the value is already right at that point.
        /// </summary>
        private static void GetXsSpecificFromXfs(XSBase xsBase, ref XSec currXSec)
        {
            XfsCrossSectionType xsType = (XfsCrossSectionType)currXSec.daUs.SectionType;
            switch (xsType)
            {
                case XfsCrossSectionType.Open:
                    {
                        XSBaseRaw xsOpenPolygon = (XSBaseRaw)xsBase;
                        GetOpenPolygonFromXfs(xsOpenPolygon, ref currXSec);
                        xsOpenPolygon.IsOpen = true;
                    }
                    return;
                case XfsCrossSectionType.ClosedIrregular:
                    {
                        XSBaseRaw xsClosedPolygon = (XSBaseRaw)xsBase;
                        GetOpenPolygonFromXfs(xsClosedPolygon, ref currXSec);
                        xsClosedPolygon.IsOpen = false;
                    }
                    return;
                case XfsCrossSectionType.Circular:
                    GetCircularFromXfs(xsBase as XSCircular, ref currXSec);
                    return;
                case XfsCrossSectionType.Rectangular:
                    GetRectangularFromXfs(xsBase as XSRectangular, ref currXSec);
                    return;
                case XfsCrossSectionType.CircularPreprocessed:
                case XfsCrossSectionType.OShapedPreprocessed:
                case XfsCrossSectionType.EggShapedPreprocessed:
                    GetCircularPreprocFromXfs(xsBase as XSCircularPreprocessed, ref currXSec);
                    return;
                default:
                    throw new InvalidOperationException("Unknown geometry type");
            }
        }


        /// <summary>
        /// xsType comes from GetXsData, so this switch covers every code that method returns.
        /// </summary>
        private static void SetXsSpecificToXfs(XfsCrossSectionType xsType, XSBase xsBase, ref XSec currXSec)
        {
            switch (xsType)
            {
                case XfsCrossSectionType.Open:
                    SetOpenPolygonToXfs(xsBase as XSBaseRaw, ref currXSec, true);
                    return;
                case XfsCrossSectionType.ClosedIrregular:
                    SetOpenPolygonToXfs(xsBase as XSBaseRaw, ref currXSec, false);
                    return;
                case XfsCrossSectionType.Circular:
                    SetCircularToXfs(xsBase as XSCircular, ref currXSec);
                    return;
                case XfsCrossSectionType.Rectangular:
                    SetRectangularToXfs(xsBase as XSRectangular, ref currXSec);
                    return;
                case XfsCrossSectionType.CircularPreprocessed:
                    SetCircularPreprocToXfs(XfsCrossSectionType.CircularPreprocessed,
                        xsBase as XSCircularPreprocessed, ref currXSec);
                    return;
                case XfsCrossSectionType.OShapedPreprocessed:
                    SetCircularPreprocToXfs(XfsCrossSectionType.OShapedPreprocessed,
                        xsBase as XSCircularPreprocessed, ref currXSec);
                    return;
                case XfsCrossSectionType.EggShapedPreprocessed:
                    SetCircularPreprocToXfs(XfsCrossSectionType.EggShapedPreprocessed,
                        xsBase as XSCircularPreprocessed, ref currXSec);
                    return;
                default:
                    throw new ArgumentOutOfRangeException("xsType");
            }
        }

        /// <summary>
        /// Computes the transverse range of the section and reports whether it could. Open: first
        /// and last point X, without scanning. Closed: minimum and maximum X over all points.
        /// Circular and preprocessed: plus and minus Diameter/2. Rectangular: plus and minus
        /// width/2, so width 4 gives -2 and 2. When false is returned, both outputs stay at -1e35.
        /// </summary>
        private static bool GetSMinMax(XSBase xsBase, XfsCrossSectionType xsType, out double sMin, out double sMax)
        {
            sMin = -1e35;
            sMax = -1e35;
            switch (xsType)
            {
                case XfsCrossSectionType.Open:
                    {
                        XSBaseRaw xsOpenPolygon = (XSBaseRaw)xsBase;
                        int num = xsOpenPolygon.Points.Count;
                        if (num > 0)
                        {
                            sMin = xsOpenPolygon.Points[0].X;
                            sMax = xsOpenPolygon.Points[num - 1].X;
                            return true;
                        }
                        return false;
                    }

                case XfsCrossSectionType.ClosedIrregular:
                    {
                        XSBaseRaw xsClosedPolygon = (XSBaseRaw)xsBase;
                        int num = xsClosedPolygon.Points.Count;
                        if (num > 0)
                        {
                            sMin = double.MaxValue;
                            sMax = double.MinValue;
                            for (int i = 0; i < num; i++)
                            {
                                double d = xsClosedPolygon.Points[i].X;
                                if (d < sMin)
                                {
                                    sMin = d;
                                }
                                if (d > sMax)
                                {
                                    sMax = d;
                                }
                            }
                            return true;
                        }
                        return false;
                    }

                case XfsCrossSectionType.Circular:
                    {
                        XSCircular xsCircular = (XSCircular)xsBase;
                        sMin = -xsCircular.Diameter / 2;
                        sMax = xsCircular.Diameter / 2;
                        return true;
                    }

                case XfsCrossSectionType.Rectangular:
                    {
                        XSRectangular xsRectangular = (XSRectangular)xsBase;
                        sMin = -xsRectangular.RectangleWidth / 2;
                        sMax = xsRectangular.RectangleWidth / 2;
                        return true;
                    }

                case XfsCrossSectionType.CircularPreprocessed:
                case XfsCrossSectionType.OShapedPreprocessed:
                case XfsCrossSectionType.EggShapedPreprocessed:
                    {
                        XSCircularPreprocessed xsCircular = (XSCircularPreprocessed)xsBase;
                        sMin = -xsCircular.Diameter / 2;
                        sMax = xsCircular.Diameter / 2;
                        return true;
                    }

                default:
                    throw new InvalidOperationException("Unknown geometry type");
            }
        }


        /// <summary>
        /// Specs, then raw points, then processed tables. Both the spec and processed readers shift
        /// by daD.Datum.
        /// </summary>
        private static void GetOpenPolygonFromXfs(XSBaseRaw xsBaseRaw, ref XSec currXSec)
        {
            GetProcessingSpecsFromXfs(xsBaseRaw, ref currXSec);
            GetRawFromXfs(xsBaseRaw, ref currXSec);
            GetProcessedFromXfs(xsBaseRaw, ref currXSec);
        }

        
        /// <summary>
        /// Sets SectionType from open. SetRawToXfs below writes SectionType again from
        /// xsRaw.CrossSectionType, so that later value is what the record holds.
        /// </summary>
        private static void SetOpenPolygonToXfs(XSBaseRaw xsBaseRaw, ref XSec currXSec, bool open)
        {
            if (open)
            {
                currXSec.daUs.SectionType = (ushort) XfsCrossSectionType.Open;
            }
            else
            {
                currXSec.daUs.SectionType = (ushort) XfsCrossSectionType.ClosedIrregular;
            }

            SetProcessingSpecsToXfs(NumLevelSpecsUserLevels(xsBaseRaw), xsBaseRaw, ref currXSec);
            SetRawToXfs(xsBaseRaw.Points.Count, xsBaseRaw, ref currXSec);
            SetProcessedToXfs(xsBaseRaw.NumberOfProcessedLevels, xsBaseRaw, ref currXSec);
        }


        /// <summary>
        /// The diameter is the first raw x value. When NoRaw is 0, the diameter is left as
        /// constructed.
        /// </summary>
        private static void GetCircularFromXfs(XSCircular xsCircular, ref XSec currXSec)
        {
            GetProcessingSpecsFromXfs(xsCircular, ref currXSec);

            int nRaw = (int)currXSec.daDp.NoRaw;
            if (nRaw > 0)
            {
                var x = new double[nRaw];
                Marshal.Copy(currXSec.daDp.x, x, 0, nRaw);
                xsCircular.Diameter = x[0];
            }

            GetProcessedFromXfs(xsCircular, ref currXSec);
        }

        
        /// <summary>
        /// Writes the diameter into both x and z of the single raw point; the reader uses only x.
        /// </summary>
        private static void SetCircularToXfs(XSCircular xsCircular, ref XSec currXSec)
        {
            currXSec.daUs.SectionType = (ushort)XfsCrossSectionType.Circular;
            SetProcessingSpecsToXfs(NumLevelSpecsUserLevels(xsCircular), xsCircular, ref currXSec);

            // Zero-fills the first raw slot of all six raw arrays before the dimension is written.
            // The per-point arrays that are not set hold zeros, not earlier buffer content.
            InitializeRawToXfs(1, ref currXSec);

            double[] dCircMarkers = {xsCircular.Diameter};
            Marshal.Copy(dCircMarkers, 0, currXSec.daDp.x, 1);
            Marshal.Copy(dCircMarkers, 0, currXSec.daDp.z, 1);

            SetProcessedToXfs(xsCircular.NumberOfProcessedLevels, xsCircular, ref currXSec);
        }



        /// <summary>
        /// Width comes from x and height from z of the first raw point, the same slots
        /// SetRectangularToXfs writes.
        /// </summary>
        private static void GetRectangularFromXfs(XSRectangular xsRectangular, ref XSec currXSec)
        {
            GetProcessingSpecsFromXfs(xsRectangular, ref currXSec);

            int nRaw = (int)currXSec.daDp.NoRaw;
            if (nRaw > 0)
            {
                var x = new double[nRaw];
                Marshal.Copy(currXSec.daDp.x, x, 0, nRaw);
                var z = new double[nRaw];
                Marshal.Copy(currXSec.daDp.z, z, 0, nRaw);

                xsRectangular.RectangleWidth = x[0];
                xsRectangular.RectangleHeight = z[0];
            }

            GetProcessedFromXfs(xsRectangular, ref currXSec);
        }


        private static void SetRectangularToXfs(XSRectangular xsRectangular, ref XSec currXSec)
        {
            currXSec.daUs.SectionType = (ushort)XfsCrossSectionType.Rectangular;
            SetProcessingSpecsToXfs(NumLevelSpecsUserLevels(xsRectangular), xsRectangular, ref currXSec);

            InitializeRawToXfs(1, ref currXSec);

            Marshal.Copy(new[] { xsRectangular.RectangleWidth }, 0, currXSec.daDp.x, 1);
            Marshal.Copy(new[] { xsRectangular.RectangleHeight }, 0, currXSec.daDp.z, 1);

            SetProcessedToXfs(xsRectangular.NumberOfProcessedLevels, xsRectangular, ref currXSec);
        }


        /// <summary>
        /// Preprocessed shapes read neither processing specs nor processed tables here, only the
        /// diameter from the first raw x value.
        /// </summary>
        private static void GetCircularPreprocFromXfs(XSCircularPreprocessed xsCircular, ref XSec currXSec)
        {

            int nRaw = (int)currXSec.daDp.NoRaw;
            if (nRaw > 0)
            {
                var x = new double[nRaw];
                Marshal.Copy(currXSec.daDp.x, x, 0, nRaw);
                xsCircular.Diameter = x[0];
            }
        }


        /// <summary>
        /// xsType is passed in because the three preprocessed shapes share this writer and differ
        /// only in the stored code.
        /// </summary>
        private static void SetCircularPreprocToXfs(XfsCrossSectionType xsType, XSCircularPreprocessed xsCircular,
            ref XSec currXSec)
        {
            currXSec.daUs.SectionType = (ushort)xsType;

            InitializeRawToXfs(1, ref currXSec);

            double[] dCircMarkers = { xsCircular.Diameter };
            Marshal.Copy(dCircMarkers, 0, currXSec.daDp.x, 1);
            Marshal.Copy(dCircMarkers, 0, currXSec.daDp.z, 1);
        }

        #region Get common from XFS

        /// <summary>
        /// Reads resistance. ResistanceOptions above 0 together with Relative gives Two_parameter;
        /// the writer stores Two_parameter as Resistance 0 with ResistanceOptions 2. For
        /// ExponentVarying, LeftHighFlow carries the top value and LowFlow the exponent, and
        /// RightHighFlow is not read.
        /// </summary>
        private static void GetXsCommonFromXfs(XSBase xsBase, XSec currXSec)
        {
            ResistanceFormulation formulation = (ResistanceFormulation) currXSec.daUs.Resistance;
            if (currXSec.daUs.ResistanceOptions > 0 && formulation == ResistanceFormulation.Relative)
            {
                formulation = ResistanceFormulation.Two_parameter;
            }

            xsBase.FlowResistance.Formulation = formulation;
            xsBase.ModifiedFormulation = formulation.ToProcessedFormulation();
            xsBase.FlowResistance.ResistanceDistribution = (ResistanceDistribution) currXSec.daUs.TransDistri;
            xsBase.FlowResistance.ResistanceValue = currXSec.daD.Uniform;
            xsBase.FlowResistance.ResistanceVegetationValue = currXSec.daD.Vegetation;

            if (xsBase.FlowResistance.ResistanceDistribution == ResistanceDistribution.ExponentVarying)
            {
                xsBase.FlowResistance.ResistanceTopValue = currXSec.daD.LeftHighFlow;
                xsBase.FlowResistance.ExpDepExponent = currXSec.daD.LowFlow;
            }
            else
            {
                xsBase.FlowResistance.ResistanceLeftHighFlow = currXSec.daD.LeftHighFlow;
                xsBase.FlowResistance.ResistanceRightHighFlow = currXSec.daD.RightHighFlow;
                xsBase.FlowResistance.ResistanceLowFlow = currXSec.daD.LowFlow;
            }

            // Both flags are true only when the stored value equals UTrue.
            xsBase.ProcessedDataProtected = currXSec.daUs.PrcStatus == UTrue;
            xsBase.Interpolated = currXSec.daUs.Interpolated == UTrue;
        }


        /// <summary>
        /// Two-point coordinates go into the left/right fields, with ApplyCoords 1 when applied. A
        /// full list goes into the xc, east and north arrays, sized by the NoCoords set earlier,
        /// and its first and last points are also copied to the left/right fields, with ApplyCoords
        /// 2. With no coordinates, ApplyCoords is 1 or 0.
        /// </summary>
        private static void SetCoordinates(CrossSectionLocated xs, bool coordinateType1, ref XSec currXSec)
        {
            ICoordinateSequence cs = xs.Coordinates;
            if (cs != null && cs.Count > 0)
            {
                if (coordinateType1)
                {
                    currXSec.daUs.ApplyCoords = xs.ApplyCoordinates ? (ushort)1 : (ushort)0; // if apply then 1 else 0  
                    currXSec.daD.XCoorLeft = xs.Coordinates[0].X;
                    currXSec.daD.YCoorLeft = xs.Coordinates[0].Y;
                    currXSec.daD.XCoorRight = xs.Coordinates[1].X;
                    currXSec.daD.YCoorRight = xs.Coordinates[1].Y;
                }
                else
                {
                    int numCoords = cs.Count;
                    if (cs.Count > 0)
                    {
                        double[] dChainage = new double[numCoords];
                        double[] dEast = new double[numCoords];
                        double[] dNorth = new double[numCoords];
                        for (int i = 0; i < cs.Count; i++)
                        {
                            dChainage[i] = (cs[i]).M;
                            dEast[i] = (cs[i]).X;
                            dNorth[i] = (cs[i]).Y;
                        }

                        // M goes to xc, X to east and Y to north, the same mapping the reader
                        // uses.
                        Marshal.Copy(dChainage, 0, currXSec.daDp.xc, numCoords);
                        Marshal.Copy(dEast, 0, currXSec.daDp.east, numCoords);
                        Marshal.Copy(dNorth, 0, currXSec.daDp.north, numCoords);
                        currXSec.daD.XCoorLeft = xs.Coordinates[0].X;
                        currXSec.daD.YCoorLeft = xs.Coordinates[0].Y;
                        var last = xs.Coordinates.Last();
                        currXSec.daD.XCoorRight = last.X;
                        currXSec.daD.YCoorRight = last.Y;
                        currXSec.daUs.ApplyCoords = xs.ApplyCoordinates ? (ushort)2 : (ushort)0; // if apply then 2 else 0  
                    }
                    else
                    {
                        currXSec.daUs.ApplyCoords = xs.ApplyCoordinates ? (ushort)1 : (ushort)0; // if apply then 1 else 0  
                    }
                }
            }
            else
            {
                currXSec.daUs.ApplyCoords = xs.ApplyCoordinates ? (ushort)1 : (ushort)0; // if apply then 1 else 0  
            }
        }

        #endregion

        #region Set common to XFS

        /// <summary>
        /// The datum is written first because the processing-spec and processed writers subtract it
        /// afterwards. CoorType is zeroed here and is overwritten by SetProcessingSpecsToXfs when
        /// specs exist.
        /// </summary>
        private static void SetXsCommonToXfs(CrossSectionLocated xs, ref XSec currXSec)
        {
            XSBase xsBase = xs.BaseCrossSection;
            currXSec.daD.Datum = xs.Location.Z;

            currXSec.daUs.TransDistri = (ushort) xsBase.FlowResistance.ResistanceDistribution;

            // Two_parameter is stored as Resistance 0 plus ResistanceOptions 2. Other formulations
            // store their enum value and leave ResistanceOptions as the record already had it.
            if (xsBase.FlowResistance.Formulation == ResistanceFormulation.Two_parameter)
            {
                currXSec.daUs.Resistance = 0;
                currXSec.daUs.ResistanceOptions = 2;
            }
            else
            {
                currXSec.daUs.Resistance = (ushort) xsBase.FlowResistance.Formulation;
            }

            currXSec.daD.Uniform = xsBase.FlowResistance.ResistanceValue;
            currXSec.daD.Vegetation = xsBase.FlowResistance.ResistanceVegetationValue;


            // Mirrors the reader: under ExponentVarying, LeftHighFlow holds the top value and
            // LowFlow the exponent.
            if (xsBase.FlowResistance.ResistanceDistribution == ResistanceDistribution.ExponentVarying)
            {
                currXSec.daD.LeftHighFlow = xsBase.FlowResistance.ResistanceTopValue;
                currXSec.daD.LowFlow = xsBase.FlowResistance.ExpDepExponent;
            }
            else
            {
                currXSec.daD.LeftHighFlow = xsBase.FlowResistance.ResistanceLeftHighFlow;
                currXSec.daD.RightHighFlow = xsBase.FlowResistance.ResistanceRightHighFlow;
                currXSec.daD.LowFlow = xsBase.FlowResistance.ResistanceLowFlow;
            }
            currXSec.daUs.CoorType = 0;

            currXSec.daUs.PrcStatus = xsBase.ProcessedDataProtected ? UTrue : UFalse; // if protected then 1 else 0

            // RawStatus carries ProcessedDataStatus, which the reader restores at the end of
            // CreateCrossSectionFromXfsStruct.
            currXSec.daUs.RawStatus = (ushort)xsBase.ProcessedDataStatus;

            currXSec.daUs.Interpolated = xsBase.Interpolated ? UTrue : UFalse;
        }

        #endregion

        #region Processing specs

        /// <summary>
        /// CoorType packs two values: the remainder modulo 256 is the top-extension type, and bit
        /// 256 means processed levels start at zero. For example 258 gives extension 2 and start at
        /// zero, while 3 gives extension 3 and false. Min and max levels are read only when their
        /// selection flag equals UTrue; otherwise they are Util.UndefinedDouble.
        /// </summary>
        private static void GetProcessingSpecsFromXfs(XSBase xsBase, ref XSec currXSec)
        {
            xsBase.ProcessingLevelsSpecs.Option = (ProcessingOption)currXSec.daUs.LevelSelType;
            xsBase.ProcessingLevelsSpecs.NoOfLevels = currXSec.daUs.NoPrcPreDef;
            xsBase.ProcessingLevelsSpecs.MinLevel = currXSec.daUs.MinPrcLevSelected == UTrue ? currXSec.daD.MinPrcLev : Util.UndefinedDouble;
            xsBase.ProcessingLevelsSpecs.MaxLevel = currXSec.daUs.MaxPrcLevSelected == UTrue ? currXSec.daD.MaxPrcLev : Util.UndefinedDouble;
            ushort coorType = currXSec.daUs.CoorType;
            xsBase.ProcessingLevelsSpecs.TopExtension = (TopExtensionType)(coorType%256);
            xsBase.ProcessingLevelsSpecs.ProcessedLevelsStartAtZero = (coorType & 256) != 0;

            int nSel = (int)currXSec.daDp.NoSel;
            if (nSel > 0)
            {
                double[] dSel = new double[nSel];
                Marshal.Copy(currXSec.daDp.SelLevel, dSel, 0, nSel);
                // Sorted ascending, so the stored order of the selected levels does not matter.
                Array.Sort(dSel);
                xsBase.ProcessingLevelsSpecs.UserDefLevels = dSel;
            }
            else
            {
                xsBase.ProcessingLevelsSpecs.UserDefLevels = new double[0];
            }
            // The datum adjustment runs once, after all spec values have been assigned.
            xsBase.AdjustProcessedLevelSpecs(currXSec.daD.Datum);
        }


        /// <summary>
        /// nSel is the number of user levels copied. Callers pass NumLevelSpecsUserLevels, the same
        /// helper that set NoSel, so the copy matches the buffer count. Min and max levels are
        /// stored with the datum added: MinLevel 2 with datum 10 is stored as 12.
        /// </summary>
        private static void SetProcessingSpecsToXfs(int nSel, XSBase xsBase, ref XSec currXSec)
        {
            if (xsBase.ProcessingLevelsSpecs != null)
            {
                currXSec.daUs.LevelSelType = (ushort)xsBase.ProcessingLevelsSpecs.Option;
                if (Util.IsDefined(xsBase.ProcessingLevelsSpecs.MinLevel))
                {
                    currXSec.daUs.MinPrcLevSelected = UTrue;
                    currXSec.daD.MinPrcLev = xsBase.ProcessingLevelsSpecs.MinLevel + currXSec.daD.Datum;
                }
                else
                {
                    currXSec.daUs.MinPrcLevSelected = UFalse;
                }

                if (Util.IsDefined(xsBase.ProcessingLevelsSpecs.MaxLevel))
                {
                    currXSec.daUs.MaxPrcLevSelected = UTrue;
                    currXSec.daD.MaxPrcLev = xsBase.ProcessingLevelsSpecs.MaxLevel + currXSec.daD.Datum;
                }
                else
                {
                    currXSec.daUs.MaxPrcLevSelected = UFalse;
                }
                currXSec.daUs.NoPrcPreDef = (ushort)xsBase.ProcessingLevelsSpecs.NoOfLevels;
                // Inverse of the reader: the extension value, plus 256 when levels start at zero.
                // Extension 2 with start at zero gives 258.
                ushort coorType = (ushort) xsBase.ProcessingLevelsSpecs.TopExtension;
                if (xsBase.ProcessingLevelsSpecs.ProcessedLevelsStartAtZero)
                {
                    coorType += 256;
                }
                currXSec.daUs.CoorType = coorType;
                
            }
            else
            {
                // Without specs, all selection fields are zero. CoorType keeps the 0 set by
                // SetXsCommonToXfs.
                currXSec.daUs.LevelSelType = 0;
                currXSec.daUs.MinPrcLevSelected = UFalse;
                currXSec.daUs.MaxPrcLevSelected = UFalse;
                currXSec.daUs.NoPrcPreDef = 0;
            }

            // nSel is positive only when specs and user levels are non-null, which guards the
            // dereference below.
            if (nSel > 0)
            {
                double[] userLevels = xsBase.ProcessingLevelsSpecs.UserDefLevels;
                // With a non-zero datum, levels are shifted by the negated datum on a clone, so
                // the managed array keeps its values. With datum 0, the array is copied as it is.
                if (currXSec.daD.Datum != (float) 0)
                {
                    userLevels = (double[])(userLevels.Clone());
                    XSBase.AdjustProcessedLevels(userLevels, -currXSec.daD.Datum);
                }
                Marshal.Copy(userLevels, 0, currXSec.daDp.SelLevel, nSel);
            }
        }

        #endregion

        #region Raw

        /// <summary>
        /// Reads raw-section settings and points. CorrectAngle is stored in degrees and converted
        /// to radians, so 90 becomes about 1.5708. All six per-point arrays are read with the NoRaw
        /// count.
        /// </summary>
        private static void GetRawFromXfs(XSBaseRaw xsBaseRaw, ref XSec currXSec)
        {
            if (xsBaseRaw != null)
            {
                xsBaseRaw.MorphologicalDivisionType = (MorphologicalDivisionType) currXSec.daUs.DivideXsec;
                xsBaseRaw.MorphologicalDivision = currXSec.daD.LevelOfDiv;
                xsBaseRaw.FlowDir = currXSec.daD.Direction;
                xsBaseRaw.RadiusType = (RadiusType)currXSec.daUs.RadiusType;

                xsBaseRaw.IsOpen = (currXSec.daUs.SectionType == (ushort) XfsCrossSectionType.Open);
                
                xsBaseRaw.ApplyAngle = currXSec.daUs.ApplyCorrect == UTrue;
                xsBaseRaw.Angle = currXSec.daD.CorrectAngle*System.Math.PI/ 180.0;
            }

            int nRaw = (int)currXSec.daDp.NoRaw;
            if (nRaw > 0)
            {
                var dRaw = new double[nRaw];
                Marshal.Copy(currXSec.daDp.x, dRaw, 0, nRaw);
                var dLevel = new double[nRaw];
                Marshal.Copy(currXSec.daDp.z, dLevel, 0, nRaw);
                var dRelRes = new double[nRaw];
                Marshal.Copy(currXSec.daDp.RelRes, dRelRes, 0, nRaw);
                var dVegHeight = new double[nRaw];
                Marshal.Copy(currXSec.daDp.VegDepth, dVegHeight, 0, nRaw);
                var iSegment = new short[nRaw];
                Marshal.Copy(currXSec.daDp.SegmentType, iSegment, 0, nRaw);
                var iUserMarker = new short[nRaw];
                Marshal.Copy(currXSec.daDp.UserMarker, iUserMarker, 0, nRaw);

                if (xsBaseRaw != null)
                {
                    for (int i = 0; i < nRaw; i++)
                    {
                        var p = new CrossSectionPoint(dRaw[i], dLevel[i])
                        {
                            DistributedResistance = dRelRes[i],
                            VegetationHeight = dVegHeight[i],
                            Zone = (CrossSectionZone) iSegment[i]
                        };
                        // A per-point user marker is kept only when it is above
                        // RightCoordinateMarker. Predefined markers come from the Marker1 to
                        // Marker7 fields instead.
                        var userMarker = iUserMarker[i];
                        if (userMarker > (int)PreDefinedMarker.RightCoordinateMarker)
                        {
                            p.UserMarker = userMarker;
                        }
                        xsBaseRaw.Points.Add(p);
                    }

                    // Called after all points are added and before markers are looked up by index.
                    xsBaseRaw.Points.Prepare();

                    // Marker fields are 1-based point indices, and 0 means not set; Marker1 = 3
                    // makes Points[2] the left levee bank. Marker1 to Marker7 map to left levee
                    // bank, lowest point, right levee bank, left and right low-flow bank, and left
                    // and right coordinate marker.
                    int i1 = currXSec.daUs.Marker1;
                    if (i1 > 0)
                    {
                        xsBaseRaw.LeftLeveeBank = xsBaseRaw.Points[i1 - 1];		
                    }
                    i1 = currXSec.daUs.Marker2;
                    if (i1 > 0)
                    {
                        xsBaseRaw.LowestPoint = xsBaseRaw.Points[i1 - 1];		
                    }
                    i1 = currXSec.daUs.Marker3;
                    if (i1 > 0)
                    {
                        xsBaseRaw.RightLeveeBank = xsBaseRaw.Points[i1 - 1];		
                    }
                    i1 = currXSec.daUs.Marker4;
                    if (i1 > 0)
                    {
                        xsBaseRaw.LeftLowFlowBank = xsBaseRaw.Points[i1 - 1];		
                    }
                    i1 = currXSec.daUs.Marker5;
                    if (i1 > 0)
                    {
                        xsBaseRaw.RightLowFlowBank = xsBaseRaw.Points[i1 - 1];		
                    }
                    i1 = currXSec.daUs.Marker6;
                    if (i1 > 0)
                    {
                        xsBaseRaw.LeftCoordinateMarker = xsBaseRaw.Points[i1 - 1];		
                    }
                    i1 = currXSec.daUs.Marker7;
                    if (i1 > 0)
                    {
                        xsBaseRaw.RightCoordinateMarker = xsBaseRaw.Points[i1 - 1];
                    }

                    // Only open sections get defaults here. The flags say which of left levee
                    // bank, lowest point and right levee bank are missing.
                    if(xsBaseRaw.IsOpen)
                    {
                        xsBaseRaw.UpdateMarkersToDefaults(xsBaseRaw.LeftLeveeBank == null, xsBaseRaw.LowestPoint == null, xsBaseRaw.RightLeveeBank == null);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of GetRawFromXfs. The angle is converted from radians back to degrees. Markers
        /// are written as 1-based indices through MarkerIndex.
        /// </summary>
        private static void SetRawToXfs(int nRaw, XSBaseRaw xsRaw, ref XSec currXSec)
        {
            currXSec.daUs.RadiusType = (ushort) xsRaw.RadiusType;
            currXSec.daUs.SectionType = (ushort) xsRaw.CrossSectionType;
            currXSec.daD.Direction = xsRaw.FlowDir;
            currXSec.daUs.DivideXsec = (ushort) xsRaw.MorphologicalDivisionType;
            currXSec.daD.LevelOfDiv = xsRaw.MorphologicalDivision;
            currXSec.daUs.ApplyCorrect = xsRaw.ApplyAngle? UTrue : UFalse;
            currXSec.daD.CorrectAngle = xsRaw.Angle * 180.0 / System.Math.PI;
           
            if (nRaw > 0)
            {
                var dRaw = new double[nRaw];
                var dLevel = new double[nRaw];
                var dRelRes = new double[nRaw];
                var dVegHeight = new double[nRaw];
                var iSegment = new short[nRaw];
                var iUserMarker = new short[nRaw];

                for (int i = 0; i < nRaw; i++)
                {
                    dRaw[i] = xsRaw.Points[i].X;
                    dLevel[i] = xsRaw.Points[i].Z;
                    dRelRes[i] = xsRaw.Points[i].DistributedResistance;
                    dVegHeight[i] = xsRaw.Points[i].VegetationHeight;
                    iSegment[i] = (short)xsRaw.Points[i].Zone;
                    iUserMarker[i] = 0;
                }

                // User markers are placed by each point's Index, so Index must match the point's
                // position in Points for the marker to land in the right slot.
                foreach (var ixsPoint in xsRaw.Points)
                {
                    if (ixsPoint.UserMarker > (int)PreDefinedMarker.RightCoordinateMarker)
                    {
                        iUserMarker[ixsPoint.Index] = (short) ixsPoint.UserMarker;
                    }
                }

                Marshal.Copy(dRaw, 0, currXSec.daDp.x, nRaw);
                Marshal.Copy(dLevel, 0, currXSec.daDp.z, nRaw);
                Marshal.Copy(dRelRes, 0, currXSec.daDp.RelRes, nRaw);
                Marshal.Copy(dVegHeight, 0, currXSec.daDp.VegDepth, nRaw);
                Marshal.Copy(iSegment, 0, currXSec.daDp.SegmentType, nRaw);
                Marshal.Copy(iUserMarker, 0, currXSec.daDp.UserMarker, nRaw);

                // Missing levee-bank and lowest-point markers are filled with defaults before the
                // marker indices are written. This changes xsRaw itself, covers closed sections
                // too, and happens only when there are points.
                if (xsRaw.LeftLeveeBank == null)
                {
                    xsRaw.UpdateMarkersToDefaults(true, false, false);
                }
                if (xsRaw.LowestPoint == null)
                {
                    xsRaw.UpdateMarkersToDefaults(false, true, false);
                }
                if (xsRaw.RightLeveeBank == null)
                {
                    xsRaw.UpdateMarkersToDefaults(false, false, true);
                }


            }
            // MarkerIndex gives 0 for an unset marker and the point's Index plus 1 otherwise,
            // matching the reader's 1-based lookup.
            currXSec.daUs.Marker1 = MarkerIndex(xsRaw.LeftLeveeBank);
            currXSec.daUs.Marker2 = MarkerIndex(xsRaw.LowestPoint);
            currXSec.daUs.Marker3 = MarkerIndex(xsRaw.RightLeveeBank);
            currXSec.daUs.Marker4 = MarkerIndex(xsRaw.LeftLowFlowBank);
            currXSec.daUs.Marker5 = MarkerIndex(xsRaw.RightLowFlowBank);
            currXSec.daUs.Marker6 = MarkerIndex(xsRaw.LeftCoordinateMarker);
            currXSec.daUs.Marker7 = MarkerIndex(xsRaw.RightCoordinateMarker);
        }

        /// <summary>
        /// Writes zeros into the first nRaw slots of each of the six raw arrays. Nothing is written
        /// when nRaw is not positive.
        /// </summary>
        private static void InitializeRawToXfs(int nRaw, ref XSec currXSec)
        {
            if (nRaw > 0)
            {
                var dRaw = new double[nRaw];
                var dLevel = new double[nRaw];
                var dRelRes = new double[nRaw];
                var dVegHeight = new double[nRaw];
                var iSegment = new short[nRaw];
                var iUserMarker = new short[nRaw];

                Marshal.Copy(dRaw, 0, currXSec.daDp.x, nRaw);
                Marshal.Copy(dLevel, 0, currXSec.daDp.z, nRaw);
                Marshal.Copy(dRelRes, 0, currXSec.daDp.RelRes, nRaw);
                Marshal.Copy(dVegHeight, 0, currXSec.daDp.VegDepth, nRaw);
                Marshal.Copy(iSegment, 0, currXSec.daDp.SegmentType, nRaw);
                Marshal.Copy(iUserMarker, 0, currXSec.daDp.UserMarker, nRaw);
            }
        }
        #endregion


        /// <summary>
        /// Reads only the processed tables from a native record into xsBase. Throws when
        /// numberOfLevels differs from the record's NoPrc, before anything is copied.
        /// </summary>
        public static void ExtractProcessedFromXfsPtr(IntPtr pXfsStructPtr, int numberOfLevels, XSBase xsBase)
        {
            XSec currXSec = (XSec) Marshal.PtrToStructure(pXfsStructPtr, typeof (XSec));
            if (numberOfLevels != currXSec.daDp.NoPrc)
            {
                throw new Exception("Error: Mismatch in size of processed data");
            }
            GetProcessedFromXfs(xsBase, ref currXSec);
        }

        #region Processed

        /// <summary>
        /// Copies six arrays of length NoPrc. SetAllProcessedValues takes them in a different order
        /// from the copies: levels, width, area, radius, resistance, then additional flood area.
        /// Levels are then shifted by the datum. With NoPrc 0, xsBase is left untouched.
        /// </summary>
        private static void GetProcessedFromXfs(XSBase xsBase, ref XSec currXSec)
        {
            

            int nPrc = (int)currXSec.daDp.NoPrc;
            if (nPrc > 0)
            {
                var dLevels = new double[nPrc];
                Marshal.Copy(currXSec.daDp.Level, dLevels, 0, nPrc);
                var dArea = new double[nPrc];
                Marshal.Copy(currXSec.daDp.Area, dArea, 0, nPrc);
                var dRadius = new double[nPrc];
                Marshal.Copy(currXSec.daDp.Radius, dRadius, 0, nPrc);
                var dWidth = new double[nPrc];
                Marshal.Copy(currXSec.daDp.Width, dWidth, 0, nPrc);
                var dArea0 = new double[nPrc];
                Marshal.Copy(currXSec.daDp.AddFloodA, dArea0, 0, nPrc);
                var dResist = new double[nPrc];
                Marshal.Copy(currXSec.daDp.Resist, dResist, 0, nPrc);

                xsBase.SetAllProcessedValues(dLevels, dWidth, dArea, dRadius, dResist, dArea0);
                xsBase.AdjustProcessedLevels(currXSec.daD.Datum);
            }

        }

        /// <summary>
        /// Levels are copied into a new array and shifted by the negated datum, so the managed
        /// levels stay unchanged. If ProcessedLevels is null, zeros are written. Null resistance or
        /// additional-area arrays are skipped, and those native buffers keep their content. Callers
        /// pass NumberOfProcessedLevels as nPrc, so the array length and copy count agree.
        /// </summary>
        private static void SetProcessedToXfs(int nPrc, XSBase xsBase, ref XSec currXSec)
        {
            if (nPrc > 0)
            {
                var dLevels = new double[xsBase.NumberOfProcessedLevels];
                if (xsBase.ProcessedLevels != null)
                {
                    xsBase.ProcessedLevels.CopyTo(dLevels, 0);
                    XSBase.AdjustProcessedLevels(dLevels, -currXSec.daD.Datum); 
                }
                Marshal.Copy(dLevels, 0, currXSec.daDp.Level, nPrc);
                Marshal.Copy(xsBase.ProcessedFlowAreas, 0, currXSec.daDp.Area, nPrc);
                Marshal.Copy(xsBase.ProcessedRadii, 0, currXSec.daDp.Radius, nPrc);
                Marshal.Copy(xsBase.ProcessedStorageWidths, 0, currXSec.daDp.Width, nPrc);

                if (xsBase.ProcessedResistanceFactors != null)
                {
                    Marshal.Copy(xsBase.ProcessedResistanceFactors, 0, currXSec.daDp.Resist, nPrc);
                }
                if (xsBase.ProcessedAdditionalSurfaceAreas != null)
                {
                    Marshal.Copy(xsBase.ProcessedAdditionalSurfaceAreas, 0, currXSec.daDp.AddFloodA, nPrc);
                }
            }
        }
        #endregion

        #endregion

        #region Helpers

        /// <summary>
        /// Number of user-defined levels; 0 when the specs or their array are null or empty. The
        /// same value is used for NoSel and for the copy count.
        /// </summary>
        private static int NumLevelSpecsUserLevels(XSBase xsBase)
        {
            if (xsBase.ProcessingLevelsSpecs != null && xsBase.ProcessingLevelsSpecs.UserDefLevels != null && xsBase.ProcessingLevelsSpecs.UserDefLevels.Length > 0)
            {
                return xsBase.ProcessingLevelsSpecs.UserDefLevels.Length;
            }
            
            return 0;
        }

        /// <summary>
        /// Returns 0 for no marker and the point's Index plus 1 otherwise, so Index 0 is stored as
        /// 1.
        /// </summary>
        private static ushort MarkerIndex(ICrossSectionPoint markerPoint)
        {
            if (markerPoint == null)
            {
                return 0;
            }
            return (ushort) (1 + markerPoint.Index);
        }

        #endregion

        #region Structs

        /// <summary>
        /// These structs are read and written as raw native memory with sequential layout and
        /// 2-byte packing. Field order, types and packing fix every offset, so adding, removing or
        /// reordering a field shifts every later field. The three IntPtr fields are ANSI strings,
        /// read with PtrToStringAnsi.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        // ReSharper disable once InconsistentNaming
        internal struct XSecId
        {
            internal double Chainage;
            internal IntPtr RiverName;
            internal IntPtr TopoID;
            internal IntPtr SectionInfo;
        }

        /// <summary>
        /// All doubles in stored order. The X values for left and right come before the Y values,
        /// which is the order that sets their offsets.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal struct XSecDouble
        {
            internal double Datum;
            internal double Direction;
            internal double LevelOfDiv;
            internal double MinPrcLev;
            internal double MaxPrcLev;
            internal double XCoorLeft;
            internal double XCoorRight;
            internal double YCoorLeft;
            internal double YCoorRight;
            internal double CorrectAngle;
            internal double LeftHighFlow;
            internal double LowFlow;
            internal double RightHighFlow;
            internal double Vegetation;
            internal double Uniform;
            internal double PaSlope;
            internal double PaShape;
            internal double AxL;
            internal double AxR;
            internal double AyL;
            internal double AyR;
            internal double DpL;
            internal double DpR;
        }

        /// <summary>
        /// Each uint count precedes the pointers it sizes in the code above. NoRaw sizes x, z,
        /// RelRes, VegDepth, UserMarker and SegmentType. NoSel sizes SelLevel. NoPrc sizes Level
        /// through Resist. NoCoords sizes xc, east and north.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal struct XSecDoubleP
        {
            internal uint NoRaw;
            internal IntPtr x;
            internal IntPtr z;
            internal IntPtr RelRes;
            internal uint NoSel;
            internal IntPtr SelLevel;
            internal uint NoPrc;
            internal IntPtr Level;
            internal IntPtr Area;
            internal IntPtr Radius;
            internal IntPtr Width;
            internal IntPtr AddFloodA;
            internal IntPtr Resist;
            internal IntPtr VegDepth;
            internal IntPtr UserMarker;
            internal IntPtr SegmentType;
            internal uint NoCoords;
            internal IntPtr xc;
            internal IntPtr east;
            internal IntPtr north;
        }

        /// <summary>
        /// Type codes, flags and 1-based marker indices. Marker7 sits after Interpolated rather
        /// than after Marker6, so position, not name, fixes each offset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal struct XSecUshort
        {
            internal ushort SectionType;
            internal ushort RadiusType;
            internal ushort Marker1;
            internal ushort Marker2;
            internal ushort Marker3;
            internal ushort Marker4;
            internal ushort Marker5;
            internal ushort Marker6;
            internal ushort DivideXsec;
            internal ushort LevelSelType;
            internal ushort NoPrcPreDef;
            internal ushort MinPrcLevSelected;
            internal ushort MaxPrcLevSelected;
            internal ushort CoorType;
            internal ushort RawStatus;
            internal ushort PrcStatus;
            internal ushort ApplyCoords;
            internal ushort ApplyCorrect;
            internal ushort Interpolated;
            internal ushort Marker7;
            internal ushort Resistance;
            internal ushort ResistanceOptions;
            internal ushort Marker9;
            internal ushort TransDistri;
            internal ushort bPasche;
        }

        /// <summary>
        /// The four blocks appear in this order in the record. reserved occupies the last slot;
        /// removing it changes the marshalled size of the struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        internal struct XSec
        {
            internal XSecId id;
            internal XSecUshort daUs;
            internal XSecDouble daD;
            internal XSecDoubleP daDp;
            IntPtr reserved;
        }
        /// <summary>
        /// Section type codes as stored in SectionType and cast to and from ushort in both
        /// directions, so they must not be renumbered.
        /// </summary>
        private enum XfsCrossSectionType
        {
            Open = 0,
            ClosedIrregular = 1,
            Circular = 2,
            Rectangular = 3,
            CircularPreprocessed = 4,
            OShapedPreprocessed = 5,
            EggShapedPreprocessed = 6,
        }
        #endregion
    }
}
