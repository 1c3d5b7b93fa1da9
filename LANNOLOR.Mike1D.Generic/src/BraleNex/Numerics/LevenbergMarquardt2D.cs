using System;
using System.Collections.Generic;

namespace BraleNex.Numerics
{
    /// <summary>
    /// Minimizes the squared 2-norm of a two-valued function of two variables. Every array here is
    /// fixed at length 2, and the Jacobian is a length-4 array stored column by column:
    /// jac[0]=df0/dx0, jac[1]=df1/dx0, jac[2]=df0/dx1, jac[3]=df1/dx1.
    /// </summary>
    public class LevenbergMarquardt2D
    {
        private readonly VectorFunction _function;
        private VectorFunction _jacobian;

        /// <summary>
        /// Factor which limits minimum reduction of lambda per iteration. Reasonable values range between 0 and 1. Default = 0.2
        /// </summary>
        public double LambdaDecreaseMinFac;

        /// <summary>
        /// Factor which determines the magnitude of the damping factor lambda. Default = 1
        /// </summary>
        public double LambdaUpdateFactor;

        /// <summary>
        /// Cut off minimum value of lambda, relative to the largest entry of the JTJ matrix.
        /// This value avoid lambda values going zero (lambda = 0 results in the Gauss-Newton method).
        /// Default = 0.
        /// </summary>
        public double LambdaCutRel;

        /// <summary>
        /// Gets or sets whether all iterations should be stored.
        /// </summary>
        public bool StoreIterations;

        /// <summary>
        /// Gets the iterations (if StoreIterations = true)
        /// </summary>
        public IList<double[]> Iterations;

        /// <summary>
        /// Sets the Jacobian of the function to be minimized, f(x)=0.
        /// </summary>
        public VectorFunction Jacobian
        {
            // There is no getter. A Jacobian set here replaces the one given to the constructor
            // and is read again on the next Solve.
            set { _jacobian = value; }
        }

        /// <summary>
        /// Internal scaling factors for lambda in Levenberg-Marquardt method.
        /// In the Levenberg-Marquardt method, each diagonal entry of the JTJ-matrix is multiplied with
        /// the corresponding entry in this array.
        /// </summary>
        private readonly double[] _lambdaScaling = new double[2] { 1, 1 };

        /// <summary>
        /// Constructor (allows to calculate jacobian internally as well).
        /// By default, Levenberg-Marquardt algorithm is used and internal variables are set to default values.
        /// </summary>
        /// <param name="function"></param>
        public LevenbergMarquardt2D(VectorFunction function)
        {
            _function = function;
            _jacobian = null;
            Init();
        }

        /// <summary>
        /// Constructor (needs jacobian as input).
        /// By default, Levenberg-Marquardt algorithm is used and internal variables are set to default values.
        /// </summary>
        /// <param name="function">The function to be minimized</param>
        /// <param name="jacobian">The Jacobian function (can be null, in that case a finite difference approximation is used)</param>
        public LevenbergMarquardt2D(VectorFunction function, VectorFunction jacobian)
        {
            _function = function;
            _jacobian = jacobian;
            Init();
        }

        private void Init()
        {
            UseLm = true;
            // With JacobianRecalc at 10, a finite-difference Jacobian is recomputed every 10
            // iterations. In between it is updated with Broyden steps.
            JacobianRecalc = 10;
            MaxIter = 100;
            MaxFunctionEval = 200;
            Tau = 1E-3;
            TolG = 1E-6;
            TolX = 1E-9;
            RelativeDx = 1E-6;
            LambdaDecreaseMinFac = 0.2;
            LambdaUpdateFactor = 1;
            LambdaCutRel = 0;
            MaxLineSearchIter = 0;
        }

        /// <summary>
        /// Gets or sets whether the Levenberg-Marquardt method should be used instead of the Gauss-Newton method.
        /// If false, the Gauss-Newton method is used.
        /// </summary>
        public bool UseLm { get; set; }

