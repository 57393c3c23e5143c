using System;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using PriceEquilibriumLib;
using Settings;
using GS = Settings.GameSettings;

namespace GameModelLib
{
    /// <summary>
    /// Holds only static methods and no fields, so all state lives in the arguments; the Add, Set
    /// and Delete helpers and both Run methods change the passed List&lt;RoundStats&gt; in place,
    /// and callers see those changes through their own reference.
    /// </summary>
    public class GameModel
    {

        /// <summary>
        /// Loads the XML file at dbPathRegions and returns the Name attribute of every Region child
        /// of the root, in document order, keeping duplicates. XElement.Attribute returns null for
        /// a missing attribute, so a Region element without Name makes the .Value read throw
        /// NullReferenceException.
        /// </summary>
        public static List<string> GetTotalRegionsList(string dbPathRegions)
        {
            XDocument regionsDoc = XDocument.Load(dbPathRegions);
            List<string> lstTotalRegions = new List<string>();
            foreach (XElement elem in regionsDoc.Root.Elements("Region"))
            {
                string elemName = elem.Attribute("Name").Value;
                lstTotalRegions.Add(elemName);
            }
            return lstTotalRegions;
        }

        /// <summary>
        /// Same XML pattern as GetTotalRegionsList but for User elements: every User child of the
        /// root contributes its Name attribute in document order, with no element filtered out; a
        /// User without a Name attribute throws on the .Value read.
        /// </summary>
        public static List<string> GetCompoundActiveUsernames(string dbPathUsers)
        {
            List<string> lstActiveNames = new List<string>();
            XDocument usersDoc = XDocument.Load(dbPathUsers);
            var elements = from elem in usersDoc.Root.Elements("User")
                           select elem;
            foreach (XElement user in elements)
            {
                string name = user.Attribute("Name").Value;
                lstActiveNames.Add(name);
            }
            return lstActiveNames;
        }

