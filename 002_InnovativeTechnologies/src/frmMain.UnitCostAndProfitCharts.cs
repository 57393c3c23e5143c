/*
 * Draws two line charts side by side on chart1 that compare every player across rounds: unit cost
 * on the left and, depending on which method runs, revenue, profit or ROI on the right. Each
 * method rebuilds both chart areas and sets each axis range from GameModel's absolute minimum and
 * maximum of the metric over _lstGameData, plus a margin. It then adds one series per player per
 * metric, with one point per round that has data. The player list and its order come from the
 * first entry of _lstGameData, and that order also picks each player's color. The point for the
 * round before AppCtrl.CurrentRoundNumber carries the firm name and value, and each round played
 * with a non-base technology gets that technology's name added.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using GameModelLib;

namespace InnovativeTechnologies
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Puts unit cost in the left area and revenue in the right area. The three methods share
        /// this layout and differ only in the right-hand metric, its margins, its fallback range
        /// when the data is all zero, and its number format.
        /// </summary>
        private void DrawChartUnitCostAndRevenue()
        {
            string sCurrentUserLogin = AppCtrl.CurrentLoggedInUserName;
            string sCurrentFirmName = GetFirmNameForCharts(sCurrentUserLogin);

            // The players are read from the first round's answers only, so _lstGameData must hold
            // at least one entry before this runs. This order fixes both the order in which series
            // are added and each player's color index.
            string[] arrPlayerUserNames = _lstGameData[0].PlayerAnswers.Where(ans => ans.Type == "Player").Select(player => player.PlayerName).ToArray(); // array of users logins
            int iPlayersNumber = arrPlayerUserNames.Length;
            int iMaxRounds = Settings.GameSettings.MaxQRounds;
            int iDataCompletedRounds = _lstGameData.Count;
            // Only the point whose round equals this value gets the name-and-value label. For
            // example, CurrentRoundNumber 4 labels the round-3 point. If fewer rounds have data
            // than this number, no point gets that label.
            int iCurrentRoundNumber = AppCtrl.CurrentRoundNumber - 1;

            // Firm names are mapped by position, so arrPlayerNames[i] is always the display name
            // for login arrPlayerUserNames[i]. Series names are built from these names, so two
            // players with the same firm name would produce a repeated series name, which the
            // series collection does not accept.
            string[] arrPlayerNames = arrPlayerUserNames.Select(name => GetFirmNameForCharts(name)).ToArray();

            var areaName_UnitCost = "UnitCost";
            var areaName_Revenue = "Revenue";

            // ChartAreas.Clear and Legends.Clear drop whatever areas and legends the last drawing
            // left, so the lookups by name below find exactly the two areas added here.
            this.SetChartParameters(chart1, false, "", "", "", "");
            chart1.ChartAreas.Clear();
            chart1.Legends.Clear();
            chart1.ChartAreas.Add(new ChartArea(areaName_UnitCost));
            chart1.ChartAreas.Add(new ChartArea(areaName_Revenue));
            // Both areas share the rounds title on the X axis, and each gets its own metric title
            // on the Y axis. The names given here are the keys that the series bind to further
            // down.
            SetChartAreaParameters(chart1, areaName_UnitCost, false, "", "Раунды", "Себестоимость", "");
            SetChartAreaParameters(chart1, areaName_Revenue, false, "", "Раунды", "Выручка", "");

            // Set Area for Unit Cost
            chart1.ChartAreas[areaName_UnitCost].Position.X = 0;
            // Position values are percentages of the chart's size. The left area spans X 0–47 and
            // the right spans 50–97, leaving a 3% gap between them. Both run from 5% to 95% of the
            // height.
            chart1.ChartAreas[areaName_UnitCost].Position.Y = 5;
            chart1.ChartAreas[areaName_UnitCost].Position.Width = 47;
            chart1.ChartAreas[areaName_UnitCost].Position.Height = 90;
            // Set Area for Revenue
            chart1.ChartAreas[areaName_Revenue].Position.X = 50;
            chart1.ChartAreas[areaName_Revenue].Position.Y = 5;
            chart1.ChartAreas[areaName_Revenue].Position.Width = 47;
            chart1.ChartAreas[areaName_Revenue].Position.Height = 90;

            // Set minimum and maximum x axis
            chart1.ChartAreas[areaName_UnitCost].AxisX.Minimum = 1;
            // The X axis is fixed from round 1 to MaxQRounds, so it covers the whole game while
            // the lines only reach the rounds that have data.
            chart1.ChartAreas[areaName_UnitCost].AxisX.Maximum = Settings.GameSettings.MaxQRounds;

            // Set minimum and maximum Y axis for Unit Cost Area
            double dMinOffsetPercent = 0.1;
            double dMaxOffsetPercent = 0.1;

            // The lower bound is the smallest unit cost of any player in any round, rounded to two
            // decimals and then scaled by 1 − 2 × 0.1 = 0.8. The upper bound is the largest value
            // × 1.1. Example: a minimum of 120.456 rounds to 120.46 and becomes 96.368; a maximum
            // of 200 becomes 220.
            double dMinYValue = Math.Round(GameModel.GetMetricAbsoluteMinimum("UnitCost", _lstGameData), 2) * (1.0 - 2.0 * dMinOffsetPercent);
            double dMaxYValue = Math.Round(GameModel.GetMetricAbsoluteMaximum("UnitCost", _lstGameData), 2) * (1.0 + dMaxOffsetPercent);
            chart1.ChartAreas[areaName_UnitCost].AxisY.Minimum = dMinYValue;
            chart1.ChartAreas[areaName_UnitCost].AxisY.Maximum = dMaxYValue;
            // Format "0" shows whole-number tick labels even though the bounds computed above have
            // fractions.
            chart1.ChartAreas[areaName_UnitCost].AxisY.LabelStyle.Format = "0";

            // Set minimum and maximum x axis
            chart1.ChartAreas[areaName_Revenue].AxisX.Minimum = 1;
            chart1.ChartAreas[areaName_Revenue].AxisX.Maximum = Settings.GameSettings.MaxQRounds;

            // Set minimum and maximum Y axis for Revenue Area
            dMinOffsetPercent = 0.1;
            dMaxOffsetPercent = 0.1;

            // Revenue takes a single 10% margin at both ends: a minimum of 50000 becomes 45000 and
            // a maximum of 80000 becomes 88000.
            double dMinRevYValue = Math.Round(GameModel.GetMetricAbsoluteMinimum("Revenue", _lstGameData), 2) * (1.0 - dMinOffsetPercent);
            double dMaxRevYValue = Math.Round(GameModel.GetMetricAbsoluteMaximum("Revenue", _lstGameData), 2) * (1.0 + dMaxOffsetPercent);
            chart1.ChartAreas[areaName_Revenue].AxisY.Minimum = dMinRevYValue;
            chart1.ChartAreas[areaName_Revenue].AxisY.Maximum = dMaxRevYValue;
            // When both bounds are about zero, for example when no player has revenue yet, the
            // minimum would equal the maximum and the axis would have no span. In that case a
            // fixed range of 0 to 100000 is used.
            if ((Math.Abs(dMinRevYValue) < 0.001) && (Math.Abs(dMaxRevYValue) < 0.001))
            {
                chart1.ChartAreas[areaName_Revenue].AxisY.Minimum = 0;
                chart1.ChartAreas[areaName_Revenue].AxisY.Maximum = 100000;
            }
            chart1.ChartAreas[areaName_Revenue].AxisY.LabelStyle.Format = "0";

            // All unit-cost series are added in this loop, and all revenue series in the next one.
            // The series collection therefore lists the players in order for the left area, then
            // the players in order for the right area.
            for (int iPlayerNameIndex = 0; iPlayerNameIndex < iPlayersNumber; iPlayerNameIndex++)
            {
                string sPlayerName = arrPlayerNames[iPlayerNameIndex];
                // Each entry is read at the round index, and its element 1 is compared with the
                // base technology name below. The list must therefore have at least as many
                // entries as _lstGameData has rounds.
                List<object[]> tech_list = GameModel.GetTechnologiesUsedAtAllRounds(arrPlayerUserNames[iPlayerNameIndex], _lstGameData);

                // The metric suffix keeps this name distinct from the same player's series in the
                // right area.
                var unitCostSeriesName = sPlayerName + ": Себестоимость";
                chart1.Series.Add(unitCostSeriesName);
                chart1.Series[unitCostSeriesName].ChartArea = areaName_UnitCost;
                chart1.Series[unitCostSeriesName].ChartType = SeriesChartType.Line;
                chart1.Series[unitCostSeriesName].LegendText = sPlayerName;
                chart1.Series[unitCostSeriesName].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
                chart1.Series[unitCostSeriesName].MarkerSize = 5;
                chart1.Series[unitCostSeriesName].BorderWidth = 3;
                chart1.Series[unitCostSeriesName].BorderColor = Color.Black;
                chart1.Series[unitCostSeriesName].ShadowColor = Color.DarkGray;
                chart1.Series[unitCostSeriesName].ShadowOffset = 3;
                // Color depends only on the player's index, so a firm has the same color in both
                // areas.
                chart1.Series[unitCostSeriesName].Color = GetPlayerSeriesColor(iPlayerNameIndex);

                // The loop adds one point per round that has data. Because the series was just
                // created, the point added in iteration iRoundIndex is always Points[iRoundIndex],
                // and the label code below depends on that.
                for (int iRoundIndex = 0; iRoundIndex < iDataCompletedRounds; iRoundIndex++)
                {
                    int iRoundNumber = iRoundIndex + 1;
                    // GetMetricAtRound takes a 1-based round number, hence iRoundIndex + 1.
                    double dUnitCost = GameModel.GetMetricAtRound("UnitCost", iRoundNumber, arrPlayerUserNames[iPlayerNameIndex], _lstGameData);
                    chart1.Series[unitCostSeriesName].Points.AddXY(iRoundNumber, dUnitCost);

                    // Display Legend at last round
                    if (iRoundNumber == iCurrentRoundNumber)
                    {
                        // The label is the firm name plus the value formatted with "0", so 153.6
                        // shows as "154".
                        chart1.Series[unitCostSeriesName].Points[iRoundIndex].Label = sPlayerName + ": " + dUnitCost.ToString("0");
                    }

                    // Display label
                    if (iRoundNumber == iCurrentRoundNumber)
                    {
                        // Sets the same text again and places the current-round label to the right
                        // of its point, in bold 8-point Trebuchet MS, next to the end of the line.
                        chart1.Series[unitCostSeriesName].Points[iRoundIndex].Label = sPlayerName + ": " + dUnitCost.ToString("0");
                        chart1.Series[unitCostSeriesName].Points[iRoundIndex]["LabelStyle"] = "Right";
                        chart1.Series[unitCostSeriesName].Points[iRoundIndex].Font = new Font("Trebuchet MS", 8, System.Drawing.FontStyle.Bold);
                    }

                    // Display only used tech
                    if (tech_list[iRoundIndex][1].ToString() != Settings.GameSettings.BaseTechnologyName)
                    {
                        // The technology name goes on a new line after any existing label. On
                        // rounds without the current-round label, the added text is just the line
                        // break and the name. Rounds played with the base technology get no extra
                        // text.
                        chart1.Series[unitCostSeriesName].Points[iRoundIndex].Label += "\n" + tech_list[iRoundIndex][1].ToString();
                        chart1.Series[unitCostSeriesName].Points[iRoundIndex]["LabelStyle"] = "Right";
                        chart1.Series[unitCostSeriesName].Points[iRoundIndex].Font = new Font("Trebuchet MS", 8, System.Drawing.FontStyle.Bold);
                    }
                }
            }

            // Revenue series use the same styling and color index as the unit-cost series, so each
            // firm's two lines match across the panels.
            for (int iPlayerNameIndex = 0; iPlayerNameIndex < iPlayersNumber; iPlayerNameIndex++)
            {
                string sPlayerName = arrPlayerNames[iPlayerNameIndex];
                // The technology list is fetched again for each player, so it indexes by round the
                // same way as in the unit-cost loop.
                List<object[]> tech_list = GameModel.GetTechnologiesUsedAtAllRounds(arrPlayerUserNames[iPlayerNameIndex], _lstGameData);

                var RevenueSeriesName = sPlayerName + ": Выручка";
                chart1.Series.Add(RevenueSeriesName);
                chart1.Series[RevenueSeriesName].ChartArea = areaName_Revenue;
                chart1.Series[RevenueSeriesName].ChartType = SeriesChartType.Line;
                chart1.Series[RevenueSeriesName].LegendText = sPlayerName;
                chart1.Series[RevenueSeriesName].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
                chart1.Series[RevenueSeriesName].MarkerSize = 5;
                chart1.Series[RevenueSeriesName].BorderWidth = 3;
                chart1.Series[RevenueSeriesName].BorderColor = Color.Black;
                chart1.Series[RevenueSeriesName].ShadowColor = Color.DarkGray;
                chart1.Series[RevenueSeriesName].ShadowOffset = 3;
                chart1.Series[RevenueSeriesName].Color = GetPlayerSeriesColor(iPlayerNameIndex);

                for (int iRoundIndex = 0; iRoundIndex < iDataCompletedRounds; iRoundIndex++)
                {
                    int iRoundNumber = iRoundIndex + 1;
                    // Revenue for the same 1-based round as the X value, so the two panels stay
                    // aligned round by round.
                    double dRevenue = GameModel.GetMetricAtRound("Revenue", iRoundNumber, arrPlayerUserNames[iPlayerNameIndex], _lstGameData);
                    chart1.Series[RevenueSeriesName].Points.AddXY(iRoundNumber, dRevenue);

                    // Display Legend at last round
                    if (iRoundNumber == iCurrentRoundNumber)
                    {
                        // In this panel one block sets the current-round label's text, position
                        // and font together. The value is shown in whole units.
                        chart1.Series[RevenueSeriesName].Points[iRoundIndex].Label = sPlayerName + ": " + dRevenue.ToString("0");
                        chart1.Series[RevenueSeriesName].Points[iRoundIndex]["LabelStyle"] = "Right";
                        chart1.Series[RevenueSeriesName].Points[iRoundIndex].Font = new Font("Trebuchet MS", 8, System.Drawing.FontStyle.Bold);
                    }

                    // Display only used tech
                    if (tech_list[iRoundIndex][1].ToString() != Settings.GameSettings.BaseTechnologyName)
                    {
                        // Works like the unit-cost panel: a non-base technology adds its name on a
                        // new line, and on other rounds the point shows only that name.
                        chart1.Series[RevenueSeriesName].Points[iRoundIndex].Label += "\n" + tech_list[iRoundIndex][1].ToString();
                        chart1.Series[RevenueSeriesName].Points[iRoundIndex]["LabelStyle"] = "Right";
                        chart1.Series[RevenueSeriesName].Points[iRoundIndex].Font = new Font("Trebuchet MS", 8, System.Drawing.FontStyle.Bold);
                    }
                }
            }
        }

        /// <summary>
        /// Same as DrawChartUnitCostAndRevenue, except that the right area shows profit, whose
        /// lower bound is computed so that it also works for negative values.
        /// </summary>
        private void DrawChartUnitCostAndProfit()
        {
            string sCurrentUserLogin = AppCtrl.CurrentLoggedInUserName;
            string sCurrentFirmName = GetFirmNameForCharts(sCurrentUserLogin);

            string[] arrPlayerUserNames = _lstGameData[0].PlayerAnswers.Where(ans => ans.Type == "Player").Select(player => player.PlayerName).ToArray(); // array of users logins
            int iPlayersNumber = arrPlayerUserNames.Length;
            int iMaxRounds = Settings.GameSettings.MaxQRounds;
            int iDataCompletedRounds = _lstGameData.Count;
            // As in the revenue chart, the name-and-value label goes only on the round just before
            // AppCtrl.CurrentRoundNumber.
            int iCurrentRoundNumber = AppCtrl.CurrentRoundNumber - 1;

            string[] arrPlayerNames = arrPlayerUserNames.Select(name => GetFirmNameForCharts(name)).ToArray();

            var areaName_UnitCost = "UnitCost";
            var areaName_Profit = "Profit";

            // Resets chart-level settings and clears the areas and legends, so this chart fully
            // replaces whichever pair of panels was drawn before.
            this.SetChartParameters(chart1, false, "", "", "", "");
            chart1.ChartAreas.Clear();
            chart1.Legends.Clear();
            chart1.ChartAreas.Add(new ChartArea(areaName_UnitCost));
            chart1.ChartAreas.Add(new ChartArea(areaName_Profit));
            SetChartAreaParameters(chart1, areaName_UnitCost, false, "", "Раунды", "Себестоимость", "");
            SetChartAreaParameters(chart1, areaName_Profit, false, "", "Раунды", "Прибыль", "");

            // Set Area for Unit Cost
            chart1.ChartAreas[areaName_UnitCost].Position.X = 0;
            chart1.ChartAreas[areaName_UnitCost].Position.Y = 5;
            chart1.ChartAreas[areaName_UnitCost].Position.Width = 47;
            chart1.ChartAreas[areaName_UnitCost].Position.Height = 90;
            // Set Area for Profit
            chart1.ChartAreas[areaName_Profit].Position.X = 50;
            chart1.ChartAreas[areaName_Profit].Position.Y = 5;
            chart1.ChartAreas[areaName_Profit].Position.Width = 47;
            chart1.ChartAreas[areaName_Profit].Position.Height = 90;

            // Set minimum and maximum x axis
            chart1.ChartAreas[areaName_UnitCost].AxisX.Minimum = 1;
            chart1.ChartAreas[areaName_UnitCost].AxisX.Maximum = Settings.GameSettings.MaxQRounds;

            // Set minimum and maximum Y axis for Unit Cost Area
            double dMinOffsetPercent = 0.1;
            double dMaxOffsetPercent = 0.1;

            // The unit-cost bounds are the same as in the revenue chart: the minimum × 0.8 and the
            // maximum × 1.1, each taken after rounding to two decimals.
            double dMinYValue = Math.Round(GameModel.GetMetricAbsoluteMinimum("UnitCost", _lstGameData), 2) * (1.0 - 2.0 * dMinOffsetPercent);
            double dMaxYValue = Math.Round(GameModel.GetMetricAbsoluteMaximum("UnitCost", _lstGameData), 2) * (1.0 + dMaxOffsetPercent);
            chart1.ChartAreas[areaName_UnitCost].AxisY.Minimum = dMinYValue;
            chart1.ChartAreas[areaName_UnitCost].AxisY.Maximum = dMaxYValue;
            chart1.ChartAreas[areaName_UnitCost].AxisY.LabelStyle.Format = "0";

            // Set minimum and maximum x axis
            chart1.ChartAreas[areaName_Profit].AxisX.Minimum = 1;
            chart1.ChartAreas[areaName_Profit].AxisX.Maximum = Settings.GameSettings.MaxQRounds;

            // Set minimum and maximum Y axis for Profit Area
            dMinOffsetPercent = 0.1;
            dMaxOffsetPercent = 0.1;

            // Profit can be negative, so the margin subtracts 10% of the minimum's absolute value
            // instead of multiplying. A minimum of −2000 becomes −2200 and a minimum of 1000
            // becomes 900; either way the bound moves below the data. Multiplying a negative
            // minimum by 0.9 would instead move the bound above it.
            double dMinProfitYValue = Math.Round(GameModel.GetMetricAbsoluteMinimum("Profit", _lstGameData), 2);
            dMinProfitYValue -= Math.Abs(dMinProfitYValue) * dMinOffsetPercent;
            // The upper bound gets a 10% margin by multiplying: a maximum of 5000 becomes 5500.
            double dMaxProfitYValue = Math.Round(GameModel.GetMetricAbsoluteMaximum("Profit", _lstGameData), 2) * (1.0 + dMaxOffsetPercent);
            chart1.ChartAreas[areaName_Profit].AxisY.Minimum = dMinProfitYValue;
            chart1.ChartAreas[areaName_Profit].AxisY.Maximum = dMaxProfitYValue;
            // If both bounds are about zero, the axis would have no span, so a fixed range of 0 to
            // 100000 is used instead.
            if ((Math.Abs(dMinProfitYValue) < 0.001) && (Math.Abs(dMaxProfitYValue) < 0.001))
            {
                chart1.ChartAreas[areaName_Profit].AxisY.Minimum = 0;
                chart1.ChartAreas[areaName_Profit].AxisY.Maximum = 100000;
            }
            chart1.ChartAreas[areaName_Profit].AxisY.LabelStyle.Format = "0";

            // The unit-cost series are built exactly as in the revenue chart: one line per player
            // in the left area, with labels for the current round and for any non-base technology.
            for (int iPlayerNameIndex = 0; iPlayerNameIndex < iPlayersNumber; iPlayerNameIndex++)
            {
                string sPlayerName = arrPlayerNames[iPlayerNameIndex];
                List<object[]> tech_list = GameModel.GetTechnologiesUsedAtAllRounds(arrPlayerUserNames[iPlayerNameIndex], _lstGameData);

                var unitCostSeriesName = sPlayerName + ": Себестоимость";
                chart1.Series.Add(unitCostSeriesName);
                chart1.Series[unitCostSeriesName].ChartArea = areaName_UnitCost;
                chart1.Series[unitCostSeriesName].ChartType = SeriesChartType.Line;
                chart1.Series[unitCostSeriesName].LegendText = sPlayerName;
                chart1.Series[unitCostSeriesName].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
                chart1.Series[unitCostSeriesName].MarkerSize = 5;
                chart1.Series[unitCostSeriesName].BorderWidth = 3;
                chart1.Series[unitCostSeriesName].BorderColor = Color.Black;
                chart1.Series[unitCostSeriesName].ShadowColor = Color.DarkGray;
                chart1.Series[unitCostSeriesName].ShadowOffset = 3;
                chart1.Series[unitCostSeriesName].Color = GetPlayerSeriesColor(iPlayerNameIndex);

                for (int iRoundIndex = 0; iRoundIndex < iDataCompletedRounds; iRoundIndex++)
                {
                    int iRoundNumber = iRoundIndex + 1;
                    double dUnitCost = GameModel.GetMetricAtRound("UnitCost", iRoundNumber, arrPlayerUserNames[iPlayerNameIndex], _lstGameData);
                    chart1.Series[unitCostSeriesName].Points.AddXY(iRoundNumber, dUnitCost);

                    // Display Legend at last round
                    if (iRoundNumber == iCurrentRoundNumber)
                    {
                        chart1.Series[unitCostSeriesName].Points[iRoundIndex].Label = sPlayerName + ": " + dUnitCost.ToString("0");
                    }

                    // Display label
                    if (iRoundNumber == iCurrentRoundNumber)
                    {
                        chart1.Series[unitCostSeriesName].Points[iRoundIndex].Label = sPlayerName + ": " + dUnitCost.ToString("0");
                        chart1.Series[unitCostSeriesName].Points[iRoundIndex]["LabelStyle"] = "Right";
                        chart1.Series[unitCostSeriesName].Points[iRoundIndex].Font = new Font("Trebuchet MS", 8, System.Drawing.FontStyle.Bold);
                    }

                    // Display only used tech
                    if (tech_list[iRoundIndex][1].ToString() != Settings.GameSettings.BaseTechnologyName)
                    {
                        chart1.Series[unitCostSeriesName].Points[iRoundIndex].Label += "\n" + tech_list[iRoundIndex][1].ToString();
                        chart1.Series[unitCostSeriesName].Points[iRoundIndex]["LabelStyle"] = "Right";
                        chart1.Series[unitCostSeriesName].Points[iRoundIndex].Font = new Font("Trebuchet MS", 8, System.Drawing.FontStyle.Bold);
                    }
                }
            }

            for (int iPlayerNameIndex = 0; iPlayerNameIndex < iPlayersNumber; iPlayerNameIndex++)
            {
                string sPlayerName = arrPlayerNames[iPlayerNameIndex];
                List<object[]> tech_list = GameModel.GetTechnologiesUsedAtAllRounds(arrPlayerUserNames[iPlayerNameIndex], _lstGameData);

                // The profit series name gets its own suffix, so it does not clash with the same
                // player's unit-cost series.
                var ProfitSeriesName = sPlayerName + ": Прибыль";
                chart1.Series.Add(ProfitSeriesName);
                chart1.Series[ProfitSeriesName].ChartArea = areaName_Profit;
                chart1.Series[ProfitSeriesName].ChartType = SeriesChartType.Line;
                chart1.Series[ProfitSeriesName].LegendText = sPlayerName;
                chart1.Series[ProfitSeriesName].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
                chart1.Series[ProfitSeriesName].MarkerSize = 5;
                chart1.Series[ProfitSeriesName].BorderWidth = 3;
                chart1.Series[ProfitSeriesName].BorderColor = Color.Black;
                chart1.Series[ProfitSeriesName].ShadowColor = Color.DarkGray;
                chart1.Series[ProfitSeriesName].ShadowOffset = 3;
                chart1.Series[ProfitSeriesName].Color = GetPlayerSeriesColor(iPlayerNameIndex);

                for (int iRoundIndex = 0; iRoundIndex < iDataCompletedRounds; iRoundIndex++)
                {
                    int iRoundNumber = iRoundIndex + 1;
                    // Profit is read per 1-based round and plotted at that round number on the X
                    // axis.
                    double dProfit = GameModel.GetMetricAtRound("Profit", iRoundNumber, arrPlayerUserNames[iPlayerNameIndex], _lstGameData);
                    chart1.Series[ProfitSeriesName].Points.AddXY(iRoundNumber, dProfit);

                    // Display Legend at last round
                    if (iRoundNumber == iCurrentRoundNumber)
                    {
                        // The current-round profit label shows the firm name and a whole-number
                        // value to the right of the point.
                        chart1.Series[ProfitSeriesName].Points[iRoundIndex].Label = sPlayerName + ": " + dProfit.ToString("0");
                        chart1.Series[ProfitSeriesName].Points[iRoundIndex]["LabelStyle"] = "Right";
                        chart1.Series[ProfitSeriesName].Points[iRoundIndex].Font = new Font("Trebuchet MS", 8, System.Drawing.FontStyle.Bold);
                    }

                    // Display only used tech
                    if (tech_list[iRoundIndex][1].ToString() != Settings.GameSettings.BaseTechnologyName)
                    {
                        // Adds the technology name for any round not played with the base
                        // technology.
                        chart1.Series[ProfitSeriesName].Points[iRoundIndex].Label += "\n" + tech_list[iRoundIndex][1].ToString();
                        chart1.Series[ProfitSeriesName].Points[iRoundIndex]["LabelStyle"] = "Right";
                        chart1.Series[ProfitSeriesName].Points[iRoundIndex].Font = new Font("Trebuchet MS", 8, System.Drawing.FontStyle.Bold);
                    }
                }
            }
        }

        /// <summary>
        /// Same as DrawChartUnitCostAndRevenue, except that the right area shows ROI. ROI uses the
        /// same sign-safe lower margin as profit, a fallback range of 0 to 1, and three-decimal
        /// formatting.
        /// </summary>
        private void DrawChartUnitCostAndROI()
        {
            string sCurrentUserLogin = AppCtrl.CurrentLoggedInUserName;
            string sCurrentFirmName = GetFirmNameForCharts(sCurrentUserLogin);

            string[] arrPlayerUserNames = _lstGameData[0].PlayerAnswers.Where(ans => ans.Type == "Player").Select(player => player.PlayerName).ToArray(); // array of users logins
            int iPlayersNumber = arrPlayerUserNames.Length;
            int iMaxRounds = Settings.GameSettings.MaxQRounds;
            int iDataCompletedRounds = _lstGameData.Count;
            // Round numbers from the application are one ahead of the last round labeled here.
            int iCurrentRoundNumber = AppCtrl.CurrentRoundNumber - 1;

            string[] arrPlayerNames = arrPlayerUserNames.Select(name => GetFirmNameForCharts(name)).ToArray();

            var areaName_UnitCost = "UnitCost";
            var areaName_ROI = "ROI";

            this.SetChartParameters(chart1, false, "", "", "", "");
            chart1.ChartAreas.Clear();
            chart1.Legends.Clear();
            chart1.ChartAreas.Add(new ChartArea(areaName_UnitCost));
            chart1.ChartAreas.Add(new ChartArea(areaName_ROI));
            SetChartAreaParameters(chart1, areaName_UnitCost, false, "", "Раунды", "Себестоимость", "");
            // The right area's Y axis is titled ROI. The area name "ROI" is the key its series
            // bind to.
            SetChartAreaParameters(chart1, areaName_ROI, false, "", "Раунды", "ROI", "");

            // Set Area for Unit Cost
            chart1.ChartAreas[areaName_UnitCost].Position.X = 0;
            chart1.ChartAreas[areaName_UnitCost].Position.Y = 5;
            chart1.ChartAreas[areaName_UnitCost].Position.Width = 47;
            chart1.ChartAreas[areaName_UnitCost].Position.Height = 90;
            // Set Area for ROI
            chart1.ChartAreas[areaName_ROI].Position.X = 50;
            chart1.ChartAreas[areaName_ROI].Position.Y = 5;
            chart1.ChartAreas[areaName_ROI].Position.Width = 47;
            chart1.ChartAreas[areaName_ROI].Position.Height = 90;

            // Set minimum and maximum x axis
            chart1.ChartAreas[areaName_UnitCost].AxisX.Minimum = 1;
            chart1.ChartAreas[areaName_UnitCost].AxisX.Maximum = Settings.GameSettings.MaxQRounds;

            // Set minimum and maximum Y axis for Unit Cost Area
            double dMinOffsetPercent = 0.1;
            double dMaxOffsetPercent = 0.1;

            // The unit-cost axis bounds are the same as in the other two charts: the minimum × 0.8
            // and the maximum × 1.1.
            double dMinYValue = Math.Round(GameModel.GetMetricAbsoluteMinimum("UnitCost", _lstGameData), 2) * (1.0 - 2.0 * dMinOffsetPercent);
            double dMaxYValue = Math.Round(GameModel.GetMetricAbsoluteMaximum("UnitCost", _lstGameData), 2) * (1.0 + dMaxOffsetPercent);
            chart1.ChartAreas[areaName_UnitCost].AxisY.Minimum = dMinYValue;
            chart1.ChartAreas[areaName_UnitCost].AxisY.Maximum = dMaxYValue;
            chart1.ChartAreas[areaName_UnitCost].AxisY.LabelStyle.Format = "0";

            // Set minimum and maximum x axis
            chart1.ChartAreas[areaName_ROI].AxisX.Minimum = 1;
            chart1.ChartAreas[areaName_ROI].AxisX.Maximum = Settings.GameSettings.MaxQRounds;

            // Set minimum and maximum Y axis for ROI Area
            dMinOffsetPercent = 0.1;
            dMaxOffsetPercent = 0.1;

            // ROI rounds to two decimals before the margin is applied. A minimum of −0.25 becomes
            // −0.275 and a maximum of 0.4 becomes 0.44.
            double dMinROIYValue = Math.Round(GameModel.GetMetricAbsoluteMinimum("ROI", _lstGameData), 2);
            dMinROIYValue -= Math.Abs(dMinROIYValue) * dMinOffsetPercent;
            double dMaxROIYValue = Math.Round(GameModel.GetMetricAbsoluteMaximum("ROI", _lstGameData), 2) * (1.0 + dMaxOffsetPercent);
            chart1.ChartAreas[areaName_ROI].AxisY.Minimum = dMinROIYValue;
            chart1.ChartAreas[areaName_ROI].AxisY.Maximum = dMaxROIYValue;
            // When both bounds are about zero, the fallback range is 0 to 1, which fits the
            // three-decimal labels better than the monetary 100000 used in the other charts.
            if ((Math.Abs(dMinROIYValue) < 0.001) && (Math.Abs(dMaxROIYValue) < 0.001))
            {
                chart1.ChartAreas[areaName_ROI].AxisY.Minimum = 0;
                chart1.ChartAreas[areaName_ROI].AxisY.Maximum = 1;
            }
            // Tick labels show three decimals, because a "0" format would round most ROI values to
            // 0 or 1.
            chart1.ChartAreas[areaName_ROI].AxisY.LabelStyle.Format = "0.000";

            // The unit-cost panel for this chart, built the same way as in the other two methods.
            for (int iPlayerNameIndex = 0; iPlayerNameIndex < iPlayersNumber; iPlayerNameIndex++)
            {
                string sPlayerName = arrPlayerNames[iPlayerNameIndex];
                List<object[]> tech_list = GameModel.GetTechnologiesUsedAtAllRounds(arrPlayerUserNames[iPlayerNameIndex], _lstGameData);

                var unitCostSeriesName = sPlayerName + ": Себестоимость";
                chart1.Series.Add(unitCostSeriesName);
                chart1.Series[unitCostSeriesName].ChartArea = areaName_UnitCost;
                chart1.Series[unitCostSeriesName].ChartType = SeriesChartType.Line;
                chart1.Series[unitCostSeriesName].LegendText = sPlayerName;
                chart1.Series[unitCostSeriesName].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
                chart1.Series[unitCostSeriesName].MarkerSize = 5;
                chart1.Series[unitCostSeriesName].BorderWidth = 3;
                chart1.Series[unitCostSeriesName].BorderColor = Color.Black;
                chart1.Series[unitCostSeriesName].ShadowColor = Color.DarkGray;
                chart1.Series[unitCostSeriesName].ShadowOffset = 3;
                chart1.Series[unitCostSeriesName].Color = GetPlayerSeriesColor(iPlayerNameIndex);

                for (int iRoundIndex = 0; iRoundIndex < iDataCompletedRounds; iRoundIndex++)
                {
                    int iRoundNumber = iRoundIndex + 1;
                    double dUnitCost = GameModel.GetMetricAtRound("UnitCost", iRoundNumber, arrPlayerUserNames[iPlayerNameIndex], _lstGameData);
                    chart1.Series[unitCostSeriesName].Points.AddXY(iRoundNumber, dUnitCost);

                    // Display Legend at last round
                    if (iRoundNumber == iCurrentRoundNumber)
                    {
                        chart1.Series[unitCostSeriesName].Points[iRoundIndex].Label = sPlayerName + ": " + dUnitCost.ToString("0");
                    }

                    // Display label
                    if (iRoundNumber == iCurrentRoundNumber)
                    {
                        chart1.Series[unitCostSeriesName].Points[iRoundIndex].Label = sPlayerName + ": " + dUnitCost.ToString("0");
                        chart1.Series[unitCostSeriesName].Points[iRoundIndex]["LabelStyle"] = "Right";
                        chart1.Series[unitCostSeriesName].Points[iRoundIndex].Font = new Font("Trebuchet MS", 8, System.Drawing.FontStyle.Bold);
                    }

                    // Display only used tech
                    if (tech_list[iRoundIndex][1].ToString() != Settings.GameSettings.BaseTechnologyName)
                    {
                        chart1.Series[unitCostSeriesName].Points[iRoundIndex].Label += "\n" + tech_list[iRoundIndex][1].ToString();
                        chart1.Series[unitCostSeriesName].Points[iRoundIndex]["LabelStyle"] = "Right";
                        chart1.Series[unitCostSeriesName].Points[iRoundIndex].Font = new Font("Trebuchet MS", 8, System.Drawing.FontStyle.Bold);
                    }
                }
            }

            for (int iPlayerNameIndex = 0; iPlayerNameIndex < iPlayersNumber; iPlayerNameIndex++)
            {
                string sPlayerName = arrPlayerNames[iPlayerNameIndex];
                List<object[]> tech_list = GameModel.GetTechnologiesUsedAtAllRounds(arrPlayerUserNames[iPlayerNameIndex], _lstGameData);

                // Each player's ROI series is bound to the right area and uses the same color
                // index as that player's unit-cost series.
                var ROISeriesName = sPlayerName + ": ROI";
                chart1.Series.Add(ROISeriesName);
                chart1.Series[ROISeriesName].ChartArea = areaName_ROI;
                chart1.Series[ROISeriesName].ChartType = SeriesChartType.Line;
                chart1.Series[ROISeriesName].LegendText = sPlayerName;
                chart1.Series[ROISeriesName].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
                chart1.Series[ROISeriesName].MarkerSize = 5;
                chart1.Series[ROISeriesName].BorderWidth = 3;
                chart1.Series[ROISeriesName].BorderColor = Color.Black;
                chart1.Series[ROISeriesName].ShadowColor = Color.DarkGray;
                chart1.Series[ROISeriesName].ShadowOffset = 3;
                chart1.Series[ROISeriesName].Color = GetPlayerSeriesColor(iPlayerNameIndex);

                for (int iRoundIndex = 0; iRoundIndex < iDataCompletedRounds; iRoundIndex++)
                {
                    int iRoundNumber = iRoundIndex + 1;
                    // ROI is read per 1-based round, in step with the X value passed to AddXY.
                    double dROI = GameModel.GetMetricAtRound("ROI", iRoundNumber, arrPlayerUserNames[iPlayerNameIndex], _lstGameData);
                    chart1.Series[ROISeriesName].Points.AddXY(iRoundNumber, dROI);

                    // Display Legend at last round
                    if (iRoundNumber == iCurrentRoundNumber)
                    {
                        // The ROI label uses "0.000", so 0.12345 shows as "0.123", matching the
                        // axis format.
                        chart1.Series[ROISeriesName].Points[iRoundIndex].Label = sPlayerName + ": " + dROI.ToString("0.000");
                        chart1.Series[ROISeriesName].Points[iRoundIndex]["LabelStyle"] = "Right";
                        chart1.Series[ROISeriesName].Points[iRoundIndex].Font = new Font("Trebuchet MS", 8, System.Drawing.FontStyle.Bold);
                    }

                    // Display only used tech
                    if (tech_list[iRoundIndex][1].ToString() != Settings.GameSettings.BaseTechnologyName)
                    {
                        // A round played with a non-base technology adds that technology's name
                        // under any existing label on the ROI point.
                        chart1.Series[ROISeriesName].Points[iRoundIndex].Label += "\n" + tech_list[iRoundIndex][1].ToString();
                        chart1.Series[ROISeriesName].Points[iRoundIndex]["LabelStyle"] = "Right";
                        chart1.Series[ROISeriesName].Points[iRoundIndex].Font = new Font("Trebuchet MS", 8, System.Drawing.FontStyle.Bold);
                    }
                }
            }
        }
    }
}
