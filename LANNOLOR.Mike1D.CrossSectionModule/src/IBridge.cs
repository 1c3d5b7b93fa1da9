namespace LANNOLOR.Mike1D.CrossSectionModule
{
    /// <summary>
    /// Marks a class that moves cross section data between memory and a file format.
    /// </summary>
    internal interface IBridge
    {
    }
}
