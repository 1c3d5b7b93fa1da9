/*
 * Res1DNode is a result data set for a network node, with coordinates, its position in the node
 * list and the reach connections that meet at it. The interface view of Reaches exposes the same
 * list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [ClassInterface(ClassInterfaceType.None), 
     ComVisible(true),
     Guid("29B92438-89F5-4853-A076-E6E59038D193")]
    public class Res1DNode : Res1DAbstractDataSet, IRes1DNode
    {
        private double _xCoordinate;
        private double _yCoordinate;

        #region Implementation of IRes1DNode

        public double XCoordinate
        {
            get => _xCoordinate;
            set => _xCoordinate = value;
        }

        public double YCoordinate
        {
            get => _yCoordinate;
            set => _yCoordinate = value;
        }

        public string ID 
        {
            // Alias of the inherited Id, so both names read and write the same value.
            get => Id;
            set => Id = value;
        }

        public int NodeListIndex { get; set; }

        /// <summary>
        /// Stays null until assigned, and the interface view then returns null too.
        /// </summary>
        public List<Res1DReachConnection> Reaches { get; set; }

        IReadOnlyList<INetworkReachConnection> INetworkNode.Reaches => Reaches;

        #endregion
        public override string ToString()
        {
            // For example, a manhole with id "N1" prints "Res1DManhole: N1", since the runtime
            // type name is used.
            return GetType().Name + ": " + _id;
        }
    }
}
