/*
 * Writes named values into an XML document, where each value becomes an element whose text is the
 * value formatted with the invariant culture, and objects become nested elements. The constructor
 * starts the document. WriteStartObject and WriteEndObject must be called in matching pairs around
 * the values they contain. Close finishes the document and closes the writer. Collection overloads
 * build their text as "{a;b;c}" in one shared StringBuilder before writing it as a single element.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ModelState
{
    public class BlockWriterXml : IBlockWriter
    {
        /// <summary>
        /// The F specifiers drop trailing zero fractions, so half a second past 12:30 gives
        /// "12:30:00.5" and a whole second gives "12:30:00" with no dot.
        /// </summary>
        internal static readonly string TimeFormat = "yyyy-MM-ddTHH:mm:ss.FFFFFFF";
        XmlWriter _writer;

        /// <summary>
        /// When true, WriteDataValue casts each double to float before formatting, which gives
        /// shorter text with about seven significant digits. The other overloads ignore this field.
        /// </summary>
        public bool DoubleDataArrayAsFloats;

        /// <summary>
        /// FileMode.Create overwrites an existing file. The stream is not kept in a field, so it is
        /// released only through the writer, which closes it when CloseOutput is set.
        /// </summary>
        public BlockWriterXml(string filePath, XmlWriterSettings xmlWriterSettings = null)
        {
            var stream = new FileStream(filePath, FileMode.Create);

            if (xmlWriterSettings == null)
                xmlWriterSettings = CreateDefaultXmlWriterSettings();

            _writer = XmlWriter.Create(stream, xmlWriterSettings);
            _writer.WriteStartDocument();
        }

        public BlockWriterXml(Stream stream, XmlWriterSettings xmlWriterSettings = null)
        {
            if (xmlWriterSettings == null)
                xmlWriterSettings = CreateDefaultXmlWriterSettings();

            _writer = XmlWriter.Create(stream, xmlWriterSettings);
            _writer.WriteStartDocument();
        }

        /// <summary>
        /// CheckCharacters false lets characters that are invalid in XML pass through without an
        /// exception. Entitize writes newlines in values as character entities. CloseOutput makes
        /// Close also close the underlying stream.
        /// </summary>
        private XmlWriterSettings CreateDefaultXmlWriterSettings()
        {
            return new XmlWriterSettings()
            {
                Indent = true,
                CheckCharacters = false,
                CloseOutput = true,
                NewLineHandling = NewLineHandling.Entitize
            };
        }

        public void WriteStartObject(string sectionName)
        {
            _writer.WriteStartElement(sectionName);
        }

        public void WriteEndObject()
        {
            _writer.WriteEndElement();
        }

        public void WriteValue(string parameterName, string value)
        {
            _writer.WriteElementString(parameterName, value);
        }

        public void WriteValue(string parameterName, int value)
        {
            // int is written with invariant formatting, like doubles and dates.
            WriteValue(parameterName, value.ToString(CultureInfo.InvariantCulture));
        }

        public void WriteValue(string parameterName, bool value)
        {
            // bool.ToString gives "True" or "False".
            WriteValue(parameterName, value.ToString());
        }

        public void WriteValue(string parameterName, double value)
        {
            // "R" round-trip formatting lets the text parse back to the same double.
            WriteValue(parameterName, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public void WriteValue(string parameterName, DateTime value)
        {
            WriteValue(parameterName, value.ToString(TimeFormat, CultureInfo.InvariantCulture));
        }

        public void WriteValue(string parameterName, TimeSpan value)
        {
            // "g" gives the short constant form, so one hour, two minutes and three seconds is
            // written as "1:02:03".
            WriteValue(parameterName, value.ToString("g", CultureInfo.InvariantCulture));
        }

        public void WriteValue(string parameterName, IEnumerable<string> values)
        {
            _str.Clear();
            _str.Append("{");
            // JoinQuoted receives ';' as the separator and '"' as the quote character, inside the
            // braces added around it.
            StringAlgorithms.JoinQuoted(_str, ';', '\"', values);
            _str.Append("}");
            WriteValue(parameterName, _str.ToString());
        }

        public void WriteValue(string parameterName, IEnumerable<int> values)
        {
            _str.Clear();
            // first suppresses the separator before the first item, so 1, 2, 3 gives "{1;2;3}" and
            // an empty sequence gives "{}".
            bool first = true;
            _str.Append("{");
            foreach (int el in values)
            {
                if (!first)
                    _str.Append(";");
                _str.Append(el.ToString(CultureInfo.InvariantCulture));
                first = false;
            }
            _str.Append("}");
            WriteValue(parameterName, _str.ToString());
        }

        public void WriteValue(string parameterName, IEnumerable<double> values)
        {
            _str.Clear();
            bool first = true;
            _str.Append("{");
            foreach (double el in values)
            {
                if (!first)
                    _str.Append(";");
                _str.Append(el.ToString("R", CultureInfo.InvariantCulture));
                first = false;
            }
            _str.Append("}");
            WriteValue(parameterName, _str.ToString());
        }

        public void WriteDataValue(string parameterName, IEnumerable<double> values)
        {
            _str.Clear();
            bool first = true;
            _str.Append("{");
            foreach (double el in values)
            {
                if (!first)
                    _str.Append(";");

                if (!DoubleDataArrayAsFloats)
                    _str.Append(el.ToString("R", CultureInfo.InvariantCulture));
                else
                {
                    // The cast rounds to float precision and becomes infinity for magnitudes above
                    // float's range. 0.1 prints as "0.1" here.
                    var f = (float)el;
                    _str.Append(f.ToString("R", CultureInfo.InvariantCulture));
                }

                first = false;
            }
            _str.Append("}");
            WriteValue(parameterName, _str.ToString());
        }

        public void WriteValue(string parameterName, IEnumerable<DateTime> values)
        {
            _str.Clear();
            bool first = true;
            _str.Append("{");
            foreach (DateTime el in values)
            {
                if (!first)
                    _str.Append(";");
                _str.Append(el.ToString(TimeFormat, CultureInfo.InvariantCulture));
                first = false;
            }
            _str.Append("}");
            WriteValue(parameterName, _str.ToString());
        }

        public void Close()
        {
            // WriteEndDocument also closes any elements that are still open.
            _writer.WriteEndDocument();
            _writer.Close();
        }

        /// <summary>
        /// Every collection overload clears this buffer first and reuses it, so only one such call
        /// can be building text at a time.
        /// </summary>
        private readonly StringBuilder _str = new StringBuilder();
    }
}
