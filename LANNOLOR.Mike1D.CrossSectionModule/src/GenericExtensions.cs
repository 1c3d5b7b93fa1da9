namespace LANNOLOR.Mike1D.CrossSectionModule
{
    /// <summary>
    /// Small helpers on values of any type.
    /// </summary>
    internal static class GenericExtensions
    {
        /// <summary>
        /// Exchanges the values of the two variables.
        /// </summary>
        public static void Swap<T>(ref T first, ref T second)
        {
            T temp = first;
            first = second;
            second = temp;
        }
    }
}
