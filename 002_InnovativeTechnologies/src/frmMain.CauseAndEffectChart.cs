/*
 * Draws two side-by-side chart views into chart1 from the round history in _lstGameData: a
 * cause/effect pair whose metrics, titles and scaling come from CauseEffectChartSettings, and a
 * fixed unit-cost/price pair. Each drawing method clears chart1's areas and legends, adds two
 * named areas, fixes their positions and axis ranges, then adds one line series per player per
 * area with one point per recorded round, read through GameModel.GetMetricAtRound. Points of the
 * current round and points where a firm used a non-base technology get text labels. A triangle
 * point for the logged-in user's "PriceOptimal" value at the current round is added to whichever
 * area shows "Price". In the cause/effect view, DrawAnnotationOnGameStart also places a hint text
 * in each area, but only early in the game as decided by AppCtrl state.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using GameModelLib;
using Settings;

namespace InnovativeTechnologies
{
    public partial class frmMain
    {
        /// <summary>
        /// Отображает пояснительную надпись для игроков на графике
        /// </summary>
        /// <param name="chartArea"></param>
        /// <param name="annotationText"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private void DrawAnnotationOnGameStart(
            ChartArea chartArea,
            string annotationText,
            double x,
            double y
        )
        {
            // The hint shows only in the "StartGame" state, or in "ContinueGame" when
            // AppCtrl.CurrentRoundNumber is 2. The chart methods plot up to
            // AppCtrl.CurrentRoundNumber - 1, so in the second case their current round is 1, and
            // the cause/effect axes use the configured start ranges that the caller's Y position
            // is computed from.
            if (AppCtrl.GameState == "StartGame"
                || (AppCtrl.GameState == "ContinueGame" && AppCtrl.CurrentRoundNumber == 2))
            {
                // Because AxisX and AxisY are set, X and Y are read in that area's axis units
                // (rounds and metric values), not in chart percentages, so the text stays anchored
                // to the given area.
                TextAnnotation annotation = new TextAnnotation
                {
                    AxisX = chartArea.AxisX,
                    AxisY = chartArea.AxisY,
                    Font = new Font("Trebuchet MS", 10, FontStyle.Bold),
                    ForeColor = Color.DarkSlateBlue,
                    Text = annotationText,
                    X = x,
                    Y = y
                };
                // The annotation goes into the chart-wide collection, so each call on the same
                // chart adds one more text.
                chart1.Annotations.Add(annotation);
            }
        }

        /// <summary>
        /// Строит график причинно-следственной связи.
        /// </summary>
        /// <param name="chartSettings">
        /// Настройки графика причинно-следственной связи.
        /// </param>
        private void DrawChartCauseAndEffect(CauseEffectChartSettings chartSettings)
        {
            // параметры причинной связи:
            // - диапозон значения метрики
            // - название метрики
            // метрики цены (причинная область):
            // - минимальная стартовая цена
            // - текущая максимальная цена
            // - максимальная допустимая цена (верхняя граница области на графике)

            // метрики параметра следствия (следственная область):
            // - минимальная стартовая метрика
            // - текущая максимальная метрика
            // - максимальная допустимая метрика

            // необходимо построить 2 области на одном графике.
            // По оси ординат (Х-ы) нанести количество раундов, по оси аппликат (У-ки) - диапазон метрики причины
            // 
            // причинной области графика:
            // 1) нанести серию точек значений метрики причины по количеству игроков на каждом раунде.
            // Соединить все точки одного игрока между собой линией.
            // 
            // следственной области графика:
            // 1) нанести серию точек значений метрики следствия по количеству игроков на каждом раунде.
            // Соединить все точки одного игрока между собой линией.

            string playerName = AppCtrl.CurrentLoggedInUserName;
            // The logged-in user's firm name is used only to name the "_Nash" marker series.
            string firmName = GetFirmNameForCharts(playerName);

            // Player names come from the first round's answers, keeping only entries of type
            // "Player". At least one round of data is required. The array order sets each firm's
            // playerIndex and so its series color in both areas.
            var lstPlayerNames = _lstGameData[0].PlayerAnswers
                                                .Where(ans => ans.Type == "Player")
                                                .Select(player => player.PlayerName).ToArray();

            int playersCount = lstPlayerNames.Length;
            // Used only to place the start annotation horizontally.
            int maxRoundsCount = GameSettings.MaxQRounds;
            // The loops plot rounds 1 to this count by position, so round numbers in the data are
            // assumed to run from 1 without gaps.
            int reallyRoundsCount = _lstGameData.Count;
            // One less than AppCtrl.CurrentRoundNumber. This value picks the axis-range branch,
            // the points that get value labels, and the X of the Nash marker. For example, AppCtrl
            // round 5 labels the round 4 points.
            int currentRoundNumber = AppCtrl.CurrentRoundNumber - 1;

            // Firm names line up by index with lstPlayerNames and feed the series names, legend
            // texts and labels.
            var lstFirmNames = lstPlayerNames.Select(GetFirmNameForCharts).ToArray();
            string causeAreaName = chartSettings.CauseAreaName;
            string effectAreaName = chartSettings.EffectAreaName;

            // The chart title joins both axis titles, for example "Price -> Sales" for titles
            // "Price" and "Sales".
            SetChartParameters(
                    this.chart1,
                    false,
                    $"{chartSettings.AxisYTitleCauseArea} -> {chartSettings.AxisYTitleEffectArea}"
            );
            // Both areas are rebuilt on every draw under the names from the settings. Those names
            // must differ, because every later lookup goes by name.
            this.chart1.ChartAreas.Clear();
            this.chart1.Legends.Clear();
            this.chart1.ChartAreas.Add(new ChartArea(causeAreaName));
            this.chart1.ChartAreas.Add(new ChartArea(effectAreaName));
            SetChartAreaParameters(
                    this.chart1,
                    causeAreaName,
                    false,
                    "",
                    chartSettings.AxisXTitleCauseArea,
                    chartSettings.AxisYTitleCauseArea
            );
            SetChartAreaParameters(
                    this.chart1,
                    effectAreaName,
                    false,
                    "",
                    chartSettings.AxisXTitleEffectArea,
                    chartSettings.AxisYTitleEffectArea
            );
            // Positions are percentages of the chart. The cause area spans 0–47% and the effect
            // area 50–97% horizontally, and both span 10–95% vertically, leaving a 3% gap between
            // them.
            this.chart1.ChartAreas[causeAreaName].Position.X = 0;
            this.chart1.ChartAreas[causeAreaName].Position.Y = 10;
            this.chart1.ChartAreas[causeAreaName].Position.Width = 47;
            this.chart1.ChartAreas[causeAreaName].Position.Height = 85;
            this.chart1.ChartAreas[effectAreaName].Position.X = 50;
            this.chart1.ChartAreas[effectAreaName].Position.Y = 10;
            this.chart1.ChartAreas[effectAreaName].Position.Width = 47;
            // Besides the effect area height, this line sets the cause area's X minimum. Both X
            // axes span 1 to MaxQRounds regardless of how many rounds are recorded, so the scale
            // does not shift as rounds are added.
            this.chart1.ChartAreas[effectAreaName].Position.Height = 85;            this.chart1.ChartAreas[causeAreaName].AxisX.Minimum = 1;
            this.chart1.ChartAreas[causeAreaName].AxisX.Maximum = GameSettings.MaxQRounds;
            this.chart1.ChartAreas[effectAreaName].AxisX.Minimum = 1;
            this.chart1.ChartAreas[effectAreaName].AxisX.Maximum = GameSettings.MaxQRounds;
            // In round 1 the Y ranges come straight from the configured start bounds instead of
            // being computed from data.
            if (currentRoundNumber == 1)
            {
                this.chart1.ChartAreas[causeAreaName].AxisY.Minimum
                        = chartSettings.MinStartCauseValue;
                this.chart1.ChartAreas[causeAreaName].AxisY.Maximum
                        = chartSettings.MaxStartCauseValue;
                this.chart1.ChartAreas[effectAreaName].AxisY.Minimum
                        = chartSettings.MinStartEffectValue;
                this.chart1.ChartAreas[effectAreaName].AxisY.Maximum
                        = chartSettings.MaxStartEffectValue;
            }
            else
            {
                // For each round, GameModel is asked for the lowest cause-metric value at that
                // round, and zero or negative results are dropped. Min throws
                // InvalidOperationException when no round gives a positive value, so at least one
                // positive value is needed here.
                double[] valuesMin
                        = this._lstGameData
                                .Select(roundData => GameModel.GetMinMetricAtRound(
                                                                chartSettings.CauseMetricName,
                                                                roundData.RoundNumber,
                                                                this._lstGameData)
                                ).Where(val => val > 0)
                                .ToArray();
                double minimalMetricValueForCauseArea = valuesMin.Min();
                // Same pass for the highest value at each round, again keeping only positive
                // results, so Max also needs at least one.
                double[] valuesMax
                        = this._lstGameData
                                .Select(roundData => GameModel.GetMaxMetricAtRound(
                                                                chartSettings.CauseMetricName,
                                                                roundData.RoundNumber,
                                                                this._lstGameData)
                                //здесь значение max последовательности из с метриками разных фирм
                                ).Where(val => val > 0)
                                .ToArray();
                double maximalMetricValueForCauseArea = valuesMax.Max();

                // The bounds are rounded to two decimals and then widened by the configured
                // fractions. With min 100.456, max 200 and both fractions 0.1, the axis runs from
                // 100.46 × 0.9 = 90.414 to 200 × 1.1 = 220.
                double minValueForCauseAreaAtChart
                        = System.Math.Round(minimalMetricValueForCauseArea, 2)
                        * (1 - chartSettings.MinCauseScalePercent);
                double maxValueForCauseAreaAtChart
                        = System.Math.Round(maximalMetricValueForCauseArea, 2)
                        * (1 + chartSettings.MaxCauseScalePercent);
                this.chart1.ChartAreas[causeAreaName].AxisY.Minimum = minValueForCauseAreaAtChart;
                this.chart1.ChartAreas[causeAreaName].AxisY.Maximum = maxValueForCauseAreaAtChart;

                // The effect area repeats the cause-area computation with the effect metric name
                // and its own scale fractions. The same need for at least one positive value
                // applies.
                double[] valuesMin2
                        = this._lstGameData
                                .Select(roundData => GameModel.GetMinMetricAtRound(
                                                                chartSettings.EffectMetricName,
                                                                roundData.RoundNumber,
                                                                this._lstGameData)
                                ).Where(val => val > 0)
                                .ToArray();
                double minimalMetricValueForEffectArea = valuesMin2.Min();
                double[] valuesMax2
                        = this._lstGameData
                                .Select(roundData => GameModel.GetMaxMetricAtRound(
                                                                chartSettings.EffectMetricName,
                                                                roundData.RoundNumber,
                                                                this._lstGameData)
                                ).Where(val => val > 0)
                                .ToArray();
                double maximalMetricValueForEffectArea = valuesMax2.Max();

                // Example: effect minimum 50 with MinEffectScalePercent 0.2 gives an axis minimum
                // of 50 × 0.8 = 40.
                double minValueForEffectAreaAtChart
                        = System.Math.Round(minimalMetricValueForEffectArea, 2)
                        * (1 - chartSettings.MinEffectScalePercent);
                double maxValueForEffectAreaAtChart
                        = System.Math.Round(maximalMetricValueForEffectArea, 2)
                        * (1 + chartSettings.MaxEffectScalePercent);

                this.chart1.ChartAreas[effectAreaName].AxisY.Minimum = minValueForEffectAreaAtChart;
                this.chart1.ChartAreas[effectAreaName].AxisY.Maximum = maxValueForEffectAreaAtChart;
            }
            // These format strings are also used below for tooltip and label values, so axis ticks
            // and point texts show numbers the same way.
            this.chart1.ChartAreas[causeAreaName].AxisY.LabelStyle.Format
                    = chartSettings.NumberFormatCauseArea;
            this.chart1.ChartAreas[effectAreaName].AxisY.LabelStyle.Format
                    = chartSettings.NumberFormatEffectArea;

            // The same localized text is passed to both annotation calls, one per area.
            string annTextStart = AppCtrl.ResString("annTextStart");

            //вывод первой области графика на экран
            for (int playerIndex = 0; playerIndex < playersCount; playerIndex++)
            {
                string chartFirmName = lstFirmNames[playerIndex];
                // One entry per round in round order, indexed by roundIndex. Element [1] holds the
                // technology name that is compared with the base technology. The list needs at
                // least reallyRoundsCount entries.
                List<object[]> roundsWithTech = GameModel.GetTechnologiesUsedAtAllRounds(
                                lstPlayerNames[playerIndex],
                                _lstGameData
                );

                // Series names join the firm name and the axis title and must be unique in
                // chart1.Series. The legend text shows only the firm name.
                string lineNameCause = $"{chartFirmName}: {chartSettings.AxisYTitleCauseArea}";
                // Создадим Line-series для показателя причинной связи
                chart1.Series.Add(lineNameCause);
                chart1.Series[lineNameCause].ChartArea = causeAreaName;
                chart1.Series[lineNameCause].ChartType = SeriesChartType.Line;
                chart1.Series[lineNameCause].LegendText = chartFirmName;
                chart1.Series[lineNameCause].MarkerStyle = MarkerStyle.Circle;
                chart1.Series[lineNameCause].MarkerSize = 5;
                chart1.Series[lineNameCause].BorderWidth = 3;
                chart1.Series[lineNameCause].BorderColor = Color.Black;
                chart1.Series[lineNameCause].ShadowColor = Color.DarkGray;
                chart1.Series[lineNameCause].ShadowOffset = 3;
                // The color depends only on playerIndex, so a firm has the same color in both
                // areas.
                chart1.Series[lineNameCause].Color = GetPlayerSeriesColor(playerIndex);

                for (int roundIndex = 0; roundIndex < reallyRoundsCount; roundIndex++)
                {
                    // В точках значения вытаскиваются из истории данных
                    int roundNumber = roundIndex + 1;
                    double causeValue = GameModel.GetMetricAtRound(
                                    chartSettings.CauseMetricName,
                                    roundNumber,
                                    lstPlayerNames[playerIndex],
                                    this._lstGameData
                    );
                    // The series is new and gets exactly one point per round in order, so
                    // Points[roundIndex] below is the point just added.
                    chart1.Series[lineNameCause].Points.AddXY(roundNumber, causeValue);

                    // The tooltip shows firm, round and the formatted value, for example "Firm
                    // A\nRound: 3\nPrice: 120" with a "0" format.
                    chart1.Series[lineNameCause].Points[roundIndex].ToolTip
                            = $"{lstFirmNames[playerIndex]}\n{AppCtrl.ResString("tooltipRound")}: "
                            + $"{roundNumber}\n{chartSettings.AxisYTitleCauseArea}: "
                            + $"{causeValue.ToString(chartSettings.NumberFormatCauseArea)}";
                    if (roundNumber == currentRoundNumber)
                    {
                        chart1.Series[lineNameCause].Points[roundIndex].Label
                                = $"{chartFirmName}: {causeValue.ToString(chartSettings.NumberFormatCauseArea)}";
                    }

                    // Only the current round's point gets a permanent value label, drawn to the
                    // right in bold 8-point type.
                    if (roundNumber == currentRoundNumber)
                    {
                        chart1.Series[lineNameCause].Points[roundIndex].Label
                                = $"{chartFirmName}: {causeValue.ToString(chartSettings.NumberFormatCauseArea)}";
                        chart1.Series[lineNameCause].Points[roundIndex]["LabelStyle"] = "Right";
                        chart1.Series[lineNameCause].Points[roundIndex].Font
                                = new Font("Trebuchet MS", 8, FontStyle.Bold);
                    }

                    // When the round's technology differs from the base technology, its name is
                    // appended on a new line. On points that are not in the current round, the
                    // label starts with that line break, because no value text was set.
                    if (roundsWithTech[roundIndex][1].ToString() != GameSettings.BaseTechnologyName)
                    {
                        chart1.Series[lineNameCause].Points[roundIndex].Label
                                += $"\n{roundsWithTech[roundIndex][1].ToString()}";
                        chart1.Series[lineNameCause].Points[roundIndex]["LabelStyle"] = "Right";
                        chart1.Series[lineNameCause].Points[roundIndex].Font
                                = new Font("Trebuchet MS", 8, FontStyle.Bold);
                    }
                }
            }

            //Вывод пояснительного сообщения на стартовом раунде игры(первая часть сообщения)
            float annotationPos = 60.0f; //в процентах
            // With annotationPos 60, annX = 60 / 40 = 1.5. The Y below is then (1.5 × max + min) /
            // 2.5 = 0.6 × max + 0.4 × min, that is 60% of the way up the start range. For a range
            // of 100 to 200 that gives 160.
            double annX = (annotationPos / (100 - annotationPos));
            // X is MaxQRounds − 13 in round units, for example 7 when MaxQRounds is 20.
            DrawAnnotationOnGameStart(
                chart1.ChartAreas[chartSettings.CauseAreaName],
                annTextStart,
                maxRoundsCount - 13,
                (annX * chartSettings.MaxStartCauseValue + chartSettings.MinStartCauseValue) / (1 + annX)
            );

            //вывод второй области графика на экран
            for (int playerIndex = 0; playerIndex < playersCount; playerIndex++)
            {
                string chartFirmName = lstFirmNames[playerIndex];
                List<object[]> roundsWithTech = GameModel.GetTechnologiesUsedAtAllRounds(
                                lstPlayerNames[playerIndex],
                                _lstGameData
                );

                // The name uses the effect axis title. It stays distinct from the firm's cause
                // series only if the two axis titles differ.
                string lineNameEffect = $"{chartFirmName}: {chartSettings.AxisYTitleEffectArea}";
                chart1.Series.Add(lineNameEffect);
                chart1.Series[lineNameEffect].ChartArea = effectAreaName;
                chart1.Series[lineNameEffect].ChartType = SeriesChartType.Line;
                chart1.Series[lineNameEffect].LegendText = chartFirmName;
                // Создадим Line-series для показателя следственной связи
                chart1.Series[lineNameEffect].ChartType = SeriesChartType.Line;
                chart1.Series[lineNameEffect].MarkerStyle = MarkerStyle.Circle;
                chart1.Series[lineNameEffect].MarkerSize = 5;
                chart1.Series[lineNameEffect].BorderWidth = 3;
                chart1.Series[lineNameEffect].BorderColor = Color.Black;
                chart1.Series[lineNameEffect].ShadowColor = Color.DarkGray;
                chart1.Series[lineNameEffect].ShadowOffset = 3;
                // The same index-based color as in the cause area pairs each firm's two lines
                // visually.
                chart1.Series[lineNameEffect].Color = GetPlayerSeriesColor(playerIndex);

                // Same per-round pass as for the cause area, but with the effect metric and its
                // number format. Points[roundIndex] again addresses the point just added.
                for (int roundIndex = 0; roundIndex < reallyRoundsCount; roundIndex++)
                {
                    int roundNumber = roundIndex + 1;
                    double effectValue = GameModel.GetMetricAtRound(
                                    chartSettings.EffectMetricName,
                                    roundNumber,
                                    lstPlayerNames[playerIndex],
                                    this._lstGameData
                    );
                    // В точках значения вытаскиваются из истории данных
                    chart1.Series[lineNameEffect].Points.AddXY(roundNumber, effectValue);

                    chart1.Series[lineNameEffect].Points[roundIndex].ToolTip
                            = $"{lstFirmNames[playerIndex]}\n{AppCtrl.ResString("tooltipRound")}: "
                              + $"{roundNumber}\n{chartSettings.AxisYTitleEffectArea}: "
                              + $"{effectValue.ToString(chartSettings.NumberFormatEffectArea)}";

                    // The current round's effect point is labelled to the right in bold, like in
                    // the cause area.
                    if (roundNumber == currentRoundNumber)
                    {
                        chart1.Series[lineNameEffect].Points[roundIndex].Label
                                = $"{chartFirmName}: {effectValue.ToString(chartSettings.NumberFormatEffectArea)}";
                        chart1.Series[lineNameEffect].Points[roundIndex]["LabelStyle"] = "Right";
                        chart1.Series[lineNameEffect].Points[roundIndex].Font
                                = new Font("Trebuchet MS", 8, FontStyle.Bold);
                    }

                    // Technology names that differ from the base technology are appended to the
                    // label, as in the cause area.
                    if (roundsWithTech[roundIndex][1].ToString() != GameSettings.BaseTechnologyName)
                    {
                        chart1.Series[lineNameEffect].Points[roundIndex].Label
                                += $"\n{roundsWithTech[roundIndex][1].ToString()}";
                        chart1.Series[lineNameEffect].Points[roundIndex]["LabelStyle"] = "Right";
                        chart1.Series[lineNameEffect].Points[roundIndex].Font
                                = new Font("Trebuchet MS", 8, FontStyle.Bold);
                    }
                }
            }
            // The marker goes to the cause area when the cause metric is "Price", otherwise to the
            // effect area when the effect metric is "Price". When neither metric is "Price", no
            // marker is drawn.
            if (chartSettings.CauseMetricName == "Price")
            {
                // The name joins the logged-in user's firm name with "_Nash". It is also shown in
                // the point label.
                string seriesPriceNashName = $"{firmName}_Nash";

                chart1.Series.Add(seriesPriceNashName);
                chart1.Series[seriesPriceNashName].ChartArea = causeAreaName;
                chart1.Series[seriesPriceNashName].ChartType = SeriesChartType.Point;
                chart1.Series[seriesPriceNashName].MarkerStyle = MarkerStyle.Triangle;
                chart1.Series[seriesPriceNashName].MarkerSize = 7;
                chart1.Series[seriesPriceNashName].MarkerBorderColor = Color.Black;
                // The marker color is the color of player index 0, whichever player is logged in.
                // The series is hidden from the legend.
                chart1.Series[seriesPriceNashName].MarkerColor = GetPlayerSeriesColor(0);
                chart1.Series[seriesPriceNashName].IsVisibleInLegend = false;

                // Only the logged-in user's "PriceOptimal" value at the current round is plotted,
                // as a single triangle point.
                double metricData = GameModel.GetMetricAtRound(
                            "PriceOptimal",
                            currentRoundNumber,
                            AppCtrl.CurrentLoggedInUserName,
                            _lstGameData
                );
                // This series holds exactly this one point, so Points[0] below refers to it.
                chart1.Series[seriesPriceNashName].Points.AddXY(
                            currentRoundNumber,
                            metricData
                );
                // The "0" format rounds to a whole number, so 123.6 is shown as "124".
                chart1.Series[seriesPriceNashName].Points[0].Label
                        = $"{seriesPriceNashName}: {metricData.ToString("0")}";
                chart1.Series[seriesPriceNashName].Points[0]["LabelStyle"] = "Right";
                chart1.Series[seriesPriceNashName].Points[0].Font
                        = new Font("Trebuchet MS", 8, FontStyle.Bold);
            }
            else if (chartSettings.EffectMetricName == "Price")
            {
                // This mirrors the cause-area branch, but places the marker in the effect area.
                string seriesPriceNashName = $"{firmName}_Nash";

                chart1.Series.Add(seriesPriceNashName);
                chart1.Series[seriesPriceNashName].ChartArea = effectAreaName;
                chart1.Series[seriesPriceNashName].ChartType = SeriesChartType.Point;
                chart1.Series[seriesPriceNashName].MarkerStyle = MarkerStyle.Triangle;
                chart1.Series[seriesPriceNashName].MarkerSize = 7;
                chart1.Series[seriesPriceNashName].MarkerBorderColor = Color.Black;
                chart1.Series[seriesPriceNashName].MarkerColor = GetPlayerSeriesColor(0);
                chart1.Series[seriesPriceNashName].IsVisibleInLegend = false;

                double metricData = GameModel.GetMetricAtRound(
                            "PriceOptimal",
                            currentRoundNumber,
                            AppCtrl.CurrentLoggedInUserName,
                            _lstGameData
                );
                chart1.Series[seriesPriceNashName].Points.AddXY(
                            currentRoundNumber,
                            metricData
                );
                chart1.Series[seriesPriceNashName].Points[0].Label
                        = $"{seriesPriceNashName}: {metricData.ToString("0")}";
                chart1.Series[seriesPriceNashName].Points[0]["LabelStyle"] = "Right";
                chart1.Series[seriesPriceNashName].Points[0].Font
                        = new Font("Trebuchet MS", 8, FontStyle.Bold);
            }

            //Вывод пояснительного сообщения на стартовом раунде игры(вторая часть сообщения)
            DrawAnnotationOnGameStart(
                chart1.ChartAreas[chartSettings.EffectAreaName],
                annTextStart,
                maxRoundsCount - 13,
                (annX * chartSettings.MaxStartEffectValue + chartSettings.MinStartEffectValue) / (1 + annX)
            );
        }

        /// <summary>
        /// Строит график цен и показателей себестоимости по раундам.
        /// </summary>
        private void DrawChartUnitCostAndPrice()
        {
            string playerName = AppCtrl.CurrentLoggedInUserName;
            string firmName = GetFirmNameForCharts(playerName);

            // As in the cause/effect chart, the first round's "Player" answers fix the player
            // order and colors. At least one round must exist.
            var lstPlayerNames = _lstGameData[0].PlayerAnswers
                                                .Where(ans => ans.Type == "Player").Select(player => player.PlayerName)
                                                .ToArray();
            int playersCount = lstPlayerNames.Length;
            int reallyRoundsCount = _lstGameData.Count;
            // The round plotted as current is one less than AppCtrl.CurrentRoundNumber. It picks
            // the labelled points and the Nash marker's X.
            int currentRoundNumber = AppCtrl.CurrentRoundNumber - 1;

            var lstFirmNames = lstPlayerNames.Select(GetFirmNameForCharts).ToArray();

            //вывод первой области графика на экран
            string areaNamePrice = "Price";
            string areaNameUnitCost = "UnitCost";

            SetChartParameters(this.chart1, false, "");
            this.chart1.ChartAreas.Clear();
            this.chart1.Legends.Clear();
            // "UnitCost" is added first and placed on the left, "Price" on the right. Both must
            // exist before the lookups by name below.
            this.chart1.ChartAreas.Add(new ChartArea(areaNameUnitCost)); 
            this.chart1.ChartAreas.Add(new ChartArea(areaNamePrice));
            SetChartAreaParameters(this.chart1, areaNamePrice, false, "", "Раунды", "Цена");
            SetChartAreaParameters(
                    this.chart1,
                    areaNameUnitCost,
                    false,
                    "",
                    "Раунды",
                    "Себестоимость"
            );
            // Both areas span 5–95% of the chart height, and horizontally 0–47% for unit cost and
            // 50–97% for price.
            this.chart1.ChartAreas[areaNameUnitCost].Position.X = 0;
            this.chart1.ChartAreas[areaNameUnitCost].Position.Y = 5;
            this.chart1.ChartAreas[areaNameUnitCost].Position.Width = 47;
            this.chart1.ChartAreas[areaNameUnitCost].Position.Height = 90;
            this.chart1.ChartAreas[areaNamePrice].Position.X = 50;
            this.chart1.ChartAreas[areaNamePrice].Position.Y = 5;
            this.chart1.ChartAreas[areaNamePrice].Position.Width = 47;
            this.chart1.ChartAreas[areaNamePrice].Position.Height = 90;

            // The X range is fixed at 1 to MaxQRounds, as in the cause/effect chart.
            this.chart1.ChartAreas[areaNamePrice].AxisX.Minimum = 1;
            this.chart1.ChartAreas[areaNamePrice].AxisX.Maximum = GameSettings.MaxQRounds;

            double minDiapazonPriceScalePercent = 0.1;
            double maxDiapazonPriceScalePercent = 0.1;
            // The price range uses the absolute minimum and maximum over all recorded data,
            // rounded and padded by 10%. For example, prices from 80 to 150 give an axis from 72
            // to 165.
            double chartPriceMinValue = System.Math.Round(
                        GameModel.GetMetricAbsoluteMinimum("Price", this._lstGameData),
                        2
            ) * (1 - minDiapazonPriceScalePercent);
            double chartPriceMaxValue = System.Math.Round(
                        GameModel.GetMetricAbsoluteMaximum("Price", this._lstGameData),
                        2
            ) * (1 + maxDiapazonPriceScalePercent);
            this.chart1.ChartAreas[areaNamePrice].AxisY.Minimum = chartPriceMinValue;
            this.chart1.ChartAreas[areaNamePrice].AxisY.Maximum = chartPriceMaxValue;
            this.chart1.ChartAreas[areaNamePrice].AxisY.LabelStyle.Format = "0";

            this.chart1.ChartAreas[areaNameUnitCost].AxisX.Minimum = 1;
            this.chart1.ChartAreas[areaNameUnitCost].AxisX.Maximum = GameSettings.MaxQRounds;

            double minDiapazonUnitCostScalePercent = 0.1;
            double maxDiapazonUnitCostScalePercent = 0.1;
            // The unit-cost minimum is padded twice as much, 20% below. A minimum of 50 gives 40,
            // and a maximum of 80 gives 88.
            double chartUnitCostMinValue = System.Math.Round(
                        GameModel.GetMetricAbsoluteMinimum("UnitCost", this._lstGameData),
                        2
            ) * (1 - (2 * minDiapazonUnitCostScalePercent));
            double chartUnitCostMaxValue = System.Math.Round(
                        GameModel.GetMetricAbsoluteMaximum("UnitCost", this._lstGameData),
                        2
            ) * (1 + maxDiapazonUnitCostScalePercent);
            this.chart1.ChartAreas[areaNameUnitCost].AxisY.Minimum = chartUnitCostMinValue;
            this.chart1.ChartAreas[areaNameUnitCost].AxisY.Maximum = chartUnitCostMaxValue;
            // The "0" format shows whole-number ticks, matching the "0" formatting of labels in
            // this chart.
            this.chart1.ChartAreas[areaNameUnitCost].AxisY.LabelStyle.Format = "0";

            for (int playerIndex = 0; playerIndex < playersCount; playerIndex++)
            {
                string chartFirmName = lstFirmNames[playerIndex];
                List<object[]> roundsWithTech
                        = GameModel.GetTechnologiesUsedAtAllRounds(lstPlayerNames[playerIndex],
                                 _lstGameData);

                // Series names add a fixed suffix to the firm name and must be unique in
                // chart1.Series. The legend shows only the firm name.
                string lineNameUnitCost = $"{chartFirmName}: Себестоимость";
                chart1.Series.Add(lineNameUnitCost);
                chart1.Series[lineNameUnitCost].ChartArea = areaNameUnitCost;
                chart1.Series[lineNameUnitCost].ChartType = SeriesChartType.Line;
                chart1.Series[lineNameUnitCost].LegendText = chartFirmName;
                // Создадим Line-series для показателя причинной связи
                chart1.Series[lineNameUnitCost].MarkerStyle = MarkerStyle.Circle;
                chart1.Series[lineNameUnitCost].MarkerSize = 5;
                chart1.Series[lineNameUnitCost].BorderWidth = 3;
                chart1.Series[lineNameUnitCost].BorderColor = Color.Black;
                chart1.Series[lineNameUnitCost].ShadowColor = Color.DarkGray;
                chart1.Series[lineNameUnitCost].ShadowOffset = 3;
                // The color is indexed by player position, so each firm keeps one color across
                // both areas.
                chart1.Series[lineNameUnitCost].Color = GetPlayerSeriesColor(playerIndex);

                for (int roundIndex = 0; roundIndex < reallyRoundsCount; roundIndex++)
                {
                    // В точках значения вытаскиваются из истории данных
                    int roundNumber = roundIndex + 1;
                    double unitCostValue = GameModel.GetMetricAtRound(
                                "UnitCost",
                                roundNumber,
                                lstPlayerNames[playerIndex],
                                this._lstGameData
                    );
                    // One point per round in order, so Points[roundIndex] is the point just added.
                    chart1.Series[lineNameUnitCost].Points.AddXY(roundNumber, unitCostValue);

                    if (roundNumber == currentRoundNumber)
                    {
                        chart1.Series[lineNameUnitCost].Points[roundIndex].Label
                                = $"{chartFirmName}: {unitCostValue.ToString("0")}";
                    }

                    // The current round's unit-cost point gets a bold label on the right with the
                    // value rounded to a whole number.
                    if (roundNumber == currentRoundNumber)
                    {
                        chart1.Series[lineNameUnitCost].Points[roundIndex].Label
                                = $"{chartFirmName}: {unitCostValue.ToString("0")}";
                        chart1.Series[lineNameUnitCost].Points[roundIndex]["LabelStyle"] = "Right";
                        chart1.Series[lineNameUnitCost].Points[roundIndex].Font
                                = new Font("Trebuchet MS", 8, FontStyle.Bold);
                    }

                    // Non-base technology names are appended on a new line. Points without a value
                    // label therefore start with a line break.
                    if (roundsWithTech[roundIndex][1].ToString() != GameSettings.BaseTechnologyName)
                    {
                        chart1.Series[lineNameUnitCost].Points[roundIndex].Label
                                += $"\n{roundsWithTech[roundIndex][1].ToString()}";
                        chart1.Series[lineNameUnitCost].Points[roundIndex]["LabelStyle"] = "Right";
                        chart1.Series[lineNameUnitCost].Points[roundIndex].Font
                                = new Font("Trebuchet MS", 8, FontStyle.Bold);
                    }
                }
            }
            //вывод второй области графика на экран
            for (int playerIndex = 0; playerIndex < playersCount; playerIndex++)
            {
                string chartFirmName = lstFirmNames[playerIndex];
                List<object[]> roundsWithTech = GameModel.GetTechnologiesUsedAtAllRounds(
                                lstPlayerNames[playerIndex],
                                this._lstGameData
                );

                // Price series follow the same construction as the unit-cost series, but go into
                // the "Price" area.
                string lineNamePrice = $"{chartFirmName}: Цена";
                chart1.Series.Add(lineNamePrice);
                chart1.Series[lineNamePrice].ChartArea = areaNamePrice;
                chart1.Series[lineNamePrice].ChartType = SeriesChartType.Line;
                chart1.Series[lineNamePrice].LegendText = chartFirmName;
                // Создадим Line-series для показателя следственной связи
                chart1.Series[lineNamePrice].ChartType = SeriesChartType.Line;
                chart1.Series[lineNamePrice].MarkerStyle = MarkerStyle.Circle;
                chart1.Series[lineNamePrice].MarkerSize = 5;
                chart1.Series[lineNamePrice].BorderWidth = 3;
                chart1.Series[lineNamePrice].BorderColor = Color.Black;
                chart1.Series[lineNamePrice].ShadowColor = Color.DarkGray;
                chart1.Series[lineNamePrice].ShadowOffset = 3;
                chart1.Series[lineNamePrice].Color = GetPlayerSeriesColor(playerIndex);

                for (int roundIndex = 0; roundIndex < reallyRoundsCount; roundIndex++)
                {
                    int roundNumber = roundIndex + 1;
                    double priceValue = GameModel.GetMetricAtRound(
                                    "Price",
                                    roundNumber,
                                    lstPlayerNames[playerIndex],
                                    this._lstGameData
                    );
                    // В точках значения вытаскиваются из истории данных
                    chart1.Series[lineNamePrice].Points.AddXY(roundNumber, priceValue);

                    // Current-round price labels show the whole-number value to the right in bold.
                    if (roundNumber == currentRoundNumber)
                    {
                        chart1.Series[lineNamePrice].Points[roundIndex].Label
                                = $"{chartFirmName}: {priceValue.ToString("0")}";
                        chart1.Series[lineNamePrice].Points[roundIndex]["LabelStyle"] = "Right";
                        chart1.Series[lineNamePrice].Points[roundIndex].Font
                                = new Font("Trebuchet MS", 8, FontStyle.Bold);
                    }

                    // Rounds with a non-base technology get its name appended, the same as on the
                    // unit-cost line.
                    if (roundsWithTech[roundIndex][1].ToString() != GameSettings.BaseTechnologyName)
                    {
                        chart1.Series[lineNamePrice].Points[roundIndex].Label
                                += $"\n{roundsWithTech[roundIndex][1].ToString()}";
                        chart1.Series[lineNamePrice].Points[roundIndex]["LabelStyle"] = "Right";
                        chart1.Series[lineNamePrice].Points[roundIndex].Font
                                = new Font("Trebuchet MS", 8, FontStyle.Bold);
                    }
                }
            }

            // In this chart the Nash marker always goes to the price area, whatever the metrics.
            string seriesPriceNashName = $"{firmName}_Nash";

            chart1.Series.Add(seriesPriceNashName);
            chart1.Series[seriesPriceNashName].ChartArea = areaNamePrice;
            chart1.Series[seriesPriceNashName].ChartType = SeriesChartType.Point;
            chart1.Series[seriesPriceNashName].MarkerStyle = MarkerStyle.Triangle;
            chart1.Series[seriesPriceNashName].MarkerSize = 7;
            chart1.Series[seriesPriceNashName].MarkerBorderColor = Color.Black;
            // The marker uses the color of player index 0 and is hidden from the legend.
            chart1.Series[seriesPriceNashName].MarkerColor = GetPlayerSeriesColor(0);
            chart1.Series[seriesPriceNashName].IsVisibleInLegend = false;

            // The value is the logged-in user's "PriceOptimal" at the current round, plotted at X
            // = currentRoundNumber.
            double metricData = GameModel.GetMetricAtRound(
                        "PriceOptimal",
                        currentRoundNumber,
                        AppCtrl.CurrentLoggedInUserName,
                        _lstGameData
            );
            chart1.Series[seriesPriceNashName].Points.AddXY(currentRoundNumber, metricData);
            // The series holds only this one point. Its label shows the series name and the value
            // rounded to a whole number.
            chart1.Series[seriesPriceNashName].Points[0].Label
                    = $"{seriesPriceNashName}: {metricData.ToString("0")}";
            chart1.Series[seriesPriceNashName].Points[0]["LabelStyle"] = "Right";
            chart1.Series[seriesPriceNashName].Points[0].Font = new Font(
                        "Trebuchet MS",
                        8,
                        FontStyle.Bold
            );
        }
    }
}
