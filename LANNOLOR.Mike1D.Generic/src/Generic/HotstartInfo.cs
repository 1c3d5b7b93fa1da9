using System;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// A hot start file: the connection to the file (its bridge name tells the file type) and
    /// the time in the file to start from. A Time of DateTime.MinValue means no time of its own.
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class HotstartInfo
    {
        [DataMember(Name = "Connection")]
        private IConnection _connection;

        [DataMember(Name = "Time")]
        private DateTime _time = DateTime.MinValue;

        /// <summary>
        /// Connection to the hot start file
        /// </summary>
        public IConnection Connection
        {
            get { return _connection ?? (_connection = new Connection()); }
        }

        /// <summary>
        /// The hot start file, that is the file of the connection
        /// </summary>
        public IFilePath FileName
        {
            get { return Connection.FilePath; }
        }

        /// <summary>
        /// Time in the hot start file to start from
        /// </summary>
        public DateTime Time
        {
            get { return _time; }
        }
    }
}
