namespace LANNOLOR.Mike1D.ModelState
{
    /// <summary>
    /// Interface for read and write model state
    /// </summary>
    public interface IModelStateReadWrite
    {
        /// <summary>
        /// Write the state using a wrapper class
        /// </summary>
        void WriteState(ModelStateWriter writer);

        /// <summary>
        /// Read the state using a wrapper class
        /// </summary>
        bool ReadState(ModelStateReader reader);
    }
}
