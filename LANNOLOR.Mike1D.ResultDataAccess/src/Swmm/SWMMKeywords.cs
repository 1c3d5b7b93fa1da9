/*
 * Holds, as string constants, the section names and keywords recognized in SWMM input text, and
 * builds SectInfo, a case-insensitive table from section name to ESection. The s_ constants carry
 * section names without brackets, while the t_ constants and the unprefixed option names carry
 * tokens that callers compare against split input. Apart from the static initializer that fills
 * SectInfo, nothing here runs. Several constants share a value, such as t_MIN and t_MINUTES, so a
 * value alone does not tell which constant a caller meant.
 */
namespace LANNOLOR.Mike1D.ResultDataAccess.Swmm
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Every member is a const string or int except MAXTOKS, MAXLINE and SectInfo. Const values are
    /// copied into each place that uses them at compile time, so changing one takes effect only
    /// where the using code is rebuilt.
    /// </summary>
    internal static class SWMMKeywords
    {
        /// <summary>
        /// Shared upper bound; MAXLINE starts from it, giving 255 characters.
        /// </summary>
        public const int Max = 255;

        /// <summary>
        /// Unlike Max, these are ordinary static fields, neither const nor readonly, so their
        /// values are whatever was last assigned; they start at 40 and 255.
        /// </summary>
        public static int MAXTOKS = 40;     // max. items per line of input
        public static int MAXLINE = Max;   // max. characters in a line of input

        /// <summary>
        /// The separators are space, tab, newline and carriage return only. Tokens holding '-',
        /// '/', '#' or ',' therefore stay whole when input is split on them, so "FUNCTIONAL/DEPTH"
        /// and "H-W" each remain one token.
        /// </summary>
        public const string SEPSTR = " \t\n\r";  // token separator characters

        // Input data sections.
        public const string s_TITLE = "TITLE";
        /// <summary>
        /// Section-name values are uppercase and equal the constant name without its s_ prefix;
        /// SectInfo matches them ignoring case.
        /// </summary>
        public const string s_OPTIONS = "OPTIONS";
        public const string s_REPORT = "REPORT";
        /// <summary>
        /// REPORT_LISTS is keyed in SectInfo to the same ESection.REPORT as s_REPORT, so both names
        /// lead to one section value.
        /// </summary>
        public const string s_REPORT_LISTS = "REPORT_LISTS";
        public const string s_FILES = "FILES";
        public const string s_RAINGAGES = "RAINGAGES";
        public const string s_EVAPORATION = "EVAPORATION";
        public const string s_TEMPERATURE = "TEMPERATURE";
        public const string s_ADJUSTMENTS = "ADJUSTMENTS";
        public const string s_SUBCATCHMENTS = "SUBCATCHMENTS";
        public const string s_SUBAREAS = "SUBAREAS";
        public const string s_INFILTRATION = "INFILTRATION";
        public const string s_AQUIFERS = "AQUIFERS";
        public const string s_GROUNDWATER = "GROUNDWATER";
        /// <summary>
        /// GW and GROUNDWATER are separate SectInfo keys mapped to separate ESection values.
        /// </summary>
        public const string s_GW = "GW";
        public const string s_SNOWPACKS = "SNOWPACKS";
        public const string s_JUNCTIONS = "JUNCTIONS";
        public const string s_OUTFALLS = "OUTFALLS";
        public const string s_DIVIDERS = "DIVIDERS";
        public const string s_STORAGE = "STORAGE";
        public const string s_CONDUITS = "CONDUITS";
        public const string s_PUMPS = "PUMPS";
        public const string s_ORIFICES = "ORIFICES";
        public const string s_WEIRS = "WEIRS";
        public const string s_OUTLETS = "OUTLETS";
        public const string s_XSECTIONS = "XSECTIONS";
        public const string s_LOSSES = "LOSSES";
        public const string s_TRANSECTS = "TRANSECTS";
        /// <summary>
        /// TRANSECTS_GR has no SectInfo entry, so a lookup there finds nothing. The same holds for
        /// CONTROLS_RULES, GWF, CURVES_DATA, HYDROGRAPHS_DATA and both TIMESERIES_ variants.
        /// </summary>
        public const string s_TRANSECTS_GR = "TRANSECTS_GR";
        public const string s_CONTROLS = "CONTROLS";
        public const string s_CONTROLS_RULES = "CONTROLS_RULES";
        public const string s_POLLUTANTS = "POLLUTANTS";
        public const string s_LANDUSES = "LANDUSES";
        public const string s_COVERAGES = "COVERAGES";
        public const string s_BUILDUP = "BUILDUP";
        public const string s_WASHOFF = "WASHOFF";
        public const string s_TREATMENT = "TREATMENT";
        public const string s_DWF = "DWF";
        public const string s_GWF = "GWF";
        public const string s_PATTERNS = "PATTERNS";
        public const string s_INFLOWS = "INFLOWS";
        public const string s_LOADINGS = "LOADINGS";
        public const string s_CURVES = "CURVES";
        public const string s_CURVES_DATA = "CURVES_DATA";
        public const string s_RDII = "RDII";
        public const string s_HYDROGRAPHS = "HYDROGRAPHS";
        public const string s_HYDROGRAPHS_DATA = "HYDROGRAPHS_DATA";
        public const string s_TIMESERIES = "TIMESERIES";
        public const string s_TIMESERIES_RELATIVE = "TIMESERIES_RELATIVE";
        public const string s_TIMESERIES_ABSOLUTE = "TIMESERIES_ABSOLUTE";

        // Map data sections.
        public const string s_COORDINATES = "COORDINATES";
        /// <summary>
        /// Map sections are keyed in SectInfo the same way as input sections, each to its own
        /// ESection value.
        /// </summary>
        public const string s_VERTICES = "VERTICES";
        public const string s_TAGS = "TAGS";
        public const string s_POLYGONS = "POLYGONS";
        public const string s_SYMBOLS = "SYMBOLS";
        public const string s_LABELS = "LABELS";
        public const string s_BACKDROP = "BACKDROP";
        public const string s_MAP = "MAP";

        // LID data sections (Community version of SWMM only)
        public const string s_LID_CONTROLS = "LID_CONTROLS";
        /// <summary>
        /// Both LID section names appear in SectInfo, mapped to ESection.LID_CONTROLS and
        /// ESection.LID_USAGE.
        /// </summary>
        public const string s_LID_USAGE = "LID_USAGE";

        // flow units
        public const string t_CFS = "CFS";
        /// <summary>
        /// Ten flow-unit tokens, all uppercase and distinct, so any one input token matches at most
        /// one of them.
        /// </summary>
        public const string t_GPM = "GPM";
        public const string t_MGD = "MGD";
        public const string t_CMS = "CMS";
        public const string t_LPS = "LPS";
        public const string t_MLD = "MLD";
        public const string t_LPM = "LPM";
        public const string t_IMGD = "IMGD";
        public const string t_CMD = "CMD";
        public const string t_CMH = "CMH";

        // time units
        public const string t_SECONDS = "SEC";
        /// <summary>
        /// Time-unit values are cut to three letters, "HOU" rather than "HOURS", so a full word in
        /// input equals none of them unless compared by prefix. t_MINUTES holds the same "MIN" as
        /// t_MIN below.
        /// </summary>
        public const string t_MINUTES = "MIN";
        public const string t_HOURS = "HOU";
        public const string t_DAYS = "DAY";
        public const string t_AM = "AM";
        public const string t_PM = "PM";
        public const string t_DATE = "DATE";

        //Infiltration Options
        public const string t_HORTON = "HORTON";
        /// <summary>
        /// Option names join their words with underscores, so each is one token under SEPSTR.
        /// MODIFIED_HORTON ends with HORTON, so a suffix or substring test for HORTON would match
        /// both.
        /// </summary>
        public const string t_MODIFIED_HORTON = "MODIFIED_HORTON";
        public const string t_GREEN_AMPT = "GREEN_AMPT";
        public const string t_MODIFIED_GREEN_AMPT = "MODIFIED_GREEN_AMPT";
        public const string t_CURVE_NUMBER = "CURVE_NUMBER";

        //Flow Routing Options
        public const string t_KINWAVE = "KINWAVE";
        /// <summary>
        /// t_KINWAVE_Abbreviation holds "KW", the same value as t_KW, while t_DYNWAVE_Abbreviation
        /// holds "DW", which differs from t_DW's "D-W".
        /// </summary>
        public const string t_DYNWAVE = "DYNWAVE";
        public const string t_DYNWAVE_Abbreviation = "DW";
        public const string t_KINWAVE_Abbreviation = "KW";
        public const string t_STEADY = "STEADY";

        //Miscellaneous keywords
        public const string t_NO = "NO";
        /// <summary>
        /// t_Star in this group holds "*", the same value as t_IDEAL further down.
        /// </summary>
        public const string t_YES = "YES";
        public const string t_PARTIAL = "PARTIAL";
        public const string t_FULL = "FULL";
        public const string t_IGNORE = "IGNORE";
        public const string t_Star = "*";
        public const string t_SLOPE = "SLOPE";
        public const string t_FROUDE = "FROUDE";
        public const string t_BOTH = "BOTH";
        /// <summary>
        /// H-W and D-W keep their hyphens, which SEPSTR does not split on.
        /// </summary>
        public const string t_HW = "H-W";
        public const string t_DW = "D-W";
        public const string t_DEPTH = "DEPTH";
        public const string t_ELEVATION = "ELEVATION";
        public const string t_SLOT = "SLOT";
        public const string t_EXTRAN = "EXTRAN";
        public const string t_NONE = "NONE";
        public const string t_KW = "KW";
        public const string t_ON = "ON";
        public const string t_OFF = "OFF";
        public const string t_SIDE = "SIDE";
        public const string t_BOTTOM = "BOTTOM";
        public const string t_GRAVEL = "GRAVEL";
        public const string t_PAVED = "PAVED";

        public const string t_TRANSVERSE = "TRANSVERSE";
        public const string t_SIDEFLOW = "SIDEFLOW";
        /// <summary>
        /// V-NOTCH likewise keeps its hyphen as part of one token.
        /// </summary>
        public const string t_VNOTCH = "V-NOTCH";
        public const string t_TRAPEZOIDAL = "TRAPEZOIDAL";
        public const string t_ROADWAY = "ROADWAY";

        //Keywords used in REPORT command
        public const string t_ALL = "ALL";
        public const string t_LIST = "LIST";
        public const string t_USE = "USE";
        public const string t_SAVE = "SAVE";

        //Keywords used in AQUIFER command
        public const string t_MAX = "MAX";
        /// <summary>
        /// MIN equals t_MINUTES's value and t_IDEAL equals t_Star's, so each pair is
        /// interchangeable wherever only the string is compared.
        /// </summary>
        public const string t_MIN = "MIN";
        public const string t_IDEAL = "*";

        //Keywords used for the Statistics option.
        public const string t_INPUT = "INPUT";
        /// <summary>
        /// Most statistics tokens are repeated without the t_ prefix near the end of the class with
        /// identical values, for example t_FLOWSTATS and FLOWSTATS.
        /// </summary>
        public const string t_CONTINUITY = "CONTINUITY";
        public const string t_FLOWSTATS = "FLOWSTATS";
        public const string t_SUBCATCHMENTS = "SUBCATCHMENTS";
        public const string t_NODES = "NODES";
        public const string t_LINKS = "LINKS";
        public const string t_CONTROLS = "CONTROLS";
        public const string t_AVERAGES = "AVERAGES";

        //Keywords used in the TIMESERIES section
        public const string t_RAINFALL = "Rainfall";       // tag for Rainfall results data set
        public const string t_RUNOFF = "RUNOFF";        // tag for Runoff results data set
        public const string t_HOTSTART = "HOTSTART";      // tag for Continuity results data set
        public const string t_INFLOWS = "INFLOWS";       // tag for inflows results data set
        public const string t_RDII = "RDII";           // tag for rdii results data set
        public const string t_OUTFLOWS = "OUTFLOWS";      // tag for outflows results data set
        public const string t_SUBCATCHMENT = "SUBCATCHMENT"; // type of element a line of output data is associated with
        public const string t_NODE = "NODE";
        public const string t_LINK = "LINK";
        public const string t_FILE = "FILE";
        public const string t_TIMESERIES = "TIMESERIES";
        public const string t_INTENSITY = "INTENSITY";
        public const string t_VOLUME = "VOLUME";
        public const string t_CUMULATIVE = "CUMULATIVE";
        /// <summary>
        /// IN and MM are two-letter tokens; under a prefix test IN would also match the start of
        /// INFLOW, INPUT and INTENSITY.
        /// </summary>
        public const string t_IN = "IN";
        public const string t_MM = "MM";

        //Keywords used in the Event Statistics output
        public const string t_LATERAL = "LATERAL";
        public const string t_DEEP = "DEEP";

        //Keywords used in the VALID_ROUTING section (for hotstart files)
        public const string t_CONSTANT = "CONSTANT";
        public const string t_MONTHLY = "MONTHLY";

        /// <summary>
        /// t_TEMPERATURE has the same value as s_TEMPERATURE, and t_DRY_ONLY the same as DRY_ONLY
        /// further down.
        /// </summary>
        public const string t_TEMPERATURE = "TEMPERATURE";
        public const string t_RECOVERY = "RECOVERY";
        public const string t_DRY_ONLY = "DRY_ONLY";

        public const string t_WINDSPEED = "WINDSPEED";
        public const string t_SNOWMELT = "SNOWMELT";
        public const string t_ADC = "ADC";
        public const string t_IMPERVIOUS = "IMPERVIOUS";
        public const string t_PERVIOUS = "PERVIOUS";
        public const string t_PLOWABLE = "PLOWABLE";
        public const string t_REMOVAL = "REMOVAL";
        public const string t_OUTLET = "OUTLET";
        public const string t_FREE = "FREE";
        public const string t_NORMAL = "NORMAL";
        public const string t_FIXED = "FIXED";
        public const string t_TIDAL = "TIDAL";
        public const string t_OVERFLOW = "OVERFLOW";
        public const string t_CUTOFF = "CUTOFF";

        //Pump curve types
        public const string t_TABULAR = "TABULAR";
        /// <summary>
        /// Curve-type values hold a '/' inside, so "TABULAR/HEAD" is one token under SEPSTR.
        /// Splitting it on '/' would give TABULAR and HEAD, both of which are also defined as
        /// separate constants.
        /// </summary>
        public const string t_WEIR = "WEIR";
        public const string t_FUNCTIONAL = "FUNCTIONAL";
        public const string t_FUNCTIONALDEPTH = "FUNCTIONAL/DEPTH";
        public const string t_TABULARDEPTH = "TABULAR/DEPTH";
        public const string t_TABULARHEAD = "TABULAR/HEAD";
        public const string t_FUNCTIONALHEAD = "FUNCTIONAL/HEAD";

        // shape curve types
        public const string t_NC = "NC";
        public const string t_X1 = "X1";
        public const string t_GR = "GR";

        // rule tokens
        public const string t_RULE = "RULE";
        /// <summary>
        /// Rule tokens are uppercase words, except the comparison operators that end the group.
        /// </summary>
        public const string t_ACTION = "ACTION";
        public const string t_PRIORITY = "PRIORITY";
        public const string t_IF = "IF";
        public const string t_AND = "AND";
        public const string t_OR = "OR";
        public const string t_THEN = "THEN";
        public const string t_ELSE = "ELSE";
        public const string t_PUMP = "PUMP";
        public const string t_ORIFICE = "ORIFICE";
        public const string t_SIMULATION = "SIMULATION";
        public const string t_HEAD = "HEAD";
        public const string t_INFLOW = "INFLOW";
        public const string t_FLOW = "FLOW";
        public const string t_STATUS = "STATUS";
        public const string t_SETTING = "SETTING";
        public const string t_TIME = "TIME";
        public const string t_CLOCKTIME = "CLOCKTIME";
        public const string t_EQ = "=";
        /// <summary>
        /// The operators share leading characters: "&lt;" begins "&lt;=" and "&lt;&gt;", and "&gt;"
        /// begins "&gt;=". A prefix match therefore has to try the two-character forms first.
        /// </summary>
        public const string t_NONEQ = "<>";
        public const string t_LESS = "<";
        public const string t_LESSEQ = "<=";
        public const string t_GREAT = ">";
        public const string t_GREATEQ = ">=";

        // shape curve types
        public const string t_CIRCULAR = "CIRCULAR";
        /// <summary>
        /// Shape names use underscores inside a name, so each is one token; FILLED_CIRCULAR is a
        /// shape name too but sits in the misc group below.
        /// </summary>
        public const string t_RECT_CLOSED = "RECT_CLOSED";
        public const string t_RECT_OPEN = "RECT_OPEN";
        public const string t_TRIANGULAR = "TRIANGULAR";
        public const string t_HORIZ_ELLIPSE = "HORIZ_ELLIPSE";
        public const string t_VERT_ELLIPSE = "VERT_ELLIPSE";
        public const string t_ARCH = "ARCH";
        public const string t_PARABOLIC = "PARABOLIC";
        public const string t_POWER = "POWER";
        public const string t_RECT_TRIANGULAR = "RECT_TRIANGULAR";
        public const string t_RECT_ROUND = "RECT_ROUND";
        public const string t_MODBASKETHANDLE = "MODBASKETHANDLE";
        public const string t_EGG = "EGG";
        public const string t_HORSESHOE = "HORSESHOE";
        public const string t_GOTHIC = "GOTHIC";
        public const string t_CATENARY = "CATENARY";
        public const string t_SEMIELLIPTICAL = "SEMIELLIPTICAL";
        public const string t_BASKETHANDLE = "BASKETHANDLE";
        public const string t_SEMICIRCULAR = "SEMICIRCULAR";
        public const string t_IRREGULAR = "IRREGULAR";

        // Infiltration curve types
        public const string t_POW = "POW";
        /// <summary>
        /// "POW" is a prefix of t_POWER's "POWER" among the shapes, so only an exact comparison
        /// tells them apart.
        /// </summary>
        public const string t_EXP = "EXP";
        public const string t_SAT = "SAT";
        public const string t_EXT = "EXT";
        public const string t_AREA = "AREA";

        // Runoff quality types
        public const string t_CURB = "CURB";
        public const string t_RC = "RC";
        public const string t_EMC = "EMC";
        public const string t_DAILY = "DAILY";
        public const string t_HOURLY = "HOURLY";
        public const string t_WEEKEND = "WEEKEND";
        public const string t_CONCEN = "CONCEN";
        public const string t_MASS = "MASS";

        //Keywords used in SUBCATCHMENTS section.
        public const string t_POLLUTANT = "POLLUTANT";

        // Misc keywords
        public const string t_RELATIVE = "RELATIVE";
        /// <summary>
        /// t_UNITS holds "UNITS", while the option constant UNITS below holds "FLOW_UNITS", so the
        /// two are not interchangeable.
        /// </summary>
        public const string t_ABSOLUTE = "ABSOLUTE";
        public const string t_FEET = "FEET";
        public const string t_METERS = "METERS";
        public const string t_DEGREES = "DEGREES";
        public const string t_DIMENSIONS = "DIMENSIONS";
        public const string t_UNITS = "UNITS";
        public const string t_OFFSET = "OFFSET";
        public const string t_SCALING = "SCALING";
        public const string t_FILLED_CIRCULAR = "FILLED_CIRCULAR";
        public const string t_DUMMY = "DUMMY";
        public const string t_CUSTOM = "CUSTOM";
        public const string t_FORCE_MAIN = "FORCE_MAIN";

        // Quality units
        public const string t_MGL = "MG/L";
        /// <summary>
        /// Quality-unit tokens contain '/' and, for t_CPL, '#'; SEPSTR leaves both in place.
        /// </summary>
        public const string t_UGL = "UG/L";
        public const string t_CPL = "#/L";

        // Months
        public const string t_JAN = "JAN";
        /// <summary>
        /// Twelve three-letter month tokens in calendar order.
        /// </summary>
        public const string t_FEB = "FEB";
        public const string t_MAR = "MAR";
        public const string t_APR = "APR";
        public const string t_MAY = "MAY";
        public const string t_JUN = "JUN";
        public const string t_JUL = "JUL";
        public const string t_AUG = "AUG";
        public const string t_SEP = "SEP";
        public const string t_OCT = "OCT";
        public const string t_NOV = "NOV";
        public const string t_DEC = "DEC";

        // Hydrograph response units
        public const string t_STORAGE = "STORAGE";
        /// <summary>
        /// t_STORAGE repeats s_STORAGE's value. PUMP1 to PUMP4 all begin with t_PUMP's "PUMP", so a
        /// prefix test for PUMP matches them too.
        /// </summary>
        public const string t_DIVIDER = "DIVIDER";
        public const string t_PUMP1 = "PUMP1";
        public const string t_PUMP2 = "PUMP2";
        public const string t_PUMP3 = "PUMP3";
        public const string t_PUMP4 = "PUMP4";
        public const string t_RATING = "RATING";
        public const string t_CONTROL = "CONTROL";

        public const string t_SHAPE = "SHAPE";

        public const string t_Short = "Short";
        /// <summary>
        /// Short, Medium and Long are mixed case, like t_RAINFALL, so an ordinal comparison needs
        /// that exact casing.
        /// </summary>
        public const string t_Medium = "Medium";
        public const string t_Long = "Long";

        public const string t_BC = "BC";
        public const string t_RG = "RG";
        public const string t_IT = "IT";
        public const string t_PP = "PP";
        public const string t_RB = "RB";
        public const string t_RD = "RD";
        public const string t_VS = "VS";

        // External Inflow Time Series Arguments.
        public const string t_CONDUCTIVITY = "CONDUCTIVITY";

        /// <summary>
        /// t_EVAPORATION and t_HYDROGRAPHS repeat the values of s_EVAPORATION and s_HYDROGRAPHS.
        /// </summary>
        public const string t_EVAPORATION = "EVAPORATION";
        public const string t_TEMPDIR = "TEMPDIR";
        public const string t_HYDROGRAPHS = "HYDROGRAPHS";
        public const string t_SOIL = "SOIL";
        public const string t_SURFACE = "SURFACE";
        public const string t_DRAINMAT = "DRAINMAT";
        public const string t_DRAIN = "DRAIN";
        public const string t_PAVEMENT = "PAVEMENT";

        // Analysis_Option keywords
        public const string UNITS = "FLOW_UNITS";
        /// <summary>
        /// Option-name constants drop the t_ prefix and equal their own names, except UNITS above,
        /// whose value is FLOW_UNITS; INFILTRATION repeats s_INFILTRATION.
        /// </summary>
        public const string INFILTRATION = "INFILTRATION";
        public const string ALLOW_PONDING = "ALLOW_PONDING";
        public const string FLOW_ROUTING = "FLOW_ROUTING";
        public const string START_DATE = "START_DATE";
        public const string START_TIME = "START_TIME";
        public const string END_DATE = "END_DATE";
        public const string END_TIME = "END_TIME";
        public const string REPORT_START_DATE = "REPORT_START_DATE";
        public const string REPORT_START_TIME = "REPORT_START_TIME";
        public const string DRY_DAYS = "DRY_DAYS";
        public const string WET_STEP = "WET_STEP";
        public const string DRY_STEP = "DRY_STEP";
        public const string ROUTING_STEP = "ROUTING_STEP";
        public const string REPORT_STEP = "REPORT_STEP";
        public const string INERTIAL_DAMPING = "INERTIAL_DAMPING";
        public const string VARIABLE_STEP = "VARIABLE_STEP";
        public const string LENGTHENING_STEP = "LENGTHENING_STEP";
        public const string MIN_SURFAREA = "MIN_SURFAREA";
        public const string COMPATIBILITY = "COMPATIBILITY";
        public const string SWEEP_START = "SWEEP_START";
        public const string SWEEP_END = "SWEEP_END";
        public const string SKIP_STEADY_STATE = "SKIP_STEADY_STATE";
        public const string IGNORE_RAINFALL = "IGNORE_RAINFALL";
        public const string IGNORE_ROUTING = "IGNORE_ROUTING";
        public const string IGNORE_QUALITY = "IGNORE_QUALITY";
        public const string IGNORE_SNOWMELT = "IGNORE_SNOWMELT";
        public const string IGNORE_GROUNDWATER = "IGNORE_GROUNDWATER";
        public const string IGNORE_RDII = "IGNORE_RDII";
        public const string NORMAL_FLOW_LIMITED = "NORMAL_FLOW_LIMITED";
        public const string FORCE_MAIN_EQUATION = "FORCE_MAIN_EQUATION";
        public const string LINK_OFFSETS = "LINK_OFFSETS";
        public const string MIN_SLOPE = "MIN_SLOPE";

        public const string MINIMUM_STEP = "MINIMUM_STEP";

        /// <summary>
        /// These names use underscores throughout, so each is a single SEPSTR token.
        /// </summary>
        public const string THREADS = "THREADS";
        public const string RULE_STEP = "RULE_STEP";
        public const string SURCHARGE_METHOD = "SURCHARGE_METHOD";
        public const string MAX_TRIALS = "MAX_TRIALS";
        public const string HEAD_TOLERANCE = "HEAD_TOLERANCE";
        public const string SYS_FLOW_TOL = "SYS_FLOW_TOL";
        public const string LAT_FLOW_TOL = "LAT_FLOW_TOL";

        // Table indexes into time series summary results
        public const string INPUT = "INPUT";

        /// <summary>
        /// These unprefixed names repeat t_INPUT, t_CONTROL, t_AVERAGES, t_CONTINUITY, t_FLOWSTATS,
        /// t_CONTROLS, t_SUBCATCHMENTS, t_LINKS and t_DRY_ONLY with identical values. CONTROL and
        /// CONTROLS differ by one letter, so a prefix test for CONTROL matches both.
        /// </summary>
        public const string CONTROL = "CONTROL";
        public const string AVERAGES = "AVERAGES";
        public const string CONTINUITY = "CONTINUITY";
        public const string FLOWSTATS = "FLOWSTATS";
        public const string CONTROLS = "CONTROLS";
        public const string SUBCATCHMENTS = "SUBCATCHMENTS";
        public const string LINKS = "LINKS";
        public const string DRY_ONLY = "DRY_ONLY";

        /// <summary>
        /// Maps a section name, without brackets, to its ESection; the comparer ignores case, so
        /// "junctions" finds ESection.JUNCTIONS. The initializer calls Add, so two keys equal apart
        /// from case would throw, and the first use of SectInfo or another static field would then
        /// fail with TypeInitializationException. TryGetValue returns false for names absent here,
        /// and the indexer throws KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<string, ESection> SectInfo = new Dictionary<string, ESection>(StringComparer.OrdinalIgnoreCase)
        {
            { s_TITLE, ESection.TITLE },
            { s_OPTIONS, ESection.OPTIONS },
            { s_REPORT, ESection.REPORT },
            { s_REPORT_LISTS, ESection.REPORT },
            { s_FILES, ESection.FILES },
            { s_RAINGAGES, ESection.RAINGAGES },
            { s_EVAPORATION, ESection.EVAPORATION },
            { s_TEMPERATURE, ESection.TEMPERATURE },
            { s_ADJUSTMENTS, ESection.ADJUSTMENTS },
            { s_SUBCATCHMENTS, ESection.SUBCATCHMENTS },
            { s_SUBAREAS, ESection.SUBAREAS },
            { s_INFILTRATION, ESection.INFILTRATION },
            { s_AQUIFERS, ESection.AQUIFERS },
            { s_GROUNDWATER, ESection.GROUNDWATER },
            { s_GW, ESection.GW },
            { s_SNOWPACKS, ESection.SNOWPACKS },
            { s_JUNCTIONS, ESection.JUNCTIONS },
            { s_OUTFALLS, ESection.OUTFALLS },
            { s_DIVIDERS, ESection.DIVIDERS },
            { s_STORAGE, ESection.STORAGE },
            { s_CONDUITS, ESection.CONDUITS },
            { s_PUMPS, ESection.PUMPS },
            { s_ORIFICES, ESection.ORIFICES },
            { s_WEIRS, ESection.WEIRS },
            { s_OUTLETS, ESection.OUTLETS },
            { s_XSECTIONS, ESection.XSECTIONS },
            { s_LOSSES, ESection.LOSSES },
            { s_TRANSECTS, ESection.TRANSECTS },
            { s_CONTROLS, ESection.CONTROLS },
            { s_POLLUTANTS, ESection.POLLUTANTS },
            { s_LANDUSES, ESection.LANDUSES },
            { s_COVERAGES, ESection.COVERAGES },
            { s_BUILDUP, ESection.BUILDUP },
            { s_WASHOFF, ESection.WASHOFF },
            { s_TREATMENT, ESection.TREATMENT },
            { s_DWF, ESection.DWF },
            { s_PATTERNS, ESection.PATTERNS },
            { s_INFLOWS, ESection.INFLOWS },
            { s_LOADINGS, ESection.LOADINGS },
            { s_CURVES, ESection.CURVES },
            { s_RDII, ESection.RDII },
            { s_HYDROGRAPHS, ESection.HYDROGRAPHS },
            { s_TIMESERIES, ESection.TIMESERIES },

            { s_COORDINATES, ESection.COORDINATES },
            { s_VERTICES, ESection.VERTICES },
            { s_TAGS, ESection.TAGS },
            { s_POLYGONS, ESection.POLYGONS },
            { s_SYMBOLS, ESection.SYMBOLS },
            { s_LABELS, ESection.LABELS },
            { s_BACKDROP, ESection.BACKDROP },
            { s_MAP, ESection.MAP },
            { s_LID_CONTROLS, ESection.LID_CONTROLS },
            { s_LID_USAGE, ESection.LID_USAGE },
        };
    }
}
