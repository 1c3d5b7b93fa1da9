using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

using LANNOLOR.Mike1D.Generic;

using DescriptionAttribute = System.ComponentModel.DescriptionAttribute;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
    /// <summary>
    /// Class defining a point with x and z coordinates.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("0FAF13FA-C6CA-4330-8A77-2540E90CE253")]
    [ComVisible(true)]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class CrossSectionPoint : ICrossSectionPoint, ICloneable, IExtensibleDataObject
    {
        CrossSectionPointList _owner;
        /// <summary>
        /// The coordinates start at 1e-30 rather than zero, so a point built with the default
        /// constructor carries that tiny value until X and Z are set.
        /// </summary>
        double _x = 1e-30;
        double _z = 1e-30;
        LANNOLOR.Mike1D.Generic.CrossSectionZone _zone;
        /// <summary>
        /// Distributed resistance starts at 1.0, and a point keeps that factor until it is set.
        /// </summary>
        double _distrResistance = 1.0;
        double _vegHeight;
        /// <summary>
        /// -1 is the starting user marker, so any other value has been assigned on purpose.
        /// </summary>
        int _userMarker = -1;
        /// <summary>
        /// Default constructor. Initialize x and z to tiny (1e-30).
        /// </summary>
        public CrossSectionPoint()
            : base()
        { }

        /// <summary>
        /// Constructor setting the x and z coordinates.
        /// </summary>
        /// <param name="x">x-coordinate to set.</param>
        /// <param name="z">z-coordinate to set.</param>
        public CrossSectionPoint(double x, double z)
            : this()
        { _x = x; _z = z; }

        /// <summary>
        /// Promised member. Returns a copy/clone of this instance.
        /// </summary>
        /// <returns>
        /// A copy of this instance.
        /// </returns>
        public object Clone()
        {
            // The copy is built field by field, so MarkerString and ExtensionData are not carried
            // over and start empty on the clone.
            CrossSectionPoint point = new CrossSectionPoint();
            point._x = _x;
            point._z = _z;
            point._distrResistance = _distrResistance;
            point._vegHeight = _vegHeight;
            point._zone = _zone;
            point._userMarker = _userMarker;
            // The clone gets the same owner reference, and its Index is looked up in that list by
            // reference.
            point._owner = _owner;
            return point;
        }

        /// <summary>
        /// Gets or sets the owner for this instance.
        /// Implementation of promised member.
        /// </summary>
        /// <value>The owner of this instance.</value>
        public CrossSectionPointList Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        /// <summary>
        /// Gets or sets the X.
        /// </summary>
        /// <value>The X.</value>
        [DataMember(Name = "X")]
        public double X
        {
            get { return _x; }
            set { _x = value; }
        }

        /// <summary>
        /// Gets or sets the Z.
        /// </summary>
        /// <value>The Z.</value>
        [DataMember(Name = "Z")]
        public double Z
        {
            get { return _z; }
            set { _z = value; }
        }

        /// <summary>
        /// Gets or sets the zone.
        /// </summary>
        /// <value>The zone.</value>
        [DataMember(Name = "Zone")]
        public CrossSectionZone Zone
        {
            get { return _zone; }
            set { _zone = value; }
        }

        /// <summary>
        /// Gets or sets the distributed resistance.
        /// </summary>
        /// <value>The distributed resistance.</value>
        [DataMember(Name = "DistributedResistance")]
        public double DistributedResistance
        {
            get { return _distrResistance; }
            set { _distrResistance = value; }
        }

        /// <summary>
        /// Gets the index of this point in its owner list.
        /// </summary>
        /// <value>The index of this point in its owner list.</value>
        public int Index
        {
            // The index is looked up on every read, so it follows inserts and removals in the
            // owner list but costs a linear scan each time.
            get
            {
                // A point that no list owns reports -1, the same value IndexOf gives for a point
                // that is not found.
                if (_owner == null)
                {
                    return -1;
                }
                return _owner.IndexOf(this);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has vegetation.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance has vegetation; otherwise, <c>false</c>.
        /// </value>
        public bool HasVegetation
        {
            get
            {
                return _zone == CrossSectionZone.LeftVegetation
                    || _zone == CrossSectionZone.MainVegetation
                    || _zone == CrossSectionZone.RightVegetation
                    || _zone == CrossSectionZone.MainWithVegetation
                    || _zone == CrossSectionZone.LeftWithVegetation
                    || _zone == CrossSectionZone.RightWithVegetation;
            }
        }

        /// <summary>
        /// Gets or sets the vegetation height.
        /// </summary>
        /// <value>The vegetation height.</value>
        [DataMember(Name = "VegetationHeight")]
        public double VegetationHeight
        {
            // The stored height is returned for every vegetation zone, and a zone without
            // vegetation reads as 0, whatever value was set.
            get
            {
                if (HasVegetation)
                {
                    return _vegHeight;
                }
                return 0;
            }
            // The setter stores the value for any zone, so it comes back once the zone changes to
            // a vegetation zone.
            set
            {
                _vegHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets an integer user data property.
        /// </summary>
        /// <value>The user marker.</value>
        public int UserMarker
        {
            get { return _userMarker; }
            set { _userMarker = value; }
        }

        /// <summary>
        /// Gets or sets a string marker property used for temporary usage to mark points.
        /// </summary>
        public string MarkerString { get; set; }

        /// <summary>
        /// Holds data members from serialized input that this contract does not know, so writing
        /// the object again keeps them.
        /// </summary>
        private ExtensionDataObject theData;
        /// <summary>
        /// Promised member. Sets or gets extra empty data store.
        /// </summary>
        public virtual ExtensionDataObject ExtensionData
        {
            get { return theData; }
            set { theData = value; }
        }
    }
}
