/*
 * Defines an exception type whose static helper reports a keyed exception as an error on the given
 * diagnostics, reading only the exception's Data dictionary.
 */
using System;
using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic
{
    public class Mike1DException : Exception
    {
        public static bool HandleMike1DException(Mike1DException e, IDiagnostics diagnostics)
        {
            if (e.Data.Contains("ResourceID"))
            {
                if (e.Data.Contains("Values"))
                {
                    var values = new List<DiagnosticsValue>();
                    // The Values entry must be an object array, or the cast throws; a null element
                    // throws on ToString.
                    foreach (var value in (object[])e.Data["Values"])
                    {
                        values.Add(new DiagnosticsValue(value.ToString()));
                    }

                    diagnostics.Error(new DiagnosticItemID(Convert.ToString(e.Data["ResourceID"]), values));
                }
                else
                {
                    diagnostics.Error(new DiagnosticItemID(Convert.ToString(e.Data["ResourceID"])));
                }

                return true;
            }

            // Without a ResourceID key nothing is reported, and false tells the caller to handle
            // the exception itself.
            return false;
        }

        public Mike1DException(string message) : base(message)
        {
        }

        public Mike1DException(string message, Exception e) : base(message, e)
        {
        }
    }
}
