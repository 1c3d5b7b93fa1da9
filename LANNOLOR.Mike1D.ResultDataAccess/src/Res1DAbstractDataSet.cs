using System;
using System.Runtime.Serialization;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
	/// <summary>
	/// AbstractDataSet.
	/// Implements the <see cref="IRes1DDataSet" />
	/// </summary>
	/// <seealso cref="IRes1DDataSet" />
	[DataContract(Namespace = "LANNOLOR.Mike1D")]
	public abstract class Res1DAbstractDataSet : IRes1DDataSet
	{
		#region Private fields

		/// <summary>
		/// The items
		/// </summary>
		protected IDataItems _dataItems;
		/// <summary>
		/// The identifier
		/// </summary>
		protected string _id;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the Id. Result items may be stored in 
		/// multiple datasets. The <see cref="Id" /> may i.e. be
		/// used to differentiate datasets in a UI display.
		/// </summary>
		/// <value>The Id.</value>
		public string Id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// Gets or sets the data items.
		/// </summary>
		/// <value>The data items.</value>
		public IDataItems DataItems
		{
			// Created on first read, so callers never see a null collection; assigning null resets
			// it to a fresh empty one on the next read.
			get { return _dataItems ?? (_dataItems = new DataItems()); }
			set { _dataItems = value; }
		}

		#endregion

		#region Interface methods

		/// <summary>
		/// Gets a single <see cref="IDataItem" />
		/// </summary>
		/// <param name="quantity">Item quantity</param>
		/// <returns><see cref="IDataItem" /> or null if no item was found</returns>
		public IDataItem GetDataItem(IQuantity quantity)
		{
			// Linear scan in item order; the first match wins when several items qualify.
			foreach (IDataItem item in DataItems)
			{
				// A match needs both an equal quantity and a description equal ignoring case, so
				// two items with the same quantity but different descriptions stay distinct.
				if (item.Quantity.Equals(quantity)
					&& StringComparer.OrdinalIgnoreCase.Equals(item.Quantity.Description, quantity.Description))
				{
					return item;
				}
			}
		
			// An empty item collection also ends here.
			return null;
		}
		#endregion


	}
}
