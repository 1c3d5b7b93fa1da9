using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

#if WINDOWS
namespace LANNOLOR.Mike1D.MessageSeriesDataAccess
#else
namespace LANNOLOR.Mike1D.Generic
#endif
{
    /// <summary>
    /// A list of DateTimes. A generic class wrapper for com interface. It does nearly nothing but
    /// gives com access to the datetime list.
    /// </summary>
    [Guid("F118BF4E-9AE6-473b-A296-8E00DE51B1C9"), ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof (IListDateTimes))]
    [CollectionDataContract(Namespace = "LANNOLOR.Mike1D" , ItemName = "DateTime")]
    public class ListDateTimes : List<DateTime>,  IListDateTimes
    {
        public ListDateTimes()
        {
        }

        public ListDateTimes(int capacity)
            : base(capacity)
        {
        }

        public ListDateTimes(IEnumerable<DateTime> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Explicit interface implementation to resolve name conflict with IList.Find
        /// </summary>
        DateTime IListDateTimes.Find(Predicate<DateTime> match)
        {
            return Find(match);
        }

        /// <summary>
        /// Explicit interface implementation to resolve name conflict with IList.ToArray
        /// </summary>
        DateTime[] IListDateTimes.ToArray()
        {
            return ToArray();
        }
    }

    /// <summary>
    /// A list of doubles class wrapper for com interface. It does nearly nothing but
    /// gives com access to the doubles list.
    /// </summary>
    [Guid("FB0A06A9-D2F5-41e9-B8D9-47E695B3C906"), ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof (IListdoubles))]
    [CollectionDataContract(Namespace = "LANNOLOR.Mike1D", ItemName = "double")]
    public class Listdoubles : List<double>, IListdoubles
    {
        public Listdoubles()
        {
        }

        public Listdoubles(int capacity)
            : base(capacity)
        {
        }

        public Listdoubles(IEnumerable<double> collection)
            : base(collection)
        {
        }

    /// <summary>
    /// Explicit interface implementation to resolve name conflict with IList.Find
    /// </summary>
        double IListdoubles.Find(Predicate<double> match)
        {
            return Find(match);
        }

    /// <summary>
    /// Explicit interface implementation to resolve name conflict with IList.ToArray
    /// </summary>
        double[] IListdoubles.ToArray()
        {
            return ToArray();
        }
    }

    /// <summary>
    /// A list of longs class wrapper for com interface. It does nearly nothing but
    /// gives com access to the longs list.
    /// </summary>
    [Guid("27E3A9F1-4C33-4313-BAEC-419A74897B81"), ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof (IListlongs))]
    [CollectionDataContract(Namespace = "LANNOLOR.Mike1D", ItemName = "long")]
    public class Listlongs : List<long>, IListlongs
    {
        public Listlongs()
        {
        }

        public Listlongs(int capacity)
            : base(capacity)
        {
        }

        public Listlongs(IEnumerable<long> collection)
            : base(collection)
        {
        }

        /// <summary>Explicit interface implementation to resolve name conflict with IList.Find</summary>
        long IListlongs.Find(Predicate<long> match)
        {
            return Find(match);
        }
    }

    /// <summary>
    /// A list of string class wrapper for com interface. It does nearly nothing but
    /// gives com access to the strings list.
    /// </summary>
    [Guid("DB630C9A-4325-4051-B7E0-8C273750FABB"), ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof (IListstrings))]
    [CollectionDataContract(Namespace = "LANNOLOR.Mike1D", ItemName = "string")]
    public class Liststrings : List<string>, IListstrings
    {
        public Liststrings()
        {
        }

        public Liststrings(int capacity)
            : base(capacity)
        {
        }

        public Liststrings(IEnumerable<string> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Explicit interface implementation to resolve name conflict with IList.Find
        /// </summary>
        string IListstrings.Find(Predicate<string> match)
        {
            return Find(match);
        }
    }
}