        /// <summary>
        /// Builds the technology catalogue for a player in five passes: usage entries from the
        /// newest round, one Tech per version from the round-1 tables, release round and R&amp;D
        /// cost per version, the list of players using each version, and finally the "We use" mark
        /// for playerName. The catalogue always comes from lstGameData[0], so the first list
        /// element must be the round holding the Technology answers.
        /// </summary>
        public static List<Tech> GetTechnologiesData(string playerName, List<RoundStats> lstGameData)
        {
            // GetNextRoundNumber returns the largest RoundNumber already stored, so usage is taken
            // from the newest round only, not from a round still to be created.
            int roundNumber = GetNextRoundNumber(lstGameData);
            List<Tech> lstTechnologies = new List<Tech>();
            List<TechnologyByPlayer> lstUsedTechnology = new List<TechnologyByPlayer>();

            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].Type == "Player")
                        {
                            TechnologyByPlayer tech = new TechnologyByPlayer();
                            // A Player answer's Predicate encodes the chosen technology as
                            // "<name>_<version>"; a Predicate without '_' leaves techSplit with
                            // one element and techSplit[1] throws IndexOutOfRangeException.
                            string[] techSplit = lstGameData[i].PlayerAnswers[j].Predicate.Split('_');
                            tech.Name = techSplit[0];
                            tech.Version = techSplit[1];
                            // Each usage entry holds exactly one player; the join further down
                            // reads only PlayersUsingTechnology[0].
                            tech.PlayersUsingTechnology.Add(lstGameData[i].PlayerAnswers[j].PlayerName);
                            lstUsedTechnology.Add(tech);
                        }
                    }
                }
            }


            // Every Technology answer with Predicate "QualityLevel" yields one Tech per metric:
            // the answer's PlayerName is the technology name, the metric name is the version and
            // the metric value, cast to int, is its quality level.
            for (int i = 0; i < lstGameData[0].PlayerAnswers.Count; i++)
            {
                if (lstGameData[0].PlayerAnswers[i].Type == "Technology" &&
                    lstGameData[0].PlayerAnswers[i].Predicate == "QualityLevel")
                {
                    for (int j = 0; j < lstGameData[0].PlayerAnswers[i].Metrics.Count; j++)
                    {
                        Tech techData = new Tech();
                        techData.Name = lstGameData[0].PlayerAnswers[i].PlayerName;
                        techData.QualityLevel = (int)lstGameData[0].PlayerAnswers[i].Metrics[j].MetricValue;
                        // The matching CostLevel answer is searched by technology name and its
                        // metric at the same position j is used, so the QualityLevel and CostLevel
                        // answers must list versions in the same order and CostLevel must have at
                        // least as many metrics, or Metrics[j] throws.
                        for (int k = 0; k < lstGameData[0].PlayerAnswers.Count; k++)
                        {
                            if (lstGameData[0].PlayerAnswers[k].PlayerName == techData.Name
                                && lstGameData[0].PlayerAnswers[k].Type == "Technology"
                                && lstGameData[0].PlayerAnswers[k].Predicate == "CostLevel")
                            {
                                techData.CostLevel = (int)lstGameData[0].PlayerAnswers[k].Metrics[j].MetricValue;
                                break;
                            }
                        }
                        techData.Version = lstGameData[0].PlayerAnswers[i].Metrics[j].MetricName;
                        lstTechnologies.Add(techData);
                    }
                }
            }

            // Release round and R&D cost are read through the answer's string indexer with names
            // built from the version, e.g. version V2 reads "ReleaseRound_V2" and "RDCost_V2"; a
            // technology without these answers keeps the defaults of Tech.
            for (int i = 0; i < lstTechnologies.Count; i++)
            {
                string techName = lstTechnologies[i].Name;
                string techVer = lstTechnologies[i].Version;

                for (int j = 0; j < lstGameData[0].PlayerAnswers.Count; j++)
                {
                    if (lstGameData[0].PlayerAnswers[j].PlayerName == techName
                        && lstGameData[0].PlayerAnswers[j].Type == "Technology"
                        && lstGameData[0].PlayerAnswers[j].Predicate == "ReleaseRound")
                    {
                        // The double metric value is truncated toward zero by the int cast, so 3.9
                        // becomes round 3.
                        lstTechnologies[i].ReleaseDate = (int)lstGameData[0].PlayerAnswers[j]["ReleaseRound_" + techVer].MetricValue;
                    }

                    else if (lstGameData[0].PlayerAnswers[j].PlayerName == techName
                             && lstGameData[0].PlayerAnswers[j].Type == "Technology"
                             && lstGameData[0].PlayerAnswers[j].Predicate == "RDCost")
                    {
                        lstTechnologies[i].RdCost = lstGameData[0].PlayerAnswers[j]["RDCost_" + techVer].MetricValue;
                    }
                }
            }
            // Joins usage to catalogue on both name and version; a player who chose the same
            // version appears once per usage entry found in the newest round.
            for (int i = 0; i < lstTechnologies.Count; i++)
            {
                for (int j = 0; j < lstUsedTechnology.Count; j++)
                {
                    if (lstUsedTechnology[j].Name == lstTechnologies[i].Name &&
                        lstUsedTechnology[j].Version == lstTechnologies[i].Version)
                    {
                        lstTechnologies[i].PlayersUsing.Add(lstUsedTechnology[j].PlayersUsingTechnology[0]);
                    }
                }
            }

            // Only the matching Tech gets IsUsedByUs set to "We use"; the break stops scanning its
            // player list after the first hit, and unused technologies keep whatever default Tech
            // assigns.
            for (int i = 0; i < lstTechnologies.Count; i++)
            {
                for (int j = 0; j < lstTechnologies[i].PlayersUsing.Count; j++)
                {
                    if (lstTechnologies[i].PlayersUsing[j] == playerName)
                    {
                        lstTechnologies[i].IsUsedByUs = "We use";
                        break;
                    }
                }
            }
            return lstTechnologies;
        }

        /// <summary>
        /// Returns a quadratic cost for a technology at a quality level: the level's value from the
        /// round-1 "QualityLevel" table is shifted by 0.40, squared and scaled by a coefficient
        /// chosen by technologyName. Names other than TechnologyA, TechnologyB and TechnologyC, or
        /// a quality level the technology does not offer, leave the result at 0.
        /// </summary>
        public static double GetTechnologyCost(string technologyName, int qualityLevel,
            List<RoundStats> lstGameData)
        {
            Double cost = 0;
            var lstQualityLevels = new List<double[]>();
            for (int i = 0; i < lstGameData[0].PlayerAnswers.Count; i++)
            {
                if (lstGameData[0].PlayerAnswers[i].PlayerName == technologyName
                    && lstGameData[0].PlayerAnswers[i].Type == "Technology"
                    && lstGameData[0].PlayerAnswers[i].Predicate == "QualityLevel")
                {
                    for (int j = 0; j < lstGameData[0].PlayerAnswers[i].Metrics.Count; j++)
                    {
                        var level = (int)lstGameData[0].PlayerAnswers[i].Metrics[j].MetricValue;
                        // Each offered level is mapped to its value through the first element's
                        // "QualityLevel" answer, metric "Level<n>", e.g. level 3 reads "Level3";
                        // the pair {level, value} is kept for the match below.
                        var levelValue = lstGameData[0]["QualityLevel"]["Level" + level].MetricValue;
                        double[] qualityPair = {level, levelValue};
                        lstQualityLevels.Add(qualityPair);
                    }
                }
            }

            // The three coefficients are tangents of 15, 30 and 45 degrees, about 0.268, 0.577 and
            // 1.0.
            var aSq = Math.Tan(15 * Math.PI / 180);
            var bSq = Math.Tan(30 * Math.PI / 180);
            var cSq = Math.Tan(45 * Math.PI / 180);

            for (int i = 0; i < lstQualityLevels.Count; i++)
            {
                if (lstQualityLevels[i][0] == qualityLevel)
                {
                    // Worked example: a level value of 0.6 gives shift 0.2 and shift squared 0.04,
                    // so TechnologyA costs 1.0*0.04+0.2 = 0.24, TechnologyB 0.577*0.04+0.1 ≈ 0.123
                    // and TechnologyC 0.268*0.04 ≈ 0.0107. If several entries carry the requested
                    // level, the last one decides.
                    var shift = (lstQualityLevels[i][1] - 0.40);
                    if (technologyName == "TechnologyA")
                    {
                        cost = cSq * shift * shift + 0.2;
                    }
                    else if (technologyName == "TechnologyB")
                    {
                        cost = bSq * shift * shift + 0.1;
                    }
                    else if (technologyName == "TechnologyC")
                    {
                        cost = aSq*shift*shift;
                    }
                }
            }
            return cost;
        }

        /// <summary>
        /// Returns the RoundNumber of the first stored round in which the player's PlayerTechnology
        /// has tech's Name, or 0 when the technology's StartTimeMoment lies beyond the newest
        /// stored round or no round matches.
        /// </summary>
        public static int GetPlayerTechnologyUseStartMoment(string playerName,
            Technology tech, List<RoundStats>lstGameData)
        {

            int useStartMoment = 0;
            int gameDataCount = lstGameData.Count;
            // Last() throws InvalidOperationException on an empty list, and the method takes the
            // last element to hold the highest round.
            int maxExistingMoment = lstGameData.Last().RoundNumber;

            if (tech.StartTimeMoment > maxExistingMoment)
            {
                useStartMoment = 0;
            }
            else
            {
                for (int i = 0; i < gameDataCount; i++)
                {
                    var currentTimeMoment = lstGameData[i].RoundNumber;
                    var PlayerAnswers = lstGameData[i].PlayerAnswers;
                    // First() throws InvalidOperationException when a round has no Player answer
                    // for playerName, so every stored round up to the match must contain the
                    // player.
                    var playerAnswer =
                        PlayerAnswers.Where(
                            ans => ans.Type == "Player" && ans.PlayerName == playerName).First();
                    if (playerAnswer.PlayerTechnology.Name == tech.Name)
                    {
                        useStartMoment = currentTimeMoment;
                        break;
                    }
                }
            }
            return useStartMoment;
        }

        /// <summary>
        /// Returns the round in which the player moves from tech to another non-base technology, or
        /// newest round + 1 when no such switch is stored, or 0 when the technology was never used.
        /// The "+1" case is what GetMetricSumAtTechnologyUsePeriod and GetTechnologyROI clamp back
        /// to the newest round.
        /// </summary>
        public static int GetPlayerTechnologyUseEndMoment(string playerName,
            Technology tech, List<RoundStats> lstGameData)
        {

            int useEndMoment = 0;
            int gameDataCount = lstGameData.Count;
            int maxExistingMoment = lstGameData.Last().RoundNumber;
            // minExistingMoment - 1 equals maxExistingMoment, so the default end before the final
            // +1 is the newest stored round.
            int minExistingMoment = maxExistingMoment + 1;

            int useStartMoment = GetPlayerTechnologyUseStartMoment(playerName, tech, lstGameData);

            if (useStartMoment > 0)
            {
                // The start round minus one is used as a list index, which relies on round r being
                // stored at index r-1, i.e. rounds kept as 1, 2, 3 in order.
                int ind = useStartMoment - 1;
                useEndMoment = minExistingMoment - 1;

                for (int i = ind; i < gameDataCount; i++)
                {
                    var currentTimeMoment = lstGameData[i].RoundNumber;
                    var PlayerAnswers = lstGameData[i].PlayerAnswers;
                    var playerAnswer =
                        PlayerAnswers.Where(
                            ans => ans.Type == "Player" && ans.PlayerName == playerName).First();
                    var technologyName = playerAnswer.PlayerTechnology.Name;
                    // Going back to the base technology does not end the use period; only a
                    // different non-base technology does, so a base round in between keeps the
                    // period open.
                    if (technologyName != GS.BaseTechnologyName
                        && technologyName != tech.Name)
                    {
                        useEndMoment = i;
                        break;
                    }
                }

                // Converts the found index back to a round number. Trace with rounds 1..5 at
                // indexes 0..4: start round 2, another technology first at index 3 gives end 4;
                // with no switch the default 5 becomes 6.
                useEndMoment = useEndMoment + 1;
            }
            else
            {
                useEndMoment = 0;
            }
            return useEndMoment;
        }

        /// <summary>
        /// Returns the last period, counted from 1, in which the player still pays a nonzero
        /// monthly amount for tech, or 0 when nothing is owed; all technology items of every
        /// matching payment entry are considered.
        /// </summary>
        public static int GetTechnologyCreditEnd(string playerName, Technology tech, PlayerPaymentHistory paymentHistory)
        {
            int creditEndRound = 0;
            List<int> years = new List<int>();
            for (int i = 0; i < paymentHistory.PaymentHistoryItems.Length; i++)
            {
                if (paymentHistory.PaymentHistoryItems[i].PlayerName == playerName)
                {
                    for (int j = 0; j < paymentHistory.PaymentHistoryItems[i].TechnologyHistoryItems.Length; j++)
                    {
                        if (paymentHistory.PaymentHistoryItems[i].TechnologyHistoryItems[j].TechnologyName == tech.Name)
                        {
                            for (int k = 0; k < paymentHistory.PaymentHistoryItems[i].TechnologyHistoryItems[j].MonthPaymentNatural.Length; k++)
                            {
                                // Amounts whose magnitude is at most 0.001 count as zero, so
                                // rounding residue does not extend the credit.
                                if (Math.Abs(paymentHistory.PaymentHistoryItems[i].TechnologyHistoryItems[j].MonthPaymentNatural[k]) > 0.001)
                                {
                                    int year = k + 1;
                                    years.Add(year);
                                }
                            }
                        }
                    }
                }
            }
            // DefaultIfEmpty(0) makes Max return 0 for an empty list instead of throwing; e.g.
            // nonzero payments in periods at k = 0..5 give years 1..6 and an end of 6.
            creditEndRound = years.DefaultIfEmpty(0).Max();
            return creditEndRound;
        }

        /// <summary>
        /// Sums a metric over the rounds in which the player used tech, inclusive at both ends. The
        /// end is capped at the newest round, so an open period started in round 3 with newest
        /// round 7 sums rounds 3..7; an unused technology gives start 0 and a sum of 0.
        /// </summary>
        public static double GetMetricSumAtTechnologyUsePeriod(string metricName, string playerName,
            Technology tech, List<RoundStats> lstGameData)
        {
            double metricSum = 0;
            int gameDataCount = lstGameData.Count;

            int useStartMoment = GetPlayerTechnologyUseStartMoment(playerName, tech, lstGameData);
            int useEndMoment = GetPlayerTechnologyUseEndMoment(playerName, tech, lstGameData);
            int maxExistingMoment = lstGameData.Last().RoundNumber;
            if (useEndMoment > maxExistingMoment)
            {
                // tech is still in use
                useEndMoment = maxExistingMoment;
            }

            // Start and end each trigger a full scan through the start and end helpers; both are
            // computed before clamping, so the clamp only touches the end.
            metricSum = GetPlayerMetricSumAtInterval(metricName, playerName, useStartMoment, useEndMoment, lstGameData);
            return metricSum;
        }

        /// <summary>
        /// Adds GetMetricAtRound for every round from intervalStartMoment to intervalEndMoment
        /// inclusive, e.g. 3..5 sums three rounds. A start or end of 0 or less returns 0, and an
        /// end below the start gives no iterations and also 0.
        /// </summary>
        public static double GetPlayerMetricSumAtInterval(string metricName, string playerName,
            int intervalStartMoment, int intervalEndMoment, List<RoundStats> lstGameData)
        {
            double metricSum = 0;
            if ((intervalStartMoment > 0) && (intervalEndMoment > 0))
            {
                int iterationsCount = intervalEndMoment - intervalStartMoment + 1;
                for (int i = 0; i < iterationsCount; i++)
                {
                    int roundNumber = intervalStartMoment + i;
                    // A round missing from the list, or a player without the metric in it, adds
                    // the 100000000 default of GetMetricAtRound to the sum.
                    double metricValueAtRound = GetMetricAtRound(metricName, roundNumber, playerName, lstGameData);
                    metricSum = metricSum + metricValueAtRound;
                }
            }
            return metricSum;
        }

        /// <summary>
        /// Returns the named metric of the player's Player answer in the given round. The value
        /// 10^8 is returned when the round, the player or the metric is absent; callers get no
        /// other not-found signal and add or compare it like a real value.
        /// </summary>
        public static double GetMetricAtRound(string metricName, int roundNumber, string playerName,
            List<RoundStats> lstGameData)
        {
            double metricValue = Math.Pow(10, 8);

            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].PlayerName == playerName
                            && lstGameData[i].PlayerAnswers[j].Type == "Player")
                        {
                            for (int k = 0; k < lstGameData[i].PlayerAnswers[j].Metrics.Count; k++)
                            {
                                if (lstGameData[i].PlayerAnswers[j].Metrics[k].MetricName == metricName)
                                {
                                    metricValue = lstGameData[i].PlayerAnswers[j].Metrics[k].MetricValue;
                                    // The break ends only the metric scan, so within one answer
                                    // the first metric of that name wins, while a later Player
                                    // answer with the same name, or a later element with the same
                                    // RoundNumber, overwrites the result.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return metricValue;
        }

        /// <summary>
        /// Returns the relative change as a fraction, not a percentage: 110 now and 100 in the
        /// previous round gives (110-100)/100 = 0.1. A previous value of 0 yields Infinity or NaN,
        /// and a missing round brings in the 10^8 default.
        /// </summary>
        public static double GetMetricChangePercentAtRound(string metricName, int roundNumber, string playerName,
            List<RoundStats> lstGameData)
        {
            var currRound = roundNumber;
            var prevRound = roundNumber - 1;
            double currMetricValue = GetMetricAtRound(metricName, currRound, playerName, lstGameData);
            double prevMetricValue = GetMetricAtRound(metricName, prevRound, playerName, lstGameData);
            double metricChangePercent = (currMetricValue - prevMetricValue) / prevMetricValue;

            return metricChangePercent;
        }

        /// <summary>
        /// Reads a metric from the player's answer whose Predicate is "Advertising" in the given
        /// round, whatever its Type; 0 is returned when nothing matches, unlike GetMetricAtRound.
        /// </summary>
        public static double GetMarketingMetricAtRound(string metricNameAtRound, int roundNumber, string playerName,
            string predicate, List<RoundStats> lstGameData)
        {
            double metricValue = 0;

            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].PlayerName == playerName
                            && lstGameData[i].PlayerAnswers[j].Predicate == "Advertising")
                        {
                            for (int k = 0; k < lstGameData[i].PlayerAnswers[j].Metrics.Count; k++)
                            {
                                if (lstGameData[i].PlayerAnswers[j].Metrics[k].MetricName == metricNameAtRound)
                                {
                                    metricValue = lstGameData[i].PlayerAnswers[j].Metrics[k].MetricValue;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return metricValue;
        }

        /// <summary>
        /// Reads "Level&lt;n&gt;" from the first element's answer named "QualityValue" of Type
        /// Technology and Predicate "QualityLevelValue", e.g. level 2 reads "Level2"; returns 0
        /// when that answer is absent.
        /// </summary>
        public static double GetQualityLevelValue(int qualityLevel, List<RoundStats> lstGameData)
        {
            double qualityValue = 0;
            for (int i = 0; i < lstGameData[0].PlayerAnswers.Count; i++)
            {
                if (lstGameData[0].PlayerAnswers[i].PlayerName == "QualityValue"
                    && lstGameData[0].PlayerAnswers[i].Type == "Technology"
                    && lstGameData[0].PlayerAnswers[i].Predicate == "QualityLevelValue")
                {
                    qualityValue = lstGameData[0].PlayerAnswers[i]["Level" + qualityLevel].MetricValue;
                    break;
                }
            }
            return qualityValue;
        }

        /// <summary>
        /// Reads "RDCost_&lt;version&gt;" from the first element's RDCost answer of the technology,
        /// e.g. technologyName X and versionName V1 read "RDCost_V1"; returns 0 when the technology
        /// has no RDCost answer.
        /// </summary>
        public static double GetTechnologyRDCost(string technologyName, string versionName,
            List<RoundStats> lstGameData)
        {
            double rdCost = 0;

            for (int i = 0; i < lstGameData[0].PlayerAnswers.Count; i++)
            {
                if (lstGameData[0].PlayerAnswers[i].PlayerName == technologyName
                    && lstGameData[0].PlayerAnswers[i].Type == "Technology"
                    && lstGameData[0].PlayerAnswers[i].Predicate == "RDCost")
                {
                    rdCost = lstGameData[0].PlayerAnswers[i]["RDCost_" + versionName].MetricValue;
                    break;
                }
            }
            return rdCost;
        }

        /// <summary>
        /// Produces one history record per distinct (player, technology choice, round) found in
        /// Player answers of every stored round, with the quality level of that version taken from
        /// the round-1 tables.
        /// </summary>
        public static List<PlayerTechnologyHistory> GetTechnologyUsageHistory(List<RoundStats> lstGameData)
        {
            var playerTechnologyHistories = new List<PlayerTechnologyHistory>();
            var lstTechnologyUsageDescriptions = new List<string>();

            for (int i = 0; i < lstGameData.Count; i++)
            {
                int roundNumber = lstGameData[i].RoundNumber;
                for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                {
                    if (lstGameData[i].PlayerAnswers[j].Type == "Player")
                    {
                        string playerName = lstGameData[i].PlayerAnswers[j].PlayerName;
                        string techName = lstGameData[i].PlayerAnswers[j].Predicate;
                        // Key format "player#predicate#round"; player names and predicates must
                        // not contain '#', or the later Split puts the parts in the wrong fields.
                        string techUsageDescription = playerName +"#"+ techName +"#"+ roundNumber;
                        // List.Contains drops repeated triples, so a player listed twice in one
                        // round with the same choice yields one record.
                        if (!lstTechnologyUsageDescriptions.Contains(techUsageDescription))
                        {
                            lstTechnologyUsageDescriptions.Add(techUsageDescription);
                        }
                    }
                }
            }

            for (int i = 0; i < lstTechnologyUsageDescriptions.Count; i++)
            {
                string[] desc = lstTechnologyUsageDescriptions[i].Split('#');
                string playerName = desc[0];
                string predicate = desc[1];
                int roundNumber = Convert.ToInt32(desc[2]);
                // The predicate must have the "<name>_<version>" form; without '_'
                // validationSplit[1] throws.
                string[] validationSplit = predicate.Split('_');
                string techName = validationSplit[0];
                string versionName = validationSplit[1];
                int qualityLevel = 0;
                // The quality level is the metric named after the version in the technology's
                // round-1 QualityLevel answer; a technology without that answer keeps level 0.
                for (int j = 0; j < lstGameData[0].PlayerAnswers.Count; j++)
                {
                    if (lstGameData[0].PlayerAnswers[j].PlayerName == techName &&
                        lstGameData[0].PlayerAnswers[j].Type=="Technology" &&
                        lstGameData[0].PlayerAnswers[j].Predicate == "QualityLevel")
                    {
                        qualityLevel = (int) lstGameData[0].PlayerAnswers[j][versionName].MetricValue;
                        break;
                    }
                }

                var playerTechnologyHistoryObj = new PlayerTechnologyHistory
                                                          {
                                                              PlayerName = playerName,
                                                              QualityLevel = qualityLevel,
                                                              Round = roundNumber,
                                                              TechnologyName = techName,
                                                              TechnologyVersion = versionName
                                                          };
                playerTechnologyHistories.Add(playerTechnologyHistoryObj);
            }
            return playerTechnologyHistories;
        }


        /// <summary>
        /// Overwrites the first metric of that name in every answer carrying playerName in the
        /// given round, regardless of answer Type. Nothing is created when the metric is missing,
        /// so values that may not exist yet must be written with AddMetricAtRound.
        /// </summary>
        public static void SetMetricAtRound(string metricName, double metricValue,
            int roundNumber, string playerName, List<RoundStats> lstGameData)
        {
            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].PlayerName == playerName)
                        {
                            for (int k = 0; k < lstGameData[i].PlayerAnswers[j].Metrics.Count; k++)
                            {
                                if (lstGameData[i].PlayerAnswers[j].Metrics[k].MetricName == metricName)
                                {
                                    lstGameData[i].PlayerAnswers[j].Metrics[k].MetricValue = metricValue;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same overwrite as SetMetricAtRound but restricted to answers whose Predicate equals
        /// predicate; CreateAdvertisingModelForAllPlayers uses it on the "&lt;player&gt;Marketing"
        /// answer stored in round 1.
        /// </summary>
        public static void SetMarketingMetricAtRound(string metricName, double metricValue,
            int roundNumber, string playerName, string predicate, List<RoundStats> lstGameData)
        {
            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].PlayerName == playerName &&
                            lstGameData[i].PlayerAnswers[j].Predicate == predicate)
                        {
                            for (int k = 0; k < lstGameData[i].PlayerAnswers[j].Metrics.Count; k++)
                            {
                                if (lstGameData[i].PlayerAnswers[j].Metrics[k].MetricName == metricName)
                                {
                                    lstGameData[i].PlayerAnswers[j].Metrics[k].MetricValue = metricValue;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes every metric of that name from each answer carrying playerName in the given
        /// round, duplicates included.
        /// </summary>
        public static void DeleteMetricAtRound(string metricName, int roundNumber, string playerName,
            List<RoundStats> lstGameData)
        {
            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].PlayerName == playerName)
                        {
                            for (int k = 0; k < lstGameData[i].PlayerAnswers[j].Metrics.Count; k++)
                            {
                                if (lstGameData[i].PlayerAnswers[j].Metrics[k].MetricName == metricName)
                                {
                                    // The post-decrement keeps k on the same slot after RemoveAt
                                    // shifts the rest left, so the next element is not skipped;
                                    // with metrics [A, X, X] and name X both X entries are
                                    // removed.
                                    lstGameData[i].PlayerAnswers[j].Metrics.RemoveAt(k--);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads "Mean&lt;metricName&gt;" from the answer named "Total" in the given round, e.g.
        /// "Price" reads "MeanPrice"; these metrics exist only after RunModel or RunSalesModel
        /// appended the Total answer, and 0 is returned before that.
        /// </summary>
        public static double GetMeanMetricValue(string metricName, int roundNumber,
            List<RoundStats> lstGameDataWithTotal)
        {
            double meanValue = 0;
            for (int i = 0; i < lstGameDataWithTotal.Count; i++)
            {
                if (lstGameDataWithTotal[i].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameDataWithTotal[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameDataWithTotal[i].PlayerAnswers[j].PlayerName == "Total")
                        {
                            for (int k = 0; k < lstGameDataWithTotal[i].PlayerAnswers[j].Metrics.Count; k++)
                            {
                                string curMetricName = lstGameDataWithTotal[i].PlayerAnswers[j].Metrics[k].MetricName;
                                double curMetricValue = lstGameDataWithTotal[i].PlayerAnswers[j].Metrics[k].MetricValue;
                                if (curMetricName == "Mean" + metricName)
                                {
                                    meanValue = curMetricValue;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return meanValue;
        }

        /// <summary>
        /// Returns one new PlayerAnswer per Player answer of the round that has the metric,
        /// carrying the player's name and only the first metric of that name; the round's data is
        /// not modified.
        /// </summary>
        public static List<PlayerAnswer> GetMetricValuesForPlayersAtRound(int roundNumber, string metricName,
            List<RoundStats> lstGameData)
        {
            var lstPlayerAnswers = new List<PlayerAnswer>();

            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].Type == "Player")
                        {
                            for (int k = 0; k < lstGameData[i].PlayerAnswers[j].Metrics.Count; k++)
                            {
                                string curMetricName = lstGameData[i].PlayerAnswers[j].Metrics[k].MetricName;
                                double curMetricValue = lstGameData[i].PlayerAnswers[j].Metrics[k].MetricValue;
                                if (curMetricName == metricName)
                                {
                                    var playerAnswer = new PlayerAnswer();
                                    playerAnswer.PlayerName = lstGameData[i].PlayerAnswers[j].PlayerName;
                                    playerAnswer.Metrics.Add(new Metric(curMetricName, curMetricValue));

                                    // The result holds a second PlayerAnswer built through the
                                    // constructor from the temporary one's fields, so the
                                    // temporary object itself is not stored.
                                    lstPlayerAnswers.Add(new PlayerAnswer(playerAnswer.PlayerName,
                                        playerAnswer.ProductName, playerAnswer.Metrics,
                                        playerAnswer.Type, playerAnswer.Predicate));
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return lstPlayerAnswers;
        }

        /// <summary>
        /// Same extraction as GetMetricValuesForPlayersAtRound but only for players whose region
        /// matches. GetRegionNameByCompoundName returns "Region1" for every name, so regionName
        /// "Region1" selects all players and any other name selects none.
        /// </summary>
        public static List<PlayerAnswer> GetMetricValuesForPlayersAtRoundByRegion(int roundNumber,
                    string regionName, string metricName, List<RoundStats> lstGameData)
        {
            var lstPlayerAnswers = new List<PlayerAnswer>();

            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].Type == "Player")
                        {
                            string playerName = lstGameData[i].PlayerAnswers[j].PlayerName;
                            string regionNameOfPlayer = GetRegionNameByCompoundName(playerName);
                            if (regionNameOfPlayer == regionName)
                            {
                                for (int k = 0; k < lstGameData[i].PlayerAnswers[j].Metrics.Count; k++)
                                {
                                    string curMetricName = lstGameData[i].PlayerAnswers[j].Metrics[k].MetricName;
                                    double curMetricValue = lstGameData[i].PlayerAnswers[j].Metrics[k].MetricValue;
                                    if (curMetricName == metricName)
                                    {
                                        var playerAnswer = new PlayerAnswer();
                                        playerAnswer.PlayerName = lstGameData[i].PlayerAnswers[j].PlayerName;
                                        playerAnswer.Metrics.Add(new Metric(curMetricName, curMetricValue));

                                        lstPlayerAnswers.Add(new PlayerAnswer(playerAnswer.PlayerName,
                                            playerAnswer.ProductName, playerAnswer.Metrics,
                                            playerAnswer.Type, playerAnswer.Predicate));
                                        break;
                                    }
                                }

                            }
                        }
                    }
                }
            }
            return lstPlayerAnswers;
        }


        /// <summary>
        /// Averages the metric over Player answers in the region at the round, counting every
        /// matching metric including duplicates within one answer; with no match the mean is 0
        /// rather than NaN.
        /// </summary>
        public static double GetMeanRegionMetricAtRound(string metricName,
            string regionName, int roundNumber, List<RoundStats> lstGameData)
        {
            double meanMetricValue = 0;
            double metricValueSum = 0;
            int metricValueCount = 0;

            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].Type == "Player")
                        {
                            string playerName = lstGameData[i].PlayerAnswers[j].PlayerName;
                            string regionNameOfPlayer = GetRegionNameByCompoundName(playerName);
                            if (regionNameOfPlayer == regionName)
                            {
                                for (int k = 0; k < lstGameData[i].PlayerAnswers[j].Metrics.Count; k++)
                                {
                                    if (lstGameData[i].PlayerAnswers[j].Metrics[k].MetricName == metricName)
                                    {
                                        metricValueSum += lstGameData[i].PlayerAnswers[j].Metrics[k].MetricValue;
                                        metricValueCount++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (metricValueCount > 0)
            {
                meanMetricValue = metricValueSum/metricValueCount;
            }
            else
            {
                meanMetricValue = 0;
            }
            return meanMetricValue;
        }

        /// <summary>
        /// Averages a metric over all Player answers of the round; e.g. values 10, 20 and 30 give
        /// 20. The count is of matching metrics, so a duplicated metric weighs twice; with none
        /// found 0 is returned.
        /// </summary>
        public static double GetAverageMetricValueAtRound(string metricName, int roundNumber,
            List<RoundStats> lstGameData)
        {
            double averageMetricValue = 0;
            double metricValuesSum = 0;
            int playersCount = 0;

            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].Type == "Player")
                        {
                            for (int k = 0; k < lstGameData[i].PlayerAnswers[j].Metrics.Count; k++)
                            {
                                if (lstGameData[i].PlayerAnswers[j].Metrics[k].MetricName == metricName)
                                {
                                    metricValuesSum += lstGameData[i].PlayerAnswers[j].Metrics[k].MetricValue;
                                    playersCount++;
                                }
                            }
                        }
                    }
                }
            }
            if (playersCount > 0)
            {
                averageMetricValue = metricValuesSum / playersCount;
            }
            else
            {
                averageMetricValue = 0;
            }
            return averageMetricValue;
        }

        /// <summary>
        /// Computes a player's Quality or AverageProductionCost for a round as
        /// baseMetric*(1+levelValue): the player's technology choice gives the technology and
        /// version, the round-1 tables give the version's level and that level's value, and
        /// GetBaseTechnologyMetric supplies the base for the round.
        /// </summary>
        public static double GetTechnologyMetric(int roundNumber,
            string playerName, string metricName, List<RoundStats> lstGameData)
        {
            double metricValue = 0;

            string predicate = "";

            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].PlayerName == playerName &&
                            lstGameData[i].PlayerAnswers[j].Type == "Player")
                        {
                            predicate = lstGameData[i].PlayerAnswers[j].Predicate;
                            break;
                        }
                    }
                }
            }
            // A player without a Player answer in that round leaves predicate empty, Split returns
            // one element and predicateArray[1] throws, so the player must exist in the round.
            var predicateArray = predicate.Split('_');
            string techName = predicateArray[0];
            string version = predicateArray[1];
            string metric = "";
            // Any metricName other than "AverageProductionCost" reads the QualityLevel table; a
            // name other than "Quality" still finds a level but gets levelValue 0 below, so the
            // result is just the base.
            if (metricName == "AverageProductionCost")
            {
                metric = "CostLevel";
            }
            else
            {
                metric = "QualityLevel";
            }

            for (int i = 0; i < lstGameData.Count; i++)
            {
                int round = lstGameData[i].RoundNumber;
                // Technology tables are read from the element whose RoundNumber is 1, not from the
                // requested round.
                if (round == 1)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].PlayerName == techName &&
                            lstGameData[i].PlayerAnswers[j].Type == "Technology" &&
                            lstGameData[i].PlayerAnswers[j].Predicate == metric)
                        {
                            var curPlayerName = lstGameData[i].PlayerAnswers[j].PlayerName;
                            // The base is computed for the requested round, not round 1, so the
                            // technology's effect changes with the round number.
                            double baseTechnologyMetric = GetBaseTechnologyMetric(roundNumber, metricName, lstGameData);

                            for (int k = 0; k < lstGameData[i].PlayerAnswers[j].Metrics.Count; k++)
                            {
                                string curMetricName = lstGameData[i].PlayerAnswers[j].Metrics[k].MetricName;
                                if (curMetricName == version)
                                {
                                    var level = (int)lstGameData[i].PlayerAnswers[j].Metrics[k].MetricValue;
                                    var levelValue = 0.0;
                                    if (metricName == "AverageProductionCost")
                                    {
                                        // The level is mapped through the round-1 "CostValue" or
                                        // "QualityValue" answer, metric "Level<n>".
                                        levelValue = lstGameData[i]["CostValue"]["Level" + level].MetricValue;
                                    }
                                    else if(metricName == "Quality")
                                    {
                                        levelValue = lstGameData[i]["QualityValue"]["Level" + level].MetricValue;
                                    }
                                    // Worked example: base 10 and level value 0.2 give 10+10*0.2 =
                                    // 12; a negative level value lowers the result, e.g. -0.1
                                    // gives 9.
                                    metricValue = baseTechnologyMetric + baseTechnologyMetric * levelValue;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return metricValue;
        }

        /// <summary>
        /// Sums, over the base technology's factors, factor weight times the factor's value for the
        /// requested round: the base technology's round-1 answer with Predicate metricName lists
        /// factors as metrics, and each factor's own answer lists per-round values named
        /// "&lt;metric&gt;_Step&lt;n&gt;".
        /// </summary>
        public static double GetBaseTechnologyMetric(int roundNumber, string metricName, List<RoundStats> lstGameData)
        {

            var listMetric = new List<Metric>();
            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == 1)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].PlayerName == GS.BaseTechnologyName &&
                            lstGameData[i].PlayerAnswers[j].Type == "Technology" &&
                            lstGameData[i].PlayerAnswers[j].Predicate == metricName)
                        {
                            for (int k = 0; k < lstGameData[i].PlayerAnswers[j].Metrics.Count; k++)
                            {
                                // Copies name and value into new Metric objects, so the second
                                // pass cannot alter the stored round-1 data.
                                listMetric.Add(new Metric(
                                    lstGameData[i].PlayerAnswers[j].Metrics[k].MetricName,
                                    lstGameData[i].PlayerAnswers[j].Metrics[k].MetricValue));

                            }
                        }
                    }
                }
            }
            var percentDecreasePerStage = 0.0;
            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == 1)
                {
                    for (int j = 0; j < listMetric.Count; j++)
                    {
                        var curMetricName = listMetric[j].MetricName;
                        var curMetricValue = listMetric[j].MetricValue;
                        // Each factor name is also the PlayerName of a round-1 answer, reached
                        // through the RoundStats string indexer.
                        PlayerAnswer stepAnswer = lstGameData[i][curMetricName];
                        for (int k = 0; k < stepAnswer.Metrics.Count; k++)
                        {
                           var metrName = stepAnswer.Metrics[k].MetricName;
                           // Step metric names must contain '_' and a second part starting with
                           // "Step" followed by an integer, e.g. "Quality_Step4" gives factor
                           // "Quality" and step 4; any metric scanned before the match that lacks
                           // this form makes indexing or Convert.ToInt32 throw.
                           var arrayName = metrName.Split('_');
                           var nameFactor = arrayName[0];
                           var step = arrayName[1].Substring("Step".Length);
                           var stepValue = Convert.ToInt32(step);
                           if (nameFactor == metricName && stepValue == roundNumber)
                            {
                                // Worked example: factor weight 0.5 and "Quality_Step4" = 20 add
                                // 0.5*20 = 10 for round 4; the break keeps only the first matching
                                // step per factor.
                                percentDecreasePerStage += curMetricValue*stepAnswer.Metrics[k].MetricValue;
                                break;
                            }
                        }
                    }
                }
            }
            return percentDecreasePerStage;
        }


        /// <summary>
        /// Appends Quality and AverageProductionCost, both from GetTechnologyMetric, to every
        /// Player answer of the newest round. It appends without checking, so a second call adds
        /// duplicates that GetMetricAtRound never returns because the first match wins;
        /// RunSalesModel runs it before AddMarketSharesForAllPlayers, which needs Quality.
        /// </summary>
        public static void AddTechnologyMetricsForPlayers(List<RoundStats> lstGameData)
        {
            int roundNumber = GetNextRoundNumber(lstGameData);

            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].Type == "Player")
                        {
                            string playerName = lstGameData[i].PlayerAnswers[j].PlayerName;
                            string metricName = "Quality";
                            double qualityValue = GetTechnologyMetric(lstGameData[i].RoundNumber, playerName, metricName,
                                lstGameData);
                            string costMetricName = "AverageProductionCost";
                            double averageProductionCostValue = GetTechnologyMetric(lstGameData[i].RoundNumber, playerName, costMetricName,
                                lstGameData);

                            lstGameData[i].PlayerAnswers[j].Metrics.Add(new Metric(metricName, qualityValue));
                            lstGameData[i].PlayerAnswers[j].Metrics.Add(new Metric(costMetricName, averageProductionCostValue));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the metrics of the round-1 answer named "MarketingMemory" in stored order; their
        /// values act as weights that spread a marketing budget over the current and following
        /// rounds.
        /// </summary>
        private static List<Metric> GetMarketingFunction(List<RoundStats> lstGameData)
        {
            var marketingShareList = new List<Metric>();
            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == 1)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].PlayerName == "MarketingMemory")
                        {
                            for (int k = 0; k < lstGameData[i].PlayerAnswers[j].Metrics.Count; k++)
                            {
                                var curMetric = new Metric(
                                    lstGameData[i].PlayerAnswers[j].Metrics[k].MetricName,
                                    lstGameData[i].PlayerAnswers[j].Metrics[k].MetricValue);
                                marketingShareList.Add(curMetric);
                            }
                        }
                    }
                }
            }
            return marketingShareList;
        }

        /// <summary>
        /// Spreads each player's MarketingInvestment of the newest round over the following rounds
        /// in proportion to the marketing weights, accumulates the shares into the
        /// "&lt;player&gt;Marketing" Advertising answer held in round 1 under "Round&lt;n&gt;", and
        /// appends the current round's accumulated amount to the player as MarketingMemory.
        /// </summary>
        public static void CreateAdvertisingModelForAllPlayers(List<RoundStats> lstGameData)
        {
            // Shares that would fall after round 20 are dropped.
            int roundsCount = 20;

            var lstMarketingFunction = GetMarketingFunction(lstGameData);

            int roundNumber = GetNextRoundNumber(lstGameData);

            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].Type == "Player")
                        {
                            var lstFutureBudgetSums = new List<double>();
                            var playerName = lstGameData[i].PlayerAnswers[j].PlayerName;


                            double budgetSum = GetMetricAtRound("MarketingInvestment", roundNumber, playerName, lstGameData);
                            double resSum = 0;
                            // The weights are summed once per player; an all-zero set of weights
                            // gives resSum 0 and NaN shares.
                            for (int k = 0; k < lstMarketingFunction.Count; k++)
                            {
                                resSum = resSum + lstMarketingFunction[k].MetricValue;
                            }

                            for (int k = 0; k < lstMarketingFunction.Count; k++)
                            {
                                // Worked example: weights 0.5, 0.3 and 0.2 with a budget of 100 in
                                // round 5 give 50 for round 5, 30 for round 6 and 20 for round 7.
                                lstFutureBudgetSums.Add((lstMarketingFunction[k].MetricValue / resSum) * budgetSum);
                            }

                            for (int k = 0; k < lstFutureBudgetSums.Count; k++)
                            {
                                var budgetRound = roundNumber + k;
                                if (budgetRound <= roundsCount)
                                {
                                    var modelPlayer = playerName + "Marketing";
                                    var roundMetricName = "Round" + budgetRound;
                                    // All forecast budgets live in the element whose RoundNumber
                                    // is 1, so that answer and its "Round<n>" metrics must already
                                    // exist; GetMarketingMetricAtRound then reads 0 and
                                    // SetMarketingMetricAtRound writes nothing if they do not.
                                    var modelRoundNumber = 1;
                                    
                                    double modelBudget = GetMarketingMetricAtRound(roundMetricName, modelRoundNumber,
                                                                modelPlayer, "Advertising", lstGameData);
                                    double addBudget = lstFutureBudgetSums[k];
                                    double resultBudget = modelBudget + addBudget;
                                    SetMarketingMetricAtRound(roundMetricName, resultBudget, modelRoundNumber,
                                                                modelPlayer, "Advertising", lstGameData);

                                    // MarketingMemory receives the total after adding this round's
                                    // share, so it includes amounts spread into this round by
                                    // earlier rounds' budgets.
                                    if (budgetRound == roundNumber)
                                    {
                                        AddMetricAtRound("MarketingMemory", resultBudget,
                                                    roundNumber, playerName, lstGameData);
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Appends a new metric to the first answer with that PlayerName in each element holding
        /// the round, whatever its Type. An existing metric of the same name is not replaced, and
        /// since readers stop at the first match, the older value stays the one they see.
        /// </summary>
        public static void AddMetricAtRound(string metricName, double metricValue,
            int roundNumber, string playerName, List<RoundStats> lstGameData)
        {
            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].PlayerName == playerName)
                        {
                            lstGameData[i].PlayerAnswers[j].Metrics.Add(
                                new Metric(metricName, metricValue));
                            // The break ends only the answer scan, so if two elements share the
                            // round number each receives its own copy.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Averages every metric named metricName across the given answers; when none matches,
        /// count stays 0 and 0/0 yields NaN.
        /// </summary>
        public static double GetMeanMetricAtSingleRound(string metricName, List<PlayerAnswer> lstPlayerAnswers)
        {
            double metricMean = 0;
            double metricValueSum = 0;
            int count = 0;
            for (int j = 0; j < lstPlayerAnswers.Count; j++)
            {
                for (int k = 0; k < lstPlayerAnswers[j].Metrics.Count; k++)
                {
                    string curMetricName = lstPlayerAnswers[j].Metrics[k].MetricName;
                    double curMetricValue = lstPlayerAnswers[j].Metrics[k].MetricValue;
                    if (curMetricName == metricName)
                    {
                        metricValueSum += curMetricValue;
                        count++;
                    }
                }
            }
            metricMean = metricValueSum/count;

            return metricMean;
        }

        /// <summary>
        /// Adds every metric with that name over all Player answers of the round, duplicates
        /// included; 0 when the round or the metric is absent.
        /// </summary>
        public static double GetMetricSumAtRound(int roundNumber, string metricName, List<RoundStats> lstGameData)
        {
            double metricSum = 0;
            int count = 0;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                if (lstGameData[k].RoundNumber == roundNumber)
                {

                    for (int j = 0; j < lstGameData[k].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[k].PlayerAnswers[j].Type == "Player")
                        {
                            for (int i = 0; i < lstGameData[k].PlayerAnswers[j].Metrics.Count; i++)
                            {
                                string curMetricName = lstGameData[k].PlayerAnswers[j].Metrics[i].MetricName;
                                double curMetricValue = lstGameData[k].PlayerAnswers[j].Metrics[i].MetricValue;
                                if (curMetricName == metricName)
                                {
                                    metricSum += curMetricValue;
                                    count++;
                                }
                            }
                        }
                    }
                }
                
            }
            return metricSum;
        }

        /// <summary>
        /// Same sum as GetMetricSumAtRound limited to the region; with every player mapped to
        /// "Region1" it equals the full sum for "Region1" and 0 for other names.
        /// </summary>
        public static double GetMetricSumInRegionAtRound(int roundNumber,
            string metricName, string regionName, List<RoundStats> lstGameData)
        {
            double metricSum = 0;
            int count = 0;
            for (int k = 0; k < lstGameData.Count; k++)
            {
                if (lstGameData[k].RoundNumber == roundNumber)
                {

                    for (int j = 0; j < lstGameData[k].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[k].PlayerAnswers[j].Type == "Player")
                        {
                            var username = lstGameData[k].PlayerAnswers[j].PlayerName;
                            var regionOfUser = GetRegionNameByCompoundName(username);
                            if (regionOfUser == regionName)
                            {
                                for (int i = 0; i < lstGameData[k].PlayerAnswers[j].Metrics.Count; i++)
                                {
                                    string curMetricName = lstGameData[k].PlayerAnswers[j].Metrics[i].MetricName;
                                    double curMetricValue = lstGameData[k].PlayerAnswers[j].Metrics[i].MetricValue;
                                    if (curMetricName == metricName)
                                    {
                                        metricSum += curMetricValue;
                                        count++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return metricSum;
        }

        /// <summary>
        /// Returns the sum of the player's metric over the list elements from index 0 up to the
        /// element holding roundNumber, so it is cumulative only when rounds are stored in order.
        /// </summary>
        public static double GetCumulativeMetricByRound(int roundNumber, string metricName,
            string playerName, List<RoundStats> lstGameData)
        {
            double cumulativeSumValue = 0;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                if (lstGameData[k].RoundNumber == roundNumber)
                {
                    for (int i = 0; i < lstGameData[k].PlayerAnswers.Count; i++)
                    {
                        var playerAnswer = lstGameData[k].PlayerAnswers[i];
                        if (playerAnswer.Type == "Player" && playerAnswer.PlayerName == playerName)
                        {
                            for (int t = 0; t < playerAnswer.Metrics.Count; t++)
                            {
                                if (playerAnswer.Metrics[t].MetricName == metricName)
                                {
                                    for (int f = 0; f <= k; f++)
                                    {
                                        // Reads each earlier element through the RoundStats and
                                        // PlayerAnswer indexers, so every earlier element must
                                        // contain the player and the metric.
                                        cumulativeSumValue = cumulativeSumValue + lstGameData[f][playerName][metricName].MetricValue;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return cumulativeSumValue;

        }
        
        /// <summary>
        /// Turns one metric into shares: each player's attractiveness is (mean/value) raised to
        /// sign*delta and the shares are attractiveness divided by the total. Price uses a positive
        /// exponent, so a lower price scores higher; every other metric uses a negative one, making
        /// the score (value/mean)^delta.
        /// </summary>
        public static List<PlayerAnswer> GetMarketShareByMetric(string metricName, double deltaAttractiveness,
            List<PlayerAnswer> lstPlayerAnswers)
        {
            int sign = 0;
            if (metricName == "Price")
            {
                sign = 1;//меньше цена лучше
            }
            else
            {
                sign = -1; //больше тем лучше
            }
            // The mean counts only metrics named metricName; an empty list gives NaN here but then
            // produces no entries below.
            double metricMean = GetMeanMetricAtSingleRound(metricName, lstPlayerAnswers);

            var lstCurPlayerAnswers = new List<PlayerAnswer>();

            for (int j = 0; j < lstPlayerAnswers.Count; j++)
            {
                for (int k = 0; k < lstPlayerAnswers[j].Metrics.Count; k++)
                {
                    string curMetricName = lstPlayerAnswers[j].Metrics[k].MetricName;
                    double curMetricValue = lstPlayerAnswers[j].Metrics[k].MetricValue;
                    if (curMetricName == metricName)
                    {
                        double marketShareByMetric = 0;

                        if (metricMean != 0)
                        {
                            if (curMetricValue != 0)
                            {
                                // Worked example with delta 2: prices 8 and 12 have mean 10 and
                                // scores (10/8)^2 = 1.5625 and (10/12)^2 ≈ 0.694, so the shares
                                // below come out near 0.692 and 0.308.
                                marketShareByMetric = Math.Pow((metricMean) / curMetricValue,
                                                               sign * deltaAttractiveness);
                            }
                            else
                            {
                                // A zero value or a zero mean scores 0, which avoids division by
                                // zero and gives that player no share.
                                marketShareByMetric = 0;
                            }
                        }
                        else
                        {
                            marketShareByMetric = 0;
                        }
                        var playerName = lstPlayerAnswers[j].PlayerName;

                        var newMetricName = metricName + "Attractiveness";
                        var metric = new Metric(newMetricName,marketShareByMetric);
                        var pl = new PlayerAnswer(playerName, new List<Metric> { metric });
                        lstCurPlayerAnswers.Add(pl);
                    }
                }

            }


            // The normalizer sums each player's single attractiveness metric; if all scores are 0
            // every share is set to 0 instead of NaN.
            double metricSum = 0;
            for (int j = 0; j < lstCurPlayerAnswers.Count; j++)
            {
                metricSum = metricSum + lstCurPlayerAnswers[j].Metrics[0].MetricValue;
            }

            var lstAnswersMarketShares = new List<PlayerAnswer>();

            for (int j = 0; j < lstCurPlayerAnswers.Count; j++)
            {
                var playerName = lstCurPlayerAnswers[j].PlayerName;
                var curMarketShare = lstCurPlayerAnswers[j].Metrics[0].MetricValue;
                double marketShare = 0;
                if (curMarketShare != 0 && metricSum != 0)
                {
                    marketShare = curMarketShare / metricSum;
                }
                else
                {
                    marketShare = 0;
                }
                var lstMetrics = new List<Metric> { new Metric(metricName + "MarketShare", marketShare) };
                var playerObj = new PlayerAnswer(playerName, lstMetrics);
                lstAnswersMarketShares.Add(playerObj);

            }

            return lstAnswersMarketShares;
        }

        /// <summary>
        /// Combines three share lists into one MarketShare per player: the player's price, quality
        /// and marketing shares are added and divided by the sum over all entries of the three
        /// lists. Each non-empty list sums to about 1, so with three lists the divisor is about 3.
        /// </summary>
        public static List<PlayerAnswer> GetTotalMarketShareInfo(List<PlayerAnswer> lstMarketSharesPrice,
            List<PlayerAnswer> lstMarketSharesQuality, List<PlayerAnswer> lstMarketSharesMarketing)
        {
            var lstTotalAnswers = new List<PlayerAnswer>();
            double marketShareSum = 0;

            for (int i = 0; i < lstMarketSharesPrice.Count; i++)
            {
                marketShareSum = marketShareSum + lstMarketSharesPrice[i].Metrics[0].MetricValue;
            }

            for (int j = 0; j < lstMarketSharesQuality.Count; j++)
            {
                marketShareSum = marketShareSum + lstMarketSharesQuality[j].Metrics[0].MetricValue;
            }

            for (int k = 0; k < lstMarketSharesMarketing.Count; k++)
            {
                marketShareSum = marketShareSum + lstMarketSharesMarketing[k].Metrics[0].MetricValue;
            }

            // Players are taken from the price list, so a player absent from it gets no total
            // share even if present in the other lists.
            for (int i = 0; i < lstMarketSharesPrice.Count; i++)
            {
                var playerName = lstMarketSharesPrice[i].PlayerName;
                double playerShareSum = 0;

                for (int j = 0; j < lstMarketSharesPrice.Count; j++)
                {
                    if (lstMarketSharesPrice[j].PlayerName == playerName)
                    {
                        playerShareSum = playerShareSum + lstMarketSharesPrice[j].Metrics[0].MetricValue;
                        break;
                    }
                }

                for (int j = 0; j < lstMarketSharesQuality.Count; j++)
                {
                    if (lstMarketSharesQuality[j].PlayerName == playerName)
                    {
                        playerShareSum = playerShareSum + lstMarketSharesQuality[j].Metrics[0].MetricValue;
                        break;
                    }
                }

                for (int j = 0; j < lstMarketSharesMarketing.Count; j++)
                {
                    if (lstMarketSharesMarketing[j].PlayerName == playerName)
                    {
                        playerShareSum = playerShareSum + lstMarketSharesMarketing[j].Metrics[0].MetricValue;
                        break;
                    }
                }

                // Worked example: shares 0.692, 0.5 and 0.4 against a divisor of 3 give 1.592/3 ≈
                // 0.531; if all shares are 0 the division is 0/0 and yields NaN.
                double playerMarketShare = playerShareSum / marketShareSum;

                var playerObj = new PlayerAnswer(playerName, new List<Metric>
                                                               {
                                                                   new Metric("MarketShare", playerMarketShare)
                                                               });
                lstTotalAnswers.Add(playerObj);
            }

            return lstTotalAnswers;
        }

        /// <summary>
        /// With regionCount fixed at 1 the regional demand equals the market demand of
        /// GetDifferentialDemandAtRound.
        /// </summary>
        public static double GetDifferentialDemandInRegion(int roundNumber)
        {
            int regionCount = 1;
            double marketDemand = GetDifferentialDemandAtRound(roundNumber);
            double regionDemand = marketDemand/regionCount;
            return regionDemand;
        }

        //Метод возвращает параметры кривой жизненного цикла
        private static double[] GetLifecycleCurveParameters()
        {
            // The values are returned as {M, to, ti} and GetDifferentialDemandAtRound,
            // GetLifecycleStageMoments and CreateLifecycleStages read them by position, so the
            // order is part of the contract; a new array is built on each call.
            double M = 100000;
            double to = 0.037;
            double ti = 0.257;
            double[] lcp = {M, to, ti};
            return lcp;
        }

        /// <summary>
        /// Returns the market demand of one round from the lifecycle curve with t = roundNumber;
        /// round 1 always gives 0 and round 2 is reduced to three quarters of the curve value.
        /// </summary>
        public static double GetDifferentialDemandAtRound(int roundNumber)
        {
            double marketDemandByMoment;

            if (roundNumber == 1)
            {
                marketDemandByMoment = 0;
            }
            else
            {
                var t = roundNumber;

                var lcp = GetLifecycleCurveParameters();

                double M = lcp[0];
                double to = lcp[1];
                double ti = lcp[2];
                // The expression is M*(to+ti)^2/to*e^(-(to+ti)t) / (ti/to*e^(-(to+ti)t)+1)^2,
                // which rises to a peak near t ≈ 6.59 and then falls; at t = 2 it is about 5498.
                marketDemandByMoment = M*(to + ti)*(to + ti)/to*Math.Exp(-1*(to + ti)*t)/((ti/to*Math.Exp(-1*(to + ti)*t) + 1)* (ti / to * Math.Exp(-1 * (to + ti) * t) + 1));
                if (roundNumber == 2)
                {
                    // The 0.75 factor applies only to round 2, turning about 5498 into about 4124.
                    marketDemandByMoment = marketDemandByMoment*0.75;
                }
            }
            return marketDemandByMoment;
        }

        /// <summary>
        /// Returns three moments of the demand curve: tmid is where it peaks and tmin and tmax lie
        /// on either side of it. With the stored parameters they come to about 2.11, 6.59 and
        /// 11.07.
        /// </summary>
        public static double[] GetLifecycleStageMoments()
        {
            var lcp = GetLifecycleCurveParameters();
            double M = lcp[0];
            double to = lcp[1];
            double ti = lcp[2];
            double tmin = -1*(1/(to + ti))*Math.Log((2 + Math.Sqrt(3))*(to/ti));
            double tmid = -1*(1/(to + ti))*Math.Log((to/ti));
            double tmax = -1*(1/(to + ti))*Math.Log((1/(2 + Math.Sqrt(3)))*(to/ti));
            var moments = new double[] {tmin, tmid, tmax};
            return moments;
        }

        /// <summary>
        /// Splits rounds 1..qRounds into five named lifecycle stages, each stage starting where the
        /// previous one ends. The first boundary comes from the mean and standard deviation of the
        /// round numbers; the next three use the curve moments of GetLifecycleStageMoments, all
        /// rounded to int, and the last stage ends at qRounds.
        /// </summary>
        public static LifecycleStage[] CreateLifecycleStages(int qRounds)
        {
            var lcp = GetLifecycleCurveParameters();
            double M = lcp[0];
            double to = lcp[1];
            double ti = lcp[2];

            var qLifeCyclePeriod = new double[qRounds];
            for (int i = 0; i < qRounds; i++)
            {
                qLifeCyclePeriod[i] = i + 1;
            }
            // Convert.ToInt32 rounds halves to even, so the mean 10.5 of rounds 1..20 becomes 10.
            int meanTime = Convert.ToInt32(qLifeCyclePeriod.Average());
            // Trace for qRounds 20: squared deviations from 10 sum to 670, 670/20 = 33.5 and its
            // root 5.79 rounds to 6, so the innovators stage ends at |10-12| = 2, early adopters
            // end at 2+2 = 4, early majority at 7, late majority at 11, and laggards run from 11
            // to 20.
            int dtMean = Convert.ToInt32(Math.Sqrt(qLifeCyclePeriod.Sum(t => (t - meanTime)*(t - meanTime))/qRounds));


            int stageInnovatorsStart = 1;
            int stageInnovatorsEnd = Math.Abs(Convert.ToInt32(meanTime - 2 * dtMean));
            int stageEarlyAdoptersStart = stageInnovatorsEnd;
            int stageEarlyAdoptersEnd = stageEarlyAdoptersStart + Convert.ToInt32(-1*(1 / (to + ti)) * Math.Log((2 + Math.Sqrt(3)) * (to / ti)));
            int stageEarlyMajorityStart = stageEarlyAdoptersEnd;
            int stageEarlyMajorityEnd = Convert.ToInt32(-1*(1 / (to + ti)) * Math.Log((to / ti)));
            int stageLateMajorityStart = stageEarlyMajorityEnd;
            int stageLateMajorityEnd = Convert.ToInt32(-1*(1 / (to + ti)) * Math.Log((1 / (2 + Math.Sqrt(3))) * (to / ti)));
            int stageLaggardsStart = stageLateMajorityEnd;
            int stageLaggardsEnd = qRounds;

            // Stage names are taken from GameCtrl.ResString with the keys shown, so the labels
            // follow its resource lookup.
            var lcStages = new LifecycleStage[] {new LifecycleStage(GameCtrl.ResString("lcStageNameInnovators"), stageInnovatorsStart, stageInnovatorsEnd),
                                                new LifecycleStage(GameCtrl.ResString("lcStageNameEarlyAdopters"), stageEarlyAdoptersStart, stageEarlyAdoptersEnd),
                                                new LifecycleStage(GameCtrl.ResString("lcStageNameEarlyMajority"), stageEarlyMajorityStart, stageEarlyMajorityEnd),
                                                new LifecycleStage(GameCtrl.ResString("lcStageNameLateMajority"), stageLateMajorityStart, stageLateMajorityEnd),
                                                new LifecycleStage(GameCtrl.ResString("lcStageNameLaggards"), stageLaggardsStart, stageLaggardsEnd)};
            return lcStages;
        }

        /// <summary>
        /// Returns the largest regional demand over rounds 1..qRounds, or Double.MinValue when
        /// qRounds is below 1; round 1 always contributes 0.
        /// </summary>
        public static double GetMaximumDifferentialDemand(int qRounds)
        {
            double maxVal = Double.MinValue;
            for (int k = 1; k <= qRounds; k++)
            {
                var curVal = GetDifferentialDemandInRegion(k);
                if (maxVal < curVal)
                {
                    maxVal = curVal;
                }
            }
            return maxVal;
        }

        /// <summary>
        /// Computes the same maximum as GetMaximumDifferentialDemand, since both loops call
        /// GetDifferentialDemandInRegion.
        /// </summary>
        public static double GetMaximumDifferentialDemandInRegion(int qRounds)
        {
            double maxVal = Double.MinValue;
            for (int k = 1; k <= qRounds; k++)
            {
                var curVal = GetDifferentialDemandInRegion(k);
                if (maxVal < curVal)
                {
                    maxVal = curVal;
                }
            }
            return maxVal;
        }

        /// <summary>
        /// Returns the smallest value of the metric over all Player answers in every stored round,
        /// or Double.MaxValue when no answer has it.
        /// </summary>
        public static double GetMetricAbsoluteMinimum(string metricName, List<RoundStats> lstGameData)
        {
            double metricMin = Double.MaxValue;
            for (int k = 0; k < lstGameData.Count; k++)
            {
                var curRoundNumber = lstGameData[0].RoundNumber;
                for (int j = 0; j < lstGameData[k].PlayerAnswers.Count; j++)
                {
                    if (lstGameData[k].PlayerAnswers[j].Type == "Player")
                    {
                        for (int i = 0; i < lstGameData[k].PlayerAnswers[j].Metrics.Count; i++)
                        {
                            if (lstGameData[k].PlayerAnswers[j].Metrics[i].MetricName == metricName)
                            {
                                if (metricMin > lstGameData[k].PlayerAnswers[j].Metrics[i].MetricValue)
                                {
                                    metricMin = lstGameData[k].PlayerAnswers[j].Metrics[i].MetricValue;
                                }
                            }
                        }
                    }
                }
            }
            return metricMin;
        }

        /// <summary>
        /// Returns the largest value of the metric over all Player answers in every stored round,
        /// or Double.MinValue when no answer has it.
        /// </summary>
        public static double GetMetricAbsoluteMaximum(string metricName, List<RoundStats> lstGameData)
        {
            double metricMax = Double.MinValue;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                var curRoundNumber = lstGameData[0].RoundNumber;
                for (int j = 0; j < lstGameData[k].PlayerAnswers.Count; j++)
                {
                    if (lstGameData[k].PlayerAnswers[j].Type == "Player")
                    {
                        for (int i = 0; i < lstGameData[k].PlayerAnswers[j].Metrics.Count; i++)
                        {

                            if (lstGameData[k].PlayerAnswers[j].Metrics[i].MetricName == metricName)
                            {
                                if (metricMax < lstGameData[k].PlayerAnswers[j].Metrics[i].MetricValue)
                                {
                                    metricMax = lstGameData[k].PlayerAnswers[j].Metrics[i].MetricValue;
                                }
                            }

                        }
                    }
                }
            }
            return metricMax;
        }

        /// <summary>
        /// Returns the largest per-company sum across all rounds; with GetCompanyNameByCompoundName
        /// returning the full player name, each company is a single player, and Double.MinValue
        /// comes back for an empty list.
        /// </summary>
        public static double GetCompanyMetricSumAbsoluteMaximum(string metricName, List<RoundStats> lstGameData)
        {
            double metricMax = Double.MinValue;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                var roundNumber = lstGameData[k].RoundNumber;
                var companyNames = GetCompanyNamesAtRound(roundNumber, lstGameData);
                for (int i = 0; i < companyNames.Count; i++)
                {
                    var companyName = companyNames[i];
                    double metricSumAtRound = GetCompanyMetricSumInAllRegionsAtRound(companyName, metricName, roundNumber, lstGameData);
                    if (metricMax < metricSumAtRound)
                    {
                        metricMax = metricSumAtRound;
                    }
                }
            }
            return metricMax;
        }

        /// <summary>
        /// Sums the metric over all Player answers of each stored element and returns the smallest
        /// of these sums; an element without the metric sums to 0 and so can be the minimum.
        /// </summary>
        public static double GetMetricSumAbsoluteMinimum(string metricName, List<RoundStats> lstGameData)
        {
            double metricMin = Double.MaxValue;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                double metricSum = 0;
                var curRoundNumber = lstGameData[0].RoundNumber;
                for (int j = 0; j < lstGameData[k].PlayerAnswers.Count; j++)
                {
                    if (lstGameData[k].PlayerAnswers[j].Type == "Player")
                    {
                        for (int i = 0; i < lstGameData[k].PlayerAnswers[j].Metrics.Count; i++)
                        {

                            if (lstGameData[k].PlayerAnswers[j].Metrics[i].MetricName == metricName)
                            {
                                metricSum = metricSum + lstGameData[k].PlayerAnswers[j].Metrics[i].MetricValue;
                            }
                        }
                    }
                }
                // Double.MaxValue is returned only when the list itself is empty.
                if (metricMin > metricSum)
                {
                    metricMin = metricSum;
                }
            }
            return metricMin;
        }

        /// <summary>
        /// Maximum of the metric over every round for Player answers whose company name equals
        /// companyName, i.e. whose full player name equals it; Double.MinValue when none matches.
        /// </summary>
        public static double GetMetricAbsoluteMaximumForCompany(string companyName, string metricName, List<RoundStats> lstGameData)
        {
            double metricMax = Double.MinValue;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                var curRoundNumber = lstGameData[0].RoundNumber;
                for (int j = 0; j < lstGameData[k].PlayerAnswers.Count; j++)
                {
                    if (lstGameData[k].PlayerAnswers[j].Type == "Player")
                    {
                        string curUsername = lstGameData[k].PlayerAnswers[j].PlayerName;
                        string curCompanyName = GetCompanyNameByCompoundName(curUsername);
                        if (curCompanyName == companyName)
                        {
                            for (int i = 0; i < lstGameData[k].PlayerAnswers[j].Metrics.Count; i++)
                            {

                                if (lstGameData[k].PlayerAnswers[j].Metrics[i].MetricName == metricName)
                                {
                                    if (metricMax < lstGameData[k].PlayerAnswers[j].Metrics[i].MetricValue)
                                    {
                                        metricMax = lstGameData[k].PlayerAnswers[j].Metrics[i].MetricValue;
                                    }
                                }

                            }
                        }
                    }
                }
            }
            return metricMax;
        }

        /// <summary>
        /// Maximum of the metric over every round for Player answers in the region; with every
        /// player in "Region1" this is the overall maximum for that region name and Double.MinValue
        /// for any other.
        /// </summary>
        public static double GetMetricAbsoluteMaximumForRegion(string regionName, string metricName, List<RoundStats> lstGameData)
        {
            double metricMax = Double.MinValue;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                var curRoundNumber = lstGameData[0].RoundNumber;
                for (int j = 0; j < lstGameData[k].PlayerAnswers.Count; j++)
                {
                    if (lstGameData[k].PlayerAnswers[j].Type == "Player")
                    {
                        string curUsername = lstGameData[k].PlayerAnswers[j].PlayerName;
                        string curRegionName = GetRegionNameByCompoundName(curUsername);
                        if (curRegionName == regionName)
                        {
                            for (int i = 0; i < lstGameData[k].PlayerAnswers[j].Metrics.Count; i++)
                            {

                                if (lstGameData[k].PlayerAnswers[j].Metrics[i].MetricName == metricName)
                                {
                                    if (metricMax < lstGameData[k].PlayerAnswers[j].Metrics[i].MetricValue)
                                    {
                                        metricMax = lstGameData[k].PlayerAnswers[j].Metrics[i].MetricValue;
                                    }
                                }

                            }
                        }
                    }
                }
            }
            return metricMax;
        }

        /// <summary>
        /// Minimum counterpart of GetMetricAbsoluteMaximumForCompany, returning Double.MaxValue
        /// when no answer matches.
        /// </summary>
        public static double GetMetricAbsoluteMinimumForCompany(string companyName, string metricName, List<RoundStats> lstGameData)
        {
            double metricMin = Double.MaxValue;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                var curRoundNumber = lstGameData[0].RoundNumber;
                for (int j = 0; j < lstGameData[k].PlayerAnswers.Count; j++)
                {
                    if (lstGameData[k].PlayerAnswers[j].Type == "Player")
                    {
                        string curUsername = lstGameData[k].PlayerAnswers[j].PlayerName;
                        string curCompanyName = GetCompanyNameByCompoundName(curUsername);
                        if (curCompanyName == companyName)
                        {
                            for (int i = 0; i < lstGameData[k].PlayerAnswers[j].Metrics.Count; i++)
                            {

                                if (lstGameData[k].PlayerAnswers[j].Metrics[i].MetricName == metricName)
                                {
                                    if (metricMin > lstGameData[k].PlayerAnswers[j].Metrics[i].MetricValue)
                                    {
                                        metricMin = lstGameData[k].PlayerAnswers[j].Metrics[i].MetricValue;
                                    }
                                }

                            }
                        }
                    }
                }
            }
            return metricMin;
        }

        /// <summary>
        /// Minimum counterpart of GetMetricAbsoluteMaximumForRegion, returning Double.MaxValue when
        /// no answer matches.
        /// </summary>
        public static double GetMetricAbsoluteMinimumForRegion(string regionName, string metricName, List<RoundStats> lstGameData)
        {
            double metricMin = Double.MaxValue;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                var curRoundNumber = lstGameData[0].RoundNumber;
                for (int j = 0; j < lstGameData[k].PlayerAnswers.Count; j++)
                {
                    if (lstGameData[k].PlayerAnswers[j].Type == "Player")
                    {
                        string curUsername = lstGameData[k].PlayerAnswers[j].PlayerName;
                        string curRegionName = GetRegionNameByCompoundName(curUsername);
                        if (curRegionName == regionName)
                        {
                            for (int i = 0; i < lstGameData[k].PlayerAnswers[j].Metrics.Count; i++)
                            {

                                if (lstGameData[k].PlayerAnswers[j].Metrics[i].MetricName == metricName)
                                {
                                    if (metricMin > lstGameData[k].PlayerAnswers[j].Metrics[i].MetricValue)
                                    {
                                        metricMin = lstGameData[k].PlayerAnswers[j].Metrics[i].MetricValue;
                                    }
                                }

                            }
                        }
                    }
                }
            }
            return metricMin;
        }

        /// <summary>
        /// Smallest per-company sum across all rounds; company names are taken per round, so a
        /// company absent in a round is not compared there.
        /// </summary>
        public static double GetMinCompanyMetricSum(string metricName, List<RoundStats> lstGameData)
        {
            double metricMin = Double.MaxValue;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                var roundNumber = lstGameData[k].RoundNumber;
                var companyNames = GetCompanyNamesAtRound(roundNumber, lstGameData);
                for (int i = 0; i < companyNames.Count; i++)
                {
                    var companyName = companyNames[i];
                    double metricSumAtRound = GetCompanyMetricSumInAllRegionsAtRound(companyName, metricName, roundNumber, lstGameData);
                    if (metricMin > metricSumAtRound)
                    {
                        metricMin = metricSumAtRound;
                    }
                }
            }
            return metricMin;
        }

        /// <summary>
        /// Largest per-company sum across all rounds, computed the same way as
        /// GetCompanyMetricSumAbsoluteMaximum.
        /// </summary>
        public static double GetMaxCompanyMetricSum(string metricName, List<RoundStats> lstGameData)
        {
            double metricMax = Double.MinValue;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                var roundNumber = lstGameData[k].RoundNumber;
                var companyNames = GetCompanyNamesAtRound(roundNumber, lstGameData);
                for (int i = 0; i < companyNames.Count; i++)
                {
                    var companyName = companyNames[i];
                    double metricSumAtRound = GetCompanyMetricSumInAllRegionsAtRound(companyName, metricName, roundNumber, lstGameData);
                    if (metricMax < metricSumAtRound)
                    {
                        metricMax = metricSumAtRound;
                    }
                }
            }
            return metricMax;
        }

        /// <summary>
        /// Smallest per-company mean across all rounds, the mean being the company sum divided by
        /// the number of regions found in the data.
        /// </summary>
        public static double GetMinCompanyMetricMean(string metricName, List<RoundStats> lstGameData)
        {
            double metricMin = Double.MaxValue;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                var roundNumber = lstGameData[k].RoundNumber;
                var companyNames = GetCompanyNamesAtRound(roundNumber, lstGameData);
                for (int i = 0; i < companyNames.Count; i++)
                {
                    var companyName = companyNames[i];
                    double metricMeanAtRound = GetMeanCompanyMetricAtRound(companyName, metricName, roundNumber, lstGameData);
                    if (metricMin > metricMeanAtRound)
                    {
                        metricMin = metricMeanAtRound;
                    }
                }
            }
            return metricMin;
        }

        /// <summary>
        /// Largest per-company mean across all rounds, using GetMeanCompanyMetricAtRound.
        /// </summary>
        public static double GetMaxCompanyMetricMean(string metricName, List<RoundStats> lstGameData)
        {
            double metricMax = Double.MinValue;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                var roundNumber = lstGameData[k].RoundNumber;
                var companyNames = GetCompanyNamesAtRound(roundNumber, lstGameData);
                for (int i = 0; i < companyNames.Count; i++)
                {
                    var companyName = companyNames[i];
                    double metricMeanAtRound = GetMeanCompanyMetricAtRound(companyName, metricName, roundNumber, lstGameData);
                    if (metricMax < metricMeanAtRound)
                    {
                        metricMax = metricMeanAtRound;
                    }
                }
            }
            return metricMax;
        }

        /// <summary>
        /// Like GetMinCompanyMetricSum but rounds numbered 1 or below are skipped, so round-1
        /// starting values cannot set the minimum.
        /// </summary>
        public static double GetMinCompanyMetricSum_NoStartRound(string metricName, List<RoundStats> lstGameData)
        {
            double metricMin = Double.MaxValue;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                var roundNumber = lstGameData[k].RoundNumber;
                if (roundNumber > 1)
                {
                    var companyNames = GetCompanyNamesAtRound(roundNumber, lstGameData);
                    for (int i = 0; i < companyNames.Count; i++)
                    {
                        var companyName = companyNames[i];
                        double metricSumAtRound = GetCompanyMetricSumInAllRegionsAtRound(companyName, metricName, roundNumber, lstGameData);
                        if (metricMin > metricSumAtRound)
                        {
                            metricMin = metricSumAtRound;
                        }
                    }
                }
            }
            return metricMin;
        }

        /// <summary>
        /// Like GetMaxCompanyMetricSum but only rounds numbered above 1 are compared.
        /// </summary>
        public static double GetMaxCompanyMetricSum_NoStartRound(string metricName, List<RoundStats> lstGameData)
        {
            double metricMax = Double.MinValue;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                var roundNumber = lstGameData[k].RoundNumber;
                if (roundNumber > 1)
                {
                    var companyNames = GetCompanyNamesAtRound(roundNumber, lstGameData);
                    for (int i = 0; i < companyNames.Count; i++)
                    {
                        var companyName = companyNames[i];
                        double metricSumAtRound = GetCompanyMetricSumInAllRegionsAtRound(companyName, metricName, roundNumber, lstGameData);
                        if (metricMax < metricSumAtRound)
                        {
                            metricMax = metricSumAtRound;
                        }
                    }
                }
            }
            return metricMax;
        }

        /// <summary>
        /// Like GetMinCompanyMetricMean but only rounds numbered above 1 are compared.
        /// </summary>
        public static double GetMinCompanyMetricMean_NoStartRound(string metricName, List<RoundStats> lstGameData)
        {
            double metricMin = Double.MaxValue;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                var roundNumber = lstGameData[k].RoundNumber;
                if (roundNumber > 1)
                {
                    var companyNames = GetCompanyNamesAtRound(roundNumber, lstGameData);
                    for (int i = 0; i < companyNames.Count; i++)
                    {
                        var companyName = companyNames[i];
                        double metricMeanAtRound = GetMeanCompanyMetricAtRound(companyName, metricName, roundNumber, lstGameData);
                        if (metricMin > metricMeanAtRound)
                        {
                            metricMin = metricMeanAtRound;
                        }
                    }
                }
            }
            return metricMin;
        }

        /// <summary>
        /// Like GetMaxCompanyMetricMean but only rounds numbered above 1 are compared.
        /// </summary>
        public static double GetMaxCompanyMetricMean_NoStartRound(string metricName, List<RoundStats> lstGameData)
        {
            double metricMax = Double.MinValue;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                var roundNumber = lstGameData[k].RoundNumber;
                if (roundNumber > 1)
                {
                    var companyNames = GetCompanyNamesAtRound(roundNumber, lstGameData);
                    for (int i = 0; i < companyNames.Count; i++)
                    {
                        var companyName = companyNames[i];
                        double metricMeanAtRound = GetMeanCompanyMetricAtRound(companyName, metricName, roundNumber, lstGameData);
                        if (metricMax < metricMeanAtRound)
                        {
                            metricMax = metricMeanAtRound;
                        }
                    }
                }
            }
            return metricMax;
        }

        /// <summary>
        /// Smallest per-company sum within one round; Double.MaxValue when the round is missing or
        /// has no players.
        /// </summary>
        public static double GetMinCompanyMetricAtRound(string metricName,
            int roundNumber, List<RoundStats> lstGameData)
        {
            double metricMin = Double.MaxValue;
            var companyNames = GetCompanyNamesAtRound(roundNumber, lstGameData);
            for (int j = 0; j < lstGameData.Count; j++)
            {
                if (lstGameData[j].RoundNumber == roundNumber)
                {
                    for (int i = 0; i < companyNames.Count; i++)
                    {
                        var companyName = companyNames[i];
                        double metricSumAtRound = GetCompanyMetricSumInAllRegionsAtRound(companyName, metricName,
                                                                                         roundNumber, lstGameData);
                        if (metricMin > metricSumAtRound)
                        {
                            metricMin = metricSumAtRound;
                        }
                    }
                }
            }

            return metricMin;
        }

        /// <summary>
        /// Largest per-company sum within one round; Double.MinValue when the round is missing or
        /// has no players.
        /// </summary>
        public static double GetMaxCompanyMetricAtRound(string metricName,
            int roundNumber, List<RoundStats> lstGameData)
        {
            double metricMax = Double.MinValue;
            var companyNames = GetCompanyNamesAtRound(roundNumber, lstGameData);
            for (int j = 0; j < lstGameData.Count; j++)
            {
                if (lstGameData[j].RoundNumber == roundNumber)
                {
                    for (int i = 0; i < companyNames.Count; i++)
                    {
                        var companyName = companyNames[i];
                        double metricSumAtRound = GetCompanyMetricSumInAllRegionsAtRound(companyName, metricName,
                                                                                         roundNumber, lstGameData);
                        if (metricMax < metricSumAtRound)
                        {
                            metricMax = metricSumAtRound;
                        }
                    }
                }
            }

            return metricMax;
        }

        /// <summary>
        /// Largest value among players of the region in the round, read through GetMetricAtRound,
        /// so a player lacking the metric takes part with 100000000.
        /// </summary>
        public static double GetMaxMetricInRegionAtRound(int roundNumber,
                    string metricName, string regionName, List<RoundStats> lstGameData)
        {
            double metricMax = Double.MinValue;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                if (lstGameData[k].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[k].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[k].PlayerAnswers[j].Type == "Player")
                        {
                            string playerName = lstGameData[k].PlayerAnswers[j].PlayerName;
                            string regionOfPlayer = GetRegionNameByCompoundName(playerName);
                            if (regionOfPlayer == regionName)
                            {
                                var metricValue = GetMetricAtRound(metricName, roundNumber, playerName,lstGameData);
                                if (metricMax < metricValue)
                                {
                                    metricMax = metricValue;
                                }
                            }
                        }
                    }
                }
            }
            return metricMax;
        }

        /// <summary>
        /// Smallest value among players of the region in the round; a player lacking the metric
        /// enters as 100000000 and so rarely becomes the minimum.
        /// </summary>
        public static double GetMinMetricInRegionAtRound(int roundNumber,
                                    string metricName, string regionName, List<RoundStats> lstGameData)
        {
            double metricMin = Double.MaxValue;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                if (lstGameData[k].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[k].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[k].PlayerAnswers[j].Type == "Player")
                        {
                            string playerName = lstGameData[k].PlayerAnswers[j].PlayerName;
                            string regionOfPlayer = GetRegionNameByCompoundName(playerName);
                            if (regionOfPlayer == regionName)
                            {
                                var metricValue = GetMetricAtRound(metricName, roundNumber, playerName, lstGameData);
                                if (metricMin > metricValue)
                                {
                                    metricMin = metricValue;
                                }
                            }
                        }
                    }
                }
            }
            return metricMin;
        }

        /// <summary>
        /// Sums the metric over Player answers whose company and region both match, in the first
        /// element holding the round; 0 when nothing matches.
        /// </summary>
        public static double
            GetCompanyMetricSumInRegionAtRound(string companyName,
                string metricName, string regionName, int roundNumber, List<RoundStats> lstGameData)
        {
            double metricSumAtRoundInRegion = 0;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                if (lstGameData[k].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[k].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[k].PlayerAnswers[j].Type == "Player")
                        {
                            string playerName = lstGameData[k].PlayerAnswers[j].PlayerName;
                            string companyOfPlayer = GetCompanyNameByCompoundName(playerName);
                            string regionOfPlayer = GetRegionNameByCompoundName(playerName);
                            if (companyOfPlayer == companyName && regionOfPlayer == regionName)
                            {
                                for (int i = 0; i < lstGameData[k].PlayerAnswers[j].Metrics.Count; i++)
                                {
                                    if (lstGameData[k].PlayerAnswers[j].Metrics[i].MetricName == metricName)
                                    {
                                        double metricValue =
                                            lstGameData[k].PlayerAnswers[j].Metrics[i].MetricValue;
                                        metricSumAtRoundInRegion += metricValue;
                                    }
                                }
                            }
                        }
                    }
                    // The break stops after the first element with the round, so a duplicated
                    // round is not counted twice.
                    break;
                }
            }

            return metricSumAtRoundInRegion;
        }

        /// <summary>
        /// Distinct region names of all players over all rounds, in first-seen order; with the
        /// current region lookup this is {"Region1"} whenever any player exists and empty
        /// otherwise.
        /// </summary>
        public static List<string> GetRegionsList(List<RoundStats> lstGameData)
        {
            List<string> lstRegionsNames = new List<string>();
            for (int k = 0; k < lstGameData.Count; k++)
            {
                int round = lstGameData[k].RoundNumber;
                var lstPlayersNames = GetPlayersNamesAtRound(lstGameData, round);
                for (int i = 0; i < lstPlayersNames.Count; i++)
                {
                    string curRegionName = GetRegionNameByCompoundName(lstPlayersNames[i]);
                    if (!lstRegionsNames.Contains(curRegionName))
                    {
                        lstRegionsNames.Add(curRegionName);
                    }
                }
            }
            return lstRegionsNames;
        }

        /// <summary>
        /// Distinct company names over all rounds in first-seen order; since the company name is
        /// the full player name, this is the list of distinct players.
        /// </summary>
        public static List<string> GetCompaniesList(List<RoundStats> lstGameData)
        {
            List<string> lstCompaniesNames = new List<string>();
            for (int k = 0; k < lstGameData.Count; k++)
            {
                int round = lstGameData[k].RoundNumber;
                var lstPlayersNames = GetPlayersNamesAtRound(lstGameData, round);
                for (int i = 0; i < lstPlayersNames.Count; i++)
                {
                    string curCompanyName = GetCompanyNameByCompoundName(lstPlayersNames[i]);
                    if (!lstCompaniesNames.Contains(curCompanyName))
                    {
                        lstCompaniesNames.Add(curCompanyName);
                    }
                }
            }
            return lstCompaniesNames;
        }

        /// <summary>
        /// Sums the company's metric over every region found in round 1, for the given round;
        /// regions are taken only from round 1, so the result is 0 when round 1 has no players.
        /// </summary>
        public static double
            GetCompanyMetricSumInAllRegionsAtRound(string companyName,
                string metricName, int roundNumber, List<RoundStats> lstGameData)
        {
            double metricSumAtRoundInAllRegions = 0;
            var lstRegionsNames = GetRegionsNames(lstGameData);
            int regionsCount = lstRegionsNames.Count;
            for (int k = 0; k < lstGameData.Count; k++)
            {
                if (lstGameData[k].RoundNumber == roundNumber)
                {

                    for (int i = 0; i < regionsCount; i++)
                    {
                        double metricSumAtRoundInRegion =
                            GetCompanyMetricSumInRegionAtRound(companyName, metricName, lstRegionsNames[i],
                                                                      roundNumber, lstGameData);
                        if (metricName == "Profit" || metricName == "TotalProfit")
                        {
                            metricSumAtRoundInAllRegions += metricSumAtRoundInRegion/1;
                        }
                        else
                        {
                            metricSumAtRoundInAllRegions += metricSumAtRoundInRegion;
                        }
                        
                    }
                }

            }
            return metricSumAtRoundInAllRegions;
        }

        /// <summary>
        /// Despite the name, returns the largest RoundNumber already stored, which callers treat as
        /// the round being computed; an empty list returns Int32.MinValue.
        /// </summary>
        public static int GetNextRoundNumber(List<RoundStats> lstGameData)
        {
            int nextRoundNumber = Int32.MinValue;
            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (nextRoundNumber < lstGameData[i].RoundNumber)
                {
                    nextRoundNumber = lstGameData[i].RoundNumber;
                }
            }
            return nextRoundNumber;
        }

        /// <summary>
        /// Returns MarketingMemory divided by Sales for the player in the round, or 0 when sales
        /// are 0. Sales comes from GetMetricAtRound, so a missing Sales metric divides by
        /// 100000000; RunSalesModel calls it only after appending this round's Sales.
        /// </summary>
        public static double GetAverageMarketingCost(int roundNumber, string playerName, List<RoundStats>lstGameData)
        {
            double averageMarketingCost = 0;
            double metricValueMarketingMemory = 0;
            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].PlayerName == playerName &&
                            lstGameData[i].PlayerAnswers[j].Type == "Player")
                        {
                            for (int k = 0; k < lstGameData[i].PlayerAnswers[j].Metrics.Count; k++)
                            {
                                if (lstGameData[i].PlayerAnswers[j].Metrics[k].MetricName == "MarketingMemory")
                                {
                                    metricValueMarketingMemory = lstGameData[i].PlayerAnswers[j].Metrics[k].MetricValue;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            double metricValueSales = GetMetricAtRound("Sales", roundNumber, playerName, lstGameData);
            if (metricValueSales != 0)
            {
                averageMarketingCost = metricValueMarketingMemory / metricValueSales;
            }
            else
            {
                averageMarketingCost = 0;
            }
            return averageMarketingCost;
        }

        /// <summary>
        /// Returns the R&amp;D cost of the player's technology version only in a round where the
        /// choice differs from the previous round, else 0. Example: "X_V1" in round 3 and "X_V2" in
        /// round 4 give RDCost_V2 in round 4 and 0 in round 5 if unchanged.
        /// </summary>
        public static double GetCurrentRDCost(int roundNumber, string playerName, List<RoundStats>lstGameData)
        {
            double currentRDCost = 0;
            string curPredicateName = "";
            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].Type == "Player" && lstGameData[i].PlayerAnswers[j].PlayerName == playerName)
                        {
                            curPredicateName = lstGameData[i].PlayerAnswers[j].Predicate;
                            break;
                        }
                    }
                }
            }
            string prevPredicateName = "";
            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == roundNumber - 1)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].Type == "Player" && lstGameData[i].PlayerAnswers[j].PlayerName == playerName)
                        {
                            prevPredicateName = lstGameData[i].PlayerAnswers[j].Predicate;
                            break;
                        }
                    }
                }
            }
            // A player missing from the previous round leaves prevPredicateName empty, so the
            // first stored choice counts as a change; an empty current choice with a non-empty
            // previous one makes validationSplit[1] throw.
            if (prevPredicateName != curPredicateName)
            {
                string[] validationSplit = curPredicateName.Split('_');
                string techName = validationSplit[0];
                string versionName = validationSplit[1];

                for (int j = 0; j < lstGameData[0].PlayerAnswers.Count; j++)
                {
                    if (lstGameData[0].PlayerAnswers[j].PlayerName == techName &&
                        lstGameData[0].PlayerAnswers[j].Type == "Technology" &&
                        lstGameData[0].PlayerAnswers[j].Predicate == "RDCost")
                    {
                        currentRDCost = lstGameData[0].PlayerAnswers[j]["RDCost_" + versionName].MetricValue;
                        break;
                    }
                }
            }
            return currentRDCost;
        }

        /// <summary>
        /// Adds GetMetricAtRound over every Player answer of the round; a player lacking the metric
        /// adds 100000000.
        /// </summary>
        public static double GetSalesMetricSumAtRound(string metricName,
            int roundNumber, List<RoundStats> lstGameData)
        {
            double sumValue = 0;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                if (lstGameData[k].RoundNumber == roundNumber)
                {
                    for (int i = 0; i < lstGameData[k].PlayerAnswers.Count; i++)
                    {
                        if (lstGameData[k].PlayerAnswers[i].Type == "Player")
                        {
                            var username = lstGameData[k].PlayerAnswers[i].PlayerName;
                            double metricValue = GetMetricAtRound(metricName, lstGameData[k].RoundNumber, username, lstGameData);
                            sumValue = sumValue + metricValue;
                        }
                    }
                }
            }
            return sumValue;
        }

        /// <summary>
        /// Builds a chart label "Firm" + company part + user part: the user token loses its first
        /// four characters and the company name loses its first seven, so both must be at least
        /// that long or Substring throws.
        /// </summary>
        public static string GetFirmNameForCharts(string compoundUsername)
        {
            string firmName = "";
            string username = GetUsernameByCompoundName(compoundUsername);
            string companyName = GetCompanyNameByCompoundName(compoundUsername);
            string curUser = username.Substring("user".Length);
            string curComp = companyName.Substring("Company".Length);
            firmName = "Firm" + curComp + curUser;
            return firmName;

        }

        /// <summary>
        /// Splits the compound name on "_" and returns the first token; names with fewer than three
        /// tokens throw on the token reads that follow, so callers must pass three-part names.
        /// </summary>
        public static string GetUsernameByCompoundName(string compoundName)
        {
            var delim = "_";
            var str = compoundName;
            var tokens = str.Split(new string[]{delim}, StringSplitOptions.None);
            string username = tokens[0];
            var companyName = tokens[1];
            var regionName = tokens[2];
            return username;
        }

        /// <summary>
        /// The company name is the compound name unchanged, so company-level aggregates work on
        /// individual players.
        /// </summary>
        public static string GetCompanyNameByCompoundName(string compoundName)
        {
            string companyName = compoundName;
            return companyName;
        }

        /// <summary>
        /// Every name maps to the same region "Region1", which makes all region filters in this
        /// class either match every player or none.
        /// </summary>
        public static string GetRegionNameByCompoundName(string compoundName)
        {
            string regionName = "Region1";
            return regionName;
        }

        /// <summary>
        /// Compares the two players' regions; with the fixed region lookup this is always true.
        /// </summary>
        public static bool CheckUserBelongsToCurrentPlayerRegion(string playerName, string currentPlayer)
        {
            var regionOfPlayer = GetRegionNameByCompoundName(playerName);
            var regionOfCurrentPlayer = GetRegionNameByCompoundName(currentPlayer);
            if (regionOfPlayer == regionOfCurrentPlayer)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sums the metric over players in the same region as username; with the fixed region
        /// lookup this equals GetSalesMetricSumAtRound for the same round.
        /// </summary>
        public static double GetSalesMetricSumAtRoundByRegion(string metricName, string username,
            int roundNumber, List<RoundStats> lstGameData)
        {
            double sumValue = 0;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                if (lstGameData[k].RoundNumber == roundNumber)
                {
                    for (int i = 0; i < lstGameData[k].PlayerAnswers.Count; i++)
                    {
                        if (lstGameData[k].PlayerAnswers[i].Type == "Player")
                        {
                            var curUsername = lstGameData[k].PlayerAnswers[i].PlayerName;
                            if (CheckUserBelongsToCurrentPlayerRegion(curUsername, username))
                            {
                                double metricValue = GetMetricAtRound(metricName,
                                                                      lstGameData[k].RoundNumber, curUsername,
                                                                      lstGameData);
                                sumValue = sumValue + metricValue;
                            }
                        }
                    }
                }
            }
            return sumValue;
        }

        /// <summary>
        /// Adds GetMetricAtRound over every Player answer of the round, giving the same result as
        /// GetSalesMetricSumAtRound.
        /// </summary>
        public static double GetMetricValuesSumAtRound(string metricName,
            int roundNumber, List<RoundStats> lstGameData)
        {
            double sumValue = 0;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                if (lstGameData[k].RoundNumber == roundNumber)
                {
                    for (int i = 0; i < lstGameData[k].PlayerAnswers.Count; i++)
                    {
                        if (lstGameData[k].PlayerAnswers[i].Type == "Player")
                        {
                            var username = lstGameData[k].PlayerAnswers[i].PlayerName;
                            double metricValue = GetMetricAtRound(metricName, lstGameData[k].RoundNumber, username, lstGameData);
                            sumValue = sumValue + metricValue;
                        }
                    }
                }
            }
            return sumValue;
        }

        /// <summary>
        /// Running total of the per-round sums for the list elements from index 0 to the element
        /// holding roundNumber; e.g. sums 5, 7 and 9 for rounds 1..3 give 21 at round 3.
        /// </summary>
        public static double GetIntegralMetricAtRound(string metricName, int roundNumber, List<RoundStats> lstGameData)
        {
            double sumValue = 0;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                if (lstGameData[k].RoundNumber == roundNumber)
                {
                    for (int i = 0; i <= k; i++)
                    {
                        int curRoundNumber = lstGameData[i].RoundNumber;
                        double curSumValue = GetSalesMetricSumAtRound(metricName, curRoundNumber, lstGameData);
                        sumValue = sumValue + curSumValue;
                    }
                }
            }
            return sumValue;
        }

        /// <summary>
        /// Returns (round, amount) pairs from the round-1 Advertising answer of
        /// "&lt;player&gt;Marketing", in stored metric order, giving the marketing budget planned
        /// for each future round.
        /// </summary>
        public static List<double[]> GetMarketingForecast(string playerName, List<RoundStats> lstGameData)
        {
            var lstMarketingResult = new List<double[]>();

            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == 1)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].PlayerName == playerName + "Marketing" &&
                            lstGameData[i].PlayerAnswers[j].Type == "Marketing" &&
                            lstGameData[i].PlayerAnswers[j].Predicate == "Advertising")
                        {
                            for (int k = 0; k < lstGameData[i].PlayerAnswers[j].Metrics.Count; k++)
                            {
                                string curMetricName = lstGameData[i].PlayerAnswers[j].Metrics[k].MetricName;
                                double roundNumber = Convert.ToDouble(curMetricName.Substring("Round".Length));
                                double metricValue = lstGameData[i].PlayerAnswers[j].Metrics[k].MetricValue;
                                double[] arrayAnswer = { roundNumber, metricValue };
                                lstMarketingResult.Add(arrayAnswer);
                            }
                        }
                    }
                }
            }
            return lstMarketingResult;
        } 

        /// <summary>
        /// Returns the total budget whose current-round share under the marketing weights equals
        /// price*marketingPercent*order, computed as
        /// price*marketingPercent*sumOfWeights/firstWeight*order. Example: weights 0.5, 0.3, 0.2,
        /// price 10, percent 0.1 and order 100 give 200, of which the first weight's share 0.5 is
        /// 100. An empty weight list makes the [0] access throw; a zero first weight returns 0.
        /// </summary>
        public static double GetMarketingInvestment(double price, double order, double marketingPercent, List<RoundStats> lstGameData)
        {
            double marketingInvestment = 0;

            var lstMarketingFunction = GetMarketingFunction(lstGameData);
            double resSum = 0;
            for (int i = 0; i < lstMarketingFunction.Count; i++)
            {
                resSum = resSum + lstMarketingFunction[i].MetricValue;
            }

            if (lstMarketingFunction[0].MetricValue != 0)
            {
                marketingInvestment = price * marketingPercent * resSum / lstMarketingFunction[0].MetricValue * order;
            }
            else
            {
                marketingInvestment = 0;
            }
            
            return marketingInvestment;
        }

        /// <summary>
        /// Lists (round, technology name) for every answer with playerName in every stored round,
        /// whatever its Type; each such answer must have a non-null PlayerTechnology.
        /// </summary>
        public static List<object[]> GetTechnologiesUsedAtAllRounds(string playerName,
            List<RoundStats> lstGameData)
        {
            var usedTechnologies = new List<object[]>();

            for (int i = 0; i < lstGameData.Count; i++)
            {
                var curRoundNumber = lstGameData[i].RoundNumber;
                for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                {
                    if (lstGameData[i].PlayerAnswers[j].PlayerName == playerName)
                    {
                        usedTechnologies.Add(new object[] { curRoundNumber, lstGameData[i].PlayerAnswers[j].PlayerTechnology.Name });
                    }
                }
            }
            return usedTechnologies;
        }

        /// <summary>
        /// Forecast sales are regional demand of the round times the market share; e.g. demand 5000
        /// and share 0.25 give 1250.
        /// </summary>
        public static double GetSalesForecast(string playerName, int roundNumber, double marketShare)
        {
            double regionDifferentialDemand = GetDifferentialDemandInRegion(roundNumber);
            double salesForecast = regionDifferentialDemand*marketShare;
            return salesForecast;
        }

        /// <summary>
        /// Both branches return DecreaseCoefficient times the current unit production cost plus 0,
        /// e.g. 0.95*20 = 19.
        /// </summary>
        public static double GetForecastUnitProductionCost(double startUnitProductionCost,
            double currentUnitProductionCost, Technology tech)
        {
            double forecastingValue = 0;
            double baseTechRDCost = 0;
            
            if (tech.Name == GS.BaseTechnologyName)
            {
                forecastingValue = tech.DecreaseCoefficient*currentUnitProductionCost + baseTechRDCost;
            }
            else
            {
                forecastingValue = tech.DecreaseCoefficient*currentUnitProductionCost + baseTechRDCost;
            }
            return forecastingValue;
        }

        /// <summary>
        /// Adds the forecast unit production cost to the round's monthly payment per forecast unit,
        /// where forecast units are demand of the round times the previous round's MarketShare; in
        /// round 1 demand is 0, so the per-unit payment becomes Infinity or NaN.
        /// </summary>
        public static double GetForecastUnitCost(string currPlayerName, int roundNumber, double startUnitProductionCost, 
            double currentUnitProductionCost, Technology tech, PlayerPaymentHistory playersPaymentHistory, 
            List<RoundStats> lstGameData)
        {
            var forecastUnitProductionCost = GetForecastUnitProductionCost(startUnitProductionCost,
                                                        currentUnitProductionCost, tech);
            var forecastPayment = GetCostMetricValue("MonthPayment", currPlayerName,
                                                              roundNumber, playersPaymentHistory);
            var previousRound = roundNumber - 1;
            var marketShare = GetMetricAtRound("MarketShare", previousRound, currPlayerName, lstGameData);
            var forecastSales = GetSalesForecast(currPlayerName, roundNumber, marketShare);
            double forecastUnitPayment = forecastPayment/forecastSales;
            var forecastUnitCost = forecastUnitProductionCost + forecastUnitPayment;
            return forecastUnitCost;
        }

        /// <summary>
        /// Returns a new 4x3 array whose four rows hold the same three coefficients, passed to the
        /// Nash search as UtilityFunctionCoefficients.
        /// </summary>
        public static double[][] GetUtilityFunctionCoefficients()
        {
            var utilityFunctionCoefficients = new double[][] { new double[]{200, -0.5, 0.08 },
                                                                new double[]{200, -0.5, 0.08 },
                                                                new double[]{200, -0.5, 0.08 },
                                                                new double[]{200, -0.5, 0.08 }};
            return utilityFunctionCoefficients;
        }

        /// <summary>
        /// Returns a 4x4 weight matrix with 0 on the diagonal and 1 elsewhere, so row i gives
        /// weight 1 to every other position and 0 to position i.
        /// </summary>
        public static double[,] GetRefPriceCalcWeights()
        {
            var weightMatrix = new double[,] { {0, 1, 1, 1 },
                                                {1, 0, 1, 1 },
                                                {1, 1, 0, 1 },
                                                {1, 1, 1, 0 }};
            return weightMatrix;
        }

        /// <summary>
        /// Builds Nash search settings with a copy of forecastCosts, so later changes to the
        /// caller's array do not reach the settings; the casts are needed because the variable is
        /// typed as the interface.
        /// </summary>
        public static IEquilibriumSearchSettings GetNashEquilibriumSearchSettings(
            double forecastMarketVolume, double[] forecastCosts)
        {
            IEquilibriumSearchSettings settings = new NashEquilibriumSearchSettings()
                                                      {
                                                          ForecastMarketVolume = forecastMarketVolume,
                                                          ForecastCosts = new double[forecastCosts.Length]
                                                      };
            for (int i = 0; i < forecastCosts.Length; i++)
            {
                ((NashEquilibriumSearchSettings) settings).ForecastCosts[i] = forecastCosts[i];
            }

            ((NashEquilibriumSearchSettings) settings).UtilityFunctionCoefficients = GetUtilityFunctionCoefficients();

            return settings;
        }

        /// <summary>
        /// Sums one payment kind ("MonthPayment", "RDPayment" or "PercentPayment") over all
        /// technologies of the player for period roundNumber-1. Technology count and period count
        /// are read from the first entry, so every player must have at least as many technologies
        /// and periods; unknown names, unknown players or rounds beyond the periods give 0, and an
        /// empty history throws.
        /// </summary>
        public static double GetCostMetricValue(string costMetricName, string playerName,
            int roundNumber, PlayerPaymentHistory playersPaymentHistory)
        {
            double amountOfMetricValue = 0;
            int playersCount = playersPaymentHistory.PaymentHistoryItems.Length;
            int technologiesCount = playersPaymentHistory.PaymentHistoryItems[0].TechnologyHistoryItems.Length;
            int periodsCount = playersPaymentHistory.PaymentHistoryItems[0].TechnologyHistoryItems[0].MonthPaymentNatural.Length;

            for (int i = 0; i < playersCount; i++)
            {
                if (playersPaymentHistory.PaymentHistoryItems[i].PlayerName == playerName)
                {
                    for (int k = 0; k < periodsCount; k++)
                    {
                        if (k + 1 == roundNumber)
                        {
                            for (int j = 0; j < technologiesCount; j++)
                            {
                                if (costMetricName == "MonthPayment")
                                {
                                    amountOfMetricValue = amountOfMetricValue +
                                                          playersPaymentHistory.PaymentHistoryItems[i].TechnologyHistoryItems[j]
                                                              .MonthPaymentNatural[k];
                                }
                                else if (costMetricName == "RDPayment")
                                {
                                    amountOfMetricValue = amountOfMetricValue +
                                                          playersPaymentHistory.PaymentHistoryItems[i].TechnologyHistoryItems[j]
                                                              .RDPaymentNatural[k];
                                }
                                else if (costMetricName == "PercentPayment")
                                {
                                    amountOfMetricValue = amountOfMetricValue +
                                                          playersPaymentHistory.PaymentHistoryItems[i].TechnologyHistoryItems[j].
                                                              PercentPaymentNatural[k];
                                }
                            }
                        }
                    }
                }
            }

            return amountOfMetricValue;
        }

        /// <summary>
        /// Splits [0,1) into sample.Length equal slices and returns the slice containing rndNum;
        /// with 4 items, 0.6 lands in slice 2 because 0.5 &lt;= 0.6 &lt; 0.75. Values below 0 give
        /// index 0, and values not below the final accumulated boundary, such as 1.0, give -1; an
        /// empty sample also gives -1.
        /// </summary>
        public static int GetRandomSampleElementIndex(object[] sample, double rndNum)
        {
            int sampleCount = sample.Length;
            double divs = 1.0 / sampleCount;
            double currVal = 0;
            int foundIndex = -1;
            
            for (int i = 0; i < sampleCount; i++)
            {
                if (currVal + divs > rndNum)
                {
                    foundIndex = i;
                    break;
                }
                currVal = currVal + divs;
            }

            return foundIndex;
        }

        /// <summary>
        /// Divides the Profit sum by the Cost sum over the player's use period of tech; a zero cost
        /// sum yields Infinity or NaN. The clamped end computed here is not passed on, since
        /// GetMetricSumAtTechnologyUsePeriod clamps its own.
        /// </summary>
        public static double GetTechnologyROI(string playerName, Technology tech, List<RoundStats> lstGameData)
        {
            int useStartMoment = GetPlayerTechnologyUseStartMoment(playerName, tech, lstGameData);
            int useEndMoment = GetPlayerTechnologyUseEndMoment(playerName, tech, lstGameData);
            int maxExistingMoment = lstGameData.Last().RoundNumber;
            if (useEndMoment > maxExistingMoment)
            {
                // tech is still in use
                useEndMoment = maxExistingMoment;
            }
            double profitSum = GetMetricSumAtTechnologyUsePeriod("Profit", playerName, tech, lstGameData);
            double investmentSum = GetMetricSumAtTechnologyUsePeriod("Cost", playerName, tech, lstGameData);

            double techROI = profitSum/investmentSum;
            return techROI;
        }

        /// <summary>
        /// Names of technologies whose StartTimeMoment equals the round, excluding the base
        /// technology, in array order.
        /// </summary>
        public static string[] GetAppearedTechnologyNames(Technology[] technologies, int roundNumber)
        {
            var techNames = from tech in technologies
                            where tech.StartTimeMoment == roundNumber &&
                                  tech.Name != GS.BaseTechnologyName
                            select tech.Name;
            string[] techNamesArray = techNames.ToArray();
            return techNamesArray;
        }

        /// <summary>
        /// Returns the player's most recent non-base technology up to and including the round,
        /// scanning elements in stored order so the last one found wins; a player who only ever
        /// used the base technology gets the base name. Any answer with that PlayerName counts and
        /// must have a non-null PlayerTechnology.
        /// </summary>
        public static string GetPlayerTechnologyName(string playerName, int roundNumber, List<RoundStats> lstGameData)
        {
            string technologyName = GS.BaseTechnologyName;
            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber <= roundNumber)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].PlayerName == playerName &&
                            lstGameData[i].PlayerAnswers[j].PlayerTechnology.Name != GS.BaseTechnologyName)
                        {
                            technologyName = lstGameData[i].PlayerAnswers[j].PlayerTechnology.Name;
                        }
                    }
                }
            }
            return technologyName;
        }

        /// <summary>
        /// Players of the round whose current technology, as resolved by GetPlayerTechnologyName,
        /// equals technologyName; asking for the base name returns players who never moved off it.
        /// </summary>
        public static string[] GetTechnologyUsersAtRound(string technologyName, int roundNumber,
            List<RoundStats> lstGameData)
        {
            List<string> technologyUsers = new List<string>();

            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].Type == "Player")
                        {
                            string currTechName = GetPlayerTechnologyName(lstGameData[i].PlayerAnswers[j].PlayerName,
                                                                      roundNumber, lstGameData);
                            if (currTechName == technologyName)
                            {
                                technologyUsers.Add(lstGameData[i].PlayerAnswers[j].PlayerName);
                            }
                        }
                    }
                }
            }
            string[] techUsers = technologyUsers.ToArray();
            return techUsers;
        }

        /// <summary>
        /// Sums the player's monthly payments for every period from roundNumber onward, across all
        /// technologies, giving the amount still to be paid; e.g. payments of 10 in periods 1..6
        /// give 30 at round 4.
        /// </summary>
        public static double GetTotalPlayerDebt(string playerName, int roundNumber,
            PlayerPaymentHistory playersPaymentHistory, List<RoundStats> lstGameData)
        {
            double playerTotalDebt = 0;
            for (int i = 0; i < playersPaymentHistory.PaymentHistoryItems.Length; i++)
            {
                if (playersPaymentHistory.PaymentHistoryItems[i].PlayerName == playerName)
                {
                    for (int j = 0; j < playersPaymentHistory.PaymentHistoryItems[i].TechnologyHistoryItems.Length; j++)
                    {
                        for (int k = 0;
                             k <
                             playersPaymentHistory.PaymentHistoryItems[i].TechnologyHistoryItems[j].MonthPaymentNatural.
                                 Length;
                             k++)
                        {
                            var curRoundNumber = k + 1;
                            if (curRoundNumber >= roundNumber)
                            {
                                playerTotalDebt = playerTotalDebt + playersPaymentHistory.PaymentHistoryItems[i].
                                    TechnologyHistoryItems[j].MonthPaymentNatural[k];
                            }
                        }
                    }
                }
            }
            return playerTotalDebt;
        }

        /// <summary>
        /// Completes the newest round from a Nash equilibrium: prices go into the calculator, its
        /// shares, quantities and revenues are combined with payment history and the previous
        /// round's totals, and every Player answer of the newest round receives unit, period,
        /// cumulative, ROI and average metrics. A "Total" answer with mean price, cost, profit,
        /// revenue and sales is then appended.
        /// </summary>
        public static List<RoundStats> RunModel(PlayerPaymentHistory playersPaymentHistory, List<RoundStats> lstGameData)
        {
            int roundNumber = GetNextRoundNumber(lstGameData);
            int prevRoundNumber = roundNumber - 1;
            double demand = GetDifferentialDemandInRegion(roundNumber);

            int gameDataCount = lstGameData.Count;

            // Player order comes from the first list element and fixes the index of each player in
            // prices and in every calculator output array.
            var playerNamesArray =
                lstGameData[0].PlayerAnswers.Where(ans => ans.Type == "Player").Select(player => player.PlayerName)
                              .ToArray();
            int playerNamesCount = playerNamesArray.Length;
            double[] prices = new double[playerNamesCount];
            for (int i = 0; i < playerNamesCount; i++)
            {
                if (i == 0)
                {
                    // The first player's price is read from "PriceManual" and every other player's
                    // from "Price".
                    prices[i] = GetMetricAtRound("PriceManual", roundNumber, playerNamesArray[i], lstGameData);
                }
                else
                {
                    prices[i] = GetMetricAtRound("Price", roundNumber, playerNamesArray[i], lstGameData);
                }
            }

            // ForecastCosts is a fresh array of zeros sized to the player count, and the same
            // prices array feeds both the calculator and the reference-price calculator.
            IEquilibriumOutputCalculator outputCalculator = new NashEquilibriumOutputCalculator()
                                                                {
                                                                    Prices = prices,
                                                                    EquilibriumSearchSettings =
                                                                        new NashEquilibriumSearchSettings()
                                                                            {
                                                                                ForecastMarketVolume = demand,
                                                                                ForecastCosts =
                                                                                    new double[playerNamesCount],
                                                                                UtilityFunctionCoefficients =
                                                                                    GetUtilityFunctionCoefficients()
                                                                            },
                                                                    RefPricesCalculator =
                                                                        new WeightedReferencePricesCalculator()
                                                                            {
                                                                                SourcePrices = prices,
                                                                                RefPriceCalcSettings
                                                                                    =
                                                                                    new
                                                                                    WeightedReferencePriceCalcSettings()
                                                                                        {
                                                                                            Weights =
                                                                                                GetRefPriceCalcWeights()
                                                                                        }
                                                                            }
                                                                };

            // Run must complete before MarketShares, Quantities, Revenues and ReferencePrices are
            // read below.
            outputCalculator.Run();
            var resultmarketShares = outputCalculator.MarketShares;
            var resultQuantities = outputCalculator.Quantities;
            var resultRevenues = outputCalculator.Revenues;
            for (int i = 0; i < gameDataCount; i++)
            {
                if (lstGameData[i].RoundNumber == roundNumber)
                {
                    double totalPrice = 0;
                    double totalCost = 0;
                    double totalProfit = 0;
                    double totalSales = 0;
                    double totalRevenue = 0;
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].Type == "Player")
                        {
                            var currPlName = lstGameData[i].PlayerAnswers[j].PlayerName;
                            // Array.IndexOf returns -1 for a player not listed in the first
                            // element, which makes the array reads below throw.
                            var currPlIndex = Array.IndexOf(playerNamesArray, currPlName);
                            var price = outputCalculator.Prices[currPlIndex];
                            var priceRef = outputCalculator.RefPricesCalculator.ReferencePrices[currPlIndex];
                            var marketShare = outputCalculator.MarketShares[currPlIndex];
                            var quantity = outputCalculator.Quantities[currPlIndex];
                            var revenue = outputCalculator.Revenues[currPlIndex];
                            // Cumulative figures add this round's value to the previous round's
                            // total, so round roundNumber-1 must hold TotalSales, TotalRevenue and
                            // the other totals; missing ones enter as 100000000.
                            var curTQ = GetMetricAtRound("TotalSales", prevRoundNumber, currPlName, lstGameData);
                            var newTQ = curTQ + quantity;

                            var curTR = GetMetricAtRound("TotalRevenue", prevRoundNumber, currPlName, lstGameData);
                            var newTR = curTR + revenue;

                            var initUnitProdCost = GetMetricAtRound("UnitProductionCost", 1, currPlName, lstGameData);
                            var prevRoundUnitProdCost = GetMetricAtRound("UnitProductionCost", prevRoundNumber, currPlName, lstGameData);

                            double currUnitProdCost = 0;
                            if (lstGameData[i].PlayerAnswers[j].PlayerTechnology.Name == GS.BaseTechnologyName)
                            {
                                // Unit production cost is the technology's DecreaseCoefficient
                                // times the previous round's cost, e.g. 0.9*20 = 18; both branches
                                // compute the same product.
                                currUnitProdCost = lstGameData[i].PlayerAnswers[j].PlayerTechnology.DecreaseCoefficient * prevRoundUnitProdCost;
                            }
                            else
                            {
                                currUnitProdCost = lstGameData[i].PlayerAnswers[j].PlayerTechnology.DecreaseCoefficient * prevRoundUnitProdCost;
                            }

                            var currMonthPayment = GetCostMetricValue("MonthPayment", currPlName, roundNumber, playersPaymentHistory);
                            var currRDPayment = GetCostMetricValue("RDPayment", currPlName, roundNumber, playersPaymentHistory);
                            var currPercentPayment = GetCostMetricValue("PercentPayment", currPlName, roundNumber, playersPaymentHistory);
                            // Payments are spread over this round's quantity; a quantity of 0
                            // makes these unit values Infinity or NaN.
                            var unitMonthPayment = currMonthPayment/quantity;
                            var unitPercentPayment = currPercentPayment/quantity;
                            var unitRDPayment = currRDPayment/quantity;


                            // The unit cost here adds only the monthly payment per unit to
                            // production cost; R&D and percent payments are recorded separately.
                            var unitCost = currUnitProdCost + unitMonthPayment;
                            var cost = unitCost*quantity;
                            var curTC = GetMetricAtRound("TotalCost", prevRoundNumber, currPlName, lstGameData);
                            var newTC = curTC + cost;

                            var unitProfit = price - unitCost;
                            var profit = unitProfit*quantity;
                            var curTP = GetMetricAtRound("TotalProfit", prevRoundNumber, currPlName, lstGameData);
                            var newTP = curTP + profit;

                            var curTotalMonthPayment = GetMetricAtRound("TotalMonthPayment", prevRoundNumber, currPlName, lstGameData);
                            var newTotalMonthPayment = curTotalMonthPayment + currMonthPayment;

                            var curTotalRDPayment = GetMetricAtRound("TotalRDPayment", prevRoundNumber, currPlName, lstGameData);
                            var newTotalRDPayment = curTotalRDPayment + currRDPayment;

                            var curTotalPercentPayment = GetMetricAtRound("TotalPercentPayment", prevRoundNumber, currPlName, lstGameData);
                            var newTotalPercentPayment = curTotalPercentPayment + currPercentPayment;

                            var productionCostItem = currUnitProdCost*quantity;
                            var curTotalProdCost = GetMetricAtRound("TotalProductionCost", prevRoundNumber,
                                                                    currPlName, lstGameData);
                            var newTotalProdCost = curTotalProdCost + productionCostItem;

                            // ROI is this round's profit over its cost, TotalROI the cumulative
                            // ratio, and the averages divide cumulative totals by cumulative
                            // sales; e.g. cumulative revenue 5000 over 250 units gives an average
                            // price of 20.
                            var roi = profit / cost;
                            var developmentROI = newTP / newTC;
                            var averagePrice = newTR / newTQ;
                            var averageRDPayment = newTotalRDPayment / newTQ;
                            var averagePercentPayment = newTotalPercentPayment / newTQ;
                            var averageProfit = newTP / newTQ;
                            // Every result is appended, not overwritten, so the round must not
                            // already hold these names or readers keep seeing the older values.
                            AddMetricAtRound("ReferencePrice", priceRef,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("MarketShare", marketShare,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("UnitProductionCost", currUnitProdCost,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("ProductionCost", productionCostItem,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("TotalProductionCost", newTotalProdCost,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("Sales", quantity,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("TotalSales", newTQ,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("UnitMonthPayment", unitMonthPayment,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("MonthPayment", currMonthPayment,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("TotalMonthPayment", newTotalMonthPayment,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("UnitRDPayment", unitRDPayment,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("RDPayment", currRDPayment,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("TotalRDPayment", newTotalRDPayment,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("UnitPercentPayment", unitPercentPayment,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("PercentPayment", currPercentPayment,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("TotalPercentPayment", newTotalPercentPayment,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("Revenue", revenue,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("TotalRevenue", newTR,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("UnitCost", unitCost,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("Cost", cost,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("TotalCost", newTC,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("UnitProfit", unitProfit,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("Profit", profit,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("TotalProfit", newTP,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("ROI", roi,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("TotalROI", developmentROI,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("AveragePrice", averagePrice,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("AverageRDPayment", averageRDPayment,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("AveragePercentPayment", averagePercentPayment,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("AverageProfit", averageProfit,
                                    roundNumber, currPlName, lstGameData);

                            totalPrice += price;
                            totalCost += cost;
                            totalProfit += profit;
                            totalRevenue += revenue;
                            totalSales += quantity;
                        }
                    }

                    // Means divide by the player count of the first element, while the totals were
                    // summed over the newest round's players.
                    var meanPrice = totalPrice/playerNamesCount;
                    var meanCost = totalCost/playerNamesCount;
                    var meanRevenue = totalRevenue/playerNamesCount;
                    var meanSales = totalSales/playerNamesCount;
                    var meanProfit = totalProfit/playerNamesCount;

                    // The Total answer gets Type "Total", so Player-only scans skip it, and a
                    // Technology with an empty Name so its PlayerTechnology is not null;
                    // GetMeanMetricValue reads its "Mean..." metrics.
                    PlayerAnswer total = new PlayerAnswer("Total", "", new List<Metric>(), "Total", "Total");
                    total.PlayerTechnology = new Technology() {Name = ""};
                    total.Metrics.Add(new Metric("MeanPrice", meanPrice));
                    total.Metrics.Add(new Metric("MeanCost", meanCost));
                    total.Metrics.Add(new Metric("MeanProfit", meanProfit));
                    total.Metrics.Add(new Metric("MeanRevenue", meanRevenue));
                    total.Metrics.Add(new Metric("MeanSales", meanSales));
                    lstGameData[i].PlayerAnswers.Add(total);
                }
            }
            return lstGameData;
        }

        /// <summary>
        /// Completes the newest round with the sales model: after marketing, technology and share
        /// metrics are appended, each player gets production cost, R&amp;D debt amortization with
        /// interest, inventory and unmet demand, sales, revenue, costs, profit and free funds, all
        /// chained from the previous round's totals, and a Total answer with means is appended.
        /// </summary>
        public static List<RoundStats> RunSalesModel(List<RoundStats> lstGameData)
        {
            // The order matters: MarketingMemory from the advertising model and Quality from the
            // technology metrics must exist before AddMarketSharesForAllPlayers reads them, and
            // MarketShare must exist before the player loop below.
            CreateAdvertisingModelForAllPlayers(lstGameData);

            AddTechnologyMetricsForPlayers(lstGameData);

            AddMarketSharesForAllPlayers(lstGameData);
            int roundNumber = GetNextRoundNumber(lstGameData);
            int prevRoundNumber = roundNumber - 1;

            // Regional demand for the round multiplied by each player's market share gives that
            // player's demand below.
            double regionalDifferentialDemand = GetDifferentialDemandInRegion(roundNumber);
            int playersCount = GetPlayersCount(lstGameData, roundNumber);
            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == roundNumber)
                {
                    var totalPrices = 0.0;
                    var totalCosts = 0.0;
                    var totalProfits = 0.0;
                    var totalRevenues = 0.0;
                    var totalSales = 0.0;

                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].Type == "Player")
                        {
                            var currPlName = lstGameData[i].PlayerAnswers[j].PlayerName;
                            var marketShare = GetMetricAtRound("MarketShare", roundNumber, currPlName, lstGameData);
                            var newPrice = GetMetricAtRound("Price", roundNumber, currPlName, lstGameData);
                            var newPriceOptimal = GetMetricAtRound("PriceOptimal", roundNumber, currPlName, lstGameData);

                            var initUnitProdCost = GetMetricAtRound("UnitProductionCost", 1, currPlName, lstGameData);
                            var prevRoundUnitProdCost = GetMetricAtRound("UnitProductionCost", prevRoundNumber,
                                                                         currPlName, lstGameData);
                            double currUnitProdCost = 0;
                            if (lstGameData[i].PlayerAnswers[j].PlayerTechnology.Name == GS.BaseTechnologyName)
                            {
                                // With the base technology the coefficient applies to the previous
                                // round's unit cost, so costs compound each round; with any other
                                // technology it applies to the round-1 cost, e.g. 0.8*25 = 20
                                // regardless of the previous round.
                                currUnitProdCost = lstGameData[i].PlayerAnswers[j].PlayerTechnology.DecreaseCoefficient * prevRoundUnitProdCost;
                            }
                            else
                            {
                                currUnitProdCost = lstGameData[i].PlayerAnswers[j].PlayerTechnology.DecreaseCoefficient * initUnitProdCost;
                            }
                            AddMetricAtRound("UnitProductionCost", currUnitProdCost,
                                roundNumber, currPlName, lstGameData);


                            var technologyCost = lstGameData[i].PlayerAnswers[j].PlayerTechnology.RDCost;
                            AddMetricAtRound("TechnologyCost", technologyCost,
                                roundNumber, currPlName, lstGameData);
                            var percentCoefficent = GS.CreditAnnualPercent;

                            var curTotalTechnologyDebt = GetMetricAtRound("TotalTechnologyDebt", prevRoundNumber,
                                                                 currPlName, lstGameData);
                            // The debt plus this round's technology cost is repaid in equal parts
                            // over the rounds left before round 20. Example: round 5, debt 900 and
                            // cost 100 give max(14,1) = 14, a payment of 1000/14 ≈ 71.43 and a new
                            // debt of about 928.57; from round 18 on the divisor is 1 and the
                            // whole balance is paid.
                            var newTotalTechnologyDebt = curTotalTechnologyDebt + technologyCost - (curTotalTechnologyDebt + technologyCost)/Math.Max(20 - roundNumber - 1, 1);
                            
                            var rdPaymentItem = (curTotalTechnologyDebt + technologyCost) / Math.Max(20 - roundNumber - 1, 1);
                            
                            // A NaN payment, which arises when the previous debt or the cost is
                            // NaN, is recorded as 0 so it does not spread into the totals.
                            if (double.IsNaN(rdPaymentItem))
                            {
                                rdPaymentItem = 0;
                            }
                            var curTotalRDPayment = GetMetricAtRound("TotalRDPayment", prevRoundNumber,
                                                                     currPlName, lstGameData);

                            var newTotalRDPayment = curTotalRDPayment + rdPaymentItem;
                            AddMetricAtRound("TotalTechnologyDebt", newTotalTechnologyDebt,
                                roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("RDPayment", rdPaymentItem,
                                roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("TotalRDPayment", newTotalRDPayment,
                                roundNumber, currPlName, lstGameData);




                            var curTotalPercentDebt = GetMetricAtRound("TotalPercentDebt", prevRoundNumber, currPlName, lstGameData);
                            // Interest is CreditAnnualPercent times the same balance, paid over
                            // the same divisor; with rate 0.1 and the example balance of 1000 in
                            // round 5, the payment is 100/14 ≈ 7.14 and the remaining interest
                            // debt about 92.86.
                            var newTotalPercentDebt = (curTotalTechnologyDebt + technologyCost) * percentCoefficent -
                                                      (curTotalTechnologyDebt + technologyCost) * percentCoefficent / Math.Max(20 - roundNumber - 1, 1);
                            var percentPaymentItem = (curTotalTechnologyDebt + technologyCost) * percentCoefficent / Math.Max(20 - roundNumber - 1, 1);
                            if (double.IsNaN(percentPaymentItem))
                            {
                                percentPaymentItem = 0;
                            }
                            var curTotalPercentPayment = GetMetricAtRound("TotalPercentPayment",
                                                prevRoundNumber, currPlName, lstGameData);
                            var newTotalPercentPayment = curTotalPercentPayment + percentPaymentItem;
                            AddMetricAtRound("TotalPercentDebt", newTotalPercentDebt,
                                roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("PercentPayment", percentPaymentItem,
                                roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("TotalPercentPayment", newTotalPercentPayment,
                                roundNumber, currPlName, lstGameData);

                            var prevRoundOrder = GetMetricAtRound("Order", prevRoundNumber, currPlName, lstGameData);
                            var prevRoundUnOrder = GetMetricAtRound("UnOrder", prevRoundNumber, currPlName, lstGameData);
                            var currOrder = GetMetricAtRound("Order", roundNumber, currPlName, lstGameData);
                            var prevRoundUnDemand = GetMetricAtRound("UnDemand", prevRoundNumber, currPlName, lstGameData);
                            var prevRoundSales = GetMetricAtRound("TotalSales", prevRoundNumber, currPlName, lstGameData);
                            var prevRoundTotalRevenue = GetMetricAtRound("TotalRevenue", prevRoundNumber, currPlName, lstGameData);
                            var prevRoundInventoryQuantity = GetMetricAtRound("InventoryQuantity", prevRoundNumber, currPlName, lstGameData);
                            var prevRoundInventoryCost = GetMetricAtRound("InventoryCost", prevRoundNumber, currPlName, lstGameData);
                            var prevRoundUnitInventoryCost = GetMetricAtRound("AverageInventoryCost", prevRoundNumber, currPlName, lstGameData);
                            var currUnitProdCostSum = GetMetricAtRound("AverageProductionCost", roundNumber,
                                                                   currPlName, lstGameData);

                            // Inventory is valued with this round's AverageProductionCost times
                            // the order, a different unit cost from the UnitProductionCost used
                            // for sold units below.
                            var currProdCost = currUnitProdCostSum*currOrder;
                            var prevRoundTotalProdCost = GetMetricAtRound("TotalProductionCost", prevRoundNumber,
                                                         currPlName, lstGameData);
                            // Available stock is the previous inventory plus this round's order,
                            // and its average unit cost is recomputed here, 0 for an empty stock.
                            double curInventoryQuantity = prevRoundInventoryQuantity + currOrder;
                            double curInventoryCost = prevRoundInventoryCost + currProdCost;
                            double curUnitInventoryCost = (curInventoryQuantity != 0) ? curInventoryCost/curInventoryQuantity : 0;
                            var prevRoundTotalCost = GetMetricAtRound("TotalCost", prevRoundNumber,
                                                         currPlName, lstGameData);
                            var prevRoundTotalProfit = GetMetricAtRound("TotalProfit", prevRoundNumber,
                                                         currPlName, lstGameData);

                            double currDemand = regionalDifferentialDemand * marketShare;
                            double currSales = 0;
                            double currUnDemand = 0;
                            double currUnOrder = 0;
                            // Demand excess is the previous unmet demand plus new demand minus
                            // available stock. Example with 100 units available: previous unmet 10
                            // and demand 80 give -10, so 90 are sold, UnOrder is -10 and 10 stay
                            // in stock; demand 120 gives +30, so all 100 are sold and 30 carry
                            // over as UnDemand.
                            double demandExcess = prevRoundUnDemand + currDemand - curInventoryQuantity;
                            if (demandExcess > 0)
                            {
                                currSales = curInventoryQuantity;
                                currUnOrder = 0;
                                currUnDemand = demandExcess;
                            }
                            else if (demandExcess == 0)
                            {
                                currSales = curInventoryQuantity;
                                currUnDemand = 0;
                                currUnOrder = 0;
                            }
                            else
                            {
                                currSales = prevRoundUnDemand + currDemand;
                                currUnDemand = 0;
                                currUnOrder = demandExcess;
                            }

                            // Remaining stock is valued at the average unit cost computed before
                            // the sale, so selling does not change the unit value.
                            curInventoryQuantity = curInventoryQuantity - currSales;
                            curInventoryCost = curInventoryQuantity*curUnitInventoryCost;
                            AddMetricAtRound("InventoryQuantity", curInventoryQuantity,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("InventoryCost", curInventoryCost,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("AverageInventoryCost", curUnitInventoryCost,
                                    roundNumber, currPlName, lstGameData);
                            
                            var newSum = prevRoundSales + currSales;
                            var currRevenue = currSales*newPrice;
                            var newTotalRevenue = prevRoundTotalRevenue + currRevenue;

                            AddMetricAtRound("Sales", currSales,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("TotalSales", newSum,
                                    roundNumber, currPlName, lstGameData);

                            // R&D and interest payments are spread over units sold, set to 0 when
                            // nothing sold to avoid division by zero.
                            var currUnitRDCost = (currSales != 0) ? rdPaymentItem/currSales : 0;
                            var currUnitPercentCost = (currSales != 0) ? percentPaymentItem/currSales : 0;
                            AddMetricAtRound("UnitRDCost", currUnitRDCost,
                                    roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("UnitPercentDebt", currUnitPercentCost,
                                    roundNumber, currPlName, lstGameData);
                            var unitCostItem = currUnitProdCost + currUnitRDCost + currUnitPercentCost;
                            AddMetricAtRound("UnitCost", unitCostItem,
                                    roundNumber, currPlName, lstGameData);

                            // Called after this round's Sales was appended, so
                            // GetAverageMarketingCost divides MarketingMemory by the new sales
                            // figure.
                            var currAverageMarketingCost = GetAverageMarketingCost(roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("AverageMarketingCost", currAverageMarketingCost,
                                    roundNumber, currPlName, lstGameData);
                            var currMarketingCost = currAverageMarketingCost*currSales;
                            AddMetricAtRound("MarketingCost", currMarketingCost,
                                    roundNumber, currPlName, lstGameData);

                            var prevRoundTotalMarketingCost = GetMetricAtRound("TotalMarketingCost", prevRoundNumber, currPlName, lstGameData);
                            var newTotalMarketingCost = prevRoundTotalMarketingCost + currMarketingCost;
                            AddMetricAtRound("TotalMarketingCost", newTotalMarketingCost,
                                    roundNumber, currPlName, lstGameData);

                            // Period cost is the full unit cost times units sold, and profit is
                            // price minus that unit cost times units sold; e.g. price 30, unit
                            // cost 22 and 100 sold give profit 800.
                            var currProductionCost = currUnitProdCost*currSales;
                            var newTotalProdCost = prevRoundTotalProdCost + currProductionCost;
                            var currentCost = unitCostItem*currSales;
                            var newTotalCost = prevRoundTotalCost + currentCost;
                            var newUnitProfit = newPrice - unitCostItem;
                            var newProfit = newUnitProfit*currSales;
                            var newTotalProfit = prevRoundTotalProfit + newProfit;

                            var prevFreeFunds = GetMetricAtRound("FreeFunds", prevRoundNumber, currPlName, lstGameData);
                            // Free funds grow by this round's profit on top of the previous
                            // round's FreeFunds.
                            var newFreeFunds = prevFreeFunds + newProfit;
                            AddMetricAtRound("UnOrder", currUnOrder,
                                            roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("Demand", currDemand,
                                            roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("UnDemand", currUnDemand,
                                            roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("Revenue", currRevenue,
                                            roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("TotalRevenue", newTotalRevenue,
                                            roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("ProductionCost", currProductionCost,
                                            roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("TotalProductionCost", newTotalProdCost,
                                            roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("Cost", currentCost,
                                            roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("TotalCost", newTotalCost,
                                            roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("Profit", newProfit,
                                            roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("TotalProfit", newTotalProfit,
                                            roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("FreeFunds", newFreeFunds,
                                            roundNumber, currPlName, lstGameData);

                            totalPrices += newPrice;
                            totalCosts += currentCost;
                            totalProfits += newProfit;
                            totalRevenues += currRevenue;
                            totalSales += currSales;

                            // Cumulative averages divide by cumulative sales newSum; if the player
                            // has sold nothing so far they become Infinity or NaN.
                            var newAverageTotalRevenue = newTotalRevenue/newSum;
                            var newAverageTotalRDPayment = newTotalRDPayment / newSum;
                            var newAverageTotalPercentPayment = newTotalPercentPayment/newSum;
                            var newAverageTotalProfit = newTotalProfit/newSum;

                            AddMetricAtRound("AveragePrice", newAverageTotalRevenue,
                                                            roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("AverageRDPayment", newAverageTotalRDPayment,
                                            roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("AveragePercentPayment", newAverageTotalPercentPayment,
                                            roundNumber, currPlName, lstGameData);
                            AddMetricAtRound("AverageProfit", newAverageTotalProfit,
                                            roundNumber, currPlName, lstGameData);
                        }
                    }

                    // Means divide by the player count of the newest round from GetPlayersCount; a
                    // round with no players gives NaN.
                    var meanPrices = totalPrices/playersCount;
                    var meanCosts = totalCosts/playersCount;
                    var meanProfits = totalProfits/playersCount;
                    var meanRevenues = totalRevenues/playersCount;
                    var meanSales = totalSales/playersCount;

                    PlayerAnswer total = new PlayerAnswer("Total", "", new List<Metric>(), "Total", "Total");
                    total.PlayerTechnology = new Technology() { Name = "" };
                    total.Metrics.Add(new Metric("MeanPrice", meanPrices));
                    total.Metrics.Add(new Metric("MeanCost", meanCosts));
                    total.Metrics.Add(new Metric("MeanProfit", meanProfits));
                    total.Metrics.Add(new Metric("MeanRevenue", meanRevenues));
                    total.Metrics.Add(new Metric("MeanSales", meanSales));
                    lstGameData[i].PlayerAnswers.Add(total);
                }
            }
            return lstGameData;
        }

        /// <summary>
        /// Counts Player answers in the first element holding the round and ignores later elements
        /// with the same number; 0 when the round is absent.
        /// </summary>
        public static int GetPlayersCount(List<RoundStats> lstGameData, int roundNumber)
        {
            var playersCount = 0;

            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].Type == "Player")
                        {
                            playersCount++;
                        }
                    }
                    break;
                }
            }
            return playersCount;
        }

        /// <summary>
        /// Player names of the first element holding the round, in stored order; empty when the
        /// round is absent.
        /// </summary>
        public static List<string> GetPlayersNamesAtRound(List<RoundStats> lstGameData, int roundNumber)
        {
            List<string> lstPlayerNames = new List<string>();

            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].Type == "Player")
                        {
                            lstPlayerNames.Add(lstGameData[i].PlayerAnswers[j].PlayerName);
                        }
                    }
                    break;
                }
            }
            return lstPlayerNames;
        }

        /// <summary>
        /// Largest value of the metric among the round's players, read through GetMetricAtRound, so
        /// a player lacking it contributes 100000000; Double.MinValue when the round has no
        /// players.
        /// </summary>
        public static double GetMaxMetricAtRound(string metricName, int roundNumber, List<RoundStats> lstGameData)
        {
            double metricMax = Double.MinValue;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                if (lstGameData[k].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[k].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[k].PlayerAnswers[j].Type == "Player")
                        {
                            var playerName = lstGameData[k].PlayerAnswers[j].PlayerName;
                            var metricValue = GetMetricAtRound(metricName, roundNumber, playerName, lstGameData);
                            if (metricMax < metricValue)
                            {
                                metricMax = metricValue;
                            }
                        }
                    }
                }
            }
            return metricMax;
        }

        /// <summary>
        /// Smallest value of the metric among the round's players; Double.MaxValue when the round
        /// has no players.
        /// </summary>
        public static double GetMinMetricAtRound(string metricName, int roundNumber, List<RoundStats> lstGameData)
        {
            double metricMin = Double.MaxValue;

            for (int k = 0; k < lstGameData.Count; k++)
            {
                if (lstGameData[k].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[k].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[k].PlayerAnswers[j].Type == "Player")
                        {
                            var playerName = lstGameData[k].PlayerAnswers[j].PlayerName;
                            var metricValue = GetMetricAtRound(metricName, roundNumber, playerName, lstGameData);
                            if (metricMin > metricValue)
                            {
                                metricMin = metricValue;
                            }
                        }
                    }
                }
            }
            return metricMin;
        }

        /// <summary>
        /// Returns (round, value) pairs of the player's metric, ordered by round.
        /// </summary>
        public static List<double[]> GetMetricValuesAllRounds(string playerName,
            string metricName, List<RoundStats> lstGameData)
        {
            List<double[]> lstMetricValues = new List<double[]>();

            for (int i = 0; i < lstGameData.Count; i++)
            {
                for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                {
                    if (lstGameData[i].PlayerAnswers[j].PlayerName == playerName &&
                        lstGameData[i].PlayerAnswers[j].Type == "Player")
                    {
                        for (int k = 0; k < lstGameData[i].PlayerAnswers[j].Metrics.Count; k++)
                        {
                            if (lstGameData[i].PlayerAnswers[j].Metrics[k].MetricName
                                == metricName)
                            {
                                double roundNum = lstGameData[i].RoundNumber;
                                double metricValue = lstGameData[i].PlayerAnswers[j].Metrics[k].MetricValue;
                                double[] roundMetricPair = new double[2];
                                roundMetricPair[0] = roundNum;
                                roundMetricPair[1] = metricValue;
                                lstMetricValues.Add(roundMetricPair);
                            }
                        }
                    }
                }
            }

            // Reorders by round number: pass i keeps pairs whose round equals i+1, so only rounds
            // 1..count survive. Example: pairs for rounds 3, 1 and 2 come out as 1, 2, 3.
            List<double[]> lstRoundMetricValues = new List<double[]>();
            for (int i = 0; i < lstMetricValues.Count; i++)
            {
                for (int j = 0; j < lstMetricValues.Count; j++)
                {
                    int curRoundNum = i + 1;
                    if (curRoundNum == lstMetricValues[j][0])
                    {
                        double[] roundMetricPair = new double[2];
                        roundMetricPair[0] = lstMetricValues[j][0];
                        roundMetricPair[1] = lstMetricValues[j][1];
                        lstRoundMetricValues.Add(roundMetricPair);
                    }
                }
            }
            return lstRoundMetricValues;
        }

        /// <summary>
        /// One (round, company sum in region) pair per list element, then the same 1..count
        /// reordering as GetMetricValuesAllRounds.
        /// </summary>
        public static List<double[]> GetRegionalMetricValuesAllRounds(
            string companyName, string regionName, string metricName, List<RoundStats> lstGameData)
        {
            List<double[]> lstRoundMetricValues = new List<double[]>();

            for (int i = 0; i < lstGameData.Count; i++)
            {
                double[] roundMetricPair = new double[2];
                var roundNum = lstGameData[i].RoundNumber;
                roundMetricPair[0] = Convert.ToDouble(roundNum);
                double metricValue = GetCompanyMetricSumInRegionAtRound(companyName, metricName, regionName, roundNum, lstGameData);
                roundMetricPair[1] = metricValue;
                lstRoundMetricValues.Add(roundMetricPair);
            }

            List<double[]> lstSortedRoundMetricValues = new List<double[]>();
            for (int i = 0; i < lstRoundMetricValues.Count; i++)
            {
                for (int j = 0; j < lstRoundMetricValues.Count; j++)
                {
                    int curRoundNum = i + 1;
                    if (curRoundNum == lstRoundMetricValues[j][0])
                    {
                        double[] roundMetricPair = new double[2];
                        roundMetricPair[0] = lstRoundMetricValues[j][0];
                        roundMetricPair[1] = lstRoundMetricValues[j][1];
                        lstSortedRoundMetricValues.Add(roundMetricPair);
                    }
                }
            }
            return lstSortedRoundMetricValues;
        }

        /// <summary>
        /// One (round, company sum over all regions) pair per list element, reordered by round the
        /// same way.
        /// </summary>
        public static List<double[]> GetCompanyMetricValuesAllRounds(
            string companyName, string regionName, string metricName, List<RoundStats> lstGameData)
        {
            List<double[]> lstRoundMetricValues = new List<double[]>();

            for (int i = 0; i < lstGameData.Count; i++)
            {
                double[] roundMetricPair = new double[2];
                var roundNum = lstGameData[i].RoundNumber;
                roundMetricPair[0] = Convert.ToDouble(roundNum);
                double metricValue = GetCompanyMetricSumInAllRegionsAtRound(companyName, metricName, roundNum, lstGameData);
                roundMetricPair[1] = metricValue;
                lstRoundMetricValues.Add(roundMetricPair);
            }

            List<double[]> lstSortedRoundMetricValues = new List<double[]>();
            for (int i = 0; i < lstRoundMetricValues.Count; i++)
            {
                for (int j = 0; j < lstRoundMetricValues.Count; j++)
                {
                    int curRoundNum = i + 1;
                    if (curRoundNum == lstRoundMetricValues[j][0])
                    {
                        double[] roundMetricPair = new double[2];
                        roundMetricPair[0] = lstRoundMetricValues[j][0];
                        roundMetricPair[1] = lstRoundMetricValues[j][1];
                        lstSortedRoundMetricValues.Add(roundMetricPair);
                    }
                }
            }
            return lstSortedRoundMetricValues;
        }

        /// <summary>
        /// Mean over regions of the company's round sum, dividing by the region count of
        /// GetRegionsList; with no regions the division yields Infinity or NaN.
        /// </summary>
        public static double GetMeanCompanyMetricAtRound(string companyName,
            string metricName, int roundNumber, List<RoundStats> lstGameData)
        {
            var regionsList = GetRegionsList(lstGameData);
            var valuesSum = GetCompanyMetricSumInAllRegionsAtRound(companyName,
                                                                metricName, roundNumber, lstGameData);
            var meanValue = valuesSum/regionsList.Count;
            return meanValue;
        }

        /// <summary>
        /// Adds GetMetricAtRound over every Player answer of the round; a player lacking the metric
        /// adds 100000000.
        /// </summary>
        public static double GetMetricValuesSumForAllCompaniesAtRound(string metricName,
            int roundNumber, List<RoundStats> lstGameData)
        {
            double metricValueSum = 0;

            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].Type == "Player")
                        {
                            string playerName = lstGameData[i].PlayerAnswers[j].PlayerName;
                            double metricValue = GetMetricAtRound(metricName, roundNumber, playerName, lstGameData);
                            metricValueSum = metricValueSum + metricValue;
                        }
                    }
                }
            }
            return metricValueSum;
        }

        /// <summary>
        /// Distinct company names in the first element holding the round, in first-seen order.
        /// </summary>
        public static List<string> GetCompanyNamesAtRound(int roundNumber, List<RoundStats> lstGameData)
        {
            List<string> companyNames = new List<string>();

            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == roundNumber)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].Type == "Player")
                        {
                            string playerName = lstGameData[i].PlayerAnswers[j].PlayerName;
                            string curCompanyName = GetCompanyNameByCompoundName(playerName);
                            if (!companyNames.Contains(curCompanyName))
                            {
                                companyNames.Add(curCompanyName);
                            }
                        }
                    }
                    break;
                }
            }
            return companyNames;
        }

        /// <summary>
        /// Returns (round, index) pairs of a price index in which current prices and previous
        /// prices are both weighted by previous sales, starting at list index 2 so the first two
        /// elements get no entry. Example: prices 11 and 22 now, 10 and 20 before, previous sales 5
        /// and 5 give 165/150 = 1.1.
        /// </summary>
        public static List<double[]> GetLaspeyresIndicesAllRounds(List<RoundStats> lstGameData)
        {
            List<double[]> lstIndices = new List<double[]>();

            for (int i = 2; i < lstGameData.Count; i++)
            {
                double curSum = 0;
                double previousSum = 0;

                for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                {
                    double multiple = 0;
                    if (lstGameData[i].PlayerAnswers[j].Type == "Player")
                    {
                        double curPrice = 0;
                        double prevSales = 0;
                        for (int k = 0; k < lstGameData[i].PlayerAnswers[j].Metrics.Count; k++)
                        {
                            var metric = lstGameData[i].PlayerAnswers[j].Metrics[k];
                            if (metric.MetricName == "Price")
                            {
                                curPrice = metric.MetricValue;
                            }
                            else if (metric.MetricName == "Sales")
                            {
                                // Previous sales are read at the same answer index j and metric
                                // index k in the preceding element, so consecutive elements must
                                // list players and metrics in the same order, and the preceding
                                // element must have at least as many answers.
                                prevSales = lstGameData[i - 1].PlayerAnswers[j].Metrics[k].MetricValue;
                            }
                        }
                        multiple = curPrice*prevSales;

                    }
                    curSum = curSum + multiple;

                    double prevMultiple = 0;
                    if (lstGameData[i - 1].PlayerAnswers[j].Type == "Player")
                    {
                        double previousPrice = 0;
                        double previousSales = 0;

                        for (int k = 0; k < lstGameData[i - 1].PlayerAnswers[j].Metrics.Count; k++)
                        {
                            var previousMetric = lstGameData[i - 1].PlayerAnswers[j].Metrics[k];
                            if (previousMetric.MetricName == "Price")
                            {
                                previousPrice = previousMetric.MetricValue;
                            }
                            else if (previousMetric.MetricName == "Sales")
                            {
                                previousSales = previousMetric.MetricValue;
                            }
                        }
                        prevMultiple = previousPrice*previousSales;
                    }
                    previousSum = previousSum + prevMultiple;
                }
                // A previous sum of 0 makes the index Infinity or NaN.
                double[] multipleSum = { lstGameData[i].RoundNumber, curSum / previousSum };
                lstIndices.Add(multipleSum);
            }
            return lstIndices;
        }

        /// <summary>
        /// Distinct region names of round-1 players only, using the first element numbered 1.
        /// </summary>
        private static List<string> GetRegionsNames(List<RoundStats> lstGameData)
        {

            List<string> regionsNames = new List<string>();

            for (int i = 0; i < lstGameData.Count; i++)
            {
                if (lstGameData[i].RoundNumber == 1)
                {
                    for (int j = 0; j < lstGameData[i].PlayerAnswers.Count; j++)
                    {
                        if (lstGameData[i].PlayerAnswers[j].Type == "Player")
                        {
                            var playerName = lstGameData[i].PlayerAnswers[j].PlayerName;
                            var regionName = GetRegionNameByCompoundName(playerName);
                            if (!regionsNames.Contains(regionName))
                            {
                                regionsNames.Add(regionName);
                            }
                        }
                    }
                    break;
                }
            }

            return regionsNames;
        }

        /// <summary>
        /// For each region found in round 1, computes price, quality and marketing shares of the
        /// newest round with exponent 2.0 each, combines them with GetTotalMarketShareInfo and
        /// appends a MarketShare metric to each player. Price, Quality and MarketingMemory must
        /// already be present for the newest round.
        /// </summary>
        public static void AddMarketSharesForAllPlayers(List<RoundStats> lstGameData)
        {
            var roundNumber = GetNextRoundNumber(lstGameData);

            var regionsNames = GetRegionsNames(lstGameData);

            for (int j = 0; j < regionsNames.Count; j++)
            {
                var regionName = regionsNames[j];
                var lstGameDataOfPlayersByPrice =
                    GetMetricValuesForPlayersAtRoundByRegion(roundNumber, regionName, "Price", lstGameData);
                var lstGameDataOfPlayersByQuality =
                                    GetMetricValuesForPlayersAtRoundByRegion(roundNumber, regionName, "Quality", lstGameData);
                var lstGameDataOfPlayersByMarketing =
                                    GetMetricValuesForPlayersAtRoundByRegion(roundNumber, regionName, "MarketingMemory", lstGameData);

                // Equal exponents give price, quality and marketing the same sensitivity; e.g.
                // doubling price against the mean cuts the price score to a quarter.
                var deltaPriceAttractiveness = 2.0;
                var deltaQualityAttractiveness = 2.0;
                var deltaMarketingAttractiveness = 2.0;
                var lstMarketSharesByPrice = GetMarketShareByMetric("Price",
                    deltaPriceAttractiveness, lstGameDataOfPlayersByPrice);
                var lstMarketSharesByQuality = GetMarketShareByMetric("Quality",
                    deltaQualityAttractiveness, lstGameDataOfPlayersByQuality);
                var lstMarketSharesByMarketing = GetMarketShareByMetric("MarketingMemory",
                    deltaMarketingAttractiveness, lstGameDataOfPlayersByMarketing);

                var lstTotalObj = GetTotalMarketShareInfo(lstMarketSharesByPrice, lstMarketSharesByQuality,
                                                          lstMarketSharesByMarketing);

                for (int i = 0; i < lstGameData.Count; i++)
                {
                    if (lstGameData[i].RoundNumber == roundNumber)
                    {
                        for (int k = 0; k < lstTotalObj.Count; k++)
                        {
                            // The combined share is appended once per element holding the round,
                            // to the answer named by the share entry, through AddMetricAtRound.
                            AddMetricAtRound("MarketShare", lstTotalObj[k]["MarketShare"].MetricValue,
                                                                roundNumber, lstTotalObj[k].PlayerName, lstGameData);
                        }
                    }
                }

            }

        }

    }
}
