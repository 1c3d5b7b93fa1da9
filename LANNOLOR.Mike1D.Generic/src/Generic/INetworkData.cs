/*
 * Interfaces for values of type T placed on a network, per reach at a chainage or over a chainage
 * span, as one global value for a reach, per node id, and as one global value, grouped by quantity
 * in data sets. The double-typed variants carry the ComVisible and dual-interface attributes and
 * redeclare the generic members with concrete types, since COM cannot expose generic interfaces.
 * Separate interpolator interfaces read values back by location, node id, reach chainage or global
 * id, and the time-dependent set picks an interpolator by time and quantity index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.Generic
{
   [Guid( "2CD4BBD0-A7FA-4575-AA26-A4F3D1CCA328")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]	
	[ComVisible(true)]
   public interface INetworkReachData<T>
   {
      string ReachId { get; }
      bool IsGlobal();
      T GlobalValue { get; set; }
      /// <summary>
      /// There are two overloads. A single chainage gives a point value and a start and end
      /// chainage give a span value, and each reports its outcome through the bool result.
      /// </summary>
      bool Add(double chainage, T value);
      bool Add(double startChainage, double endChainage, T value);
      IEnumerable<IReachLocationValue<T>> Values { get; }
   }

   public interface INetworkData<T>
   {
      IQuantity Quantity { get; }
      // Returns true if the dataset value can interpolated.
      bool CanInterpolate { get; }
      bool HasValues { get; }

      /// <summary>
      /// A value can be keyed four ways: a location span, a single location, a whole reach by id,
      /// or a node id.
      /// </summary>
      bool AddValue(ILocationSpan span, T value);
      bool AddValue(ILocation location, T value);
      void AddGlobalReachValue(string reachID, T value);
      bool AddValue(string nodeId, T value);

      IEnumerable<KeyValuePair<string, T>> NodeIdValuePairs { get; }

      /// <summary>
      /// Follows the Try pattern, so the value comes out through val and the bool reports whether
      /// one was found.
      /// </summary>
      bool GetValue(string nodeId, out T val);
      INetworkReachData<T> GetReachData(string reachId);

      /// <summary>
      /// Return all reach data.
      /// </summary>
      IEnumerable<INetworkReachData<T>> ReachData {  get; }

      bool HasGlobalValue { get; }

      T GlobalValue { get; }
   }

   public interface INetworkDataSet<T>
      : IEnumerable<INetworkData<T>>
   {
      IList<IQuantity> Offers();
      INetworkData<T> NetworkData(int quantityIndex);
   }

   [Guid("2CD4BBDD-A7FA-4575-AA26-A4F3D1CCA328")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]	
	[ComVisible(true)]
   public interface INetworkReachDataDouble
      : INetworkReachData<double>
   {
      /// <summary>
      /// These members are redeclared with new and concrete double types so that COM clients see
      /// them on this interface itself, not only on the generic base.
      /// </summary>
      new string ReachId { get; }
      new bool IsGlobal();
      new double GlobalValue { get; set; }
      new bool Add(double chainage, double value);
      new bool Add(double startChainage, double endChainge, double value);
      
      /// <summary>
      /// Hides the generic Values, so the sequence a caller gets depends on whether it holds this
      /// interface or INetworkReachData&lt;double&gt;.
      /// </summary>
      IEnumerable<IReachLocationValueDouble> Values { get; }
   }

   [Guid("2CD4BBBB-A7FA-4575-AA26-A4F3D1CCA328")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]	
	[ComVisible(true)]
   public interface INetworkDataSetDouble
		: IEnumerable<INetworkDataDouble>
	{
		IList<INetworkDataDouble> Data { get; }
	   /// <summary>
	   /// Returns the COM-visible IQuantities collection instead of IList&lt;IQuantity&gt;.
	   /// </summary>
	   IQuantities Offers();
	   INetworkDataDouble NetworkData(int quantityIndex);
	}

   [Guid("2CD4BBCC-A7FA-4575-AA26-A4F3D1CCA328")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]	
	[ComVisible(true)]
   public interface INetworkDataDouble : INetworkData<double>
   {
      // Quantities definitions
      Quantity Quantity { get; }

      new bool CanInterpolate { get; }

      new bool AddValue(ILocationSpan span, double value);
      new bool AddValue(ILocation location, double value);
      void AddGlobalReachValue(string reachID, double value);
      new bool AddValue(string nodeId, double value);

      /// <summary>
      /// Node values come as IStringDoublePair in place of KeyValuePair, which is generic and so
      /// not usable from COM.
      /// </summary>
      new IEnumerable<IStringDoublePair> NodeIdValuePairs { get; }

      new INetworkReachDataDouble GetReachData(string reachId);

      new IEnumerable<INetworkReachDataDouble> ReachData { get; }

      new bool HasGlobalValue { get; }

      new double GlobalValue { get; }
   }
   

	

	/// <summary>
	/// Mirrors the data set shape, with Offers listing quantities and NetworkData returning an
	/// interpolator for a quantity index.
	/// </summary>
	public interface INetworkDataInterpolatorSet<T>
	{
      IList<IQuantity> Offers();
      INetworkDataInterpolator<T> NetworkData(int quantityIndex);
	}
   /// <summary>
   /// Time-dependent variant that exposes StartTime and EndTime, and NetworkData also needs the
   /// time along with the quantity index.
   /// </summary>
   public interface INetworkDataInterpolatorTimeSet<T>
	{
      DateTime StartTime { get; }
      DateTime EndTime { get; }

      IList<IQuantity> Offers();
      INetworkDataInterpolator<T> NetworkData(DateTime time, int quantityIndex);
	}
   public interface INetworkDataInterpolator< T >
	{
      /// <summary>
      /// Each lookup follows the Try pattern with the value through val, and GetGlobalValue has one
      /// plain overload and one taking an id.
      /// </summary>
      bool GetValue(ILocation location, out T val);
      bool GetValue(string nodeId, out T val);
      bool GetGlobalValue(out T val);
      bool GetGlobalValue(string id, out T val);

      IReachDataInterpolator<T> GetReachData(string reachId);
	}

   public interface IReachDataInterpolator<T>
   {
      bool GetValue(double chainage, out T val);
      /// <summary>
      /// Adds a direction flag to the chainage lookup.
      /// </summary>
      bool GetValue(double chainage, out T val, bool directionPositive);
   }
}
