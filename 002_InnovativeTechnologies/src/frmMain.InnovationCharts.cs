/*
 * Builds the two charts drawn on chart1 for the logged-in player's region: marketing activity and
 * spending, and the spread of innovation sales along a demand curve. Both drawing methods treat
 * the current round minus one as the last finished round, clear chart1's series and annotations,
 * and read every value from _lstGameData through GameModel. Players are walked from last to first,
 * and each player's series holds the running total of players 0..i in the region, so the series
 * added first is the region total. DrawChartInnovationDiffusion calls AddLifecycleMomentsToChart
 * after clearing, which shades one zone per entry in _lcStages under the sales data.
 */
using GameModelLib;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Settings;

namespace InnovativeTechnologies
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Adds a name label, a dashed vertical boundary line at EndMoment, and a shaded Range band
        /// from StartMoment to EndMoment spanning 0..maxChartY for each lifecycle stage. Stage
        /// names must be distinct and must not match other series names, because each name becomes
        /// a series key. maxChartY is the axis top and deltaRangeY is the visible height.
        /// </summary>
        private void AddLifecycleMomentsToChart(Chart chart, double maxChartY, double deltaRangeY)
        {
            // Fraction of deltaRangeY used to pull labels in from the top or bottom edge. With
            // maxChartY = deltaRangeY = 300 it gives an offset of 0.6.
            var labelMarginShare = 0.002;
            // Each zone starts transparent and gets its colour in the loop below. The order of the
            // zones follows _lcStages.
            var arrLcStageZones = _lcStages.Select(lcStage => new LifecycleStageZone(lcStage, Color.Transparent)).ToArray();
            for (var i = 0; i <= arrLcStageZones.Length - 1; i++)
            {
                // The alpha grows by 32 per stage (32, 64, 96, ...), so later stages get a more
                // opaque shade of the same light blue.
                arrLcStageZones[i].ZoneColor = Color.FromArgb(32 * (i + 1), Color.FromArgb(94, 206, 255)); //94-206-255
            }

            var txtAnnotFontSize = 9;
            var txtAnnotFontName = "Arial Narrow";
            var txtAnnotFontStyle = FontStyle.Regular;
            var txtAnnotColor = Color.FromArgb(0, 90, 130);
            for (var ix = 0; ix < arrLcStageZones.Length; ix++)
            {
                var txtAnnot = new TextAnnotation();
                if (ix == 0)
                {
                    // The first stage gets a centred label only when it lasts at least 4 rounds
                    // past round 1. Otherwise its label sits just right of round 1 at the top of
                    // the chart.
                    if (arrLcStageZones[ix].Stage.EndMoment - 1.0 >= 4)
                    {
                        txtAnnot.AxisX = chart.ChartAreas[0].AxisX;
                        txtAnnot.AxisY = chart.ChartAreas[0].AxisY;
                        txtAnnot.Text = arrLcStageZones[ix].Stage.Name;
                        txtAnnot.Font = new Font(txtAnnotFontName, txtAnnotFontSize, txtAnnotFontStyle);
                        txtAnnot.ForeColor = txtAnnotColor;
                        // Centres the label between round 1 and EndMoment and moves it left by one
                        // round to allow for the text width. For example, EndMoment 7 gives
                        // (1+7)/2 - 1 = 3.
                        txtAnnot.X = (1 + arrLcStageZones[ix].Stage.EndMoment)/2.0 - 1;
                        // The label is placed near the bottom, not the top: with maxChartY 300 and
                        // deltaRangeY 300, Y = 300 - 300*0.998 = 0.6.
                        txtAnnot.Y = maxChartY - deltaRangeY*(1 - labelMarginShare);
                        chart.Annotations.Add(txtAnnot);
                    }
                    else
                    {
                        var txtAnnot1 = new TextAnnotation();
                        txtAnnot1.AxisX = chart.ChartAreas[0].AxisX;
                        txtAnnot1.AxisY = chart.ChartAreas[0].AxisY;
                        txtAnnot1.Text = arrLcStageZones[ix].Stage.Name;
                        txtAnnot1.Font = new Font(txtAnnotFontName, txtAnnotFontSize, txtAnnotFontStyle);
                        txtAnnot1.ForeColor = txtAnnotColor;
                        // A short first stage has no room for a centred label, so the label is
                        // pinned just past round 1.
                        txtAnnot1.X = 1.025;
                        txtAnnot1.Y = maxChartY - deltaRangeY*labelMarginShare;
                        chart.Annotations.Add(txtAnnot1);
                    }


                    // Draws the dashed boundary as a two-point line at x = EndMoment, from the
                    // bottom of the visible range to maxChartY.
                    chart.Series.Add(arrLcStageZones[ix].Stage.Name);
                    chart.Series[arrLcStageZones[ix].Stage.Name].ChartType = SeriesChartType.Line;
                    chart.Series[arrLcStageZones[ix].Stage.Name].BorderWidth = 1;
                    chart.Series[arrLcStageZones[ix].Stage.Name].Color = Color.DarkGray;
                    chart.Series[arrLcStageZones[ix].Stage.Name].BorderDashStyle = ChartDashStyle.Dash;
                    chart.Series[arrLcStageZones[ix].Stage.Name].IsVisibleInLegend = false;
                    chart.Series[arrLcStageZones[ix].Stage.Name].Points.AddXY(arrLcStageZones[ix].Stage.EndMoment,
                        maxChartY - deltaRangeY);
                    chart.Series[arrLcStageZones[ix].Stage.Name].Points.AddXY(arrLcStageZones[ix].Stage.EndMoment,
                        maxChartY);
                }
                else if (ix == 1)
                {
                    txtAnnot.AxisX = chart.ChartAreas[0].AxisX;
                    txtAnnot.AxisY = chart.ChartAreas[0].AxisY;
                    txtAnnot.Text = arrLcStageZones[ix].Stage.Name;
                    txtAnnot.Font = new Font(txtAnnotFontName, txtAnnotFontSize, txtAnnotFontStyle);
                    txtAnnot.ForeColor = txtAnnotColor;
                    // The second stage's label shifts left by only half a round. For example,
                    // StartMoment 7 and EndMoment 15 give 11 - 0.5 = 10.5.
                    txtAnnot.X = (arrLcStageZones[ix].Stage.StartMoment + arrLcStageZones[ix].Stage.EndMoment)/2.0 - 0.5;
                    txtAnnot.Y = maxChartY - deltaRangeY*labelMarginShare;
                    chart.Annotations.Add(txtAnnot);

                    chart.Series.Add(arrLcStageZones[ix].Stage.Name);
                    chart.Series[arrLcStageZones[ix].Stage.Name].ChartType = SeriesChartType.Line;
                    chart.Series[arrLcStageZones[ix].Stage.Name].BorderWidth = 1;
                    chart.Series[arrLcStageZones[ix].Stage.Name].Color = Color.DarkGray;
                    chart.Series[arrLcStageZones[ix].Stage.Name].BorderDashStyle = ChartDashStyle.Dash;
                    chart.Series[arrLcStageZones[ix].Stage.Name].IsVisibleInLegend = false;
                    chart.Series[arrLcStageZones[ix].Stage.Name].Points.AddXY(arrLcStageZones[ix].Stage.EndMoment,
                        maxChartY - deltaRangeY);
                    chart.Series[arrLcStageZones[ix].Stage.Name].Points.AddXY(arrLcStageZones[ix].Stage.EndMoment,
                        maxChartY);
                }
                else
                {
                    txtAnnot.AxisX = chart.ChartAreas[0].AxisX;
                    txtAnnot.AxisY = chart.ChartAreas[0].AxisY;
                    txtAnnot.Text = arrLcStageZones[ix].Stage.Name;
                    txtAnnot.Font = new Font(txtAnnotFontName, txtAnnotFontSize, txtAnnotFontStyle);
                    txtAnnot.ForeColor = txtAnnotColor;
                    // Later stages shift left by a full round, so with the same 7..15 span the
                    // label lands at 10.
                    txtAnnot.X = (arrLcStageZones[ix].Stage.StartMoment + arrLcStageZones[ix].Stage.EndMoment)/2.0 - 1;
                    txtAnnot.Y = maxChartY - deltaRangeY*labelMarginShare;
                    chart.Annotations.Add(txtAnnot);

                    chart.Series.Add(arrLcStageZones[ix].Stage.Name);
                    chart.Series[arrLcStageZones[ix].Stage.Name].ChartType = SeriesChartType.Line;
                    chart.Series[arrLcStageZones[ix].Stage.Name].BorderWidth = 1;
                    chart.Series[arrLcStageZones[ix].Stage.Name].Color = Color.DarkGray;
                    chart.Series[arrLcStageZones[ix].Stage.Name].BorderDashStyle = ChartDashStyle.Dash;
                    chart.Series[arrLcStageZones[ix].Stage.Name].IsVisibleInLegend = false;
                    chart.Series[arrLcStageZones[ix].Stage.Name].Points.AddXY(arrLcStageZones[ix].Stage.EndMoment,
                        maxChartY - deltaRangeY);
                    chart.Series[arrLcStageZones[ix].Stage.Name].Points.AddXY(arrLcStageZones[ix].Stage.EndMoment,
                        maxChartY);
                }


                // The shaded band is a Range series with two points. Each point carries a low of 0
                // and a high of maxChartY, so the band fills the stage's full height between
                // StartMoment and EndMoment.
                chart.Series.Add(arrLcStageZones[ix].Stage.Name + " Range");
                chart.Series[arrLcStageZones[ix].Stage.Name + " Range"].ChartType = SeriesChartType.Range;
                chart.Series[arrLcStageZones[ix].Stage.Name + " Range"].Color = arrLcStageZones[ix].ZoneColor;
                chart.Series[arrLcStageZones[ix].Stage.Name + " Range"].BorderDashStyle = ChartDashStyle.Dash;
                chart.Series[arrLcStageZones[ix].Stage.Name + " Range"].IsVisibleInLegend = false;
                chart.Series[arrLcStageZones[ix].Stage.Name + " Range"].Points.AddXY(arrLcStageZones[ix].Stage.StartMoment,
                    0, maxChartY);
                chart.Series[arrLcStageZones[ix].Stage.Name + " Range"].Points.AddXY(arrLcStageZones[ix].Stage.EndMoment,
                    0, maxChartY);
            }
        }


        /// <summary>
        /// Draws marketing activity on the secondary axis as running shares per player, adds a
        /// normalised forecast for the rounds that are not yet played, and shows the current
        /// player's marketing spend as columns on the main axis.
        /// </summary>
        private void DrawChartMarketingExpenditures()
        {
            string strCurrentUserNm = AppCtrl.CurrentLoggedInUserName;
            var strPlayerFirmName = this.GetFirmNameForCharts(strCurrentUserNm);
            var strRegion = GetRegionNameByCompoundName(strCurrentUserNm);

            // The round that has just finished, which is one less than the round the application
            // reports as current.
            var roundNumber = AppCtrl.CurrentRoundNumber - 1;
            var lstPlayers = GameModel.GetPlayersNamesAtRound(_lstGameData, roundNumber);

            // chart properties setting
            chart1.ChartAreas[0].AxisX.Minimum = 1;
            // The X axis runs to GameSettings.MaxQRounds, while the forecast band and the text
            // below use MaxQScenarioRounds.
            chart1.ChartAreas[0].AxisX.Maximum = GameSettings.MaxQRounds;
            // The secondary axis holds shares and normalised forecasts, which are meant to lie
            // between 0 and 1.
            chart1.ChartAreas[0].AxisY2.Maximum = 1;

            SetChartParameters(chart1, true, _chrtTitleMarketingExpenditures,
                axisXTitle: "Раунды",
                mainAxisYTitle: "Затраты на маркетинг",
                secondaryAxisYTitle: "Маркетинговая активность");

            // Clears the old series and annotations first, because series are added by name and a
            // leftover name would clash on the next Add.
            chart1.Series.Clear();
            chart1.Annotations.Clear();


            // Marketing gains for individual players
            var lstPlayerMarketingCost =
                GameModel.GetMetricValuesAllRounds(AppCtrl.CurrentLoggedInUserName, "MarketingCost",
                    _lstGameData);

            // Walks players from last to first. The series for player i holds the total of players
            // 0..i, so the first series added is the full region total and each later one is a
            // smaller part of it.
            for (var i = lstPlayers.Count - 1; i >= 0; i--)
            {
                var strPlayerName = lstPlayers[i];
                var strFirmName = this.GetFirmNameForCharts(strPlayerName);

                // Only players in the logged-in player's region get a series.
                if (this.CheckUserBelongsToCurrentPlayerRegion(strPlayerName, strCurrentUserNm))
                {
                    var strPlayerColumnName = strFirmName + ": Доля в маркетинге";

                    chart1.Series.Add(strPlayerColumnName);
                    chart1.Series[strPlayerColumnName].ChartType = SeriesChartType.SplineArea;
                    chart1.Series[strPlayerColumnName].YAxisType = AxisType.Secondary;

                    // The loops below read the MarketingMemory lists of other players at the same
                    // position ix. This assumes every player's list covers the same rounds in the
                    // same order.
                    var lstMetric = GameModel.GetMetricValuesAllRounds(strPlayerName,
                        "MarketingMemory", _lstGameData);

                    // For each past round, the plotted value is the running total of
                    // MarketingMemory for players 0..i in the region, divided by the region total
                    // for that round.
                    for (var ix = 0; ix < lstMetric.Count; ix++)
                    {
                        var round = (int) lstMetric[ix][0];
                        double metricValueInFirm = 0;

                        //summerize competitors' marketing at round (roundNumber-1)
                        for (var j = 0; j <= i; j++)
                        {
                            if (GameModel.CheckUserBelongsToCurrentPlayerRegion(lstPlayers[j],
                                AppCtrl.CurrentLoggedInUserName))
                            {
                                var tlst = GameModel.GetMetricValuesAllRounds(lstPlayers[j],
                                    "MarketingMemory", _lstGameData);
                                // Example: if players A (index 0) has 20 and B (index 1) has 30 in
                                // a region totalling 50, then B's series shows 50/50 = 1.0 and A's
                                // shows 20/50 = 0.4.
                                metricValueInFirm += tlst[ix][1];
                            }
                        }
                        var metricValueInRegion =
                            GameModel.GetMetricSumInRegionAtRound(round, "MarketingMemory",
                                strRegion, _lstGameData);
                        double metricRatio = 0;
                        // A region with no marketing memory in that round would divide by zero, so
                        // its share is plotted as 0.
                        if (metricValueInRegion != 0.0)
                        {
                            metricRatio = metricValueInFirm/metricValueInRegion;
                        }
                        else
                        {
                            metricRatio = 0.0;
                        }
                        //Add marketing gain
                        chart1.Series[strPlayerColumnName].Points.AddXY(round, metricRatio);

                        // Puts the firm name beside its point at the last finished round, on the
                        // same secondary axis.
                        if (round == roundNumber)
                        {
                            var txtAnnot = new TextAnnotation();
                            txtAnnot.AxisX = chart1.ChartAreas[0].AxisX;
                            txtAnnot.AxisY = chart1.ChartAreas[0].AxisY2;
                            txtAnnot.X = round + 0.01;
                            txtAnnot.Y = metricRatio;
                            txtAnnot.Text = strFirmName;
                            txtAnnot.Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
                            chart1.Annotations.Add(txtAnnot);
                        }
                    }

                    // Marketing forecast for individual players
                    var lstMarketingForecast = GameModel.GetMarketingForecast(strPlayerName, _lstGameData);
                    // summerize marketing forecast for all to receive common value for marketing activity
                    var dAMaxOverPeriodMarket = Double.MinValue;
                    // Finds the highest region-wide forecast total over the rounds after
                    // roundNumber. This value is the same for every player but is recalculated on
                    // each pass. If no forecast round lies past roundNumber, it stays at
                    // Double.MinValue, but the loop below then plots nothing.
                    for (var i1 = 0; i1 < lstMarketingForecast.Count; i1++)
                    {
                        var round = (int)lstMarketingForecast[i1][0];
                        if (round > roundNumber)
                        {
                            var dCommonMarketingForecast = 0.0;
                            for (var j = 0; j < lstPlayers.Count; j++)
                            {
                                if (GameModel.CheckUserBelongsToCurrentPlayerRegion(lstPlayers[j],
                                    AppCtrl.CurrentLoggedInUserName))
                                {
                                    var tlst = GameModel.GetMarketingForecast(lstPlayers[j], _lstGameData);
                                    // Forecast lists are also matched by position i1 across
                                    // players, so they must line up round by round.
                                    dCommonMarketingForecast += tlst[i1][1];
                                }
                            }
                            if (dAMaxOverPeriodMarket < dCommonMarketingForecast)
                                dAMaxOverPeriodMarket = dCommonMarketingForecast;
                        }
                    }

                    // Plots the forecast as the running total of players 0..i divided by that
                    // peak, so the full region total reaches exactly 1.0 in its peak round. For
                    // example, region totals of 40, 80 and 60 give a peak of 80, and a running
                    // total of 20 plots as 0.25.
                    for (var i2 = 0; i2 < lstMarketingForecast.Count; i2++)
                    {
                        var round = (int)lstMarketingForecast[i2][0];
                        double dMktPlayerMarketingForecast = 0.0;
                        
                        for (var j = 0; j <= i; j++)
                        {
                            // summerise competitors in this region                            
                             if (GameModel.CheckUserBelongsToCurrentPlayerRegion(lstPlayers[j],
                                AppCtrl.CurrentLoggedInUserName))
                            {                              
                                var tlst = GameModel.GetMarketingForecast(lstPlayers[j], _lstGameData);
                                dMktPlayerMarketingForecast += tlst[i2][1];
                            }
                        }
                        
                        if (round > roundNumber)
                        {
                            // A zero peak would divide by zero, so the value falls back to 0.
                            var value = (dAMaxOverPeriodMarket != 0.0) ? dMktPlayerMarketingForecast / dAMaxOverPeriodMarket : 0.0;                            
                            chart1.Series[strPlayerColumnName].Points.AddXY(round, value);
                        }
                    }
                }
            }
            // A translucent red band covering the full 0..1 share range marks the forecast period,
            // from the last finished round to the final scenario round.
            chart1.Series.Add("Marketing Forecast Range");
            chart1.Series["Marketing Forecast Range"].ChartType = SeriesChartType.Range;
            chart1.Series["Marketing Forecast Range"].Color = Color.FromArgb(50, Color.Red);
            chart1.Series["Marketing Forecast Range"].YAxisType = AxisType.Secondary;
            chart1.Series["Marketing Forecast Range"].IsVisibleInLegend = false;
            chart1.Series["Marketing Forecast Range"].Points.AddXY(roundNumber, 0.0, 1.0);
            chart1.Series["Marketing Forecast Range"].Points.AddXY(GameSettings.MaxQScenarioRounds, 0.0, 1.0);

            // The current player's own marketing spend in every round is drawn as thin columns on
            // the main Y axis.
            var playerMarketForAllPeriods = strPlayerFirmName + ": Затраты на маркетинг"; // Mkt rate for all rounds
            chart1.Series.Add(playerMarketForAllPeriods);
            chart1.Series[playerMarketForAllPeriods].ChartType = SeriesChartType.Column;
            chart1.Series[playerMarketForAllPeriods]["PointWidth"] = "0.2";
            var indx = -1;
            for (var i = 0; i < lstPlayerMarketingCost.Count; i++)
            {
                var round = (int) lstPlayerMarketingCost[i][0];
                var value = lstPlayerMarketingCost[i][1];

                chart1.Series[playerMarketForAllPeriods].Points.AddXY(round, value);
                // indx always matches the index of the point just added, so the tooltip goes on
                // that point.
                indx++;

                chart1.Series[playerMarketForAllPeriods].Points[indx].ToolTip = strPlayerFirmName + "\nРаунд: " + round + "\nЗатраты на маркетинг: " + value.ToString("0");
            }

            var annotation = new CalloutAnnotation();
            annotation.AxisX = chart1.ChartAreas[0].AxisX;
            annotation.AxisY = chart1.ChartAreas[0].AxisY2;
            // The callout's text box is placed to the left of the last finished round, with its
            // arrow pointing at (roundNumber, 0). Round 1 has less room on its left, so it uses a
            // shorter offset and a smaller font.
            if (roundNumber == 1) // if there are no previous rounds, use a smaller callout
            {
                annotation.X = roundNumber - 1.75;
                annotation.Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
            }
            else
            {
                annotation.X = roundNumber - 3.75;
                annotation.Font = new Font("Trebuchet MS", 10, FontStyle.Bold);
            }
            // A negative Y puts the text box just below the zero line of the secondary axis.
            annotation.Y = -0.15;
            annotation.AnchorX = roundNumber;
            annotation.AnchorY = 0;
            annotation.CalloutAnchorCap = LineAnchorCapStyle.Arrow;
            annotation.CalloutStyle = CalloutStyle.Rectangle;
            annotation.LineColor = Color.DarkSlateBlue;
            annotation.Text = "Предыдущий раунд:  " + roundNumber;
            annotation.ForeColor = Color.DarkSlateGray;

            chart1.Annotations.Add(annotation);

            // The forecast heading is shown only when more than 6 rounds remain, so it has room to
            // fit. It is centred between roundNumber and the last scenario round and moved two
            // rounds left.
            if (GameSettings.MaxQScenarioRounds-roundNumber>6)
            {
                var txtAnnot = new TextAnnotation();
                txtAnnot.AxisX = chart1.ChartAreas[0].AxisX;
                txtAnnot.AxisY = chart1.ChartAreas[0].AxisY2;
                txtAnnot.X = (roundNumber + GameSettings.MaxQScenarioRounds)/2.0 - 2;
                txtAnnot.Y = 0.7;
                txtAnnot.Text = "Прогноз маркетинговой \nактивности";
                txtAnnot.Font = new Font("Trebuchet MS", 16, FontStyle.Bold);
                txtAnnot.ForeColor = Color.MediumVioletRed;
                chart1.Annotations.Add(txtAnnot);
            }
        }

        /// <summary>
        /// Draws each region player's sales as stacked-looking running-total areas over the
        /// lifecycle zones. It also adds the region's sales total and the demand curve, shades the
        /// forecast period, and annotates the last finished round with markers and callouts.
        /// </summary>
        private void DrawChartInnovationDiffusion()
        {
            string strCurrentUserNm = AppCtrl.CurrentLoggedInUserName;
            string strPlayerCompanyName = this.GetCompanyNameByCompoundName(strCurrentUserNm);
            var strRegion = GetRegionNameByCompoundName(strCurrentUserNm);

            var roundNumber = AppCtrl.CurrentRoundNumber - 1;
            var lstPlayers = GameModel.GetPlayersNamesAtRound(_lstGameData, roundNumber);

            lstPlayers = GameModel.GetPlayersNamesAtRound(_lstGameData, roundNumber);

            var xTitle = AppCtrl.ResString("axisTitleRounds");
            var yTitle =AppCtrl.ResString("axisTitleSalesInUnits");


            // The false argument passes a different setup to SetChartParameters than the marketing
            // chart uses; this chart passes no secondary axis title.
            SetChartParameters(chart1, false, _chrtTitleInnovationDiffusion, axisXTitle: xTitle, mainAxisYTitle: yTitle);

            // Clearing must happen before AddLifecycleMomentsToChart, or the zones and stage
            // labels it adds would be removed.
            chart1.Series.Clear();
            chart1.Annotations.Clear();

            chart1.ChartAreas[0].AxisX.Minimum = 1;
            chart1.ChartAreas[0].AxisX.Maximum = GameSettings.MaxQScenarioRounds;

            var yAxislMinimum = 0.0;
            // The Y axis gets half as much room again above the highest demand value, which leaves
            // space for the stage labels and callouts.
            var yAxislMaximum = 1.5 * GameModel.GetMaximumDifferentialDemand(GameSettings.MaxQScenarioRounds);
            var yAxisDelta = yAxislMaximum - yAxislMinimum;

            // With a minimum of 0, deltaRangeY equals the axis maximum, so the stage bands and
            // boundary lines cover the whole plot height.
            AddLifecycleMomentsToChart(chart1, yAxislMaximum, yAxisDelta);
            chart1.ChartAreas[0].AxisY.Maximum = yAxislMaximum;

            // Sales for individual companies
            for (var i = lstPlayers.Count - 1; i >= 0; i--)
            {
                string strPlayerName = lstPlayers[i];
                var strFirmName = this.GetFirmNameForCharts(strPlayerName);

                if (this.CheckUserBelongsToCurrentPlayerRegion(strPlayerName, strCurrentUserNm))
                {
                    var lstMetric = GameModel.GetMetricValuesAllRounds(strPlayerName,
                        "Sales", _lstGameData);
                    //Add seriess                   
                    chart1.Series.Add(strFirmName);
                    // Areas are added from the largest running total to the smallest, so each
                    // player's band is the gap between its total and the next smaller one.
                    chart1.Series[strFirmName].ChartType = SeriesChartType.Area;
                    // The logged-in player's own area gets a thick red outline so it can be told
                    // apart from the others.
                    if ((strPlayerName == AppCtrl.CurrentLoggedInUserName))
                    {
                        chart1.Series[strFirmName].BorderColor = Color.Red;
                        chart1.Series[strFirmName].BorderWidth = 3;
                    }
                    // The colour is chosen by the player's position in lstPlayers, so the same
                    // player keeps the same colour while the list order stays the same.
                    chart1.Series[strFirmName].Color = GetPlayerSeriesColor(i);

                    for (var j = 0; j < lstMetric.Count; j++)
                    {
                        var round = (int) lstMetric[j][0];
                        double value = 0;

                        //summerize competitors' sales
                        for (var k = 0; k <= i; k++)
                        {
                            // Here the region test compares each earlier player with the player
                            // whose series is being built, not with the logged-in user.
                            if (this.CheckUserBelongsToCurrentPlayerRegion(lstPlayers[k], strPlayerName))
                            {
                                var tlst = GameModel.GetMetricValuesAllRounds(lstPlayers[k],
                                    "Sales", _lstGameData);
                                // Sales lists are read by position j across players, so they must
                                // cover the same rounds in the same order.
                                value += tlst[j][1];
                            }
                        }

                        if (round >= 1)
                        {
                            //Try to plot a chart from the 1st game round, don't take into account metric value for game round 0
                            chart1.Series[strFirmName].Points.AddXY(round, value);
                        }
                    }
                }
            }


            // The region's total sales per round, from round 1 to the last finished round, drawn
            // as a thick dark red line.
            var strAllCompetitors = AppCtrl.ResString("strAllCompetitors");
            
            // Summarized sales of all companies
            chart1.Series.Add(strAllCompetitors);
            chart1.Series[strAllCompetitors].ChartType = SeriesChartType.Line;
            chart1.Series[strAllCompetitors].BorderWidth = 3;
            chart1.Series[strAllCompetitors].ShadowColor = Color.DarkGray;
            chart1.Series[strAllCompetitors].ShadowOffset = 0;
            chart1.Series[strAllCompetitors].Color = Color.DarkRed;
            // This second BorderWidth assignment replaces the 3 set above, so the line is drawn 4
            // wide.
            chart1.Series[strAllCompetitors].BorderWidth = 4;

            //Fill in previous rounds' data
            var indx = -1;
            // Round 0 is skipped here as well, matching the area series, which begin at round 1.
            for (var i = 1; i <= roundNumber; i++)
            {
                var roundValue = GameModel.GetSalesMetricSumAtRoundByRegion(
                    "Sales", strCurrentUserNm, i, _lstGameData);
                chart1.Series[strAllCompetitors].Points.AddXY(i, roundValue);
                indx++;
            }

            // The demand curve for every scenario round, including future ones, taken from
            // GameModel and drawn in yellow.
            var strInnovationLifecycleCurve = AppCtrl.ResString("strInnovationLifecycleCurve");

            chart1.Series.Add(strInnovationLifecycleCurve);
            chart1.Series[strInnovationLifecycleCurve].ChartType = SeriesChartType.Line;
            chart1.Series[strInnovationLifecycleCurve].BorderWidth = 3;
            chart1.Series[strInnovationLifecycleCurve].ShadowColor = Color.DarkGray;
            chart1.Series[strInnovationLifecycleCurve].ShadowOffset = 1;
            chart1.Series[strInnovationLifecycleCurve].Color = Color.Yellow;

            chart1.ChartAreas[0].AxisX.LabelStyle.Font = new Font("Trebuchet MS", 6);

            for (var i = 1; i <= GameSettings.MaxQScenarioRounds; i++)
            {
                chart1.Series[strInnovationLifecycleCurve].Points.AddXY(i,
                    GameModel.GetDifferentialDemandInRegion(i));
            }

            // Range series (transparent background)
            chart1.Series.Add("Innovation Forecast Range");
            chart1.Series["Innovation Forecast Range"].IsVisibleInLegend = false;
            chart1.Series["Innovation Forecast Range"].ChartType = SeriesChartType.Range;
            chart1.Series["Innovation Forecast Range"].Color = Color.FromArgb(50, Color.Red);

            // The forecast band runs from the last finished round to the end of the scenario and
            // spans the full Y range.
            chart1.Series["Innovation Forecast Range"].Points.AddXY(roundNumber, 0, yAxislMaximum);
            chart1.Series["Innovation Forecast Range"].Points.AddXY(GameSettings.MaxQScenarioRounds, 0, yAxislMaximum);



            if (GameSettings.MaxQScenarioRounds - roundNumber>6)
            {
                var annForecastText = AppCtrl.ResString("annTextInnovationForecast");

                var txtAnnot = new TextAnnotation();
                txtAnnot.AxisX = chart1.ChartAreas[0].AxisX;
                txtAnnot.AxisY = chart1.ChartAreas[0].AxisY;
                txtAnnot.X = (roundNumber + GameSettings.MaxQScenarioRounds) / 2.0 - 1;
                // Places the forecast heading at 80% of the axis height. It is shown only when
                // more than 6 rounds remain, for the same reason as in the marketing chart.
                txtAnnot.Y = (0 + yAxislMaximum) * 0.8;
                txtAnnot.Text = annForecastText;
                txtAnnot.Font = new Font("Trebuchet MS", 16, FontStyle.Bold);
                txtAnnot.ForeColor = Color.MediumVioletRed;
                chart1.Annotations.Add(txtAnnot);
            }

            // Round Data
            chart1.Series.Add("Player Markers");
            chart1.Series["Player Markers"].ChartType = SeriesChartType.Point;
            chart1.Series["Player Markers"].MarkerStyle = MarkerStyle.Triangle;
            chart1.Series["Player Markers"].MarkerSize = 7;
            chart1.Series["Player Markers"].MarkerBorderColor = Color.Black;
            chart1.Series["Player Markers"].MarkerColor = Color.DarkOrange;
            chart1.Series["Player Markers"].IsVisibleInLegend = false;

            var pointIndx = -1;
            // Adds one marker per region player at the last finished round. Players from other
            // regions add no point, so pointIndx, not i, gives the index of the point just added.
            for (var i = 0; i < lstPlayers.Count; i++)
            {
                double value = 0;
                var playerName = lstPlayers[i];
                if (this.CheckUserBelongsToCurrentPlayerRegion(playerName, strCurrentUserNm))
                {
                    var strFirmName = this.GetFirmNameForCharts(playerName);
                    var playerSales = GameModel.GetMetricAtRound("Sales", roundNumber, playerName, _lstGameData);
                    var playerMarketShare = GameModel.GetMetricAtRound("MarketShare", roundNumber, playerName,
                        _lstGameData);


                    // The marker's height is the running total of players 0..j, which puts it on
                    // the top edge of that player's area. Its label and tooltip show the player's
                    // own sales, not the total.
                    for (var j = 0; j <= i; j++)
                    {
                        if (this.CheckUserBelongsToCurrentPlayerRegion(lstPlayers[j], playerName))
                        {
                            value += GameModel.GetMetricAtRound("Sales", roundNumber, lstPlayers[j], _lstGameData);
                        }
                    }


                    chart1.Series["Player Markers"].Points.AddXY(roundNumber, value);
                    pointIndx++;

                    var tooltipRound = AppCtrl.ResString("tooltipRound");
                    var tooltipSales = AppCtrl.ResString("tooltipSales");
                    var tooltipMarketShare = AppCtrl.ResString("tooltipMarketShare");
                    chart1.Series["Player Markers"].Points[pointIndx].ToolTip = strFirmName + "\n" + tooltipRound + ": " +
                                                                                roundNumber + "\n" + tooltipSales + ": " +
                                                                                playerSales.ToString("0") + "\n" + tooltipMarketShare + ": " + playerMarketShare.ToString("0.00%");
                    var pointLblMarketShare = AppCtrl.ResString("pointLblMarketShare");
                    chart1.Series["Player Markers"].Points[pointIndx].Label = strFirmName + ": " + playerSales.ToString("0") + "\n" + pointLblMarketShare+ ": " + playerMarketShare.ToString("0.00%");

                    chart1.Series["Player Markers"].Points[pointIndx]["LabelStyle"] = "Right";
                    chart1.Series["Player Markers"].Points[pointIndx].Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
                }
            }

            var annDemandText = AppCtrl.ResString("annTextDemandForInnovation");
            // Arrows to annotate points
            var annotation = new CalloutAnnotation();
            annotation.AxisX = chart1.ChartAreas[0].AxisX;
            annotation.AxisY = chart1.ChartAreas[0].AxisY;
            // The demand callout points at the curve 8 rounds before the end of the scenario, with
            // its text box 1.25 rounds to the left.
            annotation.X = GameSettings.MaxQScenarioRounds - 8 - 1.25;
            // The text box is raised by a quarter of the power of ten just below the axis maximum.
            // For example, a maximum of 3000 gives log10 of about 3.48, truncated to 3, so the box
            // is raised by 0.25 * 1000 = 250.
            annotation.Y = GameModel.GetDifferentialDemandInRegion(GameSettings.MaxQScenarioRounds - 8) +
                           0.25*Math.Pow(10, Math.Truncate(Math.Log10(yAxislMaximum)));
            annotation.AnchorX = GameSettings.MaxQScenarioRounds - 8;
            annotation.AnchorY = GameModel.GetDifferentialDemandInRegion(GameSettings.MaxQScenarioRounds - 8);
            annotation.CalloutAnchorCap = LineAnchorCapStyle.Arrow;
            annotation.CalloutStyle = CalloutStyle.Rectangle;
            annotation.LineColor = Color.DarkSlateBlue;
            annotation.Text = annDemandText;
            annotation.Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
            annotation.ForeColor = Color.DarkSlateGray;
            chart1.Annotations.Add(annotation);

            // total sales in previous round annotation
            var salesSum = GameModel.GetSalesMetricSumAtRoundByRegion("Sales",strCurrentUserNm, roundNumber, _lstGameData);
            var annSalesSummaryText = AppCtrl.ResString("annTextSalesSummary");
            var annotation2 = new CalloutAnnotation();
            annotation2.AxisX = chart1.ChartAreas[0].AxisX;
            annotation2.AxisY = chart1.ChartAreas[0].AxisY;
            annotation2.X = roundNumber + 1.25;
            annotation2.Y = GameModel.GetDifferentialDemandInRegion(roundNumber) + 0.25 * Math.Pow(10, Math.Truncate(Math.Log10(yAxislMaximum)));
            annotation2.AnchorX = roundNumber;
            annotation2.AnchorY = GameModel.GetDifferentialDemandInRegion(roundNumber);
            annotation2.CalloutAnchorCap = LineAnchorCapStyle.Arrow;
            annotation2.CalloutStyle = CalloutStyle.Rectangle;
            annotation2.LineColor = Color.DarkSlateBlue;
            annotation2.Text = annSalesSummaryText + ": " + salesSum.ToString("0");
            annotation2.Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
            annotation2.ForeColor = Color.DarkSlateGray;
            chart1.Annotations.Add(annotation2);

            // Legend items in series order
            chart1.Legends[0].LegendItemOrder = LegendItemOrder.SameAsSeriesOrder;
        }
    }
}
