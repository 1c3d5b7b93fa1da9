namespace BraleNex.Numerics
{
    /// <summary>
    /// The value from the evaluation of the function in the given point x
    /// </summary>
    public interface IFunctionValue
    {
        /// <summary>
        /// The value from the evaluation of the function for the given input vector
        /// </summary>
        double Value { get; }
    } // End interface IFunctionValue

    /// <summary>
    /// A scalar function: real^n -> real
    /// </summary>
    public delegate double ScalarFunction(double[] x);

    /// <summary>
    /// A vector function f: real^n -> real^m
    /// </summary>
    public delegate void VectorFunction(double[] x, double[] f);
}
