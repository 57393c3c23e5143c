/*
 * Each iteration negates F at the current point, builds the Jacobian column by column from central
 * differences, solves J·dx = -F by Gaussian elimination and adds dx to the point. It stops when
 * the Jacobian is singular, when the largest step is within Precision, or when that step is NaN.
 * Otherwise it stops after MaxIterations, and in every case it returns the last point without any
 * flag saying whether it converged.
 */
using System;

namespace EquationsSystemSolverLib
{
	public class NewtonRaphsonMethod : ISolutionMethod
	{
		// Newton-Raphson iterations x(k+1) = x(k) - J(x(k))^-1 * F(x(k)) with a finite-difference Jacobian;
		// stops when the largest step is within Precision or after MaxIterations
		public double[] Solve(EquationsSystem eqSystem, SolverSettings settings)
		{
			// The number of unknowns equals the number of equations, so InitialValues must hold at
			// least n values.
			int n = eqSystem.EquationFunctions.Count;
			double[] x = new double[n];

			for (int i = 0; i < n; i++)
			{
				x[i] = settings.InitialValues[i];
			}

			for (int iter = 0; iter < settings.MaxIterations; iter++)
			{
				double[] f = new double[n];

				for (int i = 0; i < n; i++)
				{
					// Negating F here lets the linear solve yield the step to add directly.
					f[i] = -eqSystem.GetValue(i, x);
				}

				double[,] jacobian = new double[n, n];

				for (int j = 0; j < n; j++)
				{
					// The step scales with |x[j]| but never drops below 1e-6. For example, x =
					// 5000 gives 0.005, and x = 0.2 gives 1e-6.
					double step = 1e-6 * Math.Max(1d, Math.Abs(x[j]));

					for (int i = 0; i < n; i++)
					{
						jacobian[i, j] = Derivative.GetDerivative(eqSystem.EquationFunctions[i], x, j,
							eqSystem.EquationsCoefficients[i], step);
					}
				}

				double[] dx = SolveLinearSystem(jacobian, f);

				if (dx == null)
				{
					// With a singular Jacobian the current point is returned unchanged.
					break;
				}

				double maxStep = 0d;

				for (int i = 0; i < n; i++)
				{
					x[i] += dx[i];
					maxStep = Math.Max(maxStep, Math.Abs(dx[i]));
				}

				// Comparisons with NaN are false, so without the IsNaN check a NaN step would keep
				// iterating until MaxIterations.
				if (maxStep <= settings.Precision || Double.IsNaN(maxStep))
				{
					break;
				}
			}

			return x;
		}

		// Gaussian elimination with partial pivoting; null when the matrix is singular
		private static double[] SolveLinearSystem(double[,] a, double[] b)
		{
			// Both a and b are overwritten in place, which is why the caller builds a fresh
			// Jacobian and right side on every iteration.
			int n = b.Length;

			for (int k = 0; k < n; k++)
			{
				int inxPivot = k;

				for (int i = k + 1; i < n; i++)
				{
					// The row with the largest magnitude in column k becomes the pivot, which
					// keeps the elimination factors at most 1 in size.
					if (Math.Abs(a[i, k]) > Math.Abs(a[inxPivot, k]))
					{
						inxPivot = i;
					}
				}

				// Only an exactly zero or NaN pivot counts as singular, so very small pivots still
				// pass.
				if (a[inxPivot, k] == 0d || Double.IsNaN(a[inxPivot, k]))
				{
					return null;
				}

				if (inxPivot != k)
				{
					for (int j = 0; j < n; j++)
					{
						double tmp = a[k, j];
						a[k, j] = a[inxPivot, j];
						a[inxPivot, j] = tmp;
					}

					double tmpB = b[k];
					b[k] = b[inxPivot];
					b[inxPivot] = tmpB;
				}

				for (int i = k + 1; i < n; i++)
				{
					double factor = a[i, k] / a[k, k];

					for (int j = k; j < n; j++)
					{
						a[i, j] -= factor * a[k, j];
					}

					b[i] -= factor * b[k];
				}
			}

			double[] x = new double[n];

			// Back substitution runs from the last row upward on the upper-triangular matrix left
			// by the elimination.
			for (int i = n - 1; i >= 0; i--)
			{
				double sum = b[i];

				for (int j = i + 1; j < n; j++)
				{
					sum -= a[i, j] * x[j];
				}

				x[i] = sum / a[i, i];
			}

			return x;
		}
	}
}
