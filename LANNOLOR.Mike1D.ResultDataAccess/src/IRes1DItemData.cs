using System;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Interface for item data
    /// </summary>
    public interface IRes1DItemData
    {
        /// <summary>
        /// Gets data item.
        /// </summary>
        /// <value>The data item.</value>
        IDataItem DataItem { get; }

        /// <summary>
        /// Gets the time step index.
        /// </summary>
        /// <value>The time step index.</value>
        int TimeStepIndex { get; }

        /// <summary>
        /// Gets time.
        /// </summary>
        /// <value>The time.</value>
        DateTime Time { get; }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <value>The data in a { T[n] }.</value>
        Array Data { get; }
    }

    /// <summary>
    /// Interface for item data
    /// </summary>
    public interface IRes1DItemData<T> : IRes1DItemData
    {
        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <value>The data of type T.</value>
        new T[] Data { get; }
    }
}
