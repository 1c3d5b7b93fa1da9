using System;
using System.Collections.Generic;

namespace BraleNex.Numerics
{
    /// <summary>
    /// Implements the Levenberg-Marquardt algorithm to do non-linear least squares minimization of a function
    /// E(x) = F(x)'*F(x) where F: Rn->Rm with m >= n 
    /// </summary>
    public class LevenbergMarquardt
    {
        private readonly int _dimx;
        private readonly int _dimf;
        private readonly VectorFunction _function;
        private VectorFunction _jacobian;
        private double[] _lambdaScaling;

        private double[] _dx;
        private double[] _x0;
        private double[] _x1;
        private double[] _fx0;
        private double[] _fx1;
        private double[] _g;
        private double[] _jac;
        private double[] _JtJ;
        private double[] _a;
        private double[] _jdx;
        private int[] _ipiv;

        public double LambdaDecreaseMinFac;

        public double LambdaUpdateFactor;

        public double LambdaCutRel;

        public bool StoreIterations;

        public IList<double[]> Iterations;

        public Func<double[], bool> NewValueAction;

        public VectorFunction Jacobian
        {
            set => _jacobian = value;
        }

        public double[] X => _x0;

        public double[] Fx => _fx0;

        /// <summary>
        /// Constructor, assuming numerically estimated Jacobian.
        /// </summary>
        /// <param name="dimx"></param>
        /// <param name="dimf"></param>
        /// <param name="function"></param>
        public LevenbergMarquardt(int dimx, int dimf, VectorFunction function)
        {
            _dimx = dimx;
            _dimf = dimf;
            _function = function;
            _jacobian = null;
            Init();
        }

        /// <summary>
        /// Constructor, when Jacobian is supplied.
        /// </summary>
        /// <param name="dimx"></param>
        /// <param name="dimf"></param>
        /// <param name="function"></param>
        /// <param name="jacobian"></param>
        public LevenbergMarquardt(int dimx, int dimf, VectorFunction function, VectorFunction jacobian)
        {
            _dimx = dimx;
            _dimf = dimf;
            _function = function;
            _jacobian = jacobian;
            Init();
        }

        /// <summary>
        /// Initializes both constructors.
        /// </summary>
        private void Init()
        {
            UseLm = true;
            // Without an analytic Jacobian, a full finite-difference Jacobian is rebuilt after at
            // least max(dimx, 10) Broyden-updated iterations.
            JacobianRecalc = Math.Max(_dimx, 10);
            MaxIter = 100;
            MaxFunctionEval = 200;
            Tau = 1e-3;
            TolG = 1e-6;
            TolX = 1e-9;
            RelativeDx = 1e-6;
            LambdaDecreaseMinFac = .2;
            LambdaUpdateFactor = 1.0;
            // A zero cut value keeps the plain nu-doubling lambda update; a positive value lets
            // lambda drop to exactly zero.
            LambdaCutRel = 0.0;
            MaxLineSearchIter = 0;
            _lambdaScaling = new double[_dimx];
            for (int i = 0; i < _dimx; i++) _lambdaScaling[i] = 1.0; // => lambda * I
            _dx = new double[_dimx];
            _x0 = new double[_dimx];
            _x1 = new double[_dimx];
            _fx0 = new double[_dimf];
            _fx1 = new double[_dimf];
            _g = new double[_dimx];
            _jac = new double[_dimf * _dimx];
            _JtJ = new double[_dimx * _dimx];
            _a = new double[_dimx * _dimx];
            _jdx = new double[_dimf];
            _ipiv = new int[_dimx];
        }

        /// <summary>
        /// Set to false for a pure Gauss-Newton method (can be unstable if far from solution).
        /// This property is only used when <see cref="Solve"/> is called.
        /// </summary>
        public bool UseLm { get; set; }

        /// <summary>
        /// Set to 1 if analytical Jacobian is available and there is numerical issues evaluating the numerical Jacobian.
        /// Set to 0 if Jacobian should never be recalculated.
        /// This property is only used when <see cref="Solve"/> is called.
        /// </summary>
        public int JacobianRecalc { get; set; }

