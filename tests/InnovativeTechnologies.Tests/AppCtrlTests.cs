/*
 * Drives the game's controller through its static API the same way the main window's handlers do,
 * and checks the market model's results. StartGame writes Random mode and seed 5 into the settings
 * file, builds an AppCtrl, resets the game and processes the opening round. PlayRound then builds
 * and saves the human's and every robot's answers. It also saves the cloned payment history, and
 * only then calls ProcessDataAtRound, which computes the round and advances CurrentRoundNumber.
 * Both tests share the settings, answers and payment history files, and each begins from
 * StartGame's reset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameModelLib;
using Settings;
using Xunit;

// AppCtrl and GameSettings keep the game in static state and shared files: the tests run one after another
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace InnovativeTechnologies.Tests
{
    public class AppCtrlTests
    {
        // A new game in the Random mode with the shipped seed, as btnStartGame_Click starts it
        static AppCtrl StartGame()
        {
            // The settings file has to exist before it is edited; the assertion message shows the
            // path that was looked for.
            Assert.True(File.Exists(AppCtrl.SettingsFilePath), AppCtrl.SettingsFilePath);
            // Mode and seed are written into the file before the AppCtrl is built, so the new
            // controller starts from them.
            GameSettings.ChangeDecisionMakingMode(AppCtrl.SettingsFilePath, "Random");
            GameSettings.ChangeRandomSequenceSeed(AppCtrl.SettingsFilePath, 5);
            AppCtrl appCtrl = new AppCtrl();
            // After the reset and one processing pass, the tests expect round 2 to be current and
            // GameData to hold only round 1.
            AppCtrl.ResetGame();
            AppCtrl.ProcessDataAtRound();
            return appCtrl;
        }

        // One round as frmMain.button1_Click plays it in the Random mode; returns the technologies bought on credit
        static List<string> PlayRound(AppCtrl appCtrl)
        {
            AbstractDecisionMaker dm = appCtrl.DecisionMaker;
            List<RoundStats> lstGameData = AppCtrl.GameData;
            // The round's purchases go into this copy of the saved history, which is written back
            // only after every answer is saved.
            PlayerPaymentHistory paymentHistory = AppCtrl.LoadPlayerPaymentHistory(AppCtrl.PaymentHistoryFilePath).Clone();
            List<string> listRobots = dm.GetRobotNames();
            List<PairPlayerTechnology> technologyPlayer = new List<PairPlayerTechnology>();

            ((RandomDecisionMaker)dm).MakeRandomDecision();
            string selectedTechnologyName = dm.CurrUserDecision.TechnologyName;
            // Choosing a technology other than the base one needs a credit plan; when the plan is
            // not a purchase, the human falls back to the base technology.
            if (selectedTechnologyName != GameSettings.BaseTechnologyName)
            {
                TechnologyPaymentPlan currPlan = dm.PlanPaymentsByCredit(AppCtrl.CurrentLoggedInUserName, AppCtrl.CurrentRoundNumber, selectedTechnologyName);
                if (currPlan.IsPurchase)
                    AppCtrl.UpdateTechnologyPaymentHistory(paymentHistory, currPlan);
                else
                    dm.CurrUserDecision.TechnologyName = GameSettings.BaseTechnologyName;
            }
            // The human is added first, so nashPrices[0] below is taken as the human's price.
            technologyPlayer.Add(new PairPlayerTechnology(AppCtrl.CurrentLoggedInUserName, dm.CurrUserDecision.TechnologyName));
            foreach (string robot in listRobots)
            {
                // Robots choose with the copied history, which already holds the human's purchase
                // from this round.
                technologyPlayer.Add(new PairPlayerTechnology(robot, dm.GetRobotTechnology(robot, paymentHistory, lstGameData).Name));
            }

            string[] chosenTechnologiesNames = technologyPlayer.Select(pair => pair.TechnologyName).ToArray();
            // The prices are computed from the chosen technology names in the same order as
            // technologyPlayer, so index 0 is the human.
            double[] nashPrices = dm.CalculateNashEquilibriumPrices(AppCtrl.CurrentRoundNumber, chosenTechnologiesNames, paymentHistory, lstGameData);
            Assert.All(nashPrices, price => Assert.True(price > 0 && !double.IsNaN(price), "Nash price " + price));

            PlayerAnswer answer = new PlayerAnswer() { PlayerName = AppCtrl.CurrentLoggedInUserName, ProductName = "Product",
                Predicate = "TechnologyA_VersionX", Type = "Player", PlayerTechnology = AppCtrl.GetTechnologyByName(dm.CurrUserDecision.TechnologyName) };
            answer.Metrics.Add(new Metric("Price", Math.Round(dm.CurrUserDecision.Price, 2)));
            answer.Metrics.Add(new Metric("PriceManual", Math.Round(dm.CurrUserDecision.Price, 2)));
            // PriceOptimal records the human's equilibrium price, while Price and PriceManual
            // record the decision's own price.
            answer.Metrics.Add(new Metric("PriceOptimal", Math.Round(nashPrices[0], 2)));
            answer.Metrics.Add(new Metric("Order", Math.Round(dm.CurrUserDecision.Order, 0)));
            answer.Metrics.Add(new Metric("MarketingInvestment", Math.Round(dm.CurrUserDecision.MarketingInvestmentValue, 2)));
            AppCtrl.SavePlayersAnswersAtRound(GameSettings.FilenameUserAnswers, AppCtrl.CurrentRoundNumber, answer);

            foreach (string robot in listRobots)
            {
                Decision dec = dm.GenerateRobotDecision(nashPrices, chosenTechnologiesNames, robot, lstGameData);
                PlayerAnswer answer1 = new PlayerAnswer() { PlayerName = robot, ProductName = "Product",
                    Predicate = "TechnologyA_VersionX", Type = "Player", PlayerTechnology = AppCtrl.GetTechnologyByName(dec.TechnologyName) };
                // A robot's three price metrics all take the robot's single decided price.
                foreach (string metricName in new[] { "Price", "PriceManual", "PriceOptimal" })
                    answer1.Metrics.Add(new Metric(metricName, Math.Round(dec.Price, 2)));
                answer1.Metrics.Add(new Metric("Order", Math.Round(dec.Order, 0)));
                answer1.Metrics.Add(new Metric("MarketingInvestment", Math.Round(dec.MarketingInvestmentValue, 2)));
                AppCtrl.SavePlayersAnswersAtRound(GameSettings.FilenameUserAnswers, AppCtrl.CurrentRoundNumber, answer1);
            }

            // The history is saved before processing, so the round's calculation can charge the
            // new credit payments.
            AppCtrl.SavePlayerPaymentHistory(AppCtrl.PaymentHistoryFilePath, paymentHistory);
            AppCtrl.ProcessDataAtRound();

            // Returns every non-base technology chosen this round, by the human or a robot, with
            // repeats kept; an empty list means everyone stayed on the base technology.
            return technologyPlayer.Where(pair => pair.TechnologyName != GameSettings.BaseTechnologyName)
                                   .Select(pair => pair.TechnologyName).ToList();
        }

        [Fact]
        public void ShortGameRunsTheModelOnEveryAnsweredRound()
        {
            AppCtrl appCtrl = StartGame();
            Assert.IsType<RandomDecisionMaker>(appCtrl.DecisionMaker);
            Assert.Equal("StartGame", AppCtrl.GameState);
            Assert.Equal(2, AppCtrl.CurrentRoundNumber);
            // Right after the start, only round 1 has data.
            Assert.Equal(new[] { 1 }, AppCtrl.GameData.Select(round => round.RoundNumber));
            Assert.Equal(3, appCtrl.DecisionMaker.GetRobotNames().Count);
            Assert.Equal("user1_Company1_Region1", AppCtrl.CurrentLoggedInUserName);
            Assert.Empty(AppCtrl.ActiveUserAvailableTechnologies);

            PlayRound(appCtrl);

            Assert.Equal(3, AppCtrl.CurrentRoundNumber);
            Assert.Equal("ContinueGame", AppCtrl.GameState);
            RoundStats round2 = AppCtrl.GameData.Single(round => round.RoundNumber == 2);
            string[] players = round2.PlayerAnswers.Where(ans => ans.Type == "Player").Select(ans => ans.PlayerName).ToArray();
            // Round 2 holds one "Player" answer per active user, in the users file order.
            Assert.Equal(GameModel.GetCompoundActiveUsernames(AppCtrl.UsersFilePath), players);
            double totalSales = players.Sum(player => GameModel.GetMetricAtRound("Sales", 2, player, AppCtrl.GameData));
            // The players' sales add up to the round's regional demand, to 6 decimals.
            Assert.Equal(GameModel.GetDifferentialDemandInRegion(2), totalSales, 6);
            Assert.All(players, player => Assert.True(GameModel.GetMetricAtRound("Revenue", 2, player, AppCtrl.GameData) > 0));
            Assert.Equal(1.0, players.Sum(player => GameModel.GetMetricAtRound("MarketShare", 2, player, AppCtrl.GameData)), 9);

            // the CSV reports: a row per player and round
            string rptFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            AppCtrl.SaveTotalRptAllRounds(rptFile, AppCtrl.GameData);
            // One header line plus 2 rounds × 4 players gives 9 lines.
            Assert.Equal(1 + 2 * 4, File.ReadAllLines(rptFile).Length);
            AppCtrl.SaveTotalRptSingleRound(rptFile, 2, AppCtrl.GameData);
            string[] lines = File.ReadAllLines(rptFile);
            Assert.Equal(1 + 4, lines.Length);
            // A row starts with the round number followed by the current culture's list separator,
            // so the expected prefix is built from the same separator.
            Assert.StartsWith("2" + System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator + players[0], lines[1]);
            File.Delete(rptFile);

            // the results are kept: a new AppCtrl (the program started again) loads the game so far
            new AppCtrl();
            // Processing again after a restart must not add a round: the counter stays at 3 and
            // rounds 1 and 2 come back.
            AppCtrl.ProcessDataAtRound();
            Assert.Equal(3, AppCtrl.CurrentRoundNumber);
            Assert.Equal(new[] { 1, 2 }, AppCtrl.GameData.Select(round => round.RoundNumber));

            // the shipped technologies appear later: a few more rounds buy one on credit, and the model charges its payments
            List<string> bought = new List<string>();
            // Rounds are played until one of them has a non-base choice, stopping after round 6 at
            // the latest.
            while (bought.Count == 0 && AppCtrl.CurrentRoundNumber <= 6)
            {
                bought = PlayRound(appCtrl);
            }
            Assert.NotEmpty(bought);
            // ProcessDataAtRound has already advanced the counter, so the last played round is one
            // below it.
            int lastRound = AppCtrl.CurrentRoundNumber - 1;
            Assert.Contains(AppCtrl.GameData.Single(round => round.RoundNumber == lastRound).PlayerAnswers,
                ans => ans.Type == "Player" && ans.PlayerTechnology.Name != GameSettings.BaseTechnologyName
                       && GameModel.GetMetricAtRound("MonthPayment", lastRound, ans.PlayerName, AppCtrl.GameData) > 0);

            AppCtrl.StopGame();
            Assert.Equal("StopGame", AppCtrl.GameState);
        }

        [Fact]
        public void PaymentHistoryKeepsAPurchasedTechnologyPlan()
        {
            AppCtrl appCtrl = StartGame();
            string player = AppCtrl.CurrentLoggedInUserName;
            int roundNumber = AppCtrl.CurrentRoundNumber;
            // The technology at index 1 of the loaded list is the one bought on credit below.
            Technology tech = AppCtrl.TechnologiesData[1];

            PlayerPaymentHistory history = AppCtrl.LoadPlayerPaymentHistory(AppCtrl.PaymentHistoryFilePath);
            // The fresh history has one item per active user in users file order, and each item
            // has one entry per technology in list order, with MaxQRounds zero payments.
            Assert.Equal(GameModel.GetCompoundActiveUsernames(AppCtrl.UsersFilePath), history.PaymentHistoryItems.Select(item => item.PlayerName));
            Assert.All(history.PaymentHistoryItems, item =>
            {
                Assert.Equal(AppCtrl.TechnologiesData.Select(t => t.Name), item.TechnologyHistoryItems.Select(t => t.TechnologyName));
                Assert.All(item.TechnologyHistoryItems, t => Assert.Equal(new double[GameSettings.MaxQRounds], t.MonthPaymentNatural));
            });

            // Before any purchase the credit end is 0.
            Assert.Equal(0, GameModel.GetTechnologyCreditEnd(player, tech, history));

            // the economy of a new technology: the base technology's unit cost falls at its rate, the new one's at its own
            double[] economy = appCtrl.DecisionMaker.GetEconomyForecast(player, roundNumber, tech.Name, AppCtrl.GameData);
            double baseCoeff = AppCtrl.GetTechnologyByName(GameSettings.BaseTechnologyName).DecreaseCoefficient;
            double unitCost = GameModel.GetMetricAtRound("UnitCost", roundNumber - 1, player, AppCtrl.GameData);
            double sales = GameModel.GetSalesForecast(player, roundNumber + 1, GameModel.GetMetricAtRound("MarketShare", roundNumber - 1, player, AppCtrl.GameData));
            // The second forecast value is the last unit cost × (base coefficient² − new
            // coefficient²) × forecast sales; e.g. 100 × (0.81 − 0.64) × 50 = 850.
            Assert.Equal(unitCost * (Math.Pow(baseCoeff, 2) - Math.Pow(tech.DecreaseCoefficient, 2)) * sales, economy[1], 6);

            TechnologyPaymentPlan plan = appCtrl.DecisionMaker.PlanPaymentsByCredit(player, roundNumber, tech.Name);
            Assert.True(plan.IsPurchase);
            AppCtrl.UpdateTechnologyPaymentHistory(history, plan);
            AppCtrl.SavePlayerPaymentHistory(AppCtrl.PaymentHistoryFilePath, history);
            // Checking the reloaded copy covers the save and load round trip as well as the
            // update.
            PlayerPaymentHistory loaded = AppCtrl.LoadPlayerPaymentHistory(AppCtrl.PaymentHistoryFilePath);

            for (int round = 1; round <= GameSettings.MaxQRounds; round++)
            {
                // Payments are due from the purchase round for CreditDuration rounds; e.g. round 2
                // with a duration of 3 charges rounds 2, 3 and 4.
                bool isCreditRound = round >= roundNumber && round < roundNumber + plan.CreditDuration;
                double monthPayment = GameModel.GetCostMetricValue("MonthPayment", player, round, loaded);
                Assert.Equal(plan.MonthPaymentNatural[round - 1], monthPayment, 6);
                Assert.Equal(isCreditRound, monthPayment > 0);
                Assert.Equal(plan.RDPaymentNatural[round - 1], GameModel.GetCostMetricValue("RDPayment", player, round, loaded), 6);
                Assert.Equal(plan.PercentPaymentNatural[round - 1], GameModel.GetCostMetricValue("PercentPayment", player, round, loaded), 6);
                // The player of round 1's second answer bought nothing, so no monthly payment
                // appears for them in any round.
                Assert.Equal(0.0, GameModel.GetCostMetricValue("MonthPayment", AppCtrl.GameData[0].PlayerAnswers[1].PlayerName, round, loaded));
            }
            // The credit ends in the last charged round: 2 + 3 − 1 = 4 in that example.
            Assert.Equal(roundNumber + plan.CreditDuration - 1, GameModel.GetTechnologyCreditEnd(player, tech, loaded));
            // The R&D payments spread over the rounds add up to the technology's whole R&D cost.
            Assert.Equal(tech.RDCost, plan.RDPaymentNatural.Sum(), 3);
        }
    }
}
