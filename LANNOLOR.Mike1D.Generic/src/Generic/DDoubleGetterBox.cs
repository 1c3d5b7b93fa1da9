/*
 * Wraps a parameterless delegate as an IDoubleGetter; each GetValue call runs it again, so no
 * value is cached.
 */
using System;

namespace LANNOLOR.Mike1D.Generic
{
    public class DDoubleGetterBox : IDoubleGetter
    {
        private readonly Func<double> _getter;

        public DDoubleGetterBox(Func<double> getter)
        {
            _getter = getter;
        }

        public double GetValue()
        {
            return _getter();
        }
    }
}
