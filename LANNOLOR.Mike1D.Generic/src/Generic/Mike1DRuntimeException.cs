/*
 * Defines an exception type with message-only and message-plus-inner-exception constructors and no
 * other members.
 */
using System;

namespace LANNOLOR.Mike1D.Generic
{
    public class Mike1DRuntimeException : Exception
    {
        public Mike1DRuntimeException(string message) : base(message)
        {
        }

        public Mike1DRuntimeException(string message, Exception e) : base(message, e)
        {
        }
    }
}
