/*
 * Tests for the library layer: the Nash equilibrium price search and its fallback starting prices,
 * the Newton-Raphson solver and numeric derivative, sample statistics, reading and rewriting the
 * settings file, and the game model's round computation. GameData builds a fresh two-round fixture
 * for each model test. M and AssertRoundAddsUp then read round 2 back through
 * GameModel.GetMetricAtRound and check its accounting identities. GameData and the debt test read
 * static GameSettings values, so their results depend on the settings loaded when they run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using EquationsSystemSolverLib;
using GameModelLib;
using PriceEquilibriumLib;
using SampleStatsLib;
using Settings;
using Xunit;

namespace InnovativeTechnologies.Tests
{
	public class LibraryTests
	{
		/// <summary>
		/// Array order matters: index i here is the i used by the price, order and technology
		/// formulas in GameData and the assertions.
		/// </summary>
		static readonly string[] Players = { "Firm1", "Firm2", "Firm3", "Firm4" };

		[Fact]
		public void NashEquilibriumZeroesEveryProfitDerivative()
		{
			double volume = 4000;
			double[] costs = { 100, 110, 120, 130 };
			// The same search settings and weights are reused by the profit closure below, so the
			// derivatives are taken on the same model the equilibrium was found in.
			var search = GameModel.GetNashEquilibriumSearchSettings(volume, costs);
			var refSettings = new WeightedReferencePriceCalcSettings { Weights = GameModel.GetRefPriceCalcWeights() };
			var nash = new NashEquilibrium
			{
				SourcePrices = new[] { new double[] { 240, 250, 260 }, new double[] { 245, 255, 265 },
					new double[] { 250, 260, 270 }, new double[] { 255, 265, 275 } },
				EquilibriumSearchSettings = search,
				RefPriceCalcSettings = refSettings
			};
			nash.CalculateEquilibrium();
			double[] p = nash.EquilibriumOutput.Prices;

			// Recomputes every player's profit for an arbitrary price vector; the reference prices
			// come from that vector itself rather than from the sample prices.
			Func<double[], double[]> profits = prices =>
			{
				var calc = new NashEquilibriumOutputCalculator
				{
					Prices = prices,
					EquilibriumSearchSettings = search,
					RefPricesCalculator = new WeightedReferencePricesCalculator { SourcePrices = prices, RefPriceCalcSettings = refSettings }
				};
				calc.Run();
				return calc.Profits;
			};
			// Central difference with h = 0.01: (profit(p + h) - profit(p - h)) / 0.02
			// approximates each player's own-price derivative, which must be near zero at a Nash
			// equilibrium; each equilibrium price must also exceed that player's cost.
			for (int i = 0; i < 4; i++)
			{
				Assert.True(p[i] > costs[i]);
				double[] up = (double[])p.Clone(), down = (double[])p.Clone();
				up[i] += 0.01;
				down[i] -= 0.01;
				double dProfit = (profits(up)[i] - profits(down)[i]) / 0.02;
				Assert.True(Math.Abs(dProfit) < 0.01, "player " + i + ": dProfit/dp = " + dProfit);
			}
			// Market shares must sum to one and the quantities must split exactly the total volume
			// of 4000.
			Assert.Equal(1.0, nash.EquilibriumOutput.MarketShares.Sum(), 9);
			Assert.Equal(volume, nash.EquilibriumOutput.Quantities.Sum(), 6);

			// no sample gives admissible prices (no solver step from prices that leave every utility negative): the search starts from their means
			var finder = new DefaultInitialPricesFinder
			{
				SourcePrices = new[] { new double[] { 500, 520 }, new double[] { 510, 530 }, new double[] { 520, 540 }, new double[] { 530, 550 } },
				RefPriceCalcSettings = refSettings,
				EquilibriumSearchSettings = search,
				SystemSolverSettings = new NewtonRaphsonSettings { MaxIterations = 0, Precision = 1e-5 }
			};
			finder.Run();
			// Each expected value is the mean of that player's two samples, e.g. (500 + 520) / 2 =
			// 510 and (530 + 550) / 2 = 540.
			Assert.Equal(new double[] { 510, 520, 530, 540 }, finder.Result);
		}

		/// <summary>
		/// Every equation gets the coefficient array {4}, read as c[0], so the first system's
		/// circle has radius 2; variables are named x0, x1 and so on, and precision is 1e-10.
		/// </summary>
		static EquationsSystemSolver Solver(int maxIterations, double[] init, params Func<double[], double[], double>[] f)
		{
			return new EquationsSystemSolver
			{
				EqSystem = new EquationsSystem
				{
					EquationFunctions = f.ToList(),
					EquationsCoefficients = f.Select(e => new double[] { 4 }).ToList(),
					VariableNames = f.Select((e, i) => "x" + i).ToArray()
				},
				Settings = new NewtonRaphsonSettings { InitialValues = init, MaxIterations = maxIterations, Precision = 1e-10 },
				SolutionMethod = new NewtonRaphsonMethod()
			};
		}

		[Fact]
		public void NewtonRaphsonFindsRootAndStopsAtMaxIterations()
		{
			// x^2 + y^2 = 4, x = y  =>  x = y = sqrt(2)
			var solver = Solver(50, new[] { 1.0, 0.5 }, (p, c) => p[0] * p[0] + p[1] * p[1] - c[0], (p, c) => p[0] - p[1]);
			solver.Run();
			// From (1, 0.5) the iteration must land on the intersection in the positive quadrant,
			// checked to 8 decimals.
			Assert.Equal(Math.Sqrt(2), solver.Solution[0], 8);
			Assert.Equal(Math.Sqrt(2), solver.Solution[1], 8);

			// x^2 + 1 = 0 has no real root: 25 iterations, 3 evaluations each (value, two for the derivative)
			int calls = 0;
			solver = Solver(25, new[] { 0.5 }, (p, c) => { calls++; return p[0] * p[0] + 1; });
			solver.Run();
			Assert.Equal(75, calls);
			// After the iteration limit the solver still returns a finite value rather than NaN.
			Assert.False(double.IsNaN(solver.Solution[0]));

			// For c0 * x * y with c0 = 2 at (2, 3), the derivative in x is c0 * y = 6; the
			// function is linear in x, so a step of 0.01 gives it to 9 decimals.
			Assert.Equal(6.0, Derivative.GetDerivative((p, c) => c[0] * p[0] * p[1], new[] { 2.0, 3.0 }, 0, new[] { 2.0 }, 0.01), 9);
		}

		[Fact]
		public void SampleStatsGivesKnownValues()
		{
			// Mean 40 / 8 = 5; squared deviations 9, 1, 1, 1, 0, 0, 4, 16 sum to 32, and 32 / 8 =
			// 4, so the expected variance divides by n, not n - 1, and the deviation is 2.
			double[] x = { 2, 4, 4, 4, 5, 5, 7, 9 };
			Assert.Equal(5.0, SampleStats.GetMean(x), 12);
			Assert.Equal(2.0, SampleStats.GetStdDeviation(x), 12);
			Assert.Equal(4.0, SampleStats.GetVariance(x), 12);
			// Any increasing linear transform correlates +1 and negation correlates -1.
			Assert.Equal(1.0, SampleStats.GetCorrelation(x, x.Select(v => 3 * v + 1).ToArray()), 12);
			Assert.Equal(-1.0, SampleStats.GetCorrelation(x, x.Select(v => -v).ToArray()), 12);
			// (2 * 2 + 8 * 1) / (2 + 1) = 12 / 3 = 4, so the second array holds the weights.
			Assert.Equal(4.0, SampleStats.GetWeightedMean(new double[] { 2, 8 }, new double[] { 2, 1 }), 12);
		}

		[Fact]
		public void GameSettingsReadsAndChangesSettingsFile()
		{
			// A unique temporary folder keeps the settings file apart from other runs.
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			// The technologies file goes under the user's Personal folder, because the assertion
			// below expects FilenameTechnologies to resolve there.
			string techDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "InnovativeTechnologies");
			Directory.CreateDirectory(techDir);
			// A unique name avoids overwriting a real technologies file in that shared folder.
			string techName = "tests_technologies_" + Guid.NewGuid().ToString("N") + ".xml";
			string techFile = Path.Combine(techDir, techName);
			string settingsFile = Path.Combine(dir, "GameSettings.xml");
			try
			{
				new XElement("Technologies",
					new XElement("Technology", new XElement("Name", "BaseTechnology"), new XElement("DecreaseCoefficient", "0.98"),
						new XElement("StartTimeMoment", "1"), new XElement("RDCost", "200")),
					new XElement("Technology", new XElement("Name", "TechA"), new XElement("DecreaseCoefficient", "0.9"),
						new XElement("StartTimeMoment", "3"), new XElement("RDCost", "1000"))).Save(techFile);
				new XElement("GameSettings",
					new XElement("MainGameSettings", new XElement("MaxQRounds", "20"), new XElement("MaxQScenarioRounds", "18"),
						new XElement("StartRoundNumber", "2"), new XElement("RandomSequenceSeed", "7"), new XElement("DecisionMakingMode", "Manual"),
						new XElement("BaseTechnologyCost", "250.5"), new XElement("CreditAnnualPercent", "0.15"), new XElement("DisruptionThreshold", "0.3")),
					new XElement("Filenames", new XElement("FilenameAnswers", "answers.xml"), new XElement("FilenameReports", "reports.xml"),
						new XElement("FilenameRoundReady", "ready.xml"), new XElement("FilenameTechnologies", techName),
						new XElement("RptDataDirPath", dir))).Save(settingsFile);

				// Reading fills static GameSettings properties; BaseTechnologyName is not in the
				// settings file and comes from the technologies file.
				GameSettings.ReadSettingsFromFile(settingsFile);
				Assert.Equal(20, GameSettings.MaxQRounds);
				Assert.Equal(18, GameSettings.MaxQScenarioRounds);
				Assert.Equal(7, GameSettings.RandomSequenceSeed);
				Assert.Equal("Manual", GameSettings.DecisionMakingMode);
				Assert.Equal(250.5, GameSettings.BaseTechnologyCost);
				Assert.Equal(0.15, GameSettings.CreditAnnualPercent);
				Assert.Equal("BaseTechnology", GameSettings.BaseTechnologyName);
				Assert.Equal(dir, GameSettings.RptDataDirPath);
				Assert.EndsWith("InnovativeTechnologies\\" + techName, GameSettings.FilenameTechnologies);

				// Each change writes into the file; the second read checks the new values were
				// saved rather than only held in memory.
				GameSettings.ChangeDisruptionThreshold(settingsFile, 0.45);
				GameSettings.ChangeRandomSequenceSeed(settingsFile, 42);
				GameSettings.ChangeDecisionMakingMode(settingsFile, "Random");
				GameSettings.ReadSettingsFromFile(settingsFile);
				Assert.Equal(0.45, GameSettings.DisruptionThreshold);
				Assert.Equal(42, GameSettings.RandomSequenceSeed);
				Assert.Equal("Random", GameSettings.DecisionMakingMode);
			}
			finally
			{
				// Both files are removed even when an assertion fails.
				File.Delete(techFile);
				Directory.Delete(dir, true);
			}
		}

		/// <summary>
		/// Metrics come as alternating name and value pairs. Every answer gets TechA with RDCost
		/// 1700, which the debt test expects to be paid in full.
		/// </summary>
		static PlayerAnswer Answer(string name, string type, string predicate, params object[] metrics)
		{
			var list = new List<Metric>();
			for (int i = 0; i < metrics.Length; i += 2)
				list.Add(new Metric((string)metrics[i], Convert.ToDouble(metrics[i + 1])));
			return new PlayerAnswer(name, "", list, type, predicate)
			{
				PlayerTechnology = new Technology { Name = "TechA", DecreaseCoefficient = 0.9, RDCost = 1700 }
			};
		}

		// round 1: the players' state and the model's tables; round 2: the players' answers
		static List<RoundStats> GameData()
		{
			// Cumulative totals start at zero in round 1, so after round 2 each total equals that
			// round's own value, e.g. TotalProfit equals Profit.
			string[] zero = { "TotalSales", "TotalRevenue", "TotalCost", "TotalProfit", "TotalMonthPayment", "TotalRDPayment",
				"TotalPercentPayment", "TotalProductionCost", "TotalTechnologyDebt", "TotalPercentDebt", "Order", "UnOrder", "UnDemand",
				"InventoryQuantity", "InventoryCost", "AverageInventoryCost", "FreeFunds", "TotalMarketingCost" };
			var round1 = Players.Select(n => Answer(n, "Player", "", zero.SelectMany(m => new object[] { m, 0 })
				.Concat(new object[] { "UnitProductionCost", 100 }).ToArray())).ToList();
			// Besides the players, round 1 carries the model's tables as answers of other types:
			// per-player marketing, marketing memory, base technology stages, TechA levels and the
			// value tables.
			round1.AddRange(Players.Select(n => Answer(n + "Marketing", "Marketing", "Advertising", "Round2", 0, "Round3", 0)));
			round1.Add(Answer("MarketingMemory", "Marketing", "", "Share0", 0.6, "Share1", 0.4));
			round1.Add(Answer(GameSettings.BaseTechnologyName, "Technology", "Quality", "Stage1", 1));
			round1.Add(Answer(GameSettings.BaseTechnologyName, "Technology", "AverageProductionCost", "Stage1", 1));
			round1.Add(Answer("Stage1", "Stage", "", "Quality_Step2", 50, "AverageProductionCost_Step2", 90));
			round1.Add(Answer("TechA", "Technology", "CostLevel", "v1", 1, "v2", 2));
			round1.Add(Answer("TechA", "Technology", "QualityLevel", "v1", 1, "v2", 2));
			round1.Add(Answer("CostValue", "Value", "", "Level1", 0.1, "Level2", -0.1));
			round1.Add(Answer("QualityValue", "Value", "", "Level1", 0.2, "Level2", 0.4));
			// Firms 1 and 2 choose TechA_v1 and firms 3 and 4 TechA_v2; price is 200 + 10i and
			// order 600 + 300i, so Firm4 prices at 230 and orders 1500.
			var round2 = Players.Select((n, i) => Answer(n, "Player", i < 2 ? "TechA_v1" : "TechA_v2",
				"Price", 200 + 10 * i, "PriceManual", 205, "Order", 600 + 300 * i, "MarketingInvestment", 1000 * (i + 1))).ToList();
			return new List<RoundStats> { new RoundStats { RoundNumber = 1, PlayerAnswers = round1 },
				new RoundStats { RoundNumber = 2, PlayerAnswers = round2 } };
		}

		static double M(string metric, string player, List<RoundStats> data)
		{
			return GameModel.GetMetricAtRound(metric, 2, player, data);
		}

		/// <summary>
		/// Market shares sum to one. Revenue must equal price times sales and profit must equal
		/// revenue minus cost. The "Total" answer's means times the four players must equal the
		/// sums.
		/// </summary>
		static void AssertRoundAddsUp(List<RoundStats> data, Func<int, double> price)
		{
			Assert.Equal(1.0, Players.Sum(n => M("MarketShare", n, data)), 9);
			for (int i = 0; i < 4; i++)
			{
				string n = Players[i];
				Assert.True(M("Sales", n, data) > 0);
				Assert.Equal(price(i) * M("Sales", n, data), M("Revenue", n, data), 6);
				Assert.Equal(M("Revenue", n, data) - M("Cost", n, data), M("Profit", n, data), 6);
				Assert.Equal(M("Profit", n, data), M("TotalProfit", n, data), 6);
			}
			PlayerAnswer total = data[1].PlayerAnswers.Single(a => a.Type == "Total");
			Assert.Equal(Players.Sum(n => M("Sales", n, data)), 4 * total["MeanSales"].MetricValue, 6);
			Assert.Equal(Players.Sum(n => M("Profit", n, data)), 4 * total["MeanProfit"].MetricValue, 6);
		}

		[Fact]
		public void RunModelComputesRoundTwo()
		{
			var data = GameData();
			var history = new PlayerPaymentHistory
			{
				PaymentHistoryItems = Players.Select(n => new PlayerPaymentHistoryItem
				{
					PlayerName = n,
					TechnologyHistoryItems = new[] { new TechnologyPaymentHistoryItem
					{
						TechnologyName = "TechA",
						MonthPaymentNatural = Enumerable.Repeat(500.0, 20).ToArray(),
						RDPaymentNatural = Enumerable.Repeat(400.0, 20).ToArray(),
						PercentPaymentNatural = Enumerable.Repeat(100.0, 20).ToArray()
					} }
				}).ToArray()
			};
			// The payment history gives each player 20 rounds of month, R&D and percent payments
			// for TechA.
			GameModel.RunModel(history, data);

			// Under RunModel, Firm1 is priced at its PriceManual of 205 while the others keep
			// Price.
			AssertRoundAddsUp(data, i => i == 0 ? 205 : 200 + 10 * i);
			Assert.Equal(GameModel.GetDifferentialDemandInRegion(2), Players.Sum(n => M("Sales", n, data)), 6);
			Assert.Equal(90.0, M("UnitProductionCost", "Firm1", data), 9);
			// Unit cost adds the month payment of 500 spread over Firm1's sales to its production
			// cost of 90.
			Assert.Equal(90.0 + 500 / M("Sales", "Firm1", data), M("UnitCost", "Firm1", data), 9);
		}

		[Fact]
		public void RunSalesModelComputesRoundTwo()
		{
			var data = GameData();
			GameModel.RunSalesModel(data);

			// RunSalesModel uses Price for every player, Firm1 included.
			AssertRoundAddsUp(data, i => 200 + 10 * i);
			double demand = GameModel.GetDifferentialDemandInRegion(2);
			Assert.Equal(demand, Players.Sum(n => M("Demand", n, data)), 6);
			for (int i = 0; i < 4; i++)
			{
				string n = Players[i];
				// Sales are demand capped by the order, and the unsold part of the order becomes
				// inventory; Firm1 can sell at most 600.
				Assert.Equal(Math.Min(M("Demand", n, data), 600 + 300 * i), M("Sales", n, data), 6);
				Assert.Equal(600 + 300 * i - M("Sales", n, data), M("InventoryQuantity", n, data), 6);
			}
			// quality 50 + 50 * QualityValue[Level1 or Level2]; cost 90 + 90 * CostValue[...]
			Assert.Equal(60.0, M("Quality", "Firm1", data), 9);
			// Firm1 chose v1, so Level1: 50 + 50 * 0.2 = 60; Firm4 chose v2, so Level2: 50 + 50 *
			// 0.4 = 70 and 90 + 90 * (-0.1) = 81.
			Assert.Equal(70.0, M("Quality", "Firm4", data), 9);
			Assert.Equal(81.0, M("AverageProductionCost", "Firm4", data), 9);
			// round 1 holds the player's metrics in another order than round 2
			Assert.Equal(100 + 90.0, GameModel.GetCumulativeMetricByRound(2, "UnitProductionCost", "Firm1", data), 9);
		}

		[Fact]
		public void RunSalesModelPaysTheDebtOffInTheLastRoundAndKeepsAnEmptyStockFinite()
		{
			var data = GameData();
			// The same fixture is moved to rounds 18 and 19 so that round 19 is treated as the
			// last one.
			data[0].RoundNumber = 18;
			data[1].RoundNumber = 19;
			// Firm1 orders nothing, leaving it with no stock and no sales in round 19.
			data[1].PlayerAnswers[0].Metrics.Single(m => m.MetricName == "Order").MetricValue = 0;
			GameModel.RunSalesModel(data);

			Func<string, string, double> m19 = (metric, player) => GameModel.GetMetricAtRound(metric, 19, player, data);
			foreach (string n in Players)
			{
				// The whole R&D cost of 1700 is paid at once, leaving no technology debt, and
				// interest is charged on the full amount at the loaded CreditAnnualPercent.
				Assert.Equal(1700.0, m19("RDPayment", n), 6);
				Assert.Equal(0.0, m19("TotalTechnologyDebt", n), 6);
				Assert.Equal(1700.0 * GameSettings.CreditAnnualPercent, m19("PercentPayment", n), 6);
			}
			// Exact zeros, not just finite values, are expected for a firm that sold nothing from
			// an empty stock.
			Assert.Equal(0.0, m19("Sales", "Firm1"));
			Assert.Equal(0.0, m19("InventoryCost", "Firm1"));
			Assert.Equal(0.0, m19("Cost", "Firm1"));
			Assert.Equal(0.0, m19("TotalProfit", "Firm1"));
		}

		[Fact]
		public void RoundStatsAndRDCostReadEachPlayersOwnAnswer()
		{
			var data = GameData();
			// an answer whose technology is not known yet
			var round = new RoundStats(2, data[1].PlayerAnswers.Concat(new[] { new PlayerAnswer("Firm5", new List<Metric>()) }).ToList());
			Assert.Null(round["Firm5"].PlayerTechnology);
			Assert.Equal("TechA", round["Firm3"].PlayerTechnology.Name);

			data[0].PlayerAnswers.Add(Answer("TechA", "Technology", "RDCost", "RDCost_v1", 1000, "RDCost_v2", 2000));
			// The RDCost table is keyed by version: Firm1 chose v1 and pays 1000, Firm3 chose v2
			// and pays 2000.
			Assert.Equal(1000.0, GameModel.GetCurrentRDCost(2, "Firm1", data));
			Assert.Equal(2000.0, GameModel.GetCurrentRDCost(2, "Firm3", data));
		}
	}
}