        /// <summary>
        /// The maximum number of iterations.
        /// Note that each iteration may comprise to several function evaluations depending on the implementation.
        /// This property is only used when <see cref="Solve"/> is called.
        /// </summary>
        public int MaxIter { get; set; }

        /// <summary>
        /// The maximum number of function evaluations.
        /// Note that the Jacobian may be calculated several times within one iteration.
        /// This property is only used when <see cref="Solve"/> is called.
        /// </summary>
        public int MaxFunctionEval { get; set; }

        /// <summary>
        /// Convergence tolerance towards minimum of function.
        /// If gradient of function is below this tolerance no more iterations will be performed.
        /// And it is assumed that a minimum has been found. 
        /// </summary>
        public double TolG { get; set; }

        /// <summary>
        /// Convergence tolerance of the solution.
        /// If XTol is below this tolerance in an iteration, then it is assumed that the solution has been found
        /// </summary>
        public double TolX { get; set; }

        /// <summary>
        /// Scale parameter. Used when initializing Levenberg-Marquardt algorithm.
        /// That is, when initializing λ = τ⋅max(A(k,k)), where k=1,..,n
        /// This property is only used when <see cref="Solve"/> is called.
        /// </summary>
        public double Tau { get; set; }

        /// <summary>
        /// fdel is computed as relative truncation error (typically square root of noise of function values)
        /// This property is only used when <see cref="Solve"/> is called.
        /// </summary>
        public double RelativeDx { get; set; }

        /// <summary>
        /// Scale parameter. Can be used directly bypassing Tau or calculate lambda as a factor of Tau.
        /// Must be same length as dimx.
        /// </summary>
        public double[] LambdaScaling
        {
            get { return _lambdaScaling; }
            set
            {
                if (value.Length != _dimx)
                    throw new ArgumentException("Length must be " + _dimx);
                for (int i = 0; i < _dimx; i++)
                    _lambdaScaling[i] = Math.Abs(value[i]);
            }
        }

        public bool UseLineSearch { get; set; }

        public int MaxLineSearchIter { get; set; }

        public int NumIter { get; private set; }

        public int NumFunctionEval { get; private set; }

        public int NumJacobianEval { get; private set; }

        class FunctionValue : IFunctionValue
        {
            /// <summary>
            /// Line search compares residual norms, not their squares.
            /// </summary>
            public double Value => Residual; // Function is already 2-norm, so we can just use Residual instead of ResidualSq
            public double ResidualSq;
            public double Residual;
            public double[] X;
            public double[] Fx;
        }

