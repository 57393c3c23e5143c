/*
 * Approximates the partial derivative of f with respect to p[inx] by a central difference,
 * evaluating f at two perturbed copies so that p stays unchanged.
 */
using System;

namespace EquationsSystemSolverLib
{
	public static class Derivative
	{
		// central difference of f(p, coeffs) with respect to p[inx]
		public static double GetDerivative(Func<double[], double[], double> f, double[] p, int inx,
			double[] coeffs, double step)
		{
			double[] pPlus = (double[])p.Clone();
			double[] pMinus = (double[])p.Clone();
			pPlus[inx] += step;
			pMinus[inx] -= step;

			double derivative = (f(pPlus, coeffs) - f(pMinus, coeffs)) / (2 * step);

			return derivative;
		}
	}
}
