/*
 * Builds a three-panel chart in chart1 for the logged-in player at the current round. It draws
 * from the credit-history lists in a TechnologiesUsageChartSettings and from the form's technology
 * list and game data. The large left panel gives each technology a row, numbered by its index in
 * _allTechnologies plus one, and plots against rounds: a demand curve on a hidden secondary axis,
 * lifecycle lines, usage and credit bands, forecast bands, markers and text annotations. The upper
 * right panel plots R&D cost against resultativity, split at the disruption threshold, and the
 * lower right panel plots payback against unit economy. The areas and titles must exist before
 * their axes and series are configured. Several series address points by position, so points must
 * be added in the order the loops run.
 */
using GameModelLib;
using PriceEquilibriumLib;
using Settings;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml.Linq;

namespace InnovativeTechnologies
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Produces no return value; all output goes into chart1's areas, titles, series and
        /// annotations. Every credit item's technology name must appear in _allTechnologies,
        /// because the index found by name sets the row and is also used to index that array
        /// directly.
        /// </summary>
        private void DrawChartTechnologiesUsage(TechnologiesUsageChartSettings chartSettings)
        {
            int currRound = AppCtrl.CurrentRoundNumber;
            // Profit and market share in the summary are read at the previous round, while debt
            // and the marker column use the current round.
            int prevRound = currRound - 1;
            string playerName = AppCtrl.CurrentLoggedInUserName;
            // Round 2 is treated as the first chart, and the payback panel then gets an empty
            // placeholder point to keep its point indexes aligned.
            bool firstRoundChart = (currRound == 2);

            // The base technology is dropped from all three credit lists, so it gets no bands,
            // markers or panel points. It stays in _allTechnologies, so allTechCount below still
            // counts it.
            TechnologyCreditHistoryItem[] technologiesCreditUsingBefore = chartSettings.TechCreditItemsUsedBefore.Where(tech => tech.TechnologyName != GameSettings.BaseTechnologyName).ToArray();
            TechnologyCreditHistoryItem[] technologiesCreditUnused = chartSettings.TechCreditItemsUnused.Where(tech => tech.TechnologyName != GameSettings.BaseTechnologyName).ToArray();
            TechnologyCreditHistoryItem[] technologiesCreditForecasted = chartSettings.TechCreditItemsForecasted.Where(tech => tech.TechnologyName != GameSettings.BaseTechnologyName).ToArray();

            var techPaymentPlan = chartSettings.TechPaymentPlanCurrPlayerA.Clone();

            int inUseCount = technologiesCreditUsingBefore.Length;
            int unusedCount = technologiesCreditUnused.Length;
            int forecastCount = technologiesCreditForecasted.Length;
            // Includes the base technology, and it sets the height of the row panel. With 8
            // technologies the rows run from 1 to 8.
            int allTechCount = _allTechnologies.Length;  
            int maxQRounds = GameSettings.MaxQRounds;
            string[] allPlayersName = _lstGameData[0].PlayerAnswers.Where(ans => ans.Type == "Player").Select(player => player.PlayerName).ToArray();

            // Kept parallel to _allTechnologies, so Array.IndexOf on a name gives the same index
            // in both arrays. That index is what techNo holds in every loop below.
            string[] allTech = _allTechnologies.Select(tech => tech.Name).ToArray();
            string currPlayerTechnology = GameModel.GetPlayerTechnologyName(playerName, currRound, _lstGameData);
            int currPlayerTechInd = Array.IndexOf(allTech, currPlayerTechnology);

            SetChartParameters(chart1, true, "", "Раунды", "Технологии", "Кривая жизненного цикла");

            // Clearing the areas lets the same three area names be added again on every redraw
            // instead of colliding with the areas left from the previous call.
            chart1.Legends.Clear();
            chart1.ChartAreas.Clear();

            string chartAreaTechnologiesUsageName = "TechnologiesUsage";
            string chartAreaTechnologiesMarketName = "TechnologiesMarket";
            string chartAreaAlternativeTechnologiesName = "AlternativeTechnologies";

            // The usage area is added first. Series below that never set ChartArea fall into the
            // chart's default area, which is this first one, so changing the add order would move
            // them.
            chart1.ChartAreas.Add(chartAreaTechnologiesUsageName);
            chart1.ChartAreas.Add(chartAreaTechnologiesMarketName);
            chart1.ChartAreas.Add(chartAreaAlternativeTechnologiesName);
            
            string titleChartAreaTechnologiesUsage = AppCtrl.ResString("titleChartAreaTechnologiesUsage");
            string titleChartAreaTechnologiesMarket = AppCtrl.ResString("titleChartAreaTechnologiesMarket");
            string titleChartAreaAlternativeTechnologies = AppCtrl.ResString("titleChartAreaAlternativeTechnologies");

            // Only the usage area passes true and leaves its axis captions empty. The two right
            // panels get localized captions for their X and Y axes.
            SetChartAreaParameters(chart1, chartAreaTechnologiesUsageName, true, titleChartAreaTechnologiesUsage, "", "", "");
            SetChartAreaParameters(chart1, chartAreaTechnologiesMarketName, false, titleChartAreaTechnologiesMarket, AppCtrl.ResString("axisTitleAdoptionCost"),
                AppCtrl.ResString("axisTitleResultativity"), "");
            SetChartAreaParameters(chart1, chartAreaAlternativeTechnologiesName, false, titleChartAreaAlternativeTechnologies,
                AppCtrl.ResString("axisTitlePayback"), AppCtrl.ResString("axisTitleEconomy"), "");

            #region Установка вида для заголовков диаграмм
            // First throws if no title has exactly this text, so these lines need titles matching
            // the three resource strings to be in chart1.Titles already. If two resource strings
            // were identical, both lookups would return the same title.
            chart1.Titles.First(title => title.Text == titleChartAreaTechnologiesUsage).ForeColor = Color.FromArgb(0, 90, 130);
            chart1.Titles.First(title => title.Text == titleChartAreaTechnologiesMarket).ForeColor = Color.FromArgb(0, 90, 130);
            chart1.Titles.First(title => title.Text == titleChartAreaAlternativeTechnologies).ForeColor = Color.FromArgb(0, 90, 130);
            #endregion
           
            #region Установка позиций диаграмм
            // Area positions are percentages of the whole chart. Convert.ToInt32 rounds 65.8 to
            // 66, so the usage area covers the left 66% of the width, from 10% to 95% of the
            // height.
            chart1.ChartAreas[chartAreaTechnologiesUsageName].Position.X = 0f;
            chart1.ChartAreas[chartAreaTechnologiesUsageName].Position.Y = 10f;
            chart1.ChartAreas[chartAreaTechnologiesUsageName].Position.Width = Convert.ToInt32(65.8);
            chart1.ChartAreas[chartAreaTechnologiesUsageName].Position.Height = 85f;

            // 68.8 rounds to 69 and 28.2 rounds to 28, so both right panels span 69% to 97% of the
            // width. The market panel covers 10% to 50% of the height, and the panel below covers
            // 55% to 95%.
            chart1.ChartAreas[chartAreaTechnologiesMarketName].Position.X = Convert.ToInt32(68.8);
            chart1.ChartAreas[chartAreaTechnologiesMarketName].Position.Y = 10f;
            chart1.ChartAreas[chartAreaTechnologiesMarketName].Position.Width = Convert.ToInt32(28.2);
            chart1.ChartAreas[chartAreaTechnologiesMarketName].Position.Height = 40f;

            chart1.ChartAreas[chartAreaAlternativeTechnologiesName].Position.X = Convert.ToInt32(68.8);
            chart1.ChartAreas[chartAreaAlternativeTechnologiesName].Position.Y = 55f;
            chart1.ChartAreas[chartAreaAlternativeTechnologiesName].Position.Width = Convert.ToInt32(28.2);
            chart1.ChartAreas[chartAreaAlternativeTechnologiesName].Position.Height = 40f;

            // Each right-hand title sits 17 points right of its area's left edge and 2 points
            // above its top. For the market area that gives X = 69 + 17 = 86 and Y = 10 − 2 = 8,
            // and for the lower area Y = 55 − 2 = 53.
            chart1.Titles.First(title => title.Text == titleChartAreaTechnologiesMarket).Position.X = chart1.ChartAreas[chartAreaTechnologiesMarketName].Position.X + 17;
            chart1.Titles.First(title => title.Text == titleChartAreaTechnologiesMarket).Position.Y = chart1.ChartAreas[chartAreaTechnologiesMarketName].Position.Y - 2;

            chart1.Titles.First(title => title.Text == titleChartAreaAlternativeTechnologies).Position.X = chart1.ChartAreas[chartAreaAlternativeTechnologiesName].Position.X + 17;
            chart1.Titles.First(title => title.Text == titleChartAreaAlternativeTechnologies).Position.Y = chart1.ChartAreas[chartAreaAlternativeTechnologiesName].Position.Y - 2;
            #endregion

            #region Установка параметров осей диаграмм 
            // Leaves two rows of space above the top technology row. With 8 technologies yEnd is
            // 10, and the summary texts placed later at 9.5 and 9.0 fall inside that space.
            double yEnd = allTechCount + 2;

            // Scales the secondary axis above the curve's largest value. The peak of the demand
            // curve then reaches about 1/1.6875 ≈ 59% of the panel height instead of the top edge.
            double yMaxSecondary = 1.6875 * GameModel.GetMaximumDifferentialDemand(GameSettings.MaxQRounds);
            
            AddLifecycleMomentsToChart(chart1, yEnd, yEnd);

            // The X axis spans whole rounds from 1 to MaxQRounds, with one label per round.
            chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisX.Minimum = 1;
            chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisX.Interval = 1;
            chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisX.Maximum = maxQRounds;

            // Y runs from 0 to yEnd in steps of one, so each technology row gets one label. The
            // horizontal grid is turned off.
            chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisY.Minimum = 0;
            chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisY.Maximum = yEnd;
            chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisY.Interval = 1;
            chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisY.MajorGrid.Interval = 1;
            chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisY.MajorGrid.Enabled = false;

            // The demand curve gets its own scale on Y2. Labels and ticks are hidden there, so
            // only the technology row numbers show on the vertical axes.
            chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisY2.Maximum = yMaxSecondary;
            chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisY2.MajorGrid.Enabled = false;
            chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisY2.LabelStyle.Enabled = false;
            chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisY2.MajorTickMark.Enabled = false;

            chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisX.TitleForeColor = Color.FromArgb(0, 90, 130);
            chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisX.LabelStyle.ForeColor = Color.FromArgb(0, 90, 130);

            chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisY.TitleForeColor = Color.FromArgb(0, 90, 130);
            chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisY.LabelStyle.ForeColor = Color.FromArgb(0, 90, 130);

            chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisY2.TitleForeColor = Color.FromArgb(0, 90, 130);
            #endregion

            #region Установка параметров серий диаграммы "TechnologiesUsage" 
            // The demand curve has one point per round from 1 to MaxQRounds. It is tied to the
            // secondary axis, so its values do not share the row scale.
            string seriesNameInnovationLifecycleCurve = AppCtrl.ResString("strInnovationLifecycleCurve");
            chart1.Series.Add(seriesNameInnovationLifecycleCurve);
            chart1.Series[seriesNameInnovationLifecycleCurve].YAxisType = AxisType.Secondary;

            chart1.Series[seriesNameInnovationLifecycleCurve].ChartType = SeriesChartType.Line;
            chart1.Series[seriesNameInnovationLifecycleCurve].BorderWidth = 2;
            chart1.Series[seriesNameInnovationLifecycleCurve].ShadowColor = Color.DarkGray;
            chart1.Series[seriesNameInnovationLifecycleCurve].ShadowOffset = 1;
            // An alpha of 128 makes the curve half transparent over the bands drawn later.
            chart1.Series[seriesNameInnovationLifecycleCurve].Color = Color.FromArgb(128, 186, 212, 244);
            chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisX.LabelStyle.Font = new Font("Trebuchet MS", 6F);

            for (int t = 1; t <= GameSettings.MaxQRounds; t++)
            {
                chart1.Series[seriesNameInnovationLifecycleCurve].Points.AddXY(t, GameModel.GetDifferentialDemandInRegion(t));
            }

            // Draws a vertical line at x = currRound as two points with the same X, from 0 to
            // allTechCount + 0.5. That is half a row above the top technology row.
            string seriesNameNextRoundLine = AppCtrl.ResString("seriesNameNextRoundLine");
            chart1.Series.Add(seriesNameNextRoundLine);
            chart1.Series[seriesNameNextRoundLine].ChartType = SeriesChartType.FastLine;
            chart1.Series[seriesNameNextRoundLine].BorderWidth = 3;
            chart1.Series[seriesNameNextRoundLine].BorderColor = Color.FromArgb(174, 103, 128);
            chart1.Series[seriesNameNextRoundLine].Color = Color.FromArgb(174, 103, 128);

            chart1.Series[seriesNameNextRoundLine].Points.AddXY(currRound, 0);
            chart1.Series[seriesNameNextRoundLine].Points.AddXY(currRound, allTechCount + 0.5);

            // Each in-use technology gets a lifecycle line series keyed by its bare name. Names
            // therefore have to differ across the in-use and unused lists, because the unused loop
            // keys its series the same way.
            for (int tech = 0; tech < inUseCount; tech++)
            {
                string techName = technologiesCreditUsingBefore[tech].TechnologyName;
                chart1.Series.Add(techName);
                chart1.Series[techName].ChartType = SeriesChartType.FastLine;
                chart1.Series[techName].Color = Color.FromArgb(10, 127, 42);
                chart1.Series[techName].BorderWidth = 2;
                chart1.Series[techName].IsVisibleInLegend = false;
                chart1.Series[techName].ShadowOffset = 1;

                int techNo = Array.IndexOf(allTech, technologiesCreditUsingBefore[tech].TechnologyName);
                int ptsCnt = -1;

                // The line runs along the technology's row from its history start to the current
                // round. Example: start 4, currRound 9 and techNo 2 draw from (4, 3) to (9, 3). If
                // the start is not before currRound, the series stays empty.
                if (technologiesCreditUsingBefore[tech].TechnologyStartHistoryMoment < currRound)
                {
                    chart1.Series[techName].Points.AddXY(technologiesCreditUsingBefore[tech].TechnologyStartHistoryMoment, techNo + 1);
                    ptsCnt++;
                    chart1.Series[techName].Points.AddXY(currRound, techNo + 1);
                    ptsCnt++;
                }
            }

            // Unused technologies get the same lifecycle line, in the same colour, on their own
            // rows.
            for (int tech = 0; tech < unusedCount; tech++)
            {
                string techName = technologiesCreditUnused[tech].TechnologyName;
                chart1.Series.Add(techName);
                chart1.Series[techName].ChartType = SeriesChartType.FastLine;
                chart1.Series[techName].Color = Color.FromArgb(10, 127, 42);
                chart1.Series[techName].BorderWidth = 2;
                chart1.Series[techName].IsVisibleInLegend = false;
                chart1.Series[techName].ShadowOffset = 1;

                int techNo = Array.IndexOf(allTech, technologiesCreditUnused[tech].TechnologyName);
                int ptsCnt = -1;
                
                if (technologiesCreditUnused[tech].TechnologyStartHistoryMoment < currRound)
                {
                    chart1.Series[techName].Points.AddXY(technologiesCreditUnused[tech].TechnologyStartHistoryMoment, techNo + 1);
                    ptsCnt++;
                    chart1.Series[techName].Points.AddXY(currRound, techNo + 1);
                    ptsCnt++;
                }
            }

            // Usage bands are Range series whose points carry a low and a high Y, filling a full
            // row height around the row. For techNo 2 that is 2.5 to 3.5.
            for (int tech = 0; tech < inUseCount; tech++)
            {
                string seriesName1 = technologiesCreditUsingBefore[tech].TechnologyName + ": " + AppCtrl.ResString("seriesNameTechnologyUsage");
                Color chartColor = Color.FromArgb(128, 0, 90, 130);
                chart1.Series.Add(seriesName1);
                chart1.Series[seriesName1].ChartType = SeriesChartType.Range;
                chart1.Series[seriesName1].Color = chartColor;
                chart1.Series[seriesName1].BorderWidth = 1;
                chart1.Series[seriesName1].MarkerColor = chartColor;
                chart1.Series[seriesName1].IsVisibleInLegend = false;

                int techNo = Array.IndexOf(allTech, technologiesCreditUsingBefore[tech].TechnologyName);
                // A band is drawn only when use has started (a start of 0 means unset), began
                // before this round and has ended by it. Example: start 3, end 6, currRound 8
                // fills rounds 3 to 6.
                if (technologiesCreditUsingBefore[tech].TechnologyStartUseMoment != 0 && technologiesCreditUsingBefore[tech].TechnologyStartUseMoment < currRound && technologiesCreditUsingBefore[tech].TechnologyEndUseMoment <= currRound)
                {
                    chart1.Series[seriesName1].Points.AddXY(technologiesCreditUsingBefore[tech].TechnologyStartUseMoment, techNo + 1 - 0.5, techNo + 1 + 0.5);
                    chart1.Series[seriesName1].Points.AddXY(technologiesCreditUsingBefore[tech].TechnologyEndUseMoment, techNo + 1 - 0.5, techNo + 1 + 0.5);
                }
            }

            // Credit bands are narrower, at ±0.125 around the row, so they sit inside the usage
            // band.
            for (int tech = 0; tech < inUseCount; tech++)
            {
                string seriesName2 = technologiesCreditUsingBefore[tech].TechnologyName + ": " + AppCtrl.ResString("seriesNameTechnologyCredit");
                Color chartColor = Color.FromArgb(255, 127, 39);
                chart1.Series.Add(seriesName2);
                chart1.Series[seriesName2].ChartType = SeriesChartType.Range;
                chart1.Series[seriesName2].BorderWidth = 1;
                chart1.Series[seriesName2].IsVisibleInLegend = false;
                chart1.Series[seriesName2].BorderColor = chartColor;
                chart1.Series[seriesName2].Color = chartColor;
                chart1.Series[seriesName2].ShadowOffset = 2;

                int techNo = Array.IndexOf(allTech, technologiesCreditUsingBefore[tech].TechnologyName);
                // A zero moment counts as not set, and that end of the band is then skipped.
                if (technologiesCreditUsingBefore[tech].TechnologyStartUseMoment != 0)
                {
                    chart1.Series[seriesName2].Points.AddXY(technologiesCreditUsingBefore[tech].TechnologyStartUseMoment, techNo + 1 - 0.125, techNo + 1 + 0.125);
                }
                if (technologiesCreditUsingBefore[tech].TechnologyEndCreditMoment != 0)
                {
                    // The band ends one round past the last credit round, so a credit ending in
                    // round 5 is drawn to x = 6.
                    chart1.Series[seriesName2].Points.AddXY(technologiesCreditUsingBefore[tech].TechnologyEndCreditMoment + 1, techNo + 1 - 0.125, techNo + 1 + 0.125);

                    // A credit whose end, plus one, is already behind the current round is
                    // recoloured green. Example: EndCreditMoment 5 and currRound 7 give 6 < 7.
                    if (technologiesCreditUsingBefore[tech].TechnologyEndCreditMoment + 1 < currRound)
                    {
                        chart1.Series[seriesName2].BorderColor = Color.FromArgb(10, 177, 42);
                        chart1.Series[seriesName2].Color = Color.FromArgb(10, 177, 42);
                    }
                }
            }

            // Credit bands for unused technologies share the ": credit" suffix with the in-use
            // bands, so their keys are unique only while technology names are unique across both
            // lists.
            for (int tech = 0; tech < unusedCount; tech++)
            {
                string seriesName3 = technologiesCreditUnused[tech].TechnologyName + ": " + AppCtrl.ResString("seriesNameTechnologyCredit");
                Color chartColor = Color.FromArgb(200, 250, 80, 182);
                chart1.Series.Add(seriesName3);
                chart1.Series[seriesName3].ChartType = SeriesChartType.Range;
                chart1.Series[seriesName3].BorderWidth = 1;
                chart1.Series[seriesName3].IsVisibleInLegend = false;
                chart1.Series[seriesName3].BorderColor = chartColor;
                chart1.Series[seriesName3].Color = chartColor;
                chart1.Series[seriesName3].ShadowOffset = 2;

                int techNo = Array.IndexOf(allTech, technologiesCreditUnused[tech].TechnologyName);
                if (technologiesCreditUnused[tech].TechnologyStartUseMoment != 0)
                {
                    chart1.Series[seriesName3].Points.AddXY(technologiesCreditUnused[tech].TechnologyStartUseMoment, techNo + 1 - 0.125, techNo + 1 + 0.125);
                }
                if (technologiesCreditUnused[tech].TechnologyEndCreditMoment != 0)
                {
                    chart1.Series[seriesName3].Points.AddXY(technologiesCreditUnused[tech].TechnologyEndCreditMoment + 1, techNo + 1 - 0.125, techNo + 1 + 0.125);
                }

                // With a known repayment duration, the annotation shows the credit value and the
                // payment per round, both rounded to whole numbers by "0", followed by the number
                // of rounds to repay.
                if (technologiesCreditUnused[tech].CreditDuration > 0)
                {
                    TextAnnotation ann_currCreditCost = new TextAnnotation();
                    ann_currCreditCost.Text = AppCtrl.ResString("annTextCredit") + ": " + technologiesCreditUnused[tech].CreditValue.ToString("0") + " (" + AppCtrl.ResString("annTextAtRound") + ": "
                        + technologiesCreditUnused[tech].MonthPayment.ToString("0") + ") " + AppCtrl.ResString("annTextReturn") + " " + technologiesCreditUnused[tech].CreditDuration.ToString();
                    ann_currCreditCost.AxisX = chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisX;
                    ann_currCreditCost.AxisY = chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisY;
                    // Placed just right of the credit band's end and 0.185 above the row, which is
                    // clear of the ±0.125 band.
                    ann_currCreditCost.X = technologiesCreditUnused[tech].TechnologyEndCreditMoment + 1 + 0.05;
                    ann_currCreditCost.Y = techNo + 1 + 0.185;

                    // Near the right edge the text would run past the axis, so it moves to the
                    // current round and half a row up. With MaxQRounds 30, a band ending at x = 25
                    // or later triggers the move.
                    if (technologiesCreditUnused[tech].TechnologyEndCreditMoment + 1 >= GameSettings.MaxQRounds - 5)
                    {
                        ann_currCreditCost.X = currRound + 0.05;
                        ann_currCreditCost.Y = techNo + 1 + 0.5;
                    }
                    chart1.Annotations.Add(ann_currCreditCost);
                }
                else
                {
                    // Without a duration, the annotation says repayment takes more than the rounds
                    // that remain. At round 20 of 30 that is "> 10", and at the last round it is
                    // "> 0".
                    int credit;
                    if (currRound == Settings.GameSettings.MaxQRounds)
                    {
                        credit = 0;
                    }
                    else
                    {
                        credit = Settings.GameSettings.MaxQRounds - currRound;
                    }

                    TextAnnotation ann_currCreditCost = new TextAnnotation();
                    ann_currCreditCost.Text = AppCtrl.ResString("annTextReturn") + " > " + credit.ToString();
                    ann_currCreditCost.AxisX = chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisX;
                    ann_currCreditCost.AxisY = chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisY;
                    ann_currCreditCost.X = currRound + 0.05;
                    ann_currCreditCost.Y = techNo + 1 + 0.185;
                                    
                    chart1.Annotations.Add(ann_currCreditCost);
                }
            }

            // Forecast bands use a localized prefix plus the name, so their keys stay distinct
            // from the lifecycle series, which carry the bare name.
            for (int tech = 0; tech < forecastCount; tech++)
            {
                var techName = AppCtrl.ResString("seriesNameTechUsageForecasted") + " " + technologiesCreditForecasted[tech].TechnologyName;
                chart1.Series.Add(techName);
                chart1.Series[techName].ChartArea = chartAreaTechnologiesUsageName;
                chart1.Series[techName].ChartType = SeriesChartType.Range;
                chart1.Series[techName].Color = Color.FromArgb(255, 255, 81);
                chart1.Series[techName].ShadowOffset = 2;
                chart1.Series[techName].IsVisibleInLegend = false;

                var techNo = Array.IndexOf(allTech, technologiesCreditForecasted[tech].TechnologyName);

                // Only technologies appearing within three rounds are drawn, using the appearance
                // moment from _allTechnologies. Example: currRound 9 and StartTimeMoment 12 give a
                // band from 11 to 13, ±0.15 around the row, with the name 0.6 left of 12 and 0.23
                // above the row.
                if (_allTechnologies[techNo].StartTimeMoment <= currRound + 3)
                {
                    chart1.Series[techName].Points.AddXY(_allTechnologies[techNo].StartTimeMoment - 1, techNo + 1 - 0.15, techNo + 1 + 0.15);
                    chart1.Series[techName].Points.AddXY(_allTechnologies[techNo].StartTimeMoment + 1, techNo + 1 - 0.15, techNo + 1 + 0.15);

                    var annCurrTechnologyName = new TextAnnotation();
                    annCurrTechnologyName.Text = technologiesCreditForecasted[tech].TechnologyName;
                    annCurrTechnologyName.Font = new Font("Arial", 8, FontStyle.Regular);
                    annCurrTechnologyName.AxisX = chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisX;
                    annCurrTechnologyName.AxisY = chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisY;
                    annCurrTechnologyName.X = _allTechnologies[techNo].StartTimeMoment - 0.6;
                    annCurrTechnologyName.Y = techNo + 1 + 0.23;                    
                    chart1.Annotations.Add(annCurrTechnologyName);
                }
            }

            // Square markers at each in-use technology's appearance moment, labelled on their left
            // with the name.
            var seriesNameTechUsageBefore = AppCtrl.ResString("seriesNameTechUsageBefore");
            chart1.Series.Add(seriesNameTechUsageBefore);
            chart1.Series[seriesNameTechUsageBefore].ChartArea = chartAreaTechnologiesUsageName;
            chart1.Series[seriesNameTechUsageBefore].ChartType = SeriesChartType.Point;
            chart1.Series[seriesNameTechUsageBefore].MarkerColor = Color.FromArgb(0, 255, 0);
            chart1.Series[seriesNameTechUsageBefore].MarkerBorderColor = Color.FromArgb(23, 121, 53);  
            chart1.Series[seriesNameTechUsageBefore].MarkerBorderWidth = 2;
            chart1.Series[seriesNameTechUsageBefore].MarkerSize = 10;
            chart1.Series[seriesNameTechUsageBefore].MarkerStyle = MarkerStyle.Square;
            chart1.Series[seriesNameTechUsageBefore].IsVisibleInLegend = false;
            chart1.Series[seriesNameTechUsageBefore].ShadowOffset = 2;
            

            for (int tech = 0; tech < inUseCount; tech++)
            {
                var techNo = Array.IndexOf(allTech, technologiesCreditUsingBefore[tech].TechnologyName);
                // Exactly one point is added per iteration, so Points[tech] addresses the point
                // just added.
                chart1.Series[seriesNameTechUsageBefore].Points.AddXY(_allTechnologies[techNo].StartTimeMoment, techNo + 1);
                chart1.Series[seriesNameTechUsageBefore].Points[tech].Label = technologiesCreditUsingBefore[tech].TechnologyName;
                chart1.Series[seriesNameTechUsageBefore].Points[tech]["LabelStyle"] = "Left";

                // Cost and profit are summed over the player's period of use. The text shows them
                // as whole numbers and shows ROI to three decimals.
                var currTechnologyROI = GameModelLib.GameModel.GetTechnologyROI(playerName, _allTechnologies[techNo], _lstGameData);
                var currTechnologyProfit = GameModel.GetMetricSumAtTechnologyUsePeriod("Profit", playerName, _allTechnologies[techNo], _lstGameData);
                var currTechnologyCost = GameModel.GetMetricSumAtTechnologyUsePeriod("Cost", playerName, _allTechnologies[techNo], _lstGameData);

                var ann_currInUseTechCost = new TextAnnotation();
                ann_currInUseTechCost.Text = AppCtrl.ResString("annTextCurrTechnologyCost") + ": " + currTechnologyCost.ToString("0") + "; " + AppCtrl.ResString("annTextCurrTechnologyProfit") + ": " + currTechnologyProfit.ToString("0") + "; " + AppCtrl.ResString("annTextCurrTechnologyROI") + " = " + currTechnologyROI.ToString("0.000");
                ann_currInUseTechCost.AxisX = chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisX;
                ann_currInUseTechCost.AxisY = chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisY;                

                // While the credit runs past this round, the text goes right of the band's end
                // (0.2 above the row). If that end is within 7 rounds of the last round, it goes
                // instead to the start of use and half a row up. With MaxQRounds 30 that threshold
                // is 23.
                if (technologiesCreditUsingBefore[tech].TechnologyEndCreditMoment + 1 > currRound)
                {
                    if (technologiesCreditUsingBefore[tech].TechnologyEndCreditMoment + 1 >= GameSettings.MaxQRounds - 7)
                    {
                        ann_currInUseTechCost.X = technologiesCreditUsingBefore[tech].TechnologyStartUseMoment + 0.05;
                        ann_currInUseTechCost.Y = techNo + 1.5;
                    }
                    else
                    {
                        ann_currInUseTechCost.X = technologiesCreditUsingBefore[tech].TechnologyEndCreditMoment + 1 + 0.05;
                        ann_currInUseTechCost.Y = techNo + 1.2;
                    }                    
                }
                else
                {
                    // Once the credit is repaid, the text follows the current round until the
                    // current round comes within 7 rounds of the end. After that it falls back to
                    // the start of use.
                    if (currRound < GameSettings.MaxQRounds-7)
                    {
                        ann_currInUseTechCost.X = currRound + 0.05;
                        ann_currInUseTechCost.Y = techNo + 1.2;
                    }
                    else
                    {
                        ann_currInUseTechCost.X = technologiesCreditUsingBefore[tech].TechnologyStartUseMoment + 0.05;
                        ann_currInUseTechCost.Y = techNo + 1.5;
                    }
                }
                chart1.Annotations.Add(ann_currInUseTechCost);
            }

            // Unused technologies get the same square markers. Those with no repayment duration
            // are recoloured blue.
            var seriesNameTechUsageUnused = AppCtrl.ResString("seriesNameTechUsageUnused");
            chart1.Series.Add(seriesNameTechUsageUnused);
            chart1.Series[seriesNameTechUsageUnused].ChartArea = chartAreaTechnologiesUsageName;
            chart1.Series[seriesNameTechUsageUnused].ChartType = SeriesChartType.Point;
            chart1.Series[seriesNameTechUsageUnused].MarkerColor = Color.FromArgb(0, 255, 0);
            chart1.Series[seriesNameTechUsageUnused].MarkerBorderColor = Color.FromArgb(23, 121, 53);
            chart1.Series[seriesNameTechUsageUnused].MarkerBorderWidth = 2;
            chart1.Series[seriesNameTechUsageUnused].MarkerSize = 10;
            chart1.Series[seriesNameTechUsageUnused].MarkerStyle = MarkerStyle.Square;
            chart1.Series[seriesNameTechUsageUnused].IsVisibleInLegend = false;
            chart1.Series[seriesNameTechUsageUnused].ShadowOffset = 2;

            for (int tech = 0; tech < unusedCount; tech++)
            {
                var techNo = Array.IndexOf(allTech, technologiesCreditUnused[tech].TechnologyName);
                chart1.Series[seriesNameTechUsageUnused].Points.AddXY(_allTechnologies[techNo].StartTimeMoment, techNo + 1);
                chart1.Series[seriesNameTechUsageUnused].Points[tech].Label = technologiesCreditUnused[tech].TechnologyName;
                chart1.Series[seriesNameTechUsageUnused].Points[tech]["LabelStyle"] = "Left";

                // As above, one point per iteration keeps Points[tech] aligned with this loop.
                if (technologiesCreditUnused[tech].CreditDuration == 0)
                {
                    chart1.Series[seriesNameTechUsageUnused].Points[tech].MarkerColor = Color.FromArgb(94, 206, 255);
                    chart1.Series[seriesNameTechUsageUnused].Points[tech].MarkerSize = 10;
                    chart1.Series[seriesNameTechUsageUnused].Points[tech].MarkerBorderWidth = 2;
                    chart1.Series[seriesNameTechUsageUnused].Points[tech].MarkerBorderColor = Color.FromArgb(63, 72, 204);
                }
            }
 
            // Every in-use and then every unused technology gets a marker in the current-round
            // column. Markers are yellow by default.
            var seriesNameTechnologiesNextRound = AppCtrl.ResString("seriesNameTechnologiesNextRound");
            chart1.Series.Add(seriesNameTechnologiesNextRound);
            chart1.Series[seriesNameTechnologiesNextRound].ChartArea = chartAreaTechnologiesUsageName;
            chart1.Series[seriesNameTechnologiesNextRound].ChartType = SeriesChartType.Point;
            chart1.Series[seriesNameTechnologiesNextRound].MarkerSize = 8;
            chart1.Series[seriesNameTechnologiesNextRound].MarkerBorderColor = Color.Red;
            chart1.Series[seriesNameTechnologiesNextRound].MarkerBorderWidth = 1;
            chart1.Series[seriesNameTechnologiesNextRound].MarkerColor = Color.Yellow;
            chart1.Series[seriesNameTechnologiesNextRound].MarkerStyle = MarkerStyle.Square;

            for (int tech = 0; tech < inUseCount; tech++)
            {
                var techNo = Array.IndexOf(allTech, technologiesCreditUsingBefore[tech].TechnologyName);
                chart1.Series[seriesNameTechnologiesNextRound].Points.AddXY(currRound, techNo + 1);
                // The player's current technology is marked red. Another in-use technology whose
                // use ended before this round is marked green.
                if (technologiesCreditUsingBefore[tech].TechnologyName == currPlayerTechnology)
                {
                    chart1.Series[seriesNameTechnologiesNextRound].Points[tech].MarkerColor = Color.Red;
                }
                else if (technologiesCreditUsingBefore[tech].TechnologyEndUseMoment < currRound)
                {
                    chart1.Series[seriesNameTechnologiesNextRound].Points[tech].MarkerColor = Color.Green;
                }
            }

            // Unused points follow the in-use points in the same series, so the index continues
            // from the last in-use point. With 3 in-use technologies, the first unused point is at
            // index 3.
            int index = inUseCount-1;

            for (int tech = 0; tech < unusedCount; tech++)
            {
                var techNo = Array.IndexOf(allTech, technologiesCreditUnused[tech].TechnologyName);
                chart1.Series[seriesNameTechnologiesNextRound].Points.AddXY(currRound, techNo + 1);

                index++;

                if (technologiesCreditUnused[tech].CreditDuration == 0)
                {
                    chart1.Series[seriesNameTechnologiesNextRound].Points[index].MarkerColor = Color.FromArgb(94, 206, 255);
                    chart1.Series[seriesNameTechnologiesNextRound].Points[index].MarkerSize = 10;
                    chart1.Series[seriesNameTechnologiesNextRound].Points[index].MarkerBorderWidth = 2;
                    chart1.Series[seriesNameTechnologiesNextRound].Points[index].MarkerBorderColor = Color.FromArgb(63, 72, 204);
                }
            }

            // Profit and market share come from the last completed round, and debt is computed for
            // the current round from the payment history.
            var totalProfit = GameModel.GetMetricAtRound("TotalProfit", prevRound, playerName, _lstGameData);            
            var playerDebt = GameModel.GetTotalPlayerDebt(playerName, currRound, _paymentHistory, _lstGameData);            
            var currMarketShare = GameModel.GetMetricAtRound("MarketShare", prevRound, playerName, _lstGameData);

            var ann_SummaryText = new TextAnnotation();  
            ann_SummaryText.Text = AppCtrl.ResString("annSummaryTextSummary") + ": " + AppCtrl.ResString("annSummaryTextProfit") + " " + totalProfit.ToString("0") + " " + AppCtrl.ResString("annSummaryTextDebt") + " " + playerDebt.ToString("0");
            ann_SummaryText.Font = new Font("Trebuchet MS", 10F, FontStyle.Bold);
            ann_SummaryText.ForeColor = Color.FromArgb(0, 90, 130);
            ann_SummaryText.AxisX = chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisX;
            ann_SummaryText.AxisY = chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisY;
            // Both summary lines start six rounds before the last round, in the space yEnd leaves
            // above the rows. With 8 technologies and 30 rounds they sit at (24, 9.5) and (24,
            // 9.0).
            ann_SummaryText.X = GameSettings.MaxQRounds - 6;
            ann_SummaryText.Y = allTechCount + 1.5;
            chart1.Annotations.Add(ann_SummaryText);

            var ann_SummaryText2 = new TextAnnotation();
            ann_SummaryText2.Text = AppCtrl.ResString("annSummaryTextMktShare") + ": " + currMarketShare.ToString("0.00%") + " " + AppCtrl.ResString("annSummaryTextRound") + " " + currRound.ToString("0");
            ann_SummaryText2.Font = new Font("Trebuchet MS", 10F, FontStyle.Bold);
            ann_SummaryText2.ForeColor = Color.FromArgb(0, 90, 130);
            ann_SummaryText2.AxisX = chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisX;
            ann_SummaryText2.AxisY = chart1.ChartAreas[chartAreaTechnologiesUsageName].AxisY;
            ann_SummaryText2.X = GameSettings.MaxQRounds - 6;
            ann_SummaryText2.Y = allTechCount + 1.0;
            chart1.Annotations.Add(ann_SummaryText2);
            #endregion

            #region Установка параметров осей диаграммы "TechnologiesMarket"
            
            // Bounds come from non-base technologies only. Min and Max throw when the sequence is
            // empty, so at least one other technology must exist.
            var minRDCost = _allTechnologies.Where(tech=>tech.Name!=GameSettings.BaseTechnologyName).Min(tech => tech.RDCost);
            var maxRDCost = _allTechnologies.Where(tech => tech.Name!=GameSettings.BaseTechnologyName).Max(tech => tech.RDCost);
            // Resultativity is 1 minus the decrease coefficient, so the maximum comes from the
            // smallest coefficient. Coefficients from 0.2 to 0.6 give resultativity from 0.4 to
            // 0.8.
            var maxResultativity = 1-_allTechnologies.Where(tech => tech.Name!=GameSettings.BaseTechnologyName).Min(tech => tech.DecreaseCoefficient);
            var minResultativity = 1-_allTechnologies.Where(tech => tech.Name!=GameSettings.BaseTechnologyName).Max(tech => tech.DecreaseCoefficient);
            var disruptionThreshold = chartSettings.DisruptionThreshold;

            // The axes are padded around the data: 35% on R&D cost and 50% on resultativity. Costs
            // from 200000 to 800000 give an axis of 130000 to 1080000, and resultativity from 0.4
            // to 0.8 gives 0.2 to 1.2.
            var rdCostAxisMinimum = minRDCost - 0.35*minRDCost;
            var rdCostAxisMaximum = maxRDCost + 0.35*maxRDCost;
            var resultativityAxisMinimum = minResultativity - 0.5 * minResultativity;
            var resultativityAxisMaximum = maxResultativity + 0.5 * maxResultativity;

            chart1.ChartAreas[chartAreaTechnologiesMarketName].AxisX.Minimum = rdCostAxisMinimum;
            chart1.ChartAreas[chartAreaTechnologiesMarketName].AxisX.Maximum = rdCostAxisMaximum;
            // Tick spacing is fixed at 100000, whatever the cost range.
            chart1.ChartAreas[chartAreaTechnologiesMarketName].AxisX.Interval = 100000;

            chart1.ChartAreas[chartAreaTechnologiesMarketName].AxisY.Minimum = resultativityAxisMinimum;
            chart1.ChartAreas[chartAreaTechnologiesMarketName].AxisY.Maximum = resultativityAxisMaximum;

            // Shows fractions as percentages, so 0.4 is labelled 40%.
            chart1.ChartAreas[chartAreaTechnologiesMarketName].AxisY.LabelStyle.Format = "0%";

            chart1.ChartAreas[chartAreaTechnologiesMarketName].AxisX.TitleFont = new Font("Arial", 10, FontStyle.Bold);

            chart1.ChartAreas[chartAreaTechnologiesMarketName].AxisY.TitleFont = new Font("Arial", 10, FontStyle.Bold);

            chart1.ChartAreas[chartAreaTechnologiesMarketName].AxisX.TitleForeColor = Color.FromArgb(0, 90, 130);
            chart1.ChartAreas[chartAreaTechnologiesMarketName].AxisX.LabelStyle.ForeColor = Color.FromArgb(0, 90, 130);

            chart1.ChartAreas[chartAreaTechnologiesMarketName].AxisY.TitleForeColor = Color.FromArgb(0, 90, 130);
            chart1.ChartAreas[chartAreaTechnologiesMarketName].AxisY.LabelStyle.ForeColor = Color.FromArgb(0, 90, 130);
            #endregion
            
            #region Установка параметров серий диаграммы "TechnologiesMarket"
            // The two shaded zones are Range series spanning the whole padded X axis: threshold to
            // top, and bottom to threshold. Alpha 96 against 64 makes the upper zone the darker
            // one.
            string seriesNameDisruptiveInnovationsArea = AppCtrl.ResString("seriesNameDisruptiveInnovationsArea");
            chart1.Series.Add(seriesNameDisruptiveInnovationsArea);
            chart1.Series[seriesNameDisruptiveInnovationsArea].ChartType = SeriesChartType.Range;
            chart1.Series[seriesNameDisruptiveInnovationsArea].ChartArea = chartAreaTechnologiesMarketName;
            chart1.Series[seriesNameDisruptiveInnovationsArea].Color = Color.FromArgb(96, 94, 206, 255);
            chart1.Series[seriesNameDisruptiveInnovationsArea].IsVisibleInLegend = false;
            chart1.Series[seriesNameDisruptiveInnovationsArea].Points.AddXY(rdCostAxisMinimum, disruptionThreshold, resultativityAxisMaximum);
            chart1.Series[seriesNameDisruptiveInnovationsArea].Points.AddXY(rdCostAxisMaximum, disruptionThreshold, resultativityAxisMaximum);

            string seriesNameImprovingInnovationsArea = AppCtrl.ResString("seriesNameImprovingInnovationsArea");
            chart1.Series.Add(seriesNameImprovingInnovationsArea);
            chart1.Series[seriesNameImprovingInnovationsArea].ChartType = SeriesChartType.Range;
            chart1.Series[seriesNameImprovingInnovationsArea].ChartArea = chartAreaTechnologiesMarketName;
            chart1.Series[seriesNameImprovingInnovationsArea].Color = Color.FromArgb(64, 94, 206, 255);
            chart1.Series[seriesNameImprovingInnovationsArea].IsVisibleInLegend = false;
            chart1.Series[seriesNameImprovingInnovationsArea].Points.AddXY(rdCostAxisMinimum, resultativityAxisMinimum, disruptionThreshold);
            chart1.Series[seriesNameImprovingInnovationsArea].Points.AddXY(rdCostAxisMaximum, resultativityAxisMinimum, disruptionThreshold);

            // Points are plotted at (R&D cost, resultativity) for in-use technologies that appear
            // before currRound + 3. The forecast series below also admits currRound + 3 itself.
            var seriesNameTechnologiesUsedBefore = AppCtrl.ResString("seriesNameTechnologiesUsedBefore");
            chart1.Series.Add(seriesNameTechnologiesUsedBefore);
            chart1.Series[seriesNameTechnologiesUsedBefore].ChartArea = chartAreaTechnologiesMarketName;
            chart1.Series[seriesNameTechnologiesUsedBefore].ChartType = SeriesChartType.Point;
            chart1.Series[seriesNameTechnologiesUsedBefore].MarkerSize = 7;
            chart1.Series[seriesNameTechnologiesUsedBefore].MarkerColor = Color.FromArgb(10, 177, 42);
            chart1.Series[seriesNameTechnologiesUsedBefore].MarkerStyle = MarkerStyle.Square;
            chart1.Series[seriesNameTechnologiesUsedBefore].ShadowOffset = 2;
            chart1.Series[seriesNameTechnologiesUsedBefore].SmartLabelStyle.Enabled = true;
            chart1.Series[seriesNameTechnologiesUsedBefore].IsVisibleInLegend = false;

            for (int tech = 0; tech < inUseCount; tech++)
            {
                var techNo = Array.IndexOf(allTech, technologiesCreditUsingBefore[tech].TechnologyName);
                if (_allTechnologies[techNo].Name != GameSettings.BaseTechnologyName && _allTechnologies[techNo].StartTimeMoment < currRound + 3)
                {
                    chart1.Series[seriesNameTechnologiesUsedBefore].Points.AddXY(_allTechnologies[techNo].RDCost, 1 - _allTechnologies[techNo].DecreaseCoefficient);
                    // The tooltip lists the name, appearance round, R&D cost and resultativity as
                    // a percentage, one per line.
                    chart1.Series[seriesNameTechnologiesUsedBefore].Points[tech].ToolTip =
                        _allTechnologies[techNo].Name + "\n" + AppCtrl.ResString("tooltipAppearanceMoment") + ": " + _allTechnologies[techNo].StartTimeMoment.ToString("0") + "\n"
                        + AppCtrl.ResString("tooltipRDCost") + ": " + _allTechnologies[techNo].RDCost.ToString("0") + "\n" + AppCtrl.ResString("tooltipResultativity") + ": " + (1 - _allTechnologies[techNo].DecreaseCoefficient).ToString("0%");
                    chart1.Series[seriesNameTechnologiesUsedBefore].Points[tech].Label = _allTechnologies[techNo].Name;
                    chart1.Series[seriesNameTechnologiesUsedBefore].Points[tech].Font =
                        new Font("Trebuchet MS", 8F, FontStyle.Bold);
                }
            }

            // Unused technologies use the same axes and tooltips, marked with magenta triangles.
            var seriesNameUnusedTechnologies = AppCtrl.ResString("seriesNameUnusedTechnologies");
            chart1.Series.Add(seriesNameUnusedTechnologies);
            chart1.Series[seriesNameUnusedTechnologies].ChartArea = chartAreaTechnologiesMarketName;
            chart1.Series[seriesNameUnusedTechnologies].ChartType = SeriesChartType.Point;
            chart1.Series[seriesNameUnusedTechnologies].MarkerSize = 7;
            chart1.Series[seriesNameUnusedTechnologies].MarkerColor = Color.DarkMagenta;
            chart1.Series[seriesNameUnusedTechnologies].MarkerStyle = MarkerStyle.Triangle;
            chart1.Series[seriesNameUnusedTechnologies].ShadowOffset = 2;
            chart1.Series[seriesNameUnusedTechnologies].SmartLabelStyle.Enabled = true;
            chart1.Series[seriesNameUnusedTechnologies].IsVisibleInLegend = false;

            for (int tech = 0; tech < unusedCount; tech++)
            {
                var techNo = Array.IndexOf(allTech, technologiesCreditUnused[tech].TechnologyName);
                if (_allTechnologies[techNo].Name != GameSettings.BaseTechnologyName && _allTechnologies[techNo].StartTimeMoment < currRound + 3)
                {
                    chart1.Series[seriesNameUnusedTechnologies].Points.AddXY(_allTechnologies[techNo].RDCost, 1 - _allTechnologies[techNo].DecreaseCoefficient);
                    chart1.Series[seriesNameUnusedTechnologies].Points[tech].ToolTip =
                        _allTechnologies[techNo].Name + "\n" + AppCtrl.ResString("tooltipAppearanceMoment") + ": " + _allTechnologies[techNo].StartTimeMoment.ToString("0") + "\n"
                        + AppCtrl.ResString("tooltipRDCost") + ": " + _allTechnologies[techNo].RDCost.ToString("0") + "\n" + AppCtrl.ResString("tooltipResultativity") + ": " + (1 - _allTechnologies[techNo].DecreaseCoefficient).ToString("0%");
                    chart1.Series[seriesNameUnusedTechnologies].Points[tech].Label = _allTechnologies[techNo].Name;
                    chart1.Series[seriesNameUnusedTechnologies].Points[tech].Font =
                        new Font("Trebuchet MS", 8F, FontStyle.Bold);
                }
            }
            
            // Forecasted technologies are plotted as orange squares with a black border.
            var seriesNameForecastedTechnologies = AppCtrl.ResString("seriesNameForecastedTechnologies");
            chart1.Series.Add(seriesNameForecastedTechnologies);
            chart1.Series[seriesNameForecastedTechnologies].ChartArea = chartAreaTechnologiesMarketName;
            chart1.Series[seriesNameForecastedTechnologies].ChartType = SeriesChartType.Point;
            chart1.Series[seriesNameForecastedTechnologies].MarkerSize = 7;            
            chart1.Series[seriesNameForecastedTechnologies].MarkerBorderWidth = 1;
            chart1.Series[seriesNameForecastedTechnologies].MarkerBorderColor = Color.Black;
            chart1.Series[seriesNameForecastedTechnologies].MarkerColor = Color.FromArgb(255, 167, 79);
            chart1.Series[seriesNameForecastedTechnologies].MarkerStyle = MarkerStyle.Square;
            chart1.Series[seriesNameForecastedTechnologies].ShadowOffset = 2;
            chart1.Series[seriesNameForecastedTechnologies].SmartLabelStyle.Enabled = true;
            chart1.Series[seriesNameForecastedTechnologies].IsVisibleInLegend = false;

            for (int tech = 0; tech < forecastCount; tech++)
            {
                var techNo = Array.IndexOf(allTech, technologiesCreditForecasted[tech].TechnologyName);
                if (_allTechnologies[techNo].Name != GameSettings.BaseTechnologyName && _allTechnologies[techNo].StartTimeMoment <= currRound + 3)
                {
                    chart1.Series[seriesNameForecastedTechnologies].Points.AddXY(_allTechnologies[techNo].RDCost, 1 - _allTechnologies[techNo].DecreaseCoefficient);
                    chart1.Series[seriesNameForecastedTechnologies].Points[tech].ToolTip =
                        _allTechnologies[techNo].Name +"\n" + AppCtrl.ResString("tooltipAppearanceMoment") +": " + _allTechnologies[techNo].StartTimeMoment.ToString("0") +"\n"
                        + AppCtrl.ResString("tooltipRDCost") + ": " + _allTechnologies[techNo].RDCost.ToString("0") + "\n"+ AppCtrl.ResString("tooltipResultativity") + ": "  + (1 - _allTechnologies[techNo].DecreaseCoefficient).ToString("0%");
                    chart1.Series[seriesNameForecastedTechnologies].Points[tech].Label = _allTechnologies[techNo].Name;
                    chart1.Series[seriesNameForecastedTechnologies].Points[tech].Font =
                        new Font("Trebuchet MS", 8F, FontStyle.Bold);
                }
            }

            var seriesNameDisruptionLine = AppCtrl.ResString("seriesNameDisruptionLine");
            var disruptiveLineColor = Color.DarkRed;
            chart1.Series.Add(seriesNameDisruptionLine);
            chart1.Series[seriesNameDisruptionLine].ChartArea = chartAreaTechnologiesMarketName;
            chart1.Series[seriesNameDisruptionLine].ChartType = SeriesChartType.Line;
            chart1.Series[seriesNameDisruptionLine].BorderColor = disruptiveLineColor;
            chart1.Series[seriesNameDisruptionLine].Color = disruptiveLineColor;
            chart1.Series[seriesNameDisruptionLine].BorderWidth = 1;
            // Reads the X bounds set above, so the threshold line spans the padded axis. It has to
            // be built after those bounds are assigned.
            chart1.Series[seriesNameDisruptionLine].Points.AddXY(chart1.ChartAreas[chartAreaTechnologiesMarketName].AxisX.Minimum, disruptionThreshold);
            chart1.Series[seriesNameDisruptionLine].Points.AddXY(chart1.ChartAreas[chartAreaTechnologiesMarketName].AxisX.Maximum, disruptionThreshold);

            var ann_textDisruptiveTechnologies2 = new TextAnnotation();
            ann_textDisruptiveTechnologies2.AxisX = chart1.ChartAreas[chartAreaTechnologiesMarketName].AxisX;
            ann_textDisruptiveTechnologies2.AxisY = chart1.ChartAreas[chartAreaTechnologiesMarketName].AxisY;
            ann_textDisruptiveTechnologies2.Text = AppCtrl.ResString("annTextDisruptiveTechnologies");
            ann_textDisruptiveTechnologies2.Font = new Font("Trebuchet MS", 10F, FontStyle.Bold);
            ann_textDisruptiveTechnologies2.ForeColor = Color.FromArgb(0, 90, 130);
            // The label sits at 65% of the axis maximum in X and 1% below the top in Y. Example:
            // with a maximum of 1080000 and 1.2 that is (702000, 1.188). Clipping hides any part
            // outside the market area.
            ann_textDisruptiveTechnologies2.X = rdCostAxisMaximum - 0.35 * rdCostAxisMaximum;
            ann_textDisruptiveTechnologies2.Y = resultativityAxisMaximum - 0.01 * resultativityAxisMaximum;
            ann_textDisruptiveTechnologies2.ClipToChartArea = chartAreaTechnologiesMarketName;
            chart1.Annotations.Add(ann_textDisruptiveTechnologies2);

            var ann_textImprovingTechnologies2 = new TextAnnotation();
            ann_textImprovingTechnologies2.AxisX = chart1.ChartAreas[chartAreaTechnologiesMarketName].AxisX;
            ann_textImprovingTechnologies2.AxisY = chart1.ChartAreas[chartAreaTechnologiesMarketName].AxisY;
            ann_textImprovingTechnologies2.Text = AppCtrl.ResString("annTextImprovingTechnologies");
            ann_textImprovingTechnologies2.Font = new Font("Trebuchet MS", 10F, FontStyle.Bold);
            ann_textImprovingTechnologies2.ForeColor = Color.FromArgb(0, 90, 130);
            ann_textImprovingTechnologies2.X = rdCostAxisMaximum - 0.35 * rdCostAxisMaximum;
            // The Y value works out to four times the axis minimum. With a minimum of 0.2 the
            // label sits at 0.8.
            ann_textImprovingTechnologies2.Y = resultativityAxisMinimum + 3 * resultativityAxisMinimum;
            ann_textImprovingTechnologies2.ClipToChartArea = chartAreaTechnologiesMarketName;
            chart1.Annotations.Add(ann_textImprovingTechnologies2);
            #endregion

            #region Установка параметров осей диаграммы "AlternativeTechnologies"
            double xMin = 0;
            double xMax;

            // When either list is empty, the X range is the larger of 6 and the biggest
            // CreditDuration + 1 over both lists, or 0 if both are empty. Otherwise it is the
            // larger per-list maximum plus one, with no floor. Durations [3, 5] and [2] give 6.
            if (technologiesCreditUnused.Length == 0 || technologiesCreditUsingBefore.Length == 0)
            {
                xMax = Math.Max(6, technologiesCreditUnused.Concat(technologiesCreditUsingBefore).Select(item => item.CreditDuration + 1).DefaultIfEmpty(0).Max());
            }
            else
            {
                xMax = Math.Max(technologiesCreditUnused.Max(item => item.CreditDuration)+1, technologiesCreditUsingBefore.Max(item => item.CreditDuration)+1);
            }

            double yMin = 0;
            // Unit economy is shown from 0% to 99%.
            double yMax = 0.99;

            chart1.ChartAreas[chartAreaAlternativeTechnologiesName].AxisX.Minimum = xMin;
            chart1.ChartAreas[chartAreaAlternativeTechnologiesName].AxisX.Maximum = xMax;
            chart1.ChartAreas[chartAreaAlternativeTechnologiesName].AxisX.TitleFont = new Font("Trebuchet MS", 10, FontStyle.Bold);

            chart1.ChartAreas[chartAreaAlternativeTechnologiesName].AxisY.Minimum = yMin;
            chart1.ChartAreas[chartAreaAlternativeTechnologiesName].AxisY.Maximum = yMax;
            chart1.ChartAreas[chartAreaAlternativeTechnologiesName].AxisY.LabelStyle.Format = "0%";

            // A light translucent blue background sets this panel apart from the market panel.
            chart1.ChartAreas[chartAreaAlternativeTechnologiesName].BackColor = Color.FromArgb(64, 58, 181, 245);
            
            chart1.ChartAreas[chartAreaAlternativeTechnologiesName].AxisX.TitleForeColor = Color.FromArgb(0, 90, 130);
            chart1.ChartAreas[chartAreaAlternativeTechnologiesName].AxisX.LabelStyle.ForeColor = Color.FromArgb(0, 90, 130);

            chart1.ChartAreas[chartAreaAlternativeTechnologiesName].AxisY.TitleForeColor = Color.FromArgb(0, 90, 130);
            chart1.ChartAreas[chartAreaAlternativeTechnologiesName].AxisY.LabelStyle.ForeColor = Color.FromArgb(0, 90, 130);
            #endregion

            #region Установка параметров серий диаграммы "AlternativeTechnologies"
            var seriesNameUnusedTechnologiesEconomy = AppCtrl.ResString("seriesNameUnusedTechnologiesEconomy");
            chart1.Series.Add(seriesNameUnusedTechnologiesEconomy);
            chart1.Series[seriesNameUnusedTechnologiesEconomy].ChartArea = chartAreaAlternativeTechnologiesName;
            chart1.Series[seriesNameUnusedTechnologiesEconomy].ChartType = SeriesChartType.Point;
            chart1.Series[seriesNameUnusedTechnologiesEconomy].MarkerSize = 7;
            chart1.Series[seriesNameUnusedTechnologiesEconomy].MarkerColor = Color.DarkMagenta;
            chart1.Series[seriesNameUnusedTechnologiesEconomy].MarkerStyle = MarkerStyle.Triangle;
            chart1.Series[seriesNameUnusedTechnologiesEconomy].IsVisibleInLegend = false;
            chart1.Series[seriesNameUnusedTechnologiesEconomy].ShadowOffset = 2;
            chart1.Series[seriesNameUnusedTechnologiesEconomy].SmartLabelStyle.Enabled = true;

            // On the first chart, an empty point at (0, 0) is added first, so the counter below
            // starts at 0 instead of -1.
            if (firstRoundChart)
            {
                chart1.Series[seriesNameUnusedTechnologiesEconomy].Points.AddXY(0, 0);
                chart1.Series[seriesNameUnusedTechnologiesEconomy].Points.Last().IsEmpty = true;
            }

            // Holds the index of the last point in the series, so after each add it points at the
            // new point. It starts at -1 without the placeholder.
            int techUnusedCntr = chart1.Series[seriesNameUnusedTechnologiesEconomy].Points.Count - 1;
            for (int tech = 0; tech < unusedCount; tech++)
            {
                var techNo = Array.IndexOf(allTech, technologiesCreditUnused[tech].TechnologyName);
                // Only unused technologies with a positive payback are plotted, at (duration, unit
                // economy), labelled with the name.
                if (_allTechnologies[techNo].Name != GameSettings.BaseTechnologyName && _allTechnologies[techNo].StartTimeMoment < currRound + 3 && technologiesCreditUnused[tech].CreditDuration > 0)
                {
                    chart1.Series[seriesNameUnusedTechnologiesEconomy].Points.AddXY(technologiesCreditUnused[tech].CreditDuration, technologiesCreditUnused[tech].UnitEconomyPercent);
                    techUnusedCntr++;
                    chart1.Series[seriesNameUnusedTechnologiesEconomy].Points[techUnusedCntr].Label = technologiesCreditUnused[tech].TechnologyName;
                    chart1.Series[seriesNameUnusedTechnologiesEconomy].Points[techUnusedCntr].Font =
                        new Font("Trebuchet MS", 8F, FontStyle.Bold);
                    chart1.Series[seriesNameUnusedTechnologiesEconomy].Points[techUnusedCntr].ToolTip =
                        technologiesCreditUnused[tech].TechnologyName + "\n" + AppCtrl.ResString("tooltipPayback") + ": " + technologiesCreditUnused[tech].CreditDuration.ToString() + "\n"
                        + AppCtrl.ResString("tooltipEconomy") + ": " + technologiesCreditUnused[tech].UnitEconomyPercent.ToString("0%");
                }
            }

            // In-use technologies are plotted whatever their duration. They get a tooltip only
            // when the duration is positive.
            var seriesNameUsedTechnologiesEconomy = AppCtrl.ResString("seriesNameUsedTechnologiesEconomy");
            chart1.Series.Add(seriesNameUsedTechnologiesEconomy);
            chart1.Series[seriesNameUsedTechnologiesEconomy].ChartArea = chartAreaAlternativeTechnologiesName;
            chart1.Series[seriesNameUsedTechnologiesEconomy].ChartType = SeriesChartType.Point;
            chart1.Series[seriesNameUsedTechnologiesEconomy].MarkerSize = 7;
            chart1.Series[seriesNameUsedTechnologiesEconomy].MarkerColor = Color.FromArgb(10, 177, 42);
            chart1.Series[seriesNameUsedTechnologiesEconomy].MarkerStyle = MarkerStyle.Square;
            chart1.Series[seriesNameUsedTechnologiesEconomy].IsVisibleInLegend = false;
            chart1.Series[seriesNameUsedTechnologiesEconomy].ShadowOffset = 2;
            chart1.Series[seriesNameUsedTechnologiesEconomy].SmartLabelStyle.Enabled = true;

            for (int tech = 0; tech < inUseCount; tech++)
            {
                var techNo = Array.IndexOf(allTech, technologiesCreditUsingBefore[tech].TechnologyName);
                if (_allTechnologies[techNo].Name != GameSettings.BaseTechnologyName && _allTechnologies[techNo].StartTimeMoment < currRound + 3)
                {
                    // One point per passing iteration; Points[tech] addresses the point just added
                    // only while every earlier technology also passed the check.
                    chart1.Series[seriesNameUsedTechnologiesEconomy].Points.AddXY(technologiesCreditUsingBefore[tech].CreditDuration, technologiesCreditUsingBefore[tech].UnitEconomyPercent);
                    chart1.Series[seriesNameUsedTechnologiesEconomy].Points[tech].Label = technologiesCreditUsingBefore[tech].TechnologyName;
                    chart1.Series[seriesNameUsedTechnologiesEconomy].Points[tech].Font =
                        new Font("Trebuchet MS", 8F, FontStyle.Bold);
                    if (technologiesCreditUsingBefore[tech].CreditDuration > 0)
                    {
                        chart1.Series[seriesNameUsedTechnologiesEconomy].Points[tech].ToolTip =
                        technologiesCreditUsingBefore[tech].TechnologyName + "\n" + AppCtrl.ResString("tooltipPayback") + ": " + technologiesCreditUsingBefore[tech].CreditDuration.ToString() + "\n"
                        + AppCtrl.ResString("tooltipEconomy") + ": " + technologiesCreditUsingBefore[tech].UnitEconomyPercent.ToString("0%");
                    }                    
                }
            }
            #endregion
        }
    }
}
