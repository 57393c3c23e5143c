/*
 * Computes Nash equilibrium prices for competing players and the market results those prices
 * produce. NashEquilibrium.CalculateEquilibrium runs three steps in order.
 * DefaultInitialPricesFinder tries each observed price column as a Newton-Raphson start and
 * averages the columns that lead to admissible solutions. NashPricesCalculator solves one equation
 * per player from that start, and NashEquilibriumOutputCalculator turns the solved prices into
 * utilities, shares, quantities, revenues and profits. All steps share the same search settings
 * and reference-price weights, which most calculators cast to NashEquilibriumSearchSettings and
 * WeightedReferencePriceCalcSettings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EquationsSystemSolverLib;
using SampleStatsLib;

namespace PriceEquilibriumLib
{

	/// <summary>
	/// Set SourcePrices (one row per player, one column per observation), EquilibriumSearchSettings
	/// and RefPriceCalcSettings, then call CalculateEquilibrium; EquilibriumOutput stays null until
	/// that call.
	/// </summary>
	public class NashEquilibrium : IEquilibrium
	{
		private double[][] _srcPrices;
		private IEquilibriumSearchSettings _eqSearchSettings;
		private IReferencePriceCalcSettings _refPriceCalcSettings;
		private IEquilibriumOutputCalculator _eqOutput;

		public double[][] SourcePrices
		{
			get { return _srcPrices; }
			set { _srcPrices = value; }
		}

		public IEquilibriumSearchSettings EquilibriumSearchSettings
		{
			get { return _eqSearchSettings; }
			set { _eqSearchSettings = value; }
		}

		public IReferencePriceCalcSettings RefPriceCalcSettings
		{
			get { return _refPriceCalcSettings; }
			set { _refPriceCalcSettings = value; }
		}

		public IEquilibriumOutputCalculator EquilibriumOutput
		{
			get { return _eqOutput; }
		}

		/// <summary>
		/// Runs the initial-prices finder with the given iteration limit and precision, then wraps
		/// its averaged prices as InitialValues of fresh Newton-Raphson settings for the final
		/// solve.
		/// </summary>
		private SolverSettings CreateSystemSolverSettings(double[][] sourcePrices, int maxIterations, double precision)
		{
			IInitialPricesFinder initPricesFinder =
				new DefaultInitialPricesFinder()
				{
					SourcePrices = sourcePrices,
					RefPriceCalcSettings = _refPriceCalcSettings,
					EquilibriumSearchSettings = _eqSearchSettings,
					SystemSolverSettings = new NewtonRaphsonSettings()
					{
						MaxIterations = maxIterations,
						Precision = precision
					}
				};

			initPricesFinder.Run();

			SolverSettings solverSettings =
				new NewtonRaphsonSettings()
				{
					InitialValues = initPricesFinder.Result,
					MaxIterations = maxIterations,
					Precision = precision
				};

			return solverSettings;
		}

		private double[] GetNashEquilibriumPrices(SolverSettings systemSolverSettings)
		{
			IPricesCalculator pricesCalculator =
				new NashPricesCalculator()
				{
					EquilibriumSearchSettings = _eqSearchSettings,
					ReferencePricesCalcSettings = _refPriceCalcSettings,
					SystemSolverSettings = systemSolverSettings
				};

			pricesCalculator.Run();

			double[] prices = pricesCalculator.Prices;

			return prices;
		}

		/// <summary>
		/// The reference-price calculator is fed the equilibrium prices themselves, so reference
		/// prices come from the solved vector. Run is already called on the returned calculator, so
		/// its result arrays are filled.
		/// </summary>
		private IEquilibriumOutputCalculator GetNashEquilibriumOutput(double[] prices)
		{
			IEquilibriumOutputCalculator eqOutputCalculator =
				new NashEquilibriumOutputCalculator()
				{
					Prices = prices,
					RefPricesCalculator =
					new WeightedReferencePricesCalculator()
					{
						SourcePrices = prices,
						RefPriceCalcSettings = _refPriceCalcSettings
					},
					EquilibriumSearchSettings = _eqSearchSettings
				};

			eqOutputCalculator.Run();

			return eqOutputCalculator;
		}

		public void CalculateEquilibrium()
		{
			// The start point must exist before solving, and the output needs the solved prices.
			// The limit of 100 iterations and the precision of 0.00001 apply to both the
			// start-point trials and the final solve.
			SolverSettings systemSolverSettings = CreateSystemSolverSettings(_srcPrices, 100, 0.00001);
			double[] prices = GetNashEquilibriumPrices(systemSolverSettings);
			_eqOutput = GetNashEquilibriumOutput(prices);
		}
	}

	/// <summary>
	/// Before Run, both Prices and RefPricesCalculator.SourcePrices must hold the price vector. The
	/// player count comes from ForecastCosts, so prices, weights and coefficient rows need at least
	/// that many entries.
	/// </summary>
	public class NashEquilibriumOutputCalculator : IEquilibriumOutputCalculator
	{
		private IEquilibriumSearchSettings _eqSearchSettings;
		private IReferencePricesCalculator _refPricesCalculator;
		private double[] _prices;
		private double[] _utilities;
		private double[] _marketShares;
		private double[] _quantities;
		private double[] _revenues;
		private double[] _profits;

		public IEquilibriumSearchSettings EquilibriumSearchSettings
		{
			get { return _eqSearchSettings; }
			set { _eqSearchSettings = value; }
		}

		public IReferencePricesCalculator RefPricesCalculator
		{
			get { return _refPricesCalculator; }
			set { _refPricesCalculator = value; }
		}

		public double[] Prices
		{
			get { return _prices; }
			set { _prices = value; }
		}

		public double[] Utilities
		{
			get { return _utilities; }
		}

		public double[] MarketShares
		{
			get { return _marketShares; }
		}

		public double[] Quantities
		{
			get { return _quantities; }
		}

		public double[] Revenues
		{
			get { return _revenues; }
		}

		public double[] Profits
		{
			get { return _profits; }
		}

		/// <summary>
		/// These defaults keep every property non-null before the first Run. The default weight
		/// settings have no Weights matrix, so real settings must be supplied before Run.
		/// </summary>
		public NashEquilibriumOutputCalculator()
		{
			_eqSearchSettings = new NashEquilibriumSearchSettings();
			_refPricesCalculator = new WeightedReferencePricesCalculator();
			_prices = new double[0];
			_utilities = new double[0];
			_marketShares = new double[0];
			_quantities = new double[0];
			_revenues = new double[0];
			_profits = new double[0];
		}

		private double GetUtility(int inxPlayer)
		{
			double utility = 0;

			double[] alpha = ((NashEquilibriumSearchSettings)_eqSearchSettings).UtilityFunctionCoefficients[inxPlayer];
			double refPrice = _refPricesCalculator.ReferencePrices[inxPlayer];

			// Linear utility: alpha[0] is a constant, alpha[1] scales the player's own price and
			// alpha[2] scales its reference price. Example: alpha [10, -0.5, 0.3], price 8 and
			// reference price 10 give 10 - 4 + 3 = 9.
			utility = alpha[0] + alpha[1] * _prices[inxPlayer] + alpha[2] * refPrice;

			return utility;
		}

		private double GetMarketShare(double[] utilities, int inxPlayer)
		{
			double share = 0;

			// numerator
			double u = utilities[inxPlayer];
			// denominator
			double denom = utilities.Sum();

			// Each share is one utility over the sum of all utilities, so shares add up to 1 when
			// that sum is nonzero; a zero sum gives NaN or infinity. Example: utilities [2, 3, 5]
			// give shares 0.2, 0.3 and 0.5.
			share = u / denom;

			return share;
		}

		private double GetQuantity(double marketShare, double marketVolume)
		{
			double quantity = 0;

			quantity = marketShare * marketVolume;

			return quantity;
		}

		private double GetRevenue(double price, double quantity)
		{
			double revenue = 0;

			revenue = price * quantity;

			return revenue;
		}

		private double GetProfit(double price, double cost, double quantity)
		{
			double profit = 0d;

			profit = (price - cost) * quantity;

			return profit;
		}

		private double GetProfit(double price, double cost, double marketShare, double marketVolume)
		{
			double profit = 0d;

			profit = (price - cost) * marketShare * marketVolume;

			return profit;
		}

		public void Run()
		{
			int n = ((NashEquilibriumSearchSettings)_eqSearchSettings).ForecastCosts.Length;

			// This must run before any utility is taken, because GetUtility reads ReferencePrices
			// directly.
			_refPricesCalculator.Run();

			double marketVolume = ((NashEquilibriumSearchSettings)_eqSearchSettings).ForecastMarketVolume;
			double[] costs = ((NashEquilibriumSearchSettings)_eqSearchSettings).ForecastCosts;

			_utilities = new double[n];
			_marketShares = new double[n];
			_quantities = new double[n];
			_revenues = new double[n];
			_profits = new double[n];

			for (int inxPlayer = 0; inxPlayer < n; inxPlayer++)
			{
				_utilities[inxPlayer] = GetUtility(inxPlayer);
			}

			// Shares need a separate pass because each one uses the sum of all utilities.
			// Continuing the example, a market volume of 1000 gives quantities 200, 300 and 500,
			// and at price 10 and cost 6 the first profit is 4 * 200 = 800.
			for (int inxPlayer = 0; inxPlayer < n; inxPlayer++)
			{
				_marketShares[inxPlayer] = GetMarketShare(_utilities, inxPlayer);
			}

			for (int inxPlayer = 0; inxPlayer < n; inxPlayer++)
			{
				_quantities[inxPlayer] = GetQuantity(_marketShares[inxPlayer], marketVolume);
			}

			for (int inxPlayer = 0; inxPlayer < n; inxPlayer++)
			{
				_revenues[inxPlayer] = GetRevenue(_prices[inxPlayer], _quantities[inxPlayer]);
			}

			for (int inxPlayer = 0; inxPlayer < n; inxPlayer++)
			{
				_profits[inxPlayer] = GetProfit(_prices[inxPlayer], costs[inxPlayer], _quantities[inxPlayer]);
			}
		}
	}

	/// <summary>
	/// Holds per-player forecast costs, the market volume and one utility coefficient row per
	/// player. The calculators read indices 0 to 2 of each row.
	/// </summary>
	public class NashEquilibriumSearchSettings : IEquilibriumSearchSettings
	{
		private double[] _forecastCosts;
		private double _forecastMarketVolume;
		private double[][] _utilityFunctionCoefficients;

		public double[] ForecastCosts
		{
			get { return _forecastCosts; }
			set { _forecastCosts = value; }
		}

		public double ForecastMarketVolume
		{
			get { return _forecastMarketVolume; }
			set { _forecastMarketVolume = value; }
		}

		public double[][] UtilityFunctionCoefficients
		{
			get { return _utilityFunctionCoefficients; }
			set { _utilityFunctionCoefficients = value; }
		}

		public NashEquilibriumSearchSettings()
		{
			_forecastCosts = new double[0];
			_forecastMarketVolume = 0;
			_utilityFunctionCoefficients = new double[0][];
		}

		/// <summary>
		/// Deep copy: new arrays are allocated, so later changes to the original are not seen by
		/// the clone. Every coefficient row is copied with the length of row 0, so the rows must
		/// share that length; no rows give an empty jagged array.
		/// </summary>
		public IEquilibriumSearchSettings Clone()
		{
			IEquilibriumSearchSettings clone = new NashEquilibriumSearchSettings();
			int n = _forecastCosts.Length;
			((NashEquilibriumSearchSettings)clone).ForecastCosts = new double[n];

			for (int i = 0; i < n; i++)
			{
				((NashEquilibriumSearchSettings)clone).ForecastCosts[i] = _forecastCosts[i];
			}

			((NashEquilibriumSearchSettings)clone).ForecastMarketVolume = _forecastMarketVolume;

			int n1 = _utilityFunctionCoefficients.Length;
			int n2 = (n1 > 0) ? _utilityFunctionCoefficients[0].Length : 0;
			((NashEquilibriumSearchSettings)clone).UtilityFunctionCoefficients = new double[n1][];

			for (int i = 0; i < n1; i++)
			{
				((NashEquilibriumSearchSettings)clone).UtilityFunctionCoefficients[i] = new double[n2];

				for (int k = 0; k < n2; k++)
				{
					((NashEquilibriumSearchSettings)clone).UtilityFunctionCoefficients[i][k] =
						_utilityFunctionCoefficients[i][k];
				}
			}

			return clone;
		}
	}

	/// <summary>
	/// Only MaxIterations and Precision are taken from SystemSolverSettings; its InitialValues are
	/// not read, because each trial builds its own start.
	/// </summary>
	public class DefaultInitialPricesFinder : IInitialPricesFinder
	{
		private double[][] _sourcePrices;
		private double[] _result;
		private IReferencePriceCalcSettings _refPriceCalcSettings;
		private IEquilibriumSearchSettings _eqSearchSettings;
		private SolverSettings _systemSolverSettings;

		public double[][] SourcePrices
		{
			get { return _sourcePrices; }
			set { _sourcePrices = value; }
		}

		public IReferencePriceCalcSettings RefPriceCalcSettings
		{
			get { return _refPriceCalcSettings; }
			set { _refPriceCalcSettings = value; }
		}

		public IEquilibriumSearchSettings EquilibriumSearchSettings
		{
			get { return _eqSearchSettings; }
			set { _eqSearchSettings = value; }
		}

		public SolverSettings SystemSolverSettings
		{
			get { return _systemSolverSettings; }
			set { _systemSolverSettings = value; }
		}

		public double[] Result
		{
			get { return _result; }
		}

		public void Run()
		{
			// k comes from row 0, so at least one row must exist and every row needs at least k
			// entries.
			int n = _sourcePrices.Length;
			int k = _sourcePrices[0].Length;

			// Both calculators are created once and reused for every observation; only the solver
			// settings and prices change between trials.
			IPricesCalculator pricesCalculator =
				new NashPricesCalculator()
				{
					EquilibriumSearchSettings = _eqSearchSettings,
					ReferencePricesCalcSettings = _refPriceCalcSettings
				};

			IEquilibriumOutputCalculator eqOutputCalculator =
				new NashEquilibriumOutputCalculator()
				{
					EquilibriumSearchSettings = _eqSearchSettings,
					RefPricesCalculator =
					new WeightedReferencePricesCalculator() 
					{ 
						RefPriceCalcSettings = _refPriceCalcSettings 
					}
				};

			double[] srcPricesMean = new double[n];

			for (int i = 0; i < n; i++)
			{
				srcPricesMean[i] = SampleStats.GetMean(_sourcePrices[i]);
			}

			double[] srcPricesStdDev = new double[n];

			for (int i = 0; i < n; i++)
			{
				srcPricesStdDev[i] = SampleStats.GetStdDeviation(_sourcePrices[i]);
			}

			double[] minPrices = new double[n];

			for (int i = 0; i < n; i++)
			{
				minPrices[i] = srcPricesMean[i] - srcPricesStdDev[i];
			}

			double[] maxPrices = new double[n];

			for (int i = 0; i < n; i++)
			{
				maxPrices[i] = srcPricesMean[i] + srcPricesStdDev[i];
			}

			double[] initialPrices = new double[n];

			int cnt = 0;

			for (int inxPrice = 0; inxPrice < k; inxPrice++)
			{
				double[] srcPrices = new double[n];

				for (int inxPlayer = 0; inxPlayer < n; inxPlayer++)
				{
					srcPrices[inxPlayer] = _sourcePrices[inxPlayer][inxPrice];
				}

				// Each observation column is the start point of one trial solve. New settings are
				// built each time so the reused calculator does not keep an earlier start.
				pricesCalculator.SystemSolverSettings =
					new NewtonRaphsonSettings()
					{
						InitialValues = srcPrices,
						MaxIterations = _systemSolverSettings.MaxIterations,
						Precision = _systemSolverSettings.Precision
					};

				pricesCalculator.Run();

				double[] prices = pricesCalculator.Prices;

				eqOutputCalculator.Prices = prices;
				// Reference prices for the checks come from the solved prices, the same way the
				// final output computes them.
				eqOutputCalculator.RefPricesCalculator.SourcePrices = prices;
				eqOutputCalculator.Run();

				double[] utilities = eqOutputCalculator.Utilities;
				double[] marketShares = eqOutputCalculator.MarketShares;

				// check if predicted prices are admissible

				bool bAdmissible = true;

				for (int i = 0; i < prices.Length; i++)
				{
					// predicted prices can not be less than zero
					if (prices[i] < 0d)
					{
						bAdmissible = false;
						break;
					}

					// NaN fails every comparison, so the negative-price test above lets it through
					// and it needs this separate check.
					if (Double.IsNaN(prices[i]))
					{
						bAdmissible = false;
						break;
					}

					if (Double.IsInfinity(prices[i]))
					{
						bAdmissible = false;
						break;
					}
				}

				if (bAdmissible)
				{
					for (int i = 0; i < utilities.Length; i++)
					{
						// predicted utilities can not be less than zero
						if (utilities[i] < 0d)
						{
							bAdmissible = false;
							break;
						}
					}
				}

				// check market shares are in the limits from 0 to 1
				if (bAdmissible)
				{
					double marketSharesSum = 0;

					for (int i = 0; i < marketShares.Length; i++)
					{
						marketSharesSum += marketShares[i];
					}

					// Shares must add up to 1 within 0.001 and each must lie between 0 and 1; for
					// example, a sum of 0.9995 passes and 1.002 fails.
					if (Math.Abs(marketSharesSum - 1) > 0.001)
					{
						bAdmissible = false;
					}
					else
					{
						for (int i = 0; i < marketShares.Length; i++)
						{
							if (marketShares[i] < 0d)
							{
								bAdmissible = false;
								break;
							}
							if (marketShares[i] > 1)
							{
								bAdmissible = false;
								break;
							}
						}
					}
				}

				if (bAdmissible)
				{
					// The observed column, not the solved prices, is added to the total. The
					// result is therefore an average of starting points that led to admissible
					// solutions.
					cnt += 1;

					for (int i = 0; i < n; i++)
					{
						initialPrices[i] += srcPrices[i];
					}
				}
			}

			_result = new double[n];

			for (int i = 0; i < n; i++)
			{
				// Example: rows [10, 12, 14] and [20, 22, 24]. If only columns 0 and 1 pass, cnt
				// is 2 and the result is [11, 21]; if none pass, the means [12, 22] are used.
				_result[i] = (cnt > 0) ? initialPrices[i] / cnt : srcPricesMean[i];
			}
		}
	}

	/// <summary>
	/// Builds one equation per player: the numerical slope of that player's profit in its own
	/// price. Newton-Raphson seeks roots, so a solution is a price vector where every such slope is
	/// zero. Requires NashEquilibriumSearchSettings, and WeightedReferencePriceCalcSettings with
	/// Weights set.
	/// </summary>
	public class NashPricesCalculator : IPricesCalculator
	{
		private IEquilibriumSearchSettings _eqSearchSettings;
		private IReferencePriceCalcSettings _refPricesCalcSettings;
		private SolverSettings _systemSolverSettings;
		private double[] _prices;

		public IEquilibriumSearchSettings EquilibriumSearchSettings
		{
			get { return _eqSearchSettings; }
			set { _eqSearchSettings = value; }
		}

		public SolverSettings SystemSolverSettings
		{
			get { return _systemSolverSettings; }
			set { _systemSolverSettings = value; }
		}

		public IReferencePriceCalcSettings ReferencePricesCalcSettings
		{
			get { return _refPricesCalcSettings; }
			set { _refPricesCalcSettings = value; }
		}

		public double[] Prices
		{
			get { return _prices; }
		}

		public NashPricesCalculator()
		{
			_eqSearchSettings = new NashEquilibriumSearchSettings();
			_systemSolverSettings = new NewtonRaphsonSettings();
			_refPricesCalcSettings = new WeightedReferencePriceCalcSettings();
		}

		private double ForecastUtilityFunction(double[] p, double[] alpha, int inxPlayer)
		{
			double forecastUtility = 0d;

			// A new reference-price calculator is built on every call, so the reference price
			// follows the trial vector p. Each call costs O(n²), and one market-share evaluation
			// repeats it n + 1 times.
			IReferencePricesCalculator refPricesCalculator =
				new WeightedReferencePricesCalculator()
				{
					SourcePrices = p,
					RefPriceCalcSettings = _refPricesCalcSettings
				};

			refPricesCalculator.Run();
			double refPrice = refPricesCalculator.ReferencePrices[inxPlayer];

			forecastUtility = alpha[0] + alpha[1] * p[inxPlayer] + alpha[2] * refPrice;

			return forecastUtility;
		}

		private double ForecastMarketShareFunction(double[] p, double[] alpha, int inxPlayer)
		{
			double shareForecastValue = 0;

			int nPlayers = p.Length;
			double[][] alphaCoeffs = ((NashEquilibriumSearchSettings)_eqSearchSettings).UtilityFunctionCoefficients;

			// The denominator uses each player's own coefficient row, while the numerator uses the
			// alpha passed for inxPlayer. When alpha is that player's own row, the shares add up
			// to 1.
			double denominator = 0d;

			for (int inxPlayerI = 0; inxPlayerI < nPlayers; inxPlayerI++)
			{
				var Ui = ForecastUtilityFunction(p, alphaCoeffs[inxPlayerI], inxPlayerI);
				denominator += Ui;
			}

			double numerator = ForecastUtilityFunction(p, alpha, inxPlayer);

			shareForecastValue = numerator / denominator;

			return shareForecastValue;
		}

		/// <summary>
		/// Applies the quotient rule to share = U / ΣU, giving (ΣU · numerator slope − U · slope of
		/// ΣU) / (ΣU)². The numerator slope is alpha[1] when inxPlayer equals inxPrice, and a
		/// weighted reference-price term otherwise. The ΣU slope adds, for each player other than
		/// inxPrice, that player's alpha[2] times its weight on inxPlayer over its full weight-row
		/// sum.
		/// </summary>
		private double GetMarketShareDerivative(double[] p, double[] alpha, int inxPlayer, int inxPrice)
		{
			double derivative = 0d;

			double[][] alphaCoeffs = ((NashEquilibriumSearchSettings)_eqSearchSettings).UtilityFunctionCoefficients;
			double[,] weights = ((WeightedReferencePriceCalcSettings)_refPricesCalcSettings).Weights;

			int nPlayers = p.Length;

			if (inxPlayer == inxPrice)
			{
				var Ui = ForecastUtilityFunction(p, alpha, inxPlayer);
				double sumUi = 0;

				for (int i = 0; i < nPlayers; i++)
				{
					double U = ForecastUtilityFunction(p, alphaCoeffs[i], i);
					sumUi += U;
				}
				// numerator

				double uD1 = alpha[1];

				double uD3 = alpha[1];

				for (int i = 0; i < nPlayers; i++)
				{
					if (i != inxPrice)
					{
						double uD3_1 = 0;
						double sumWki = 0;

						for (int k = 0; k < nPlayers; k++)
						{
							sumWki += weights[i, k];
						}

						uD3_1 = alphaCoeffs[i][2] * weights[i, inxPlayer] / sumWki;
						uD3 += uD3_1;
					}
				}

				double mD1 = sumUi * uD1 - Ui * uD3;

				// denominator

				double mD2 = sumUi * sumUi;

				derivative = mD1 / mD2;
			}
			else
			{
				var Ui = ForecastUtilityFunction(p, alphaCoeffs[inxPrice], inxPrice);
				double sumUi = 0;

				for (int i = 0; i < nPlayers; i++)
				{
					double U = ForecastUtilityFunction(p, alphaCoeffs[i], i);
					sumUi += U;
				}

				// numerator

				double piD3 = 0;
				double sumWki_Player = 0;

				for (int k = 0; k < nPlayers; k++)
				{
					sumWki_Player += weights[inxPrice, k];
				}

				piD3 = alphaCoeffs[inxPrice][2] * weights[inxPrice, inxPlayer] / sumWki_Player;

				double uD3 = piD3;

				for (int i = 0; i < nPlayers; i++)
				{
					if (i != inxPrice)
					{
						double uD3_1 = 0;
						double sumWki = 0;

						for (int k = 0; k < nPlayers; k++)
						{
							sumWki += weights[i, k];
						}

						uD3_1 = alphaCoeffs[i][2] * weights[i, inxPlayer] / sumWki;
						uD3 += uD3_1;
					}
				}

				double mD1 = sumUi * piD3 - Ui * uD3;

				// denominator

				double mD2 = sumUi * sumUi;

				derivative = mD1 / mD2;
			}

			return derivative;
		}

		private double GetPlayerIndividualProfit(double[] p, double[] alpha, double[] costs, double marketVolume, int inxPlayer)
		{
			double share = ForecastMarketShareFunction(p, alpha, inxPlayer);
			double deltaPC = p[inxPlayer] - costs[inxPlayer];
			// Example: price 10, cost 6, share 0.25 and market volume 1000 give a profit of 1000.
			double profit = deltaPC * share * marketVolume;

			return profit;
		}

		private double ForecastOwnProfitMaximizationFunction(double[] p, double[] alpha, double[] costs,
			double marketVolume, int inxPlayer)
		{
			// step for calc derivative
			double stepDelta = 0.01;

			// Takes the numerical derivative of the player's profit with step 0.01, with respect
			// to the price at index inxPlayer.
			return Derivative.GetDerivative(
				(prices, coeffs) =>
				{
					return
						GetPlayerIndividualProfit(prices, coeffs, costs, marketVolume, inxPlayer);
				},
				p, inxPlayer, alpha, stepDelta);
		}

		private EquationsSystem CreateForecastEquationsSystem(double[] costs, double marketVolume)
		{
			double[][] alpha = ((NashEquilibriumSearchSettings)_eqSearchSettings).UtilityFunctionCoefficients;
			double[,] weights = ((WeightedReferencePriceCalcSettings)_refPricesCalcSettings).Weights;

			int nPlayers = alpha.Length;
			int n2 = alpha[0].Length;

			EquationsSystem eqSystem = new EquationsSystem()
			{
				EquationFunctions = new List<Func<double[], double[], double>>(),
				EquationsCoefficients = new List<double[]>(),
				VariableNames = new string[nPlayers]
			};

			for (int inxPlayer = 0; inxPlayer < nPlayers; inxPlayer++)
			{
				// A for statement shares one loop variable across all iterations, so each lambda
				// needs its own copy. Without it, every equation would see nPlayers and index past
				// the arrays.
				int i = inxPlayer;
				eqSystem.EquationFunctions.Add(
					(p, coeffs) =>
					{
						return
							ForecastOwnProfitMaximizationFunction(p, coeffs, costs, marketVolume, i);
					}
					);
			}

			// Each player gets a copy of its coefficient row, in equation order, using the length
			// of row 0.
			for (int inxPlayer = 0; inxPlayer < nPlayers; inxPlayer++)
			{
				eqSystem.EquationsCoefficients.Add(new double[n2]);
				for (int k = 0; k < n2; k++)
				{
					eqSystem.EquationsCoefficients[inxPlayer][k] = alpha[inxPlayer][k];
				}
			}

			for (int inxPlayer = 0; inxPlayer < nPlayers; inxPlayer++)
			{
				eqSystem.VariableNames[inxPlayer] = "p" + (inxPlayer + 1).ToString();
			}

			return eqSystem;
		}

		private double[] GetForecastPricesByPlayers(double marketVolume, double[] costs, SolverSettings settings)
		{
			EquationsSystem equationsSystem = CreateForecastEquationsSystem(costs, marketVolume);
			double[] result = SolveEquationsSystem(equationsSystem, settings);

			return result;
		}

		private static double[] SolveEquationsSystem(EquationsSystem eqSys, SolverSettings solverSettings)
		{
			int n = eqSys.EquationFunctions.Count;
			double[] solution = new double[n]; // current solution

			EquationsSystemSolver systemSolver =
				new EquationsSystemSolver()
				{
					EqSystem = eqSys.Clone(),
					Settings = solverSettings.Clone(),
					SolutionMethod = new NewtonRaphsonMethod()
				};

			for (int i = 0; i < solverSettings.InitialValues.Length; i++)
			{
				systemSolver.Settings.InitialValues[i] = solverSettings.InitialValues[i];
			}

			systemSolver.Run();

			for (int i = 0; i < n; i++)
			{
				solution[i] = systemSolver.Solution[i];
			}

			return solution;
		}

		public void Run()
		{
			int nPlayers = ((NashEquilibriumSearchSettings)_eqSearchSettings).ForecastCosts.Length;
			double marketVolume = ((NashEquilibriumSearchSettings)_eqSearchSettings).ForecastMarketVolume;
			// The equation closures capture this copy, not the array held by the settings.
			double[] costs = new double[nPlayers];

			for (int i = 0; i < nPlayers; i++)
			{
				costs[i] = ((NashEquilibriumSearchSettings)_eqSearchSettings).ForecastCosts[i];
			}

			_prices = GetForecastPricesByPlayers(marketVolume, costs, _systemSolverSettings);
		}
	}

	/// <summary>
	/// Carries no data; it only selects the plain-average reference-price mode.
	/// </summary>
	public class SimpleReferencePriceCalcSettings : IReferencePriceCalcSettings
	{
		public SimpleReferencePriceCalcSettings()
		{
		}
	}

	/// <summary>
	/// Weights[i, j] is how much player j's price counts toward player i's reference price. It must
	/// be at least n by n and is null until set.
	/// </summary>
	public class WeightedReferencePriceCalcSettings : IReferencePriceCalcSettings
	{
		private double[,] _matrWeights;

		public double[,] Weights
		{
			get { return _matrWeights; }
			set { _matrWeights = value; }
		}

		public WeightedReferencePriceCalcSettings()
		{
		}
	}

	/// <summary>
	/// Each player's reference price is the plain mean of the other players' prices. Example: [10,
	/// 20, 30] gives [25, 20, 15]; a single player gives 0 / 0, which is NaN.
	/// </summary>
	public class SimpleReferencePricesCalculator : IReferencePricesCalculator
	{
		private IReferencePriceCalcSettings _refPriceCalcSettings;
		private double[] _srcPrices;
		private double[] _refPrices;

		public IReferencePriceCalcSettings RefPriceCalcSettings
		{
			get { return _refPriceCalcSettings; }
			set { _refPriceCalcSettings = value; }
		}

		public double[] SourcePrices
		{
			get { return _srcPrices; }
			set { _srcPrices = value; }
		}

		public double[] ReferencePrices
		{
			get { return _refPrices; }
			set { _refPrices = value; }
		}

		public SimpleReferencePricesCalculator()
		{
			_refPriceCalcSettings = new SimpleReferencePriceCalcSettings();
			_srcPrices = new double[0];
			_refPrices = new double[0];
		}

		public void Run()
		{
			int n = _srcPrices.Length;
			_refPrices = new double[n];

			for (int inx_i = 0; inx_i < n; inx_i++)
			{
				double sum = 0;

				for (int inx_j = 0; inx_j < n; inx_j++)
				{
					if (inx_j != inx_i) sum += _srcPrices[inx_j];
				}

				double result = sum / (n - 1);

				_refPrices[inx_i] = result;
			}
		}
	}

	/// <summary>
	/// Player i's reference price is the weighted mean of the other players' prices, using row i of
	/// Weights and skipping the diagonal. RefPriceCalcSettings must be
	/// WeightedReferencePriceCalcSettings with Weights set.
	/// </summary>
	public class WeightedReferencePricesCalculator : IReferencePricesCalculator
	{
		private IReferencePriceCalcSettings _refPriceCalcSettings;
		private double[] _srcPrices;
		private double[] _refPrices;

		public IReferencePriceCalcSettings RefPriceCalcSettings
		{
			get { return _refPriceCalcSettings; }
			set { _refPriceCalcSettings = value; }
		}

		public double[] SourcePrices
		{
			get { return _srcPrices; }
			set { _srcPrices = value; }
		}

		public double[] ReferencePrices
		{
			get { return _refPrices; }
			set { _refPrices = value; }
		}

		public WeightedReferencePricesCalculator()
		{
			_refPriceCalcSettings = new WeightedReferencePriceCalcSettings();
			_srcPrices = new double[0];
			_refPrices = new double[0];
		}

		public void Run()
		{
			int n = _srcPrices.Length;
			_refPrices = new double[n];

			for (int inx_i = 0; inx_i < n; inx_i++)
			{
				double sum1 = 0;
				double sum2 = 0;

				for (int inx_j = 0; inx_j < n; inx_j++)
				{
					if (inx_j != inx_i)
					{
						double weight = ((WeightedReferencePriceCalcSettings)_refPriceCalcSettings).Weights[inx_i, inx_j];
						sum1 += weight * _srcPrices[inx_j];
						sum2 += weight;
					}
				}

				// Example: prices [10, 20, 30] and row-0 weights 1 and 3 give (20 + 90) / 4 =
				// 27.5. A row whose off-diagonal weights sum to zero gives NaN or infinity.
				double result = sum1 / sum2;

				_refPrices[inx_i] = result;
			}
		}
	}
}
