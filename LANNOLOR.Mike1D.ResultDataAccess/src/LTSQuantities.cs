using LANNOLOR.Mike1D.Generic;
using System.Collections.Generic;
using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
	/// <summary>
	/// Static structure defining Quantities for the Long Term Statistics Result data base.
	/// The quantities are only the ones that apply for LTS - quantities in the regular Results may be another set.
	/// </summary>
	public static class LTSQuantities
	{
		#region resultSpecification

		/// <summary>
		/// Create a result specification for LTS results,
		/// using the res1d bridge and the given file name in the base path
		/// </summary>
		/// <param name="id"></param>
		/// <param name="description"></param>
		/// <param name="resType"></param>
		/// <param name="fileName"></param>
		/// <param name="basePath"></param>
		/// <returns></returns>
		public static ResultSpecification CreateResultSpecificationForLTS(string id,
			string description, ResultTypes resType,
		 string fileName, string basePath)
		{
			var res = new ResultSpecification();
			res.ID = id;
			res.Description = description;
			// The file name is set after the base path, so the folder comes from basePath and the
			// name from fileName.
			res.Connection.FilePath = new FilePath(basePath);
			res.Connection.FilePath.FileNameWithoutExtension = fileName;
			res.Connection.FilePath.FileName = fileName;
			// All LTS results are read and written through the res1d bridge, whatever the result
			// type.
			res.Connection.BridgeName = "res1d";
			res.ResultType = resType;

			return res;
		}

		/// <summary>
		/// Create 3 result specifications (Events, Annual,  Montly)
		/// base path is concatenated with label.res1d
		/// </summary>
		/// <param name="label"></param>
		/// <param name="basePath"></param>
		/// <returns></returns>
		public static  List<ResultSpecification> CreateResultSpecificationsForLTS(string label,string basePath)
		{
			// Each suffix already holds the extension, so label "Run1" gives
			// "Run1LTSEvents.res1d", "Run1LTSAnnual.res1d" and "Run1LTSMonthly.res1d" in basePath.
			const string eventExtension="LTSEvents.res1d";
			const string annualExtension="LTSAnnual.res1d";
			const string monthlyExtension="LTSMonthly.res1d";

			string eventName = label + eventExtension;
			string annualName = label + annualExtension;
			string monthlyName = label + monthlyExtension;

			var eventSpec=CreateResultSpecificationForLTS("Events", "Event Statistics",
				ResultTypes.LTSEvents, eventName, basePath);

			var annualSpec=CreateResultSpecificationForLTS("Annual", "Annual Statistics",
				ResultTypes.LTSAnnual, annualName, basePath);

			var monthlySpec=CreateResultSpecificationForLTS("Monthly", "Monthly Statistics",
				ResultTypes.LTSMonthly, monthlyName, basePath);

			// The order is always Events, Annual, Monthly. Callers may pick a specification by
			// position.
			return new List<ResultSpecification>{eventSpec,annualSpec,monthlySpec};
		}

		#endregion resultSpecification

		#region rawQuantitiyDefinition
		/// <summary>
		/// Watel Level quantity
		/// </summary>
		public static Quantity WaterLevel = Quantity.Create(PredefinedQuantity.WaterLevel);
		/// <summary>
		/// Discharge quantity
		/// </summary>
		public static Quantity Discharge = Quantity.Create(PredefinedQuantity.Discharge);
		/// <summary>
		/// Spill Discharge. This could be a lot of different quantities combined into one 
		/// </summary>
		public static Quantity SpillDischarge = Quantity.Create(PredefinedQuantity.Spill);
		/// <summary>
		/// Surcharge quantity
		/// </summary>
		public static Quantity Surcharge = Quantity.Create(PredefinedQuantity.Surcharge);
		/// <summary>
		/// infiltration. This could be a lot of different quantities combined into one 
		/// </summary>
		public static Quantity InfiltrationFlow = Quantity.Create(PredefinedQuantity.InfiltrationInflowDischarge);
		/// <summary>
		/// Velocity quantity
		/// </summary>
		public static Quantity Velocity = Quantity.Create(PredefinedQuantity.Velocity);
		/// <summary>
		/// Concentration quantity
		/// </summary>
		public static Quantity Concentration = Quantity.Create(PredefinedQuantity.Concentration);
		/// <summary>
		/// Raw quantity for component transport - used also for contaminant load quantities
		/// </summary>
		public static Quantity ComponentTransport = new Quantity("ComponentTransport", "Component Transport", eumItem.eumIMass_transport);
		/// <summary>
		/// Spill loads is the sum for a lot different transport objects / raw quantities. Used for load calcm.
		/// </summary>
		public static Quantity ComponentSpill = new Quantity("ComponentSpill", "Component Spill", eumItem.eumIMass_transport);
		/// <summary>
		/// Infiltration - is the sum over all network grid points - used for calculating component masses.
		/// </summary>
		public static Quantity ComponentInfiltration = new Quantity("ComponentInfiltration", "Component Infiltration", eumItem.eumIMass_transport);
		/// <summary>
		/// The straight discharge caculation - to be used for the taging of manholes in calculating the catchment osution
		/// </summary>
		public static Quantity TotalOutBasic = new Quantity("TotalOut", "Total Integrated Discharge", eumItem.eumIDischargeIntegrated);
		/// <summary>
		/// Special discharge - component is not a real quantity - used for selecting the component for the quantities
		/// </summary>
		public static Quantity AllComponents = new Quantity("Component", "Component", eumItem.eumIItemUndefined);

		#endregion rawQuantitiyDefinition

		#region quantityDefinition

		/// <summary>
		/// Result Quantity for reading and writing the maximum level
		/// </summary>
		public static LTSResultQuantity MaxLevel = LTSResultQuantity.Create(WaterLevel, LTSResultTypes.Max, "");
		/// <summary>
		/// Maximum velocity
		/// </summary>
		public static LTSResultQuantity MaxVelocity = LTSResultQuantity.Create(Velocity, LTSResultTypes.Max, "");
		/// <summary>
		/// Max Discharge
		/// </summary>
		public static LTSResultQuantity MaxDischarge = LTSResultQuantity.Create(Discharge, LTSResultTypes.Max, "");
		/// <summary>
		/// Integrated discharge during one event
		/// </summary>
		public static LTSResultQuantity EventsDischarge = LTSResultQuantity.Create(Discharge, LTSResultTypes.Integrated, "");
		/// <summary>
		/// Duration on limit 
		/// </summary>
		public static LTSResultQuantity DurationDischarge = LTSResultQuantity.Create(Discharge, LTSResultTypes.Duration, "");
		/// <summary>
		/// Monthly Volume	- one value pr month
		/// </summary>
		public static LTSResultQuantity MonthlyDischarge = LTSResultQuantity.Create(Discharge, LTSResultTypes.IntegratedMonthly, "");
		/// <summary>
		/// Annual volume - One value pr year
		/// </summary>
		public static LTSResultQuantity AnnualDischarge = LTSResultQuantity.Create(Discharge, LTSResultTypes.IntegratedAnnual, "");
		/// <summary>
		/// Maximum concentration
		/// </summary>
		public static LTSResultQuantity MaxConcentrations = LTSResultQuantity.Create(Concentration, LTSResultTypes.Max, "");
		/// <summary>
		/// Event integrated loads
		/// </summary>
		public static LTSResultQuantity EventLoads = LTSResultQuantity.Create(ComponentTransport, LTSResultTypes.Integrated, "");
		/// <summary>
		/// Annual loads
		/// </summary>
		public static LTSResultQuantity AnnualLoads = LTSResultQuantity.Create(ComponentTransport, LTSResultTypes.IntegratedAnnual, "");
		/// <summary>
		/// Total accumulated outflow from manhole within the downstream area
		/// </summary>
		public static LTSResultQuantity TotalOut = new LTSResultQuantity(TotalOutBasic);

		#endregion quantityDefinition

	}

}
