/*
 * Builds statistics charts for the round just finished on the shared chart1 control, and turns
 * chart and report menu clicks into drawing calls. DrawChartLastRoundStatistics configures the
 * chart's first existing area as a sales pie, then adds three areas: a revenue pie, a profit bar
 * chart and a cost pie. Each slice or bar shows a company's value and its share of the all-company
 * total. DrawChartComparativePriceStructuresAnalysis clears all areas and gives each player an
 * area that splits its average price into four bars. ChartSelected resets chart1 to one default
 * area, stores the menu and item text in form fields, checks only the chosen item and calls
 * DrawChart; RptSelected stores the report selection and calls CreateReport.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;


using System.Security;

using GameModelLib;
using Settings;


namespace InnovativeTechnologies
{
    /// <summary>
    /// frmMain : Form
    /// </summary>
    public partial class frmMain : Form
    {
        #region Methods

        #region Charts


        /// <summary>
        /// Fills chart1 with four areas for the previous round, each built the same way: fetch the
        /// all-company total, then add one point per company with its value and its share of that
        /// total. The player's company is found by matching the company part of the logged-in
        /// compound name, and its pie slices are pulled out.
        /// </summary>
        private void DrawChartLastRoundStatistics()
        {
            string compoundPlayerName = AppCtrl.CurrentLoggedInUserName;
            string cmpName = GetCompanyNameByCompoundName(compoundPlayerName);
            string rgnName = GetRegionNameByCompoundName(compoundPlayerName);

            // Statistics describe the round before the current one, so when the current round is 5
            // every figure and title below refers to round 4.
            int roundNbr = AppCtrl.CurrentRoundNumber - 1;
            List<string> playerNames = GameModel.GetPlayersNamesAtRound(_lstGameData, roundNbr);
            List<string> listOfCompanies = GameModel.GetCompanyNamesAtRound(roundNbr, _lstGameData);
            List<string> listOfRegions = GameModel.GetRegionsList(_lstGameData);
            int regCount = listOfRegions.Count;
            int roundsCount = _lstGameData.Count;
            // Headroom factor for the profit axis: its limits are the extreme profits enlarged by
            // 17%.
            double space = 0.17;

            SetChartParameters(chart1, false, _chrtTitleLastRoundStatistics + " " + roundNbr.ToString(), "", "", "");
            chart1.Legends.Clear();

            string chrtTitleSalesAndMktShareAtRound = AppCtrl.ResString("chrtTitleSalesAndMktSharesAtRound");
            // Reuses ChartAreas[0] rather than adding an area, so chart1 must already hold at
            // least one area, such as the default one ChartSelected adds.
            SetChartAreaParameters(chart1, chart1.ChartAreas[0].Name, false, chrtTitleSalesAndMktShareAtRound + " " + roundNbr.ToString(),
                "", "", "");

            double allSales = GameModel.GetMetricValuesSumForAllCompaniesAtRound("Sales", roundNbr, _lstGameData);
            string rgnPlayer = GameModel.GetRegionNameByCompoundName(compoundPlayerName);

            chart1.Series.Add("All Sales");
            chart1.Series["All Sales"].ChartType = SeriesChartType.Pie;
            chart1.Series["All Sales"]["PieDrawingStyle"] = "SoftEdge";
            chart1.Series["All Sales"]["PieLabelStyle"] = "Outside";
            chart1.Series["All Sales"].Font = new Font("Trebuchet MS", 8.0f, FontStyle.Bold);
            chart1.Series["All Sales"].LabelForeColor = Color.DarkSlateBlue;
            chart1.Series["All Sales"].SmartLabelStyle.Enabled = true;

            // Starts at -1 and is incremented after each AddXY, so it always indexes the point
            // just added; in the pie loops it equals cmpNum.
            int pointIndex = -1;
            for (int cmpNum = 0; cmpNum < listOfCompanies.Count; cmpNum++)
            {
                string localCmpName = listOfCompanies[cmpNum];

                double sales = GameModel.GetCompanyMetricSumInAllRegionsAtRound(localCmpName, "Sales", roundNbr, _lstGameData);
                // Share of total sales; with sales 250 out of 1000 the label reads "25.00%" above
                // "250". When both values are zero the division gives NaN, which is shown as 0%.
                double salesShare = sales / allSales;
                if (Double.IsNaN(salesShare)) { salesShare = 0; }

                chart1.Series["All Sales"].Points.AddXY(localCmpName + " " + salesShare.ToString("0.00%") + "\n" + sales.ToString("0"), sales);
                pointIndex++;

                // Highlighting player's company.
                if (listOfCompanies[cmpNum] == cmpName)
                {
                    // Draws the player's slice pulled out from the pie.
                    chart1.Series["All Sales"].Points[pointIndex]["Exploded"] = "true";
                }
                // Colors follow the company's position in listOfCompanies, so a company keeps the
                // same color in all three pies and in the profit bars.
                chart1.Series["All Sales"].Points[pointIndex].Color = GetPlayerSeriesColor(pointIndex);
            }


            // Chart revenues in all regions.
            string lblAreaRevenues = "Last Round Revenues";
            // Each extra metric gets its own named area; the area name is also what the series is
            // bound to below.
            chart1.ChartAreas.Add(new ChartArea(lblAreaRevenues));

            string chrtTitleRevenueAtRound = AppCtrl.ResString("summaryChrtTitleRevenueAtRound");
            SetChartAreaParameters(chart1, lblAreaRevenues, false, chrtTitleRevenueAtRound + " " + roundNbr.ToString(),
                "", "", "");



            // Revenue total used as the denominator for every company's revenue share.
            double allRevenues = GameModel.GetMetricValuesSumForAllCompaniesAtRound("Revenue", roundNbr, _lstGameData);

            chart1.Series.Add("All Revenues");
            chart1.Series["All Revenues"].ChartType = SeriesChartType.Pie;
            chart1.Series["All Revenues"].ChartArea = lblAreaRevenues;
            chart1.Series["All Revenues"]["PieDrawingStyle"] = "SoftEdge";
            chart1.Series["All Revenues"]["PieLabelStyle"] = "Outside";
            chart1.Series["All Revenues"].Font = new Font("Trebuchet MS", 8.0f, FontStyle.Bold);
            chart1.Series["All Revenues"].LabelForeColor = Color.DarkSlateBlue;
            chart1.Series["All Revenues"].SmartLabelStyle.Enabled = true;

            pointIndex = -1;
            for (int cmpNum = 0; cmpNum < listOfCompanies.Count; cmpNum++)
            {
                string localCmpName = listOfCompanies[cmpNum];
                double rev = GameModel.GetCompanyMetricSumInAllRegionsAtRound(localCmpName, "Revenue", roundNbr, _lstGameData);
                // Same share rule as sales: a 0/0 share becomes 0 instead of printing NaN.
                double revShare = rev / allRevenues;
                if (Double.IsNaN(revShare)) { revShare = 0; }

                chart1.Series["All Revenues"].Points.AddXY(localCmpName + " " + revShare.ToString("0.00%") + "\n" + rev.ToString("0"), rev);
                pointIndex++;

                // Highlighting player's company.
                if (listOfCompanies[cmpNum] == cmpName)
                {
                    chart1.Series["All Revenues"].Points[pointIndex]["Exploded"] = "true";
                }
                chart1.Series["All Revenues"].Points[pointIndex].Color = GetPlayerSeriesColor(pointIndex);
            }


            // Chart profits in all regions.
            string lblAreaProfits = "Last Round Profits";
            // Profits use a bar chart rather than a pie, since profits can be negative.
            chart1.ChartAreas.Add(new ChartArea(lblAreaProfits));

            string chrtTitleProfitAtRound = AppCtrl.ResString("summaryChrtTitleProfitAtRound");
            SetChartAreaParameters(chart1, lblAreaProfits, false, chrtTitleProfitAtRound + " " + roundNbr.ToString(),
                "", "", "");

            double allProfits = GameModel.GetMetricValuesSumForAllCompaniesAtRound("Profit", roundNbr, _lstGameData);

            // Crossing both axes at zero makes bars for losses extend to the opposite side of the
            // zero line from bars for gains.
            chart1.ChartAreas[lblAreaProfits].AxisX.Crossing = 0;
            chart1.ChartAreas[lblAreaProfits].AxisY.Crossing = 0;

            chart1.Series.Add("Profits in All Regions");
            chart1.Series["Profits in All Regions"].ChartType = SeriesChartType.Bar;

            chart1.Series["Profits in All Regions"].Font = new Font("Trebuchet MS", 8.0f, FontStyle.Bold);
            chart1.Series["Profits in All Regions"].LabelForeColor = Color.DarkSlateBlue;
            chart1.Series["Profits in All Regions"].SmartLabelStyle.Enabled = true;
            chart1.Series["Profits in All Regions"].IsVisibleInLegend = false;
            chart1.Series["Profits in All Regions"].ChartArea = lblAreaProfits;

            // The value axis is hidden; each bar's own label carries the amount and share instead.
            chart1.ChartAreas[lblAreaProfits].AxisY.Enabled = AxisEnabled.False;

            pointIndex = -1;
            // Walks the companies in reverse so that, with the bar chart's category order, the
            // first company appears at the top.
            for (int cmpNum = listOfCompanies.Count - 1; cmpNum >= 0; cmpNum--)
            {
                string localCmpName = listOfCompanies[cmpNum];
                double profits = GameModel.GetCompanyMetricSumInAllRegionsAtRound(localCmpName, "Profit", roundNbr, _lstGameData);
                // Share of the summed profit of all companies; when profits have mixed signs this
                // ratio can exceed 100% or be negative.
                double profitsShare = profits / allProfits;

                if (Double.IsNaN(profitsShare)) { profitsShare = 0; }

                chart1.Series["Profits in All Regions"].Points.AddXY(localCmpName, profits);
                pointIndex++;
                // Label reads amount then share, e.g. "300 (25.00%)" for 300 out of 1200.
                chart1.Series["Profits in All Regions"].Points[pointIndex].Label = profits.ToString("0") + " (" + profitsShare.ToString("0.00%") + ")";
                chart1.Series["Profits in All Regions"].Points[pointIndex]["LabelStyle"] = "Right";
                chart1.Series["Profits in All Regions"].Points[pointIndex].LabelForeColor = Color.Black;

                // Uses cmpNum rather than pointIndex because points are added in reverse; this
                // keeps each company's bar the same color as its pie slices.
                chart1.Series["Profits in All Regions"].Points[pointIndex].Color = GetPlayerSeriesColor(cmpNum);
            }

            // With losses present, min is the lowest profit widened by 17%; max is the larger of
            // that magnitude and the widened highest profit. Example: profits -1000 and 800 give
            // min -1170 and max max(1170, 936) = 1170, so zero sits at the center.
            if (ChartContainsNegativeValues(chart1))
            {
                double min = Math.Round(GameModel.GetMinCompanyMetricAtRound("Profit", roundNbr, _lstGameData) * (1.0 + space), 0);
                double max = Math.Max(Math.Abs(min), Math.Round(GameModel.GetMaxCompanyMetricAtRound("Profit", roundNbr, _lstGameData) * (1.0 + space), 0));
                chart1.ChartAreas[lblAreaProfits].AxisY.Minimum = min;
                chart1.ChartAreas[lblAreaProfits].AxisY.Maximum = max;
            }
            else
            {
                // Without losses the axis starts at zero and ends 17% above the best profit, e.g.
                // 0 to 936 for a best profit of 800.
                double min = 0;
                double max = Math.Round(GameModel.GetMaxCompanyMetricAtRound("Profit", roundNbr, _lstGameData) * (1.0 + space), 0);
                // When every profit is zero both limits would be 0, which gives an empty range; a
                // fixed 0 to 100000 range is used instead.
                if (Math.Abs(min) < 0.001 && Math.Abs(max) < 0.001) { min = 0; max = 100000; }
                chart1.ChartAreas[lblAreaProfits].AxisY.Minimum = min;
                chart1.ChartAreas[lblAreaProfits].AxisY.Maximum = max;
            }


            // Chart Costs in all regions.
            string lblAreaCosts = "Last Round Costs";
            chart1.ChartAreas.Add(new ChartArea(lblAreaCosts));

            string chrtTitleCostAtRound = AppCtrl.ResString("summaryChrtTitleCostAtRound");
            SetChartAreaParameters(chart1, lblAreaCosts, false, chrtTitleCostAtRound + " " + roundNbr.ToString(),
                "", "", "");

            // Cost total is the denominator for each company's cost share.
            double allCosts = GameModel.GetMetricValuesSumForAllCompaniesAtRound("Cost", roundNbr, _lstGameData);

            chart1.Series.Add("All Costs");
            chart1.Series["All Costs"].ChartType = SeriesChartType.Pie;
            chart1.Series["All Costs"]["PieDrawingStyle"] = "SoftEdge";
            chart1.Series["All Costs"]["PieLabelStyle"] = "Outside";
            chart1.Series["All Costs"].Font = new Font("Trebuchet MS", 8.0f, FontStyle.Bold);
            chart1.Series["All Costs"].LabelForeColor = Color.DarkSlateBlue;
            chart1.Series["All Costs"].SmartLabelStyle.Enabled = true;
            // Binds the cost pie to its own area; without this it would fall back to the first
            // area.
            chart1.Series["All Costs"].ChartArea = lblAreaCosts;

            pointIndex = -1;
            for (int cmpNum = 0; cmpNum < listOfCompanies.Count; cmpNum++)
            {
                string localCmpName = listOfCompanies[cmpNum];
                double costs = GameModel.GetCompanyMetricSumInAllRegionsAtRound(localCmpName, "Cost", roundNbr, _lstGameData);
                // A 0/0 cost share is shown as 0%, as in the other pies.
                double costShare = costs / allCosts;
                if (Double.IsNaN(costShare)) { costShare = 0; }

                chart1.Series["All Costs"].Points.AddXY(localCmpName + " " + costShare.ToString("0.00%") + "\n" + costs.ToString("0"), costs);
                pointIndex++;

                // Highlighting player's company.
                if (listOfCompanies[cmpNum] == cmpName)
                {
                    chart1.Series["All Costs"].Points[pointIndex]["Exploded"] = "true";
                }
                chart1.Series["All Costs"].Points[pointIndex].Color = GetPlayerSeriesColor(pointIndex);
            }
            
        }

        /// <summary>
        /// For each player, draws a separate area whose title shows the average price as the 100%
        /// reference. Beneath it, four bars give production cost per unit, R&amp;D payment, credit
        /// payment and profit, each labeled with its value and its fraction of that price.
        /// </summary>
        private void DrawChartComparativePriceStructuresAnalysis()
        {
            int roundNbr = AppCtrl.CurrentRoundNumber - 1;
            // Players and companies are read from different lists and paired by index, so both
            // lists must be in the same order and the company list at least as long as the player
            // list.
            List<string> listOfCompanies = GameModel.GetCompaniesList(_lstGameData);
            List<string> listOfPlayersNames = GameModel.GetPlayersNamesAtRound(_lstGameData, roundNbr);
            int roundsCount = _lstGameData.Count;


            SetChartParameters(chart1, false, _chrtTitleComparativePriceStructuresAnalysis, "", "", "");
            chart1.Legends.Clear();
            // Removes every existing area, including the default one, because each player gets its
            // own area.
            chart1.ChartAreas.Clear();

            for (int cmpNum = 0; cmpNum < listOfPlayersNames.Count; cmpNum++ )
            {
                string localCompound = listOfPlayersNames[cmpNum];
                string localCmpName = listOfCompanies[cmpNum];
                // Average price is the reference for every percentage in this player's labels.
                double avePrice = GameModel.GetMetricAtRound("AveragePrice", roundNbr, localCompound, _lstGameData);

                string areaName = listOfCompanies[cmpNum];
                chart1.ChartAreas.Add(new ChartArea(areaName));
                SetChartAreaParameters(chart1, areaName, false, localCmpName + ": " + avePrice.ToString("0.00") + " (100%)", "", "", "");




                // Series are named "Player " plus the company name, so company names must be
                // unique within the chart.
                chart1.Series.Add(new Series("Player " + localCmpName));
                chart1.Series["Player " + localCmpName].ChartType = SeriesChartType.Bar;
                chart1.Series["Player " + localCmpName].Font = new Font("Trebuchet MS", 8.0f, FontStyle.Bold);
                chart1.Series["Player " + localCmpName].LabelForeColor = Color.Black;
                chart1.Series["Player " + localCmpName].SmartLabelStyle.Enabled = true;
                chart1.Series["Player " + localCmpName].ChartArea = areaName;
                chart1.Series["Player " + localCmpName].Color = GetPlayerSeriesColor(cmpNum);





                // Production cost per unit sold: total production cost 50000 over total sales 1000
                // gives 50.
                double prodCost = GameModel.GetMetricAtRound("TotalProductionCost", roundNbr, localCompound, _lstGameData) /
                    GameModel.GetMetricAtRound("TotalSales", roundNbr, localCompound, _lstGameData);
                double rdPayment = GameModel.GetMetricAtRound("AverageRDPayment", roundNbr, localCompound, _lstGameData);
                double creditPayment = GameModel.GetMetricAtRound("AveragePercentPayment", roundNbr, localCompound, _lstGameData);
                double profit = GameModel.GetMetricAtRound("AverageProfit", roundNbr, localCompound, _lstGameData);


                // Each player has a new series, so point indexes restart at 0 and follow the four
                // AddXY calls in order.
                int pointIndex = 0;
                string pointProductionCostName = AppCtrl.ResString("pointNameProductionCost");
                chart1.Series["Player " + localCmpName].Points.AddXY(pointProductionCostName, prodCost);
                // Label shows the value and its share of average price: cost 50 at price 200 gives
                // "50.00" and "(25.00%)".
                chart1.Series["Player " + localCmpName].Points[pointIndex].Label = prodCost.ToString("0.00") + "\n(" + (prodCost / avePrice).ToString("0.00%") + ")";
                chart1.Series["Player " + localCmpName].Points[pointIndex]["LabelStyle"] = "Right";
                pointIndex++;
                string pointRDShareName = AppCtrl.ResString("pointNameRDShare");
                chart1.Series["Player " + localCmpName].Points.AddXY(pointRDShareName, rdPayment);
                chart1.Series["Player " + localCmpName].Points[pointIndex].Label = rdPayment.ToString("0.00") + "\n(" + (rdPayment / avePrice).ToString("0.00%") + ")";
                chart1.Series["Player " + localCmpName].Points[pointIndex]["LabelStyle"] = "Right";
                pointIndex++;
                string pointCreditPaymentName = AppCtrl.ResString("pointNameCreditPayment");
                chart1.Series["Player " + localCmpName].Points.AddXY(pointCreditPaymentName, creditPayment);
                chart1.Series["Player " + localCmpName].Points[pointIndex].Label = creditPayment.ToString("0.00") + "\n(" + (creditPayment / avePrice).ToString("0.00%") + ")";
                chart1.Series["Player " + localCmpName].Points[pointIndex]["LabelStyle"] = "Right";
                pointIndex++;
                string pointProfitName = AppCtrl.ResString("pointNameProfit");
                chart1.Series["Player " + localCmpName].Points.AddXY(pointProfitName, profit);
                chart1.Series["Player " + localCmpName].Points[pointIndex].Label = profit.ToString("0.00") + "\n(" + (profit / avePrice).ToString("0.00%") + ")";
                chart1.Series["Player " + localCmpName].Points[pointIndex]["LabelStyle"] = "Right";
                pointIndex++;

            }
        }

        #endregion // Charts


        #region Reports

        #endregion // Reports


        /// <summary>
        /// Handles a click on any chart menu item by resetting chart1 to one unnamed area and
        /// redrawing.
        /// </summary>
        private void ChartSelected(object sender, EventArgs e)
        {
            chart1.ChartAreas.Clear();
            // Provides the single area that some chart drawing code configures through
            // ChartAreas[0].
            chart1.ChartAreas.Add(new ChartArea());

            // Check only the selected menu item.
            ToolStripMenuItem selectedItem = sender as ToolStripMenuItem;
            // The parent menu's text selects the chart group, and the clicked item's text selects
            // the chart within it; both are kept in fields for DrawChart.
            ToolStripMenuItem selectedMenu = (selectedItem.OwnerItem) as ToolStripMenuItem;
            _selectedChartMenuName = selectedMenu.Text;
            _selectedChartTitle = selectedItem.Text;

            // All four chart menus are cleared so only one chart item is checked across them.
            ToolStripMenuItem[] chartsMenuItems = { mnuCostCharts, mnuPriceCharts, mnuInnovationCharts, mnuLastRoundDecisionCharts };

            foreach (ToolStripMenuItem mnuCharts in chartsMenuItems)
            {
                for (int i = 0; i < mnuCharts.DropDownItems.Count; i++)
                {
                    // Expects every drop-down entry to be a ToolStripMenuItem; any other entry
                    // type would make this cast yield null.
                    ToolStripMenuItem menuItem = mnuCharts.DropDownItems[i] as ToolStripMenuItem;
                    menuItem.Checked = false;
                }
            }
            selectedItem.Checked = true;

            // Draws using the stored menu and title text, so the drawing logic depends on the
            // visible menu texts.
            DrawChart(_selectedChartMenuName, _selectedChartTitle);
        }

        /// <summary>
        /// Handles a report menu click: stores the parent menu text and item text, then builds the
        /// report from them.
        /// </summary>
        private void RptSelected(object sender, EventArgs e)
        {
            ToolStripMenuItem selectedItem = sender as ToolStripMenuItem;
            ToolStripMenuItem selectedMenu = (selectedItem.OwnerItem) as ToolStripMenuItem;
            _selectedRptMenuName = selectedMenu.Text;
            _selectedRptName = selectedItem.Text;

            CreateReport(_selectedRptMenuName, _selectedRptName);
        }


        #endregion // Methods
    }
}
