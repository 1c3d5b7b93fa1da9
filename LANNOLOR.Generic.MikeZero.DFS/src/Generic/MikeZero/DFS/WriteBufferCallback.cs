using System.Runtime.InteropServices;
using System;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Callback function when writing buffer.
    /// </summary>
    /// <param name="bufferContent">Content of the buffer.</param>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate Int32 WriteBufferCallback(Int32 bufferContent);
}
