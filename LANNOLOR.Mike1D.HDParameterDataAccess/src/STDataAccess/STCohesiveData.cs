/*
 * Holds the serialized list of cohesive components and finds a component by Id. Both lookups scan
 * the list in order and compare ids ordinally while ignoring case, so when ids are duplicated the
 * first match wins.
 */
using System;
using System.Collections.Generic;
using LANNOLOR.Mike1D.Generic;
namespace LANNOLOR.Mike1D.STDataAccess
{
	[System.Runtime.Serialization.DataContract(Namespace = "LANNOLOR.Mike1D")]
	public class STCohesiveData : AbstractDataAccess
	{
		[System.Runtime.Serialization.DataMember(Name = "Components")]
		private List<STCohesiveComponent> _components;

		public List<STCohesiveComponent> Components
		{
			get
			{
				return this._components;
			}
		}

		public STCohesiveData()
		{
			this._components = new List<STCohesiveComponent>();
		}

		/// <summary>
		/// Returns -1 when no id matches, which includes an empty list. GetComponent returns null
		/// in that case.
		/// </summary>
		public int GetComponentIndex(string componentId)
		{
			for (int i = 0; i < this._components.Count; i++)
			{
				STCohesiveComponent component = this._components[i];
				if (StringComparer.OrdinalIgnoreCase.Equals(component.Id, componentId))
				{
					return i;
				}
			}
			return -1;
		}

		public STCohesiveComponent GetComponent(string componentId)
		{
			for (int i = 0; i < this._components.Count; i++)
			{
				STCohesiveComponent component = this._components[i];
				if (StringComparer.OrdinalIgnoreCase.Equals(component.Id, componentId))
				{
					return component;
				}
			}
			return null;
		}
	}
}
