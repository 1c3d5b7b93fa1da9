using System;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    ///     LocationSpan with z-profile
    /// </summary>
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class ZLocationSpan : LocationSpan
    {
        /// <summary>
        ///     private data field for the z-level at start chainage
        /// </summary>
        private double _startZ;
        /// <summary>
        ///     private data field for the z-level at end chainage
        /// </summary>
        private double _endZ;

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="id">ID of the branch corresponding to the LocationSpan</param>
        /// <param name="startChainage">ChainageStart of the locationspan</param>
        /// <param name="endChainage">ChainageEnd of the locationspan</param>
        public ZLocationSpan(
           string id,
           double startChainage,
           double endChainage)
            : base(id, startChainage, endChainage)
        {
        }
        internal ZLocationSpan(
           string id,
           double startChainage,
           double endChainage,
                   int intID)
            : base(id, startChainage, endChainage, intID)
        {
        }

        /// <summary>
        ///     Create a ZLocationSpan from a location span
        /// </summary>
        /// <param name="span">Span to convert from</param>
        /// <returns></returns>
        public static ZLocationSpan CreateZLocationSpan(ILocationSpan span)
        {
            if (span is LocationSpan)
            {
                var asLocSpan = (LocationSpan)span;
                return new ZLocationSpan(asLocSpan._ID, asLocSpan.StartChainage, asLocSpan.EndChainage, asLocSpan._intID);
            }
            return new ZLocationSpan(span.ID, span.StartChainage, span.EndChainage);
        }

        /// <summary>
        ///     Z-level on profile for startChainage
        /// </summary>
        [DataMember(Name = "StartZ")]
        public double StartZ
        {
            get => _startZ;
            set => _startZ = value;
        }

        /// <summary>
        ///     Z-level on profile for endChainage
        /// </summary>
        [DataMember(Name = "EndZ")]
        public double EndZ
        {
            get => _endZ;
            set => _endZ = value;
        }

        /// <summary>
        /// Interpolate z at arbitrary chainage
        /// </summary>
        /// <param name="chainage">Chainage where interpolate should be done</param>
        /// <returns>Double z</returns>
        public double interpolateZAt(double chainage)
        {
            double rel;
            // Spans shorter than 0.01 return the mean of the two Z values, which avoids dividing
            // by almost zero.
            if (Math.Abs(_endChainage - _startChainage) < 0.01)
            {
                rel = 0.5;
            }
            else
            {
                // Linear interpolation, with the fraction clamped to 0..1 so Z never goes beyond
                // the end values. For example, on a span from 0 to 100 with Z from 10 to 20,
                // chainage 25 gives 12.5 and chainage 150 gives 20.
                rel = (chainage - _startChainage) / (_endChainage - _startChainage);
                rel = Math.Min(Math.Max(rel, 0.0), 1.0);
            }

            return rel * _endZ + (1.0 - rel) * _startZ;
        }

        #region ILocationSpan Members

        /// <summary>
        ///     Construct a location at start of ZLocationSpan
        /// </summary>
        /// <returns></returns>
        public override ILocation GetStartLocation()
        {
            return new ZLocation(ID, _startChainage, _intID) { Z = _startZ };
        }

        /// <summary>
        ///     Construct a location at end of ZLocationSpan
        /// </summary>
        /// <returns></returns>
        public override ILocation GetEndLocation()
        {
            return new ZLocation(ID, _endChainage, _intID) { Z = _endZ };
        }        


        /// <summary>
        ///     Construct a location at a point along a ZLocationSpan
        /// </summary>
        /// <param name="chainage"></param>
        /// <returns>
        ///     Null if chainage is not on the ZLocationSpan
        /// </returns>
        public override ILocation CreateLocation(double chainage)
        {
            // Containment uses the 0.01 tolerance, so points slightly outside the span are
            // accepted and get the clamped end Z.
            return this.ContainsChainage(chainage) ?
                new ZLocation(ID, chainage, _intID) { Z = interpolateZAt(chainage) } : null;
        }

        /// <summary>
        ///     Construct a location half way through a ZLocationSpan wih interpolated z-value
        /// </summary>
        /// <returns></returns>
        public ZLocation ZMidPoint()
        {
            return new ZLocation(ID, 0.5 * (_startChainage + _endChainage), _intID) { Z = 0.5 * (_startZ + _endZ) };
        }
        /// <summary>
        /// Construct a location half way through a ZLocationSpan wih interpolated z-value
        /// </summary>
        /// <returns></returns>
        public override ILocation MidPoint() 
        {
            return new ZLocation(ID, 0.5 * (_startChainage + _endChainage), _intID) { Z = 0.5 * (_startZ + _endZ) };
        }

        /// <summary>
        ///     Construct a ZLocationSpan corresponding to a partial span inside the current ZLocationSpan
        /// </summary>
        /// <param name="startChainage"></param>
        /// <param name="endChainage"></param>
        /// <returns>
        ///     Null if any of the chainages are not on the ZLocationSpan
        /// </returns>
        public override ILocationSpan CreateSubLocationSpan(double startChainage, double endChainage)
        {
            // Returns null rather than throwing when either end is outside the span. The new Z
            // values are interpolated from this span.
            return this.ContainsChainage(startChainage) && this.ContainsChainage(endChainage) ?
                new ZLocationSpan(ID, startChainage, endChainage, _intID) { _startZ = interpolateZAt(startChainage), _endZ = interpolateZAt(endChainage) } : null;
        }


        /// <summary>
        /// Yield a deep copy of the object
        /// </summary>
        /// <returns>Clone of ZLocationSpan</returns>
        public override object Clone()
        {
            return new ZLocationSpan(ID, _startChainage, _endChainage, _intID) { _startZ = _startZ, _endZ = _endZ };
        }
        #endregion
    }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member

}
