/*
 * Declares the contracts the equilibrium components share: each is configured through properties,
 * run once with Run or CalculateEquilibrium, and then read through its get-only results.
 */
using EquationsSystemSolverLib;

namespace PriceEquilibriumLib
{
	public interface IEquilibrium
	{
		double[][] SourcePrices { get; set; }
		IEquilibriumSearchSettings EquilibriumSearchSettings { get; set; }
		IReferencePriceCalcSettings RefPriceCalcSettings { get; set; }
		IEquilibriumOutputCalculator EquilibriumOutput { get; }
		void CalculateEquilibrium();
	}

	public interface IEquilibriumOutputCalculator
	{
		IEquilibriumSearchSettings EquilibriumSearchSettings { get; set; }
		IReferencePricesCalculator RefPricesCalculator { get; set; }
		double[] Prices { get; set; }
		double[] Utilities { get; }
		double[] MarketShares { get; }
		double[] Quantities { get; }
		double[] Revenues { get; }
		double[] Profits { get; }
		void Run();
	}

	public interface IInitialPricesFinder
	{
		double[] Result { get; }
		void Run();
	}

	public interface IEquilibriumSearchSettings
	{
		/// <summary>
		/// The Nash implementation returns a deep copy with newly allocated arrays.
		/// </summary>
		IEquilibriumSearchSettings Clone();
	}

	public interface IPricesCalculator
	{
		IEquilibriumSearchSettings EquilibriumSearchSettings { get; set; }
		IReferencePriceCalcSettings ReferencePricesCalcSettings { get; set; }
		SolverSettings SystemSolverSettings { get; set; }
		double[] Prices { get; }
		void Run();
	}

	/// <summary>
	/// Empty marker; implementations cast it to a concrete type such as
	/// WeightedReferencePriceCalcSettings to read its data.
	/// </summary>
	public interface IReferencePriceCalcSettings
	{
	}

	public interface IReferencePricesCalculator
	{
		IReferencePriceCalcSettings RefPriceCalcSettings { get; set; }
		double[] SourcePrices { get; set; }
		double[] ReferencePrices { get; set; }
		void Run();
	}
}
