using System;

namespace LANNOLOR.Generic.Cartography
{
    /// <summary>
    /// Carries only a message; no inner exception is kept.
    /// </summary>
    public class CartException : Exception
    {
        /// <summary>
        /// Create new exception.
        /// </summary>
        /// <param name="s">Message to display.</param>
        public CartException(string s) : base(s)
        {
        }
    }
}
