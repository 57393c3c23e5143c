/*
 * Draws three two-panel comparison charts on chart1 from the per-round game data in _lstGameData.
 * Each chart shows unit cost in the left area and one other metric in the right area: market
 * share, unit profit or sales. Each method follows the same path. It reads the player list from
 * the first stored round, clears and rebuilds the chart areas, and sizes each Y axis from the
 * metric's smallest and largest values across all rounds. It then adds one line series per player
 * in each area, with one point per stored round. Points get text labels for the current round and
 * for rounds where a player used a technology other than the base one.
 */
using GameModelLib;
using Settings;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace InnovativeTechnologies
{
    public partial class frmMain
        : Form
    {
        #region Methods

        /// <summary>
        /// Builds the unit cost and market share chart. The player list is read from
        /// _lstGameData[0], so at least one round must be stored; an empty list makes that index
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        private void DrawChartUnitCostAndMarketShare()
        {
            var loggedUserName = AppCtrl.CurrentLoggedInUserName;
            GetFirmNameForCharts(loggedUserName);

            // Only answers with Type "Player" become series. Array order fixes the index i, which
            // picks the colour and pairs each name with lstFirmNames, so a player has the same
            // colour in both areas. A player missing from the first round gets no series at all.
            var lstPlayerNames =
                _lstGameData[0].PlayerAnswers.Where(ans => ans.Type == "Player")
                    .Select(player => player.PlayerName)
                    .ToArray();

            var playersCount = lstPlayerNames.Length;
            var maxQ = GameSettings.MaxQRounds;
            // Sets how many points each series gets: one per stored round, whatever MaxQRounds is.
            var roundsPlayed = _lstGameData.Count;
            // The highlighted point is the one for the round before CurrentRoundNumber. For
            // example, CurrentRoundNumber 4 gives 3, so the round 3 point is labelled. A value of
            // 0, or one above roundsPlayed, labels no point.
            var currentRound = AppCtrl.CurrentRoundNumber - 1;

            // Firm labels line up by index with lstPlayerNames and serve both as legend text and
            // as the prefix of every series name.
            var lstFirmNames = lstPlayerNames.Select(name => GetFirmNameForCharts(name)).ToArray();

            const string unitCost = "UnitCost";
            const string marketShare = "MarketShare";

            #region put settings for the chart as a whole
            SetChartParameters(chart1, false, "", "", "", "");

            // Clearing first lets each call rebuild the layout from scratch. The two area names
            // are then the keys used by the ChartAreas indexer and by Series.ChartArea, so both
            // areas must be added before any series refers to them.
            this.chart1.ChartAreas.Clear();
            this.chart1.Legends.Clear();

            chart1.ChartAreas.Add(new ChartArea(unitCost));
            chart1.ChartAreas.Add(new ChartArea(marketShare));

            // The X axis title is "Раунды" in both areas; the Y titles name the metric shown in
            // each area.
            SetChartAreaParameters(chart1, unitCost, false, "", "Раунды", "Себестоимость",
                "");
            SetChartAreaParameters(chart1, marketShare, false, "", "Раунды",
                "Рыночная доля", "");

            #region Set positions
            // Position values are percentages of the chart's size. The left area spans 0–47% of
            // the width and the right area 50–97%, with a 3% gap between them. Both run from 5% to
            // 95% of the height.
            chart1.ChartAreas[unitCost].Position.X = 0f;
            chart1.ChartAreas[unitCost].Position.Y = 5f;
            chart1.ChartAreas[unitCost].Position.Width = 47f;
            chart1.ChartAreas[unitCost].Position.Height = 90f;

            chart1.ChartAreas[marketShare].Position.X = 50f;
            chart1.ChartAreas[marketShare].Position.Y = 5f;
            chart1.ChartAreas[marketShare].Position.Width = 47f;
            chart1.ChartAreas[marketShare].Position.Height = 90f;
            #endregion

            #region Set axes parameters
            // X is fixed to 1..MaxQRounds so the scale does not shift as rounds accumulate; rounds
            // not yet played appear as empty space to the right.
            chart1.ChartAreas[marketShare].AxisX.Minimum = 1;
            chart1.ChartAreas[marketShare].AxisX.Maximum = GameSettings.MaxQRounds;

            const double yMarketShareMinOffset = 0.1;
            const double yMarketShareMaxOffset = 0.1;

            // Y bounds come from the smallest and largest market share over all players and
            // rounds. Each is rounded to 2 decimals and then moved 10% outward. For example, min
            // 0.25 becomes 0.225 and max 0.40 becomes 0.44. Rounding happens before padding, so a
            // minimum below 0.005 becomes 0.
            var yMarketShareMin = Math.Round(GameModel.GetMetricAbsoluteMinimum("MarketShare", _lstGameData), 2)*
                                  (1 - yMarketShareMinOffset);
            var yMarketShareMax = Math.Round(GameModel.GetMetricAbsoluteMaximum("MarketShare", _lstGameData), 2)*
                                  (1 + yMarketShareMaxOffset);

            // If both bounds are near zero (every share is 0), the axis would have no height. The
            // range falls back to 0..1, which the percent format shows as 0.00%–100.00%.
            if (Math.Abs(yMarketShareMin) < 0.001 && Math.Abs(yMarketShareMax) < 0.001)
            {
                yMarketShareMin = 0;
                yMarketShareMax = 1;
            }

            chart1.ChartAreas[marketShare].AxisY.Minimum = yMarketShareMin;
            chart1.ChartAreas[marketShare].AxisY.Maximum = yMarketShareMax;

            // The "0.00%" format multiplies by 100, so a value of 0.1234 is shown as 12.34%.
            chart1.ChartAreas[marketShare].AxisY.LabelStyle.Format = "0.00%";

            chart1.ChartAreas[unitCost].AxisX.Minimum = 1;
            chart1.ChartAreas[unitCost].AxisX.Maximum = GameSettings.MaxQRounds;

            const double yCostMinOffset = 0.1;
            const double yCostMaxOffset = 0.1;

            // The unit cost minimum is pulled down twice as far as the maximum is pushed up:
            // factor 0.8 against 1.1. For example, min 100 and max 150 give an axis of 80..165. No
            // near-zero fallback is applied to this area.
            var yCostMin = Math.Round(GameModel.GetMetricAbsoluteMinimum("UnitCost", _lstGameData), 2)*
                           (1 - 2*yCostMinOffset);
            var yCostMax = Math.Round(GameModel.GetMetricAbsoluteMaximum("UnitCost", _lstGameData), 2)*
                           (1 + yCostMaxOffset);

            // The "0" format shows whole numbers only.
            chart1.ChartAreas[unitCost].AxisY.LabelStyle.Format = "0";
            chart1.ChartAreas[unitCost].AxisY.Minimum = yCostMin;
            chart1.ChartAreas[unitCost].AxisY.Maximum = yCostMax;
            #endregion
            #endregion

            #region Proceed to individual series of data
            // First pass: adds one unit cost series per player to the left area.
            for (var i = 0; i < playersCount; i++)
            {
                var playerFirmLabel = lstFirmNames[i];

                // Technology per round, indexed by round position j. Element 1 of each entry is
                // the technology name compared below, so the list needs at least roundsPlayed
                // entries, each with two or more elements.
                List<object[]> lstTechnologyUsed = GameModel.GetTechnologiesUsedAtAllRounds(lstPlayerNames[i], _lstGameData);

                // Series names must be unique in chart1.Series, and Add throws on a repeat. The
                // suffix keeps this name apart from the same firm's right-area series, but two
                // players with the same firm label would collide here.
                var seriesNameUnitCost = playerFirmLabel + ": Себестоимость";

                chart1.Series.Add(seriesNameUnitCost);
                chart1.Series[seriesNameUnitCost].ChartArea = unitCost;
                chart1.Series[seriesNameUnitCost].ChartType = SeriesChartType.Line;
                // The legend shows only the firm label, so both of a player's series carry the
                // same text.
                chart1.Series[seriesNameUnitCost].LegendText = playerFirmLabel;
                //Set unit cost series parameters
                chart1.Series[seriesNameUnitCost].MarkerStyle = MarkerStyle.Circle;
                chart1.Series[seriesNameUnitCost].MarkerSize = 5;
                chart1.Series[seriesNameUnitCost].BorderWidth = 3;

                chart1.Series[seriesNameUnitCost].BorderColor = Color.Black;
                chart1.Series[seriesNameUnitCost].ShadowColor = Color.DarkGray;
                chart1.Series[seriesNameUnitCost].ShadowOffset = 3;

                // The colour is chosen by player index, the same index the second pass uses, so
                // each firm matches across areas.
                chart1.Series[seriesNameUnitCost].Color = GetPlayerSeriesColor(i);

                #region Unit cost data points
                // The series was just created, so Points[j] is always the point added in this
                // iteration, at round j + 1.
                for (var j = 0; j < roundsPlayed; j++)
                {
                    //Position is zero-based, rounds are not.
                    var roundNumeral = j + 1;
                    var y1 = GameModel.GetMetricAtRound("UnitCost", roundNumeral, lstPlayerNames[i], _lstGameData);

                    chart1.Series[seriesNameUnitCost].Points.AddXY(roundNumeral, y1);

                    // For the current round only, the two blocks below together label the point
                    // "firm: cost" to whole units (e.g. "Alpha: 125"), place it right of the
                    // marker and set it bold at 8 pt.
                    if (roundNumeral == currentRound)
                    {
                        chart1.Series[seriesNameUnitCost].Points[j].Label =
                            playerFirmLabel + ": " + y1.ToString("0");
                    }

                    if (roundNumeral == currentRound)
                    {
                        chart1.Series[seriesNameUnitCost].Points[j].Label =
                            playerFirmLabel + ": " + y1.ToString("0");
                        // The "LabelStyle" custom property set to "Right" places the text to the
                        // right of the marker, clear of the line.
                        chart1.Series[seriesNameUnitCost].Points[j]["LabelStyle"] = "Right";
                        chart1.Series[seriesNameUnitCost].Points[j].Font = new Font("Trebuchet MS", 8,
                            FontStyle.Bold);
                    }

                    // When a round used a non-base technology, its name is appended on a new line.
                    // A current-round point then reads "Alpha: 125" followed by the name; other
                    // rounds show just the name. Rounds on the base technology stay unlabelled
                    // unless they are the current round.
                    if (lstTechnologyUsed[j][1].ToString() != GameSettings.BaseTechnologyName)
                    {
                        chart1.Series[seriesNameUnitCost].Points[j].Label +=
                            "\n" + lstTechnologyUsed[j][1].ToString();
                        chart1.Series[seriesNameUnitCost].Points[j]["LabelStyle"] = "Right";

                        chart1.Series[seriesNameUnitCost].Points[j].Font = new Font("Trebuchet MS", 8,
                            FontStyle.Bold);
                    }
                }
                #endregion
            }

            #region Second series - Market Share
            // Second pass: adds a market share series per player to the right area, with the same
            // players, colours and labelling rules as the first pass.
            for (var i = 0; i < playersCount; i++)
            {
                var playerFirmLabel = lstFirmNames[i];

                List<object[]> lstTechnologyUsed = GameModel.GetTechnologiesUsedAtAllRounds(lstPlayerNames[i], _lstGameData);

                // The suffix differs from the left-area suffix, which keeps this name unique from
                // the same firm's unit cost series.
                var seriesNameMarketShare = playerFirmLabel + ": Цена";

                chart1.Series.Add(seriesNameMarketShare);
                chart1.Series[seriesNameMarketShare].ChartArea = marketShare;
                chart1.Series[seriesNameMarketShare].ChartType = SeriesChartType.Line;

                chart1.Series[seriesNameMarketShare].LegendText = playerFirmLabel;
                chart1.Series[seriesNameMarketShare].ChartType = SeriesChartType.Line;

                //Set market share series parameters
                chart1.Series[seriesNameMarketShare].MarkerStyle = MarkerStyle.Circle;
                chart1.Series[seriesNameMarketShare].MarkerSize = 5;
                chart1.Series[seriesNameMarketShare].BorderWidth = 3;

                chart1.Series[seriesNameMarketShare].BorderColor = Color.Black;
                chart1.Series[seriesNameMarketShare].ShadowColor = Color.DarkGray;
                chart1.Series[seriesNameMarketShare].ShadowOffset = 3;

                chart1.Series[seriesNameMarketShare].Color = GetPlayerSeriesColor(i);

                for (var j = 0; j < roundsPlayed; j++)
                {
                    var roundNumeral = j + 1;

                    // Market share for this player at round j + 1, plotted as a fraction against
                    // the percent-formatted axis.
                    var y1 = GameModel.GetMetricAtRound("MarketShare", roundNumeral, lstPlayerNames[i],
                        _lstGameData);

                    chart1.Series[seriesNameMarketShare].Points.AddXY(roundNumeral, y1);

                    if (roundNumeral == currentRound)
                    {
                        // The current-round label shows the share as a percent with two decimals.
                        // For example, 0.1234 gives "Alpha: 12.34%".
                        chart1.Series[seriesNameMarketShare].Points[j].Label =
                            playerFirmLabel + ": " + y1.ToString("0.00%");
                        chart1.Series[seriesNameMarketShare].Points[j]["LabelStyle"] = "Right";

                        chart1.Series[seriesNameMarketShare].Points[j].Font = new Font("Trebuchet MS", 8,
                            FontStyle.Bold);
                    }

                    // Uses the same technology annotation as the unit cost points, so a technology
                    // change is marked at the same round in both areas.
                    if (lstTechnologyUsed[j][1].ToString() != GameSettings.BaseTechnologyName)
                    {
                        chart1.Series[seriesNameMarketShare].Points[j].Label +=
                            "\n" + lstTechnologyUsed[j][1].ToString();
                        chart1.Series[seriesNameMarketShare].Points[j]["LabelStyle"] = "Right";

                        chart1.Series[seriesNameMarketShare].Points[j].Font = new Font("Trebuchet MS", 8,
                            FontStyle.Bold);
                    }
                }
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// Builds the unit cost and unit profit chart with the same layout and steps as the market
        /// share chart. The right area is titled "Наценка" and plots whole-number values. Like the
        /// others, it needs at least one stored round.
        /// </summary>
        private void DrawChartUnitCostAndUnitProfit()
        {
            var loggedUserName = AppCtrl.CurrentLoggedInUserName;
            GetFirmNameForCharts(loggedUserName);

            var lstPlayerNames =
                _lstGameData[0].PlayerAnswers.Where(ans => ans.Type == "Player")
                    .Select(player => player.PlayerName)
                    .ToArray();

            var playersCount = lstPlayerNames.Length;
            var maxQ = GameSettings.MaxQRounds;
            var roundsPlayed = _lstGameData.Count;
            // For example, CurrentRoundNumber 5 gives 4, so round 4's point in each series carries
            // the firm and value label.
            var currentRound = AppCtrl.CurrentRoundNumber - 1;

            var lstFirmNames = lstPlayerNames.Select(name => GetFirmNameForCharts(name)).ToArray();

            const string unitCost = "UnitCost";
            const string unitProfit = "UnitProfit";

            #region put settings for the chart as a whole
            SetChartParameters(chart1, false, "", "", "", "");

            this.chart1.ChartAreas.Clear();
            this.chart1.Legends.Clear();

            // Both areas must exist before the position, axis and series settings below look them
            // up by name.
            chart1.ChartAreas.Add(new ChartArea(unitCost));
            chart1.ChartAreas.Add(new ChartArea(unitProfit));

            SetChartAreaParameters(chart1, unitCost, false, "", "Раунды", "Себестоимость",
                "");
            SetChartAreaParameters(chart1, unitProfit, false, "", "Раунды",
                "Наценка", "");

            #region Set positions
            chart1.ChartAreas[unitCost].Position.X = 0f;
            chart1.ChartAreas[unitCost].Position.Y = 5f;
            chart1.ChartAreas[unitCost].Position.Width = 47f;
            chart1.ChartAreas[unitCost].Position.Height = 90f;

            chart1.ChartAreas[unitProfit].Position.X = 50f;
            chart1.ChartAreas[unitProfit].Position.Y = 5f;
            chart1.ChartAreas[unitProfit].Position.Width = 47f;
            chart1.ChartAreas[unitProfit].Position.Height = 90f;
            #endregion

            #region Set axes parameters
            chart1.ChartAreas[unitCost].AxisX.Minimum = 1;
            chart1.ChartAreas[unitCost].AxisX.Maximum = GameSettings.MaxQRounds;

            const double yCostMinOffset = 0.1;
            const double yCostMaxOffset = 0.1;

            // The unit cost axis is padded 20% below and 10% above the rounded extremes. For
            // example, 200..300 becomes 160..330.
            var yCostMin = Math.Round(GameModel.GetMetricAbsoluteMinimum("UnitCost", _lstGameData), 2)*
                           (1 - 2*yCostMinOffset);
            var yCostMax = Math.Round(GameModel.GetMetricAbsoluteMaximum("UnitCost", _lstGameData), 2)*
                           (1 + yCostMaxOffset);

            chart1.ChartAreas[unitCost].AxisY.Minimum = yCostMin;
            chart1.ChartAreas[unitCost].AxisY.Maximum = yCostMax;
            chart1.ChartAreas[unitCost].AxisY.LabelStyle.Format = "0";

            chart1.ChartAreas[unitProfit].AxisX.Minimum = 1;
            chart1.ChartAreas[unitProfit].AxisX.Maximum = GameSettings.MaxQRounds;

            const double yProfitMinOffset = 0.1;
            const double yProfitMaxOffset = 0.1;

            // Unit profit is padded 10% each way after rounding to 2 decimals. For example,
            // 50..400 becomes 45..440.
            var yProfitMin = Math.Round(GameModel.GetMetricAbsoluteMinimum("UnitProfit", _lstGameData), 2)*
                             (1 - yProfitMinOffset);
            var yProfitMax = Math.Round(GameModel.GetMetricAbsoluteMaximum("UnitProfit", _lstGameData), 2)*
                             (1 + yProfitMaxOffset);

            chart1.ChartAreas[unitProfit].AxisY.Minimum = yProfitMin;
            chart1.ChartAreas[unitProfit].AxisY.Maximum = yProfitMax;
            chart1.ChartAreas[unitProfit].AxisY.LabelStyle.Format = "0";

            // When both bounds are near zero, the axis set just above is replaced with 0..3000.
            // Here the check runs after assignment and overwrites the values, rather than changing
            // the variables first.
            if (Math.Abs(yProfitMin) < 0.001 && Math.Abs(yProfitMax) < 0.001)
            {
                chart1.ChartAreas[unitProfit].AxisY.Minimum = 0;
                chart1.ChartAreas[unitProfit].AxisY.Maximum = 3000;
            }


            #endregion
            #endregion

            #region Proceed to individual series of data
            for (var i = 0; i < playersCount; i++)
            {
                var playerFirmLabel = lstFirmNames[i];

                // One technology entry per round is read by position j in both passes, so the list
                // must cover every stored round.
                List<object[]> lstTechnologyUsed = GameModel.GetTechnologiesUsedAtAllRounds(lstPlayerNames[i], _lstGameData);

                var seriesNameUnitCost = playerFirmLabel + ": Себестоимость";

                chart1.Series.Add(seriesNameUnitCost);
                chart1.Series[seriesNameUnitCost].ChartArea = unitCost;
                chart1.Series[seriesNameUnitCost].ChartType = SeriesChartType.Line;
                chart1.Series[seriesNameUnitCost].LegendText = playerFirmLabel;
                //Set unit cost series parameters
                chart1.Series[seriesNameUnitCost].MarkerStyle = MarkerStyle.Circle;
                chart1.Series[seriesNameUnitCost].MarkerSize = 5;
                chart1.Series[seriesNameUnitCost].BorderWidth = 3;

                chart1.Series[seriesNameUnitCost].BorderColor = Color.Black;
                chart1.Series[seriesNameUnitCost].ShadowColor = Color.DarkGray;
                chart1.Series[seriesNameUnitCost].ShadowOffset = 3;

                chart1.Series[seriesNameUnitCost].Color = GetPlayerSeriesColor(i);

                #region Unit cost data points
                for (var j = 0; j < roundsPlayed; j++)
                {
                    //Position is zero-based, rounds are not.
                    var roundNumeral = j + 1;
                    var y1 = GameModel.GetMetricAtRound("UnitCost", roundNumeral, lstPlayerNames[i], _lstGameData);

                    chart1.Series[seriesNameUnitCost].Points.AddXY(roundNumeral, y1);

                    // For the current round, the point ends up labelled "firm: cost" as a whole
                    // number, placed right and bold.
                    if (roundNumeral == currentRound)
                    {
                        chart1.Series[seriesNameUnitCost].Points[j].Label =
                            playerFirmLabel + ": " + y1.ToString("0");
                    }

                    if (roundNumeral == currentRound)
                    {
                        chart1.Series[seriesNameUnitCost].Points[j].Label =
                            playerFirmLabel + ": " + y1.ToString("0");
                        chart1.Series[seriesNameUnitCost].Points[j]["LabelStyle"] = "Right";
                        chart1.Series[seriesNameUnitCost].Points[j].Font = new Font("Trebuchet MS", 8,
                            FontStyle.Bold);
                    }

                    if (lstTechnologyUsed[j][1].ToString() != GameSettings.BaseTechnologyName)
                    {
                        chart1.Series[seriesNameUnitCost].Points[j].Label +=
                            "\n" + lstTechnologyUsed[j][1].ToString();
                        chart1.Series[seriesNameUnitCost].Points[j]["LabelStyle"] = "Right";

                        chart1.Series[seriesNameUnitCost].Points[j].Font = new Font("Trebuchet MS", 8,
                            FontStyle.Bold);
                    }
                }
                #endregion
            }

            #region Second series - unit profit
            // Second pass: adds the unit profit series to the right area, one per player in the
            // same order and colours.
            for (var i = 0; i < playersCount; i++)
            {
                var playerFirmLabel = lstFirmNames[i];

                List<object[]> lstTechnologyUsed = GameModel.GetTechnologiesUsedAtAllRounds(lstPlayerNames[i], _lstGameData);

                // The ": Наценка" suffix keeps this name distinct from the firm's unit cost series
                // in the shared Series collection.
                var seriesNameUnitProfit = playerFirmLabel + ": Наценка";

                chart1.Series.Add(seriesNameUnitProfit);

                chart1.Series[seriesNameUnitProfit].ChartArea = unitProfit;
                chart1.Series[seriesNameUnitProfit].ChartType = SeriesChartType.Line;
                chart1.Series[seriesNameUnitProfit].LegendText = playerFirmLabel;

                //Set unit profit series parameters
                chart1.Series[seriesNameUnitProfit].MarkerStyle = MarkerStyle.Circle;
                chart1.Series[seriesNameUnitProfit].MarkerSize = 5;
                chart1.Series[seriesNameUnitProfit].BorderWidth = 3;

                chart1.Series[seriesNameUnitProfit].BorderColor = Color.Black;
                chart1.Series[seriesNameUnitProfit].ShadowColor = Color.DarkGray;
                chart1.Series[seriesNameUnitProfit].ShadowOffset = 3;

                chart1.Series[seriesNameUnitProfit].Color = GetPlayerSeriesColor(i);

                for (var j = 0; j < roundsPlayed; j++)
                {
                    var roundNumeral = j + 1;

                    var y1 = GameModel.GetMetricAtRound("UnitProfit", roundNumeral, lstPlayerNames[i],
                        _lstGameData);

                    chart1.Series[seriesNameUnitProfit].Points.AddXY(roundNumeral, y1);

                    // The current-round label shows profit to whole units. For example, 412.6 is
                    // shown as "Alpha: 413" because of "0" rounding.
                    if (roundNumeral == currentRound)
                    {
                        chart1.Series[seriesNameUnitProfit].Points[j].Label =
                            playerFirmLabel + ": " + y1.ToString("0");
                        chart1.Series[seriesNameUnitProfit].Points[j]["LabelStyle"] = "Right";

                        chart1.Series[seriesNameUnitProfit].Points[j].Font = new Font("Trebuchet MS", 8,
                            FontStyle.Bold);
                    }

                    // When a round used a non-base technology, its name is added on a new line
                    // under any value label already set for that point.
                    if (lstTechnologyUsed[j][1].ToString() != GameSettings.BaseTechnologyName)
                    {
                        chart1.Series[seriesNameUnitProfit].Points[j].Label +=
                            "\n" + lstTechnologyUsed[j][1].ToString();
                        chart1.Series[seriesNameUnitProfit].Points[j]["LabelStyle"] = "Right";

                        chart1.Series[seriesNameUnitProfit].Points[j].Font = new Font("Trebuchet MS", 8,
                            FontStyle.Bold);
                    }
                }
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// Builds the unit cost and sales chart with the same layout and steps as the other two.
        /// The right area is titled "Продажи". Like the others, it needs at least one stored round.
        /// </summary>
        private void DrawChartUnitCostAndSales()
        {
            var loggedUserName = AppCtrl.CurrentLoggedInUserName;
            GetFirmNameForCharts(loggedUserName);

            var lstPlayerNames =
                _lstGameData[0].PlayerAnswers.Where(ans => ans.Type == "Player")
                    .Select(player => player.PlayerName)
                    .ToArray();

            var playersCount = lstPlayerNames.Length;
            var maxQ = GameSettings.MaxQRounds;
            var roundsPlayed = _lstGameData.Count;
            var currentRound = AppCtrl.CurrentRoundNumber - 1;

            // The firm label at index i belongs to lstPlayerNames[i]; the series loops rely on
            // that alignment.
            var lstFirmNames = lstPlayerNames.Select(name => GetFirmNameForCharts(name)).ToArray();

            const string unitCost = "UnitCost";
            const string sales = "Sales";

            #region put settings for the chart as a whole
            SetChartParameters(chart1, false, "", "", "", "");

            this.chart1.ChartAreas.Clear();
            this.chart1.Legends.Clear();

            chart1.ChartAreas.Add(new ChartArea(unitCost));
            chart1.ChartAreas.Add(new ChartArea(sales));

            SetChartAreaParameters(chart1, unitCost, false, "", "Раунды", "Себестоимость",
                "");
            SetChartAreaParameters(chart1, sales, false, "", "Раунды",
                "Продажи", "");

            #region Set positions
            // Two side-by-side areas, each 47% wide and 90% high, with a 3% gap between them.
            chart1.ChartAreas[unitCost].Position.X = 0f;
            chart1.ChartAreas[unitCost].Position.Y = 5f;
            chart1.ChartAreas[unitCost].Position.Width = 47f;
            chart1.ChartAreas[unitCost].Position.Height = 90f;

            chart1.ChartAreas[sales].Position.X = 50f;
            chart1.ChartAreas[sales].Position.Y = 5f;
            chart1.ChartAreas[sales].Position.Width = 47f;
            chart1.ChartAreas[sales].Position.Height = 90f;
            #endregion

            #region Set axes parameters
            chart1.ChartAreas[unitCost].AxisX.Minimum = 1;
            chart1.ChartAreas[unitCost].AxisX.Maximum = GameSettings.MaxQRounds;

            const double yCostMinOffset = 0.1;
            const double yCostMaxOffset = 0.1;

            // Padding example: unit costs between 90 and 120 give an axis of 72..132.
            var yCostMin = Math.Round(GameModel.GetMetricAbsoluteMinimum("UnitCost", _lstGameData), 2)*
                           (1 - 2*yCostMinOffset);
            var yCostMax = Math.Round(GameModel.GetMetricAbsoluteMaximum("UnitCost", _lstGameData), 2)*
                           (1 + yCostMaxOffset);

            chart1.ChartAreas[unitCost].AxisY.Minimum = yCostMin;
            chart1.ChartAreas[unitCost].AxisY.Maximum = yCostMax;
            chart1.ChartAreas[unitCost].AxisY.LabelStyle.Format = "0";

            chart1.ChartAreas[sales].AxisX.Minimum = 1;
            chart1.ChartAreas[sales].AxisX.Maximum = GameSettings.MaxQRounds;

            const double ySalesMinOffset = 0.1;
            const double ySalesMaxOffset = 0.1;

            // Sales are rounded to 2 decimals and then padded 10% each way. For example,
            // 1000..5000 becomes 900..5500.
            var ySalesMin = Math.Round(GameModel.GetMetricAbsoluteMinimum("Sales", _lstGameData), 2)*
                            (1 - ySalesMinOffset);
            var ySalesMax = Math.Round(GameModel.GetMetricAbsoluteMaximum("Sales", _lstGameData), 2)*
                            (1 + ySalesMaxOffset);

            chart1.ChartAreas[sales].AxisY.Minimum = ySalesMin;
            chart1.ChartAreas[sales].AxisY.Maximum = ySalesMax;
            chart1.ChartAreas[sales].AxisY.LabelStyle.Format = "0";

            // A range that is zero at both ends is replaced by 0..1000 so the empty area still
            // draws a usable scale.
            if (Math.Abs(ySalesMin) < 0.001 && Math.Abs(ySalesMax) < 0.001)
            {
                chart1.ChartAreas[sales].AxisY.Minimum = 0;
                chart1.ChartAreas[sales].AxisY.Maximum = 1000;
            }


            #endregion
            #endregion

            #region Proceed to individual series of data
            for (var i = 0; i < playersCount; i++)
            {
                var playerFirmLabel = lstFirmNames[i];

                // Element 1 of each per-round entry is the technology name checked against the
                // base technology below.
                List<object[]> lstTechnologyUsed = GameModel.GetTechnologiesUsedAtAllRounds(lstPlayerNames[i], _lstGameData);

                var seriesNameUnitCost = playerFirmLabel + ": Себестоимость";

                chart1.Series.Add(seriesNameUnitCost);
                chart1.Series[seriesNameUnitCost].ChartArea = unitCost;
                chart1.Series[seriesNameUnitCost].ChartType = SeriesChartType.Line;
                chart1.Series[seriesNameUnitCost].LegendText = playerFirmLabel;
                //Set unit cost series parameters
                chart1.Series[seriesNameUnitCost].MarkerStyle = MarkerStyle.Circle;
                chart1.Series[seriesNameUnitCost].MarkerSize = 5;
                chart1.Series[seriesNameUnitCost].BorderWidth = 3;

                chart1.Series[seriesNameUnitCost].BorderColor = Color.Black;
                chart1.Series[seriesNameUnitCost].ShadowColor = Color.DarkGray;
                chart1.Series[seriesNameUnitCost].ShadowOffset = 3;

                chart1.Series[seriesNameUnitCost].Color = GetPlayerSeriesColor(i);

                #region Unit cost data points
                for (var j = 0; j < roundsPlayed; j++)
                {
                    //Position is zero-based, rounds are not.
                    var roundNumeral = j + 1;
                    // Unit cost for this player at round j + 1; rounds are one-based while
                    // positions are zero-based.
                    var y1 = GameModel.GetMetricAtRound("UnitCost", roundNumeral, lstPlayerNames[i], _lstGameData);

                    chart1.Series[seriesNameUnitCost].Points.AddXY(roundNumeral, y1);

                    if (roundNumeral == currentRound)
                    {
                        chart1.Series[seriesNameUnitCost].Points[j].Label =
                            playerFirmLabel + ": " + y1.ToString("0");
                    }

                    if (roundNumeral == currentRound)
                    {
                        chart1.Series[seriesNameUnitCost].Points[j].Label =
                            playerFirmLabel + ": " + y1.ToString("0");
                        chart1.Series[seriesNameUnitCost].Points[j]["LabelStyle"] = "Right";
                        chart1.Series[seriesNameUnitCost].Points[j].Font = new Font("Trebuchet MS", 8,
                            FontStyle.Bold);
                    }

                    if (lstTechnologyUsed[j][1].ToString() != GameSettings.BaseTechnologyName)
                    {
                        chart1.Series[seriesNameUnitCost].Points[j].Label +=
                            "\n" + lstTechnologyUsed[j][1].ToString();
                        chart1.Series[seriesNameUnitCost].Points[j]["LabelStyle"] = "Right";

                        chart1.Series[seriesNameUnitCost].Points[j].Font = new Font("Trebuchet MS", 8,
                            FontStyle.Bold);
                    }
                }
                #endregion
            }

            #region Second series - sales
            // Second pass: adds one sales series per player to the right area, matching the
            // left-area colours.
            for (var i = 0; i < playersCount; i++)
            {
                var playerFirmLabel = lstFirmNames[i];

                List<object[]> lstTechnologyUsed = GameModel.GetTechnologiesUsedAtAllRounds(lstPlayerNames[i], _lstGameData);

                // The suffix keeps this series name distinct from the same firm's unit cost
                // series.
                var seriesNameSales = playerFirmLabel + ": Продажи";

                chart1.Series.Add(seriesNameSales);
                chart1.Series[seriesNameSales].ChartArea = sales;
                chart1.Series[seriesNameSales].ChartType = SeriesChartType.Line;

                chart1.Series[seriesNameSales].LegendText = playerFirmLabel;

                //Set sales series parameters
                chart1.Series[seriesNameSales].MarkerStyle = MarkerStyle.Circle;
                chart1.Series[seriesNameSales].MarkerSize = 5;
                chart1.Series[seriesNameSales].BorderWidth = 3;

                chart1.Series[seriesNameSales].BorderColor = Color.Black;
                chart1.Series[seriesNameSales].ShadowColor = Color.DarkGray;
                chart1.Series[seriesNameSales].ShadowOffset = 3;

                chart1.Series[seriesNameSales].Color = GetPlayerSeriesColor(i);

                for (var j = 0; j < roundsPlayed; j++)
                {
                    var roundNumeral = j + 1;

                    // Sales for this player at round j + 1.
                    var y1 = GameModel.GetMetricAtRound("Sales", roundNumeral, lstPlayerNames[i],
                        _lstGameData);

                    chart1.Series[seriesNameSales].Points.AddXY(roundNumeral, y1);

                    if (roundNumeral == currentRound)
                    {
                        // Only the current round's point shows the firm and its sales as a whole
                        // number, e.g. "Alpha: 3200".
                        chart1.Series[seriesNameSales].Points[j].Label =
                            playerFirmLabel + ": " + y1.ToString("0");
                        chart1.Series[seriesNameSales].Points[j]["LabelStyle"] = "Right";

                        chart1.Series[seriesNameSales].Points[j].Font = new Font("Trebuchet MS", 8,
                            FontStyle.Bold);
                    }

                    // A non-base technology adds its name on a new line, so changes in technology
                    // show at the same round in both areas.
                    if (lstTechnologyUsed[j][1].ToString() != GameSettings.BaseTechnologyName)
                    {
                        chart1.Series[seriesNameSales].Points[j].Label +=
                            "\n" + lstTechnologyUsed[j][1].ToString();
                        chart1.Series[seriesNameSales].Points[j]["LabelStyle"] = "Right";

                        chart1.Series[seriesNameSales].Points[j].Font = new Font("Trebuchet MS", 8,
                            FontStyle.Bold);
                    }
                }
            }
            #endregion
            #endregion
        }
        #endregion
    }
}
