using System;
using System.Collections.Generic;

namespace BraleNex.Numerics
{
    /// <summary>
    /// Object that searches steepest descent path with line search minimization
    /// </summary>
    public class SteepestDescent
    {
        private ScalarFunction _function;

        /// <summary>
        /// After MaxIter steps the method will return.
        /// </summary>
        public double MaxIter;

        /// <summary>
        /// After MaxFunctionEval function evalutions this method will return.
        /// </summary>
        public double MaxFunctionEval;

        /// <summary>
        /// When the step length is below this value we will consider one minimum is reached.
        /// </summary>
        public double TolX;

        /// <summary>
        /// When the length of the Jacobian is smaller than this value we will consider one minimum is reached.
        /// </summary>
        public double TolG;

        /// <summary>
        /// Relative step used to estimate derivatives
        /// </summary>
        public double RelativeDx;

        /// <summary>
        /// Determines if the function is a discrete and step wise function, like observation data series.
        /// In order to smooth iteration stepsize and direction, it "remembers" the direction of previous step if a linear search fail.
        /// </summary>
        public bool DirectionSmoothing;

        /// <summary>
        /// Determines if the iterations should be stored in the array Iterations
        /// </summary>
        public bool StoreIterations;

        /// <summary>
        /// Gets and iterations if StoreIterations = true
        /// </summary>
        public IList<double[]> Iterations;

        /// <summary>
        /// Created a SteepestDescent object searching a minimum of a ScalarFunction
        /// </summary>
        /// <param name="function">The function</param>
        public SteepestDescent(ScalarFunction function)
        {
            _function = function;
            MaxIter = 100;
            MaxFunctionEval = 500;
            TolG = 1e-3;
            TolX = 1e-3;
            RelativeDx = 1e-6;
            StoreIterations = true;
        }

        /// <summary>
        /// Resets the search procedure
        /// </summary>
        public void Reset()
        {
            NumIter = 0;
            NumFunctionEval = 0;
        }

        /// <summary>
        /// Number of iterations done
        /// </summary>
        public int NumIter;

        /// <summary>
        /// Number of function evaluation done
        /// </summary>
        public int NumFunctionEval;

        /// <summary>
        /// Search for a minimum of the functions starting in the position x. On function exit, x receives the position of the hopefully found minimum
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public int Search(double[] x)
        {
            // Computing the gradient costs one evaluation per coordinate plus one at x, and they
            // are added to the count here.
            var fgrad = Util.CalcGradient(_function, x, RelativeDx);
            NumFunctionEval += x.Length + 1;
            return Search(x, fgrad);
        }

