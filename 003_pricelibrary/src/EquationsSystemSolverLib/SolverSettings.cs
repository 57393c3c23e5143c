/*
 * Holds the solver's inputs: starting point, iteration cap (100 by default) and step tolerance
 * (1e-5 by default). Copying goes through the protected CopyTo, and each subclass overrides Clone
 * to create its own type, so a copy keeps the runtime type of the original.
 */
namespace EquationsSystemSolverLib
{
	public class SolverSettings
	{
		private double[] _initialValues;
		private int _maxIterations;
		private double _precision;

		public double[] InitialValues
		{
			get { return _initialValues; }
			set { _initialValues = value; }
		}

		public int MaxIterations
		{
			get { return _maxIterations; }
			set { _maxIterations = value; }
		}

		public double Precision
		{
			get { return _precision; }
			set { _precision = value; }
		}

		public SolverSettings()
		{
			// The default starting point is empty, so callers must set one value per unknown
			// before solving.
			_initialValues = new double[0];
			_maxIterations = 100;
			_precision = 0.00001;
		}

		protected void CopyTo(SolverSettings clone)
		{
			// The array is copied, so editing the clone's initial values leaves the original's
			// unchanged, and null stays null.
			clone.InitialValues = _initialValues == null ? null : (double[])_initialValues.Clone();
			clone.MaxIterations = _maxIterations;
			clone.Precision = _precision;
		}

		public virtual SolverSettings Clone()
		{
			SolverSettings clone = new SolverSettings();
			CopyTo(clone);

			return clone;
		}
	}

	public class NewtonRaphsonSettings : SolverSettings
	{
		public override SolverSettings Clone()
		{
			SolverSettings clone = new NewtonRaphsonSettings();
			CopyTo(clone);

			return clone;
		}
	}
}
