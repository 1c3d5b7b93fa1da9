/*
 * Declares a contract for writing model state as named sections holding named values: single
 * strings, ints, bools, doubles, DateTimes and TimeSpans, sequences of strings, ints and doubles,
 * and a separately named data form for double sequences, with Close ending the output.
 */
using System;
using System.Collections.Generic;

namespace LANNOLOR.Mike1D.ModelState
{
    /// <summary>
    /// Interface for a block writer
    /// </summary>
    public interface IBlockWriter
    {
        void WriteStartObject(string sectionName);
        void WriteEndObject();

        void WriteValue(string parameterName, string value);
        void WriteValue(string parameterName, int value);
        void WriteValue(string parameterName, bool value);
        void WriteValue(string parameterName, double value);
        void WriteValue(string parameterName, DateTime value);
        void WriteValue(string parameterName, TimeSpan value);

        void WriteValue(string parameterName, IEnumerable<string> values);
        void WriteValue(string parameterName, IEnumerable<int> values);
        void WriteValue(string parameterName, IEnumerable<double> values);

        /// <summary>
        /// Takes the same argument types as the IEnumerable&lt;double&gt; WriteValue overload, so
        /// callers pick between the two by method name rather than by argument type.
        /// </summary>
        void WriteDataValue(string parameterName, IEnumerable<double> values);
        
        void Close();
    }
}
