using System;

namespace BraleNex.Numerics
{
    /// <summary>
    /// LineSearch class for optimisation.
    /// The LineSearch is performed along a given direction.
    /// The search path is defined by x(0) + a.dx, where x(0) is the starting position [x0], dx is the direction and a is a scalar going from 0 to alpha.<br/>
    /// To use, create a new LineSearch object and initialize the parameters MaxLineSearchIter and StepLimited. Next, call one of the two Search methods.
    /// <br/> The LineSearch method can aid in solving fit problems for non-linear equations, where large parameter modifications are required in the early iterations.
    /// The line search function will make an attempt to find the minimum error when moving from
    /// the X position to a new X + lambda*Delta X position.
    /// </summary>
    public class LineSearch<T> where T : IFunctionValue, new()
    {
        private readonly Action<double[], T> _function;
        public int MaxLineSearchIter;
        public bool StepLimited;

        public LineSearch(Action<double[], T> function)
        {
            _function = function;
            MaxLineSearchIter = 10;
            StepLimited = true;
        }

        public int NumFunctionEval { get; private set; }
        public IFunctionValue Minimum { get; private set; }

        public void Reset()
        {
            NumFunctionEval = 0;
        }

        public double Search(double[] x0, double[] dx, double alpha)
        {
            var x1 = new double[x0.Length];
            for (int i = 0; i < x1.Length; i++)
                x1[i] = x0[i] + alpha * dx[i];

            T fx0 = new T();
            T fx1 = new T();

            _function(x0, fx0);
            NumFunctionEval++;
            _function(x1, fx1);
            NumFunctionEval++;
            return Search(x0, dx, alpha, x1, fx0, fx1);
        }

        /// <param name="x0"> is current position in X - dx and alpha are search direction</param>
        /// <param name="dx">search direction</param>
        /// <param name="alpha">position factor of function to be minimised</param>
        /// <param name="x1"> is known position in X, x0 + alpha*dx</param>
        /// <param name="fx0"> contains error for function value at x0</param>
        /// <param name="fx1"> contains error for function value at x1</param>
        /// <returns>The factor on dx of the found minimum, or 0 if none was found.
        ///  x0 is assumed to be best entry point, x1 will be discarded unless a better point is found
        ///  since x1 may be overwritten, the caller can choose to keep a backup</returns>
        public double Search(double[] x0, double[] dx, double alpha, double[] x1, T fx0, T fx1)
        {
            var n = x0.Length;
            var xzero = new double[n];

            T fxzero = new T();
            var y0 = fx0.Value;  // Current error
            var y1 = fx1.Value;

            double result;

            int i;
            int j;
            int k;

            // When x1 is already better than x0, the search expands: it doubles alpha and keeps
            // the two best points. Otherwise it halves alpha until it finds a point below y0. In
            // both cases it ends with f at 0, alpha and 2*alpha for the parabola fit.
            if (y1 < y0)
            {
                for (i = 0; i < n; i++)
                    xzero[i] = x0[i] + 2 * alpha * dx[i];

                _function(xzero, fxzero);
                NumFunctionEval++;
                result = fxzero.Value;

                int mIter = 0;
                while (result < y1 && mIter < MaxLineSearchIter)
                {
                    mIter++;
                    alpha *= 2;
                    Util.Swap(ref x1, ref xzero);
                    Util.Swap(ref fx1, ref fxzero);
                    y1 = result;

                    for (k = 0; k < n; k++)
                        xzero[k] = x0[k] + 2 * alpha * dx[k];

                    _function(xzero, fxzero);
                    NumFunctionEval++;
                    result = fxzero.Value;

                }

                // The loop stopped on the iteration limit while still improving. In that case the
                // farthest point is returned without fitting a parabola.
                if ((result < y1) && StepLimited)
                {
                    Minimum = fxzero;
                    return 2 * alpha;
                }

            }
            else
            {
                alpha *= 0.5;
                Util.Swap(ref x1, ref xzero);
                // The old x1 and its value are moved to the 2*alpha slot, and x1 is reused for the
                // halved point.
                Util.Swap(ref fx1, ref fxzero);
                result = y1;

                for (j = 0; j < n; j++)
                    x1[j] = x0[j] + alpha * dx[j];

                _function(x1, fx1);
                NumFunctionEval++;
                y1 = fx1.Value;
                int mIter = 0;
                while ((y1 > y0) && (mIter < MaxLineSearchIter))
                {
                    mIter++;
                    alpha *= 0.5;
                    Util.Swap(ref x1, ref xzero);
                    Util.Swap(ref fx1, ref fxzero);
                    result = y1;

                    for (k = 0; k < n; k++)
                        x1[k] = x0[k] + alpha * dx[k];

                    _function(x1, fx1);
                    NumFunctionEval++;
                    y1 = fx1.Value;
                }

                // No point below y0 was found within the iteration limit, so the line search
                // reports failure with 0 and a null Minimum.
                if (y1 > y0 && StepLimited)
                {
                    Minimum = null;
                    return 0;
                }
            }

            // y(x) = -1.5f(0) + 2f(a) - 0.5f(2a)
            // y(x) = sum( x^n * alpha^(2-n) * y(n) )
            double c = -1.5 * y0 + 2.0 * y1 - 0.5 * result;
            double a = 0.5 * y0 - 1.0 * y1 + 0.5 * result;

            // If the curvature a is not positive, the fit has no minimum. The method returns 0,
            // even when x1 itself was an improvement.
            if (a > 0.0)
            {
                // xfinal = -c/2a * dx
                double x = -c / (2.0 * a);

                for (k = 0; k < n; k++)
                    xzero[k] = x0[k] + alpha * x * dx[k];


                _function(xzero, fxzero);
                NumFunctionEval++;
                result = fxzero.Value;

                // If the fitted vertex is no better than x1, x1 is returned instead.
                if (result < y1)
                {
                    Minimum = fxzero;
                    return alpha * x;
                }
                else
                {
                    Minimum = fx1;
                    return alpha;
                }
            }

            Minimum = null;
            return 0;
        }
    }
}
