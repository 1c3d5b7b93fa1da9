/*
 * Holds a diagnostic with a header, message and line/character span, and renders it as one text
 * line. The four-argument constructor records a single point by setting the end equal to the
 * start.
 */
using System;

namespace LANNOLOR.Math.Expression
{
    public struct ExpressionError
    {
        /// <summary>
        /// Chaining to this() zeroes every field first, which a struct constructor needs before it
        /// may set auto-properties.
        /// </summary>
        public ExpressionError(string header, string message, int startLine, int startChar) : this()
        {
            Header = header;
            Message = message;
            StartLine = startLine;
            StartChar = startChar;
            EndLine = startLine;
            EndChar = startChar;
        }

        public ExpressionError(string header, string message, int startLine, int startChar,
                                                                int endLine, int endChar) : this()
        {
            Header = header;
            Message = message;
            StartLine = startLine;
            StartChar = startChar;
            EndLine = endLine;
            EndChar = endChar;
        }

        public string Header { get; set; }

        public string Message { get; set; }

        public int StartLine { get; set; }

        public int StartChar { get; set; }

        public int EndLine { get; set; }

        public int EndChar { get; set; }

        public override string ToString()
        {
            string ret;
            // A zero-width span prints one position, e.g. (3:7); any other span prints both ends,
            // e.g. (3:7)-(3:12).
            if (StartLine == EndLine && StartChar == EndChar)
                ret = String.Format("{0} at (line:character)=({1}:{2}) : {3}", Header,
                    StartLine, StartChar, Message);
            else
                ret = String.Format("{0} at (line:character)=({1}:{2})-({3}:{4}) : {5}", Header,
                    StartLine, StartChar, EndLine, EndChar, Message);
            return ret;
        }
    }
}
