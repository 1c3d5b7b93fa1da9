/*
 * Adapts a getter and a setter delegate to IDoubleGetSet, so each read calls the getter and each
 * write calls the setter.
 */
using System;

namespace LANNOLOR.Mike1D.Generic
{
    public class DDoubleGetSetBox : IDoubleGetSet
    {
        private readonly Func<double> _getter;
        private readonly Action<double> _setter;

        public DDoubleGetSetBox(Func<double> getter, Action<double> setter)
        {
            // Both delegates are checked once here, so GetValue and SetValue can call them without
            // further null checks.
            if (getter == null) throw new ArgumentNullException(nameof(getter), "Can not be null");
            if (setter == null) throw new ArgumentNullException(nameof(setter), "Can not be null");
            _getter = getter;
            _setter = setter;
        }

        public double GetValue()
        {
            return _getter();
        }

        public void SetValue(double val)
        {
            _setter(val);
        }
    }
}
