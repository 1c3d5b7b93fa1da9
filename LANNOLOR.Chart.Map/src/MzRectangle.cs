using System;

namespace LANNOLOR.Chart.Map
{
	/// <summary>
	/// Encapsulates an MzChart rectangle.
	/// </summary>
    public partial class MzRectangle : IDisposable
    {
        /// <summary>
        /// This is the native rectangle that every property reads from. The object must not be used
        /// after Cleanup has run.
        /// </summary>
        private unsafe CMzRectangle* _rect;               // pointer to C structure

        /// <summary>
        /// Destroy
        /// </summary>
        private void Destroy()
        {
            Cleanup();
        }

        /// <summary>
        /// Get the width of the rectangle in world coordinates
        /// </summary>
        public double Width
        {
            get
            {
                unsafe
                {
                    // GC.KeepAlive after the native call keeps this wrapper reachable until the
                    // call returns. Without it the finalizer could run Cleanup while native code
                    // is still reading _rect.
                    double returnValue = LANNOLOR.Chart.Map.Module1.aei(_rect);
                    GC.KeepAlive(this);
                    return returnValue;
                }
            }
        }

        /// <summary>
        /// Get the height of the rectangle in world coordinates
        /// </summary>
        public double Height
        {
            get
            {
                unsafe
                {
                    double returnValue = LANNOLOR.Chart.Map.Module1.aeh(_rect);
                    GC.KeepAlive(this);
                    return returnValue;
                }
            }
        }

        /// <summary>
        /// Get the area of the retangle
        /// </summary>
        public double Area
        {
            get
            {
                unsafe
                {
                    double returnValue = LANNOLOR.Chart.Map.Module1.aeg(_rect);
                    GC.KeepAlive(this);
                    return returnValue;
                }
            }
        }

        /// <summary>
        /// Grow rectangle
        /// </summary>
        public void Grov(double dDist)
        {
            unsafe
            {
                // Like the getters, this call has a GC.KeepAlive after it.
                LANNOLOR.Chart.Map.Module1.aef(_rect, dDist);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The aspect ratio of the patch as Width / Height
        /// </summary>
        public double AspectRatio
        {
            get
            {
                unsafe
                {
                    // A rectangle with zero height gives Infinity or NaN here rather than
                    // throwing, because this is floating-point division. For example, a width of
                    // 200 and a height of 100 gives 2.0.
                    var rst = LANNOLOR.Chart.Map.Module1.aei(_rect) / LANNOLOR.Chart.Map.Module1.aeh(_rect);
                    GC.KeepAlive(this);
                    return rst;
                }
            }
        }

        internal unsafe CMzRectangle* CGetData()
        {
            return _rect;
        }

        #region IDisposable
        /// <summary>
        /// Dispose
        /// </summary>
        ~MzRectangle()
        {
            // The finalizer passes false, so only native cleanup runs and no other managed objects
            // are touched.
            Dispose(false);
        }
        /// <summary>
        /// override Dispose()
        /// </summary>
        /// <param name="A_0"></param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
        {
            // Both branches run the same Cleanup, so disposing and finalizing release the native
            // data in the same way.
            if (A_0)
            {
                Cleanup();
            }
            else
            {
                Cleanup();
            }
        }
        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // SuppressFinalize stops a second Cleanup from the finalizer once Dispose has run.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion
    }
}
