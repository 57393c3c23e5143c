/*
 * Runs a chosen solution method on an equations system. By default it holds an empty system,
 * Newton-Raphson settings and method, and an empty solution. Callers set EqSystem and Settings,
 * including the starting point, and then call Run.
 */
namespace EquationsSystemSolverLib
{
	/// <summary>
	/// An implementation returns the solution vector for the system under the given settings.
	/// </summary>
	public interface ISolutionMethod
	{
		double[] Solve(EquationsSystem eqSystem, SolverSettings settings);
	}

	public class EquationsSystemSolver
	{
		private EquationsSystem _eqSystem;
		private SolverSettings _settings;
		private ISolutionMethod _solutionMethod;
		private double[] _solution;

		public EquationsSystem EqSystem
		{
			get { return _eqSystem; }
			set { _eqSystem = value; }
		}

		public SolverSettings Settings
		{
			get { return _settings; }
			set { _settings = value; }
		}

		public ISolutionMethod SolutionMethod
		{
			get { return _solutionMethod; }
			set { _solutionMethod = value; }
		}

		public double[] Solution
		{
			get { return _solution; }
		}

		public EquationsSystemSolver()
		{
			_eqSystem = new EquationsSystem();
			_settings = new NewtonRaphsonSettings();
			_solutionMethod = new NewtonRaphsonMethod();
			_solution = new double[0];
		}

		public void Run()
		{
			// Solution stays empty until Run is called, and each call replaces it.
			_solution = _solutionMethod.Solve(_eqSystem, _settings);
		}
	}
}
