/*
 * Supplies do-nothing proxies for when a proxy must be returned but no quantities can be given.
 * Offers and Accepts return the same empty list, and every getter or setter request throws
 * ArgumentOutOfRangeException whatever the index. The message is built from Offers().Count - 1,
 * which is -1 here. The reach variant adds vector getter and setter requests that throw the same
 * way. Constructors are protected, so the static Instance fields or subclasses are the way to
 * obtain these objects.
 */
using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.Mike1D.Generic
{
    public class EmptyDoubleProxy : IDoubleFractionProxy
    {
        //none instance. To be used when structures needs to return a proxy, but can not give anything
        public static EmptyDoubleProxy Instance = new EmptyDoubleProxy ();
        
        protected EmptyDoubleProxy ()
        {
            
        }

        /// <summary>
        /// The shared list is returned directly, so anything a caller added to it would be seen by
        /// every later caller of Offers and Accepts on this instance.
        /// </summary>
        public System.Collections.Generic.IList<IQuantity> Offers ()
        {
            return _zeroQuantities;
        }

        public System.Collections.Generic.IList<IQuantity> Accepts ()
        {
            return _zeroQuantities;
        }

        public System.Func<double> ValueGetter (int quantityIndex)
        {
            throw new System.ArgumentOutOfRangeException (string.Format (LANNOLOR_Mike1D_Generic.GE_EXP_ValueGetterOutOfRange, Offers().Count - 1));
        }

        public System.Func<double, double> ValueFractionGetter (int quantityIndex)
        {
            throw new System.ArgumentOutOfRangeException (string.Format (LANNOLOR_Mike1D_Generic.GE_EXP_ValueGetterOutOfRange, Offers().Count - 1));
        }

        public System.Action<double> ValueSetter (int quantityIndex)
        {
            throw new System.ArgumentOutOfRangeException (string.Format (LANNOLOR_Mike1D_Generic.GE_EXP_ValueSetterOutOfRange, Offers().Count - 1));
        }

        /// <summary>
        /// Created with capacity zero and never filled by this class.
        /// </summary>
        readonly System.Collections.Generic.List<IQuantity> _zeroQuantities = new System.Collections.Generic.List<IQuantity> (0);
    }

    public class EmptyDoubleReachProxy : EmptyDoubleProxy, IDoubleReachProxy
    {
        //This none instance may only be used when the structure is on eventseries output
        public static EmptyDoubleReachProxy Instance = new EmptyDoubleReachProxy ();

        protected EmptyDoubleReachProxy()
        {
        }
        
        /// <summary>
        /// The out index list is never assigned in practice, because the method always throws
        /// first.
        /// </summary>
        public IVectorGetter<double> ValueGetter (int quantityIndex, out int[] indexList)
        {
            throw new System.ArgumentOutOfRangeException (string.Format (LANNOLOR_Mike1D_Generic.GE_EXP_ValueSetterOutOfRange, Offers ().Count - 1));
        }

        public IDoubleVectorGetSet ValueSetter (int quantityIndex, out int[] indexList)
        {
            throw new System.ArgumentOutOfRangeException (string.Format (LANNOLOR_Mike1D_Generic.GE_EXP_ValueSetterOutOfRange, Offers ().Count - 1));
        }
    }
}
