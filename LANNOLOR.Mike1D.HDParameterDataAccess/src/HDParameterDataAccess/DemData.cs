using LANNOLOR.Mike1D.Generic;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    /// <summary>
    /// There is no parameterless constructor; the data contract serializer creates instances
    /// without running a constructor, so Connection comes only from stored data.
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class DemData 
    {
        [DataMember(Name="ItemNumber")]
        public int ItemNo;

        [DataMember(Name= "Order")]
        public int Order;

        /// <summary>
        /// Initializes a new instance of the <see cref="DemData"/> class.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <param name="itemNo">The item no.</param>
        /// <param name="order">The order.</param>
        public DemData(string filename, int itemNo, int order)
        {
            ItemNo = itemNo;
            Order = order;
            Connection = new Connection();
            Connection.FilePath = new FilePath(filename);
            // The path is turned into a full path at construction time, so a relative file name is
            // resolved against the current directory at that moment.
            Connection.FilePath.MakePathFull();
            Connection.BridgeName = "dfs2"; // So far only supports dfs2 files.
        }

        /// <summary>
        /// Gets or sets the connection.
        /// </summary>
        /// <value>The connection.</value>
        [DataMember(Name= "Connection")]
        public IConnection Connection { get; set; }
    }
}
