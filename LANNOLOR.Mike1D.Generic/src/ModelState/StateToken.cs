namespace LANNOLOR.Mike1D.ModelState
{
    /// <summary>
    /// The kind of token a model state implementation should write.
    /// </summary>
    public enum StateToken
    {
        /// <summary>
        /// No token written yet.
        /// </summary>
        Undefined,

        /// <summary>
        /// End of the state file (no further data).
        /// </summary>
        FileEnd,

        /// <summary>
        /// Start of an object in hierarchical state (e.g. a gate object).
        /// </summary>
        Object,

        /// <summary>
        /// End of an object previously started with Object.
        /// </summary>
        ObjectEnd,

        /// <summary>
        /// A single value (number or string) token.
        /// </summary>
        Value
    }
}
