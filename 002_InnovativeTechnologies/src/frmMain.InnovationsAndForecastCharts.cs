/*
 * Draws two charts on the shared chart1 control from the game history in _lstGameData, which is
 * read through GameModel. One chart plots cost against profit for each player in the logged-in
 * player's region, one spline per player. The other plots demand, forecast and sales by round for
 * the logged-in player alone, with lifecycle moments and a forecast-error callout. Both methods
 * clear chart1's series and annotations before drawing, so each call replaces whatever the other
 * one drew. Both treat the current round as AppCtrl.CurrentRoundNumber minus one.
 * GetPlayerSeriesColor supplies the per-player line colours for the first chart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GameModelLib;
using System.Resources;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml.Linq;
using Settings;
using PriceEquilibriumLib;
using EquationsSystemSolverLib;

namespace InnovativeTechnologies
{
    public partial class frmMain : Form
    {
        #region Приватные методы

        /// <summary>
        /// Отрисовка графика затраты/прибыль + эффективность от инноваций
        /// </summary>
        private void DrawChartInnovationsAndROI()
        {
            // Определим конструкцию вида "Company (Region)"
            string cmpCompoundName = AppCtrl.CurrentLoggedInUserName;

            // Определим имя компании текущего игрока
            string companyName = GetCompanyNameByCompoundName(cmpCompoundName);

            // Определим имя региона текущего игрока
            string regionName = GetRegionNameByCompoundName(cmpCompoundName);

            // Текущий раунд
            int curRound = AppCtrl.CurrentRoundNumber - 1;

            // Список всех активных игроков
            List<string> lstPlayers = GameModel.GetPlayersNamesAtRound(_lstGameData, curRound);
            lstPlayers = GameModel.GetPlayersNamesAtRound(_lstGameData, curRound);

            // Добавим параметра Графика
            string cstAxisYTitle1 = AppCtrl.ResString("axisTitleCost");
            // The Y title is passed along with the cost title; with cost on X and profit on Y,
            // each point is one round's (cost, profit) pair.
            string cstAxisYTitle2 = AppCtrl.ResString("axisTitleProfit");

            // Sets the title and both axis titles before the series are rebuilt below.
            SetChartParameters(chart1, false, _chrtTitleTotalProfitAndCost, cstAxisYTitle1, cstAxisYTitle2);

            // Очистим предыдущие значения
            chart1.Series.Clear();
            // Annotations are cleared along with series, because the loop below re-adds one text
            // annotation per player at the current round.
            chart1.Annotations.Clear();

            chart1.ChartAreas[0].AxisX.LabelStyle.Font = new Font("Trebuchet MS", 6);
            // X holds total cost here, not round numbers, so labels are formatted as whole numbers
            // and the axis is pinned to start at zero.
            chart1.ChartAreas[0].AxisX.LabelStyle.Format = "0";
            chart1.ChartAreas[0].AxisX.Minimum = 0;

            // Caps how many points one series may show at the number of entries in the game data
            // list; longer histories fall into the else branch, which keeps only the most recent
            // ones.
            int maxNumberOfPoints = _lstGameData.Count;

            // Добавим по серии для каждого игрока
            for (int i = 0; i < lstPlayers.Count; i++)
            {
                // Имя игрока
                string playerName = lstPlayers[i];

                // Имя игрока для графика
                string firmNameForChart = GetFirmNameForCharts(playerName);

                // Отрисовываем серию только для игроков, которые относятся к текущему региону
                if (CheckUserBelongsToCurrentPlayerRegion(playerName, cmpCompoundName))
                {
                    // Создадим новую Серию для текущего игрока
                    chart1.Series.Add(firmNameForChart);

                    // Определим параметры Серии
                    chart1.Series[firmNameForChart].ChartType = SeriesChartType.Spline;
                    // The same style applies to every player; only the colour below tells the
                    // series apart.
                    chart1.Series[firmNameForChart].MarkerStyle = MarkerStyle.Circle;
                    chart1.Series[firmNameForChart].MarkerSize = 7;
                    // The colour index is the player's position in the full list, not among the
                    // players kept by the region filter. Players from other regions therefore
                    // leave gaps in the colour sequence.
                    chart1.Series[firmNameForChart].Color = GetPlayerSeriesColor(i);
                    chart1.Series[firmNameForChart].BorderWidth = 2;
                    chart1.Series[firmNameForChart].ShadowOffset = 1;

                    // Each list row is read as [round, value] by the loops below, via item[0] and
                    // [k][1].
                    List<double[]> lstMetricTotalCost = GameModel.GetMetricValuesAllRounds(playerName, "TotalCost", _lstGameData);
                    List<double[]> lstMetricTotalProfit = GameModel.GetMetricValuesAllRounds(playerName, "TotalProfit", _lstGameData);
                    // Technology rows are read as [?, name] through [k][1], by the same index k as
                    // the profit rows.
                    List<object[]> listApplicableTechnologies = GameModel.GetTechnologiesUsedAtAllRounds(playerName, _lstGameData);

                    // Исключим раунд, следующий за MaxQRounds
                    lstMetricTotalCost = lstMetricTotalCost.Where(item => item[0] != GameSettings.MaxQRounds + 1).ToList();
                    // Both lists are filtered the same way, so the loops can pair cost and profit
                    // rows by the shared index k. This relies on both lists holding the same
                    // rounds in the same order.
                    lstMetricTotalProfit = lstMetricTotalProfit.Where(item => item[0] != GameSettings.MaxQRounds + 1).ToList();

                    // Tracks the index of the point just added. It starts at -1 so the first AddXY
                    // leaves it at 0, which is used to style that point.
                    int intPoints = -1;
                                        
                    // Если точек не больше допустимого количества, то выводим все
                    if (lstMetricTotalProfit.Count <= maxNumberOfPoints)
                    {
                        // Добавим значения
                        for (int k = 0; k < lstMetricTotalProfit.Count; k++)
                        {
                            // The round comes from the profit row and is used for the label, the
                            // tooltip and the current-round check.
                            int round           = (int)lstMetricTotalProfit[k][0];
                            double costVal      = lstMetricTotalCost[k][1];
                            double profitVal    = lstMetricTotalProfit[k][1];
                            // ROI is looked up for every point, but it is shown only when the
                            // point is the current round.
                            double roiVal       = GameModel.GetMetricAtRound("TotalROI", round, playerName, _lstGameData);
                                                        
                            // X is cost and Y is profit, so the spline follows the player's path
                            // through cost/profit space round by round, not along a time axis.
                            chart1.Series[firmNameForChart].Points.AddXY(costVal, profitVal);

                            // Узнаем имя точки в серии
                            intPoints++;

                            // Определим параметры текущей точки
                            chart1.Series[firmNameForChart].Points[intPoints].Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
                            // The label starts as the round number, so each point shows which
                            // round it belongs to.
                            chart1.Series[firmNameForChart].Points[intPoints].Label = round.ToString();

                            // Если указана не базовая технология
                            if (listApplicableTechnologies[k][1].ToString() != GameSettings.BaseTechnologyName)
                            {
                                // The technology name is appended on a new line only when it
                                // differs from the base technology, so base-technology rounds show
                                // just the number.
                                chart1.Series[firmNameForChart].Points[intPoints].Label += "\n" + listApplicableTechnologies[k][1].ToString();
                            }

                            chart1.Series[firmNameForChart].Points[intPoints].LabelForeColor = Color.DarkSlateBlue;

                            // The resource strings are fetched once for every point. The values do
                            // not change inside the loop.
                            string cstTooltipRound = AppCtrl.ResString("tooltipRound");
                            string cstTooltipTotalCost = AppCtrl.ResString("tooltipTotalCost");
                            string cstTooltipTotalProfit = AppCtrl.ResString("tooltipTotalProfit");

                            // Всплывающая подсказка
                            chart1.Series[firmNameForChart].Points[intPoints].ToolTip = firmNameForChart + "\n" +
                                                                                        cstTooltipRound + ": " + round.ToString() + "\n" +
                                                                                        cstTooltipTotalCost + ": " + costVal.ToString("0") + "\n" +
                                                                                        cstTooltipTotalProfit + ": " + profitVal.ToString("0") + "\n";

                            // Если это текущий раунд, то отметим его специальным символом
                            if (round == curRound)
                            {
                                // Marks the current round with a black-bordered triangle instead
                                // of a circle, and extends its label with TROI to three decimals.
                                chart1.Series[firmNameForChart].Points[intPoints].MarkerStyle = MarkerStyle.Triangle;
                                chart1.Series[firmNameForChart].Points[intPoints].MarkerBorderColor = Color.Black;

                                // Добавим рейтинг ROI
                                chart1.Series[firmNameForChart].Points[intPoints].Label += "\nTROI = " + roiVal.ToString("0.000");

                                // Также добавим надпись к текущей точке
                                TextAnnotation ant = new TextAnnotation();
                                // Binding the annotation to the chart axes makes X and Y data
                                // values rather than percentages of the chart.
                                ant.AxisX = chart1.ChartAreas[0].AxisX;
                                ant.AxisY = chart1.ChartAreas[0].AxisY;
                                // The name is nudged off the point: X by 0.1 percent, Y by 5
                                // percent. For example, cost 1000 and profit 200 put it at (1001,
                                // 210). A negative profit moves it further down.
                                ant.X = costVal * 1.001;
                                ant.Y = profitVal * 1.05;
                                ant.Text = firmNameForChart;
                                ant.Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
                                // One annotation is added for each player that has a current-round
                                // point. This is why Annotations.Clear runs before the loop.
                                chart1.Annotations.Add(ant);
                            }
                        }
                    }
                    else // Covers the situation, when maxNumberOfPoints < data points
                    {
                        // Keeps only the last maxNumberOfPoints rows. For example, with 12 rows
                        // and a cap of 10, k runs from 2 to 11, dropping the two oldest rounds.
                        int indexStart = lstMetricTotalProfit.Count - maxNumberOfPoints;
                        // Unlike the first branch, this loop does not add technology names to the
                        // labels. Points show only the round, plus TROI at the current round.
                        int indexEnd = lstMetricTotalProfit.Count;

                        // Добавим значения
                        for (int k = indexStart; k < indexEnd; k++)
                        {
                            int round           = (int)lstMetricTotalProfit[k][0];
                            double costVal      = lstMetricTotalCost[k][1];
                            double profitVal    = lstMetricTotalProfit[k][1];
                            double roiVal       = GameModel.GetMetricAtRound("TotalROI", round, playerName, _lstGameData);

                            // intPoints still starts at -1 here even though k starts at
                            // indexStart, because point indices in the series always begin at 0.
                            chart1.Series[firmNameForChart].Points.AddXY(costVal, profitVal);

                            // Узнаем имя точки в серии
                            intPoints++;

                            // Определим параметры текущей точки
                            chart1.Series[firmNameForChart].Points[intPoints].Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
                            // The label and colour match the first branch, apart from the missing
                            // technology line.
                            chart1.Series[firmNameForChart].Points[intPoints].Label = round.ToString();
                            chart1.Series[firmNameForChart].Points[intPoints].LabelForeColor = Color.DarkSlateBlue;

                            string cstTooltipRound = AppCtrl.ResString("tooltipRound");
                            string cstTooltipTotalCost = AppCtrl.ResString("tooltipTotalCost");
                            string cstTooltipTotalProfit = AppCtrl.ResString("tooltipTotalProfit");

                            // Всплывающая подсказка
                            chart1.Series[firmNameForChart].Points[intPoints].ToolTip = firmNameForChart + "\n" +
                                                                                        cstTooltipRound + ": " + round.ToString() + "\n" +
                                                                                        cstTooltipTotalCost + ": " + costVal.ToString("0") + "\n" +
                                                                                        cstTooltipTotalProfit + ": " + profitVal.ToString("0") + "\n";

                            // Если это текущий раунд, то отметим его специальным символом
                            if (round == curRound)
                            {
                                // Current-round styling and annotation match the first branch
                                // exactly.
                                chart1.Series[firmNameForChart].Points[intPoints].MarkerStyle = MarkerStyle.Triangle;
                                chart1.Series[firmNameForChart].Points[intPoints].MarkerBorderColor = Color.Black;

                                // Добавим рейтинг ROI
                                chart1.Series[firmNameForChart].Points[intPoints].Label += "\nTROI = " + roiVal.ToString("0.000");

                                // Также добавим надпись к текущей точке
                                TextAnnotation ant = new TextAnnotation();
                                ant.AxisX = chart1.ChartAreas[0].AxisX;
                                ant.AxisY = chart1.ChartAreas[0].AxisY;
                                // The same small offset as in the first branch keeps the firm name
                                // from sitting right on the triangle marker.
                                ant.X = costVal * 1.001;
                                ant.Y = profitVal * 1.05;
                                ant.Text = firmNameForChart;
                                ant.Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
                                chart1.Annotations.Add(ant);
                            }
                        }
                    }
                 }
            }
        }

        /// <summary>
        /// Отрисовка графика Продаж против Прогноза Продаж с жизненными фазами
        /// </summary>
        private void DrawChartSalesForecastDemand()
        {
            // Определим конструкцию вида "Company (Region)"
            string cmpCompoundName = AppCtrl.CurrentLoggedInUserName;

            // Определим имя компании текущего игрока
            string companyName = GetCompanyNameByCompoundName(cmpCompoundName);

            // Определим имя региона текущего игрока
            string regionName = GetRegionNameByCompoundName(cmpCompoundName);

            // Текущий раунд
            int curRound = AppCtrl.CurrentRoundNumber - 1;

            // Список всех активных игроков
            List<string> lstPlayers = GameModel.GetPlayersNamesAtRound(_lstGameData, curRound);

            // Рассчитаем шкалу на основании мета-данных
            double cstPaddingTop = 0.17;
            // The axis floor is zero, so cstAbsDif below equals the padded maximum.
            double cstPaddingBottom = 0.00;
            // Each regional maximum is rounded to a whole number and then padded by 17 percent to
            // leave headroom above the curves. For example, a maximum of 1000 becomes 1170.
            double cstAbsMaxDemand = Math.Round(GameModel.GetMetricAbsoluteMaximumForRegion(regionName, "Demand", _lstGameData), 0) * (1 + cstPaddingTop);
            double cstAbsMaxSales = Math.Round(GameModel.GetMetricAbsoluteMaximumForRegion(regionName, "Sales", _lstGameData), 0) * (1 + cstPaddingTop);
            double cstAbsMaxOrder = Math.Round(GameModel.GetMetricAbsoluteMaximumForRegion(regionName, "Order", _lstGameData), 0) * (1 + cstPaddingTop);

            // The axis must fit whichever of demand, sales and order peaks highest, so the largest
            // padded value is picked.
            double[] arrForCalcs = new double[] { cstAbsMaxDemand, cstAbsMaxSales, cstAbsMaxOrder };
            // Starting from double.MinValue means any of the three values replaces it, including
            // negative ones.
            double cstMax = double.MinValue;
            for (int i = 0; i < arrForCalcs.Length; i++)
            {
                if (cstMax < arrForCalcs[i])
                {
                    cstMax = arrForCalcs[i];
                }
            }

            // Абсолютный максимум
            double cstAbsMax = cstMax;
            double cstAbsMin = cstPaddingBottom;
            // cstAbsDif is fixed here from the metric maximum. It keeps that value even when the
            // branch below replaces cstAbsMax for early rounds.
            double cstAbsDif = cstAbsMax - cstAbsMin;

            // Параметры оси Y
            if (curRound > 1)
                chart1.ChartAreas[0].AxisY.Maximum = cstAbsMax;
            else
            {
                // Reached when the current round is 1 or less, where the history is too short for
                // the metric maxima. The axis top is instead 1.5 times the value from
                // GetMaximumDifferentialDemand over the scenario rounds.
                cstAbsMax = 1.5*GameModel.GetMaximumDifferentialDemand(Settings.GameSettings.MaxQScenarioRounds);
                // This replaced cstAbsMax also feeds the lifecycle moments, the label spacing
                // epsilon and the callout position below.
                chart1.ChartAreas[0].AxisY.Maximum = cstAbsMax;
            }
            // Параметры оси Х
            chart1.ChartAreas[0].AxisX.Minimum = 1;
            // X runs from round 1 to the last scenario round, so the whole scenario span is
            // visible even when few rounds are played.
            chart1.ChartAreas[0].AxisX.Maximum = GameSettings.MaxQScenarioRounds;

            // Unlike the other chart, the axis titles here are literal Russian strings rather than
            // resource lookups.
            SetChartParameters(chart1, false, _chrtTitleSalesForecastDemand, 
                               "Раунды", "Продажи/Прогноз продаж, шт.");

            // Очистим предыдущие значения
            chart1.Series.Clear();
            // Clearing happens after the axis setup but before the lifecycle moments, the value
            // labels and the series are added.
            chart1.Annotations.Clear();

            // Добавим оперные точки олицетворяющие жизненный цикл
            AddLifecycleMomentsToChart(chart1, _arrLifecycleMoments, cstAbsMax, cstAbsDif);

            // Добавим метки последних значений
            double cstDemand = GameModel.GetMetricAtRound("Demand", curRound, AppCtrl.CurrentLoggedInUserName, _lstGameData);
            // The forecast shown is the player's Order metric for the current round.
            double cstForecast = GameModel.GetMetricAtRound("Order", curRound, AppCtrl.CurrentLoggedInUserName, _lstGameData);
            double cstSales = GameModel.GetMetricAtRound("Sales", curRound, AppCtrl.CurrentLoggedInUserName, _lstGameData);
            // Relative forecast error is |demand - forecast| / demand. For example, demand 200 and
            // order 150 give 0.25, shown as 25.00%. With zero demand the double division gives
            // Infinity, or NaN if the order is also zero, and no exception is raised.
            double cstDiff = Math.Abs(cstDemand - cstForecast) / cstDemand;
            
            string cstFirmName = GetFirmNameForCharts(AppCtrl.CurrentLoggedInUserName);

            // The three value labels sit at the current round's X, each at the height of the value
            // it names.
            TextAnnotation anSales = new TextAnnotation();
            anSales.AxisX = chart1.ChartAreas[0].AxisX;
            anSales.AxisY = chart1.ChartAreas[0].AxisY;
            anSales.X = curRound;
            anSales.Y = cstSales;
            anSales.Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
            // The chart firm name is reused with "Firm" replaced by the Russian word for sales, so
            // the label carries the player's identifier.
            anSales.Text = cstFirmName.Replace("Firm", "Продажи") + ": " +
                            cstSales.ToString("0");

            chart1.Annotations.Add(anSales);

            TextAnnotation anDemand = new TextAnnotation();
            anDemand.AxisX = chart1.ChartAreas[0].AxisX;
            anDemand.AxisY = chart1.ChartAreas[0].AxisY;
            anDemand.X = curRound;
            anDemand.Y = cstDemand;
            anDemand.Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
            // Values are printed with no decimals.
            anDemand.Text = "Спрос: " + cstDemand.ToString("0");

            chart1.Annotations.Add(anDemand);

            TextAnnotation anOrder = new TextAnnotation();
            anOrder.AxisX = chart1.ChartAreas[0].AxisX;
            anOrder.AxisY = chart1.ChartAreas[0].AxisY;
            anOrder.X = curRound;
            anOrder.Y = cstForecast;
            anOrder.Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
            anOrder.Text = "Прогнозируемый спрос: " + cstForecast.ToString("0");

            // All three labels are added before the overlap check, which then adjusts their Y
            // values.
            chart1.Annotations.Add(anOrder);

            // Если значения построения совпадают, то выставим различную вертикальность, чтобы не искажалось пространство
            // По эпсилону
            double cstVerticalEpsilon = Math.Pow(10, Math.Truncate(Math.Log10(cstAbsMax)));
            // The epsilon is the power of ten at or below the axis maximum: 1170 gives log10 about
            // 3.07, truncated to 3, so 1000, and labels move by 100. Equal values are separated so
            // their labels do not print on top of each other.
            if (cstSales == cstForecast)
            {
                // Only exact equality is checked. Values that differ slightly keep their labels at
                // their own heights.
                anOrder.Y += cstVerticalEpsilon / 10;
            }
            if (cstSales == cstDemand)
            {
                // When all three values are equal, the order label moves up here and back down
                // below, so only the sales label ends up shifted, 100 units lower in the example
                // above.
                anSales.Y -= cstVerticalEpsilon / 10;
            }
            if (cstForecast == cstDemand)
            {
                // Here the order label is pushed down. If sales also matched, this cancels the
                // earlier upward shift.
                anOrder.Y -= cstVerticalEpsilon / 10;
            }

            // Отрисуем оси осей
            chart1.ChartAreas[0].AxisX.LabelStyle.Font = new Font("Trebuchet MS", 6);

            // Добавим значения Сбыта и Прогноза сбыта в порядке обратном
            int markerIndex = -1;
            // The loop walks players from last to first, but the condition below passes only the
            // logged-in player's own name.
            for (int i = lstPlayers.Count - 1; i >= 0; i--)
            {
                // Имя игрока
                string playerName = lstPlayers[i];

                // Имя игрока для графика
                string firmNameForChart = GetFirmNameForCharts(playerName);

                // Отрисовываем серию только для текущего игрока, если он относится к текущему региону
                if (CheckUserBelongsToCurrentPlayerRegion(playerName, cmpCompoundName) && playerName == AppCtrl.CurrentLoggedInUserName)
                {
                    // Сформируем List: Раунд, Продажи
                    List<double[]> lstMetricSales = GameModel.GetMetricValuesAllRounds(playerName, "Sales", _lstGameData);

                    // Сформируем List: Раунд, Спрос
                    List<double[]> lstMetricDemand = GameModel.GetMetricValuesAllRounds(playerName, "Demand", _lstGameData);

                    // Сформируем List: Раунд, Порядка
                    List<double[]> lstMetricOrder = GameModel.GetMetricValuesAllRounds(playerName, "Order", _lstGameData);

                    // Сформируем имена серий
                    string strSeriesNameSales = firmNameForChart + ": Продажи";
                    // Series names are prefixed with the firm name, so the legend shows whose
                    // demand, forecast and sales they are.
                    string strSeriesNameDemand = firmNameForChart + ": Спрос";
                    string strSeriesNameForecast = firmNameForChart + ": Прогнозируемый спрос";

                    // Series are added in the order demand, forecast, sales, so the sales line is
                    // drawn after the other two.
                    chart1.Series.Add(strSeriesNameDemand);

                    // Определим параметры Серии спроса
                    chart1.Series[strSeriesNameDemand].ChartType = SeriesChartType.Spline;
                    // Demand gets the widest line at 5 and takes the chart's default colour, since
                    // none is set.
                    chart1.Series[strSeriesNameDemand].BorderWidth = 5;
                    chart1.Series[strSeriesNameDemand].MarkerBorderColor = Color.Black;
                    chart1.Series[strSeriesNameDemand].MarkerStyle = MarkerStyle.Circle;
                    chart1.Series[strSeriesNameDemand].MarkerSize = 6;

                    // Создадим новую серию для ПРОГНОЗОВ
                    chart1.Series.Add(strSeriesNameForecast);

                    // Определим параметры Серии данной
                    chart1.Series[strSeriesNameForecast].ChartType = SeriesChartType.Spline;
                    // BorderWidth is set to 3 here and to 5 a few lines later. The later
                    // assignment wins, so the forecast line is 5 wide.
                    chart1.Series[strSeriesNameForecast].BorderWidth = 3;
                    chart1.Series[strSeriesNameForecast].MarkerBorderColor = Color.Black;
                    chart1.Series[strSeriesNameForecast].MarkerStyle = MarkerStyle.Circle;
                    chart1.Series[strSeriesNameForecast].Color = Color.DarkSlateBlue;
                    chart1.Series[strSeriesNameForecast].BorderWidth = 5;
                    chart1.Series[strSeriesNameForecast].MarkerSize = 6;

                    chart1.Series.Add(strSeriesNameSales);

                    // Определим параметры Серии данной
                    chart1.Series[strSeriesNameSales].ChartType = SeriesChartType.Spline;
                    chart1.Series[strSeriesNameSales].MarkerBorderColor = Color.Black;
                    chart1.Series[strSeriesNameSales].MarkerStyle = MarkerStyle.Circle;
                    chart1.Series[strSeriesNameSales].MarkerSize = 5;
                    // Sales is the thinnest line, red with width 2, so it stays visible over the
                    // two wider lines drawn before it.
                    chart1.Series[strSeriesNameSales].Color = Color.Red;
                    chart1.Series[strSeriesNameSales].BorderWidth = 2;

                    // Добавим значения
                    int pointNumber = -1;

                    // The loop length follows the sales list, and demand and order are read by the
                    // same index k. All three lists must hold the same rounds in the same order.
                    for (int k = 0; k < lstMetricSales.Count; k++)
                    {
                        // Значения Раунда
                        int rnd = (int)lstMetricSales[k][0];

                        // Значения Продаж
                        double salesValue = lstMetricSales[k][1];

                        // Значения Спроса
                        double demandValue = lstMetricDemand[k][1];

                        // Значения Прогноза
                        double orderValue = lstMetricOrder[k][1];

                        // Добавим текущие значения
                        chart1.Series[strSeriesNameDemand].Points.AddXY(rnd, demandValue);
                        // X is the round number here, unlike the cost/profit chart, so the three
                        // lines share the round axis set above.
                        chart1.Series[strSeriesNameForecast].Points.AddXY(rnd, orderValue);
                        chart1.Series[strSeriesNameSales].Points.AddXY(rnd, salesValue);

                        // Добавим подсказку
                        pointNumber++;
                        // pointNumber was just incremented, so it points at the point each series
                        // received in this iteration.
                        chart1.Series[strSeriesNameDemand].Points[pointNumber].ToolTip = "Раунд: " + rnd.ToString() + "\nСпрос: " + demandValue.ToString("0");

                        // The forecast tooltip labels the value as an order, matching the Order
                        // metric it comes from.
                        chart1.Series[strSeriesNameForecast].Points[pointNumber].ToolTip = "Раунд: " + rnd.ToString() + "\nЗаказ: " + orderValue.ToString("0");

                        chart1.Series[strSeriesNameSales].Points[pointNumber].ToolTip = "Раунд: " + rnd.ToString() + "\nПродажи: " + salesValue.ToString("0");

                        // Если это текущий раунд, то отметим его специальным символом
                        if (rnd == curRound)
                        {
                            // The marker series is created when the loop reaches the current
                            // round's row.
                            chart1.Series.Add("Player Markers");

                            // A Point chart type draws the markers unconnected, and keeping them
                            // out of the legend leaves only the three lines there.
                            chart1.Series["Player Markers"].ChartType = SeriesChartType.Point;
                            chart1.Series["Player Markers"].MarkerStyle = MarkerStyle.Triangle;
                            chart1.Series["Player Markers"].MarkerSize = 7;
                            chart1.Series["Player Markers"].MarkerBorderColor = Color.Black;
                            chart1.Series["Player Markers"].MarkerColor = Color.DarkOrange;
                            chart1.Series["Player Markers"].IsVisibleInLegend = false;
                            chart1.Series["Player Markers"].SmartLabelStyle.Enabled = true;

                            // Добавим Рыночную долю
                            double marketShare = GameModel.GetMetricAtRound("MarketShare", curRound, playerName, _lstGameData);

                            // Также добавим надпись к текущей точке
                            chart1.Series["Player Markers"].Points.AddXY(rnd, salesValue);
                            // markerIndex counts points in the marker series. After this increment
                            // it is 0, the sales marker, which alone gets a tooltip.
                            markerIndex++;
                            // The tooltip adds the player's market share for the current round,
                            // formatted as a percentage.
                            chart1.Series["Player Markers"].Points[markerIndex].ToolTip = firmNameForChart + "\nРаунд: " + curRound.ToString() +
                                                                                          "\nПродажи: " + salesValue.ToString("0") +
                                                                                          "\nРыночная доля: " + marketShare.ToString("0.00%");

                            // Demand and order also get triangle markers at the current round, but
                            // without tooltips. Incrementing markerIndex just keeps it equal to
                            // the last point's index.
                            chart1.Series["Player Markers"].Points.AddXY(rnd, demandValue);
                            markerIndex++;
                            chart1.Series["Player Markers"].Points.AddXY(rnd, orderValue);
                            markerIndex++;
                            
                        }
                    }
                }
            }

            // Добавим отсойник с точностью прогноза
            CalloutAnnotation callout = new CalloutAnnotation();
            // The callout is placed in axis units, like the value labels.
            callout.AxisX = chart1.ChartAreas[0].AxisX;
            callout.AxisY = chart1.ChartAreas[0].AxisY;
            if (curRound == 1)
            {
                // X is the box position to the left of the current round: 2.75 rounds left at
                // round 1 with an 8-point font, 3.75 rounds left otherwise with a 10-point font.
                callout.X = curRound - 2.75;
                callout.Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
            }
            else
            {
                callout.X = curRound - 3.75;
                callout.Font = new Font("Trebuchet MS", 10, FontStyle.Bold);
            }
            // The box sits below zero by a quarter of the same power-of-ten epsilon. For example,
            // an axis top of 1170 gives Y = -250.
            callout.Y = -1 * 0.25 * Math.Pow(10, Math.Truncate(Math.Log10(cstAbsMax)));
            // The arrow points to the current round on the zero line, tying the error figure to
            // that round.
            callout.AnchorX = curRound;
            callout.AnchorY = 0;
            callout.CalloutAnchorCap = LineAnchorCapStyle.Arrow;
            callout.CalloutStyle = CalloutStyle.Rectangle;
            callout.LineColor = Color.DarkSlateBlue;
            // The error is shown as a percentage with two decimals, so 0.25 becomes 25.00%.
            callout.Text = "Ошибка прогноза: " + cstDiff.ToString("0.00%");
            callout.ForeColor = Color.DarkSlateGray;
            chart1.Annotations.Add(callout);
        }

        /// <summary>
        /// Возвращает цвет для кривой по номеру игрока
        /// </summary>
        /// <param name="inxPlayer">Номер игрока в списке (первый = 0)</param>
        /// <returns></returns>
        private Color GetPlayerSeriesColor(int inxPlayer)
        {
            // Transparent is the fallback for any index outside 0 to 3, so a fifth player's line
            // would not be visible.
            Color retColor = Color.Transparent;

            // Only indices 0 to 3 map to a visible colour: red, dark orange, dark cyan, dark
            // green.
            if (inxPlayer == 0)
                retColor = Color.Red;
            else if (inxPlayer == 1)
                retColor = Color.DarkOrange;
            else if (inxPlayer == 2)
                retColor = Color.DarkCyan;
            else if (inxPlayer == 3)
                retColor = Color.DarkGreen;

            return retColor;
        }

        #endregion
    }
}
