using System;
using System.Linq;
using LANNOLOR.Generic.MikeZero.EUM;
using System.Drawing;
using System.Runtime.InteropServices;

namespace LANNOLOR.Chart.Map
{
    /// <summary>
    /// Color Ramps
    /// </summary>
    public abstract partial class ZOverlay : Overlay
    {
        internal abstract unsafe CMzZOverlay* CGetZOverlay();

        /// <summary>
        /// PreRender
        /// </summary>
        public void PreRender()
        { 
            unsafe
            {
                // This lets the native overlay prepare palette and range data before drawing.
                Module1.afy(CGetZOverlay());
            }
            GC.KeepAlive(this);
        }
        private Palette _palette = null;
        /// <summary>
        /// Get/set the palette to be used for this overlay
        /// </summary>
        public Palette Palette
        {
            get
            {
                return GetCurrentPalette();
            }
            set
            {
                SwapCurrentPalette(value);
            }
        }

        /// <summary>
        /// Get/set enable display of nice number instead of fixed color bands in the palette
        /// </summary>
        public bool EnableNiceValue
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                unsafe
                {
                    int dRtn;
                    if (0 == Module1.afx(CGetZOverlay()))
                    {
                        dRtn = 0;
                    }
                    else
                    {
                        dRtn = 1;
                    }
                    GC.KeepAlive(this);
                    return ((byte)dRtn) != 0;
                }
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                unsafe
                {
                    // The native setter takes both flags at once. The current fill-from-top value
                    // is read back and passed again so that it is not reset.
                    Module1.afw(CGetZOverlay(), value ? 1 : 0, Module1.afv(CGetZOverlay()));
                }
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Get/set enable display of nice numbers exceeding the palette range
        /// </summary>
        public bool EnableNiceValueExtendedScale
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                unsafe
                {
                    int dRtn;
                    if (0 == Module1.afu(CGetZOverlay()))
                    {
                        dRtn = 0;
                    }
                    else
                    {
                        dRtn = 1;
                    }
                    GC.KeepAlive(this);
                    return ((byte)dRtn) != 0;
                }
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                unsafe
                {
                    Module1.aft(CGetZOverlay(), value ? 1 : 0);
                }
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Get/set whether the interpolation should be done from the lowest or the highest fixed or nice range limit,
        /// e.g. Palette[100,200,100].FillFromTop == true shades from 200 downwards while Palette[100,200,100].FillFromTop == false
        /// shades from 100 upwards
        /// </summary>
        public bool FillFromTop
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                unsafe
                {
                    int rst;
                    rst = Module1.afv(CGetZOverlay());
                    GC.KeepAlive(this);
                    if (0 == rst)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                unsafe
                {
                    // This is the mirror of EnableNiceValue: the nice flag is read first so that
                    // setting fill direction keeps it.
                    int iNice = Module1.afx(CGetZOverlay());
                    int iFill = ((value) ? 1 : 0);
                    Module1.afw(CGetZOverlay(),iNice,iFill);
                }
                GC.KeepAlive(this);
            }
            
        }

        

        /// <summary>
        /// Splicing Color Ramps
        /// </summary>
        /// <example>
        /// Below is a graphic where the 
        /// top is a rainbow color ramp,the middle is a black (gray) color ramp 
        /// created via the use of headings and the bottom
        /// is a black color ramp created via use of enteries into a array.
        /// <img src="../../Images/SplicingColorRamps.png"/>
        /// </example>
        public enum EColorRamp
        {
            /// <summary>
            /// Palette
            /// </summary>
            Palette = 0,
            /// <summary>
            /// Rainbow
            /// </summary>
            Rainbow = 1,
            /// <summary>
            /// Topographic
            /// </summary>
            Topographic = 2,
            /// <summary>
            /// Seismic
            /// </summary>
            Seismic = 3,
            /// <summary>
            /// Grayscale
            /// </summary>
            Grayscale = 4,
            /// <summary>
            /// Light2DarkBlue
            /// </summary>
            Light2DarkBlue = 5,
            /// <summary>
            /// Dark2LightBlue
            /// </summary>
            Dark2LightBlue = 6,
            /// <summary>
            /// MudSpectrum
            /// </summary>
            MudSpectrum = 7,
            /// <summary>
            /// CodeValue
            /// </summary>
            CodeValue = 8,
            /// <summary>
            /// Cyclic color. Good for direction or other cyclic vars.
            /// </summary>
            RainbowCyclic = 9,
        }

        /// <summary>
        /// Get/set type of draw in terms of colors at the moment fcolors, gray, no-fill,non-lit gray or blackpoints
        /// </summary>
        public EDrawColorType ShadingColorType
        {
            get
            {
                unsafe
                {
                    var rst = Module1.afs(CGetZOverlay());
                    GC.KeepAlive(this);
                    return (EDrawColorType)rst;
                }
            }
            set
            {
                unsafe
                {
                    // Managed EDrawColorType must match CMzImage.EDrawColorType numerically.
                    Module1.afr(CGetZOverlay(), (CMzImage.EDrawColorType)value);
                }
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Get/set intensity between 0.0 and 1.0 where 1.0 is fully visible
        /// </summary>
        public float TransparencyIntensity
        {
            get
            {
                unsafe
                {
                    var rst = Module1.afq(CGetZOverlay());
                    GC.KeepAlive(this); 
                    return rst;
                }
            }
            set
            {
                unsafe
                {
                    // The expected range is 0.0 to 1.0, but no clamping happens here, so values
                    // outside it go to native code unchanged.
                    Module1.afp(CGetZOverlay(), value);
                }
                GC.KeepAlive(this);
            }
        }

    }
}
