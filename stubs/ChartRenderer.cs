// Stand-in for the native map chart renderer that part 001 wraps: the native CMz* classes
// (chart, coordinate system, palette, overlays, grid/mesh/vector/particle data, presentations),
// the native functions of Module1 and NativeMethods, and the chart drawing itself.
// Each native object is a small block of unmanaged memory whose address is the object's
// identity; its state lives in managed storage keyed by that address, so the many pointer
// casts the wrappers make (overlay <-> z overlay <-> map overlay ...) all reach the same state.
// It keeps what is set and answers what is asked; it traces no isolines and converts no units.
// A palette's kept values are written as keywords into a PFS section, and read back from one,
// through part 012's PFS library. Drawing fills the chart's size with its background colour;
// the overlays are not painted.
#pragma warning disable 0169, 0649 // the opaque fields only give the native objects their size
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LANNOLOR.PFS;

#region Native classes (opaque; the state is held by LANNOLOR.Chart.Map.NativeStore)
public struct CMzChart { private long _opaque; }
public struct CMzChartContainer { private long _opaque; }
public struct CMzChartDef
{
    private long _opaque;
    public enum EPointType { E_CROSS = 1, E_PLUS, E_SQUARE, E_VERT_RECTANGLE, E_HORIZ_RECTANGLE, E_DIAMOND, E_CIRCLE, E_UP_TRIANGLE, E_DOWN_TRIANGLE, E_DOT, E_TRAPEZOID }
}
public struct CMzCoordinateSystem
{
    private long _opaque;
    public enum EAspectType { Free = 0, Fixed = 1 }
}
public struct CMzRectangle { private long _opaque; }
public struct CMzPalette
{
    private long _opaque;
    public enum EPaletteType { LINEAR_AUTO = 0, FIXED = 1, LANDWATER_AUTO = 2, LANDWATER_FIXED = 3, ANGLE_FIXED = 4 }
}
public struct CMzImage
{
    private long _opaque;
    public enum EDrawColorType { CopyColors = 0, CopyColorsWithTransparancy = 1, blendColors = 2 }
}
public struct CMzOverlay { private long _opaque; }
public struct CMzZOverlay { private long _opaque; }
public struct CMzIMapData { private long _opaque; }
public struct CMz2DGridData { private long _opaque; }
public struct CMz2DGridOverlay { private long _opaque; }
public struct CMz2DOrthoNeqGridData { private long _opaque; }
public struct CMz2DOrthoNeqGridOverlay { private long _opaque; }
public struct CMz2DOrthoRotatedGridData { private long _opaque; }
public struct CMz2DOrthoRotatedGridOverlay { private long _opaque; }
public struct CMz2DCurveGridData { private long _opaque; }
public struct CMz2DCurveGridOverlay { private long _opaque; }
public struct CMz2DCurveGridOverlayEx { private long _opaque; }
public struct CMz2DOrthoRotatedFlowPathData { private long _opaque; }
public struct CMz2DOrthoRotatedFlowPathOverlay { private long _opaque; }
public struct CMzFemGridData { private long _opaque; }
public struct CMzFemGridOverlay { private long _opaque; }
public struct CMzFvolGridData { private long _opaque; }
public struct CMzFvolGridOverlay { private long _opaque; }
public struct CMzFvolVectorData { private long _opaque; }
public struct CMzFvolVectorOverlay { private long _opaque; }
public struct CMzDfsuVolume2Layer { private long _opaque; }
public struct CMzGeoGridOverlay { private long _opaque; }
public struct CMzIVectorOverlay
{
    private long _opaque;
    public enum EVectorType { NormalVector, ExceedVector }
    public enum EScaleType { AutomaticScale, UserDefinedScale }
}
public struct CMz2DVectorData { private long _opaque; }
public struct CMz2DVectorOverlay { private long _opaque; }
public struct CMz2DOrthoNeqVectorData { private long _opaque; }
public struct CMz2DOrthoNeqVectorDataEx { private long _opaque; }
public struct CMz2DOrthoNeqVectorOverlay { private long _opaque; }
public struct CMz2DOrthoRotatedVectorData { private long _opaque; }
public struct CMz2DOrthoRotatedVectorDataEx { private long _opaque; }
public struct CMz2DOrthoRotatedVectorOverlay { private long _opaque; }
public struct CMz2DCurveVectorData { private long _opaque; }
public struct CMz2DCurveVectorOverlay { private long _opaque; }
public struct CMzIsolineOverlay
{
    private long _opaque;
    /// <summary>The first byte is the closed flag, as the wrappers read it.</summary>
    public struct CPolyLine { internal byte Closed; }
    public struct CIsoPolyLine { internal byte Closed; }
}
public struct CMzIso2DOrthoNeqGridOverlay { private long _opaque; }
public struct CMzIso2DOrthoRotatedGridOverlay { private long _opaque; }
public struct CMzIso2DCurveGridOverlay { private long _opaque; }
public struct CMzIso2DCurveGridOverlayEx { private long _opaque; }
public struct CMzIsoFemGridOverlay { private long _opaque; }
public struct CMzIsoFvolGridOverlay { private long _opaque; }
public struct CMzParticle { private long _opaque; }
public struct CMzParticleClass { private long _opaque; }
public struct CMzParticleData { private long _opaque; }
public struct CMzParticleVariable { private long _opaque; }
public struct CMzParticleInstantaneousOverlay
{
    private long _opaque;
    public enum EParticleSizeType { E_FIXED_SIZE, E_SCALABLE, E_SIZE_BY_VARIABLE }
}
public struct CMzParticleTrackOverlay
{
    private long _opaque;
    public enum ETrackLength { E_TOTAL, E_START_TO_CURRENT_TSTEP, E_CURRENT_TSTEP_WITH_TAIL }
}
public struct CMzPresentation { private long _opaque; }
public struct CMzPointPresentation
{
    private long _opaque;
    public enum EPointStyle { E_POINT_TRANSPARENT, E_POINT_WHITE_FILLED, E_POINT_COLOR_FILLED, E_POINT_COLOR_FILLED_BLACK_OUTLINE }
}
public struct CMzSegmentPresentation
{
    private long _opaque;
    public enum ELinePolyStyle
    {
        E_LINE_POLY_TRANSPARENT, E_LINE_POLY_WHITE_FILLED, E_LINE_POLY_COLOR_FILLED,
        E_LINE_POLY_BACKSLASH_HATCHED_T, E_LINE_POLY_FORWARDSLASH_HATCHED_T, E_LINE_POLY_CROSS_HATCHED_T,
        E_LINE_POLY_PLUS_HATCHED_T, E_LINE_POLY_HORIZONTAL_HATCHED_T, E_LINE_POLY_VERTICAL_HATCHED_T,
        E_LINE_POLY_BACKSLASH_HATCHED_O, E_LINE_POLY_FORWARDSLASH_HATCHED_O, E_LINE_POLY_CROSS_HATCHED_O,
        E_LINE_POLY_PLUS_HATCHED_O, E_LINE_POLY_HORIZONTAL_HATCHED_O, E_LINE_POLY_VERTICAL_HATCHED_O
    }
}
public struct CMzProgressSocket { private long _opaque; }
public struct XmlNodeData { private long _opaque; }
#endregion

