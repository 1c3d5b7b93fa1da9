using System;
using System.Runtime.InteropServices;

namespace LANNOLOR.PFS
{
    /// <summary>
    /// The PFSClob class implements access to the native PFSClob.
    /// </summary>
    [Guid("23482E6D-D1CB-4b2c-8BA1-655C0D3B2179")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class PFSClob
    {
        /// <summary>
        /// Handle supplied by the caller; this wrapper neither creates nor releases it, so the
        /// owner of the handle must keep it valid while this object is used.
        /// </summary>
        private readonly IntPtr _pfsClob;
        
        /// <summary>
        /// Constructs a PFSClob object from an existing handle
        /// </summary>
        /// <param name="pfsClob">PFS clob pointer</param>
        public PFSClob(IntPtr pfsClob) { _pfsClob = pfsClob; }
        
        /// <summary>
        /// Returns boolean from current clob position and advance
        /// current position.
        /// </summary>
        /// <returns></returns>
        public bool GetBool()
        {
            // Each typed getter consumes one item, so the sequence of Get calls must match the
            // order and types in which the items were stored.
            return PFSDllWrapper.pfsGetClobBoolS(_pfsClob);
        }

        /// <summary>
        /// Returns integer from current clob position and advance
        /// current position.
        /// </summary>
        /// <returns></returns>
        public int GetInt()
        {
            return PFSDllWrapper.pfsGetClobIntS(_pfsClob);
        }

        /// <summary>
        /// Returns float from current clob position and advance
        /// current position.
        /// </summary>
        /// <returns></returns>
        public float GetFloat()
        {
            return PFSDllWrapper.pfsGetClobFloatS(_pfsClob);
        }

        /// <summary>
        /// Returns double from current clob position and advance
        /// current position.
        /// </summary>
        /// <returns></returns>
        public double GetDouble()
        {
            return PFSDllWrapper.pfsGetClobDoubleS(_pfsClob);
        }

        /// <summary>
        /// Returns string from current clob position and advance
        /// current position.
        /// </summary>
        /// <returns></returns>
        public string GetString()
        {
            return PFSDllWrapper.pfsGetClobStringS(_pfsClob);
        }

        /// <summary>
        /// Returns filename from current clob position and advance
        /// current position.
        /// </summary>
        /// <returns></returns>
        public string GetFilename()
        {
            return PFSDllWrapper.pfsGetClobFilenameS(_pfsClob);
        }

        /// <summary>
        /// Returns item from current clob position and advance
        /// current position. Returns null if no item is available.
        /// </summary>
        /// <returns></returns>
        public PFSParameter GetItem()
        {
            // Advances the position like the typed getters, but returns the item without requiring
            // its type to be known in advance.
            var parameterPointer = PFSDllWrapper.pfsGetClobItemS(_pfsClob);
            // A zero pointer means no item is available; null is returned instead of wrapping an
            // invalid handle.
            if (parameterPointer == IntPtr.Zero)
                return null;
            return new PFSParameter(parameterPointer);
        }

        /// <summary>
        /// Are we at the end of the clob
        /// </summary>
        /// <returns>True if at end. False otherwise.</returns>
        public bool IsEnd()
        {
            // Check this before each read to avoid reading past the last item when the list length
            // is not known.
            return PFSDllWrapper.pfsIsClobEndS(_pfsClob);
        }

        /// <summary>
        /// Reset clob position.
        /// </summary>
        /// <param name="resetAll">Reset all when true</param>
        public void Reset(bool resetAll)
        {
            // Moves the read position back so the list can be read again; the native call receives
            // resetAll to choose how much of the state is reset.
            PFSDllWrapper.pfsClobResetS(_pfsClob, resetAll);
        }
    }
}
