using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    /// <summary>
    /// Time data collection
    /// </summary>
    [ComVisible(true)]
    [Guid("0F3A20F6-9F1A-4767-9C04-C430BA513D89")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITimeData
    {
        /// <summary>
        /// Number of time steps currently stored; each Add call adds one, RemoveAt and Clear reduce
        /// it.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase")]
        int NumberOfTimeSteps { get; }

        /// <summary>
        /// ITimeData only
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase")]
        int NumberOfElements { get; }

        /// <summary>
        /// Adds a time step.
        /// </summary>
        void Add();

        /// <summary>
        /// Adds a time step with an element value
        /// </summary>
        /// <param name="elementValue">The element value.</param>       
        void Add(float elementValue);

        /// <summary>
        /// Adds a time step with one element value for each element in series
        /// </summary>       
        /// <param name="elementValues">Each {size = Number of elements (time)}</param>
        [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate")]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void Add(float[] elementValues);

        /// <summary>
        /// Gets the value for timestepIndex and specific elementIndex.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1")]
        float GetValue(int timestepIndex, int elementIndex);

        /// <summary>
        /// Gets the all values for timestepIndex (Collection of values)
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate")]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        float[] GetValues(int timestepIndex);

        /// <summary>
        /// Sets the value for the specific timestep and elementIndex.
        /// </summary>
        /// <param name="timestepIndex">Index of the timestep.</param>
        /// <param name="elementIndex">Index of the element index.</param>
        /// <param name="value">The value.</param>
        void SetValue(int timestepIndex, int elementIndex, float value);

        /// <summary>
        /// Sets the values.
        /// </summary>
        /// <param name="timestepIndex">Index of the timestep.</param>
        /// <param name="values">The values.</param>
        [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate")]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void SetValues(int timestepIndex, float[] values);

        /// <summary>
        /// Removes the timestep, data instance at index
        /// </summary>
        /// <param name="index">The index of the { value[,] } to remove</param>
        void RemoveAt(int index);

        /// <summary>
        /// Clears this instance.
        /// </summary>
        void Clear();
    }
}
