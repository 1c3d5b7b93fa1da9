using System;
using System.Collections.Generic;
using ATL;
using LANNOLOR.Generic.MikeZero.EUM;
using System.Windows;
using System.Drawing;

namespace LANNOLOR.Chart.Map
{
    /// <summary>
    /// Encapsulates a Mike 3 MzChart graph object
    /// </summary>
    public partial class Chart : IDisposable
    {
        private unsafe CMzChartContainer* _chartC;                 // pointer to C structure
        private unsafe CMzChart* _chart;                  // pointer to C structure
        private int _nWidth;                            // image width in pixels
        private int _nHeight;                           // image height in pixels
        /// <summary>
        /// When this is false, Draw turns every pixel of the background colour transparent in the
        /// rendered image.
        /// </summary>
        private bool _bFillBackground;                  // fill whole image - don't turn background transparent
        private Color _backgroundColor;                  // background color of this image
        private List<Overlay> _overlays;            // list of overlay graphic objects to be drawn on this map image

        /// <summary>
        /// Initializes the MzChart object. 
        /// NB: MUST be called a single time!
        /// </summary>
        public static void Init()
        {
            // This sets up native state for the whole process. Call it once, before creating any
            // Chart.
            Module1.cwInit();
        }

        /// <summary>
        /// Destroy
        /// </summary>
        private void Destroy()
        {
            Release();
        }

        /// <summary>
        /// Default constructor that creates a 1024 pixel x 1024 pixel raster image and 
        /// a coordinate system that spans the whole x and y ranges.
        /// </summary>
        public Chart()
            : this(1024, 1024)
        {
        }

        /// <summary>
        /// Teardown
        /// </summary>
        private void Teardown()
        {
            Release();
        }

        /// <summary>
        /// Set the size of the chart in pixels
        /// </summary>
        public void SetSize(int nWidth, int nHeight)
        {
            // This only records the size. It takes effect at the next DrawBitmap, and Draw and
            // DrawG overwrite it with the bitmap's own size.
            _nWidth = nWidth;
            _nHeight = nHeight;
        }

        /// <summary>
        /// Set/get meaning of to create a full sized raster image with no transparent color for 
        /// background. The last allows the background of the map to be e.g. a radar mosaic 
        /// that shines through in the places, where the map raster image has the back
        /// color, where no color fill areas are.
        /// </summary>
        public bool FillBackground
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return _bFillBackground;
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                _bFillBackground = value;
            }
        }

        /// <summary>
        /// Set/get the background color of the whole map. The color specified becomes 
        /// transparent in the map raster image. 
        /// </summary>
        public Color BackgroundColor
        {
            get
            {
                return _backgroundColor;
            }
            set
            {
                _backgroundColor = value;
            }
        }

        /// <summary>
        /// Draws all the overlay objects in z-order into an in-memory Bitmap and returns this Bitmap. 
        /// The caller must manually set the correct map size with SetSize prior to calling this method.
        /// It is the responsibility of the caller to dispose of the returned Bitmap object to avoid memory leak. 
        /// </summary>
        public Bitmap DrawBitmap()
        {
            return DrawCreateBitmap(null);
        }

        /// <summary>
        /// Draws all the overlay objects in z-order into an in-memory Bitmap that is reused speeding up the draw instead of creating 
        /// a new Bitmap in each call. In the case where the map changes size because of a change in aspect ratio a 
        /// new Bitmap is created. If the map aspect ratio is the aspect of the Bitmap given as input,
        /// this is used otherwise the created Bitmap is returned. Notice that the created Bitmap object is new, but
        /// that the input Bitmap object is preserved so it is the responsibility of the caller to remember what 
        /// the variable reference points to before and after the call. The caller must manually also set 
        /// the correct map size with SetSize prior to calling this method.
        /// It is the responsibility of the caller to dispose of the returned Bitmap object to avoid memory leak. 
        /// </summary>
        public void Draw(Bitmap bmp)
        {
            if (bmp == null)
                throw (new ArgumentNullException("bmp"));
            // The size is taken from the target bitmap, which overrides any earlier SetSize call.
            _nWidth = bmp.Width;
            _nHeight = bmp.Height;
            Bitmap bmp2 = DrawCreateBitmap(bmp);
            if (!_bFillBackground)
            {
                // Alpha is dropped on purpose, so MakeTransparent matches the rendered pixels by
                // RGB alone. A partly transparent BackgroundColor would otherwise never match
                // anything.
                var tranColor = Color.FromArgb(_backgroundColor.R, _backgroundColor.G, _backgroundColor.B);
                bmp2.MakeTransparent(tranColor);
            }
            Graphics g;
            // The rendered image is composited over the caller's bitmap, so transparent pixels
            // keep the bitmap's existing content.
            g = Graphics.FromImage(bmp);
            g.DrawImage(bmp2, 0, 0);
            if (g != null)
                g.Dispose();
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Draws bitmap to provided bitmap.
        /// </summary>
        /// <param name="bmp"></param>
        public void DrawG(Bitmap bmp)
        {
            // Unlike Draw, a null bmp is not checked here, so a null argument throws from
            // bmp.Width.
            _nWidth = bmp.Width;
            _nHeight = bmp.Height;
            Graphics g;
            g = Graphics.FromImage(bmp);
            // This draws straight onto the bitmap's Graphics with no transparency pass, so
            // FillBackground and BackgroundColor are not applied here.
            Draw(g);
            if (g != null)
                g.Dispose();
            GC.KeepAlive(this);
        }

        internal unsafe CMzChart* CGetChart() { return _chart; }

        #region IDisposable
        /// <summary>
        /// ~Chart
        /// </summary>
        ~Chart()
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
    }
}
