using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// List of periods, but easier to work with in COM.
    /// </summary>
    [ComVisible(true)]
    [Guid("047018FD-C425-4beb-AFCB-CA1AD6F80BB4")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IPeriods))]
    [CollectionDataContract(Namespace = "LANNOLOR.Mike1D", ItemName = "Period")]
    public class Periods : List<IPeriod>, IPeriods
    {
        public Periods()
        { }

        public Periods(int capacity) : base(capacity)
        { }

        public Periods(IEnumerable<IPeriod> collection) : base(collection)
        { }

        /// <summary>
        /// Determines whether there are no periods or any period contains a given time.
        /// </summary>
        /// <param name="time">Time</param>
        /// <returns>True if there are no periods or time is in range of any period; otherwise, false.</returns>
        public bool Contains(DateTime time)
        {
            // An empty list means no restriction: every time is accepted. Removing the last period
            // therefore widens the filter to everything instead of narrowing it to nothing.
            if (this.Count == 0)
            {
                return true;
            }

            // Periods may overlap or be unordered; the first match wins and the search stops
            // there, so cost is linear in the count.
            foreach (IPeriod p in this)
            {
                if (p.Contains(time))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Explicit interface implementations forward to the List members of the same name, so COM
        /// callers get List semantics: Find returns null when nothing matches.
        /// </summary>
        IPeriod IPeriods.Find(Predicate<IPeriod> match)
        {
            return this.Find(match);
        }

        IPeriod[] IPeriods.ToArray()
        {
            return this.ToArray();
        }
    }
}
