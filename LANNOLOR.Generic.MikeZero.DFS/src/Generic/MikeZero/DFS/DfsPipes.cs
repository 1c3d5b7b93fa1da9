/*
 * Wraps a Stream behind a fixed-size pinned byte buffer, with one class for reading and one for
 * writing. Each exposes the buffer's size, its address and a callback delegate. The reader's
 * callback fills the buffer from the stream. The writer's callback passes a given number of bytes
 * from the buffer to the stream. The address is valid only until Dispose frees the pin; the
 * finalizer also calls Dispose.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    public class DfsStreamBufferReader : IStreamBuffer, IDisposable
    {
        private Stream _stream;
        private byte[] _buffer;
        private GCHandle handle;
        private IntPtr _bufferPtr;
        private FillBufferCallback _callback;

        public DfsStreamBufferReader(Stream stream, int bufferSize = 65536)
        {
            _stream = stream;

            _buffer = new byte[bufferSize];
            // Pinning keeps the array at a fixed address, so BufferPtr stays valid until Dispose.
            handle = GCHandle.Alloc(_buffer, GCHandleType.Pinned);
            _bufferPtr = handle.AddrOfPinnedObject();
            _callback = new FillBufferCallback(FillBuffer);
        }

        ~DfsStreamBufferReader()
        {
            Dispose();
        }

        /// <summary>
        /// The IsAllocated check means a second call, such as from the finalizer, only clears the
        /// pointer again. The stream itself is not disposed here.
        /// </summary>
        public void Dispose()
        {
            if (handle.IsAllocated)
            {
                handle.Free();
            }
            _bufferPtr = IntPtr.Zero;
        }

        internal int BufferSize => _buffer.Length;
        internal IntPtr BufferPtr => _bufferPtr;
        internal FillBufferCallback Callback => _callback;

        /// <summary>
        /// Fills the buffer from index 0 on every call. Returns the number of bytes placed in it,
        /// which is 0 at end of stream.
        /// </summary>
        internal int FillBuffer()
        {
            return _stream.Read(_buffer, 0, _buffer.Length);
        }
    }
}

namespace LANNOLOR.Generic.MikeZero.DFS
{
    public class DfsStreamBufferWriter : IStreamBuffer, IDisposable
    {
        private Stream _stream;
        private byte[] _buffer;
        private GCHandle handle;
        private IntPtr _bufferPtr;
        private WriteBufferCallback _callback;

        public DfsStreamBufferWriter(Stream stream, int bufferSize = 65536)
        {
            _stream = stream;

            _buffer = new byte[bufferSize];
            handle = GCHandle.Alloc(_buffer, GCHandleType.Pinned);
            _bufferPtr = handle.AddrOfPinnedObject();
            _callback = new WriteBufferCallback(WriteBuffer);
        }

        ~DfsStreamBufferWriter()
        {
            Dispose();
        }

        public void Dispose()
        {
            if (handle.IsAllocated)
            {
                handle.Free();
            }
            _bufferPtr = IntPtr.Zero;
        }

        internal int BufferSize => _buffer.Length;
        internal IntPtr BufferPtr => _bufferPtr;
        internal WriteBufferCallback Callback => _callback;

        /// <summary>
        /// Writes the first bufferContent bytes of the buffer and returns that count. If the stream
        /// throws, it returns 0, so the caller sees a failure only as a zero count.
        /// </summary>
        internal int WriteBuffer(int bufferContent)
        {
            try
            {
                _stream.Write(_buffer, 0, bufferContent);
            }
            catch (Exception)
            {
                return 0;
            }

            return bufferContent;
        }
    }
}
