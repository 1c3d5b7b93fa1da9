using System;
using System.Collections.Generic;

namespace LANNOLOR.Mike1D.ModelState
{
    /// <summary>
    /// Interface for a block reader
    /// </summary>
    public interface IBlockReader
    {
        /// <summary>
        /// Name of the current token type
        /// </summary>
        string TokenName { get; }

        /// <summary>
        /// The current token type
        /// </summary>
        StateToken TokenType { get; }

        /// <summary>
        /// Read a block
        /// </summary>
        void Read();

        /// <summary>
        /// Read string - name or value
        /// </summary>
        string ReadString();

        /// <summary>
        /// Read bool - value
        /// </summary>
        bool ReadBoolean();

        /// <summary>
        /// Read int - value
        /// </summary>
        int ReadInt();

        /// <summary>
        /// Read double - value
        /// </summary>
        double ReadDouble();

        /// <summary>
        /// Read DateTime - value
        /// </summary>
        DateTime ReadDateTime();

        /// <summary>
        /// Read TimeSpan - value
        /// </summary>
        TimeSpan ReadTimeSpan();

        /// <summary>
        /// Read array of string - value (string[]{...}) or object (PfsSection[]{...})
        /// </summary>
        IList<string> ReadStrings();

        /// <summary>
        /// Read array of bools - value (bool[]{...})
        /// </summary>
        bool[] ReadBooleans();

        /// <summary>
        /// Read array of ints - value (int[]{...})
        /// </summary>
        int[] ReadInts();

        /// <summary>
        /// Read array of doubles - value (double[]{...})
        /// </summary>
        double[] ReadDoubles();

        /// <summary>
        /// Skip the current block without reading its values, leaving the reader positioned past
        /// it. Call this for a token the caller does not handle, so that reading can go on with the
        /// next block.
        /// </summary>
        void Skip();

        /// <summary>
        /// Close the reader and release the underlying source. Do not call Read or any ReadX method
        /// afterwards. Values read before closing stay valid, since they are returned as strings,
        /// primitives and arrays.
        /// </summary>
        void Close();
    }
}
