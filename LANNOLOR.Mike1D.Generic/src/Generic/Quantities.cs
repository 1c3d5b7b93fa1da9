using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// Interface for a list of quantities (needed for MikeZero generated loader..)
    /// </summary>
    [Guid("5B81C2AA-40E7-4d41-A58C-427DA36FBA62"), Description(@"Quantities are class types that each describe and identify a specific numerical value e.g. water elevation or ammonia. For each quantity is an accompanied Unit, though in a restricted set that Unit may vary based on user settings.")]
    public partial interface IQuantities: IList<IQuantity>
    {
    }

    /// <summary>
    /// This class defines a list of IQuantity
    /// </summary>
    [ComVisible(true), Guid("8D2A5224-D660-479d-83BE-677238ECEFA2"),
    ClassInterface(ClassInterfaceType.None), ComDefaultInterface(typeof(IQuantities))]
    [CollectionDataContract(Namespace = "LANNOLOR.Mike1D", ItemName = "Quantity")]
    public class Quantities : List<IQuantity>,  IQuantities
    {
        /// <summary>
        /// Creates an empty Hydrodynamic quantities collection.
        /// </summary>
        public Quantities()
            : base()
        {
        }

        /// <summary>
        /// Creates an empty Hydrodynamic quantities collection, give as initial hint to capacity (more effective).
        /// </summary>
        public Quantities(int capacity)
            : base(capacity)
        {
        }

        /// <summary>
        /// Creates an Hydrodynamic quantities collection with the specified initial elements.
        /// </summary>
        public Quantities(IEnumerable<IQuantity> collection)
            : base(collection)
        {
        }
        /// <summary>
        /// Gets Quantity.
        /// </summary>
        IQuantity IQuantities.Find(Predicate<IQuantity> match)
        {
            // Explicit implementations forward to List<T>; Find returns null when nothing matches.
            return Find(match);
        }

        /// <summary>
        /// Converts collection to array.
        /// </summary>
        IQuantity[] IQuantities.ToArray()
        {
            return ToArray();
        }
    }
}
