using System;
using System.Runtime.InteropServices;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.HDParameterDataAccess;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
	/// <summary>
	/// Kept out of COM even though the filter and bridge interfaces below are COM-visible. Only
	/// .NET code can subscribe to events of this type, and the sender is passed as a plain object.
	/// </summary>
	[ComVisible(false)]
	public delegate void CrossSectionEventHandler(object sender, ICrossSection cs);

	#region interface ICrossSection

	/// <summary>
	/// Cross section interface.
	/// </summary>
	public interface ICrossSection : IComparable, ICloneable
	{
		/// <summary>
		/// Method for validation of the cross-section
		/// </summary>
		/// <returns>Diagnostics holding the validation result</returns>
		IDiagnostics Validate();

		/// <summary>
		/// Methods needs to be called before any computation. If there is data in CrossSectionData these numbers will be used by the computation.
		/// </summary>
		/// <param name="hdParameters"></param>
		/// <param name="diagnostics"></param>
		void Prepare(HDParameterData hdParameters, IDiagnostics diagnostics);

		/// <summary>
		/// Property of base cross-section
		/// </summary>
		XSBase BaseCrossSection { get; }

		/// <summary>
		/// Wet area inside the cross-section for a given water depth
		/// </summary>
		/// <param name="waterLevel">Water level</param>
		/// <returns>Area</returns>
		double GetArea(double waterLevel);

		/// <summary>
		/// Flow area inside the cross-section for a given water depth
		/// </summary>
		/// <param name="waterLevel">Water level</param>
		/// <returns>Flow Area</returns>
		double GetFlowArea(double waterLevel);

		/// <summary>
		/// Hydraulic radius for a given water depth
		/// </summary>
		/// <param name="waterLevel">Water level</param>
		/// <returns>Hydraulic radius</returns>
		double GetHydraulicRadius(double waterLevel);

		/// <summary>
		/// Hydraulic radius derivative with respect to WL for a given water depth
		/// </summary>
		/// <param name="waterLevel">Water level</param>
		/// <returns>Hydraulic radius derivative</returns>
		double GetHydraulicRadiusDerivative(double waterLevel);

        /// <summary>
        /// Allows setting a default resistance formulation property
        /// </summary>
        ResistanceFormulation ResistanceFormulation { get; }

		/// <summary>
		/// Resistance factor for a given water depth. v = factor * sqrt(hyd. radius * slope)
		/// </summary>
		/// <param name="waterLevel">Water level</param>
		/// <returns>Resistance factor</returns>
		double GetResistanceFactor(double waterLevel);

		/// <summary>
		/// Allows setting the Resistance factor proprotionality property - this overrules the number in the possible HD parameter datatable.
		/// Setting the property forces calls to the GetResistanceFactor method to be overhauled.
		/// Setting the property to NaN forces reading the Resistance factor proprotionality number from HD parameters (again).
		/// </summary>
		double ResistanceFactorProportionality { set; }

		/// <summary>
		/// Resistance factor derivative with respect to WL for a given water depth
		/// </summary>
		/// <param name="waterLevel">Water level</param>
		/// <returns>Resistance factor derivative</returns>
		double GetResistanceFactorDerivative(double waterLevel);

		/// <summary>
		/// Conveyance for a given water depth
		/// </summary>
		/// <param name="waterLevel">Water level</param>
		/// <returns>Conveyance</returns>
		double GetConveyance(double waterLevel);

        /// <summary>
        /// Get the additional surface area not included in the cross sections area
        /// </summary>
        /// <param name="waterLevel">Thge water level</param>
        /// <returns>The additional surface area</returns>
		double GetAdditionalSurfaceArea(double waterLevel);

		/// <summary>
		/// Surface width of cross-section for a given water depth
		/// </summary>
		/// <param name="waterLevel">Water level</param>
		/// <returns>Surface width</returns>
		double GetStorageWidth(double waterLevel);

		/// <summary>
		/// Gets or sets the TopobatiID name of the cross section
		/// </summary>
		string TopoID { get; set; }

		/// <summary>
		/// Gets or sets information about this cross section. Example: Branch name and chainage
		/// </summary>
		string Info { get; set; }

		/// <summary>
		/// Highest elevation
		/// </summary>
		double ZMax { get; }

		/// <summary>
		/// Lowest elevation
		/// </summary>
		double ZMin { get; }

        /// <summary>
        /// Bottom level is lowest elevation if not overwritten, an example use is to add roughness slot
        /// </summary>
        double BottomLevel { get;  }
        
		/// <summary>
        /// Calculates elevation from cross section center line elevation
		/// </summary>
		/// <param name="dx">Distance from marker</param>
		/// <returns>Elevation</returns>
		double ZMinFromCenter(double dx);

		/// <summary>
		/// Total height of cross-section
		/// </summary>
		double Height { get; }

		/// <summary>
		/// (New) Maximum surface width
		/// </summary>
		double MaximumWidth { get;}

        /// <summary>
        /// Minimum water depth at any point in the cs, found in primary data 
        /// </summary>
        double MinWaterDepth { get; }

        /// <summary>
        /// Gets or sets the ZLocation of the cross-section
        /// </summary>
        ZLocation Location { get; set; }

		/// <summary>
		/// Gets or sets whether the cross section is an interpolated cross section or not
		/// </summary>
		bool Interpolated { get; set; }
			
		/// <summary>
		/// Whether or not the cross section should apply coordinates from map file 
		/// </summary>
		bool ApplyCoordinates { get; set; }

		/// <summary>
		/// C3D-coordinates (x,y,z) of cross section points or interpolated points may be attached
		/// to some cross section types: Xyz and XYZZ-xsec 	
		/// Returns null for cross section types which are not set to use coordinates
		/// </summary>
		ICoordinateSequence Coordinates { get; set; }

		/// <summary>
		/// Extrapolates the <see cref="ICrossSection"/> to a lower level.
		/// </summary>
		/// <param name="Location">The (z)location of the new <see cref="ICrossSection"/></param>
		/// <returns>The new <see cref="ICrossSection"/> at the new level</returns>
		ICrossSection Extrapolate(ILocation Location);

        /// <summary>
        /// Read-only on this interface, so callers can query the state but cannot switch it. The
        /// slot interfaces use the same word, giving a radius of zero for a slot that is not open.
        /// </summary>
        bool IsOpen { get; }

        /// <summary>
        /// Derivative of GetFlowArea with respect to water level. It is the counterpart of the
        /// hydraulic radius and resistance derivatives declared above. ISlot declares the same
        /// member, so the contribution from a slot can be combined with the cross-section value.
        /// </summary>
        double GetFlowAreaDerivative(double waterLevel);

        /// <summary>
        /// Takes no arguments, unlike Prepare, which receives the HD parameters and a diagnostics
        /// object. Prepare is documented as needing to run before any computation. Nothing here
        /// fixes the order of this call relative to Prepare.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Gets the volume between the water level, wl, and zMin, exclusively the additional surface area. Used in volume calculations.
        /// </summary>
        /// <param name="waterLevel"></param>
        /// <returns></returns>
        double GetVolumeFromAdditionalSurfaceArea(double waterLevel);

        /// <summary>
        /// Updates the internal geometry of the cross section to reflect the new datum
        /// </summary>
        /// <param name="newDatum">The new datum</param>
        void UpdateDatum(double newDatum);
        #endregion
    }

	#region interfaces IBottomSlot,ITopSlot, ISlot

	/// <summary>
	/// Common slot interface
	/// </summary>
	public interface ISlot
	{
		/// <summary>
		/// Wet surface area - only widths in interval are considered
		/// </summary>
		/// <param name="waterLevel">Water level</param>
		/// <returns>Wet area</returns>
		double GetStorageWidth(double waterLevel);

		/// <summary>
		/// Total slot flow area - only widths or radii in interval are considered
		/// </summary>
		double GetFlowArea(double waterLevel);

		/// <summary>
		/// Derivative of flow area with respect to waterLevel
		/// </summary>
		double GetFlowAreaDerivative(double waterLevel);

        /// <summary>
        /// Get the additional surface area not included in the cross sections area
        /// </summary>
        /// <param name="waterLevel">Thge water level</param>
        /// <returns>The additional surface area</returns>
		double GetAdditionalSurfaceArea(double waterLevel);

		/// <summary>
		/// Hydraulic radius from slot - 0 if not IsOpen slot
		/// </summary>
		double GetRadius(double waterLevel);

		/// <summary>
		/// Derivative of slot radius with respect to waterLevel
		/// </summary>
		double GetRadiusDerivative(double waterLevel);

		/// <summary>
		/// Slot friction component
		/// </summary>
		double GetResistanceFactor(double waterLevel);

		/// <summary>
		/// Derivative of slot resistance factor with respect to waterLevel
		/// </summary>
		double GetResistanceFactorDerivative(double waterLevel);

		/// <summary>
		/// Returns diagnostics rather than throwing or returning a flag. This lets slot problems be
		/// reported the same way as the result of ICrossSection.Validate.
		/// </summary>
		IDiagnostics Validate();
	}

	/// <summary>
	/// Bottom slot cross-section interface
	/// </summary>
	public interface IBottomSlot : ISlot
	{
		/// <summary>
		/// Moves the slot to the given bottom level
		/// </summary>
		void MoveSlot(double bottomLevel);
	}

	/// <summary>
	/// Top slot cross-section interface
	/// </summary>
	public interface ITopSlot : ISlot
	{
		/// <summary>
		/// Wet area through slot
		/// </summary>
		double GetArea(double waterLevel);

		/// <summary>
		/// Moves slot up or down
		/// </summary>
		/// <param name="deltaZ">Change in z-value</param>
		void MoveSlot(double deltaZ);
	}

	#endregion

	#region interface ICrossSectionPoint

	/// <summary>
	/// Point along the cross section with distance from cross section marker and height from bottom of river
	/// </summary>
	public interface ICrossSectionPoint : ICloneable
	{
		/// <summary>
		/// List of points, that the cross section point belongs to
		/// </summary>
		CrossSectionPointList Owner { get; set; }

		/// <summary>
		/// Index of point within the owning cross section point list
		/// </summary>
		int Index { get; }

		/// <summary>
		/// X value
		/// </summary>
		double X { get; set; }

        /// <summary>
        /// Z value
        /// </summary>
        double Z { get; set; }

		/// <summary>
		/// Zone
		/// </summary>
		CrossSectionZone Zone { get; set; }

		/// <summary>
		/// Gets or sets the distributed resistance defined at the cross section point. 
		/// For instance, the first point is the main channel resistance and the last point is the right floodplain resistance.
		/// </summary>
		double DistributedResistance { get; set; }

		/// <summary>
		/// Whether the point contains vegetation or not
		/// </summary>
		bool HasVegetation { get; }

		/// <summary>
		/// The height of the vegetation (in meters). Default value is 0.
		/// </summary>
		double VegetationHeight { get; set; }

		/// <summary>
		/// (Valid) End of section if > 0
		/// </summary>
		int UserMarker { get; set; }
        
		/// <summary>
		/// End of section string
		/// </summary>
		string MarkerString { get; set; }

	}

	#endregion


    #region interfaces ICrossSectionBridge ICrossSectionFilter

    /// <summary>
    /// Interface
    /// If to be exported to FilterTnT, then this interface and ICrossSectionFilter needs to be defined as public [ComVisible(true)]
    /// </summary>
    [ComVisible(true)]
    [Guid("93EA6E13-9198-4F7B-A5B9-C796B788FBFF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ICrossSectionFilter
    {
        /// <summary>
        /// Returns true when the cross section should be kept. A bridge receives the filter through
        /// FilterForOpen before Open is called. The interface is exposed to COM as IDispatch only,
        /// so COM callers bind to this method by name at run time rather than through a vtable.
        /// Renaming it or changing its signature therefore affects callers that are not recompiled
        /// against this assembly.
        /// </summary>
        bool Passes(ICrossSection cs);
    }

    /// <summary>
    /// Interface
    /// If to be exported to FilterTnT, then this interface and ICrossSectionFilter needs to be defined as public [ComVisible(true)]
    /// </summary>
    [ComVisible(true)]
    [Guid("800C8266-419E-41A1-9F6D-FB44DDC3E3BA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ICrossSectionBridge
	{
		/// <summary>
		/// Sets the data source
		/// </summary>
		CrossSectionData CrossSectionData { set; }

		/// <summary>
		/// Returns the file extension for files that can be opened by this bridge
		/// </summary>
		string FileExtension { get; }

		/// <summary>
		/// Returns whether or not this bridge can save
		/// </summary>
		bool CanSave { get; }

		/// <summary>
		/// Sets the filter to be passed along to this bridge before open is called
		/// </summary>
		ICrossSectionFilter FilterForOpen { set; }

		/// <summary>
		/// Sets the specification
		/// </summary>
		string Specification { set; }

		/// <summary>
		/// Opens the underlying data of the bridge with specification set in propety specification
		/// </summary>
		void Open();

		/// <summary>
		/// Saves the in memory datatable to the underlying data of the bridge
		/// </summary>
		/// <returns>A status code. Zero when OK - All other codes defines errors</returns>
		int Save();

		/// <summary>
		/// Saves the in memory datatable to the underlying data of the bridge. 
		/// This is in case, you want to save the in memory datatable to a new location or name
		/// </summary>
		/// <returns>A status code. Zero when OK - All other codes defines errors</returns>
		int SaveSelected();

		/// <summary>
		/// Method to validate the data
		/// </summary>
		/// <param name="sErrMsg">The output result of the validation</param>
		/// <returns>Wether the validation succeeded (true) or failed (false)</returns>
		bool Validate(out string sErrMsg);
	}

	#endregion

	#region enum XSInterpolationTypes
	/// <summary>
	/// Type of cross section interpolation
	/// </summary>
	public enum XSInterpolationTypes
	{
		/// <summary>
		/// Members have no explicit values, so they are numbered from zero in declaration order.
		/// Inserting or reordering members changes the number of every member after that point,
		/// which matters wherever the value is stored or passed as an integer.
		/// </summary>
		ProcessedTopDown,
		/// <summary>
		/// Implicitly has the value one, because it follows the first member.
		/// </summary>
		Raw,
		/// <summary>
		/// Implicitly has the value two. A new member added after this one takes three without
		/// shifting any existing values.
		/// </summary>
		Middling
	}
	#endregion
}
