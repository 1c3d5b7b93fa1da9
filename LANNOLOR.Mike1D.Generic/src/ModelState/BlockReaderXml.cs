/*
 * Turns an XML state file into the flat token stream of the block-reader interface: an element
 * start is an Object token, an end is an ObjectEnd, text is a Value and end of input is FileEnd.
 * Read advances one token, and each typed read consumes a leaf element's text together with its
 * closing tag, so a caller reads a start token and then one typed value. Self-closing elements
 * produce no end node, so a flag makes the following Read report their end. Arrays are written in
 * braces with semicolon separators, as in {1;2;3}.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ModelState
{
    public class BlockReaderXml : IBlockReader
    {
        #region constructors

        public BlockReaderXml(string filePath)
        {
            // CloseInput makes Close also close the file stream this constructor opens.
            Stream stream = new FileStream(filePath,FileMode.Open);
            _reader = XmlReader.Create(stream, new XmlReaderSettings { CloseInput = true });
        }

        public BlockReaderXml(Stream stream)
        {
            // With default settings, closing the reader leaves the caller's stream open.
            _reader = XmlReader.Create(stream);
        }
        #endregion

        private XmlReader _reader;

        /// <summary>
        /// Set when the last Object token came from a self-closing element, whose ObjectEnd is
        /// then reported by the next Read.
        /// </summary>
        private bool _emptyElement;

        /// <summary>
        /// Whitespace passed over by the last Read; inside a leaf element it is the value.
        /// </summary>
        private string _whitespace = string.Empty;

        #region implementation of IBlockReader

        public string TokenName { get; private set; }

        public StateToken TokenType { get; private set; }

        public bool HasLineInfo => (_reader as IXmlLineInfo)?.HasLineInfo() ?? false;

        /// <summary>
        /// Both positions are -1 when the reader has no line information.
        /// </summary>
        public int LineNumber => (_reader as IXmlLineInfo)?.HasLineInfo() ?? false ? ((IXmlLineInfo)_reader).LineNumber : -1;

        public int LinePosition => (_reader as IXmlLineInfo)?.HasLineInfo() ?? false ? ((IXmlLineInfo)_reader).LinePosition : -1;

        public void Read()
        {
            // TokenName is not reset here, so a Value token keeps the name of the element that
            // holds it.
            TokenType = StateToken.Undefined;
            _whitespace = string.Empty;

            // The pending end of a self-closing element is reported without advancing the XML
            // reader.
            if (_emptyElement)
            {
                _emptyElement = false;
                TokenType = StateToken.ObjectEnd;
                TokenName = string.Empty;
                return;
            }

            // Comments, processing instructions, the declaration and any other node type not named
            // in the switch are passed over. Whitespace is collected so that ReadValue can use it
            // as an element's value.
            while (_reader.Read())
            {
                switch (_reader.NodeType)
                {
                    case XmlNodeType.Element:
                        TokenType = StateToken.Object;
                        TokenName = _reader.Name;
                        _emptyElement = _reader.IsEmptyElement;
                        return;
                    case XmlNodeType.Text:
                        TokenType = StateToken.Value;
                        return;
                    case XmlNodeType.EndElement:
                        TokenType = StateToken.ObjectEnd;
                        // Elements written in self-closing form produce no EndElement; their
                        // ObjectEnd is reported through _emptyElement instead.
                        TokenName = string.Empty;
                        return;
                    case XmlNodeType.Whitespace:
                    case XmlNodeType.SignificantWhitespace:
                        _whitespace += _reader.Value;
                        break;
                }
            }

            // The XML reader is exhausted; TokenName becomes null rather than empty.
            TokenType = StateToken.FileEnd;
            TokenName = null;
        }

        public string ReadString()
        {
            return ReadValue();
        }

        public bool ReadBoolean()
        {
            string value = ReadValue();
            // Any text other than "true" in any letter case, including empty text, reads as false.
            return StringComparer.OrdinalIgnoreCase.Equals(value, "true");
        }

        public int ReadInt()
        {
            // NumberStyles.Any with the invariant culture accepts surrounding whitespace, a sign
            // and ',' as group separator, so " 1,000 " reads as 1000.
            if (!int.TryParse(ReadValue(), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out var value))
            {
                throw new InvalidOperationException($"State file does not contain an integer for parameter: {TokenName}");
            }

            return value;
        }

        public double ReadDouble()
        {
            if (!double.TryParse(ReadValue(), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out var value))
            {
                throw new InvalidOperationException($"State file does not contain a value for parameter: {TokenName}");
            }
            return value;
        }

        public DateTime ReadDateTime()
        {
            // RoundtripKind keeps the Kind given by the text: a trailing Z gives Utc, and no zone
            // gives Unspecified.
            if (!DateTime.TryParse(ReadValue(), DateTimeFormatInfo.InvariantInfo, DateTimeStyles.RoundtripKind, out var value))
            {
                throw new InvalidOperationException($"State file does not contain a value for parameter: {TokenName}");
            }
            return value;
        }

        public TimeSpan ReadTimeSpan()
        {
            if (!TimeSpan.TryParse(ReadValue(), DateTimeFormatInfo.InvariantInfo, out var value))
            {
                throw new InvalidOperationException($"State file does not contain a value for parameter: {TokenName}");
            }
            return value;
        }

        public System.Collections.Generic.IList<string> ReadStrings()
        {
            string v = ReadValue();
            // Only the outer braces are checked; a value without them, including an empty value,
            // throws.
            if (!v.StartsWith("{")
                || !v.EndsWith("}"))
            {
                throw new InvalidOperationException($"State file does not contain a integer array for parameter: {TokenName}");
            }

            v = v.Substring(1, v.Length - 2);
            // The text between the braces is split on ';' by SplitQuoted, with '"' as the quote
            // character.
            return StringAlgorithms.SplitQuoted(v, ';', '"', StringSplitOptions.None);
        }

        public bool[] ReadBooleans()
        {
            string v = ReadValue();
            if (!v.StartsWith("{")
                || !v.EndsWith("}"))
            {
                throw new InvalidOperationException($"State file does not contain a integer array for parameter: {TokenName}");
            }

            v = v.Substring(1, v.Length - 2);
            // An empty array "{}" gives no elements.
            string[] values = v.Length == 0 ? new string[0] : v.Split(';');
            bool[] ret = new bool[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                // Each element is compared to "true" ignoring case, so "{true;False;x}" gives
                // true, false, false.
                ret[i] = StringComparer.OrdinalIgnoreCase.Equals(values[i], "true");
            }
            return ret;
        }

        public int[] ReadInts()
        {
            string v = ReadValue();
            if (!v.StartsWith("{")
                || !v.EndsWith("}"))
            {
                throw new InvalidOperationException($"State file does not contain a integer array for parameter: {TokenName}");
            }

            v = v.Substring(1, v.Length - 2);
            // An empty array "{}" gives no elements.
            string[] values = v.Length == 0 ? new string[0] : v.Split(';');
            int[] ret = new int[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                // Each element is parsed with the same invariant rules as ReadInt, so an empty
                // element, as in "{1;;2}", fails at index 1 and throws.
                if (!int.TryParse(values[i], NumberStyles.Any, NumberFormatInfo.InvariantInfo, out var ret_i))
                {
                    throw new InvalidOperationException($"State file does not contain an integer at index {i} for parameter: {TokenName}");
                }
                ret[i] = ret_i;
            }
            return ret;
        }

        public double[] ReadDoubles()
        {
            string v = ReadValue();
            if (!v.StartsWith("{")
                || !v.EndsWith("}"))
            {
                throw new InvalidOperationException($"State file does not contain a integer array for parameter: {TokenName}");
            }

            v = v.Substring(1, v.Length - 2);
            // As in ReadInts, "{}" gives an empty array; otherwise each piece must parse, so
            // "{1.5;-2}" gives 1.5 and -2.
            string[] values = v.Length == 0 ? new string[0] : v.Split(';');
            double[] ret = new double[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                if (!double.TryParse(values[i], NumberStyles.Any, NumberFormatInfo.InvariantInfo, out var ret_i))
                {
                    throw new InvalidOperationException($"State file does not contain a double at index {i} for parameter: {TokenName}");
                }
                ret[i] = ret_i;
            }
            return ret;
        }

        public DateTime[] ReadDateTimes()
        {
            string v = ReadValue();
            if (!v.StartsWith("{")
                || !v.EndsWith("}"))
            {
                throw new InvalidOperationException($"State file does not contain a DateTime array for parameter: {TokenName}");
            }

            v = v.Substring(1, v.Length - 2);
            string[] values = v.Length == 0 ? new string[0] : v.Split(';');
            DateTime[] ret = new DateTime[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                // Each element is parsed as in ReadDateTime, with the same round-trip Kind
                // handling.
                if (!DateTime.TryParse(values[i], DateTimeFormatInfo.InvariantInfo, DateTimeStyles.RoundtripKind, out var ret_i))
                {
                    throw new InvalidOperationException($"State file does not contain a value at index {i} for parameter: {TokenName}");
                }
                ret[i] = ret_i;
            }
            return ret;
        }

        /// <summary>
        /// Reads the text of a leaf element and then requires the closing tag directly after it. An
        /// element written with an empty or whitespace-only value has no Text node, and its end
        /// comes right after its start, so the value is the whitespace passed over, if any.
        /// </summary>
        private string ReadValue()
        {
            // The current token is saved before Read replaces it, because an empty element shows
            // up as an Object start followed directly by an ObjectEnd.
            StateToken startToken = TokenType;
            Read();
            if (TokenType == StateToken.ObjectEnd && startToken == StateToken.Object)
            {
              // For <a/> this is empty; for <a>  </a> it is the two spaces Read collected.
              return _whitespace;
            }

            if (TokenType != StateToken.Value)
            {
              throw new InvalidOperationException($"State file does not contain a value for parameter: {TokenName}");
            }

            // Taken before the next Read moves the XML reader off the text node.
            string ret = _reader.Value;

            Read();
            // The raw node type is checked rather than TokenType, so anything other than the
            // closing tag after the text throws, such as a child element. Comments in between have
            // already been passed over by Read.
            if (_reader.NodeType != XmlNodeType.EndElement)
            {
              throw new InvalidOperationException($"State file format invalid for parameter: {TokenName}");
            }

            // On return the closing tag has been consumed, so the caller reads no ObjectEnd for a
            // leaf.
            return ret;
        }

        public void Skip()
        {
            // XmlReader.Skip on an element start moves past its whole subtree. The flag is cleared
            // because a skipped self-closing element has no end left to report.
            _reader.Skip();
            _emptyElement = false;
            TokenType = StateToken.Undefined;
            TokenName = null;
        }

        public void Close()
        {
            _reader.Close();
        }
        #endregion
    }
}
