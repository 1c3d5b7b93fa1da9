/*
 * Reader contract paralleling IResultData's load calls: a full read, a header-only read that may
 * keep storage open, a data-only read, and close.
 */
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Interface for result data readers
    /// </summary>
    public interface IResultDataReader
    {
        void Read(IDiagnostics diagnostics);
        void ReadHeader(IDiagnostics diagnostics);
        void ReadHeader(bool keepStorageConnection, IDiagnostics diagnostics);
        void ReadData(IDiagnostics diagnostics);
        void Close();
    }
}
