using System;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// A ZLocation is a <see cref="Location"/> on a branch with an associated z-value.
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class ZLocation : Location, IZLocation
    {
        /// <summary>
        /// private data field for the z-value 
        /// </summary>
        [DataMember(Name = "Z")]
        private double _z;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ZLocation" /> class.<br/>
        ///     Convert from ILocation.
        /// </summary>
        /// <param name="location">object to convert from</param>        
        public ZLocation(ILocation location)
        {
            // A Location has its fields copied directly, keeping its int id. Other ILocation types
            // go through the ID setter instead.
            var detailedLocation = location as Location;
            if (detailedLocation != null)
            {
                _chainage = detailedLocation.Chainage;
                _id = detailedLocation.ID;
                _intId = (detailedLocation._intId);
            }
            else
            {
                ID = location.ID;
                Chainage = location.Chainage;
            }
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ZLocation" /> class.
        /// </summary>
        /// <param name="id">ID of the Branch containing the location  </param>
        /// <param name="chainage">Chainage of the location from the start of the branch</param>
        public ZLocation(string id, double chainage)
            : base(id, chainage)
        {
        }
        internal ZLocation(string id, double chainage, int intID)
            : base(id, chainage, intID)
        {
        }

        #region IZLocation Members
        /// <summary>
        ///     The z-value of the location
        /// </summary>
        public double Z
        {
            get => _z;
            set => _z = value;
        }
        /// <summary>
        /// Create an exact copy of this location
        /// </summary>
        /// <returns></returns>
        public new object Clone()
        {
            // Copies Z, but builds the id through the public constructor rather than copying the
            // int id.
            return new ZLocation(id: ID, chainage: Chainage) { Z = _z };
        }

        #endregion


    }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member

}
