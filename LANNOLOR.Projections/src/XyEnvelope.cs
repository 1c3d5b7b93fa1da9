namespace LANNOLOR.Projections
{
	/// <summary>
	/// Extent in cartesian coordinates.
	/// </summary>
	public class XyEnvelope
	{
		/// <summary>
		/// Min fields start at MaxValue and max fields at MinValue, so the first included point
		/// sets all four bounds; until then XMin &gt; XMax marks the envelope as empty.
		/// </summary>
		double _xMin = double.MaxValue ;
		double _xMax = double.MinValue ;
		double _yMin = double.MaxValue ;
		double _yMax = double.MinValue ;
		Cartography _cart ;

		/// <summary>
		/// Constructor: initializes the XY envelope given a Cartography coordinate system.
		/// </summary>
		public XyEnvelope( Cartography cart )
		{
			_cart = cart ;
		}

		public double XMin { get { return _xMin ; } }
		public double XMax { get { return _xMax ; } }
		public double YMin { get { return _yMin ; } }
		public double YMax { get { return _yMax ; } }
		public Cartography Cartography { get { return _cart ; } }

		public void IncludeXy( double x, double y )
		{
			if ( x > _xMax )
				_xMax = x ;
			if ( x < _xMin )
				_xMin = x ;
			if ( y > _yMax )
				_yMax = y ;
			if ( y < _yMin )
				_yMin = y ;
		}

		public void IncludeProj( double east, double north )
		{
			double x, y ;
			// Projected coordinates are converted into this grid before the bounds are updated, so
			// all bounds stay in grid units.
			_cart.Proj2Xy( east, north, out x, out y ) ;
			IncludeXy( x, y ) ;
		}

		public void IncludeGeo( double lon, double lat )
		{
			double x, y ;
			_cart.Geo2Xy( lon, lat, out x, out y ) ;
			IncludeXy( x, y ) ;
		}

		/// <summary>
		/// Move the XY grid origin to a new arbitrary XY location without altering the east/north coordinates.
		/// </summary>
		public void MoveGridOrigin( double xOriginNew, double yOriginNew )
		{
			// An empty envelope keeps its sentinel values; shifting them would break the emptiness
			// check.
			if ( _xMax != double.MinValue )
			{
				_xMax -= xOriginNew ;
				_xMin -= xOriginNew ;
				_yMax -= yOriginNew ;
				_yMin -= yOriginNew ;
			}

			double gridOriginLon, gridOriginLat ;
			// The new Cartography keeps the same geographic position and north angle at the new
			// origin, so real-world positions stay where they were.
			_cart.Xy2Geo( xOriginNew, yOriginNew, out gridOriginLon, out gridOriginLat ) ;
			double northInAngles = _cart.GetTrueNorth( xOriginNew, yOriginNew ) ;
			_cart = new Cartography( _cart.ProjectionString, gridOriginLon, gridOriginLat, northInAngles, true ) ;
		}
	}
}