        public int Solve(double[] x)
        {
            NumIter = 0;
            NumFunctionEval = 0;
            NumJacobianEval = 0;
            if (StoreIterations) Iterations = new List<double[]>();
            // The Jacobian is differenced only at the start and at recalculations; in between,
            // Broyden rank-one updates are used. JacobianRecalc == 1 forces a full evaluation
            // after every accepted step instead.
            bool numericJac0 = (_jacobian == null) && (JacobianRecalc != 1); // Initially assume numerical Jacobian

            double g2;
            double dxnorm = double.MaxValue;
            double df = 1.0;
            double f1 = double.MaxValue, f0 = double.MaxValue;
            LineSearch<FunctionValue> linesearch;
            if (!UseLineSearch)
            {
                linesearch = null;
            }
            else
            {
                linesearch = new LineSearch<FunctionValue>(Evaluate);
                linesearch.MaxLineSearchIter = MaxLineSearchIter;
            }

            x.CopyTo(_x0, 0);

            _function.Invoke(_x0, _fx0); NumFunctionEval++;
            // The objective is the squared 2-norm of F, so f0 and f1 are sums of squares.
            f0 = Util.Norm2Sq(_fx0);
            Store(_x0);
            if (double.IsNaN(f0) || double.IsInfinity(f0))
                throw new Exception("Error in initial Function evaluation")
                { Data = { { "x", _x0 }, { "f", _fx0 } } };

            if (_jacobian != null) _jacobian(_x0, _jac);
            else { Util.CalcJacobian(_function, _x0, _fx0, _jac, RelativeDx); NumFunctionEval += _dimx; }
            NumJacobianEval++;

            // Compute initial gradient: g=J'*f(x)
            if (!UseLm) // Gauss-Newton
            {
                // The Gauss-Newton branch uses f itself as the gradient and solves J*dx = -f,
                // which needs a square system, dimf == dimx.
                _fx0.CopyTo(_g, 0);
                g2 = Util.NormInf(_g); // ||g||_inf, maxnorm
            }
            else // Levenberg-Marquardt
            {
                // g = J'*f
                BLAS.dgemv(BlasTranspose.Transpose, _dimf, _dimx, 1.0, _jac, _dimf, _fx0, 1, 0.0, _g, 1);
                g2 = Util.NormInf(_g);
                if (double.IsNaN(g2) || double.IsInfinity(g2))
                    throw new Exception("Error in initial Jacobian evaluation: g = J'*f could not be computed")
                    { Data = { { "Jacobian", _jac }, { "f", _fx0 }, { "g", _g } } };
                BLAS.dgemm(BlasTranspose.Transpose, BlasTranspose.Normal, _dimx, _dimx, _dimf, 1.0, _jac, _dimf, _jac,
                    _dimf, 0.0, _JtJ, _dimx);
                df = 0.0;
                for (int j = 0; j < _dimx; j++)
                {
                    double d = _JtJ[j * _dimx + j];
                    if (d > df) df = d;
                }

                // The starting lambda is Tau times the largest diagonal entry of J'J. Example:
                // Tau=1e-3 and max diag 500 give 0.5.
                df *= Tau;
            }

            double LambdaC = LambdaCutRel * df;
            double nu = 2.0;
            int nfail = 0;
            int info = 0;
            bool numericJac = false;
            while (true)
            {
                NumIter++;
                bool better = true; //  If residual from new estimate is better since last time we calculated derivative and Jacobian.
                bool newTx1 = false; //  If a new estimate of function value evaluated at x1 was accepted.
                /* Step accepted? */
                if (f1 < f0 && !double.IsNaN(f1) && !double.IsInfinity(f1))
                {
                    newTx1 = true;
                    _x1.CopyTo(_x0, 0);
                    _fx1.CopyTo(_fx0, 0);
                    f0 = f1;
                    Store(_x0);
                    // With an analytic Jacobian, or when it is recomputed every step, a fresh
                    // Jacobian is taken at each accepted point.
                    if (!numericJac0) numericJac = true;
                    if (!UseLm)
                    {
                        _fx0.CopyTo(_g, 0);
                        g2 = Util.NormInf(_g);
                    }
                }

                if (numericJac)
                {
                    if (_jacobian != null) { _jacobian(_x0, _jac); NumJacobianEval++; }
                    else { Util.CalcJacobian(_function, _x0, _fx0, _jac, RelativeDx); NumFunctionEval += _dimx; NumJacobianEval++; }

                    numericJac = false;
                }

                if (UseLm)
                {
                    // Update JtJ?
                    if (newTx1 || (numericJac0 && NumIter > 1))
                    {
                        BLAS.dgemv(BlasTranspose.Transpose, _dimf, _dimx, 1.0, _jac, _dimf, _fx0, 1, 0.0, _g, 1);
                        g2 = Util.NormInf(_g);
                        better = (!double.IsNaN(g2) && !double.IsInfinity(g2));
                        if (better)
                            BLAS.dgemm(BlasTranspose.Transpose, BlasTranspose.Normal, _dimx, _dimx, _dimf, 1.0, _jac,
                                _dimf, _jac, _dimf, 0.0, _JtJ, _dimx);
                    }
                }

                // A non-finite gradient is fatal only when the Jacobian came from analytic or full
                // evaluation; a Broyden Jacobian instead falls through to a recalculation.
                if (!better && !numericJac0)
                    throw new Exception("Error in Jacobian evaluation: g = J'*f could not be computed")
                    { Data = { { "Jacobian", _jac }, { "f", _fx0 }, { "g", _g } } };
                if (better)
                {
                    /* Check for convergence */
                    if (g2 <= TolG)
                    {
                        info = 1;
                        break;
                    }

                    for (int j = 0; j < _dimx; j++) _dx[j] = -_g[j];
                    if (UseLm)
                    {
                        int i = 0;
                        while (true)
                        {
                            i++;
                            /* Initialize A:  A = J'*J + df*I*/
                            _JtJ.CopyTo(_a, 0);

                            /* Scale the diagonal of a */
                            for (int j = 0; j < _dimx; j++) _a[j * _dimx + j] += df * _lambdaScaling[j];
                            /* Try to do Cholesky factorization of A: A=A'*A */
                            if (BLAS.dpotrf(BlasUplo.Upper, _dimx, _a, _dimx) == 0) break;
                            // Lambda grows tenfold per failed factorization, ten attempts in all,
                            // so it rises at most by a factor of 1e9 before the exception is
                            // thrown.
                            if (i == 10) throw new Exception("Cholesky factorization of A failed: A = J'*J + lambda*I");
                            df *= 10.0;
                        }

                        /* Solve A*dx = -f */
                        BLAS.dpotrs(BlasUplo.Upper, _dimx, 1, _a, _dimx, _dx, _dimx);
                    }
                    else // Gauss-Newton, when solving, it destroys A (i.e. replaces it with L and U) so copy J into A
                    {
                        _jac.CopyTo(_a, 0);
                        if (BLAS.dgesv(_dimx, 1, _a, _dimx, _ipiv, _dx, _dimx) != 0)
                            throw new Exception("Could not solve system A*dx = -f, LU factorization failed");
                    }

                    dxnorm = Util.Norm2(_dx);
                    better = !(double.IsInfinity(dxnorm) || double.IsNaN(dxnorm));
                }

                if (better)
                {
                    /* Find x + dx */
                    for (int j = 0; j < _dimx; j++) _x1[j] = _x0[j] + _dx[j];

                    if (NewValueAction != null && NewValueAction(_x1))
                    {
                        // NewValueAction may change x1, for example to project it; the step is
                        // then recomputed so that the convergence test and the Broyden update see
                        // the step actually taken.
                        for (int j = 0; j < _dimx; j++) _dx[j] = _x1[j] - _x0[j];
                        dxnorm = Util.Norm2(_dx);
                    }

                    _function.Invoke(_x1, _fx1); NumFunctionEval++;
                    f1 = Util.Norm2Sq(_fx1);
                    // The step still counts as usable when the residual grows by up to a factor of
                    // ten; actual acceptance is decided at the top of the next iteration by f1 <
                    // f0.
                    better = (f1 < (10.0 * f0) && !double.IsInfinity(f1) && !double.IsNaN(f1));
                }

                /* Check for convergence */
                if (better && dxnorm < TolX * (Util.Norm2(_x0) + TolX))
                {
                    info = 2; // Convergence!
                    break;
                }

                if (numericJac0)
                {
                    nfail++;
                    // JacobianRecalc <= 0 disables scheduled recomputation, leaving only Broyden
                    // updates.
                    if (nfail >= JacobianRecalc && JacobianRecalc > 0)
                    {
                        // Jacobian is not updated often enough so recalculate now on new value x1 regardless of residual
                        numericJac = true;
                        nfail = 0;
                    }
                    else if (better) // Do Broyden Update, only done if better (i.e. using new x value x1)
                    {
                        // J = J + ((dF - J*dx)/sqrt(dx*dx))*(dx/sqrt(dx*dx))'
                        BLAS.dgemv(BlasTranspose.Normal, _dimf, _dimx, 1.0, _jac, _dimf, _dx, 1, 0.0, _jdx, 1);
                        if (dxnorm > 0.0)
                        {
                            // This rank-one Broyden update makes the new J satisfy J*dx = f1 - f0
                            // exactly.
                            double d = 1.0 / (dxnorm * dxnorm);
                            for (int j = 0; j < _dimx; j++)
                            {
                                double dx = _dx[j];
                                for (int i = 0; i < _dimf; i++)
                                    _jac[j * _dimf + i] += (_fx1[i] - _fx0[i] - _jdx[i]) * d * dx;
                            }
                        }
                    }
                }

                if (UseLm)
                {
                    double z = 0.0;
                    if (better)
                    {
                        // q = f(x_new)'*f(x_new) - m(h_lm) = g'*dx + 0.5*dx*JtJ*dx since dx = -g/df => 
                        // q = -0.5*dx'*(df*dx - g)
                        for (int j = 0; j < _dimx; j++) z += _dx[j] * (df * _dx[j] - _g[j]);
                    }

                    double rho = 0.0;
                    /* Update lambda */
                    for (int j = 0; j < _dimf; j++) rho += (_fx0[j] - _fx1[j]) * (_fx0[j] + _fx1[j]);

                    if (z > 0.0 && rho > 0.0)
                    {
                        // Nielsen-style update: a good gain ratio shrinks lambda by at least
                        // LambdaDecreaseMinFac, and lambda may at most double. A ratio of 1 gives
                        // a factor of 1 - (1)^3 = 0, clamped to 0.2 by default.
                        double tmp = 1.0 - Math.Pow((2.0 * rho) / z - 1.0, 3.0);
                        tmp *= LambdaUpdateFactor;
                        df *= Math.Min(Math.Max(LambdaDecreaseMinFac, tmp), 2.0);
                        if (LambdaC <= 0.0) nu = 2.0;
                        else
                        {
                            // Once lambda falls below the cut value it is set to zero, so later
                            // steps are pure Gauss-Newton until a failure restarts it.
                            if (df < LambdaC) df = 0.0;
                            nu = 1.0;
                        }
                    }
                    else
                    {
                        if (LambdaC <= 0.0)
                        {
                            // On each failure the growth factor doubles, so lambda rises 2, 4,
                            // 8... times over consecutive rejections.
                            df *= nu;
                            nu = 2.0 * nu;
                        }
                        else
                        {
                            /* Special update when lambda = 0 */
                            double q0 = 0.0;
                            for (int j = 0; j < _dimx; j++) q0 += _dx[j] * _g[j];
                            double t = (f0 - f1) / q0 + 2.0;
                            t = Math.Max(2.0, Math.Min(10.0, t));
                            if (df == 0.0)
                            {
                                // Restarting from lambda zero takes 1/max diag(inv(A)) as the new
                                // scale; _a here still holds the Cholesky factor from the last
                                // solve.
                                if (BLAS.dpotri(BlasUplo.Upper, _dimx, _a, _dimx) > 0)
                                    throw new Exception("Could not calculate inverse A: A=J'*J + lambda*I");
                                double d = 0.0;
                                /* Find maximum diagonal element in inv(A)*/
                                for (int j = 0; j < _dimx; j++)
                                {
                                    double s = _a[j * _dimx + j];
                                    if (s > d) d = s;
                                }

                                df = 1.0 / d;
                                LambdaC = LambdaCutRel * df;

                                /* Divide by 2 as this corresponds to the Marquardt update using J*J, not A=J*J + lambda*I*/
                                t *= 0.5;
                            }

                            df *= t * nu;
                            nu = 2.0 * nu;
                        }
                    }
                }

                if (better && UseLineSearch && Util.Norm2Sq(_dx) > 0)
                {
                    // X and Fx alias the working arrays, so the search must not change them in
                    // place.
                    var y0 = new FunctionValue { X = _x0, Fx = _fx0, Residual = Math.Sqrt(f0), ResidualSq = f0 };
                    var y1 = new FunctionValue { X = _x1, Fx = _fx1, Residual = Math.Sqrt(f1), ResidualSq = f1 };
                    if (linesearch.Search(_x0, _dx, 1.0, _x1, y0, y1) > 0.0)
                    {
                        var y2 = (FunctionValue)linesearch.Minimum;
                        // The solver now holds the arrays from the line-search result, which
                        // Evaluate allocated; _x1 and _fx1 no longer point at the buffers created
                        // in Init.
                        _x1 = y2.X;
                        _fx1 = y2.Fx;
                        f1 = y2.ResidualSq;
                        if (NewValueAction != null && NewValueAction(_x1))
                        {
                            _function.Invoke(_x1, _fx1); NumFunctionEval++;
                            f1 = Util.Norm2Sq(_fx1);
                        }
                    }
                }

                // Both limits are checked after the step, so a run can exceed MaxIter or
                // MaxFunctionEval by the work of one iteration.
                if (NumIter > MaxIter)
                {
                    info = 3;
                    break;
                }

                if (NumFunctionEval > MaxFunctionEval)
                {
                    info = 4;
                    break;
                }
            }

            // A final improving step that was never accepted inside the loop is taken in here, so
            // X and Fx report the best point.
            if (f1 < f0 && !double.IsNaN(f1) && !double.IsInfinity(f1))
            {
                _x1.CopyTo(_x0, 0);
                _fx1.CopyTo(_fx0, 0);
                Store(_x0);
            }

            // x receives _x1, the last trial point, which may differ from X when the last trial
            // was rejected. Return codes: 1 gradient, 2 step size, 3 iterations, 4 evaluations.
            _x1.CopyTo(x, 0);
            return info;
        }

