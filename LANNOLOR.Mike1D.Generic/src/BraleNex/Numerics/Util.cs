/*
 * Static numeric helpers for vectors held as double arrays: Euclidean and maximum norms,
 * forward-difference Jacobians and gradients, and a generic swap. Each Norm2 overload takes the
 * square root of the matching Norm2Sq sum. Each derivative overload that takes no f(x) evaluates
 * it first, then passes it to the overload that runs the perturbation loop.
 */
namespace BraleNex.Numerics
{
    public static class Util
    {
        public static double Norm2(double[] x1, double[] x2)
        {
            return System.Math.Sqrt(Norm2Sq(x1, x2));
        }

        /// <summary>
        /// Length comes from x1 only, so x2 must be at least as long; for example (1,2) and (4,6)
        /// give 9+16=25.
        /// </summary>
        public static double Norm2Sq(double[] x1, double[] x2)
        {
            int dim = x1.Length;
            double norm2 = 0;
            for (int i = 0; i < dim; i++)
            {
                double diff = x2[i] - x1[i];
                norm2 += diff * diff;
            }
            return norm2;
        }

        public static double Norm2(double[] x)
        {
            return System.Math.Sqrt(Norm2Sq(x));
        }

        public static double Norm2Sq(double[] x)
        {
            int dim = x.Length;
            double norm2 = 0;
            for (int i = 0; i < dim; i++)
            {
                double val = x[i];
                norm2 += val * val;
            }
            return norm2;
        }

        /// <summary>
        /// Largest absolute entry; an empty array gives 0.
        /// </summary>
        public static double NormInf(double[] x)
        {
            int dim = x.Length;
            double normInf = 0;
            for (int i = 0; i < dim; i++)
            {
                double abs = System.Math.Abs(x[i]);
                if (abs > normInf)
                {
                    normInf = abs;
                }
            }
            return normInf;
        }

        public static void CalcJacobian(int dimf, VectorFunction function, double[] x, double[] dfdx, double reldx)
        {
            double[] fx = new double[dimf];
            function(x, fx);
            CalcJacobian(function, x, fx, dfdx, reldx);
        }

        /// <summary>
        /// dfdx is laid out by input index, then output index: entry i*dimf+j holds dF_j/dx_i, so
        /// it needs dim*dimf entries.
        /// </summary>
        public static void CalcJacobian(VectorFunction function, double[] x, double[] fx, double[] dfdx, double reldx)
        {
            int dim = x.Length;
            int dimf = fx.Length;

            double[] dxh = new double[dim];

            for (int i = 0; i < dim; i++)
            {
                // The step is reldx scaled by |x_i| but never below reldx, so a zero component
                // still gets a nonzero step; for example reldx 1e-6 and x_i 500 give 5e-4.
                dxh[i] = System.Math.Max(reldx, System.Math.Abs(x[i]) * reldx);
            }

            double[] xh = new double[dim];
            double[] fh = new double[dimf];

            x.CopyTo(xh, 0);

            for (int i = 0; i < dim; i++)
            {
                double xt = xh[i];
                xh[i] = xt + dxh[i];
                function(xh, fh);
                // Restoring the component ensures each pass perturbs only one variable.
                xh[i] = xt;
                for (int j = 0; j < dimf; j++)
                {
                    dfdx[i * dimf + j] = (fh[j] - fx[j]) / dxh[i];
                }
            }
        }

        public static double[] CalcGradient(ScalarFunction function, double[] x, double reldx)
        {
            double[] dfdx = new double[x.Length];
            double fx = function(x);
            CalcGradient(function, x, fx, dfdx, reldx);
            return dfdx;
        }

        public static void CalcGradient(ScalarFunction function, double[] x, double fx, double[] dfdx, double reldx)
        {
            int dim = x.Length;

            double[] dxh = new double[dim];
            for (int i = 0; i < dim; i++)
            {
                dxh[i] = System.Math.Max(reldx, System.Math.Abs(x[i]) * reldx);
            }

            double[] xh = new double[dim];
            x.CopyTo(xh, 0);

            for (int i = 0; i < dim; i++)
            {
                double xt = xh[i];
                xh[i] = xt + dxh[i];
                double fh = function(xh);
                xh[i] = xt;
                // Forward difference, so fx must be the function's value at x.
                dfdx[i] = (fh - fx) / dxh[i];
            }
        }

        public static void Swap<T>(ref T e1, ref T e2)
        {
            T temp = e1;
            e1 = e2;
            e2 = temp;
        }
    }

}