namespace LANNOLOR.Chart.Map
{
    /// <summary>
    /// State of one native object: named values plus the arrays and child objects some of them own.
    /// </summary>
    internal sealed class NativeState
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        internal readonly string Kind;
        internal NativeState(string kind) { Kind = kind; }
        internal T Get<T>(string name, T dflt) { object v; return _values.TryGetValue(name, out v) ? (T)v : dflt; }
        internal void Set(string name, object value) { _values[name] = value; }
        /// <summary>Unmanaged buffers handed out to callers; freed with the object.</summary>
        internal readonly List<IntPtr> Buffers = new List<IntPtr>();
    }

    /// <summary>
    /// Native heap of the stand-in: allocation, lookup and deletion of native objects.
    /// </summary>
    internal static unsafe class NativeStore
    {
        private static readonly Dictionary<IntPtr, NativeState> _objects = new Dictionary<IntPtr, NativeState>();

        internal static T* New<T>(string kind) where T : unmanaged
        {
            IntPtr p = Marshal.AllocHGlobal(16);
            *(long*)p = 0;
            *((long*)p + 1) = 0;
            lock (_objects) _objects[p] = new NativeState(kind);
            return (T*)p;
        }

        internal static NativeState S(void* p)
        {
            if (p == null)
                throw new NullReferenceException("Native object is null");
            lock (_objects)
            {
                NativeState s;
                if (!_objects.TryGetValue((IntPtr)p, out s))
                    throw new AccessViolationException("Native object has been deleted or was never created");
                return s;
            }
        }

        internal static void Delete(void* p)
        {
            if (p == null)
                return;
            NativeState s;
            lock (_objects)
            {
                if (!_objects.TryGetValue((IntPtr)p, out s))
                    return;
                _objects.Remove((IntPtr)p);
            }
            foreach (IntPtr b in s.Buffers)
                Marshal.FreeHGlobal(b);
            // Owned children (data of an overlay, presentations, classes ...) go with their owner.
            foreach (IntPtr c in s.Get("owned", new List<IntPtr>()))
                Delete((void*)c);
            Marshal.FreeHGlobal((IntPtr)p);
        }

        internal static void Own(void* owner, void* child)
        {
            NativeState s = S(owner);
            List<IntPtr> owned = s.Get<List<IntPtr>>("owned", null);
            if (owned == null)
            {
                owned = new List<IntPtr>();
                s.Set("owned", owned);
            }
            owned.Add((IntPtr)child);
        }

        /// <summary>Copies an array into an unmanaged buffer owned by the object and returns it.</summary>
        internal static IntPtr Buffer<T>(void* owner, T[] values, int elementSize) where T : struct
        {
            int n = values == null ? 0 : values.Length;
            IntPtr b = Marshal.AllocHGlobal(Math.Max(1, n) * elementSize);
            if (n > 0)
            {
                if (values is float[] f) Marshal.Copy(f, 0, b, n);
                else if (values is double[] d) Marshal.Copy(d, 0, b, n);
                else if (values is int[] i) Marshal.Copy(i, 0, b, n);
            }
            S(owner).Buffers.Add(b);
            return b;
        }
    }

    /// <summary>
    /// Native functions of the renderer, exported under short names.
    /// </summary>
    internal static unsafe class Module1
    {
        private static NativeState S(void* p) { return NativeStore.S(p); }

        /// <summary>Process wide initialisation of the renderer; the stand-in has nothing to set up.</summary>
        internal static void cwInit() { }

        /// <summary>Destructor hook of ATL.NativeRecord: clears the record.</summary>
        internal static void adn(ATL.NativeRecord* record) { *(long*)record = 0; }

        #region CMzPalette
        /// <summary>Writes the palette's kept values as keywords into the builder's open section.</summary>
        internal static void acr(CMzPalette* p, void* pfsHandle)
        {
            IntPtr h = (IntPtr)pfsHandle;
            PfsKeyword(h, "Type", (int)adj(p));
            PfsKeyword(h, "ColorCount", adl(p));
            PfsKeyword(h, "LandAbove", ada(p));
            PfsKeyword(h, "LandColor", (int)adf(p));
            PfsKeyword(h, "DeleteColor", (int)acy(p));
            PfsKeyword(h, "NiceValues", adh(p));
            PfsKeyword(h, "Locked", acw(p));
            PfsKeyword(h, "ShowTopmost", acu(p));
            PFSDllWrapper.pfsAddKeywordS(h, "LandValue");
            PFSDllWrapper.pfsAddDoubleS(h, adc(p));
            double[] range = S(p).Get<double[]>("autoScaleRange", null);
            if (range != null)
            {
                PFSDllWrapper.pfsAddKeywordS(h, "AutoScaleRange");
                PFSDllWrapper.pfsAddDoubleS(h, range[0]);
                PFSDllWrapper.pfsAddDoubleS(h, range[1]);
            }
        }
        private static void PfsKeyword(IntPtr h, string name, int value)
        {
            PFSDllWrapper.pfsAddKeywordS(h, name);
            PFSDllWrapper.pfsAddIntS(h, value);
        }
        /// <summary>Reads the values written by acr from a section node; 0 when the section holds no palette.</summary>
        internal static int acs(CMzPalette* p, void* pfsSection)
        {
            IntPtr s = (IntPtr)pfsSection;
            if (PFSDllWrapper.pfsKeywordByNameNum(s, "Type", 1) == IntPtr.Zero)
                return 0;
            adi(p, (CMzPalette.EPaletteType)PfsInt(s, "Type"));
            adk(p, PfsInt(s, "ColorCount"));
            acz(p, PfsInt(s, "LandAbove"));
            ade(p, (uint)PfsInt(s, "LandColor"));
            acx(p, (uint)PfsInt(s, "DeleteColor"));
            adg(p, PfsInt(s, "NiceValues"));
            acv(p, PfsInt(s, "Locked"));
            act(p, PfsInt(s, "ShowTopmost"));
            adb(p, PFSDllWrapper.pfsGetFloat(PFSDllWrapper.pfsKeywordParam(s, "LandValue", 1, 1)));
            IntPtr range = PFSDllWrapper.pfsKeywordByNameNum(s, "AutoScaleRange", 1);
            if (range != IntPtr.Zero)
                ads(p, PFSDllWrapper.pfsGetDouble(PFSDllWrapper.pfsParamByNum(range, 2)), PFSDllWrapper.pfsGetDouble(PFSDllWrapper.pfsParamByNum(range, 1)));
            return 1;
        }
        private static int PfsInt(IntPtr section, string name) { return PFSDllWrapper.pfsGetInt(PFSDllWrapper.pfsKeywordParam(section, name, 1, 1)); }
        internal static void act(CMzPalette* p, int v) { S(p).Set("showTopmost", v); }
        internal static int acu(CMzPalette* p) { return S(p).Get("showTopmost", 0); }
        internal static void acv(CMzPalette* p, int v) { S(p).Set("locked", v); }
        internal static int acw(CMzPalette* p) { return S(p).Get("locked", 0); }
        internal static void acx(CMzPalette* p, uint c) { S(p).Set("deleteColor", c); }
        internal static uint acy(CMzPalette* p) { return S(p).Get("deleteColor", 0x00FFFFFFu); }
        internal static void acz(CMzPalette* p, int v) { S(p).Set("landAbove", v); }
        internal static int ada(CMzPalette* p) { return S(p).Get("landAbove", 0); }
        internal static void adb(CMzPalette* p, float v) { S(p).Set("landValue", v); }
        internal static float adc(CMzPalette* p) { return S(p).Get("landValue", 0f); }
        internal static void ade(CMzPalette* p, uint c) { S(p).Set("landColor", c); }
        internal static uint adf(CMzPalette* p) { return S(p).Get("landColor", 0x0000C000u); }
        internal static void adg(CMzPalette* p, int v) { S(p).Set("nice", v); }
        internal static int adh(CMzPalette* p) { return S(p).Get("nice", 0); }
        internal static void adi(CMzPalette* p, CMzPalette.EPaletteType t) { S(p).Set("type", t); }
        internal static CMzPalette.EPaletteType adj(CMzPalette* p) { return S(p).Get("type", CMzPalette.EPaletteType.LINEAR_AUTO); }

        internal static void adk(CMzPalette* p, int count) { S(p).Set("colorCount", count); }
        internal static int adl(CMzPalette* p) { return S(p).Get("colorCount", 0); }

        internal static int adp(CMzPalette* p, float value)
        {
            if (adq(p) == 0)
                return 0;
            float land = adc(p);
            return (ada(p) != 0 ? value > land : value <= land) ? 1 : 0;
        }
        internal static int adq(CMzPalette* p)
        {
            var t = adj(p);
            return (t == CMzPalette.EPaletteType.LANDWATER_AUTO || t == CMzPalette.EPaletteType.LANDWATER_FIXED) ? 1 : 0;
        }
        internal static int adr(CMzPalette* p)
        {
            var t = adj(p);
            return (t == CMzPalette.EPaletteType.LINEAR_AUTO || t == CMzPalette.EPaletteType.LANDWATER_AUTO) ? 1 : 0;
        }
        internal static void ads(CMzPalette* p, double max, double min) { S(p).Set("autoScaleRange", new[] { min, max }); }
        internal static void adt(CMzPalette* p) { S(p).Set("colorCount", 0); }
        #endregion

        #region CMzCoordinateSystem
        internal static void adz(CMzCoordinateSystem* c, int v) { S(c).Set("lockAspect", v); }
        internal static double aea(CMzCoordinateSystem* c) { return S(c).Get("aspectRatio", 1.0); }
        internal static CMzCoordinateSystem.EAspectType aeb(CMzCoordinateSystem* c) { return S(c).Get("aspectType", CMzCoordinateSystem.EAspectType.Free); }
        internal static void aec(CMzCoordinateSystem* c, CMzCoordinateSystem.EAspectType t, double ratio)
        {
            S(c).Set("aspectType", t);
            S(c).Set("aspectRatio", ratio);
        }
        internal static void aed(CMzCoordinateSystem* c, int horz, int vert)
        {
            S(c).Set("drawHorzAxis", horz);
            S(c).Set("drawVertAxis", vert);
        }
        #endregion

        #region CMzRectangle (x0, y0, x1, y1)
        internal static void aef(CMzRectangle* r, double d)
        {
            NativeState s = S(r);
            s.Set("x0", s.Get("x0", 0.0) - d); s.Set("y0", s.Get("y0", 0.0) - d);
            s.Set("x1", s.Get("x1", 0.0) + d); s.Set("y1", s.Get("y1", 0.0) + d);
        }
        internal static double aeg(CMzRectangle* r) { return aei(r) * aeh(r); }
        internal static double aeh(CMzRectangle* r) { return S(r).Get("y1", 0.0) - S(r).Get("y0", 0.0); }
        internal static double aei(CMzRectangle* r) { return S(r).Get("x1", 0.0) - S(r).Get("x0", 0.0); }
        #endregion

        #region CMzDfsuVolume2Layer
        /// <summary>Frees a buffer allocated by the renderer.</summary>
        internal static void aem(void* buffer) { Marshal.FreeHGlobal((IntPtr)buffer); }
        internal static int* aep(CMzDfsuVolume2Layer* d) { return (int*)NativeStore.Buffer(d, S(d).Get("elementNodeIds", new int[0]), 4); }
        internal static int* aeq(CMzDfsuVolume2Layer* d) { return (int*)NativeStore.Buffer(d, S(d).Get("elementNodeCounts", new int[0]), 4); }
        internal static float* aer(CMzDfsuVolume2Layer* d) { return (float*)NativeStore.Buffer(d, S(d).Get("nodeZ", new float[0]), 4); }
        internal static double* aes(CMzDfsuVolume2Layer* d) { return (double*)NativeStore.Buffer(d, S(d).Get("nodeY", new double[0]), 8); }
        internal static double* aet(CMzDfsuVolume2Layer* d) { return (double*)NativeStore.Buffer(d, S(d).Get("nodeX", new double[0]), 8); }
        internal static int aeu(CMzDfsuVolume2Layer* d) { return S(d).Get("nodeX", new double[0]).Length; }
        /// <summary>The extraction asked for (bathymetry, a depth or a layer) is kept; no layer is extracted.</summary>
        internal static void aew(CMzDfsuVolume2Layer* d) { S(d).Set("extraction", "bathymetry"); }
        internal static void aex(CMzDfsuVolume2Layer* d, float depth) { S(d).Set("extraction", depth); }
        internal static void aey(CMzDfsuVolume2Layer* d, int layer) { S(d).Set("extraction", layer); }
        internal static int aez(CMzDfsuVolume2Layer* d) { return S(d).Get("elementNodeCounts", new int[0]).Length; }
        internal static float* afa(CMzDfsuVolume2Layer* d, int item) { return (float*)NativeStore.Buffer(d, new float[aez(d)], 4); }
        internal static int afb(CMzDfsuVolume2Layer* d) { return S(d).Get("itemCount", 0); }
        internal static void afc(CMzDfsuVolume2Layer* d) { S(d).Set("itemCount", 0); }
        internal static void afe(CMzDfsuVolume2Layer* d)
        {
            NativeState s = S(d);
            afc(d);
            s.Set("nodeX", new double[0]); s.Set("nodeY", new double[0]); s.Set("nodeZ", new float[0]);
            s.Set("elementNodeCounts", new int[0]); s.Set("elementNodeIds", new int[0]);
        }
        internal static void afi(CMzDfsuVolume2Layer* d, float del) { S(d).Set("deleteValue", del); }
        #endregion

        #region CMzZOverlay
        internal static void afp(CMzZOverlay* z, float v) { S(z).Set("transparency", v); }
        internal static float afq(CMzZOverlay* z) { return S(z).Get("transparency", 1.0f); }
        internal static void afr(CMzZOverlay* z, CMzImage.EDrawColorType t) { S(z).Set("drawColorType", t); }
        internal static CMzImage.EDrawColorType afs(CMzZOverlay* z) { return S(z).Get("drawColorType", CMzImage.EDrawColorType.CopyColors); }
        internal static void aft(CMzZOverlay* z, int v) { S(z).Set("niceExtended", v); }
        internal static int afu(CMzZOverlay* z) { return S(z).Get("niceExtended", 0); }
        internal static int afv(CMzZOverlay* z) { return S(z).Get("fillFromTop", 0); }
        internal static void afw(CMzZOverlay* z, int nice, int fillFromTop)
        {
            S(z).Set("niceValue", nice);
            S(z).Set("fillFromTop", fillFromTop);
        }
        internal static int afx(CMzZOverlay* z) { return S(z).Get("niceValue", 0); }
        /// <summary>Pre-render: the stand-in has nothing to prepare.</summary>
        internal static void afy(CMzZOverlay* z) { }
        #endregion

        #region CMzFvol*
        internal static void agb(CMzFvolGridOverlay* o, int v) { S(o).Set("drawAsFiniteElement", v); }
        internal static int agc(CMzFvolGridOverlay* o) { return S(o).Get("drawAsFiniteElement", 0); }
        /// <summary>Records the structured element grid of nx by ny cells.</summary>
        internal static void age(CMzFvolVectorData* d, int nx, int ny)
        {
            S(d).Set("structuredNx", nx);
            S(d).Set("structuredNy", ny);
        }
        #endregion

        #region Particles
        private static double _particleDeleteValue = 1e-35;
        internal static double* ais(CMzParticle* p, int step, int var)
        {
            NativeState s = S(p);
            int nVar = s.Get("variables", 0);
            IntPtr data = s.Get("data", IntPtr.Zero);
            return (double*)data + step * nVar + var;
        }
        internal static void ait(CMzParticle* p, int steps, int vars)
        {
            NativeState s = S(p);
            IntPtr data = NativeStore.Buffer(p, new double[Math.Max(1, steps * vars)], 8);
            for (int i = 0; i < steps * vars; i++)
                ((double*)data)[i] = _particleDeleteValue;
            s.Set("data", data);
            s.Set("steps", steps);
            s.Set("variables", vars);
        }
        internal static int aiu(CMzParticle* p) { return S(p).Get("id", 0); }
        internal static void aiv(double d) { _particleDeleteValue = d; }
        internal static double aiw() { return _particleDeleteValue; }
        /// <summary>Finds a particle by id in the class; one that is not there yet is created.</summary>
        internal static CMzParticle* aiy(CMzParticleClass* c, int id)
        {
            var particles = S(c).Get("particles", new Dictionary<int, IntPtr>());
            S(c).Set("particles", particles);
            IntPtr p;
            if (!particles.TryGetValue(id, out p))
            {
                CMzParticle* np = NativeStore.New<CMzParticle>("Particle");
                S(np).Set("id", id);
                NativeStore.Own(c, np);
                particles[id] = p = (IntPtr)np;
            }
            return (CMzParticle*)p;
        }
        internal static CMzParticleVariable* aja(CMzParticleClass* c, int n)
        {
            var vars = S(c).Get("variableList", new List<IntPtr>());
            return n >= 0 && n < vars.Count ? (CMzParticleVariable*)vars[n] : null;
        }
        internal static void ajb(CMzParticleClass* c, int v) { S(c).Set("currentStep", v); }
        internal static int ajc(CMzParticleClass* c) { return S(c).Get("currentStep", 0); }
        internal static void ajd(CMzParticleClass* c, int v) { S(c).Set("steps", v); }
        internal static ulong aje(CMzParticleClass* c) { return (ulong)S(c).Get("particles", new Dictionary<int, IntPtr>()).Count; }
        internal static void ajf(CMzParticleClass* c, int count)
        {
            var vars = S(c).Get("variableList", new List<IntPtr>());
            while (vars.Count < count)
            {
                CMzParticleVariable* v = NativeStore.New<CMzParticleVariable>("ParticleVariable");
                NativeStore.Own(c, v);
                vars.Add((IntPtr)v);
            }
            while (vars.Count > count) vars.RemoveAt(vars.Count - 1);
            S(c).Set("variableList", vars);
        }
        internal static int ajg(CMzParticleClass* c) { return S(c).Get("variableList", new List<IntPtr>()).Count; }
        internal static void ajj(CMzParticleClass* c, int v) { S(c).Set("id", v); }
        internal static int ajk(CMzParticleClass* c) { return S(c).Get("id", 0); }
        internal static double ajl(CMzParticleData* d) { return S(d).Get("timeStepSize", 0.0); }
        internal static int ajm(CMzParticleData* d)
        {
            int n = 0;
            foreach (IntPtr c in S(d).Get("classes", new List<IntPtr>()))
                n = Math.Max(n, S((void*)c).Get("steps", 0));
            return n;
        }
        internal static ulong ajn(CMzParticleData* d)
        {
            ulong n = 0;
            foreach (IntPtr c in S(d).Get("classes", new List<IntPtr>()))
                n += aje((CMzParticleClass*)c);
            return n;
        }
        /// <summary>Class by id; one that is not there yet is created.</summary>
        internal static CMzParticleClass* ajo(CMzParticleData* d, int id)
        {
            var classes = S(d).Get("classes", new List<IntPtr>());
            S(d).Set("classes", classes);
            foreach (IntPtr c in classes)
                if (ajk((CMzParticleClass*)c) == id)
                    return (CMzParticleClass*)c;
            CMzParticleClass* nc = NativeStore.New<CMzParticleClass>("ParticleClass");
            ajj(nc, id);
            NativeStore.Own(d, nc);
            classes.Add((IntPtr)nc);
            return nc;
        }
        internal static int ajp(CMzParticleData* d) { return S(d).Get("classes", new List<IntPtr>()).Count; }
        internal static void ajq(CMzParticleData* d, int v) { S(d).Set("ubgConversion", v); }
        internal static int aju(CMzParticleData* d) { return ajp(d) == 0 ? 1 : 0; }
        internal static CMzPointPresentation* ajy(CMzParticleInstantaneousOverlay* o) { return (CMzPointPresentation*)NativeMethods.Child(o, "pointStyle", "PointPresentation"); }
        internal static void aka(CMzParticleInstantaneousOverlay* o, double v) { S(o).Set("scaleFactor", v); }
        internal static double akb(CMzParticleInstantaneousOverlay* o) { return S(o).Get("scaleFactor", 1.0); }
        internal static void akc(CMzParticleInstantaneousOverlay* o, CMzParticleInstantaneousOverlay.EParticleSizeType t) { S(o).Set("sizeType", t); }
        internal static void akt(CMzParticleTrackOverlay* o, CMzParticleTrackOverlay.ETrackLength t, int tail)
        {
            S(o).Set("trackLength", t);
            S(o).Set("tailLength", tail);
        }
        internal static CMzSegmentPresentation* aku(CMzParticleTrackOverlay* o) { return (CMzSegmentPresentation*)NativeMethods.Child(o, "trackStyle", "SegmentPresentation"); }
        /// <summary>No unit converter: values stay in the variable's unit.</summary>
        internal static void alc(CMzParticleVariable* v, double* val) { }
        internal static void ald(CMzParticleVariable* v) { }
        internal static void ale(CMzParticleVariable* v, double d)
        {
            NativeState s = S(v);
            if (d == _particleDeleteValue) return;
            s.Set("min", Math.Min(s.Get("min", double.MaxValue), d));
            s.Set("max", Math.Max(s.Get("max", double.MinValue), d));
        }
        internal static double alf(CMzParticleVariable* v) { return S(v).Get("max", double.MinValue); }
        internal static double alg(CMzParticleVariable* v) { return S(v).Get("min", double.MaxValue); }
        internal static int alh(CMzParticleVariable* v) { return S(v).Get("userUnit", ali(v)); }
        internal static int ali(CMzParticleVariable* v) { return S(v).Get("unit", 0); }
        internal static void alj(CMzParticleVariable* v, int u) { S(v).Set("unit", u); }
        internal static int alk(CMzParticleVariable* v) { return S(v).Get("item", 0); }
        internal static void all(CMzParticleVariable* v, int i) { S(v).Set("item", i); }
        #endregion

        #region Presentations
        internal static void akd(CMzPointPresentation* p, float v) { S(p).Set("size_mm", v); }
        internal static float ake(CMzPointPresentation* p) { return S(p).Get("size_mm", 1.0f); }
        internal static void akf(CMzPointPresentation* p, int v) { S(p).Set("size", v); }
        internal static int akg(CMzPointPresentation* p) { return S(p).Get("size", 1); }
        internal static void akh(CMzPointPresentation* p, CMzPointPresentation.EPointStyle v) { S(p).Set("style", v); }
        internal static CMzPointPresentation.EPointStyle aki(CMzPointPresentation* p) { return S(p).Get("style", CMzPointPresentation.EPointStyle.E_POINT_COLOR_FILLED); }
        internal static void akj(CMzPointPresentation* p, CMzChartDef.EPointType v) { S(p).Set("type", v); }
        internal static CMzChartDef.EPointType akk(CMzPointPresentation* p) { return S(p).Get("type", CMzChartDef.EPointType.E_DOT); }
        internal static void akl(CMzPresentation* p, int v) { S(p).Set("displayOn", v); }
        internal static int akm(CMzPresentation* p) { return S(p).Get("displayOn", 1); }
        internal static void akn(CMzPresentation* p, uint c) { S(p).Set("color", c); }
        internal static uint ako(CMzPresentation* p) { return S(p).Get("color", 0u); }
        internal static int akr(CMzSegmentPresentation* p) { return S(p).Get("filledBelowCurve", 0); }
        internal static void akw(CMzSegmentPresentation* p, float v) { S(p).Set("thickness_mm", v); }
        internal static float akx(CMzSegmentPresentation* p) { return S(p).Get("thickness_mm", 0.25f); }
        internal static void aky(CMzSegmentPresentation* p, int v) { S(p).Set("thickness", v); }
        internal static int akz(CMzSegmentPresentation* p) { return S(p).Get("thickness", 1); }
        internal static void ala(CMzSegmentPresentation* p, CMzSegmentPresentation.ELinePolyStyle v) { S(p).Set("style", v); }
        internal static CMzSegmentPresentation.ELinePolyStyle alb(CMzSegmentPresentation* p) { return S(p).Get("style", CMzSegmentPresentation.ELinePolyStyle.E_LINE_POLY_TRANSPARENT); }
        #endregion

        #region 2D vectors
        internal static void alu(CMz2DVectorOverlay* o, int v) { S(o).Set("cartesian", v); }
        internal static int alv(CMz2DVectorOverlay* o) { return S(o).Get("cartesian", 0); }
        internal static void alx(CMz2DVectorOverlay* o, int jSkip, int jFirst, int kSkip, int kFirst)
        {
            S(o).Set("skip", new[] { jSkip, jFirst, kSkip, kFirst });
        }
        internal static void alz(CMz2DOrthoNeqVectorDataEx* d, double uMin, double uMax, double vMin, double vMax)
        {
            S(d).Set("uvRange", new[] { uMin, uMax, vMin, vMax });
        }
        #endregion
    }

    /// <summary>
    /// Native functions of the renderer with plain names.
    /// </summary>
    internal static unsafe class NativeMethods
    {
        private static NativeState S(void* p) { return NativeStore.S(p); }

        /// <summary>Creates a native object of the given kind.</summary>
        internal static T* Create<T>(string kind) where T : unmanaged { return NativeStore.New<T>(kind); }
        internal static void Delete(void* p) { NativeStore.Delete(p); }

        /// <summary>Child object of an owner, created on first use and deleted with the owner.</summary>
        internal static void* Child(void* owner, string name, string kind)
        {
            IntPtr c = S(owner).Get(name, IntPtr.Zero);
            if (c == IntPtr.Zero)
            {
                c = (IntPtr)NativeStore.New<CMzPresentation>(kind);
                NativeStore.Own(owner, (void*)c);
                S(owner).Set(name, c);
            }
            return (void*)c;
        }

        #region Chart
        /// <summary>A chart container with its chart and the chart's coordinate system.</summary>
        internal static CMzChartContainer* CreateChartContainer(int width, int height)
        {
            CMzChartContainer* c = Create<CMzChartContainer>("ChartContainer");
            CMzChart* chart = Create<CMzChart>("Chart");
            NativeStore.Own(c, chart);
            S(c).Set("chart", (IntPtr)chart);
            CMzCoordinateSystem* cs = Create<CMzCoordinateSystem>("CoordinateSystem");
            NativeStore.Own(chart, cs);
            S(chart).Set("coordinateSystem", (IntPtr)cs);
            S(chart).Set("overlays", new List<IntPtr>());
            SetChartSize(chart, width, height);
            return c;
        }
        internal static CMzChart* GetChart(CMzChartContainer* c) { return (CMzChart*)S(c).Get("chart", IntPtr.Zero); }
        internal static CMzCoordinateSystem* GetCoordinateSystem(CMzChart* chart) { return (CMzCoordinateSystem*)S(chart).Get("coordinateSystem", IntPtr.Zero); }
        internal static void SetChartSize(CMzChart* chart, int width, int height)
        {
            S(chart).Set("width", width);
            S(chart).Set("height", height);
        }
        internal static void SetBackgroundColor(CMzChart* chart, uint color) { S(chart).Set("background", color); }
        /// <summary>Overlays are drawn in the order they are added (z-order).</summary>
        internal static void AddOverlay(CMzChart* chart, CMzOverlay* overlay) { S(chart).Get("overlays", new List<IntPtr>()).Add((IntPtr)overlay); }

        /// <summary>
        /// Renders the chart into a 32 bit ARGB pixel buffer of the chart's size, filled with the
        /// background colour.
        /// </summary>
        internal static void RenderChart(CMzChart* chart, byte* pixels, int stride)
        {
            NativeState s = S(chart);
            int w = s.Get("width", 0), h = s.Get("height", 0);
            uint bg = s.Get("background", 0x00FFFFFFu);
            uint argb = 0xFF000000u | ((bg & 0xFF) << 16) | (bg & 0xFF00) | ((bg >> 16) & 0xFF);
            for (int y = 0; y < h; y++)
            {
                uint* row = (uint*)(pixels + y * stride);
                for (int x = 0; x < w; x++)
                    row[x] = argb;
            }
        }
        #endregion

        #region Overlays and their data
        internal static void SetPalette(CMzZOverlay* z, CMzPalette* p) { S(z).Set("palette", (IntPtr)p); }
        internal static CMzPalette* GetPalette(CMzZOverlay* z) { return (CMzPalette*)S(z).Get("palette", IntPtr.Zero); }

        /// <summary>Keeps the geometry of a jNum by kNum orthogonal grid (node coordinates along each axis) and its values.</summary>
        internal static void SetGridGeometry(void* data, int jNum, int kNum, int axisUnit, double[] x, double[] y, float[] z, bool bEquidistant)
        {
            NativeState s = S(data);
            s.Set("jNum", jNum); s.Set("kNum", kNum); s.Set("axisUnit", axisUnit);
            s.Set("x", x); s.Set("y", y); s.Set("z", z);
            s.Set("equidistant", bEquidistant);
        }

        /// <summary>Vector grid: keeps the geometry as for a scalar grid.</summary>
        internal static void SetVectorGeometry(void* data, int jNum, int kNum, int axisUnit, double[] x, double[] y, bool bEquidistant)
        {
            SetGridGeometry(data, jNum, kNum, axisUnit, x, y, null, bEquidistant);
        }

        /// <summary>Rotation in radians; bDegrees tells that the value given is in degrees.</summary>
        internal static double GetRotation(CMz2DOrthoRotatedGridData* d) { return S(d).Get("rotation", 0.0); }
        internal static double GetRotation(CMz2DOrthoRotatedVectorData* d) { return S(d).Get("rotation", 0.0); }
        internal static void SetRotation(CMz2DOrthoRotatedGridData* d, double value, bool bDegrees) { S(d).Set("rotation", bDegrees ? value * Math.PI / 180.0 : value); }
        internal static void SetRotation(CMz2DOrthoRotatedVectorData* d, double value, bool bDegrees) { S(d).Set("rotation", bDegrees ? value * Math.PI / 180.0 : value); }
        internal static void SetPivotPoint(CMz2DOrthoRotatedGridData* d, double x, double y) { S(d).Set("pivot", new[] { x, y }); }
        internal static void SetPivotPoint(CMz2DOrthoRotatedVectorData* d, double x, double y) { S(d).Set("pivot", new[] { x, y }); }
        internal static void SetMinMaxUV(CMz2DOrthoRotatedVectorDataEx* d, double uMin, double uMax, double vMin, double vMax)
        {
            S(d).Set("uvRange", new[] { uMin, uMax, vMin, vMax });
        }
        #endregion

        #region Vector overlays
        internal static void SetLineThickness(CMzIVectorOverlay* o, CMzIVectorOverlay.EVectorType t, float mm) { S(o).Set("thickness" + (int)t, mm); }
        internal static float GetLineThickness(CMzIVectorOverlay* o, CMzIVectorOverlay.EVectorType t) { return S(o).Get("thickness" + (int)t, 0.25f); }
        internal static uint GetLineColor(CMzIVectorOverlay* o) { return S(o).Get("lineColor", 0u); }
        internal static void SetLineColor(CMzIVectorOverlay* o, uint c) { S(o).Set("lineColor", c); }
        internal static int GetAutomaticScaling(CMzIVectorOverlay* o) { return S(o).Get("autoScaling", 1); }
        internal static void SetAutomaticScaling(CMzIVectorOverlay* o, int v) { S(o).Set("autoScaling", v); }
        internal static void SetScale(CMzIVectorOverlay* o, CMzIVectorOverlay.EScaleType t, double scale)
        {
            S(o).Set("scaleType", t);
            S(o).Set("scale" + (int)t, scale);
        }
        internal static double GetScale(CMzIVectorOverlay* o) { return GetScale(o, S(o).Get("scaleType", CMzIVectorOverlay.EScaleType.AutomaticScale)); }
        internal static double GetScale(CMzIVectorOverlay* o, CMzIVectorOverlay.EScaleType t) { return S(o).Get("scale" + (int)t, 1.0); }
        internal static int GetEnableDraw(CMzIVectorOverlay* o) { return S(o).Get("enableDraw", 1); }
        internal static void SetEnableDraw(CMzIVectorOverlay* o, int v) { S(o).Set("enableDraw", v); }
        internal static void SetLimitVectorLengthOptions(CMzIVectorOverlay* o, int limit, double length)
        {
            S(o).Set("limitLength", limit);
            S(o).Set("limitLengthValue", length);
        }
        #endregion

        #region Isolines
        /// <summary>The stand-in traces no isolines: there are no iso levels and no polylines.</summary>
        internal static void CreateIsolines(CMzIsolineOverlay* o) { }
        internal static void ConnectIsolines(CMzIsolineOverlay* o) { }
        internal static int GetIsoLevelCount(CMzIsolineOverlay* o) { return 0; }
        internal static int GetPolylineCount(CMzIsolineOverlay* o, int level) { return 0; }
        internal static CMzIsolineOverlay.CIsoPolyLine* GetPolyline(CMzIsolineOverlay* o, int level, int poly) { throw new IndexOutOfRangeException("No such isoline"); }
        internal static double GetPolylineIsoLevel(CMzIsolineOverlay.CIsoPolyLine* p) { return S(p).Get("level", 0.0); }
        internal static bool IsPolylineClosed(CMzIsolineOverlay* o, CMzIsolineOverlay.CIsoPolyLine* p) { return p->Closed != 0; }
        internal static bool IsPolylineCounterClockwise(CMzIsolineOverlay* o, CMzIsolineOverlay.CIsoPolyLine* p) { return PolyLineIsCounterClockwise((CMzIsolineOverlay.CPolyLine*)p); }
        internal static int GetPolylineVertexCount(CMzIsolineOverlay* o, CMzIsolineOverlay.CIsoPolyLine* p) { return S(p).Get("vertexCount", 0); }
        internal static bool PolyLineIsCounterClockwise(CMzIsolineOverlay.CPolyLine* p) { return S(p).Get("counterClockwise", false); }
        internal static void SetNumberOfSearchGridCells(CMzIsolineOverlay* o, int nx, int ny) { S(o).Set("searchCells", new[] { nx, ny }); }
        internal static void GetNumberOfSearchGridCells(CMzIsolineOverlay* o, int* nx, int* ny)
        {
            int[] c = S(o).Get("searchCells", new[] { 1, 1 });
            *nx = c[0];
            *ny = c[1];
        }
        #endregion

        #region CMzGeoGridOverlay
        internal static int GetLonLatGrid(CMzGeoGridOverlay* o) { return S(o).Get("lonLat", 0); }
        internal static void SetLonLatGrid(CMzGeoGridOverlay* o, int v) { S(o).Set("lonLat", v); }
        internal static int GetMapProjGrid(CMzGeoGridOverlay* o) { return S(o).Get("mapProj", 0); }
        internal static void SetMapProjGrid(CMzGeoGridOverlay* o, int v) { S(o).Set("mapProj", v); }
        internal static int GetPositiveNorthing(CMzGeoGridOverlay* o) { return S(o).Get("positiveNorthing", 0); }
        internal static void SetPositiveNorthing(CMzGeoGridOverlay* o, int v) { S(o).Set("positiveNorthing", v); }
        internal static int GetEastingNorthingInThousands(CMzGeoGridOverlay* o) { return S(o).Get("thousands", 0); }
        internal static void SetEastingNorthingInThousands(CMzGeoGridOverlay* o, int v) { S(o).Set("thousands", v); }
        internal static int GetRasterInvert(CMzGeoGridOverlay* o) { return S(o).Get("rasterInvert", 0); }
        internal static void SetRasterInvert(CMzGeoGridOverlay* o, int v) { S(o).Set("rasterInvert", v); }
        internal static void SetGridExtents(CMzGeoGridOverlay* o, double xPoints, double yPoints, double xSpacing, double ySpacing)
        {
            S(o).Set("extents", new[] { xPoints, yPoints, xSpacing, ySpacing });
        }
        internal static void SetNYCRotation(CMzGeoGridOverlay* o, double r) { S(o).Set("nycRotation", r); }
        internal static void SetGeoOrigin(CMzGeoGridOverlay* o, double lon, double lat) { S(o).Set("geoOrigin", new[] { lon, lat }); }
        internal static void SetOrigin(CMzGeoGridOverlay* o, double x, double y) { S(o).Set("origin", new[] { x, y }); }
        #endregion
    }
}
