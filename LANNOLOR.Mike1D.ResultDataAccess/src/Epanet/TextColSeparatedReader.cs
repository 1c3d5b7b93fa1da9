/*
 * Reads a text file line by line into a DataTable, splitting each non-blank line on the Separater
 * characters. OpenFile must come before ReadFile, which rewinds the reader, so the file can be
 * read again while it stays open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.IO;

namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    /// <summary>
    /// Class TextColSeparatedReader reads a text file with column separators to a data table.
    /// </summary>
    public class TextColSeparatedReader
    {
        StreamReader _txtReader;
        string _filePath;
        DataTable _txtTable;

        public TextColSeparatedReader(string filePath)
        {
            _filePath = filePath;
        }

        public bool IsOpen()
        {
            // False before OpenFile; after Close the base stream turns unreadable or null.
            return _txtReader != null && _txtReader.BaseStream != null && _txtReader.BaseStream.CanRead;
        }

        /// <summary>
        /// Opens the file.
        /// </summary>
        public void OpenFile()
        {
            // Opened with FileAccess.Read and the default sharing; a missing file raises the
            // FileStream exception.
            var fileStream = new FileStream(_filePath, FileMode.Open, FileAccess.Read);
            _txtReader = new StreamReader(fileStream, Encoding.UTF8);
        }

        /// <summary>
        /// Closes the file.
        /// </summary>
        public void CloseFile()
        {
            _txtReader.Close();
        }

        /// <summary>
        /// Gets or sets the separater.
        /// </summary>
        /// <value>The separater.</value>
        public Char[] Separater { get; set; }

        /// <summary>
        /// Gets the data table.
        /// </summary>
        /// <value>The data table.</value>
        public DataTable DataTable { get { return _txtTable; } }


        public void ReadFile()
        {
            _txtTable = new DataTable();

            // Seeking the base stream alone would leave stale text in the StreamReader buffer, so
            // the buffer is discarded as well.
            _txtReader.BaseStream.Seek(0, SeekOrigin.Begin);
            _txtReader.DiscardBufferedData();

            while (!_txtReader.EndOfStream)
            {
                List<string> dataFields;
                var str = _txtReader.ReadLine();
                if (!string.IsNullOrEmpty(str))
                {
                    GetDataFields(str, out dataFields);

                    if (dataFields != null)
                    {
                        // Columns are added as wider lines appear; earlier, shorter rows keep
                        // empty values in the new columns.
                        if (_txtTable.Columns.Count < dataFields.Count)
                        {
                            for (var i = _txtTable.Columns.Count; i < dataFields.Count; i++)
                                _txtTable.Columns.Add();
                        }

                        // A row with fewer fields than there are columns leaves the remaining
                        // cells empty.
                        _txtTable.Rows.Add(dataFields.ToArray());
                    }
                }
            }
        }

        private bool GetDataFields(string lineStr, out List<string> fieldValues)
        {
            fieldValues = null;
            // A line holding only white space becomes empty here and is skipped, with fieldValues
            // left null.
            lineStr = lineStr.Trim().TrimEnd(new char[] { });

            if (string.IsNullOrEmpty(lineStr))
                return false;

            // Runs of separators count as one because empty entries are dropped; if Separater is
            // null, String.Split splits on white space.
            var dats = lineStr.Split(Separater, StringSplitOptions.RemoveEmptyEntries);
            fieldValues = dats.ToList().ConvertAll(item => item.Trim());

            return true;
        }

    }
}
