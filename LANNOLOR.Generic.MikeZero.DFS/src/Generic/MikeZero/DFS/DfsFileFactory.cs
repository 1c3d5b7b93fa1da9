using System;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Opens existing dfs files.
    /// </summary>
    public static class DfsFileFactory
    {
        /// <summary>Parameters used when none are given: no unit conversion, times as stored.</summary>
        public static IDfsParameters CreateDefaultParameters()
        {
            return new DfsParameters();
        }

        /// <summary>Opens a dfs file for reading.</summary>
        public static IDfsFile DfsGenericOpen(string filename)
        {
            return DfsGenericOpen(filename, CreateDefaultParameters());
        }

        /// <summary>Opens a dfs file for reading.</summary>
        public static IDfsFile DfsGenericOpen(string filename, IDfsParameters parameters)
        {
            IntPtr header, file;
            DfsDLLWrapper.dfsFileRead(filename, out header, out file);
            return DfsFile.Create(filename, header, file, DfsFileMode.Read, false, parameters);
        }

        /// <summary>Opens a dfs stream for reading.</summary>
        public static IDfsFile DfsGenericOpen(System.IO.Stream stream, IDfsParameters parameters)
        {
            IntPtr header, file;
            var buffer = new DfsStreamBufferReader(stream);
            DfsDLLWrapper.dfsStreamRead(buffer, out header, out file);
            return DfsFile.Create(buffer, header, file, DfsFileMode.Read, false, parameters);
        }

        /// <summary>Opens a dfs file for reading and writing.</summary>
        public static IDfsFile DfsGenericOpenEdit(string filename, IDfsParameters parameters)
        {
            IntPtr header, file;
            DfsDLLWrapper.dfsFileEdit(filename, out header, out file);
            return DfsFile.Create(filename, header, file, DfsFileMode.ReadWrite, false, parameters);
        }

        /// <summary>Opens a dfs file for adding time steps to its end.</summary>
        public static IDfsFile DfsGenericOpenAppend(string filename, IDfsParameters parameters)
        {
            IntPtr header, file;
            DfsDLLWrapper.dfsFileAppend(filename, out header, out file);
            return DfsFile.Create(filename, header, file, DfsFileMode.Append, false, parameters);
        }
    }
}