        /// <summary>
        /// Gets or sets after how many steps the jacobian should be recalculated (use 1 for Newtons method).
        /// </summary>
        public int JacobianRecalc { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of iterations.
        /// </summary>
        public int MaxIter { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of function evaluations.
        /// </summary>
        public int MaxFunctionEval { get; set; }

        /// <summary>
        /// Gets or sets the relative tolerance for the gradient.
        /// Minimization is stopped when max(abs(J'*f)) &lt;= TolG.
        /// </summary>
        public double TolG { get; set; }

        /// <summary>
        /// Gets or sets the relative tolerance for the search step.
        /// Minimization is stopped when norm(dx)=norm(x)*TolX or norm(dx)=TolX.
        /// </summary>
        public double TolX { get; set; }

        /// <summary>
        /// Gets or sets the tau factor. The default value of 1E-3 is typically good when x0 is a good guess.
        /// But sometimes the default value can fail on difficult fit problems.
        /// This option can be used to improve the chances of a successful fit for bad initial guesses even if it slows the typical fit.
        /// </summary>
        public double Tau { get; set; }

        /// <summary>
        /// Gets or sets the relative step size when calculating the jacobian via finite difference approximation.
        /// </summary>
        public double RelativeDx { get; set; }

        /// <summary>
        /// Gets or sets the entries in the scaling vector for the lambda parameter specifying how much one wants to scale down steps for the corresponding direction.
        /// Must contain two entries (2 variables).
        /// In the Levenberg-Marquardt method, each diagonal entry of the JTJ-matrix is multiplied with the corresponding entry in this array.
        /// </summary>
        public double[] LambdaScaling
        {
            get { return _lambdaScaling; }
            set
            {
                if (value.Length != 2)
                    throw new ArgumentException("Length must be 2");
                // The values are copied into the existing array, so the array returned by the
                // getter always stays length 2. Negative factors are stored as their absolute
                // values, so the damping is never negative.
                for (int i = 0; i < 2; i++)
                    _lambdaScaling[i] = Math.Abs(value[i]);
            }
        }

        /// <summary>
        /// Gets or sets whether the solution should be updated by line search procedure.
        /// </summary>
        public bool UseLineSearch { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of iterations in the line search procedure.
        /// </summary>
        public int MaxLineSearchIter { get; set; }

        /// <summary>
        /// Gets the number of actually done iterations.
        /// </summary>
        public int NumIter { get; private set; }

        /// <summary>
        /// Gets the number of actually done function evaluations.
        /// </summary>
        public int NumFunctionEval { get; private set; }

        /// <summary>
        /// Gets the number of jacobian evaluations.
        /// </summary>
        public int NumJacobianEval { get; private set; }


        /// <summary>
        /// Minimize the function, starting from x.
        /// </summary>
        /// <param name="x">Start position for the minimization. Will receive the resulting position</param>
        /// <returns>Termination code</returns>
        public int Solve(double[] x)
        {
            NumIter = 0;
            NumFunctionEval = 0;
            NumJacobianEval = 0;

            if (StoreIterations)
                Iterations = new List<double[]>();

            int res = 0;
            // fjac is true when the Jacobian is estimated and kept current with Broyden updates.
            // With a supplied Jacobian, or with JacobianRecalc == 1, the Jacobian is instead
            // recomputed after every accepted step.
            bool fjac = _jacobian == null && JacobianRecalc != 1;   // Is jacobian calculated or used from argument?

            double[] grad = new double[2];
            double[] stepProposal = new double[2];
            double[] a = new double[2];
            double[] b = new double[2];
            double[] c = new double[2];
            double[] g = new double[2];
            double[] jac = new double[4];

            // These are left at MaxValue so that the accept test on the first pass fails until a
            // trial point has been evaluated.
            double nStep = double.MaxValue;
            double a_norm_prev;             // Norm for evaluation of current position
            double lambda = 1.0;            // Marquardt parameter
            double ergn = double.MaxValue;  // Norm for evaluation of proposed step
            double jTj00 = 0, jTj01 = 0, jTj10 = 0, jTj11 = 0;
            double jTjRaw00 = 0, jTjRaw11 = 0;
            double jtfl;
            double nu = 2;
            int jacRecal = 0;
            bool recalcJac = false;

            LineSearch<FunctionValue> lineSearch = UseLineSearch ? new LineSearch<FunctionValue>(Evaluate) {MaxLineSearchIter = MaxLineSearchIter} : null;

            // c/g hold the current point and its residual, and a/b hold the trial point and its
            // residual. The pairs are swapped, not copied, so after a swap the caller's x is no
            // longer one of these buffers. The result is copied back into x at the end.
            x.CopyTo(c, 0);
            _function.Invoke(c, g);
            NumFunctionEval++;

            a_norm_prev = Util.Norm2Sq(g);
            Store(c);

            // A non-finite starting residual would make every later comparison meaningless, so it
            // is reported right away with the offending x and f attached.
            if (double.IsNaN(a_norm_prev) || double.IsInfinity(a_norm_prev))
                throw new Exception("Error in initial Function evaluation") { Data = { { "x", c }, { "f", g } } };


            if (_jacobian != null)
                _jacobian.Invoke(c, jac);
            else
            {
                CalcJacobian(c, g, jac, RelativeDx);
            }
            NumJacobianEval++;

            // Determine gradient temp = jac'*fx
            if (!UseLm)
            {
                // In Gauss-Newton mode the 2x2 system is solved with J itself and f as the
                // right-hand side, a plain Newton step J*dx = -f. JTJ and lambda are not used.
                // Each jTj entry takes the transposed slot of J, because the solve below reads
                // jTj01 as row 0, column 1.
                g.CopyTo(grad, 0);
                jtfl = Util.NormInf(grad);
                jTj00 = jac[0];
                jTj10 = jac[1];
                jTj01 = jac[2];
                jTj11 = jac[3];
            }
            else
            {
                grad[0] = jac[0] * g[0] + jac[1] * g[1];
                grad[1] = jac[2] * g[0] + jac[3] * g[1];
                jtfl = Util.NormInf(grad);

                if (double.IsNaN(jtfl) || double.IsInfinity(jtfl))
                    throw new Exception("Error in initial Jacobian evaluation: g = J'*f could not be computed") { Data = { { "Jacobian", jac }, { "f", g }, { "g", grad } } };

                // Determine diagonal component of jacobian squared, lambda = tau*max(JTJ00, JTJ11)
                jTjRaw00 = jac[0] * jac[0] + jac[1] * jac[1];
                jTj01 = jac[0] * jac[2] + jac[1] * jac[3];
                jTj10 = jac[2] * jac[0] + jac[3] * jac[1];
                jTjRaw11 = jac[2] * jac[2] + jac[3] * jac[3];
                // Initial damping is Tau times the largest diagonal of JTJ. For example, diagonals
                // 4 and 9 with Tau 1E-3 give lambda = 0.009.
                lambda = Tau * Math.Max(jTjRaw00, jTjRaw11);
            }

            // The cut-off is fixed relative to the first lambda. It is only rescaled when lambda
            // has been cut to 0 and then has to grow again.
            double lambdaCut = LambdaCutRel * lambda;

            while (res == 0)
            {
                NumIter++;

                bool accept = false;
                // A trial point is accepted only if it strictly lowers the squared residual and is
                // finite. On the first pass ergn is MaxValue, so nothing is accepted.
                if (a_norm_prev > ergn && !double.IsNaN(ergn) && !double.IsInfinity(ergn))
                {
                    accept = true;
                    Util.Swap(ref a, ref c);
                    Util.Swap(ref b, ref g);
                    a_norm_prev = ergn;
                    Store(c);
                    if (!fjac)
                        recalcJac = true;
                }

                if (recalcJac)
                {
                    if (_jacobian != null)
                    {
                        _jacobian.Invoke(c, jac);
                        NumJacobianEval++;
                    }
                    else
                    {
                        CalcJacobian(c, g, jac, RelativeDx);
                        NumJacobianEval++;
                    }
                    recalcJac = false;
                }

                if (!UseLm)
                {
                    g.CopyTo(grad, 0);
                    jtfl = Util.NormInf(grad);
                    jTj00 = jac[0];
                    jTj10 = jac[1];
                    jTj01 = jac[2];
                    jTj11 = jac[3];
                }

                bool resjTgOk = true;
                if (UseLm)
                {
                    // With an estimated Jacobian, the Broyden update changes J on every iteration
                    // even without an accepted step, so J'f and JTJ are refreshed too. Only the
                    // diagonal raw entries are kept, and damping is added separately below.
                    if (accept || (fjac && NumIter > 1))
                    {
                        grad[0] = jac[0] * g[0] + jac[1] * g[1];
                        grad[1] = jac[2] * g[0] + jac[3] * g[1];
                        jtfl = Util.NormInf(grad);
                        resjTgOk = !double.IsNaN(jtfl) && !double.IsInfinity(jtfl);
                        if (resjTgOk)
                        {
                            // Determine diagonal component of jacobian squared, lambda = tau*max(JTJ00, JTJ11)
                            jTjRaw00 = jac[0] * jac[0] + jac[1] * jac[1];
                            jTj01 = jac[0] * jac[2] + jac[1] * jac[3];
                            jTj10 = jac[2] * jac[0] + jac[3] * jac[1];
                            jTjRaw11 = jac[2] * jac[2] + jac[3] * jac[3];
                        }
                    }
                }

                // A non-finite gradient is fatal only for a supplied or freshly computed Jacobian.
                // An estimated one is given the chance to be recomputed.
                if (!resjTgOk && !fjac)
                    throw new Exception("Error in Jacobian evaluation: g = J'*f could not be computed") { Data = { { "Jacobian", jac }, { "f", g }, { "g", grad } } };

                // These stay -1 when no step was solved. They are read later only when lambda is
                // 0, to reseed it.
                double invSum00 = -1;
                double invSum11 = -1;
                if (resjTgOk)
                {
                    // Check for convergence on gradient
                    if (jtfl <= TolG)
                    {
                        res = 1;
                        break;
                    }

                    // The LM step
                    if (UseLm)
                    {
                        jTj00 = jTjRaw00 + lambda * _lambdaScaling[0];
                        jTj11 = jTjRaw11 + lambda * _lambdaScaling[1];
                    }
                    // Calculate stepProposal as a = -[JTJ + lambda*I]\temp = -inv(JTJ + lambda*I)*temp
                    // (inverse of JTJ combined with diagonal extra) multiplied by temp
                    double invReduc = 1 / (jTj00 * jTj11 - jTj10 * jTj01);
                    invSum00 = invReduc * jTj11;
                    invSum11 = invReduc * jTj00;
                    double inv01 = -invReduc * jTj01;
                    double inv10 = -invReduc * jTj10;
                    stepProposal[0] = -(invSum00 * grad[0] + inv01 * grad[1]);
                    stepProposal[1] = -(inv10 * grad[0] + invSum11 * grad[1]);
                    nStep = Util.Norm2(stepProposal);
                    resjTgOk = !(double.IsInfinity(nStep) || double.IsNaN(nStep));
                }

                if (resjTgOk)
                {
                    // Actual function evaluation at x+ dx
                    a[0] = c[0] + stepProposal[0];
                    a[1] = c[1] + stepProposal[1];
                    _function.Invoke(a, b);
                    NumFunctionEval++;
                    ergn = Util.Norm2Sq(b);
                    // A trial whose residual is 10 or more times the current one is treated as a
                    // failed step. No Broyden update or line search is then based on it.
                    resjTgOk = ergn < 10 * a_norm_prev && !double.IsInfinity(ergn) && !double.IsNaN(ergn);
                }

                // The step-size test uses TolX relative to |x| plus TolX as an absolute floor. For
                // example, with |x| = 100 and TolX = 1E-9, the threshold is about 1E-7.
                if (resjTgOk && nStep < TolX * (Util.Norm2(c) + TolX))
                {
                    res = 2;
                    break;
                }

                // Next jacobian estimate or cancel update
                if (fjac)
                {
                    // The counter advances on every iteration, accepted or not. JacobianRecalc <=
                    // 0 turns periodic recomputation off, leaving only Broyden updates.
                    if (++jacRecal >= JacobianRecalc && JacobianRecalc > 0)
                    {
                        recalcJac = true;
                        jacRecal = 0;
                    }
                    else if (resjTgOk)
                    {
                        // Broyden's formula for approximating a Jacobian matrix
                        double ds00 = jac[0] * stepProposal[0] + jac[2] * stepProposal[1];
                        double ds10 = jac[1] * stepProposal[0] + jac[3] * stepProposal[1];

                        // This is a rank-one secant update: J += (f(x+s) - f(x) - J*s) * s' /
                        // |s|^2. Afterwards the new J maps s exactly onto the observed change in
                        // f.
                        double alpha = 1 / (nStep * nStep);
                        jac[0] = jac[0] + (b[0] - g[0] - ds00) * alpha * stepProposal[0];
                        jac[1] = jac[1] + (b[1] - g[1] - ds10) * alpha * stepProposal[0];
                        jac[2] = jac[2] + (b[0] - g[0] - ds00) * alpha * stepProposal[1];
                        jac[3] = jac[3] + (b[1] - g[1] - ds10) * alpha * stepProposal[1];
                    }
                }

                // Update Marquardt lambda parameter
                if (UseLm)
                {
                    // This is the predicted reduction of the quadratic model, s'(lambda*s - g).
                    // The gain ratio 2*reduction/jTgxr compares it with the actual reduction.
                    double jTgxr = stepProposal[0] * (lambda * stepProposal[0] - grad[0]) + stepProposal[1] * (lambda * stepProposal[1] - grad[1]);
                    double reduction = a_norm_prev - ergn;  // f(x)-f(x+Delta x)
                    if (jTgxr > 0 && reduction > 0)
                    {
                        // increase lambda when old estimate is bad, 
                        // decrease lambda when new estimate is good
                        double upd = 1 - Math.Pow(2 * reduction / jTgxr - 1, 3);
                        upd *= LambdaUpdateFactor;
                        lambda *= Math.Max(LambdaDecreaseMinFac, upd);
                        if (lambdaCut <= 0)
                            nu = 2;
                        else
                        {
                            // Below the cut-off, damping is switched off entirely, so the next
                            // step is a pure Gauss-Newton step.
                            if (lambda < lambdaCut) lambda = 0;
                            nu = 1;
                        }
                    }
                    else
                    {
                        // Not a desired fit
                        if (lambdaCut <= 0)	// increase lambda by factor nu
                        {
                            lambda *= nu;
                            nu *= 2;
                        }
                        else   // lambdaCut > 0
                        {
                            // The growth factor is clamped to 2..10 and then multiplied by nu,
                            // which doubles after every failure. Repeated failures therefore raise
                            // lambda quickly.
                            double upd = ((a_norm_prev - ergn) / (stepProposal[0] * grad[0] + stepProposal[1] * grad[1])) + 2;
                            upd = Math.Max(2, Math.Min(10, upd));		// move to interval 2..10

                            if (lambda == 0)
                            {
                                // When lambda was cut to 0, it is reseeded from the undamped
                                // inverse diagonal, and the cut-off is rescaled to this new level.
                                lambda = 1 / Math.Max(Math.Abs(invSum00), Math.Abs(invSum11));
                                lambdaCut = LambdaCutRel * lambda;
                                upd *= 0.5;
                            }
                            lambda *= (upd * nu);
                            nu *= 2;
                        }
                    }
                }

                // Line search
                if (resjTgOk && UseLineSearch && Util.Norm2Sq(stepProposal) > 0)
                {
                    // The current and trial points are handed over as already evaluated, so the
                    // line search spends no extra evaluations on them. It may swap and overwrite a
                    // and b, and a and b are taken back from its minimum only when a positive
                    // factor is found.
                    var currentValue = new FunctionValue { X = c, Fx = g, Residual = Math.Sqrt(a_norm_prev), ResidualSq = a_norm_prev };
                    var trialValue = new FunctionValue { X = a, Fx = b, Residual = Math.Sqrt(ergn), ResidualSq = ergn };
                    var dlambda = lineSearch.Search(c, stepProposal, 1, a, currentValue, trialValue);
                    if (dlambda > 0)
                    {
                        FunctionValue value = (FunctionValue)lineSearch.Minimum;
                        a = value.X;
                        b = value.Fx;
                        ergn = value.ResidualSq;
                    }
                }

                // These limits are checked after the step has been computed. NumIter may therefore
                // reach MaxIter+1, and the counts may overshoot MaxFunctionEval by the evaluations
                // of a single iteration.
                if (NumIter > MaxIter)
                {
                    res = 3;
                    break;
                }
                if (NumFunctionEval > MaxFunctionEval)
                {
                    res = 4;
                    break;
                }
            }

            // Keep best result
            if (ergn < a_norm_prev && !double.IsNaN(ergn) && !double.IsInfinity(ergn))
            {
                Util.Swap(ref a, ref c);
                Util.Swap(ref b, ref g);
            }
            c.CopyTo(x, 0);
            return res;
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

        /// <summary>
        /// Calculate Jacobian numerically by finite difference approximation.
        /// </summary>
        /// <param name="x">Current position</param>
        /// <param name="fx">Function value (resulting values from evaluation of the fitting function) at the current position</param>
        /// <param name="dfdx">Array which will contain the Jacobian values after this method has finished</param>
        /// <param name="reldx">Relative step used  in the finite difference approximation.</param>
        private void CalcJacobian(double[] x, double[] fx, double[] dfdx, double reldx)
        {
            // The step is relative to |x| but never smaller than reldx itself, so a coordinate of
            // 0 still gets a nonzero step. For example, x0 = 500 and reldx = 1E-6 give dx0 = 5E-4.
            double dx0 = Math.Max(reldx, Math.Abs(x[0]) * reldx);
            double dx1 = Math.Max(reldx, Math.Abs(x[1]) * reldx);

            double[] x2 = new double[2];
            double[] f2 = new double[2];

            x2[0] = x[0] + dx0;
            x2[1] = x[1];
            _function.Invoke(x2, f2);
            NumFunctionEval++;
            // One-sided forward differences. Each column costs one extra evaluation, and both are
            // counted in NumFunctionEval.
            dfdx[0] = (f2[0] - fx[0]) / dx0;
            dfdx[1] = (f2[1] - fx[1]) / dx0;

            x2[0] = x[0];
            x2[1] = x[1] + dx1;
            _function.Invoke(x2, f2);
            NumFunctionEval++;

            dfdx[2] = (f2[0] - fx[0]) / dx1;
            dfdx[3] = (f2[1] - fx[1]) / dx1;            
        }

        /// <summary>
        /// Calculates the jacobian of the provided function at position x by numerical finite difference approximations.
        /// </summary>
        /// <param name="function">Function for which the jacobian is to be calculated</param>
        /// <param name="x">Current parameter position</param>
        /// <param name="dfdx">Array to receive the resulting jacobian (length determines required dimension of jacobian matrix)</param>
        /// <param name="reldx">Difference step size relative to the parameters</param>
        public static void CalcJacobian(VectorFunction function, double[] x, double[] dfdx, double reldx)
        {
            double[] fx = new double[2];
            function.Invoke(x, fx);

            // A temporary solver is created only to reuse the instance finite-difference routine.
            // Its evaluation counts are discarded.
            LevenbergMarquardt2D levMar = new LevenbergMarquardt2D(function);
            levMar.CalcJacobian(x, fx, dfdx, reldx);
        }

        /// <summary>
        /// Calculates the norm of the difference between the two-dimensional jacobians calculated from the supplied jacobian and
        /// a finite difference approximation (at the provided position). 
        /// The smaller this norm, the closer the supplied jacobian is to the exact solution.
        /// </summary>
        /// <param name="x">Position at which the jacobian should be compared</param>
        /// <param name="function">Function providing values</param>
        /// <param name="jacobian">The jacobian to test</param>
        public static double JacobianTest(double[] x, VectorFunction function, VectorFunction jacobian)
        {
            return JacobianTest(x, function, jacobian, 1E-6);
        }

        /// <summary>
        /// Calculates the norm of the difference between the two-dimensional jacobians calculated from the supplied jacobian and
        /// a finite difference approximation (at the provided position). 
        /// The smaller this norm, the closer the supplied jacobian is to the exact solution.
        /// </summary>
        /// <param name="x">Position at which the jacobian should be compared</param>
        /// <param name="function">Function providing values</param>
        /// <param name="jacobian">The jacobian to test</param>
        /// <param name="reldx">Position-relative step used  in the finite difference approximation</param>
        public static double JacobianTest(double[] x, VectorFunction function, VectorFunction jacobian, double reldx)
        {
            double[] ja1 = new double[4];
            double[] ja2 = new double[4];

            CalcJacobian(function, x, ja2, reldx);
            jacobian.Invoke(x, ja1);

            double sum = 0;
            for (int i = 0; i < 4; i++)  
            {
                double d = ja1[i] - ja2[i];
                sum += d * d;
            }
            // This is the Frobenius norm of the difference over all four entries, in the same
            // column-wise layout.
            return Math.Sqrt(sum);
        }


        private void Evaluate(double[] x, FunctionValue res)
        {
            // A fresh Fx array is allocated on each call because the line search keeps several
            // evaluated points at once.
            res.X = x;
            res.Fx = new double[2];
            _function(x, res.Fx);
            NumFunctionEval++;
            res.ResidualSq = Util.Norm2Sq(res.Fx);
            if (double.IsNaN(res.ResidualSq) || double.IsInfinity(res.ResidualSq))
                throw new Exception("Error in evaluating Function");
            res.Residual = Math.Sqrt(res.ResidualSq);
        }

        private class FunctionValue : IFunctionValue
        {
            public double ResidualSq;   // Squared L^2 Norm of function
            public double Residual;     // L^2 Norm of function
            public double[] X;
            public double[] Fx;
            /// <summary>
            /// The line search minimizes the plain residual norm, not its square.
            /// </summary>
            public double Value => Residual;
        }
    } // class LevenbergMarquardt
} // namespace BraleNex.Numerics
