namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Unit of the storing frequency of a <see cref="ResultSpecification"/>.
    /// The names are what the data contract writes out.
    /// </summary>
    public enum StoringFrequencyUnitTypes
    {
        /// <summary>
        /// Store every N'th time step. First member, so an unset specification stores by time steps.
        /// </summary>
        TimeSteps,

        Days,

        Hours,

        Minutes,

        Seconds,

        /// <summary>
        /// Store at every time step; has no fixed time span.
        /// </summary>
        PerTimeStep,
    }
}
