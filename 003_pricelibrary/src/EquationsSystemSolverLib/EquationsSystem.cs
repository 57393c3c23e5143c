/*
 * Holds a system of equations as two parallel lists, where function i is always evaluated with
 * coefficient array i at a point shared by all equations. GetValue makes that pairing for the
 * solver. Clone returns a copy with new lists, coefficient arrays and name array, while the
 * function delegates themselves are shared.
 */
using System;
using System.Collections.Generic;

namespace EquationsSystemSolverLib
{
	// system F_i(p) = EquationFunctions[i](p, EquationsCoefficients[i]) = 0, i = 0..n-1
	public class EquationsSystem
	{
		private List<Func<double[], double[], double>> _equationFunctions;
		private List<double[]> _equationsCoefficients;
		private string[] _variableNames;

		public List<Func<double[], double[], double>> EquationFunctions
		{
			get { return _equationFunctions; }
			set { _equationFunctions = value; }
		}

		public List<double[]> EquationsCoefficients
		{
			get { return _equationsCoefficients; }
			set { _equationsCoefficients = value; }
		}

		public string[] VariableNames
		{
			get { return _variableNames; }
			set { _variableNames = value; }
		}

		public EquationsSystem()
		{
			_equationFunctions = new List<Func<double[], double[], double>>();
			_equationsCoefficients = new List<double[]>();
			_variableNames = new string[0];
		}

		/// <summary>
		/// The index must be valid in both lists, so the two lists have to be kept the same length.
		/// </summary>
		internal double GetValue(int inxEquation, double[] p)
		{
			return _equationFunctions[inxEquation](p, _equationsCoefficients[inxEquation]);
		}

		public EquationsSystem Clone()
		{
			EquationsSystem clone = new EquationsSystem();
			// Only the list is new here, and the delegates in it are the same objects as in the
			// original.
			clone.EquationFunctions = new List<Func<double[], double[], double>>(_equationFunctions);

			foreach (double[] coeffs in _equationsCoefficients)
			{
				// Each coefficient array is copied, so editing the clone's coefficients leaves the
				// original system unchanged.
				clone.EquationsCoefficients.Add((double[])coeffs.Clone());
			}

			clone.VariableNames = (string[])_variableNames.Clone();

			return clone;
		}
	}
}
