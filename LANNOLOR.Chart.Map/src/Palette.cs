using System;
using System.Linq;
using LANNOLOR.Generic.MikeZero.EUM;
using System.Drawing;
using System.Xml.Serialization;

using LANNOLOR.PFS;

namespace LANNOLOR.Chart.Map
{
    /// <summary>
    /// Color Palette
    /// </summary>
    public partial class Palette : IDisposable
    {
        private unsafe CMzPalette* _palette;      // pointer to C-structure
        /// <summary>
        /// When this is false, a theme or an overlay owns the native palette and Release must not
        /// free it.
        /// </summary>
        private bool _mustDelete;               // is this object responsible for deleting the structure when die?

        /// <summary>
        /// Palette constructor
        /// </summary>
        unsafe internal Palette(CMzPalette* palette, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool mustDelete)
        {
            _palette = palette;
            _mustDelete = mustDelete;
        }

        /// <summary>
        /// SetMustDelete
        /// </summary>
        internal void SetMustDelete([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool mustDelete)
        {
            _mustDelete = mustDelete;
        }

        /// <summary>
        /// Converts a color referenced in a MIKE 3 or 2 integer to a .NET Color value
        /// </summary>
        internal static Color ToColor(uint c)
        {
            // The colour integer is laid out as 0x00BBGGRR: red in the low byte, then green, then
            // blue. For example, 0x00FF8000 gives R=0, G=128, B=255.
            int r = (byte)c;
            int g = (byte)(c >> 8);
            int b = (byte)(c >> 16);
            // Alpha is always 255 here, because the integer format has no alpha byte.
            return Color.FromArgb(r, g, b);
        }
        /// <summary>
        /// Converts a .NET Color object to a color referenced in a MIKE 3 or 2 color integer
        /// </summary>
        internal static uint ToColorRef(Color color)
        {
            // This is the inverse of ToColor, and alpha is dropped. For example, R=0, G=128, B=255
            // gives 0x00FF8000.
            uint blueGreen;
            int greenShifted = ((int)color.G) << 8;
            blueGreen = ((uint)color.B << 16) + (uint)greenShifted;
            return color.R + blueGreen;
        }

        /// <summary>
        /// Destroy
        /// </summary>
        private void Destroy()
        {
            Release();
        }

        /// <summary>
        /// Delete all the colors
        /// </summary>
        public void DeleteContents()
        {
            unsafe
            {
                LANNOLOR.Chart.Map.Module1.adt(_palette);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// This must always be called after range scalar values are explicitly specified to set 
        /// up internal color lookup buckets. If a color palette is assigned to an overlay and color lookup is
        /// obtained from the overlay then call override is made automatically so this needs not be explicitly called.
        /// </summary>
        /// <param name="max"></param>
        /// <param name="min"></param>
        public void GenerateValuesIfAutoScaled(double max, double min)
        {
            unsafe
            {
                // The argument order is max then min. Passing them the other way round gives the
                // native side an inverted range.
                LANNOLOR.Chart.Map.Module1.ads(_palette, max, min);
            }
            GC.KeepAlive(this);
        }


        /// <summary>
        /// Tells if the color palette type generates a color table based on checking min/max values read from a map data.
        /// I.e. if the palette is of type CMzPlalette::LINEAR_AUTO or CMzPalette::LANDWATER_AUTO
        /// </summary>
        /// <returns></returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool IsAutoScaled()
        {
            unsafe
            {
                int result;
                // The native int is turned into a strict true or false, so any non-zero result
                // means true.
                if (0 == Module1.adr(_palette))
                {
                    result = 0;
                }
                else
                {
                    result = 1;
                }
                GC.KeepAlive(this);
                return (byte)result != 0;
            }
        }

        /// <summary>
        /// Tells if there is a special color used for land
        /// </summary>
        /// <returns></returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool IsLandIncluded()
        {
            unsafe
            {
                int result;
                if (0 == Module1.adq(_palette))
                {
                    result = 0;
                }
                else
                {
                    result = 1;
                }
                GC.KeepAlive(this);
                return (byte)result != 0;
            }
        }

        /// <summary>
        /// Checks whether a value would be colored as land
        /// </summary>
        /// <param name="fValue"></param>
        /// <returns></returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool IsLandValue(float fValue)
        {
            unsafe
            {
                int result;
                if (0 == Module1.adp(_palette, fValue))
                {
                    result = 0;
                }
                else
                {
                    result = 1;
                }
                GC.KeepAlive(this);
                return (byte)result != 0;

            }
        }

        /// <summary>
        /// Get/set the number of colors of this palette
        /// </summary>
        public int ColorCount
        {
            get
            {
                unsafe
                {
                    var retVal = Module1.adl(_palette);
                    GC.KeepAlive(this);
                    return retVal;
                }
            }
            set
            {
                unsafe
                {
                    // Changing the count resizes the palette on the native side. Set range values
                    // after this, not before.
                    Module1.adk(_palette, value);
                }
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Get/set type of palette to be used
        /// </summary>
        public EPaletteType PaletteType
        {
            get
            {
                unsafe
                {
                    var retVal = (EPaletteType)Module1.adj(_palette);
                    GC.KeepAlive(this);
                    return retVal;
                }
            }
            set
            {
                unsafe
                {
                    // The managed EPaletteType values must stay numerically equal to the native
                    // CMzPalette.EPaletteType.
                    Module1.adi(_palette, (CMzPalette.EPaletteType)value);
                }
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Get/set whether the autoscaled palette tries to make the range limits nice 
        /// numbers. If this property is set maximum and minimum range limits are snapped to the nearest 
        /// range limit set in the pfs file for the specific presentation type as associated with 
        /// the MzTheme that is used
        /// </summary>
        public bool NiceAutoScaleValues
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                unsafe
                {
                    int result;
                    if (0 == Module1.adh(_palette))
                    {
                        result = 0;
                    }
                    else
                    {
                        result = 1;
                    }
                    GC.KeepAlive(this);
                    return (byte)result != 0;
                }
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                unsafe
                {
                    // The native flag is an int, passed as 1 for true and 0 for false.
                    Module1.adg(_palette, (value) ? (1) : (0));
                }
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Get/set the color used for land
        /// </summary>
        public Color LandColor
        {
            get
            {
                unsafe
                {
                    var cClr = Module1.adf(_palette);
                    Color c = ToColor(cClr);
                    GC.KeepAlive(this);
                    return c;
                }
            }
            set
            {
                unsafe
                {
                    // The colour's alpha channel is lost in the conversion, so reading LandColor
                    // back always gives full opacity.
                    uint cVal = ToColorRef(value);
                    Module1.ade(_palette, cVal);
                }
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Get/set the value that increases or decrease landmask. If palette type is FIXED the use is: 
        /// For col=0 to paletteLimits()-1
        ///	   if ( (value > col*spacing+landValue()) && (value<=(col+1)*spacing+landValue()) take col)
        /// For LAND_AUTO
        /// For col=1 to paletteLimits()
        ///	   if ( (value > col*spacing+invMin()+landValue()) && (value<=(col+1)*spacing+invMin()+landValue())) take col)
        /// </summary>
        public float LandValue
        {
            get
            {
                unsafe
                {
                    var result = Module1.adc(_palette);
                    GC.KeepAlive(this);
                    return result;
                }
            }
            set
            {
                unsafe
                {
                    Module1.adb(_palette, value);
                }
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Get/set whether land should be the bands above or below the palette. 
        /// A palette with one single color and a landValue leads to the use of 3 colors. 
        /// </summary>
        public bool LandAbove
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                unsafe
                {
                    int result;
                    if (0 == Module1.ada(_palette))
                    {
                        result = 0;
                    }
                    else
                    {
                        result = 1;
                    }
                    GC.KeepAlive(this);
                    return (byte)result != 0;
                }
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                unsafe
                {
                    Module1.acz(_palette, (value) ? (1) : (0));
                }
                GC.KeepAlive(this);

            }
        }

        /// <summary>
        /// Get/set the color used to field delete values in the data
        /// </summary>
        public Color DeleteColor
        {
            get
            {
                unsafe
                {
                    var cClr = Module1.acy(_palette);
                    Color c = ToColor(cClr);
                    GC.KeepAlive(this);
                    return c;
                }
            }
            set
            {
                unsafe
                {
                    uint cVal = ToColorRef(value);
                    Module1.acx(_palette, cVal);
                }
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Get/set whether the colors should be ignored. The colors are 
        /// locked when the locked flag is set. This flag may typically be set when the color palette object is retrieved
        /// from a presentation type in an MzTheme to allow the colors to differ from the ones specified in 
        /// the actual color palette if need be.
        /// NB: Not implented in the Map Info classes.
        /// </summary>
        public bool Locked
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                unsafe
                {
                    int result;
                    if (0 == Module1.acw(_palette))
                    {
                        result = 0;
                    }
                    else
                    {
                        result = 1;
                    }
                    GC.KeepAlive(this);
                    return (byte)result != 0;
                }
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                unsafe
                {
                    Module1.acv(_palette, (value) ? 1 : 0);
                }
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Get/set whether the colors should be interpreted as being at the upper level value or the lower
        /// of the ranges. Hence, the colors in 2 consequtive occupied color ranges are not necessarily the same for
        /// all colors. E.g. if the color changes in the value 10 both color R10/G10/B10 and 
        /// R09/G09/B09 are occupied. The showTopmost value switch whether the lower colors are used 
        /// for this range, that is up to and including the value 10.0, or whether the upper colors 
        /// are used that is from higher than 09.9 up to and including 10.0. In EU Web interface this 
        /// switch is used to define the exact dredge depth. The actual range specified in the MzPalette 
        /// always starts just above the min value./// 
        /// </summary>
        public bool ShowTopmostValue
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                unsafe
                {
                    int result;
                    if (0 == Module1.acu(_palette))
                    {
                        result = 0;
                    }
                    else
                    {
                        result = 1;
                    }
                    GC.KeepAlive(this);
                    return (byte)result != 0;
                }
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                unsafe
                {
                    Module1.act(_palette, (value) ? (1) : (0));
                }
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// ReadPaletteFromPfs
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool ReadPaletteFromPfs(PFSSection section)
        {
            // The raw node pointer belongs to the PFS section. The section must stay alive and
            // unchanged until the native read returns.
            IntPtr p = section.GetInternalPfsNodePointer();
            unsafe
            {
                int result;
                if (0 == Module1.acs(_palette, p.ToPointer()))
                {
                    result = 0;
                }
                else
                {
                    result = 1;
                }
                GC.KeepAlive(this);
                return (byte)result != 0;
            }
        }

        /// <summary>
        /// Constructs a palette object from the content of a PFSSection assumed to contain the palette. Throws an exception if it is not
        /// possible to read a color palette from the section.
        /// </summary>
        /// <param name="section"></param>
        /// <returns></returns>
        public static Palette ReadFromPfs(PFSSection section)
        {
            // This uses a parameterless constructor that is not shown in this file. If the read
            // fails, the exception is thrown and the palette is never disposed, so its native
            // memory is left to the finalizer.
            Palette palette = new Palette();
            bool retVal = palette.ReadPaletteFromPfs(section);
            if (!retVal)
            {
                throw (new Exception("Cannot read palette from PFS section"));
            }
            return palette;
        }

        /// <summary>
        /// WritePaletteToPfs
        /// </summary>
        public void WritePaletteToPfs(PFSBuilder builder)
        {
            IntPtr p = builder.GetInternalHandlePointer();
            unsafe
            {
                // The builder's handle is passed on unchecked. The builder must be open and
                // positioned where the palette section should be written.
                Module1.acr(_palette, (void*)p);
            }
            GC.KeepAlive(this);
        }

        #region IDisposable
        /// <summary>
        /// Palette
        /// </summary>
        internal unsafe CMzPalette* CGetPalette() { return _palette; }

        /// <summary>
        /// ~Palette
        /// </summary>
        ~Palette()
        {
            Dispose(false);
        }
        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="A_0"></param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                Release();
            }
            else
            {
                Release();
            }
        }
        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion

        /// <summary>
        /// Palette Type
        /// </summary>
        public enum EPaletteType
        {
            /// <summary>
            /// These values must match the native CMzPalette.EPaletteType numbering, because
            /// properties cast between the two enums.
            /// </summary>
            LinearAuto = 0,
            Fixed = 1,
            LandWaterAuto = 2,
            LandWaterFixed = 3,
            AngleFixed = 4
        }
    }
}
