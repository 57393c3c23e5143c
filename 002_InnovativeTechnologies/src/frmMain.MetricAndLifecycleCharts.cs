/*
 * Draws two chart layouts on chart1 that share a secondary Y axis holding the lifecycle curve
 * built from GameModel.GetDifferentialDemandInRegion. DrawChartMetricAndLifecycle plots a chosen
 * company metric per round on the primary axis. On the secondary axis it places each non-base
 * technology at its introduction round, labelled with the firms using it.
 * DrawChartTechnologiesUsage builds nine TechnologyCreditHistoryItem records inline. It draws one
 * row per technology, with a history line, a usage band and a credit line, plus a vertical marker
 * at x = 11. Both methods only add series and set axes on chart1, and call SetChartParameters and
 * AddLifecycleMomentsToChart before adding their own series.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;
using System.Text;
using Settings;
using GameModelLib;
using PriceEquilibriumLib;
using EquationsSystemSolverLib;

namespace InnovativeTechnologies
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Builds the metric-and-lifecycle chart in four layers: axes, lifecycle curve, technology
        /// markers, then one spline per company. Series names must be unique within chart1.Series,
        /// because the chart control throws when a name is added twice. That is why the per-round
        /// series embed the round number and the company series embed the company name.
        /// </summary>
        private void DrawChartMetricAndLifecycle(
            MetricAndLifecycleChartSettings chartSettings)
        {

            string userLogin = AppCtrl.CurrentLoggedInUserName;
            string companyName = GetCompanyNameByCompoundName(userLogin);
            string regionName = GetRegionNameByCompoundName(userLogin);
            // One less than AppCtrl.CurrentRoundNumber. It selects the player and company lists,
            // the round at which technology users are looked up, and the round whose company
            // points get a bold value label.
            int currentRoundNumber = AppCtrl.CurrentRoundNumber - 1;
            List<string> lstPlayerNames = GameModel.GetPlayersNamesAtRound(_lstGameData, currentRoundNumber);
            List<string> lstCompanyNames = GameModel.GetCompanyNamesAtRound(currentRoundNumber, _lstGameData);
            List<string> lstRegions = GameModel.GetRegionsList(_lstGameData);
            int numberOfRegions = lstRegions.Count;
            int numberOfRounds = _lstGameData.Count;
            double maxPrimaryYScalePercent = chartSettings.MaxPrimaryYScalePercent;

            SetChartParameters(chart1,
                true,
                chartSettings.ChartTitle,
                chartSettings.AxisXTitle,
                chartSettings.PrimaryAxisYTitle,
                chartSettings.SecondaryAxisYTitle);

            // The primary axis is padded by the settings fraction. For example, a largest company
            // metric sum of 200 with MaxPrimaryYScalePercent 0.1 gives 200 × 1.1 = 220.
            double maxPrimaryYScale = Math.Round(GameModel.GetMaxCompanyMetricSum(chartSettings.MetricName, _lstGameData)
                * (1d + maxPrimaryYScalePercent), 2);
            double minPrimaryYScale = GameModel.GetMinCompanyMetricSum_NoStartRound(chartSettings.MetricName, _lstGameData);
            // The minimum is pushed down by the same fraction of its absolute value, so padding
            // works for either sign. For example, −50 becomes −50 − 5 = −55, and 100 becomes 100 −
            // 10 = 90. The start round is excluded from the minimum by the GameModel call above.
            minPrimaryYScale = Math.Round(minPrimaryYScale - Math.Abs(minPrimaryYScale) * maxPrimaryYScalePercent, 2);
            // The span of the padded primary axis, passed to AddLifecycleMomentsToChart together
            // with its maximum.
            double primaryYScaleDiff = maxPrimaryYScale - minPrimaryYScale;

            // Ось X
            chart1.ChartAreas[0].AxisX.Minimum = 1;
            // The X axis always spans all MaxQRounds rounds. The company series below cover only
            // the rounds present in _lstGameData, so they stop at the last recorded round.
            chart1.ChartAreas[0].AxisX.Maximum = GameSettings.MaxQRounds;

            // Основная ось Y
            chart1.ChartAreas[0].AxisY.Maximum = maxPrimaryYScale;
            chart1.ChartAreas[0].AxisY.Minimum = minPrimaryYScale;
            chart1.ChartAreas[0].AxisY.MajorGrid.Enabled = false;
            chart1.ChartAreas[0].AxisY.LabelStyle.Format = chartSettings.NumberFormat;

            // Вторичная ось Y
            double secondaryYScale = 1.6875 * GameModel.GetMaximumDifferentialDemand(GameSettings.MaxQRounds);
            chart1.ChartAreas[0].AxisY2.Maximum = secondaryYScale;
            chart1.ChartAreas[0].AxisY2.MajorGrid.Enabled = false;
            // Secondary labels, ticks and grid are hidden because the secondary series show
            // relative height only. The reader sees the curve shape and the marker positions, not
            // their values.
            chart1.ChartAreas[0].AxisY2.LabelStyle.Enabled = false;
            chart1.ChartAreas[0].AxisY2.MajorTickMark.Enabled = false;

            lstPlayerNames = GameModel.GetPlayersNamesAtRound(_lstGameData, currentRoundNumber);
            // Groups non-base technologies by introduction round into slot StartTimeMoment − 1. A
            // technology whose StartTimeMoment falls outside 1..MaxQRounds lands in no slot.
            Technology[][] technologiesAtRounds = new Technology[GameSettings.MaxQRounds][];
            for (int roundNumber = 0; roundNumber < GameSettings.MaxQRounds; roundNumber++)
            {
                int roundNum = roundNumber + 1;
                technologiesAtRounds[roundNumber] = _allTechnologies.Where(tech => tech.StartTimeMoment == roundNum && tech.Name != GameSettings.BaseTechnologyName).ToArray();
            }

            double[][] technologyOrdinates = new double[GameSettings.MaxQRounds][];

            for (int t = 0; t < GameSettings.MaxQRounds; t++)
            {
                int roundNumber = t + 1;
                int numberOfTechnologiesAtRound = technologiesAtRounds[t].Length;
                technologyOrdinates[t] = new double[numberOfTechnologiesAtRound];
                if (numberOfTechnologiesAtRound > 0)
                {
                    double demandAtRound = GameModel.GetDifferentialDemandInRegion(roundNumber);
                    // The gap between the top of the secondary axis and the curve at that round is
                    // split into n + 1 steps for n technologies.
                    double stepSize = (secondaryYScale - demandAtRound) / (numberOfTechnologiesAtRound + 1);
                    for (int tech = 0; tech < technologiesAtRounds[t].Length; tech++)
                    {
                        // Markers descend half a step at a time from the top, so all of them sit
                        // in the upper half of the gap, above the curve. For example, with a scale
                        // of 100, demand 40 and two technologies: step = 60 / 3 = 20, so the
                        // ordinates are 90 and 80.
                        double ordinate = secondaryYScale - 0.5 * (tech + 1) * stepSize;
                        technologyOrdinates[t][tech] = ordinate;
                    }
                }
            }

            // -------------------------
            // Вторичная ось
            // -------------------------
            // Линии жизненного цикла
            chart1.ChartAreas[0].AxisX.LabelStyle.Font = new Font("Trebuchet MS", 6);
            // Uses the padded primary maximum and range computed above, so it must follow the
            // scale calculation.
            AddLifecycleMomentsToChart(chart1, maxPrimaryYScale, primaryYScaleDiff);

            // Кривая жизненного цикла
            string seriesNameInnovationCurve = AppCtrl.ResString("strInnovationLifecycleCurve");
            // The lifecycle curve is a translucent area on the secondary axis (alpha 32 of 255),
            // so the company splines drawn later stay visible through it.
            chart1.Series.Add(seriesNameInnovationCurve);
            chart1.Series[seriesNameInnovationCurve].YAxisType = AxisType.Secondary;
            chart1.Series[seriesNameInnovationCurve].ChartType = SeriesChartType.Area;
            chart1.Series[seriesNameInnovationCurve].BorderWidth = 2;
            chart1.Series[seriesNameInnovationCurve].ShadowColor = Color.DarkGray;
            chart1.Series[seriesNameInnovationCurve].ShadowOffset = 1;
            chart1.Series[seriesNameInnovationCurve].Color =
                Color.FromArgb(32, Color.Blue);

            // Установка шрифта подписи значения оси X
            chart1.ChartAreas[0].AxisX.LabelStyle.Font = new Font("Trebuchet MS", 6);

            // The curve runs over MaxQScenarioRounds, while the axis and the technology buckets
            // use MaxQRounds.
            for (int roundNumber = 1; roundNumber <= GameSettings.MaxQScenarioRounds; roundNumber++)
            {
                chart1.Series[seriesNameInnovationCurve].Points.AddXY(roundNumber,
                    GameModel.GetDifferentialDemandInRegion(roundNumber));
            }

            // Введение технологий
            int[] technologyIntroductionRounds = _allTechnologies
                .Where(tech => tech.Name != GameSettings.BaseTechnologyName)
                .Select(tech => tech.StartTimeMoment)
                .Distinct()
                .OrderBy(t => t)
                .ToArray();

            // For each distinct introduction round, draws an unlabelled vertical violet line from
            // 0 up to the highest marker of that round, and a red dot on the baseline. yMax reads
            // the bucket built earlier, which is non-empty for any round that came from the same
            // non-base technologies.
            foreach (int technologyIntroductionRound in technologyIntroductionRounds)
            {
                double yMax = technologyOrdinates[technologyIntroductionRound - 1].Max();

                // The round number in the name keeps these series distinct from one another across
                // iterations.
                string seriesNameStartTechnologies = AppCtrl.ResString("seriesNameTechnologiesAtRound")
                    + " " + technologyIntroductionRound.ToString();
                chart1.Series.Add(seriesNameStartTechnologies);
                chart1.Series[seriesNameStartTechnologies].ChartType = SeriesChartType.Line;
                chart1.Series[seriesNameStartTechnologies].YAxisType = AxisType.Secondary;
                chart1.Series[seriesNameStartTechnologies].Color = Color.DarkViolet;
                chart1.Series[seriesNameStartTechnologies].BorderWidth = 1;
                chart1.Series[seriesNameStartTechnologies].IsVisibleInLegend = false;
                // Two points at the same X make the Line series a vertical segment.
                chart1.Series[seriesNameStartTechnologies].Points.AddXY(technologyIntroductionRound, 0);
                chart1.Series[seriesNameStartTechnologies].Points
                    .AddXY(technologyIntroductionRound, yMax);

                string seriesNameStartTechnologies2 = AppCtrl.ResString("seriesNameRound")
                    + " " + technologyIntroductionRound.ToString() + " "
                    + AppCtrl.ResString("seriesNameTechnologyAppearance");
                chart1.Series.Add(seriesNameStartTechnologies2);

                chart1.Series[seriesNameStartTechnologies2].ChartType = SeriesChartType.Point;
                chart1.Series[seriesNameStartTechnologies2].YAxisType = AxisType.Secondary;
                chart1.Series[seriesNameStartTechnologies2].Color = Color.Red;
                chart1.Series[seriesNameStartTechnologies2].BorderWidth = 2;
                chart1.Series[seriesNameStartTechnologies2].MarkerStyle = MarkerStyle.Circle;
                chart1.Series[seriesNameStartTechnologies2].MarkerSize = 7;
                chart1.Series[seriesNameStartTechnologies2].MarkerColor = Color.Red;
                chart1.Series[seriesNameStartTechnologies2].IsVisibleInLegend = false;
                // A one-point Point series draws the red circle where the round meets the X axis.
                chart1.Series[seriesNameStartTechnologies2].Points.AddXY(technologyIntroductionRound, 0);
            }

            // -------------------------
            // Все технологии
            // -------------------------
            string technologiesSeriesName = AppCtrl.ResString("strTechnologies");
            // All technology markers share this single series, and each point carries its own
            // label.
            chart1.Series.Add(technologiesSeriesName);
            chart1.Series[technologiesSeriesName].YAxisType = AxisType.Secondary;
            chart1.Series[technologiesSeriesName].ChartType = SeriesChartType.Point;
            chart1.Series[technologiesSeriesName].MarkerStyle = MarkerStyle.Circle;
            chart1.Series[technologiesSeriesName].MarkerSize = 3;
            chart1.Series[technologiesSeriesName].MarkerColor = Color.DarkViolet;
            chart1.Series[technologiesSeriesName].MarkerBorderColor = Color.Black;
            chart1.Series[technologiesSeriesName].MarkerBorderWidth = 2;

            // pointIndex follows the index of the most recently added point, so it starts at −1
            // and is incremented right after each AddXY. Reading Points[pointIndex] before the
            // increment would address the previous point.
            int pointIndex = -1;
            for (int t = 0; t < GameSettings.MaxQRounds; t++)
            {
                int roundNumber = t + 1;
                int numberOfTechnologiesAtRound = technologiesAtRounds[t].Length;
                if (numberOfTechnologiesAtRound > 0)
                {
                    for (int tech = 0; tech < technologiesAtRounds[t].Length; tech++)
                    {
                        chart1.Series[technologiesSeriesName].Points.AddXY(roundNumber, technologyOrdinates[t][tech]);
                        pointIndex++;
                        chart1.Series[technologiesSeriesName].Points[pointIndex].Label = technologiesAtRounds[t][tech].Name;
                        chart1.Series[technologiesSeriesName].Points[pointIndex]["LabelStyle"] = "Right";

                        chart1.Series[technologiesSeriesName].Points[pointIndex].Font = new Font("Trebuchet MS",
                            8, System.Drawing.FontStyle.Italic);

                        // Вывод на график наименований фирм, используемых технологий
                        string[] users = GameModel.GetTechnologyUsersAtRound(technologiesAtRounds[t][tech].Name, currentRoundNumber, _lstGameData);
                        // Users of the technology at currentRoundNumber are joined with ", "
                        // through GetFirmNameForCharts. They are appended on a new line under the
                        // technology name, for example "Name\nFirmA, FirmB". When there are no
                        // users, the label is just the name.
                        if (users.Length > 0)
                        {
                            StringBuilder usersList = new StringBuilder();
                            usersList.Append(GetFirmNameForCharts(users[0]));

                            for (int user = 1; user < users.Length; user++)
                            {
                                usersList.Append(", ");
                                usersList.Append(GetFirmNameForCharts(users[user]));
                            }

                            chart1.Series[technologiesSeriesName].Points[pointIndex].Label
                                += "\n" + usersList.ToString();
                        }
                    }
                }
            }

            // -------------------------
            // Основная ось
            // -------------------------
            for (int c = 0; c < lstCompanyNames.Count; c++)
            {
                // Companies and players are paired by position. This relies on
                // GetCompanyNamesAtRound and GetPlayersNamesAtRound returning matching orders for
                // currentRoundNumber.
                string companyName_ = lstCompanyNames[c];
                string playerName_ = lstPlayerNames[c];
                string seriesNameProduction = companyName_ + ": " + chartSettings.PrimaryAxisYTitle;
                chart1.Series.Add(seriesNameProduction);
                chart1.Series[seriesNameProduction].ChartType = SeriesChartType.Spline;
                chart1.Series[seriesNameProduction].MarkerBorderColor = Color.Black;
                chart1.Series[seriesNameProduction].MarkerStyle = MarkerStyle.Circle;
                chart1.Series[seriesNameProduction].MarkerSize = 5;
                chart1.Series[seriesNameProduction].ShadowColor = Color.DarkGray;
                chart1.Series[seriesNameProduction].ShadowOffset = 1;
                // Colour comes from the company's index c, so the same position keeps the same
                // colour across redraws.
                chart1.Series[seriesNameProduction].Color = GetPlayerSeriesColor(c);
                chart1.Series[seriesNameProduction].BorderWidth = 3;

                // Reset, because each company has its own series whose points start at index 0.
                pointIndex = -1;

                for (int t = 0; t < numberOfRounds; t++)
                {
                    int roundNumber = t + 1;

                    double valueAtRound = GameModel.GetMetricAtRound(chartSettings.MetricName,
                        roundNumber, playerName_, _lstGameData);

                    // Reads the technology from PlayerAnswers by the same index c. This assumes
                    // each round's answers are ordered like lstCompanyNames.
                    string technologyNameAtRound = _lstGameData[t].PlayerAnswers[c].PlayerTechnology.Name;

                    chart1.Series[seriesNameProduction]
                        .Points.AddXY(roundNumber, valueAtRound);

                    pointIndex++;

                    chart1.Series[seriesNameProduction].Points[pointIndex].ToolTip = companyName_
                        + "\n"
                        + AppCtrl.ResString("tooltipRound") + ": " + roundNumber.ToString()
                        + "\n"
                        + chartSettings.PrimaryAxisYTitle + ": "
                        + valueAtRound.ToString(chartSettings.NumberFormat);

                    // Only the point at currentRoundNumber gets the "Company: value" label,
                    // formatted with the same NumberFormat as the axis and tooltip.
                    if (roundNumber == currentRoundNumber)
                    {
                        chart1.Series[seriesNameProduction].Points[pointIndex].Label = 
                            companyName_ + ": " + valueAtRound.ToString(chartSettings.NumberFormat);

                        chart1.Series[seriesNameProduction].Points[pointIndex]["LabelStyle"] = "Right";
                        chart1.Series[seriesNameProduction].Points[pointIndex].Font = new Font("Trebuchet MS",
                            8, System.Drawing.FontStyle.Bold);
                    }

                    // Any round in which the company used a non-base technology appends the
                    // technology name to that point's label on a new line. On rounds other than
                    // the current one, the label holds only this appended part.
                    if (technologyNameAtRound != GameSettings.BaseTechnologyName)
                    {
                        chart1.Series[seriesNameProduction].Points[pointIndex].Label
                            += "\n" + technologyNameAtRound;
                        chart1.Series[seriesNameProduction].Points[pointIndex]["LabelStyle"] = "Right";
                        chart1.Series[seriesNameProduction].Points[pointIndex].Font = new Font("Trebuchet MS",
                            8, System.Drawing.FontStyle.Bold);
                    }
                }
            }
        }
        /// <summary>
        /// Draws a technology timeline with one row per non-base technology on the primary Y axis
        /// (row t + 1 for item t), over the lifecycle curve on the secondary axis. The loops pair
        /// _allTechnologies' count T with the nine inline history items, reading
        /// technologyHistoryItems[t] for t &lt; T. The x value 11 marks the end of the history
        /// lines and the red current-round line.
        /// </summary>
        private void DrawChartTechnologiesUsage()
        {
            int numOfRounds = 11;
            // T counts non-base technologies and sets both the number of rows and the loop bounds
            // below.
            int T = _allTechnologies.Count(tech => tech.Name != GameSettings.BaseTechnologyName);
            int Q = GameSettings.MaxQRounds;
            string[] playerNames = _lstGameData[0].PlayerAnswers
                .Where(ans => ans.Type == "Player").Select(player => player.PlayerName).ToArray();

            // technologyHistoryItems
            TechnologyCreditHistoryItem[] technologyHistoryItems = new TechnologyCreditHistoryItem[] {
            new TechnologyCreditHistoryItem()
            {
                // Items reference _allTechnologies[1] through [9], so at least ten technologies
                // are expected. A zero in TechnologyStartUseMoment, TechnologyEndUseMoment or
                // TechnologyEndCreditMoment is treated by the loops below as "no such moment".
                TechnologyName = _allTechnologies[1].Name,
                TechnologyStartHistoryMoment = 3,
                TechnologyStartUseMoment = 3,
                TechnologyEndUseMoment = 5,
                TechnologyEndCreditMoment = 8,
                CreditValue = _allTechnologies[1].RDCost
            },
            new TechnologyCreditHistoryItem()
            {
                TechnologyName = _allTechnologies[2].Name,
                TechnologyStartHistoryMoment = 3,
                TechnologyStartUseMoment = 5,
                TechnologyEndUseMoment = 6,
                TechnologyEndCreditMoment = 12,
                CreditValue = _allTechnologies[2].RDCost
            },
            new TechnologyCreditHistoryItem()
            {
                TechnologyName = _allTechnologies[3].Name,
                TechnologyStartHistoryMoment = 3,
                TechnologyStartUseMoment = 0,
                TechnologyEndUseMoment = numOfRounds,
                TechnologyEndCreditMoment = 15,
                CreditValue = _allTechnologies[3].RDCost
            },
            new TechnologyCreditHistoryItem()
            {
                TechnologyName = _allTechnologies[4].Name,
                TechnologyStartHistoryMoment = 5,
                TechnologyStartUseMoment = 6,
                TechnologyEndUseMoment = 8,
                TechnologyEndCreditMoment = 9,
                CreditValue = _allTechnologies[4].RDCost
            },
            new TechnologyCreditHistoryItem()
            {
                TechnologyName = _allTechnologies[5].Name,
                TechnologyStartHistoryMoment = 5,
                TechnologyStartUseMoment = 8,
                TechnologyEndUseMoment = 11,
                TechnologyEndCreditMoment = 14,
                CreditValue = _allTechnologies[5].RDCost
            },
            new TechnologyCreditHistoryItem()
            {
                TechnologyName = _allTechnologies[6].Name,
                TechnologyStartHistoryMoment = 10,
                TechnologyStartUseMoment = 0,
                TechnologyEndUseMoment = 0,
                TechnologyEndCreditMoment = 0,
                CreditValue = 0
            },
            new TechnologyCreditHistoryItem()
            {
                TechnologyName = _allTechnologies[7].Name,
                TechnologyStartHistoryMoment = 10,
                TechnologyStartUseMoment = 0,
                TechnologyEndUseMoment = 0,
                TechnologyEndCreditMoment = 0,
                CreditValue = 0
            },
            new TechnologyCreditHistoryItem()
            {
                TechnologyName = _allTechnologies[8].Name,
                TechnologyStartHistoryMoment = 12,
                TechnologyStartUseMoment = 0,
                TechnologyEndUseMoment = 0,
                TechnologyEndCreditMoment = 0,
                CreditValue = 0
            },
            new TechnologyCreditHistoryItem()
            {
                TechnologyName = _allTechnologies[9].Name,
                TechnologyStartHistoryMoment = 15,
                TechnologyStartUseMoment = 0,
                TechnologyEndUseMoment = 0,
                TechnologyEndCreditMoment = 0,
                CreditValue = 0
            }
            };

            // Titles are given as literal strings here, rather than through AppCtrl.ResString as
            // in the metric chart.
            SetChartParameters(chart1,
                true,
                "",
                "Раунды",
                "Технологии",
                "Кривая жизненного цикла");

            // Rows occupy y = 1..T. The extra headroom of 2 keeps the top row off the chart
            // border.
            double axisY_Max = T + 2;
            double axisY2_Max = 1.6875 * GameModel.GetMaximumDifferentialDemand(GameSettings.MaxQRounds);
            // Passes axisY_Max as both arguments. This matches the metric chart's (maximum, range)
            // pair because this primary axis starts at 0, so its range equals its maximum.
            AddLifecycleMomentsToChart(chart1, axisY_Max, axisY_Max);
            // Основная ось X
            chart1.ChartAreas[0].AxisX.Minimum = 1;
            chart1.ChartAreas[0].AxisX.Interval = 1;
            // Interval 1 on X and Y gives one tick per round and one grid line per technology row.
            chart1.ChartAreas[0].AxisX.Maximum = Q;
            // Основная ось Y
            chart1.ChartAreas[0].AxisY.Minimum = 0;
            chart1.ChartAreas[0].AxisY.Maximum = axisY_Max;
            chart1.ChartAreas[0].AxisY.Interval = 1;
            chart1.ChartAreas[0].AxisY.MajorGrid.Interval = 1;
            // Вторичная ось Y
            chart1.ChartAreas[0].AxisY2.Maximum = axisY2_Max;
            chart1.ChartAreas[0].AxisY2.MajorGrid.Enabled = false;
            chart1.ChartAreas[0].AxisY2.LabelStyle.Enabled = false;
            chart1.ChartAreas[0].AxisY2.MajorTickMark.Enabled = false;

            // Вторичная ось
            // Кривая жизненного цикла
            string seriesNameLifecycle = "Кривая жизненного цикла";
            chart1.Series.Add(seriesNameLifecycle);
            chart1.Series[seriesNameLifecycle].YAxisType = AxisType.Secondary;
            chart1.Series[seriesNameLifecycle].ChartType = SeriesChartType.Area;
            chart1.Series[seriesNameLifecycle].BorderWidth = 2;
            chart1.Series[seriesNameLifecycle].ShadowColor = Color.DarkGray;
            chart1.Series[seriesNameLifecycle].ShadowOffset = 1;
            chart1.Series[seriesNameLifecycle].Color =
                Color.FromArgb(32, Color.Blue);

            // Установка шрифта подписи значения оси X
            chart1.ChartAreas[0].AxisX.LabelStyle.Font = new Font("Trebuchet MS", 6);

            // The lifecycle curve here runs over MaxQRounds, matching the X axis.
            for (int q = 1; q <= GameSettings.MaxQRounds; q++)
            {
                chart1.Series[seriesNameLifecycle].Points.AddXY(q,
                    GameModel.GetDifferentialDemandInRegion(q));
            }

            // -------------------------
            // Основная ось Y
            // -------------------------
            // Все технологии
            string technologiesSeriesName = "Все технологии";
            chart1.Series.Add(technologiesSeriesName);
            chart1.Series[technologiesSeriesName].ChartType = SeriesChartType.Point;
            chart1.Series[technologiesSeriesName].Color = Color.BlueViolet;
            chart1.Series[technologiesSeriesName].MarkerSize = 7;
            chart1.Series[technologiesSeriesName].MarkerStyle = MarkerStyle.Circle;

            // Places each technology's dot at its TechnologyStartHistoryMoment on its own row t +
            // 1.
            for (int t = 0; t < T; t++)
            {
                chart1.Series[technologiesSeriesName].Points.AddXY(technologyHistoryItems[t].TechnologyStartHistoryMoment,
                    t + 1);
            }

            // -------------------------
            // Линии жизненного цикла
            for (int t = 0; t < T; t++)
            {
                string technologyName = technologyHistoryItems[t].TechnologyName;
                string seriesName = technologyName;
                chart1.Series.Add(seriesName);
                chart1.Series[seriesName].ChartType = SeriesChartType.Line;
                chart1.Series[seriesName].Color = Color.DarkGreen;
                chart1.Series[seriesName].BorderWidth = 2;
                chart1.Series[seriesName].IsVisibleInLegend = false;
                chart1.Series[seriesName].ShadowOffset = 1;

                // The green history line runs from the start moment to x = 11, and only for starts
                // before 11. Items starting at 12 or 15 get an empty series, which still takes up
                // its name.
                if (technologyHistoryItems[t].TechnologyStartHistoryMoment < numOfRounds)
                {
                    chart1.Series[seriesName].Points.AddXY(
                        technologyHistoryItems[t].TechnologyStartHistoryMoment, t + 1);
                    chart1.Series[seriesName].Points.AddXY(numOfRounds, t + 1);
                }
            }

            // -------------------------
            // Области использования технологии
            for (int t = 0; t < T; t++)
            {
                string technologyName = technologyHistoryItems[t].TechnologyName + ": Использование";
                Color color = Color.FromArgb(128, Color.Navy);
                chart1.Series.Add(technologyName);
                chart1.Series[technologyName].ChartType = SeriesChartType.Range;
                chart1.Series[technologyName].Color = color;
                chart1.Series[technologyName].BorderWidth = 1;
                chart1.Series[technologyName].MarkerColor = color;
                chart1.Series[technologyName].IsVisibleInLegend = false;

                // A navy band half a row above and below row t + 1 is drawn between the start and
                // end of use. It appears only when use starts after 0, before 11, and ends by 11.
                // For example, the item using 8..11 is drawn, while the one starting at 0 is
                // skipped.
                if (technologyHistoryItems[t].TechnologyStartUseMoment != 0
                    && technologyHistoryItems[t].TechnologyStartUseMoment < numOfRounds
                    && technologyHistoryItems[t].TechnologyEndUseMoment <= numOfRounds)
                {
                    chart1.Series[technologyName].Points.AddXY(
                        technologyHistoryItems[t].TechnologyStartUseMoment,
                        t + 1 - 0.5, t + 1 + 0.5);
                    chart1.Series[technologyName].Points.AddXY(
                       technologyHistoryItems[t].TechnologyEndUseMoment,
                        t + 1 - 0.5, t + 1 + 0.5);
                }
            }

            // Линии кредита технологии
            for (int t = 0; t < T; t++)
            {
                string seriesName_ = technologyHistoryItems[t].TechnologyName + ": Кредит";
                Color color = Color.DarkRed;
                chart1.Series.Add(seriesName_);
                chart1.Series[seriesName_].ChartType = SeriesChartType.Line;
                chart1.Series[seriesName_].BorderWidth = 2;
                chart1.Series[seriesName_].IsVisibleInLegend = false;
                chart1.Series[seriesName_].BorderColor = color;
                chart1.Series[seriesName_].Color = color;
                chart1.Series[seriesName_].ShadowOffset = 1;

                // The credit line joins the start of use to the end of the credit on the row. When
                // only one of the two moments is non-zero, the series holds a single point. When
                // both are zero, the series is empty.
                if (technologyHistoryItems[t].TechnologyStartUseMoment != 0)
                {
                    chart1.Series[seriesName_].Points.AddXY(
                        technologyHistoryItems[t].TechnologyStartUseMoment,
                        t + 1);
                }

                if (technologyHistoryItems[t].TechnologyEndCreditMoment != 0)
                {
                    chart1.Series[seriesName_].Points.AddXY(
                        technologyHistoryItems[t].TechnologyEndCreditMoment,
                        t + 1);
                }
            }

            // Линия текущего раунда
            string seriesNameCurrentRound = "Линия текущего раунда";
            chart1.Series.Add(seriesNameCurrentRound);
            chart1.Series[seriesNameCurrentRound].ChartType = SeriesChartType.Line;
            chart1.Series[seriesNameCurrentRound].BorderWidth = 3;
            chart1.Series[seriesNameCurrentRound].BorderColor = Color.Red;
            chart1.Series[seriesNameCurrentRound].Color = Color.Red;
            // A vertical red line at x = 11 spans the full primary axis height, from 0 to
            // axisY_Max.
            chart1.Series[seriesNameCurrentRound].Points.AddXY(numOfRounds, 0);
            chart1.Series[seriesNameCurrentRound].Points.AddXY(numOfRounds, axisY_Max);
        }
    }
}
