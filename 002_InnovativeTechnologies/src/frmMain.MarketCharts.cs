/*
 * Draws the market charts on the main form into the shared chart control chart1, using the
 * per-round game data in _lstGameData, the logged-in user and the last completed round
 * (CurrentRoundNumber - 1). Each drawing method works out axis ranges from metric minima or maxima
 * widened by a margin. It then adds one series or bar per company and labels the point of the last
 * completed round, and some charts also tag rounds played with a non-base technology. The methods
 * overwrite the series, annotations and axis settings of chart1, so each call replaces what the
 * previous chart drew. The charts that share the user's region filter players with
 * CheckUserBelongsToCurrentPlayerRegion, and a final helper reports whether the price or
 * technology input is still empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Settings;
using GameModelLib;
using PriceEquilibriumLib;
using EquationsSystemSolverLib;
using System.Xml.Linq;

namespace InnovativeTechnologies{
    public partial class frmMain : Form{

        #region charts
        
        /// <summary>
        /// Builds two side-by-side line charts, unit cost on the left and total sales on the right,
        /// with one series per player in each, over the rounds stored so far.
        /// </summary>
        private void DrawChartUnitCostAndTotalSales(){
 
            string userName = AppCtrl.CurrentLoggedInUserName;
            string userCompanyName = GetFirmNameForCharts(userName); 
            // The player list comes from the answers of the first stored round, keeping only
            // entries of type "Player", so players who appear only in later rounds are not drawn.
            string[] playerUserNames = _lstGameData[0].PlayerAnswers.Where(ans => ans.Type == "Player").Select(player => player.PlayerName).ToArray(); 
            int playersCount = playerUserNames.Length;
            int totalRounds = GameSettings.MaxQRounds;
            // The number of stored rounds decides how many points each series gets, while
            // roundCountGoneBy (the round before the current one) only decides which point gets
            // the value label.
            int roundCurrentlyPlayed = _lstGameData.Count;
            int roundCountGoneBy = AppCtrl.CurrentRoundNumber - 1;


            // Kept parallel to playerUserNames, so index i refers to the same player in both
            // arrays and also picks that player's series color.
            string[] playerCompanyNames = playerUserNames.Select(name => GetFirmNameForCharts(name)).ToArray();

            string unitCostChartArea = "UnitCost";
            string totalSalesChartArea = "TotalSales";
            SetChartParameters(chart1, false);

            // Both areas are recreated on every call, so the named areas added below are the only
            // ones the series can be attached to.
            chart1.ChartAreas.Clear();
            chart1.Legends.Clear();

            chart1.ChartAreas.Add(new ChartArea(unitCostChartArea));
            chart1.ChartAreas.Add(new ChartArea(totalSalesChartArea));


            SetChartAreaParameters(chart1, unitCostChartArea, false, "", "Раунды", "Себестоимость", "");
            SetChartAreaParameters(chart1, totalSalesChartArea, false, "", "Раунды", "Общие продажи", "");


            // Area positions are percentages of the chart control: the left area spans X 0–47 and
            // the right area spans X 50–97, and both cover Y 5–95, which leaves a gap between them
            // and room above and below.
            chart1.ChartAreas[unitCostChartArea].Position.X = 0;
            chart1.ChartAreas[unitCostChartArea].Position.Y = 5;
            chart1.ChartAreas[unitCostChartArea].Position.Width = 47;
            chart1.ChartAreas[unitCostChartArea].Position.Height = 90;

            chart1.ChartAreas[totalSalesChartArea].Position.X = 50;
            chart1.ChartAreas[totalSalesChartArea].Position.Y = 5;
            chart1.ChartAreas[totalSalesChartArea].Position.Width = 47;
            chart1.ChartAreas[totalSalesChartArea].Position.Height = 90;

            chart1.ChartAreas[unitCostChartArea].AxisX.Minimum = 1;
            chart1.ChartAreas[unitCostChartArea].AxisX.Maximum = totalRounds;

            double unitCostPlotAxisYLowerLdInPercent = .1;
            double unitCostPlotAxisYUpperLdInPercent = .1;
            // The lower bound drops 20% below the smallest unit cost and the upper bound rises 10%
            // above the largest. For example, a minimum of 50 and a maximum of 200 give an axis
            // from 40 to 220.
            double unitCostPlotAxisYMinimum = Math.Round(GameModel.GetMetricAbsoluteMinimum("UnitCost", _lstGameData), 2) * (1.0 - 2.0 * unitCostPlotAxisYLowerLdInPercent);
            double unitCostPlotAxisYMaximum = Math.Round(GameModel.GetMetricAbsoluteMaximum("UnitCost", _lstGameData), 2) * (1 + unitCostPlotAxisYUpperLdInPercent);

            chart1.ChartAreas[unitCostChartArea].AxisY.Minimum = unitCostPlotAxisYMinimum;
            chart1.ChartAreas[unitCostChartArea].AxisY.Maximum = unitCostPlotAxisYMaximum;
            chart1.ChartAreas[unitCostChartArea].AxisY.LabelStyle.Format = "0";


            chart1.ChartAreas[totalSalesChartArea].AxisX.Minimum = 1;
            chart1.ChartAreas[totalSalesChartArea].AxisX.Maximum = totalRounds;
            double totalSalesPlotAxisYLowerLdInPercent = .1;
            double totalSalesPlotAxisYUpperLdInPercent = .1;
            // Total sales get a symmetric 10% margin. For example, a minimum of 1000 and a maximum
            // of 5000 give an axis from 900 to 5500.
            double totalSalesPlotAxisYMinimum = Math.Round(GameModel.GetMetricAbsoluteMinimum("TotalSales", _lstGameData), 2) * (1.0 - totalSalesPlotAxisYLowerLdInPercent);
            double totalSalesPlotAxisYMaximum = Math.Round(GameModel.GetMetricAbsoluteMaximum("TotalSales", _lstGameData), 2) * (1 + totalSalesPlotAxisYUpperLdInPercent);
            chart1.ChartAreas[totalSalesChartArea].AxisY.Minimum = totalSalesPlotAxisYMinimum;
            chart1.ChartAreas[totalSalesChartArea].AxisY.Maximum = totalSalesPlotAxisYMaximum;
            chart1.ChartAreas[totalSalesChartArea].AxisY.LabelStyle.Format = "0";

            // Don't show something like [0..0] on Total Sales
            if (Math.Abs(totalSalesPlotAxisYMinimum) < 0.001 && Math.Abs(totalSalesPlotAxisYMaximum) < 0.001)
            {
                // When every total sales value rounds to about zero, both bounds come out near
                // zero, so a fixed 0–1000 range is used to keep the axis readable.
                chart1.ChartAreas[totalSalesChartArea].AxisY.Minimum = 0;
                chart1.ChartAreas[totalSalesChartArea].AxisY.Maximum = 1000;
            }



            for (int i = 0; i < playersCount; i++)
            {
                string companyNameI = playerCompanyNames[i];
                const string str1 = ": Себестоимость";
                string unitCostSeriesName = companyNameI + str1;
                // Each entry is read by position, with index j standing for round j+1 and element
                // [1] holding the technology name. The list therefore needs at least as many
                // entries as there are stored rounds.
                List<object[]> lstUsedTechnologies = GameModel.GetTechnologiesUsedAtAllRounds(playerUserNames[i], _lstGameData);
                // add unit cost series
                chart1.Series.Add(unitCostSeriesName);
                // Series are looked up by name, so the suffix added to the company name keeps the
                // unit cost series apart from the total sales series of the same company, and
                // company names must differ between players.
                chart1.Series[unitCostSeriesName].ChartArea = unitCostChartArea;
                chart1.Series[unitCostSeriesName].ChartType = SeriesChartType.Line;
                chart1.Series[unitCostSeriesName].LegendText = companyNameI;
                chart1.Series[unitCostSeriesName].MarkerStyle = MarkerStyle.Circle;
                chart1.Series[unitCostSeriesName].MarkerSize = 5;
                chart1.Series[unitCostSeriesName].BorderWidth = 3;
                chart1.Series[unitCostSeriesName].BorderColor = Color.Black;
                chart1.Series[unitCostSeriesName].ShadowColor = Color.DarkGray;
                chart1.Series[unitCostSeriesName].ShadowOffset = 3;
                // Color is chosen by the player's index, so the same company gets the same color
                // in both chart areas.
                chart1.Series[unitCostSeriesName].Color = GetPlayerSeriesColor(i);

                // Points are added in round order, so the point index j matches round j+1 and
                // Points[j] below addresses the point just added.
                for (int j = 0; j < roundCurrentlyPlayed; j++)
                {
                    int roundNum = j + 1;
                    double unitCost = GameModel.GetMetricAtRound("UnitCost", roundNum, playerUserNames[i],_lstGameData);
                    chart1.Series[unitCostSeriesName].Points.AddXY(roundNum, unitCost);
                    
                    if (roundNum == roundCountGoneBy)
                    {
                        chart1.Series[unitCostSeriesName].Points[j].Label = (companyNameI + ": " + unitCost.ToString("0"));
                    }

                    // Only the point of the last completed round gets the company name and rounded
                    // value, shown in bold to the right of the marker.
                    if (roundNum == roundCountGoneBy)
                    {
                        chart1.Series[unitCostSeriesName].Points[j].Label = companyNameI +": " + unitCost.ToString("0");
                        chart1.Series[unitCostSeriesName].Points[j]["LabelStyle"] = "Right";
                        chart1.Series[unitCostSeriesName].Points[j].Font = new Font("Trebuchet MS", 8, FontStyle.Bold);                        
                    }

                    // A round played with anything other than the base technology gets the
                    // technology name on a new line. Appending to a label that was never set
                    // yields just the newline and the name.
                    if (lstUsedTechnologies[j][1].ToString() != GameSettings.BaseTechnologyName)
                    {
                        chart1.Series[unitCostSeriesName].Points[j].Label += "\n" + lstUsedTechnologies[j][1].ToString();
                        chart1.Series[unitCostSeriesName].Points[j]["LabelStyle"] = "Right";
                        chart1.Series[unitCostSeriesName].Points[j].Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
                    }
                }
            }

            // Repeats the per-player work for the total sales area, using the same index-based
            // colors and technology tagging as the unit cost loop.
            for (int i = 0; i < playersCount; i++)
                {
                    string companyNameI = playerCompanyNames[i];
                    const string str1 = ": Общие продажи";
                    string totalSalesSeriesName = companyNameI + str1;
                    List<object[]> lstUsedTechnologies = GameModel.GetTechnologiesUsedAtAllRounds(playerUserNames[i], _lstGameData);
                
// add total sales by value series
chart1.Series.Add(totalSalesSeriesName);
chart1.Series[totalSalesSeriesName].ChartArea = totalSalesChartArea;
chart1.Series[totalSalesSeriesName].ChartType = SeriesChartType.Line;
chart1.Series[totalSalesSeriesName].LegendText = companyNameI;                    
chart1.Series[totalSalesSeriesName].MarkerStyle = MarkerStyle.Circle;
chart1.Series[totalSalesSeriesName].MarkerSize = 5;
chart1.Series[totalSalesSeriesName].BorderWidth = 3;
chart1.Series[totalSalesSeriesName].BorderColor = Color.Black;
chart1.Series[totalSalesSeriesName].ShadowColor = Color.DarkGray;
chart1.Series[totalSalesSeriesName].ShadowOffset = 3;
chart1.Series[totalSalesSeriesName].Color = GetPlayerSeriesColor(i);
                    
// As above, the point index j corresponds to round j+1, which keeps lstUsedTechnologies[j] aligned
// with the point being labeled.
for (int j = 0; j < roundCurrentlyPlayed; j++)
{
int roundNum = j+1;
double totalSales = GameModel.GetMetricAtRound("TotalSales", roundNum,  playerUserNames[i],_lstGameData);

chart1.Series[totalSalesSeriesName].Points.AddXY(roundNum, totalSales);


// Labels the value at the last completed round, formatted without decimals.
if (roundNum == roundCountGoneBy)
{
    chart1.Series[totalSalesSeriesName].Points[j].Label = (companyNameI + ": " + totalSales.ToString("0"));
    chart1.Series[totalSalesSeriesName].Points[j]["LabelStyle"] = "Right";
    chart1.Series[totalSalesSeriesName].Points[j].Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
}

// Marks non-base technology rounds on the sales line as well, so a technology change is visible on
// both charts at the same round.
if (lstUsedTechnologies[j][1].ToString() != GameSettings.BaseTechnologyName)
{
    chart1.Series[totalSalesSeriesName].Points[j].Label += "\n" + lstUsedTechnologies[j][1].ToString();
    chart1.Series[totalSalesSeriesName].Points[j]["LabelStyle"] = "Right";
    chart1.Series[totalSalesSeriesName].Points[j].Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
}
}
}
}



        /// <summary>
        /// Draws price lines for the user and for every other player in the user's region, adds the
        /// user's unit cost line and shows the user's optimal price at the last completed round as
        /// a single triangle marker. The chart is drawn in ChartAreas[0].
        /// </summary>
        private void DrawChartCompetitorsPriceDynamics(){

            string userName = AppCtrl.CurrentLoggedInUserName;
            string userCompanyName = GetCompanyNameByCompoundName(userName); 
            string userRegion = GetRegionNameByCompoundName(userName); 
            int roundCountGoneBy = AppCtrl.CurrentRoundNumber - 1;

            double plotAxisYLowerLdInPercent = .15;
            double plotAxisYUpperLdInPercent = .15;

            chart1.ChartAreas[0].AxisX.Minimum = 1.0;
            chart1.ChartAreas[0].AxisX.Maximum = GameSettings.MaxQRounds;
            // The lower bound comes from the region's smallest unit cost minus 30% and the upper
            // bound from the region's largest price plus 15%, so both cost and price lines fit.
            // For example, a cost of 100 and a price of 300 give an axis from 70 to 345.
            double plotAxisYMinimum = Math.Round(GameModel.GetMetricAbsoluteMinimumForRegion(userRegion, "UnitCost", _lstGameData), 2) * (1.0 - 2.0 * plotAxisYLowerLdInPercent);
double plotAxisYMaximum = Math.Round(GameModel.GetMetricAbsoluteMaximumForRegion(userRegion, "Price", _lstGameData), 2) * (1 + plotAxisYUpperLdInPercent);
chart1.ChartAreas[0].AxisY.Minimum = plotAxisYMinimum;
chart1.ChartAreas[0].AxisY.Maximum = plotAxisYMaximum;
chart1.ChartAreas[0].AxisY.LabelStyle.Format = "0";
List<string> playerNames = GameModel.GetPlayersNamesAtRound(_lstGameData, roundCountGoneBy);

// Sets the title and the axis titles (rounds, prices). It runs after the axis bounds above have
// been set.
SetChartParameters(chart1, false, _chrtTitlePriceDynamics, "Раунды", "Цены");


// Removing old series and annotations here means the Series.Add calls below do not collide with
// names left over from a previous chart.
chart1.Series.Clear();
chart1.Annotations.Clear();




// The secondary Y axis is capped at chartRounds + 1, which is 6.
int chartRounds = 5;
int axisY2Maximum = chartRounds + 1;
chart1.ChartAreas[0].AxisY2.Maximum = axisY2Maximum;

List<string> userNamesList = GameModel.GetPlayersNamesAtRound(_lstGameData, roundCountGoneBy);

// Each record is a pair: [0] is the round number and [1] is the metric value. The round is rounded
// before it is compared with roundCountGoneBy.
List<double[]> userPriceRecords = GameModel.GetMetricValuesAllRounds(userName, "Price", _lstGameData);
List<object[]> userLstUsedTechnologies = GameModel.GetTechnologiesUsedAtAllRounds(userName, _lstGameData);

string userCompany = GetFirmNameForCharts(userName);
                chart1.Series.Add(userCompany);
                chart1.Series[userCompany].ChartType = SeriesChartType.Line;
                chart1.Series[userCompany].MarkerStyle = MarkerStyle.Circle;
                chart1.Series[userCompany].MarkerSize = 5;
                chart1.Series[userCompany].BorderWidth = 3;
                chart1.Series[userCompany].BorderColor = Color.Black;
                chart1.Series[userCompany].Color = GetPlayerSeriesColor(0);
                chart1.Series[userCompany].ShadowColor = Color.DarkGray;
                chart1.Series[userCompany].ShadowOffset = 3;
              
                // Starts at -1 and is incremented after each AddXY, so it always holds the index
                // of the point just added.
                int yCoordCount = -1;
                for (int j = 0; j < userPriceRecords.Count; j++)
                {                    
                    double roundValue = Math.Round(userPriceRecords[j][0], 0);
                    double yCoord = userPriceRecords[j][1];

                    chart1.Series[userCompany].Points.AddXY(roundValue,yCoord);

                    yCoordCount++;

                    chart1.Series[userCompany].Points[yCoordCount].ToolTip = userCompany+"\nРаунд: "+roundValue+"\nЦена: "+yCoord.ToString("0");

                    // Only the point of the last completed round gets a visible label. Every point
                    // gets a tooltip with the round and price.
                    if (roundValue == roundCountGoneBy)
                    {
                        chart1.Series[userCompany].Points[yCoordCount].Label = userCompany + ": " + yCoord.ToString("0");
                        chart1.Series[userCompany].Points[yCoordCount]["LabelStyle"] = "Right";
                        chart1.Series[userCompany].Points[yCoordCount].Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
                    }
                }


// Covers players present at the last completed round who are not the user and who share the user's
// region.
for (int i = 0; i < userNamesList.Count; i++)
{
    if(userNamesList[i] != userName && CheckUserBelongsToCurrentPlayerRegion(userNamesList[i], userName))
    {
        string competitorName = userNamesList[i];
        string companyNameIPretty = GetFirmNameForCharts(userNamesList[i]);

        List<double[]> lstCompanyI = GameModel.GetMetricValuesAllRounds(competitorName, "Price", _lstGameData);
        chart1.Series.Add(companyNameIPretty);
        chart1.Series[companyNameIPretty].ChartType = SeriesChartType.Line;
        chart1.Series[companyNameIPretty].MarkerStyle = MarkerStyle.Circle;
        chart1.Series[companyNameIPretty].MarkerSize = 5;
        chart1.Series[companyNameIPretty].BorderWidth = 2;
        // Color comes from the player's position in userNamesList and not from a count of drawn
        // competitors.
        chart1.Series[companyNameIPretty].Color = GetPlayerSeriesColor(i);
        int yCoordCount0 = -1;    
                                
        for (int j = 0; j < lstCompanyI.Count; j++)
        {                    
            double roundValue = Math.Round(lstCompanyI[j][0], 0);
            double yCoord = lstCompanyI[j][1];
            
            chart1.Series[companyNameIPretty].Points.AddXY(roundValue,yCoord );
            yCoordCount0++;
            chart1.Series[companyNameIPretty].Points[yCoordCount0].ToolTip = companyNameIPretty+"\nРаунд: "+roundValue+"\nЦена: "+yCoord.ToString("0");
            if (roundValue == roundCountGoneBy)
            {
                chart1.Series[companyNameIPretty].Points[yCoordCount0].Label = companyNameIPretty + ": " + yCoord.ToString("0");
                chart1.Series[companyNameIPretty].Points[yCoordCount0].Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
            }
        }
    }
}

// The user's unit cost is drawn in brown in the same area as the prices, which shows the margin
// between price and cost for each round.
List<double[]> lstMyCompanyUnitCost = GameModel.GetMetricValuesAllRounds(userName, "UnitCost",_lstGameData);

const string str1 = ": Средние затраты"; 
string unitCostSeriesName = userCompany + str1;

chart1.Series.Add(unitCostSeriesName);
chart1.Series[unitCostSeriesName].ChartType = SeriesChartType.Line;
chart1.Series[unitCostSeriesName].MarkerStyle = MarkerStyle.Circle;
chart1.Series[unitCostSeriesName].MarkerSize = 5;
chart1.Series[unitCostSeriesName].BorderWidth = 3;
chart1.Series[unitCostSeriesName].BorderDashStyle = ChartDashStyle.Solid;
chart1.Series[unitCostSeriesName].BorderColor = Color.Black;
chart1.Series[unitCostSeriesName].Color = Color.Brown;
chart1.Series[unitCostSeriesName].ShadowColor = Color.DarkGray;
chart1.Series[unitCostSeriesName].ShadowOffset = 3;

// Tracks the index of the added point. The same index is used to read userLstUsedTechnologies, so
// that list must hold at least as many entries as there are unit cost records.
int yCoordCount00 = -1;    
                                
for (int j = 0; j < lstMyCompanyUnitCost.Count; j++)
{                    
 double roundValue = Math.Round(lstMyCompanyUnitCost[j][0], 0);
 double yCoord = lstMyCompanyUnitCost[j][1];

 chart1.Series[unitCostSeriesName].Points.AddXY(roundValue,yCoord );
 yCoordCount00++;
 chart1.Series[unitCostSeriesName].Points[yCoordCount00].ToolTip = userCompany+"\nРаунд: "+roundValue+"\nЗатраты: "+yCoord.ToString("0");
 if (roundValue == roundCountGoneBy)
 {
     chart1.Series[unitCostSeriesName].Points[yCoordCount00].Label = "Затраты " + userCompany+": " + yCoord.ToString("0");
     chart1.Series[unitCostSeriesName].Points[yCoordCount00]["LabelStyle"] = "Right";
     chart1.Series[unitCostSeriesName].Points[yCoordCount00].Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
 }

 // Adds the technology name under the cost label for rounds played with a non-base technology.
 if (userLstUsedTechnologies[yCoordCount00][1].ToString() != GameSettings.BaseTechnologyName )
 {
  chart1.Series[unitCostSeriesName].Points[yCoordCount00].Label += "\n" + userLstUsedTechnologies[yCoordCount00][1].ToString();
  chart1.Series[unitCostSeriesName].Points[yCoordCount00]["LabelStyle"] = "Right";
  chart1.Series[unitCostSeriesName].Points[yCoordCount00].Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
 }
}

// Holds a single triangle marker. It is hidden from the legend, so only its point label identifies
// it.
string singleCompetitorPriceWithEqLMSeriesName = userCompany + "_Nash";

chart1.Series.Add(singleCompetitorPriceWithEqLMSeriesName);
chart1.Series[singleCompetitorPriceWithEqLMSeriesName].ChartType = SeriesChartType.Point;
chart1.Series[singleCompetitorPriceWithEqLMSeriesName].MarkerStyle = MarkerStyle.Triangle;
chart1.Series[singleCompetitorPriceWithEqLMSeriesName].MarkerSize = 7;
chart1.Series[singleCompetitorPriceWithEqLMSeriesName].MarkerBorderColor = Color.Black;
chart1.Series[singleCompetitorPriceWithEqLMSeriesName].MarkerColor = GetPlayerSeriesColor(0);
chart1.Series[singleCompetitorPriceWithEqLMSeriesName].IsVisibleInLegend = false;

// The optimal price is read for the last completed round, and the marker is placed at that round
// on the X axis.
double nashMark = GameModel.GetMetricAtRound("PriceOptimal", roundCountGoneBy, AppCtrl.CurrentLoggedInUserName, _lstGameData);
chart1.Series[singleCompetitorPriceWithEqLMSeriesName].Points.AddXY(roundCountGoneBy, nashMark);
                  
// The series has exactly one point, so index 0 is that marker.
chart1.Series[singleCompetitorPriceWithEqLMSeriesName].Points[0].Label = (singleCompetitorPriceWithEqLMSeriesName + ": " + nashMark.ToString("0"));
chart1.Series[singleCompetitorPriceWithEqLMSeriesName].Points[0]["LabelStyle"] = "Right";
chart1.Series[singleCompetitorPriceWithEqLMSeriesName].Points[0].Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
}

/// <summary>
/// Draws a doughnut of the market shares held at the last completed round by the players in the
/// user's region, with the user's slice pulled out.
/// </summary>
private void DrawChartMarketShares(){

string userName = AppCtrl.CurrentLoggedInUserName;
string userCompanyName = GetCompanyNameByCompoundName(userName); 
string userRegion = GetRegionNameByCompoundName(userName);
int roundCountGoneBy = AppCtrl.CurrentRoundNumber - 1;
List<string> playerNames = GameModel.GetPlayersNamesAtRound(_lstGameData, roundCountGoneBy);


SetChartParameters(chart1, false, _chrtTitleLastMarketShares);

chart1.Series.Clear();
chart1.Annotations.Clear();

// The series is looked up by this fixed name in every step below.
chart1.Series.Add("MarketSharesNextRound");
chart1.Series["MarketSharesNextRound"].ChartType = SeriesChartType.Doughnut;
chart1.Series["MarketSharesNextRound"]["DoughnutRadius"] = "60";
chart1.Series["MarketSharesNextRound"]["PieDrawingStyle"] = "SoftEdge";
chart1.Series["MarketSharesNextRound"]["PieLabelStyle"] = "Outside";
chart1.Series["MarketSharesNextRound"].Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
chart1.Series["MarketSharesNextRound"].LabelForeColor = Color.DarkSlateBlue;
chart1.Series["MarketSharesNextRound"].SmartLabelStyle.Enabled = true;

// Counts only the slices actually added, so it serves as both the slice index and the color index.
int yCoordCount = -1;
for (int i = 0; i < playerNames.Count; i++)
{
    string playerName = playerNames[i];
    string playerNameForCharts = GetFirmNameForCharts(playerName);
    if (CheckUserBelongsToCurrentPlayerRegion(playerName, userName))
    {
        List<double[]> lstPlayerMSharesAllRounds = GameModel.GetMetricValuesAllRounds(playerName, "MarketShare", _lstGameData);
        for (int j = 0; j < lstPlayerMSharesAllRounds.Count; j++)
        {
            // Looks up the record for the last completed round and stops at the first match.
            if (lstPlayerMSharesAllRounds[j][0] == roundCountGoneBy)
            {
                double value = lstPlayerMSharesAllRounds[j][1];
                // The "0.00%" format multiplies by 100, so a share of 0.1234 is shown as "Firm -
                // 12.34%", while the raw share sets the slice size.
                chart1.Series["MarketSharesNextRound"].Points.AddXY(playerNameForCharts +" - "+ value.ToString("0.00%"), value);
                yCoordCount++;
                break;
            }
        }
        // The color is applied to the slice at yCoordCount, which is this player's slice only when
        // a matching round was found in the loop above.
        chart1.Series["MarketSharesNextRound"].Points[yCoordCount].Color = GetPlayerSeriesColor(yCoordCount);
        if (playerNames[i] == userName)
        {
        // Pulls the logged-in user's slice out of the ring so it stands out from the competitors.
        chart1.Series["MarketSharesNextRound"].Points[yCoordCount]["Exploded"] = "true";
        }
    }
}
chart1.Series["MarketSharesNextRound"].IsVisibleInLegend = false;
}

        /// <summary>
        /// Draws the user's revenue and profit as area series over the rounds and annotates both
        /// values at the last completed round.
        /// </summary>
        private void DrawChartRevenueAndProfit()
        {
            double plotAxisYLowerLdInPercent = .17;
            double plotAxisYUpperLdInPercent = .17;

            string userName = AppCtrl.CurrentLoggedInUserName;
            string userCompanyName = GetCompanyNameByCompoundName(userName); 
            string userRegion = GetRegionNameByCompoundName(userName); 
            int roundCountGoneBy = AppCtrl.CurrentRoundNumber-1;
            List<string> playerNames = GameModel.GetPlayersNamesAtRound(_lstGameData, roundCountGoneBy);


            SetChartParameters(chart1, false, _chrtTitleRevenueAndProfit, "Раунды", "Выручка/прибыль");
            
            chart1.Series.Clear();
            chart1.Annotations.Clear();

            double plotAxisXMinimum = 1.0;
            chart1.ChartAreas[0].AxisX.Minimum = plotAxisXMinimum;
            chart1.ChartAreas[0].AxisX.Maximum = GameSettings.MaxQRounds;
            // The margin is subtracted as 17% of the absolute value, so it widens the range
            // downward for both signs. For example, -1000 becomes -1170 and 500 becomes 415.
            double plotAxisYMinimum = Math.Round(GameModel.GetMetricAbsoluteMinimumForRegion(userRegion, "Profit", _lstGameData), 0);
            plotAxisYMinimum -= Math.Abs(plotAxisYMinimum) * plotAxisYLowerLdInPercent;
double plotAxisYMaximum = Math.Round(GameModel.GetMetricAbsoluteMaximumForRegion(userRegion, "Revenue", _lstGameData), 0) * (1 + plotAxisYUpperLdInPercent);
chart1.ChartAreas[0].AxisY.Maximum = plotAxisYMaximum;
// The lower bound is set only after more than one round has passed. Otherwise the axis minimum is
// left as it was.
if (roundCountGoneBy > 1 )
{
    chart1.ChartAreas[0].AxisY.Minimum = plotAxisYMinimum;
}
chart1.ChartAreas[0].AxisY.LabelStyle.Format = "0";

// Records are (round, value) pairs from the same source as the other charts.
List<double[]> lstCompanyRevenue = GameModel.GetMetricValuesAllRounds(userName, "Revenue", _lstGameData);
List<double[]> lstCompanyCost = GameModel.GetMetricValuesAllRounds(userName, "Cost", _lstGameData);
List<double[]> lstCompanyProfit = GameModel.GetMetricValuesAllRounds(userName, "Profit", _lstGameData);

string revSeriesName = userCompanyName + ": Выручка"; 
string profitSeriesName = userCompanyName + ": Прибыль";

                chart1.Series.Add(revSeriesName);
                chart1.Series[revSeriesName].ChartType = SeriesChartType.Area;

                chart1.Series.Add(profitSeriesName);
                chart1.Series[profitSeriesName].ChartType = SeriesChartType.Area;

                // Holds the index of the revenue point just added, used to style that point.
                int yCoordCount = -1;                

                for (int j = 0; j < lstCompanyRevenue.Count; j++)
                {
                    double roundValue = Math.Round(lstCompanyRevenue[j][0], 0);
                    
                    double yCoord = lstCompanyRevenue[j][1];

                    chart1.Series[revSeriesName].Points.AddXY(roundValue, yCoord);

                    yCoordCount++;

                    chart1.Series[revSeriesName].Points[yCoordCount].MarkerStyle = MarkerStyle.Circle;
chart1.Series[revSeriesName].Points[yCoordCount].MarkerSize = 5;
chart1.Series[revSeriesName].Points[yCoordCount].MarkerColor = Color.DarkOrange;
chart1.Series[revSeriesName].Points[yCoordCount].MarkerBorderColor = Color.Black;
chart1.Series[revSeriesName].Points[yCoordCount].ToolTip = userCompanyName+"\nРаунд: "+roundValue+"\nВыручка: "+yCoord.ToString("0");

// The last completed round gets a larger triangle marker and a text annotation with the revenue.
if (roundValue == roundCountGoneBy)
{
    chart1.Series[revSeriesName].Points[yCoordCount].MarkerStyle = MarkerStyle.Triangle;
    chart1.Series[revSeriesName].Points[yCoordCount].MarkerSize = 7;
    chart1.Series[revSeriesName].Points[yCoordCount].MarkerColor = Color.DarkOrange;
    chart1.Series[revSeriesName].Points[yCoordCount].MarkerBorderColor = Color.Black;
    chart1.Series[revSeriesName].Points[yCoordCount].ToolTip = userCompanyName+"\nРаунд: "+roundValue+"\nВыручка: "+yCoord.ToString("0");
    // The annotation is tied to the chart's axes, so X and Y below are in data units: the round
    // number nudged right by 0.01, and the revenue value.
    chart1.Annotations.Clear();
    TextAnnotation t = new TextAnnotation();
    t.AxisX = chart1.ChartAreas[0].AxisX;
    t.AxisY = chart1.ChartAreas[0].AxisY;
    t.Text = "Выручка: " + yCoord.ToString("0");
    t.Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
    t.X = roundCountGoneBy + 0.01;
    t.Y = yCoord;
    chart1.Annotations.Add(t);
}
}

int yCoordCount2 = -1;
for (int j = 0; j < lstCompanyProfit.Count; j++)
{
    double roundValue = Math.Round(lstCompanyProfit[j][0], 0);                    
    double yCoord = lstCompanyProfit[j][1];

    chart1.Series[profitSeriesName].Points.AddXY(roundValue, yCoord);

    yCoordCount2++;
    

    chart1.Series[profitSeriesName].Points[yCoordCount2].MarkerStyle = MarkerStyle.Circle;
chart1.Series[profitSeriesName].Points[yCoordCount2].MarkerSize = 5;
chart1.Series[profitSeriesName].Points[yCoordCount2].MarkerColor = Color.DarkOrange;
chart1.Series[profitSeriesName].Points[yCoordCount2].MarkerBorderColor = Color.Black;
chart1.Series[profitSeriesName].Points[yCoordCount2].ToolTip = userCompanyName + "\nРаунд: " + roundValue + "\nПрибыль: " + yCoord.ToString("0");

if (roundValue == roundCountGoneBy)
{
    chart1.Series[profitSeriesName].Points[yCoordCount2].MarkerStyle = MarkerStyle.Triangle;
    chart1.Series[profitSeriesName].Points[yCoordCount2].MarkerSize = 7;
    chart1.Series[profitSeriesName].Points[yCoordCount2].MarkerColor = Color.DarkOrange;
    chart1.Series[profitSeriesName].Points[yCoordCount2].MarkerBorderColor = Color.Black;
    chart1.Series[profitSeriesName].Points[yCoordCount2].ToolTip = userCompanyName+"\nРаунд: "+roundValue+"\nПрибыль: "+yCoord.ToString("0");
    TextAnnotation t = new TextAnnotation();
    t.AxisX = chart1.ChartAreas[0].AxisX;
    t.AxisY = chart1.ChartAreas[0].AxisY;
    t.Text = "Прибыль: " + yCoord.ToString("0");
    t.Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
    t.X = roundCountGoneBy + 0.01;
    // Lifts the profit annotation by a tenth of the power of ten below the axis maximum so it does
    // not sit on the revenue point. For example, a maximum of 45000 gives 10^4 / 10 = 1000. A
    // maximum of 0 makes the logarithm negative infinity, so the offset is 0.
    double t1 = Math.Truncate(Math.Log10(Math.Abs(plotAxisYMaximum)));
    t.Y = yCoord + Math.Pow(10.0, t1)/10.0;
    chart1.Annotations.Add(t);
}
}
// The border width is set once, after all profit points have been added.
chart1.Series[profitSeriesName].BorderWidth = 2;
}

/// <summary>
/// Draws horizontal bars of the last completed round's prices for players in the user's region,
/// adds a gray bar for the region's average price, and sorts all bars by value.
/// </summary>
private void DrawChartLastPrices(){
string userName = AppCtrl.CurrentLoggedInUserName;
string userCompanyName = GetCompanyNameByCompoundName(userName); 
string userRegion = GetRegionNameByCompoundName(userName);
int roundCountGoneBy = AppCtrl.CurrentRoundNumber - 1;
double maxPriceInRegion = GameModel.GetMaxMetricInRegionAtRound(roundCountGoneBy, "Price", userRegion, _lstGameData);
double regionAveragePrice = GameModel.GetMeanRegionMetricAtRound("Price", userRegion, roundCountGoneBy, _lstGameData);
// The value axis ends 30% above the region's highest price, leaving room for labels beside the
// longest bar. The axis itself is hidden, so the labels carry the numbers.
chart1.ChartAreas[0].AxisY.Maximum = maxPriceInRegion*1.3;
chart1.ChartAreas[0].AxisY.Enabled = AxisEnabled.False;
List<string> playerNames = GameModel.GetPlayersNamesAtRound(_lstGameData, roundCountGoneBy);


SetChartParameters(chart1, false, _chrtTitleLastPrices);

chart1.Series.Clear();
chart1.Annotations.Clear();

chart1.Series.Add("Next Round Prices");
chart1.Series["Next Round Prices"].ChartType = SeriesChartType.Bar;
chart1.Series["Next Round Prices"].IsVisibleInLegend = false;

int yCoordCount = -1;
for (int i = 0; i < playerNames.Count; i++)
{
    string playerName = playerNames[i];
    string playerNameForCharts = GetFirmNameForCharts(playerName);
    if (CheckUserBelongsToCurrentPlayerRegion(playerName, userName))
    {
        List<double[]> lstPlayerPricesAllRounds = GameModel.GetMetricValuesAllRounds(playerName, "Price", _lstGameData);
        for (int j = 0; j < lstPlayerPricesAllRounds.Count; j++)
        {
            if (lstPlayerPricesAllRounds[j][0] == roundCountGoneBy)
            {
                double value = lstPlayerPricesAllRounds[j][1];
                // Bars are drawn at 90% of the price while the label shows the true price. For
                // example, a price of 200 gives a bar of length 180 labeled "200".
                chart1.Series["Next Round Prices"].Points.AddXY(playerNameForCharts, value * 0.9);
                yCoordCount++;
                chart1.Series["Next Round Prices"].Points[yCoordCount].Label = value.ToString("0");
                chart1.Series["Next Round Prices"].Points[yCoordCount].Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
                chart1.Series["Next Round Prices"].Points[yCoordCount].Color = GetPlayerSeriesColor(i);
                chart1.Series["Next Round Prices"]["LabelStyle"] = "Right";
                break;
            }
        }
    }
}

// Moves the index past the last player bar, so it addresses the average bar added next.
yCoordCount++;

chart1.Series["Next Round Prices"].ChartType = SeriesChartType.Bar;
chart1.Series["Next Round Prices"].Points.AddXY("Среднее", regionAveragePrice * 0.9);
chart1.Series["Next Round Prices"].Points[yCoordCount].Label = regionAveragePrice.ToString("0");
chart1.Series["Next Round Prices"].Points[yCoordCount].Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
chart1.Series["Next Round Prices"].Points[yCoordCount].Color = Color.DarkGray;
// Sorts all bars, the average included, in ascending order of their plotted values. Every bar uses
// the same 0.9 scaling, so the order matches the true prices.
chart1.DataManipulator.Sort(PointSortOrder.Ascending, chart1.Series["Next Round Prices"]);
}

#endregion charts


/// <summary>
/// Returns true when the price text box is empty or no technology is selected. Convert.ToString
/// turns a null selection into an empty string, so a missing selection also counts as missing
/// input.
/// </summary>
private bool CheckMissingUserInput()
{
    if (toolStrip1.Items["txtPrice"].Text == "" )
    {
    return true;
    }
    string technologyName = Convert.ToString((toolStrip1.Items["cmbxTechnology"] as ToolStripComboBox).SelectedItem);
    if (technologyName == "" )
    {
    return true;
    }
    return false;
    }

}
}
