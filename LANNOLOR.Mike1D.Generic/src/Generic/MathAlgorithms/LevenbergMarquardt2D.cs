using System;

namespace LANNOLOR.Mike1D.Generic.MathAlgorithms
{
	/// <summary>
	/// Implementation of the Levenberg–Marquardt and quasi-Newton algorithm
	/// for fixed-dimensional (2D) nonlinear optimization.
	/// </summary>
	public class LevenbergMarquardt2D
	{
		#region Members

		private readonly Function _function;
		private readonly Function _jacobian;
		private readonly double[] _lambdaScaling = new[] { 1.0, 1.0 };

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="LevenbergMarquardt2D"/> class.
		/// <para/>Calculates NumJacobianEval in each iteration.
		/// </summary>
		/// <param name="function">Function to be minimized. It should return func(x) in f.</param>
		public LevenbergMarquardt2D(Function function)
		{
			_function = function;
			_jacobian = null;
			Init();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LevenbergMarquardt2D"/> class.
		/// <para/>Use externally calculated Jacobian.
		/// </summary>
		/// <param name="function">Function to be minimized. It should return func(x) in f.</param>
		/// <param name="jacobian">Evaluates the gradient of func, (somtimes called the Jacobian). 
		/// On entry x contains the current solution estimate. 
		/// On exit jac should return with q = 2 block diagonal matrix representing grad(func(x)).
		/// The matrix should be stored in Fortran column-major order: jac[i+q*j] is the 
		/// (i,j)th element, 0 &lt;= i &lt; q, 0 &lt;= j &lt; nblock; i.e. each of the nblock blocks of size
		/// q x q is stored contiguously in jac.</param>
		public LevenbergMarquardt2D(Function function, Function jacobian)
		{
			_function = function;
			_jacobian = jacobian;
			Init();
		}

		private void Init()
		{
			UseLm = true;
			MaxIter = 100;
			Epsilon = 1e-9;
			MaxLineSearchIter = 0;
		}

		#endregion

		/// <summary>
		/// True means to use the LM modification of the quasi-Newton method. Default true.
		/// </summary>
		public bool UseLm { get; set; }

		/// <summary>
		/// Max iterations. Default 100.
		/// </summary>
		public int MaxIter { get; set; }

		/// <summary>
		/// Convergence test parameter. Default 1e-9.
		/// </summary>
		public double Epsilon { get; set; }

		/// <summary>
		/// Array of length 2. Lambda is augmented by lambdaScaling[0] in x1 direction and lambdaScaling[1] in x2 direction.
		/// </summary>
		public double[] LambdaScaling
		{
			get { return _lambdaScaling; }
			set
			{
				if (value.Length != 2) throw new ArgumentException("Length must be 2");
				// Values are copied into the internal array, which the getter returns directly, so
				// editing the returned array changes the scaling.
				for (int i = 0; i < 2; i++) _lambdaScaling[i] = Math.Abs(value[i]);
			}
		}

		/// <summary>
		/// True means to use a simple linesearch procedure. Default false;
		/// </summary>
		public bool UseLineSearch { get; set; }

		/// <summary>
		/// Upper limit to the number of iterations in each linesearch attempt. Default 0.
		/// </summary>
		public int MaxLineSearchIter { get; set; }

		/// <summary>
		/// Gets the number of iterations used in the last call to Solve. 
		/// </summary>
		public int NumIter { get; private set; }

		/// <summary>
		/// Gets the total number of function evaluations used in the last call to Solve.
		/// </summary>
		public int NumFunctionEval { get; private set; }

		/// <summary>
		/// Gets the total number of Jacobian evaluations used in the last call to Solve.
		/// </summary>
		public int NumJacobianEval { get; private set; }

		/// <summary>
		/// Solves the current problem.
		/// </summary>
		/// <param name="x">Solution.</param>
		/// <returns>true if convergence occurred.</returns>
		public bool Solve(ref double[] x)
		{
			NumFunctionEval = 0;
			NumJacobianEval = 0;

			var d = new double[2];
			var b1 = new double[2];
			var x1 = new double[2];
			var d1 = UseLineSearch ? new double[2] : null;
			var f = new double[2];
			var f1 = new double[2];
			var f2 = new double[2];
			var f21 = UseLineSearch ? new double[2] : null;
			var dfdx = new double[4];

			// The caller's x is written only when Solve returns.
			x.CopyTo(x1, 0);
			_function(x1, f2);
			NumFunctionEval++;

			double fsq = LengthSq(f2);

			double oldfsq = double.MaxValue;
			double oldfsqLinesearch;
			double lambda = 1, lambdasc = 0.75, updateFactor;
			double prec = Epsilon * Epsilon, dp1p1 = 0, dp1p2 = 0, dp2p1 = 0, dp2p2 = 0;
			double dp1p1hat = 0, dp2p2hat = 0;
			double dfp1, inv11, inv12, inv21, inv22;
			int n = 0;

			while (n < MaxIter)
			{
				n++;
				// Swapping instead of copying makes b1/f1 the accepted point and its residuals,
				// and leaves x1/f2 free for the next trial. oldfsq starts at double.MaxValue, so
				// the first pass always accepts the starting point and builds its Jacobian.
				if (fsq < oldfsq)
				{
					//accept step, reset pointers
					Swap(ref x1, ref b1);
					Swap(ref f2, ref f1);
					oldfsq = fsq;

					if (_jacobian != null)
					{
						_jacobian(b1, dfdx);
					}
					else
					{
						CalcJacobian(b1, f1, dfdx);
					}
					NumJacobianEval++;

					// Jacobian has changed, update all quantities accordingly
					if (!UseLm)
					{
						// dfdx[2*i+j] is dfi/dxj, the layout CalcJacobian fills, so this is J
						// itself and the step is the Newton step -J^-1 f.
						dp1p1hat = dfdx[0];
						dp1p2 = dfdx[1];
						dp2p1 = dfdx[2];
						dp2p2hat = dfdx[3];

						f1.CopyTo(f, 0);
					}
					else
					{
						double dfdx0 = dfdx[0];
						double dfdx1 = dfdx[1];
						double dfdx2 = dfdx[2];
						double dfdx3 = dfdx[3];

						// f = J'*f
						f[0] = dfdx0 * f1[0] + dfdx2 * f1[1];
						f[1] = dfdx1 * f1[0] + dfdx3 * f1[1];

						// Update JJ
						dp1p1 = dfdx0 * dfdx0 + dfdx2 * dfdx2;
						dp1p2 = dfdx0 * dfdx1 + dfdx2 * dfdx3;
						dp2p1 = dfdx1 * dfdx0 + dfdx3 * dfdx2;
						dp2p2 = dfdx1 * dfdx1 + dfdx3 * dfdx3;

						// If J'*f = 0, we are done (a zero column of J).
						if (LengthSq(f) == 0)
						{
							// Swapping back puts the accepted point in x1, which is what gets
							// copied to x after the loop.
							Swap(ref x1, ref b1);
							Swap(ref f2, ref f1);
							break;
						}
					}
				}

				if (UseLm)
				{
					// Lambda is added to the diagonal of J'J, scaled per direction. In
					// quasi-Newton mode the hat values are J's own diagonal.
					dp1p1hat = dp1p1 + lambda * LambdaScaling[0];
					dp2p2hat = dp2p2 + lambda * LambdaScaling[1];
				}

				dfp1 = dp1p1hat * dp2p2hat - dp2p1 * dp1p2;
				if (dfp1 == 0)
				{
					b1.CopyTo(x, 0);
					NumIter = n;
					return false;
				}

				//calculate LM step
				double idet = 1 / dfp1;
				inv11 = idet * dp2p2hat;
				inv22 = idet * dp1p1hat;
				inv21 = -idet * dp2p1;
				inv12 = -idet * dp1p2;

				// delta = -(JJ')^(-1)*J'*f(x0)
				d[0] = -(inv11 * f[0] + inv12 * f[1]);
				d[1] = -(inv21 * f[0] + inv22 * f[1]);

				// fx1=f(x0+delta)
				x1[0] = b1[0] + d[0];
				x1[1] = b1[1] + d[1];
				_function(x1, f2);
				NumFunctionEval++;

				fsq = LengthSq(f2);

				// Update lambda according to gain ratio
				if (UseLm)
				{
					// gainRatio
					double aTmp;
					// This is the reduction the linear model predicts, -(2 d'g + d'(J'J)d) with g
					// = J'f and no lambda term. aTmp then becomes the gain ratio, actual reduction
					// over predicted reduction.
					aTmp = -d[0] * (2 * f[0] + (dp1p1 * d[0] + dp1p2 * d[1])) - d[1] * (2 * f[1] + (dp2p1 * d[0] + dp2p2 * d[1]));
					aTmp = (oldfsq - fsq) / aTmp;

					if (aTmp > 0.75)
					{
						lambda = 0.5 * lambda;
						// lambdasc starts at 0.75, so one good step from lambda = 1 gives 0.5,
						// which drops to 0 (a pure Gauss-Newton step) until a poor step restarts
						// damping.
						if (lambda < lambdasc) lambda = 0;
					}
					else if (aTmp < 0.25)
					{
						updateFactor = (oldfsq - fsq) / (d[0] * f[0] + d[1] * f[1]) + 2;
						updateFactor = Math.Max(2, Math.Min(10, updateFactor));

						if (lambda == 0)
						{
							//First shot at doing LM
							lambda = 1 / Math.Max(Math.Abs(inv11), Math.Abs(inv22));
							lambdasc = lambda;
							updateFactor *= 0.5;
						}

						lambda = updateFactor * lambda;
					}
				}

				// x1 holds new "trial point", d contains step (delta),
				// f2 holds new function evaluation at "trial point", fsq ^2 norm of f2 (objective)
				if (UseLineSearch)
				{
					if (LengthSq(d) > 0)
					{
						int k;
						if (fsq < oldfsq)
						{
							// Step was good, see if step can be doubled.
							d1[0] = b1[0] + 2 * d[0];
							d1[1] = b1[1] + 2 * d[1]; //d1 now holds next trialpoint
							_function(d1, f21);
							NumFunctionEval++;

							oldfsqLinesearch = LengthSq(f21);
							k = 0;
							// The step keeps doubling while the point at 2d is better. With the
							// default MaxLineSearchIter of 0, this costs just one extra evaluation
							// at 2d.
							while (oldfsqLinesearch < fsq && k < MaxLineSearchIter)
							{
								k++;
								d[0] = 2 * d[0];
								d[1] = 2 * d[1];
								Swap(ref x1, ref d1); //Reuse the memory instead of copying values back and forth
								Swap(ref f2, ref f21);
								fsq = oldfsqLinesearch;

								d1[0] = b1[0] + 2 * d[0];
								d1[1] = b1[1] + 2 * d[1]; //d1 now holds next trialpoint
								_function(d1, f21);
								NumFunctionEval++;

								oldfsqLinesearch = LengthSq(f21);
							}
						}
						else
						{
							d[0] = 0.5 * d[0];
							d[1] = 0.5 * d[1];
							// After halving, d1/f21 hold the previous trial, which is 2d for the
							// new d, so the quadratic fit still has its value at t = 2.
							Swap(ref x1, ref d1);
							Swap(ref f2, ref f21);
							oldfsqLinesearch = fsq;

							x1[0] = b1[0] + d[0];
							x1[1] = b1[1] + d[1];
							_function(x1, f2);
							NumFunctionEval++;

							fsq = LengthSq(f2);
							k = 0;
							while (fsq > oldfsq && k < MaxLineSearchIter)
							{
								k++;
								d[0] = 0.5 * d[0];
								d[1] = 0.5 * d[1];
								Swap(ref x1, ref d1);
								Swap(ref f2, ref f21);
								oldfsqLinesearch = fsq;

								x1[0] = b1[0] + d[0];
								x1[1] = b1[1] + d[1];
								_function(x1, f2);
								NumFunctionEval++;

								fsq = LengthSq(f2);
							}
						}

						//Quadratic fit to three points:
						//Fitting law abar + bbar*lamda + cbar*lamda^2 to three points, 
						//lamda = 0, lamda = 1 and lamda = 2.

						double abar = -1.5 * oldfsq + 2 * fsq - 0.5 * oldfsqLinesearch;
						double cbar = 0.5 * oldfsq - 1 * fsq + 0.5 * oldfsqLinesearch;

						// The fitted point is tried only when the parabola is convex, and kept
						// only if it beats the best trial so far.
						if (cbar > 0)
						{
							//really is a minimum
							double lhat = -abar / (2 * cbar);
							d1[0] = b1[0] + lhat * d[0];
							d1[1] = b1[1] + lhat * d[1];
							_function(d1, f21);
							NumFunctionEval++;

							oldfsqLinesearch = LengthSq(f21);

							if (oldfsqLinesearch < fsq)
							{
								Swap(ref x1, ref d1);
								Swap(ref f2, ref f21);
								Swap(ref fsq, ref oldfsqLinesearch);
							}
						}
					}
				}

				// Check convergence
				if (NormSq(b1, x1) < prec * (LengthSq(b1) + LengthSq(x1) + 1))
				{
					x1.CopyTo(x, 0);
					NumIter = n;
					return true;
				}
			}

			// Number of iterations was exceeded, so return current best solution. After the J'*f = 0
			// break fsq equals oldfsq and x1 holds the accepted point.
			(fsq <= oldfsq ? x1 : b1).CopyTo(x, 0);
			NumIter = n;
			return false;
		}

		private static double NormSq(double[] x1, double[] x2)
		{
			double d1 = x2[0] - x1[0];
			double d2 = x2[1] - x1[1];
			return d1 * d1 + d2 * d2;
		}

		private static double LengthSq(double[] x)
		{
			double d1 = x[0];
			double d2 = x[1];
			return d1 * d1 + d2 * d2;
		}

		private void CalcJacobian(double[] x, double[] fx, double[] dfdx)
		{
			// The difference step is 1e-6 relative, but never below 1e-6. For example, x = 5000
			// gives 5e-3, while x <= 1 (and any negative x) gives 1e-6.
			double dv1 = Math.Max(1e-6, x[0] * 1e-6);
			double dv2 = Math.Max(1e-6, x[1] * 1e-6);
			var work = new double[2];
			var fVal = new double[2];

			work[0] = x[0] + dv1;
			work[1] = x[1];
			_function(work, fVal);
			NumFunctionEval++;

			dfdx[0] = (fVal[0] - fx[0]) / dv1;
			dfdx[2] = (fVal[1] - fx[1]) / dv1;

			work[0] = x[0];
			work[1] = x[1] + dv2;
			_function(work, fVal);
			NumFunctionEval++;

			dfdx[1] = (fVal[0] - fx[0]) / dv2;
			dfdx[3] = (fVal[1] - fx[1]) / dv2;
		}

		/// <summary>
		/// Calculates the numerical Jacobian for specified function and input. Stores Jacobian in dfdx after ending.
		/// </summary>
		/// <param name="function">Function to calculate Jacobian for.</param>
		/// <param name="x">Point at which to evaluate Jacobian.</param>
		/// <param name="dfdx">Will contain result after end of call.</param>
		public static void CalcJacobian(Function function, double[] x, double[] dfdx)
		{
			var f = new double[2];
			function(x, f);
			// A throwaway instance reuses the private difference code, and its evaluation counters
			// are discarded.
			var lm = new LevenbergMarquardt2D(function);
			lm.CalcJacobian(x, f, dfdx);
		}

		/// <summary>
		/// Calculates the norm of the difference between the supplied Jacobian and the numerical Jacobian.
		/// </summary>
		/// <param name="x">Point to evaluate Jacobian at.</param>
		/// <param name="function">Function to evaluate.</param>
		/// <param name="jacobian">Supplied Function to evaluate Jacobian</param>
		/// <returns>Test result.</returns>
		public static double JacobianTest(double[] x, Function function, Function jacobian)
		{
			var jacobianAnalytical = new double[4];
			var jacobianNumerical = new double[4];

			CalcJacobian(function, x, jacobianNumerical);
			jacobian(x, jacobianAnalytical);

			double res = 0;
			for (int i = 0; i < 4; i++)
			{
				// This is the Frobenius norm of the difference, so both Jacobians must use the
				// same element order.
				double d = jacobianAnalytical[i] - jacobianNumerical[i];
				res += d * d;
			}

			return Math.Sqrt(res);
		}

		public static void Swap<T>(ref T e1, ref T e2)
		{
			T a = e1;
			e1 = e2;
			e2 = a;
		}

		/// <summary>
		/// Calculates fx.
		/// </summary>
		/// <param name="x">Input.</param>
		/// <param name="f">Will be equal to f(x) after method completes.</param>
		public delegate void Function(double[] x, double[] f);
	}
}