        /// <summary>
        /// Search for a minimum of the functions starting in the position x. On function exit, x receives the position of the hopefully found minimum
        /// </summary>
        /// <param name="x">The starting position and on function return the resulting position</param>
        /// <param name="dfdx">The gradient of the function in the starting position</param>
        /// <returns></returns>
        public int Search(double[] x, double[] dfdx)
        {
            if (StoreIterations)
                Iterations = new List<double[]>();

            // ratio is the weight of the new gradient when DirectionSmoothing blends directions.
            // It shrinks toward 0.1 while steps keep succeeding, and it is reset to 1 after a
            // failure, which means pure steepest descent.
            double ratio = 0.75;

            LineSearch<FunctionValue> lineSearch = new LineSearch<FunctionValue>(Evaluate) { MaxLineSearchIter = 10 };
            int np = x.Length;

            double[] x0 = new double[np];
            double[] x1 = null;
            x.CopyTo(x0, 0);
            Store(x0);

            double fx0 = _function(x0);
            NumFunctionEval++;

            double fx = double.MaxValue;
            double[] grad = new double[np];
            dfdx.CopyTo(grad, 0);
            UnitVector(grad);

            var fxgrad = Util.Norm2(dfdx);
            // The first trial step has length 1 along the negative gradient: the gradient's own
            // norm is multiplied by 1/|grad|. After that, alpha is the factor found by the last
            // line search.
            var alpha = -1 / fxgrad;

            int terminationCode = 0;

            int nIter = 0;
            int nReducIter = 0;
            while (terminationCode == 0)
            {
                NumIter++;
                nIter++;
                bool update = true; 

                // The point found by the previous line search is accepted at the top of the next
                // iteration. The gradient is then taken at the new x0.
                if (fx < fx0)
                {
                    nReducIter = 0;
                    Util.Swap(ref x0, ref x1);
                    Util.Swap(ref fx0, ref fx);
                    Store(x0);
                    ratio = Math.Max(0.1, 0.75 * ratio);
                }
                else
                {
                    nReducIter++;
                    ratio = 1.0;
                }

                if (!DirectionSmoothing)
                {
                    Util.CalcGradient(_function, x0, fx0, dfdx, RelativeDx);
                    NumFunctionEval += np;
                    fxgrad = Util.Norm2(dfdx);
                }
                else
                {
                    Util.CalcGradient(_function, x0, fx0, grad, RelativeDx);
                    NumFunctionEval += np;
                    fxgrad = UnitVector(grad);
                }


                if (DirectionSmoothing)
                { // Old direction, moved towards the new gradient
                    UnitVector(dfdx);
                    WeightIn(ratio, dfdx, grad);
                    // If the blended direction almost cancels out (length 0.001 or less), the new
                    // gradient direction alone is used.
                    if (UnitVector(dfdx) > 0.001)
                    {
                        Scale(dfdx, fxgrad);
                    }
                    else
                    {
                        Scale(grad, fxgrad);
                        grad.CopyTo(dfdx, 0);
                    }
                }

                // After more than 10 iterations in a row without improvement, the search gives up.
                // This can only happen with DirectionSmoothing, because otherwise a failed line
                // search ends the search at once.
                if (nReducIter > 10)
                {
                    terminationCode = -2;
                    break;
                }

                if (fxgrad < TolG)
                {
                    terminationCode = 1;
                    break;
                }

                lineSearch.Reset();
                double dalpha = lineSearch.Search(x0, dfdx, alpha);
                FunctionValue minimum = (FunctionValue)lineSearch.Minimum;
                NumFunctionEval += lineSearch.NumFunctionEval;

                update = false;
                // A line search that fails or does not beat fx0 leaves x1 and fx as they were.
                // Without smoothing this ends the search with code -1.
                if (dalpha != 0 && minimum.Value < fx0)
                {
                    update = true;
                    fx = minimum.Value;
                    x1 = minimum.X;
                    alpha = dalpha;
                }
                else if (!DirectionSmoothing)
                {
                    terminationCode = -1;
                    break;
                }

                // The step length is |alpha| times the gradient norm, because dfdx is unnormalized
                // when no smoothing is used.
                var stepsize = Math.Abs(alpha * fxgrad);

                if (update && (stepsize < TolX))
                {
                    terminationCode = 2;
                    break;
                }

                // nIter counts the iterations of this call only, while NumIter accumulates until
                // Reset.
                if (nIter >= MaxIter)
                {
                    terminationCode = 3;
                    break;
                }
                if (NumFunctionEval > MaxFunctionEval)
                {
                    terminationCode = 4;
                    break;
                }
            }

            // The last line-search result has not been accepted inside the loop yet, so it is
            // applied here when it improved fx0.
            if (fx < fx0)
            {
                Util.Swap(ref x0, ref x1);
                Util.Swap(ref fx0, ref fx);
                Store(x0);
            }

            x0.CopyTo(x, 0);
            return terminationCode;
        }

        private void Store(double[] x)
        {
            if (StoreIterations)
            {
                var storedx = new double[x.Length];
                x.CopyTo(storedx, 0);
                Iterations.Add(storedx);
            }
        }

        // Normalises x, returns length of unnormalised x
        private double UnitVector(double[] x)
        {
            var norm = Util.Norm2(x);
            // A zero vector is left unchanged, and 0 is returned so that callers can detect it.
            if (norm == 0)
                return 0;

            for (int i = 0; i < x.Length; i++)
                x[i] /= norm;
            return norm;
        }

        // Linear weighting of two vectors, x[i] = (1-a)*x[i] + a*y[i]
        private void WeightIn(double newFac, double[] x, double[] y)
        {
            for (int i = 0; i < x.Length; i++)
                x[i] = (1 - newFac) * x[i] + newFac * y[i];
        }

        // Scale x by fac, x[i] *= fac
        private void Scale(double[] x, double fac)
        {
            for (int i = 0; i < x.Length; i++)
                x[i] *= fac;
        }

        private FunctionValue Evaluate(double[] x)
        {
            return new FunctionValue(x, _function(x));
        }

        private void Evaluate(double[] x, FunctionValue value)
        {
            value.Set(x, _function(x));
        }

        private class FunctionValue : IFunctionValue
        {
            public double[] X;
            public double Value;

            public FunctionValue()
            {

            }

            public FunctionValue(double[] x, double value)
            {
                Value = value;
                X = x;
            }

            public void Set(double[] x, double value)
            {
                Value = value;
                X = x;
            }

            double IFunctionValue.Value
            {
                get { return Value; }
            }
        }
    }
}
