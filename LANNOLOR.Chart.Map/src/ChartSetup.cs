using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace LANNOLOR.Chart.Map
{
    public partial class Chart
    {
        private CoordinateSystem _coordinateSystem;     // wrapper of the chart's own coordinate system

        /// <summary>
        /// Creates a nWidth pixel x nHeight pixel raster image. The background is filled in white.
        /// </summary>
        public Chart(int nWidth, int nHeight)
        {
            _nWidth = nWidth;
            _nHeight = nHeight;
            _bFillBackground = true;
            _backgroundColor = Color.White;
            _overlays = new List<Overlay>();
            unsafe
            {
                _chartC = NativeMethods.CreateChartContainer(nWidth, nHeight);
                _chart = NativeMethods.GetChart(_chartC);
            }
        }

        /// <summary>
        /// Get the coordinate system of the chart. It belongs to the chart and lives as long as it.
        /// </summary>
        public CoordinateSystem CoordinateSystem
        {
            get
            {
                if (_coordinateSystem == null)
                {
                    unsafe
                    {
                        _coordinateSystem = new CoordinateSystem(NativeMethods.GetCoordinateSystem(_chart), false);
                    }
                }
                GC.KeepAlive(this);
                return _coordinateSystem;
            }
        }

        /// <summary>
        /// Adds an overlay on top of the overlays already added (z-order is the order of adding).
        /// </summary>
        public void AddOverlay(Overlay overlay)
        {
            _overlays.Add(overlay);
            unsafe
            {
                NativeMethods.AddOverlay(_chart, overlay.CGetOverlay());
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Draws all the overlays in z-order on the given Graphics at its origin.
        /// </summary>
        public void Draw(Graphics g)
        {
            using (Bitmap bmp = DrawCreateBitmap(null))
            {
                g.DrawImage(bmp, 0, 0);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Renders the chart into a new Bitmap of the current size. When a target bitmap is given
        /// the new one takes its resolution (Draw composites the new one over the target).
        /// </summary>
        private Bitmap DrawCreateBitmap(Bitmap bmp)
        {
            Bitmap result = new Bitmap(_nWidth, _nHeight, PixelFormat.Format32bppArgb);
            if (bmp != null && bmp.HorizontalResolution > 0 && bmp.VerticalResolution > 0)
                result.SetResolution(bmp.HorizontalResolution, bmp.VerticalResolution);
            BitmapData data = result.LockBits(new Rectangle(0, 0, _nWidth, _nHeight), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            try
            {
                unsafe
                {
                    NativeMethods.SetChartSize(_chart, _nWidth, _nHeight);
                    NativeMethods.SetBackgroundColor(_chart, Palette.ToColorRef(_backgroundColor));
                    NativeMethods.RenderChart(_chart, (byte*)data.Scan0, data.Stride);
                }
            }
            finally
            {
                result.UnlockBits(data);
            }
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Release the native chart (with its coordinate system); the overlays stay with their owners.
        /// </summary>
        private void Release()
        {
            unsafe
            {
                if (_chartC != null)
                {
                    NativeMethods.Delete(_chartC);
                    _chartC = null;
                    _chart = null;
                }
            }
            if (_coordinateSystem != null)
            {
                unsafe
                {
                    _coordinateSystem.SetCoordinateSystem(null);
                }
                _coordinateSystem = null;
            }
        }
    }

    public partial class CoordinateSystem
    {
        /// <summary>
        /// Cleanup
        /// </summary>
        private void Cleanup()
        {
            unsafe
            {
                if (_doDelete && _coordSys != null)
                    NativeMethods.Delete(_coordSys);
                _coordSys = null;
            }
        }
    }

    public partial class MzRectangle
    {
        /// <summary>
        /// Cleanup
        /// </summary>
        private void Cleanup()
        {
            unsafe
            {
                if (_rect != null)
                    NativeMethods.Delete(_rect);
                _rect = null;
            }
        }
    }

    public partial class Palette
    {
        /// <summary>
        /// Creates an empty, linear auto scaled palette owned by this object
        /// </summary>
        public Palette()
        {
            unsafe
            {
                _palette = NativeMethods.Create<CMzPalette>("Palette");
            }
            _mustDelete = true;
        }

        /// <summary>
        /// Release
        /// </summary>
        private void Release()
        {
            unsafe
            {
                if (_mustDelete && _palette != null)
                    NativeMethods.Delete(_palette);
                _palette = null;
            }
        }
    }

    public abstract partial class ZOverlay
    {
        /// <summary>
        /// The palette set on this overlay, or a wrapper of the one the native overlay holds.
        /// </summary>
        private Palette GetCurrentPalette()
        {
            if (_palette == null)
            {
                unsafe
                {
                    CMzPalette* palette = NativeMethods.GetPalette(CGetZOverlay());
                    if (palette != null)
                        _palette = new Palette(palette, false);
                }
            }
            GC.KeepAlive(this);
            return _palette;
        }

        /// <summary>
        /// Sets the palette of the native overlay. This object keeps the palette alive as long as
        /// it is in use.
        /// </summary>
        private void SwapCurrentPalette(Palette palette)
        {
            unsafe
            {
                NativeMethods.SetPalette(CGetZOverlay(), palette == null ? null : palette.CGetPalette());
            }
            _palette = palette;
            GC.KeepAlive(this);
        }
    }
}
