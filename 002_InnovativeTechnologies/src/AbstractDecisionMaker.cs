/*
 * Decides, for the computer-controlled players of a pricing game, whether a cost-lowering
 * technology is worth buying on credit, builds the credit payment plans, and computes the
 * equilibrium prices those players set. GetEconomyForecast turns a player's last unit cost and
 * market share into per-month savings. IsPurchaseTechnology and GetInvestmentReturnTime compare
 * those savings with annuity loan payments. CreateTechnologyPaymentPlan spreads the chosen credit
 * over the game's months, and the Plan* and GetFutureCredits* methods repeat this per technology.
 * GetRobotTechnology and GenerateRobotDecision combine these results with
 * CalculateNashEquilibriumPrices into a robot's decision, reading shared game state through
 * AppCtrl and GameSettings.
 */
using GameModelLib;
using PriceEquilibriumLib;
using Settings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace InnovativeTechnologies
{
        public class AbstractDecisionMaker
        {
            /// <summary>
            /// Static, so it is evaluated once when the type is first used; every instance reads
            /// and rewrites the settings file at the path AppCtrl held at that moment.
            /// </summary>
            protected static string _filenameGameSettings = AppCtrl.SettingsFilePath;

            protected int _initRandomSeed;
            /// <summary>
            /// Starts as the shared AppCtrl.RndGen, so draws made here advance that common sequence
            /// until ChangeRandomSequenceSeed swaps in a private generator.
            /// </summary>
            protected Random _rnd;
            protected Decision _currUserDecision;

            /// <summary>
            /// One entry per robot, indexed by the robot's position in GetRobotNames. A robot tries
            /// a non-base technology when its uniform draw is at or above its entry, so 0.3 gives a
            /// 70% chance of trying.
            /// </summary>
            protected readonly double[] _robotTechProbs = { 0.3, 0.3, 0.3 };

            public AbstractDecisionMaker()
            {
                _currUserDecision = new Decision();

                // The settings file is loaded first so that the seed read on the next line comes
                // from this file.
                GameSettings.ReadSettingsFromFile(_filenameGameSettings);
                _initRandomSeed = GameSettings.RandomSequenceSeed;
                _rnd = AppCtrl.RndGen;
            }

            public Decision CurrUserDecision
            {
                get { return _currUserDecision; }
                set { _currUserDecision = value; }
            }

            /// <summary>
            /// Keeps the order of the users-file list and drops each entry equal to the logged-in
            /// user's name. The resulting positions are the indices GetRobotTechnology uses into
            /// _robotTechProbs.
            /// </summary>
            public List<string> GetRobotNames()
            {
                List<string> lstAllNames = GameModel.GetCompoundActiveUsernames(AppCtrl.UsersFilePath);
                List<string> result = new List<string>();
                for (int i = 0; i < lstAllNames.Count; i++)
                {
                    if (lstAllNames[i] != AppCtrl.CurrentLoggedInUserName)
                        result.Add(lstAllNames[i]);
                }

                return result;
            }

            /// <summary>
            /// Returns, for each remaining month of the game, the money saved by producing with
            /// technologyName instead of the base technology. Both costs start from the same
            /// previous-round unit cost and shrink geometrically by each technology's
            /// DecreaseCoefficient; the saving is their difference times that month's sales
            /// forecast.
            /// </summary>
            public double[] GetEconomyForecast(string playerName, int roundNumber, string technologyName, List<RoundStats> lstGameData)
            {
                // Cost and share come from the round before roundNumber, so a call for round 1
                // asks for round 0.
                int prevRoundNumber = roundNumber - 1;
                double unitCost = GameModel.GetMetricAtRound("UnitCost", prevRoundNumber, playerName, lstGameData);
                double marketShare = GameModel.GetMetricAtRound("MarketShare", prevRoundNumber, playerName, lstGameData);

                // Example: with MaxQRounds 12 and roundNumber 9 the horizon is 3 months. A
                // roundNumber above MaxQRounds gives a negative array length.
                int approxStrategyMonths = GameSettings.MaxQRounds - roundNumber; // for approximate purposes, one month = one round
                // At the last round the difference would be 0, so the horizon is forced to one
                // month; baseTechCosts[0] therefore always exists for rounds up to MaxQRounds.
                if (roundNumber == GameSettings.MaxQRounds) approxStrategyMonths = 1;
                double[] baseTechCosts = new double[approxStrategyMonths];

                double baseTechMonthlyCoeff = AppCtrl.GetTechnologyByName(GameSettings.BaseTechnologyName).DecreaseCoefficient;

                // Month i costs unitCost × coeff^(i+1). Example: unit cost 100 and coefficient
                // 0.99 give 99, then 98.01, then 97.03.
                baseTechCosts[0] = unitCost * baseTechMonthlyCoeff;
                for (int i = 1; i < approxStrategyMonths; i++)
                {
                    baseTechCosts[i] = baseTechCosts[i - 1] * baseTechMonthlyCoeff;
                }

                double[] newTechCosts = new double[approxStrategyMonths];

                double techMonthlyCoeff = AppCtrl.GetTechnologyByName(technologyName).DecreaseCoefficient;

                newTechCosts[0] = unitCost * techMonthlyCoeff;
                for (int i = 1; i < approxStrategyMonths; i++)
                {
                    newTechCosts[i] = newTechCosts[i - 1] * techMonthlyCoeff;
                }

                double[] economyForecast = new double[approxStrategyMonths];

                for (int i = 0; i < approxStrategyMonths; i++)
                {
                    double salesForecast = GameModel.GetSalesForecast(playerName, roundNumber + i, marketShare);
                    // Example: base cost 99, new cost 95 and a sales forecast of 200 units give a
                    // saving of 800 for that month. A new technology that falls more slowly than
                    // the base gives negative savings.
                    economyForecast[i] = (baseTechCosts[i] - newTechCosts[i]) * salesForecast;
                }

                return economyForecast;
            }

            /// <summary>
            /// Returns true at the first month n where savings summed over months 1..n reach the
            /// total repaid on an n-month annuity loan of tech.RDCost. monthPercent is a fraction
            /// per month, such as 0.01. An empty forecast gives false.
            /// </summary>
            public bool IsPurchaseTechnology(string playerName, int roundNumber, Technology tech, double monthPercent, double[] economyForecast)
            {
                bool isPurchase = false;

                double econSum = 0;
                int monthNumber = 0;
                double currMonthPayment = 0;
                double currOverallPayment = 0;

                for (int i = 0; i < economyForecast.Length; i++)
                {
                    econSum += economyForecast[i];

                    monthNumber++;
                    // Standard annuity payment P·(r + r/((1+r)^n − 1)). Example: RDCost 1000 and r
                    // 0.01 give 1010 for n=1 (total 1010) and 507.51 for n=2 (total 1015.02).
                    currMonthPayment = tech.RDCost * ((monthPercent) + monthPercent / (Math.Pow(1 + monthPercent, monthNumber) - 1));
                    currOverallPayment = currMonthPayment * monthNumber;

                    // Longer loans repay more interest in total, but savings also accumulate, so
                    // the check stops at the shortest term the savings can carry.
                    if (econSum >= currOverallPayment)
                    {
                        isPurchase = true;
                        break;
                    }
                }
                return isPurchase;
            }

            /// <summary>
            /// Same loop as IsPurchaseTechnology, but takes an annual fraction and returns the
            /// first covering month count, or 0 if no month within the forecast is covered. Its
            /// callers use the result as the credit duration.
            /// </summary>
            public int GetInvestmentReturnTime(string playerName, int roundNumber, Technology tech, double annualPercent, double[] economyForecast)
            {
                int result = 0;

                double econSum = 0;
                int monthNumber = 0;
                double currMonthPayment = 0;
                double currOverallPayment = 0;
                double monthPercentDecimal = annualPercent / 12.0;

                for (int i = 0; i < economyForecast.Length; i++)
                {
                    econSum += economyForecast[i];

                    monthNumber++;
                    currMonthPayment = tech.RDCost * ((monthPercentDecimal) + monthPercentDecimal / (Math.Pow(1 + monthPercentDecimal, monthNumber) - 1));
                    currOverallPayment = currMonthPayment * monthNumber;

                    if (econSum >= currOverallPayment)
                    {
                        result = monthNumber;
                        break;
                    }
                }

                return result;
            }

            /// <summary>
            /// Ratio of the per-unit saving in the forecast's first month to the player's unit
            /// production cost at roundNumber. Example: first-month saving 400 over 100 forecast
            /// units is 4 per unit; against a unit cost of 80 that gives 0.05. Zero sales or zero
            /// cost make the double division give infinity or NaN.
            /// </summary>
            public double GetUnitEconomyPercent(string playerName, int roundNumber, string technologyName, double[] economyForecast, double marketShare, List<RoundStats> lstGameData)
            {
                double result = 0;

                // Sales are forecast for the roundNumber passed here, which
                // CreateTechnologyPaymentPlan sets to the round before the plan's start.
                double sales = GameModel.GetSalesForecast(playerName, roundNumber, marketShare);
                double overallEconomyFirstMonth = economyForecast[0];
                double unitEconomy = overallEconomyFirstMonth / sales;

                double techUnitCost = GameModel.GetMetricAtRound("UnitProductionCost", roundNumber, playerName, lstGameData);

                result = unitEconomy / techUnitCost;

                return result;
            }

            /// <summary>
            /// Builds the payment schedule for one technology. When isPurchase is true, the passed
            /// credit is recomputed month by month on its remaining balance and remaining term, and
            /// the monthly amounts are written at absolute month positions. When it is false, only
            /// the names, flag and zero arrays are set.
            /// </summary>
            public TechnologyPaymentPlan CreateTechnologyPaymentPlan(string playerName, int roundNumber, string technologyName, bool isPurchase, Credit credit, double[] economyForecast)
            {
                TechnologyPaymentPlan planItem = new TechnologyPaymentPlan();
                List<RoundStats> lstGameData = AppCtrl.GameData;
                int prevRoundNumber = roundNumber - 1;

                planItem.PlayerName = playerName;
                planItem.IsPurchase = isPurchase;
                planItem.TechnologyName = technologyName;

                int creditDuration = credit.Duration;

                // Arrays span the whole game so each index is an absolute month; months outside
                // the credit stay 0.
                planItem.MonthPaymentNatural = new double[GameSettings.MaxQRounds];
                planItem.RDPaymentNatural = new double[GameSettings.MaxQRounds];
                planItem.PercentPaymentNatural = new double[GameSettings.MaxQRounds];

                if (isPurchase)
                {
                    for (int i = 0; i < creditDuration; i++)
                    {
                        // Mutates the caller's credit: each pass recomputes from the current Value
                        // and Duration, then shortens the term by one and carries the remainder
                        // forward. After the loop Duration is 0.
                        credit.GetCreditOutputParameters();
                        credit.Duration -= 1;
                        credit.Value = credit.Remainder;
                        // Example: roundNumber 4 and duration 3 fill indices 3, 4 and 5. With
                        // durations from GetInvestmentReturnTime, which cannot exceed the
                        // forecast's MaxQRounds − roundNumber months, or 1 at the last round, the
                        // index stays below MaxQRounds.
                        int index = i + roundNumber - 1;
                        planItem.MonthPaymentNatural[index] = credit.MonthPayment;
                        planItem.RDPaymentNatural[index] = credit.MonthCreditPaymentNatural;
                        planItem.PercentPaymentNatural[index] = credit.MonthPercentPaymentNatural;
                    }

                    // Reflects the last recomputation in the loop, not the first month's payment.
                    planItem.SingleMonthPayment = credit.MonthPayment; 
                    planItem.CreditDuration = creditDuration;

                    planItem.MarketShare = GameModel.GetMetricAtRound("MarketShare", prevRoundNumber, playerName, lstGameData); 
                    planItem.UnitEconomyPercent = GetUnitEconomyPercent(playerName, prevRoundNumber, technologyName, economyForecast, planItem.MarketShare, lstGameData);

                    // Credit size is that single payment times the original term, not the
                    // technology's RDCost.
                    planItem.CreditSize = planItem.SingleMonthPayment * planItem.CreditDuration;
                }
                return planItem;
            }

            /// <summary>
            /// Example: 0.4237 becomes seed 42. The new seed is written to the settings file and
            /// replaces the generator, so later draws here no longer come from AppCtrl.RndGen.
            /// </summary>
            protected void ChangeRandomSequenceSeed(double rndNumber)
            {
                int newSeed = (int)(rndNumber * 100);
                GameSettings.ChangeRandomSequenceSeed(_filenameGameSettings, newSeed);
                _rnd = new Random(newSeed);
            }

            /// <summary>
            /// Forecasts each player's next-round unit cost, then solves for equilibrium prices in
            /// two Newton–Raphson stages. The first stage derives starting prices from the price
            /// history; the second starts from them. playerTechnologyNames must be in the same
            /// player order as the first round's answers.
            /// </summary>
            public double[] CalculateNashEquilibriumPrices(int nextRoundNumber, string[] playerTechnologyNames, PlayerPaymentHistory playersPaymentHistory, List<RoundStats> lstGameData)
            {
                // Player order is taken from the first round's "Player" answers. Every array built
                // here and the returned prices follow this order.
                string[] playerNamesArray = lstGameData[0].PlayerAnswers.Where(ans => ans.Type == "Player").Select(player => player.PlayerName).ToArray();
                int prevRoundNumber = nextRoundNumber - 1;
                double maxSales = GameModel.GetDifferentialDemandInRegion(nextRoundNumber);

                int playersCnt = playerNamesArray.Length;
                int roundsCnt = lstGameData.Count;
                // History matrix, players by rounds, holding each player's price in each round of
                // lstGameData.
                double[][] sourcePrices = new double[playersCnt][];
                for (int i = 0; i < playersCnt; i++)
                {
                    sourcePrices[i] = new double[roundsCnt];
                    for (int j = 0; j < roundsCnt; j++)
                    {
                        sourcePrices[i][j] = GameModel.GetMetricAtRound("Price", lstGameData[j].RoundNumber, playerNamesArray[i], lstGameData);
                    }
                }

                double[] suggested = new double[playersCnt];
                for (int i = 0; i < playersCnt; i++)
                {
                    string currPlayerName = playerNamesArray[i];
                    double currPlayerFirstRoundUnitCost = GameModel.GetMetricAtRound("UnitProductionCost", 1, currPlayerName, lstGameData);
                    double currPlayerPrevRoundUnitCost = GameModel.GetMetricAtRound("UnitProductionCost", prevRoundNumber, currPlayerName, lstGameData);
                    Technology currPlayerNewTech = AppCtrl.GetTechnologyByName(playerTechnologyNames[i]);
                    // Uses the player's first-round and previous-round unit costs plus their
                    // chosen technology and credit history; the result is the cost input for the
                    // equilibrium search.
                    double forecastUnitCost = GameModel.GetForecastUnitCost(currPlayerName, nextRoundNumber, currPlayerFirstRoundUnitCost, currPlayerPrevRoundUnitCost,
                        currPlayerNewTech, playersPaymentHistory, lstGameData);

                    suggested[i] = forecastUnitCost;
                }

                IEquilibriumSearchSettings currEquilibriumSeekSettings = GameModel.GetNashEquilibriumSearchSettings(maxSales, suggested);
                IReferencePriceCalcSettings currRefPriceCalcSettings = new WeightedReferencePriceCalcSettings()
                {
                    Weights = GameModel.GetRefPriceCalcWeights()
                }; 

                // Each solver gets its own Clone of the search settings, so one run does not work
                // on the other's instance.
                var nashInitialPricesFinder = new DefaultInitialPricesFinder {
                    SourcePrices = sourcePrices,
                    EquilibriumSearchSettings = currEquilibriumSeekSettings.Clone(),
                    RefPriceCalcSettings = currRefPriceCalcSettings,
                    SystemSolverSettings = new EquationsSystemSolverLib.NewtonRaphsonSettings()
                    {
                        MaxIterations = 100,
                        Precision = 0.00001
                    }
                };
                nashInitialPricesFinder.Run();

                // Seeded with the first stage's Result as initial values; the same iteration cap
                // of 100 and precision of 1e-5 apply.
                var calculator = new NashPricesCalculator()
                {
                    EquilibriumSearchSettings = currEquilibriumSeekSettings.Clone(),
                    ReferencePricesCalcSettings = currRefPriceCalcSettings,

                    SystemSolverSettings = new EquationsSystemSolverLib.NewtonRaphsonSettings()
                    {
                        InitialValues = nashInitialPricesFinder.Result,
                        MaxIterations = 100,
                        Precision = 0.00001
                    }
                };
                calculator.Run();

                double[] result = calculator.Prices;

                return result;
            }

            /// <summary>
            /// Collects, in lstGameData order, the non-base technology the player used in each
            /// round up to roundNumber. A technology kept for several rounds appears once per
            /// round.
            /// </summary>
            public string[] GetTechnologyNamesUsedBefore(string playerName, int roundNumber, List<RoundStats> lstGameData)
            {
                List<string> techNames = new List<string>();
                for (int i = 0; i < lstGameData.Count; i++)
                {
                    if (lstGameData[i].RoundNumber <= roundNumber)
                    {
                        List<PlayerAnswer> answersAtRound = lstGameData[i].PlayerAnswers;
                        // First throws InvalidOperationException if a round lacks this player's
                        // "Player" answer.
                        PlayerAnswer answer = answersAtRound.First(ans => ans.PlayerName == playerName && ans.Type == "Player");
                        if (answer.PlayerTechnology.Name != GameSettings.BaseTechnologyName)
                            techNames.Add(answer.PlayerTechnology.Name);
                    }
                }
                string[] result = techNames.ToArray();

                return result;
            }

            /// <summary>
            /// Linear search returning the StartTimeMoment of the first matching name, or 0 when
            /// none matches.
            /// </summary>
            private int GetTechnologyStartHistoryMoment(string technologyName, Technology[] allTechnologiesData)
            {
                int result = 0;
                for (int i = 0; i < allTechnologiesData.Length; i++)
                {
                    if (allTechnologiesData[i].Name == technologyName)
                    {
                        result = allTechnologiesData[i].StartTimeMoment;
                        break;
                    }
                }
                return result;
            }

            /// <summary>
            /// Builds one history item per name passed, combining use and credit moments from
            /// GameModel with credit data stored in the payment history. Duplicate names give
            /// duplicate items.
            /// </summary>
            public TechnologyCreditHistoryItem[] GetCreditHistoryTechnologiesBefore(string playerName, string[] technologyNamesUsedBefore, Technology[] allTechnologiesData, PlayerPaymentHistory paymentHistory, List<RoundStats> lstGameData)
            {
                TechnologyCreditHistoryItem[] result = new TechnologyCreditHistoryItem[technologyNamesUsedBefore.Length];

                string[] allTechNames = AppCtrl.TechnologiesData.Select(tech => tech.Name).ToArray();
                string[] playerNamesArray = lstGameData[0].PlayerAnswers.Where(ans => ans.Type == "Player").Select(ans => ans.PlayerName).ToArray();
                // The payment history is indexed by player in first-round answer order and by
                // technology in AppCtrl.TechnologiesData order; both indices assume those layouts.
                int playerIndex = Array.IndexOf(playerNamesArray, playerName);

                for (int i = 0; i < technologyNamesUsedBefore.Length; i++)
                {
                    Technology tech = AppCtrl.GetTechnologyByName(technologyNamesUsedBefore[i]);
                    int techPlayerUseStartMoment = GameModel.GetPlayerTechnologyUseStartMoment(playerName, tech, lstGameData);
                    int techPlayerUseEndMoment = GameModel.GetPlayerTechnologyUseEndMoment(playerName, tech, lstGameData);
                    int techCreditEnd = GameModel.GetTechnologyCreditEnd(playerName, tech, paymentHistory);

                    int currTechIndex = Array.IndexOf(allTechNames, technologyNamesUsedBefore[i]);

                    double creditValue = paymentHistory.PaymentHistoryItems[playerIndex].TechnologyHistoryItems[currTechIndex].CreditSize;
                    int creditDuration = paymentHistory.PaymentHistoryItems[playerIndex].TechnologyHistoryItems[currTechIndex].CreditDuration;
                    double unitEconPercent = paymentHistory.PaymentHistoryItems[playerIndex].TechnologyHistoryItems[currTechIndex].UnitEconomyPercent;

                    result[i] = new TechnologyCreditHistoryItem()
                    {
                        TechnologyName = technologyNamesUsedBefore[i],
                        TechnologyStartHistoryMoment = tech.StartTimeMoment,
                        TechnologyStartUseMoment = techPlayerUseStartMoment,
                        TechnologyEndUseMoment = techPlayerUseEndMoment,
                        TechnologyEndCreditMoment = techCreditEnd,
                        CreditValue = creditValue,
                        CreditDuration = creditDuration,
                        UnitEconomyPercent = unitEconPercent
                    };
                }

                return result;
            }

            /// <summary>
            /// Plans a credit for each technology available to the active user, as of
            /// AppCtrl.CurrentRoundNumber, and converts the plans to history items.
            /// </summary>
            public TechnologyCreditHistoryItem[] GetFutureCreditsUnusedTechnologies(string playerName, PlayerPaymentHistory paymentHistory, List<RoundStats> lstGameData)
            {
                int roundNumber = AppCtrl.CurrentRoundNumber;

                TechnologyPaymentPlan[] plansArray = PlanUnusedTechnologyPaymentsByCredit(playerName, roundNumber);

                TechnologyCreditHistoryItem[] result = new TechnologyCreditHistoryItem[plansArray.Length];
                for (int i = 0; i < plansArray.Length; i++)
                {
                    Technology tech = AppCtrl.GetTechnologyByName(plansArray[i].TechnologyName);
                    bool hasCredit = plansArray[i].IsPurchase; 
                    // A purchase is treated as starting and ending use in the current round;
                    // technologies not worth buying get 0 for all moments.
                    int techPlayerUseStartMoment = hasCredit ? roundNumber : 0;
                    int techPlayerUseEndMoment = hasCredit ? roundNumber : 0; 
                    // Example: round 5 with a 3-month credit ends at 7, covering rounds 5, 6 and
                    // 7.
                    int techCreditEnd = hasCredit ? roundNumber + plansArray[i].CreditDuration - 1 : 0;
                    
                    result[i] = new TechnologyCreditHistoryItem()
                    {
                        TechnologyName = tech.Name,
                        TechnologyStartHistoryMoment = tech.StartTimeMoment,
                        TechnologyStartUseMoment = techPlayerUseStartMoment,
                        TechnologyEndUseMoment = techPlayerUseEndMoment,
                        TechnologyEndCreditMoment = techCreditEnd,
                        CreditValue = plansArray[i].CreditSize,
                        CreditDuration = plansArray[i].CreditDuration,
                        MonthPayment = plansArray[i].SingleMonthPayment,
                        UnitEconomyPercent = plansArray[i].UnitEconomyPercent
                    };
                }
                return result;
            }

            /// <summary>
            /// Like GetFutureCreditsUnusedTechnologies, but for technologies that have not started
            /// yet. Plans are computed at each technology's start moment, while the use and credit
            /// moments here are set from the current round, and no MonthPayment is copied.
            /// </summary>
            public TechnologyCreditHistoryItem[] GetFutureCreditsForecastedTechnologies(string playerName, PlayerPaymentHistory paymentHistory, List<RoundStats> lstGameData)
            {
                int roundNumber = AppCtrl.CurrentRoundNumber;

                TechnologyPaymentPlan[] plansArray = PlanForecastedTechnologyPaymentsByCredit(playerName, roundNumber);

                TechnologyCreditHistoryItem[] result = new TechnologyCreditHistoryItem[plansArray.Length];
                for (int i = 0; i < plansArray.Length; i++)
                {
                    Technology tech = AppCtrl.GetTechnologyByName(plansArray[i].TechnologyName);
                    result[i] = new TechnologyCreditHistoryItem()
                    {
                        TechnologyName = tech.Name,
                        TechnologyStartHistoryMoment = tech.StartTimeMoment,
                        TechnologyStartUseMoment = roundNumber,
                        TechnologyEndUseMoment = roundNumber,
                        TechnologyEndCreditMoment = roundNumber + plansArray[i].CreditDuration - 1, 
                        CreditValue = plansArray[i].CreditSize,
                        CreditDuration = plansArray[i].CreditDuration,
                        UnitEconomyPercent = plansArray[i].UnitEconomyPercent
                    };
                }

                return result;
            }

            /// <summary>
            /// Describes the technology the player used in the round numbered roundNumber. If no
            /// round matches, the returned item is left as constructed, with no name set.
            /// </summary>
            public TechnologyCreditHistoryItem GetPlayerCurrentTechCreditInfo(string playerName, int roundNumber, PlayerPaymentHistory paymentHistory, List<RoundStats> lstGameData)
            {
                int roundsCount = lstGameData.Count;
                TechnologyCreditHistoryItem result = new TechnologyCreditHistoryItem();

                for (int i = 0; i < roundsCount; i++)
                {
                    if (lstGameData[i].RoundNumber == roundNumber)
                    {
                        List<PlayerAnswer> answersAtRound = lstGameData[i].PlayerAnswers;
                        // First throws if that round has no "Player" answer for this player.
                        PlayerAnswer answer = answersAtRound.Where(ans => ans.PlayerName == playerName && ans.Type == "Player").First();
                        string currTechName = answer.PlayerTechnology.Name;
                        if (currTechName != GameSettings.BaseTechnologyName)
                        {
                            result = new TechnologyCreditHistoryItem()
                            {
                                TechnologyName = currTechName,
                                TechnologyStartHistoryMoment = answer.PlayerTechnology.StartTimeMoment,
                                TechnologyStartUseMoment = GameModel.GetPlayerTechnologyUseStartMoment(playerName, answer.PlayerTechnology, lstGameData),
                                TechnologyEndUseMoment = roundNumber + 1,
                                TechnologyEndCreditMoment = GameModel.GetTechnologyCreditEnd(playerName, answer.PlayerTechnology, paymentHistory)
                            };
                            break;
                        }
                        // Reached only when the name equals the base name, so the loop stops at
                        // the first round whose number matches, whichever branch runs.
                        if (currTechName == GameSettings.BaseTechnologyName || currTechName == "")
                        {
                            result.TechnologyName = GameSettings.BaseTechnologyName;
                            break;
                        }
                    }
                }
                return result;
            }

            /// <summary>
            /// Decides whether one technology is worth buying on credit at roundNumber and returns
            /// either a full payment plan or an empty plan flagged as not purchased.
            /// </summary>
            public TechnologyPaymentPlan PlanPaymentsByCredit(string playerName, int roundNumber, string technologyName)
            {
                TechnologyPaymentPlan planItem = new TechnologyPaymentPlan();
                double[] economyForecast = GetEconomyForecast(playerName, roundNumber, technologyName, AppCtrl.GameData);
                double annualPercent = GameSettings.CreditAnnualPercent;
                // Example: an annual 0.12 gives 0.01 per month; this is the same rate
                // GetInvestmentReturnTime derives from annualPercent.
                double monthPercent = annualPercent / 12;
                bool isPurchase = IsPurchaseTechnology(playerName, roundNumber, AppCtrl.GetTechnologyByName(technologyName), monthPercent, economyForecast);
                if (isPurchase) 
                {
                    Technology tech = AppCtrl.GetTechnologyByName(technologyName);
                    Credit credit = new Credit();
                    credit.Value = tech.RDCost;
                    credit.AnnualPercent = annualPercent;
                    // Same forecast and monthly rate as the purchase test, so once that test
                    // passes the duration is at least 1.
                    credit.Duration = GetInvestmentReturnTime(playerName, roundNumber, tech, annualPercent, economyForecast); ;
                    planItem = CreateTechnologyPaymentPlan(playerName, roundNumber, technologyName, isPurchase, credit, economyForecast);
                } else
                {
                    // Non-purchase plans still get zero arrays of full length, so readers can
                    // index them like purchased ones.
                    planItem.PlayerName = playerName;
                    planItem.TechnologyName = technologyName;
                    planItem.IsPurchase = false;
                    planItem.MonthPaymentNatural = new double[GameSettings.MaxQRounds];
                    planItem.RDPaymentNatural = new double[GameSettings.MaxQRounds];
                    planItem.PercentPaymentNatural = new double[GameSettings.MaxQRounds];
                }

                return planItem;
            }
            /// <summary>
            /// Same decision as PlanPaymentsByCredit, repeated for each technology available to the
            /// active user, even when playerName is another player.
            /// </summary>
            public TechnologyPaymentPlan[] PlanUnusedTechnologyPaymentsByCredit(string playerName, int roundNumber)
            {
                var technologiesToPlanNames = AppCtrl.ActiveUserAvailableTechnologies.Select(tech => tech.Name).ToList();
                int technologiesToPlanAmount = technologiesToPlanNames.Count;
                TechnologyPaymentPlan[] result = new TechnologyPaymentPlan[technologiesToPlanAmount];
                for (int i = 0; i < technologiesToPlanAmount; i++)
                {
                    string technologyName = technologiesToPlanNames[i];
                    TechnologyPaymentPlan planItem = new TechnologyPaymentPlan();

                    double[] economyForecast = GetEconomyForecast(playerName, roundNumber, technologyName, AppCtrl.GameData);
                    double annualPercent = GameSettings.CreditAnnualPercent;
                    double monthPercent = annualPercent / 12;
                    bool isPurchase = IsPurchaseTechnology(playerName, roundNumber, AppCtrl.GetTechnologyByName(technologyName), monthPercent, economyForecast);

                    if (isPurchase)
                    {
                        Technology tech = AppCtrl.GetTechnologyByName(technologyName);
                        Credit credit = new Credit();
                        credit.Value = tech.RDCost;
                        credit.AnnualPercent = annualPercent;
                        credit.Duration = GetInvestmentReturnTime(playerName, roundNumber, tech, annualPercent, economyForecast); ;
                        planItem = CreateTechnologyPaymentPlan(playerName, roundNumber, technologyName, isPurchase, credit, economyForecast);
                    }
                    else
                    {
                        planItem.PlayerName = playerName;
                        planItem.TechnologyName = technologyName;
                        planItem.IsPurchase = false;
                        planItem.MonthPaymentNatural = new double[GameSettings.MaxQRounds];
                        planItem.RDPaymentNatural = new double[GameSettings.MaxQRounds];
                        planItem.PercentPaymentNatural = new double[GameSettings.MaxQRounds];
                    }
                    // Each stored plan is a Clone, so array entries are separate objects from the
                    // working planItem.
                    result[i] = planItem.Clone();
                }
                return result;
            }
            /// <summary>
            /// Plans each non-base technology whose start moment is after roundNumber, as if bought
            /// at that start moment. A start moment above MaxQRounds would make
            /// GetEconomyForecast's array length negative.
            /// </summary>
            public TechnologyPaymentPlan[] PlanForecastedTechnologyPaymentsByCredit(string playerName, int roundNumber)
            {
                var technologiesToPlan = AppCtrl.TechnologiesData.Where(tech => tech.Name != GameSettings.BaseTechnologyName && tech.StartTimeMoment > roundNumber).ToList();
                int technologiesToPlanAmount = technologiesToPlan.Count;
                TechnologyPaymentPlan[] result = new TechnologyPaymentPlan[technologiesToPlanAmount];
                for (int i = 0; i < technologiesToPlanAmount; i++)
                {
                    string currTechnologyName = technologiesToPlan[i].Name;
                    int currTechStartTimeMoment = technologiesToPlan[i].StartTimeMoment;
                    TechnologyPaymentPlan planItem = new TechnologyPaymentPlan();

                    // The forecast reads the player's metrics for the round before the
                    // technology's start, not the current round.
                    double[] economyForecast = GetEconomyForecast(playerName, technologiesToPlan[i].StartTimeMoment, currTechnologyName, AppCtrl.GameData);
                    double annualPercent = GameSettings.CreditAnnualPercent;
                    double monthPercent = annualPercent / 12;
                    bool isPurchase = IsPurchaseTechnology(playerName, currTechStartTimeMoment, technologiesToPlan[i], monthPercent, economyForecast);

                    if (isPurchase)
                    {

                        Credit credit = new Credit();
                        credit.Value = technologiesToPlan[i].RDCost;
                        credit.AnnualPercent = annualPercent;
                        credit.Duration = GetInvestmentReturnTime(playerName, technologiesToPlan[i].StartTimeMoment, technologiesToPlan[i], annualPercent, economyForecast); ;
                        planItem = CreateTechnologyPaymentPlan(playerName, technologiesToPlan[i].StartTimeMoment, technologiesToPlan[i].Name, isPurchase, credit, economyForecast);
                    } else
                    {
                        planItem.PlayerName = playerName;
                        planItem.TechnologyName = currTechnologyName;
                        planItem.IsPurchase = false;
                        planItem.MonthPaymentNatural = new double[GameSettings.MaxQRounds];
                        planItem.RDPaymentNatural = new double[GameSettings.MaxQRounds];
                        planItem.PercentPaymentNatural = new double[GameSettings.MaxQRounds];
                    }
                    result[i] = planItem.Clone();
                }
                return result;
            }

    /// <summary>
    /// Picks a robot's technology for the current round. A random draw decides whether to try a
    /// newer technology. A non-base pick is kept only if its credit plan says buy, in which case
    /// the plan is written to paymentHistory; otherwise the robot falls back to the base
    /// technology.
    /// </summary>
    public Technology GetRobotTechnology(string robotPlayerName, PlayerPaymentHistory paymentHistory, List<RoundStats> lstGameData)
    {
        Technology result = new Technology();

        string[] lstRobotNames = GetRobotNames().ToArray();
        int index = Array.IndexOf(lstRobotNames, robotPlayerName);

        // The index comes from GetRobotNames order, so the probability table must have an entry
        // for each robot position.
        double currRobotProb = _robotTechProbs[index];
        double dblRnd = _rnd.NextDouble();
        if (dblRnd >= currRobotProb)
        {
            // The same draw that passed the threshold is handed on for the random technology
            // choice.
            result = AppCtrl.GetNewestPlayerTechnology(robotPlayerName, dblRnd, TechnologySelectionMode.RandomTechnology);
        }
        else
        {
            result = AppCtrl.GetTechnologyByName(GameSettings.BaseTechnologyName);
        }

        if (result.Name != GameSettings.BaseTechnologyName)
        {
            TechnologyPaymentPlan tempPlanItem = PlanPaymentsByCredit(robotPlayerName, AppCtrl.CurrentRoundNumber, result.Name);
            if (tempPlanItem.IsPurchase)
            {
                // Only purchased plans change the payment history; a rejected plan leaves it
                // untouched.
                AppCtrl.UpdateTechnologyPaymentHistory(paymentHistory, tempPlanItem);
            }
            else
            {
                result = AppCtrl.GetTechnologyByName(GameSettings.BaseTechnologyName);
            }
        }

        return result;
    }

    /// <summary>
    /// Builds a robot's decision from the equilibrium prices and the per-player technology names.
    /// Order and marketing fields stay 0.
    /// </summary>
    public Decision GenerateRobotDecision(double[] nashPrices, string[] playerTechnologyNames, string robotPlayerName, List<RoundStats> lstGameData)
            {
                string[] playerNamesArray = lstGameData[0].PlayerAnswers.Where(ans => ans.Type == "Player").Select(player => player.PlayerName).ToArray();
                Decision result = new Decision()
                {
                    DecisionMakingUserName = robotPlayerName,
                    Price = 0,
                    Order = 0,
                    MarketingInvestmentPercent = 0,
                    MarketingInvestmentValue = 0
                };
                // nashPrices and playerTechnologyNames are read at the robot's position in
                // first-round "Player" order, the same order CalculateNashEquilibriumPrices uses.
                int index = Array.IndexOf(playerNamesArray, robotPlayerName);
                string robotTechnologyName = playerTechnologyNames[index];
                result.TechnologyName = robotTechnologyName;
                result.Price = nashPrices[index];

                return result;
            }
        }
}