        private void Store(double[] x)
        {
            if (StoreIterations)
            {
                var xCopy = new double[x.Length];
                x.CopyTo(xCopy, 0);
                Iterations.Add(xCopy);
            }
        }

        /// <summary>
        /// Returns the 2-norm absolute error of the difference between the calculated and the given Jacobian at the given point
        /// This is for debug insight only, and should not be used in any production code.
        /// </summary>
        /// <param name="dimx"></param>
        /// <param name="dimf"></param>
        /// <param name="x"></param>
        /// <param name="function"></param>
        /// <param name="jacobian"></param>
        /// <returns></returns>
        public static double JacobianTest(int dimx, int dimf, double[] x, VectorFunction function,
            VectorFunction jacobian)
        {
            return JacobianTest(dimx, dimf, x, function, jacobian, 1e-6);
        }

        /// <summary>
        /// Returns the 2-norm absolute error of the difference between the calculated and the given Jacobian at the given point
        /// This is for debug insight only, and should not be used in any production code.
        /// </summary>
        /// <param name="dimx"></param>
        /// <param name="dimf"></param>
        /// <param name="x"></param>
        /// <param name="function"></param>
        /// <param name="jacobian"></param>
        /// <param name="reldx"></param>
        /// <returns></returns>
        public static double JacobianTest(int dimx, int dimf, double[] x, VectorFunction function,
            VectorFunction jacobian, double reldx)
        {
            var jac = new double[dimx * dimf];
            var jac2 = new double[dimx * dimf];
            Util.CalcJacobian(dimf, function, x, jac2, reldx);
            jacobian(x, jac);
            double dfjac = 0.0;
            for (int i = 0; i < dimx * dimf; i++)
            {
                var d = jac[i] - jac2[i];
                dfjac += d * d;
            }

            return Math.Sqrt(dfjac);
        }

        private void Evaluate(double[] x, FunctionValue res)
        {
            res.X = x;
            // A new array is allocated per evaluation because line-search candidates are kept as
            // results.
            res.Fx = new double[_dimf];
            _function(x, res.Fx);
            NumFunctionEval++;
            res.ResidualSq = Util.Norm2Sq(res.Fx);
            if (double.IsNaN(res.ResidualSq) || double.IsInfinity(res.ResidualSq)) throw new Exception("Error in evaluating Function");
            res.Residual = Math.Sqrt(res.ResidualSq);
        }
    }
}
