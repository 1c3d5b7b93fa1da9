namespace LANNOLOR.Mike1D.ModelState
{
    /// <summary>
    /// State Read Mode
    /// </summary>
    public enum StateReadMode
    {
        /// <summary>
        /// Read exact, the same as previously written
        /// </summary>
        Exact = 0,
        /// <summary>
        /// Read a reach state, possibly to a new res file.
        /// A new T file can hold multiple reaches
        /// </summary>
        NewFile = 1,
        /// <summary>
        /// Read a reach state, possibly from an old res file
        /// An old T file can only hold one reach
        /// </summary>
        OldFile = 2
    }

    /// <summary>
    /// State Reach Type
    /// </summary>
    public enum StateReachType
    {
        /// <summary>
        /// Default (no structure)
        /// </summary>
        Default = 0,
        /// <summary>
        /// Structure
        /// </summary>
        Structure = 1,
        /// <summary>
        /// Routing
        /// </summary>
        Routing = 2
    }

    /// <summary>
    /// Enumeration of blocks in a model state file
    /// </summary>
    public enum StateDataType
    {
        /// <summary>
        /// Simulation time
        /// </summary>
        Time = 0,
        /// <summary>
        /// Hydrodynamics (result layout)
        /// </summary>
        HD = 1,
        /// <summary>
        /// Advection Diffusion (result layout)
        /// </summary>
        AD = 2,
        /// <summary>
        /// Sediment Transport (result layout)
        /// </summary>
        ST = 3,
        /// <summary>
        /// Discharge and Accumulated Volumes (result layout)
        /// </summary>
        DA = 4,
        /// <summary>
        /// Control variables (input layout)
        /// </summary>
        Control = 5
    }
}
