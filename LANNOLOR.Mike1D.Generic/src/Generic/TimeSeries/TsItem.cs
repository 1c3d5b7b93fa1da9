/*
 * One named item of a time series collection: its quantity, value type and load options, plus the
 * loaded data and a flag that TsBuffer sets so the data is read only once. Items built by Create
 * have no collection until Collection is set.
 */
using System;
using System.Runtime.Serialization;
using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.Mike1D.Generic.TimeSeries
{
    [DataContract(Namespace = "LANNOLOR.Mike1D")]
    public class TsItem
    {
        /// <summary>
        /// Only fields marked DataMember are serialized; data, properties, load flag and data type
        /// are not.
        /// </summary>
        [DataMember(Name = "TsCollection")]
        internal TsCollection _tsCollection;

        [DataMember(Name = "EumQuantity")]
        private eumQuantity _eumQuantity;

        [DataMember(Name = "ValueType")]
        private TsItemValueType _valueType;

        private Type _datatype;
        private TsItemDataDouble _itemDataDouble;

        [DataMember(Name = "Name")]
        private string _name;

        private bool _dataIsLoaded;

        public TsItemValueType ValueType
        {
            get { return _valueType; }
            set { _valueType = value; }
        }

        /// <summary>
        /// New items allow delete values and convert to SI until TsBuffer replaces the properties
        /// at registration.
        /// </summary>
        private TsItemProperties _properties = new TsItemProperties();

        /// <summary>
        /// Used by Create, which is the only place the data type is set, since DataType has no
        /// setter.
        /// </summary>
        private TsItem()
        {
            
        }
        
        public TsItem(TsCollection tsCollection)
        {
			_tsCollection = tsCollection;
        }

        public TsCollection Collection
        {
            get { return _tsCollection; }
            set { _tsCollection = value; }
        }

		public Type DataType
		{
			get { return _datatype; }
		}

        public bool DataIsLoaded
        {
            get { return _dataIsLoaded; }
            set { _dataIsLoaded = value; }
        }

		public TsItemDataDouble Data
        {
            get { return _itemDataDouble; }
            set { _itemDataDouble = value; }
        }

        public eumQuantity EumQuantity
        {
            get { return _eumQuantity; }
            set { _eumQuantity = value; }
        }
        
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public TsItemProperties Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }

        public static TsItem Create(Type dataType, TsItemValueType valueType, eumQuantity eumquantity)
        {
            return new TsItem
                {
                    _datatype = dataType,
                    _valueType = valueType,
                    _eumQuantity = eumquantity
                };
        }
    }
}
