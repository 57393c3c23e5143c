/*
 * Builds a composite chart on chart1 for one game metric from the per-round data in _lstGameData.
 * The left area holds a line per player across rounds, the right area shows the last completed
 * round as a pie, doughnut or bar chart, and an optional third area below it shows a second metric
 * in the same way. Every value comes from GameModel lookups keyed by metric name, round number and
 * player name. Players are indexed by their order in the first round's answers, and that index
 * selects each firm's colour in every area, so a firm keeps the same colour throughout.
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
	public partial class frmMain : System.Windows.Forms.Form
	{
		#region Chart
		/// <summary>
		/// Chart areas must be created before any series is assigned to them. The method then fills
		/// the dynamics lines, the last-round series, and the optional total series in that order,
		/// and sets each area's axis range after its points exist.
		/// </summary>
		private void DrawChartDynamicsAndLastRound(DynamicsLastRoundChartSettings chartSettings)
		{
			// The logged-in user's firm name is used only to name the Nash marker series.
			string currentLoggedInUserName = AppCtrl.CurrentLoggedInUserName;
			string firmNameForCharts = GetFirmNameForCharts(currentLoggedInUserName);
			// Assumes _lstGameData holds at least one round. The order of this array fixes each
			// player's index for the colour, name and value arrays below.
			string[] arrayPlayers = _lstGameData[0].PlayerAnswers.Where((PlayerAnswer ans) => ans.Type == "Player").Select((PlayerAnswer player) => player.PlayerName).ToArray<string>();
			int playersCount = arrayPlayers.Length;
			int roundsCount = _lstGameData.Count;
			// The last completed round is the one before the current round. For example,
			// CurrentRoundNumber 4 gives last round 3 and previous round 2.
			int lastRoundNumber = AppCtrl.CurrentRoundNumber - 1;
			int previousRoundNumber = lastRoundNumber - 1;
			// This array runs parallel to arrayPlayers, so index i gives player i's display name.
			string[] firmNamesForCharts = (from name in arrayPlayers
														  select GetFirmNameForCharts(name)).ToArray<string>();
			string chartAreaNameDynamics = chartSettings.ChartAreaNameDynamics;
			string chartAreaNameLastRound = chartSettings.ChartAreaNameLastRound;
			string chartAreaNameLastRoundTotal = chartSettings.ChartAreaNameLastRoundTotal;
			// Areas and legends are cleared so that each call lays the chart out from scratch.
			SetChartParameters(chart1, false, chartSettings.ChartTitle, "", "", "");
			chart1.ChartAreas.Clear();
			chart1.Legends.Clear();
			chart1.ChartAreas.Add(new ChartArea(chartAreaNameDynamics));
			chart1.ChartAreas.Add(new ChartArea(chartAreaNameLastRound));
			SetChartAreaParameters(chart1, chartAreaNameDynamics, false, chartSettings.ChartAreaTitleDynamics, chartSettings.AxisXTitleDynamics, chartSettings.AxisYTitleDynamics, "");
			SetChartAreaParameters(chart1, chartAreaNameLastRound, false, chartSettings.ChartAreaTitleLastRound, "", "", "");
			// The 0.85 factor applies only to Price bars paired with ReferencePrice totals. It
			// shrinks the deviation bars, while their labels still show the unscaled values.
			double priceScale = 1.0;
			if (chartSettings.MetricName == "Price" && chartSettings.TotalMetricName == "ReferencePrice")
			{
				priceScale = 0.85;
			}
			// Positions are percentages of the chart. The dynamics area fills the left 47% and
			// runs from 10% to 95% of the height.
			chart1.ChartAreas[chartAreaNameDynamics].Position.X = 0f;
			chart1.ChartAreas[chartAreaNameDynamics].Position.Y = 10f;
			chart1.ChartAreas[chartAreaNameDynamics].Position.Width = 47f;
			chart1.ChartAreas[chartAreaNameDynamics].Position.Height = 85f;
			// With a total area, the right column is split into two areas 40% high, at Y 10 and Y
			// 55. Without one, the last-round area takes the full 85%.
			if (chartSettings.IsDrawLastRoundTotal)
			{
				chart1.ChartAreas.Add(new ChartArea(chartAreaNameLastRoundTotal));
				SetChartAreaParameters(chart1, chartAreaNameLastRoundTotal, false, chartSettings.ChartAreaTitleLastRoundTotal, "", "", "");
				chart1.ChartAreas[chartAreaNameLastRound].Position.X = 50f;
				chart1.ChartAreas[chartAreaNameLastRound].Position.Y = 10f;
				chart1.ChartAreas[chartAreaNameLastRound].Position.Width = 47f;
				chart1.ChartAreas[chartAreaNameLastRound].Position.Height = 40f;
				chart1.ChartAreas[chartAreaNameLastRoundTotal].Position.X = 50f;
				chart1.ChartAreas[chartAreaNameLastRoundTotal].Position.Y = 55f;
				chart1.ChartAreas[chartAreaNameLastRoundTotal].Position.Width = 47f;
				chart1.ChartAreas[chartAreaNameLastRoundTotal].Position.Height = 40f;
			}
			else
			{
				chart1.ChartAreas[chartAreaNameLastRound].Position.X = 50f;
				chart1.ChartAreas[chartAreaNameLastRound].Position.Y = 10f;
				chart1.ChartAreas[chartAreaNameLastRound].Position.Width = 47f;
				chart1.ChartAreas[chartAreaNameLastRound].Position.Height = 85f;
			}
			// The X axis always spans every possible round, so the lines grow into a fixed frame
			// as rounds are played.
			chart1.ChartAreas[chartAreaNameDynamics].AxisX.Minimum = 1.0;
			chart1.ChartAreas[chartAreaNameDynamics].AxisX.Maximum = GameSettings.MaxQRounds;
			// The minimum is lowered by a fraction of its absolute value, so it moves down whether
			// it is positive or negative. For example, 50 with 0.1 gives 45, and -50 gives -55. A
			// maximum of 200 with 0.2 gives 240.
			double dynamicsAxisMinimum = Math.Round(GameModel.GetMetricAbsoluteMinimum(chartSettings.MetricName, _lstGameData), 2);
			dynamicsAxisMinimum -= Math.Abs(dynamicsAxisMinimum) * chartSettings.MinDynamicsScalePercent;
			double dynamicsAxisMaximum = Math.Round(GameModel.GetMetricAbsoluteMaximum(chartSettings.MetricName, _lstGameData), 2) * (1.0 + chartSettings.MaxDynamicsScalePercent);
			chart1.ChartAreas[chartAreaNameDynamics].AxisY.Minimum = dynamicsAxisMinimum;
			chart1.ChartAreas[chartAreaNameDynamics].AxisY.Maximum = dynamicsAxisMaximum;
			chart1.ChartAreas[chartAreaNameDynamics].AxisY.LabelStyle.Format = chartSettings.NumberFormat;
			// After only the first round, the fixed start range from settings replaces the
			// data-derived range.
			if (lastRoundNumber == 1)
			{
				chart1.ChartAreas[chartAreaNameDynamics].AxisY.Minimum = chartSettings.MinDynamicsStartValue;
				chart1.ChartAreas[chartAreaNameDynamics].AxisY.Maximum = chartSettings.MaxDynamicsStartValue;
			}
			for (int i = 0; i < playersCount; i++)
			{
				string firmName = firmNamesForCharts[i];
				// Indexed by round, so entry j matches point j. Element [1] holds the technology
				// name that is compared with the base technology.
				List<object[]> technologiesUsedAtAllRounds = GameModel.GetTechnologiesUsedAtAllRounds(arrayPlayers[i], _lstGameData);
				// Series names must be unique within chart1.Series, so each firm name has to map
				// to only one player.
				string seriesName = firmName + ": " + chartSettings.AxisYTitleDynamics;
				chart1.Series.Add(seriesName);
				chart1.Series[seriesName].ChartArea = chartAreaNameDynamics;
				chart1.Series[seriesName].ChartType = SeriesChartType.Line;
				chart1.Series[seriesName].LegendText = firmName;
				chart1.Series[seriesName].MarkerStyle = MarkerStyle.Circle;
				chart1.Series[seriesName].MarkerSize = 5;
				chart1.Series[seriesName].BorderWidth = 3;
				chart1.Series[seriesName].BorderColor = Color.Black;
				chart1.Series[seriesName].ShadowColor = Color.DarkGray;
				chart1.Series[seriesName].ShadowOffset = 3;
				chart1.Series[seriesName].Color = GetPlayerSeriesColor(i);
				// Points are added in round order, so Points[j] is always the point just added.
				for (int j = 0; j < roundsCount; j++)
				{
					int roundNumber = j + 1;
					double metricAtRound = GameModel.GetMetricAtRound(chartSettings.MetricName, roundNumber, arrayPlayers[i], _lstGameData);
					chart1.Series[seriesName].Points.AddXY((double)roundNumber, metricAtRound);
					chart1.Series[seriesName].Points[j].ToolTip = string.Concat(new string[]
					{
						firmNamesForCharts[i],
						"\n",
						AppCtrl.ResString("tooltipRound"),
						": ",
						roundNumber.ToString(),
						"\n",
						chartSettings.AxisYTitleDynamics,
						": ",
						metricAtRound.ToString(chartSettings.NumberFormat)
					});
					// Only the last round's point gets a firm-and-value label, placed to its
					// right.
					if (roundNumber == lastRoundNumber)
					{
						chart1.Series[seriesName].Points[j].Label = firmName + ": " + metricAtRound.ToString(chartSettings.NumberFormat);
						chart1.Series[seriesName].Points[j]["LabelStyle"] = "Right";
						chart1.Series[seriesName].Points[j].Font = new Font("Trebuchet MS", 8f, FontStyle.Bold);
					}
					// Any round that used a non-base technology gets the technology name appended.
					// On rounds other than the last, the label is empty before this step, so it
					// begins with a line break.
					if (technologiesUsedAtAllRounds[j][1].ToString() != GameSettings.BaseTechnologyName)
					{
						DataPoint dataPoint = chart1.Series[seriesName].Points[j];
						dataPoint.Label = dataPoint.Label + "\n" + technologiesUsedAtAllRounds[j][1].ToString();
						chart1.Series[seriesName].Points[j]["LabelStyle"] = "Right";
						chart1.Series[seriesName].Points[j].Font = new Font("Trebuchet MS", 8f, FontStyle.Bold);
					}
				}
			}
			// For Price only, a single triangle marks the optimal price at the last round. It is
			// looked up for the logged-in user, coloured like player 0, kept out of the legend and
			// labelled as a whole number.
			if (chartSettings.MetricName == "Price")
			{
				string nashSeriesName = firmNameForCharts + "_Nash";
				chart1.Series.Add(nashSeriesName);
				chart1.Series[nashSeriesName].ChartArea = chartAreaNameDynamics;
				chart1.Series[nashSeriesName].ChartType = SeriesChartType.Point;
				chart1.Series[nashSeriesName].MarkerStyle = MarkerStyle.Triangle;
				chart1.Series[nashSeriesName].MarkerSize = 7;
				chart1.Series[nashSeriesName].MarkerBorderColor = Color.Black;
				chart1.Series[nashSeriesName].MarkerColor = GetPlayerSeriesColor(0);
				chart1.Series[nashSeriesName].IsVisibleInLegend = false;
				double optimalPrice = GameModel.GetMetricAtRound("PriceOptimal", lastRoundNumber, AppCtrl.CurrentLoggedInUserName, _lstGameData);
				chart1.Series[nashSeriesName].Points.AddXY((double)lastRoundNumber, optimalPrice);
				chart1.Series[nashSeriesName].Points[0].Label = nashSeriesName + ": " + optimalPrice.ToString("0");
				chart1.Series[nashSeriesName].Points[0]["LabelStyle"] = "Right";
				chart1.Series[nashSeriesName].Points[0].Font = new Font("Trebuchet MS", 8f, FontStyle.Bold);
			}
			string invitedText = AppCtrl.ResString("annTextStart");
			// Anchored seven rounds before the axis end, at the midpoint of the start range. For
			// example, start values 0 and 100 place it at 50.
			DrawAnnotationOnGameStart(chart1.ChartAreas[chartSettings.ChartAreaNameDynamics], invitedText, GameSettings.MaxQRounds - 7, (chartSettings.MaxDynamicsStartValue + chartSettings.MinDynamicsStartValue) * 0.5);
			// The last-round area hides its Y axis, and the values appear in point labels instead.
			chart1.ChartAreas[chartSettings.ChartAreaNameLastRound].AxisY.Enabled = AxisEnabled.False;
			string lastRoundSeriesName = chartSettings.MetricName + "LastRound";
			chart1.Series.Add(lastRoundSeriesName);
			chart1.Series[lastRoundSeriesName].ChartArea = chartAreaNameLastRound;
			chart1.Series[lastRoundSeriesName].ChartType = chartSettings.LastRoundChartType;
			if (chartSettings.LastRoundChartType == SeriesChartType.Pie || chartSettings.LastRoundChartType == SeriesChartType.Doughnut)
			{
				chart1.Series[lastRoundSeriesName]["PieDrawingStyle"] = "SoftEdge";
				chart1.Series[lastRoundSeriesName]["PieLabelStyle"] = "Outside";
			}
			chart1.Series[lastRoundSeriesName].Font = new Font("Trebuchet MS", 8f, FontStyle.Bold);
			chart1.Series[lastRoundSeriesName].LabelForeColor = Color.DarkSlateBlue;
			chart1.Series[lastRoundSeriesName].SmartLabelStyle.Enabled = true;
			// After round 1 there is no earlier round, so the previous values equal the last ones
			// and every growth rate comes out as 0.
			double[] previousRoundValues = new double[playersCount];
			for (int k = 0; k < playersCount; k++)
			{
				if (lastRoundNumber >= 2)
				{
					previousRoundValues[k] = GameModel.GetMetricAtRound(chartSettings.MetricName, previousRoundNumber, arrayPlayers[k], _lstGameData);
				}
				else
				{
					previousRoundValues[k] = GameModel.GetMetricAtRound(chartSettings.MetricName, lastRoundNumber, arrayPlayers[k], _lstGameData);
				}
			}
			double[] lastRoundValues = new double[playersCount];
			for (int l = 0; l < playersCount; l++)
			{
				lastRoundValues[l] = GameModel.GetMetricAtRound(chartSettings.MetricName, lastRoundNumber, arrayPlayers[l], _lstGameData);
			}
			// Shares are each value divided by the sum. When every value is 0, this is 0/0 and
			// gives NaN, which the loop below turns into 0.
			double sumMetricValuesLastRound = lastRoundValues.Sum();
			double[] lastRoundShares = (from val in lastRoundValues
									 select val / sumMetricValuesLastRound).ToArray<double>();
			for (int m = 0; m < playersCount; m++)
			{
				if (double.IsNaN(lastRoundShares[m]))
				{
					lastRoundShares[m] = 0.0;
				}
			}
			double avgMetricValueLastRound = lastRoundValues.Average();
			double avgMetricValuePreviousRound = previousRoundValues.Average();
			// Deviations from the round mean are used for Price bars. For example, 90, 100 and 110
			// give -10, 0 and 10.
			double[] deviationsFromMean = (from val in lastRoundValues
									 select val - avgMetricValueLastRound).ToArray<double>();
			// A growth rate stays 0 when the previous value is 0, which avoids dividing by zero.
			// For example, 100 rising to 120 gives 0.2, shown as "+20.00%".
			double[] growthRates = new double[playersCount];
			for (int n = 0; n < playersCount; n++)
			{
				if (previousRoundValues[n] != 0.0)
				{
					growthRates[n] = (lastRoundValues[n] - previousRoundValues[n]) / previousRoundValues[n];
				}
			}
			// Average growth compares the two round averages, not the mean of the per-player
			// rates. A previous average of 0 makes this infinity or NaN, as double division does.
			double avgGrowthRate = (avgMetricValueLastRound - avgMetricValuePreviousRound) / avgMetricValuePreviousRound;
			// A plus sign is added only for non-negative rates, because negative rates already
			// carry a minus sign.
			string[] growthRateTexts = (from delta in growthRates
									 select (delta >= 0.0) ? ("+" + delta.ToString("0.00%")) : delta.ToString("0.00%")).ToArray<string>();
			string avgGrowthRateText = (avgGrowthRate >= 0.0) ? ("+" + avgGrowthRate.ToString("0.00%")) : avgGrowthRate.ToString("0.00%");
			for (int playerIndex = 0; playerIndex < playersCount; playerIndex++)
			{
				if (chartSettings.LastRoundChartType == SeriesChartType.Pie || chartSettings.LastRoundChartType == SeriesChartType.Doughnut)
				{
					// For pies, the slice's X value is the "firm: value" text and its Y value is
					// the metric. Points are added in player order, so Points[playerIndex] is this
					// player's slice.
					chart1.Series[lastRoundSeriesName].Points.AddXY(firmNamesForCharts[playerIndex] + ": " + lastRoundValues[playerIndex].ToString(chartSettings.NumberFormat), new object[]
					{
						lastRoundValues[playerIndex]
					});
					if (arrayPlayers[playerIndex] == AppCtrl.CurrentLoggedInUserName)
					{
						// The logged-in user's own slice is pulled out from the pie.
						chart1.Series[lastRoundSeriesName].Points[playerIndex]["Exploded"] = "true";
					}
					chart1.Series[lastRoundSeriesName].Points[playerIndex].Color = GetPlayerSeriesColor(playerIndex);
					// Sales, Revenue and Cost slices show value, share and growth. MarketShare
					// shows value and growth. Any other metric keeps the default slice text.
					if (chartSettings.MetricName == "Sales" || chartSettings.MetricName == "Revenue" || chartSettings.MetricName == "Cost")
					{
						chart1.Series[lastRoundSeriesName].Points[playerIndex].Label = string.Concat(new string[]
						{
							firmNamesForCharts[playerIndex],
							": ",
							lastRoundValues[playerIndex].ToString(chartSettings.NumberFormat),
							"; ",
							lastRoundShares[playerIndex].ToString("0.00%"),
							"\n(",
							growthRateTexts[playerIndex],
							" ",
							AppCtrl.ResString("pointLblGrowthAtRound"),
							")"
						});
					}
					else if (chartSettings.MetricName == "MarketShare")
					{
						chart1.Series[lastRoundSeriesName].Points[playerIndex].Label = string.Concat(new string[]
						{
							firmNamesForCharts[playerIndex],
							": ",
							lastRoundValues[playerIndex].ToString(chartSettings.NumberFormat),
							"\n(",
							growthRateTexts[playerIndex],
							")"
						});
					}
				}
				else if (chartSettings.LastRoundChartType == SeriesChartType.Bar)
				{
					// Bars are added in reverse player order, so Points[playerIndex] holds player
					// reversedIndex. For example, with 3 players, playerIndex 0 adds player 2.
					int reversedIndex = playersCount - playerIndex - 1;
					// Price bars plot each firm's scaled deviation from the mean, while the label
					// below shows the actual price.
					if (chartSettings.MetricName == "Price")
					{
						chart1.Series[lastRoundSeriesName].Points.AddXY(firmNamesForCharts[reversedIndex], new object[]
						{
							deviationsFromMean[reversedIndex] * priceScale
						});
					}
					else
					{
						chart1.Series[lastRoundSeriesName].Points.AddXY(firmNamesForCharts[reversedIndex], new object[]
						{
							lastRoundValues[reversedIndex]
						});
					}
					// Label and colour read the reversed index so they match the player whose bar
					// was just added.
					chart1.Series[lastRoundSeriesName].Points[playerIndex].Label = lastRoundValues[reversedIndex].ToString(chartSettings.NumberFormat) + " (" + growthRateTexts[reversedIndex] + ")";
					chart1.Series[lastRoundSeriesName].Points[playerIndex].LabelFormat = chartSettings.NumberFormat;
					chart1.Series[lastRoundSeriesName].LabelForeColor = Color.Black;
					chart1.Series[lastRoundSeriesName].Points[playerIndex].Color = GetPlayerSeriesColor(reversedIndex);
					// Profit bars replace the plain label with value, share and growth.
					if (chartSettings.MetricName == "Profit")
					{
						chart1.Series[lastRoundSeriesName].Points[playerIndex].Label = string.Concat(new string[]
						{
							lastRoundValues[reversedIndex].ToString(chartSettings.NumberFormat),
							" (",
							lastRoundShares[reversedIndex].ToString("0.00%"),
							"; ",
							growthRateTexts[reversedIndex],
							" ",
							AppCtrl.ResString("pointLblGrowthAtRound"),
							")"
						});
					}
				}
			}
			chart1.Series[lastRoundSeriesName].IsVisibleInLegend = false;
			// An unnamed bar at 0 stands for the mean and carries the average value and average
			// growth. Sorting by value in ascending order then places it between the below-average
			// and above-average firms.
			if (chartSettings.MetricName == "Price" && chartSettings.LastRoundChartType == SeriesChartType.Bar)
			{
				chart1.Series[lastRoundSeriesName].Points.AddXY("", new object[]
				{
					0.0 * priceScale
				});
				chart1.Series[lastRoundSeriesName].Points.Last<DataPoint>().Label = string.Concat(new string[]
				{
					AppCtrl.ResString("pointLblMean"),
					": ",
					avgMetricValueLastRound.ToString(chartSettings.NumberFormat),
					" (",
					avgGrowthRateText,
					" ",
					AppCtrl.ResString("pointLblGrowthAtRound"),
					")"
				});
				chart1.Series[lastRoundSeriesName].Points.Last<DataPoint>().LabelFormat = chartSettings.NumberFormat;
				chart1.DataManipulator.Sort(PointSortOrder.Ascending, lastRoundSeriesName);
			}
			// Bar areas get explicit Y ranges with 25% headroom, because the point labels need
			// space.
			if (chartSettings.LastRoundChartType == SeriesChartType.Bar)
			{
				if (ChartAreaContainsNegativeValues(chart1, chart1.ChartAreas[chartSettings.ChartAreaNameLastRound]))
				{
					if (chartSettings.MetricName == "Price")
					{
						// With negative bars, the range is set from the most negative value and
						// the larger of its magnitude and the maximum. For example, deviations
						// -10, 0 and 15 give a range from -12.5 to 18.75.
						double minDeviation = deviationsFromMean.Min();
						double absMinDeviation = Math.Abs(minDeviation);
						chart1.ChartAreas[chartSettings.ChartAreaNameLastRound].AxisY.Minimum = minDeviation * 1.25;
						chart1.ChartAreas[chartSettings.ChartAreaNameLastRound].AxisY.Maximum = Math.Max(absMinDeviation, deviationsFromMean.Max()) * 1.25;
					}
					else
					{
						double minValue = lastRoundValues.Min();
						double absMinValue = Math.Abs(minValue);
						chart1.ChartAreas[chartSettings.ChartAreaNameLastRound].AxisY.Minimum = minValue * 1.25;
						chart1.ChartAreas[chartSettings.ChartAreaNameLastRound].AxisY.Maximum = Math.Max(absMinValue, lastRoundValues.Max()) * 1.25;
					}
				}
				else
				{
					// With no negative bars, the axis starts at 0 and ends at 1.25 times the
					// maximum. For example, a maximum of 80 gives 100.
					double lastRoundMinimum = lastRoundValues.Min();
					double lastRoundMaximum = lastRoundValues.Max();
					// If all profits are zero, the maximum would also be 0. The value 100000 gives
					// the empty axis a usable span.
					if (Math.Abs(lastRoundMinimum) < 0.001 && Math.Abs(lastRoundMaximum) < 0.001 && chartSettings.MetricName == "Profit")
					{
						lastRoundMinimum = 0.0;
						lastRoundMaximum = 100000.0;
					}
					chart1.ChartAreas[chartSettings.ChartAreaNameLastRound].AxisY.Minimum = 0.0;
					chart1.ChartAreas[chartSettings.ChartAreaNameLastRound].AxisY.Maximum = lastRoundMaximum * 1.25;
				}
			}
			// The total area repeats the last-round logic for TotalMetricName, with its own
			// series, shares, growth rates, labels and axis range.
			if (chartSettings.IsDrawLastRoundTotal)
			{
				chart1.ChartAreas[chartSettings.ChartAreaNameLastRoundTotal].AxisY.Enabled = AxisEnabled.False;
				string totalSeriesName = chartSettings.MetricName + "LastRoundTotal";
				chart1.Series.Add(totalSeriesName);
				chart1.Series[totalSeriesName].ChartArea = chartAreaNameLastRoundTotal;
				chart1.Series[totalSeriesName].ChartType = chartSettings.LastRoundTotalChartType;
				if (chartSettings.LastRoundTotalChartType == SeriesChartType.Pie || chartSettings.LastRoundTotalChartType == SeriesChartType.Doughnut)
				{
					chart1.Series[totalSeriesName]["PieDrawingStyle"] = "SoftEdge";
					chart1.Series[totalSeriesName]["PieLabelStyle"] = "Outside";
				}
				chart1.Series[totalSeriesName].Font = new Font("Trebuchet MS", 8f, FontStyle.Bold);
				chart1.Series[totalSeriesName].LabelForeColor = Color.DarkSlateBlue;
				chart1.Series[totalSeriesName].SmartLabelStyle.Enabled = true;
				double[] previousRoundTotals = new double[playersCount];
				for (int p = 0; p < playersCount; p++)
				{
					// Unlike the last-round values, previous totals are always read at
					// previousRoundNumber, which is 0 after the first round.
					previousRoundTotals[p] = GameModel.GetMetricAtRound(chartSettings.TotalMetricName, previousRoundNumber, arrayPlayers[p], _lstGameData);
				}
				double[] lastRoundTotals = new double[playersCount];
				for (int q = 0; q < playersCount; q++)
				{
					lastRoundTotals[q] = GameModel.GetMetricAtRound(chartSettings.TotalMetricName, lastRoundNumber, arrayPlayers[q], _lstGameData);
				}
				double sumTotalMetricValuesLastRound = lastRoundTotals.Sum();
				double avgTotalMetricValuePreviousRound = previousRoundTotals.Average();
				double avgTotalMetricValueLastRound = lastRoundTotals.Average();
				// As above, an all-zero total gives 0/0, and the NaN shares are reset to 0.
				double[] lastRoundTotalShares = (from val in lastRoundTotals
										 select val / sumTotalMetricValuesLastRound).ToArray<double>();
				for (int r = 0; r < playersCount; r++)
				{
					if (double.IsNaN(lastRoundTotalShares[r]))
					{
						lastRoundTotalShares[r] = 0.0;
					}
				}
				double[] totalDeviationsFromMean = (from val in lastRoundTotals
										  select val - avgTotalMetricValueLastRound).ToArray<double>();
				double[] totalGrowthRates = new double[playersCount];
				// Total growth stays 0 wherever the previous total is 0.
				for (int s = 0; s < playersCount; s++)
				{
					if (previousRoundTotals[s] != 0.0)
					{
						totalGrowthRates[s] = (lastRoundTotals[s] - previousRoundTotals[s]) / previousRoundTotals[s];
					}
				}
				// Average total growth compares the two round averages, in the same way as the
				// average growth for the main metric.
				double avgTotalGrowthRate = (avgTotalMetricValueLastRound - avgTotalMetricValuePreviousRound) / avgTotalMetricValuePreviousRound;
				string[] totalGrowthRateTexts = (from delta in totalGrowthRates
										  select (delta >= 0.0) ? ("+" + delta.ToString("0.00%")) : delta.ToString("0.00%")).ToArray<string>();
				string avgTotalGrowthRateText = (avgTotalGrowthRate >= 0.0) ? ("+" + avgTotalGrowthRate.ToString("0.00%")) : avgTotalGrowthRate.ToString("0.00%");
				for (int totalIndex = 0; totalIndex < playersCount; totalIndex++)
				{
					if (chartSettings.LastRoundTotalChartType == SeriesChartType.Pie || chartSettings.LastRoundTotalChartType == SeriesChartType.Doughnut)
					{
						// The total pie uses the same "firm: value" X text and explodes the
						// logged-in user's slice, as the last-round pie does.
						chart1.Series[totalSeriesName].Points.AddXY(firmNamesForCharts[totalIndex] + ": " + lastRoundTotals[totalIndex].ToString(chartSettings.NumberFormat), new object[]
						{
							lastRoundTotals[totalIndex]
						});
						if (arrayPlayers[totalIndex] == AppCtrl.CurrentLoggedInUserName)
						{
							chart1.Series[totalSeriesName].Points[totalIndex]["Exploded"] = "true";
						}
						chart1.Series[totalSeriesName].Points[totalIndex].Color = GetPlayerSeriesColor(totalIndex);
						// Only TotalSales, TotalRevenue and TotalCost slices get value, share and
						// growth labels.
						if (chartSettings.TotalMetricName == "TotalSales" || chartSettings.TotalMetricName == "TotalRevenue" || chartSettings.TotalMetricName == "TotalCost")
						{
							chart1.Series[totalSeriesName].Points[totalIndex].Label = string.Concat(new string[]
							{
								firmNamesForCharts[totalIndex],
								": ",
								lastRoundTotals[totalIndex].ToString(chartSettings.NumberFormat),
								"; ",
								lastRoundTotalShares[totalIndex].ToString("0.00%"),
								"\n(",
								totalGrowthRateTexts[totalIndex],
								" ",
								AppCtrl.ResString("pointLblGrowthAtRound"),
								")"
							});
						}
					}
					else if (chartSettings.LastRoundTotalChartType == SeriesChartType.Bar)
					{
						// Total bars are reversed too, so Points[totalIndex] belongs to player
						// reversedTotalIndex.
						int reversedTotalIndex = playersCount - totalIndex - 1;
						// ReferencePrice bars plot scaled deviations from the mean total, while
						// the labels keep the actual values.
						if (chartSettings.TotalMetricName == "ReferencePrice")
						{
							chart1.Series[totalSeriesName].Points.AddXY(firmNamesForCharts[reversedTotalIndex], new object[]
							{
								totalDeviationsFromMean[reversedTotalIndex] * priceScale
							});
						}
						else
						{
							chart1.Series[totalSeriesName].Points.AddXY(firmNamesForCharts[reversedTotalIndex], new object[]
							{
								lastRoundTotals[reversedTotalIndex]
							});
						}
						chart1.Series[totalSeriesName].Points[totalIndex].Label = lastRoundTotals[reversedTotalIndex].ToString(chartSettings.NumberFormat) + " (" + totalGrowthRateTexts[reversedTotalIndex] + ")";
						chart1.Series[totalSeriesName].Points[totalIndex].LabelFormat = chartSettings.NumberFormat;
						chart1.Series[totalSeriesName].LabelForeColor = Color.Black;
						chart1.Series[totalSeriesName].Points[totalIndex].Color = GetPlayerSeriesColor(reversedTotalIndex);
						// TotalProfit bars add the share to the label, as Profit bars do.
						if (chartSettings.TotalMetricName == "TotalProfit")
						{
							chart1.Series[totalSeriesName].Points[totalIndex].Label = string.Concat(new string[]
							{
								lastRoundTotals[reversedTotalIndex].ToString(chartSettings.NumberFormat),
								" (",
								lastRoundTotalShares[reversedTotalIndex].ToString("0.00%"),
								"; ",
								totalGrowthRateTexts[reversedTotalIndex],
								" ",
								AppCtrl.ResString("pointLblGrowthAtRound"),
								")"
							});
						}
					}
				}
				chart1.Series[totalSeriesName].IsVisibleInLegend = false;
				// As for Price, a mean bar at 0 is added and the series is sorted in ascending
				// order, so the mean sits among the firms by value.
				if (chartSettings.TotalMetricName == "ReferencePrice" && chartSettings.LastRoundTotalChartType == SeriesChartType.Bar)
				{
					chart1.Series[totalSeriesName].Points.AddXY("", new object[]
					{
						0.0 * priceScale
					});
					chart1.Series[totalSeriesName].Points.Last<DataPoint>().Label = string.Concat(new string[]
					{
						AppCtrl.ResString("pointLblMean"),
						": ",
						avgTotalMetricValueLastRound.ToString(chartSettings.NumberFormat),
						" (",
						avgTotalGrowthRateText,
						" ",
						AppCtrl.ResString("pointLblGrowthAtRound"),
						")"
					});
					chart1.Series[totalSeriesName].Points.Last<DataPoint>().LabelFormat = chartSettings.NumberFormat;
					chart1.DataManipulator.Sort(PointSortOrder.Ascending, totalSeriesName);
				}
				if (chartSettings.LastRoundTotalChartType == SeriesChartType.Bar)
				{
					// Same range rule as the last-round area: from 1.25 times the most negative
					// value up to 1.25 times the larger magnitude.
					if (ChartAreaContainsNegativeValues(chart1, chart1.ChartAreas[chartSettings.ChartAreaNameLastRoundTotal]))
					{
						if (chartSettings.TotalMetricName == "ReferencePrice")
						{
							double minTotalDeviation = totalDeviationsFromMean.Min();
							double absMinTotalDeviation = Math.Abs(minTotalDeviation);
							chart1.ChartAreas[chartSettings.ChartAreaNameLastRoundTotal].AxisY.Minimum = minTotalDeviation * 1.25;
							chart1.ChartAreas[chartSettings.ChartAreaNameLastRoundTotal].AxisY.Maximum = Math.Max(absMinTotalDeviation, totalDeviationsFromMean.Max()) * 1.25;
						}
						else
						{
							double minTotal = lastRoundTotals.Min();
							double absMinTotal = Math.Abs(minTotal);
							chart1.ChartAreas[chartSettings.ChartAreaNameLastRoundTotal].AxisY.Minimum = minTotal * 1.25;
							chart1.ChartAreas[chartSettings.ChartAreaNameLastRoundTotal].AxisY.Maximum = Math.Max(absMinTotal, lastRoundTotals.Max()) * 1.25;
						}
					}
					else
					{
						// With no negative bars, the axis runs from 0 to 1.25 times the largest
						// total.
						double totalMinimum = lastRoundTotals.Min();
						double totalMaximum = lastRoundTotals.Max();
						// All-zero TotalProfit values get a 100000 ceiling so the axis still has a
						// span.
						if (Math.Abs(totalMinimum) < 0.001 && Math.Abs(totalMaximum) < 0.001 && chartSettings.TotalMetricName == "TotalProfit")
						{
							totalMinimum = 0.0;
							totalMaximum = 100000.0;
						}
						chart1.ChartAreas[chartSettings.ChartAreaNameLastRoundTotal].AxisY.Minimum = 0.0;
						chart1.ChartAreas[chartSettings.ChartAreaNameLastRoundTotal].AxisY.Maximum = totalMaximum * 1.25;
					}
				}
			}
		}
		#endregion
	}
}
