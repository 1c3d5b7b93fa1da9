/*
 * Res1DOpenCrossSection is the open cross section attached to H grid points: a point list, marker
 * indices into it, an id and optional coordinates. Id, Points and Coordinates are serialized. The
 * marker indices start at -1 and are not serialized. Points is created on first read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Generic.MikeZero.DFS;
using System.Xml.Serialization;
using CoordinateSequence = LANNOLOR.Mike1D.Generic.Spatial.Geometry.ICoordinateSequence;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    [ClassInterface(ClassInterfaceType.None), 
     ComVisible(true),
     Guid("B5E5C53C-77F0-433f-AD6F-DBF2DB73DC2D")]
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class Res1DOpenCrossSection : IRes1DOpenCrossSection, INetworkOpenCrossSection, IExtensibleDataObject
    {
        private string _id;
        public Res1DOpenCrossSection()
        {
            // A new section has this id until one is set or deserialized.
            _id = "Not Set";
        }

        /// <summary>
        /// Every instance reports itself as open.
        /// </summary>
        bool INetworkCrossSection.IsOpen => true;
        /// <summary>
        /// The getter of Points never leaves it null, so this check never fires. With the bank
        /// indices unset or outside the point list, the width is 0.
        /// </summary>
        double INetworkCrossSection.MaximumWidth => Points == null || LeftLeveeBank < 0 || RightLeveeBank < 0 || LeftLeveeBank >= Points.Count || RightLeveeBank >= Points.Count ? 0 : Points[RightLeveeBank].X - Points[LeftLeveeBank].X;
 
        /// <summary>
        /// Property of ID
        /// </summary>
        [DataMember(Name = "Id")]
        public string ID
        {
            get => _id;
            set => _id = value;
        }

        /// <summary>
        /// Each marker index starts at -1. MaximumWidth treats a negative or out-of-range bank
        /// index as absent and returns 0.
        /// </summary>
        private int _leftLeveeBank = -1;
        public int LeftLeveeBank
        {
            get => _leftLeveeBank;
            set => _leftLeveeBank = value;
        }

        private int _lowestPoint = -1;
        public int LowestPoint
        {
            get => _lowestPoint;
            set => _lowestPoint = value;
        }

        private int _rightLeveeBank = -1;
        public int RightLeveeBank
        {
            get => _rightLeveeBank;
            set => _rightLeveeBank = value;
        }

        private int _leftLowFlowBank = -1;
        public int LeftLowFlowBank
        {
            get => _leftLowFlowBank;
            set => _leftLowFlowBank = value;
        }

        private int _rightLowFlowBank = -1;
        public int RightLowFlowBank
        {
            get => _rightLowFlowBank;
            set => _rightLowFlowBank = value;
        }

        private int _leftCoordinateMarker = -1;
        public int LeftCoordinateMarker
        {
            get => _leftCoordinateMarker;
            set => _leftCoordinateMarker = value;
        }

        private int _rightCoordinateMarker = -1;
        public int RightCoordinateMarker
        {
            get => _rightCoordinateMarker;
            set => _rightCoordinateMarker = value;
        }

        private Res1DCrossSectionPoints _points;
        /// <summary>
        /// Property of point
        /// </summary>
        [DataMember(Name = "Points")]
        public IRes1DCrossSectionPoints Points
        {
            get
            {
                // A missing list is replaced by a new empty one on read, so this getter never
                // returns null.
                if (_points == null)
                    _points = new Res1DCrossSectionPoints();
                return _points;
            }
            // The cast gives null for an implementation other than Res1DCrossSectionPoints, and
            // the next read then starts a new empty list.
            set => _points = value as Res1DCrossSectionPoints;
        }
        /// <summary>
        /// Returns the field directly, so it is null until Points has been read or set with a
        /// Res1DCrossSectionPoints.
        /// </summary>
        IReadOnlyList<INetworkCrossSectionPoint> INetworkOpenCrossSection.Points => _points;

        private CoordinateSequence _coordinates;
        /// <summary>
        /// Built once from Points. Later changes to the points are not reflected.
        /// </summary>
        private Coords[] _pointCoords;

        [Obsolete("Will be removed in future versions")]
        public Coords[] GetPointCoords()
        {
            if (_pointCoords == null)
            {
                _pointCoords = new Coords[Points.Count];
                for (int i = 0; i < Points.Count; i++)
                {
                    // Each point becomes (X, 0, Z) as floats, dropping double precision.
                    _pointCoords[i] = new Coords((float)Points[i].X, 0.0f, (float)Points[i].Z);
                }
            }

            return _pointCoords;
        }

        /// <summary>
        /// Property of coordinates
        /// </summary>
        [DataMember(Name = "Coordinates")]
        public CoordinateSequence Coordinates
        {
            // Not created lazily; it stays null unless set or deserialized.
            get => _coordinates;
            set => _coordinates = value;
        }

      
        #region Implementation of IExtensibleDataObject
        private ExtensionDataObject theData;

        public virtual ExtensionDataObject ExtensionData
        {
            get => theData;
            set => theData = value;
        }
        #endregion
    }
}
