/*
 * Draws company-comparison charts for the game on the form's single chart control: mean prices,
 * stacked market shares, sales with a lifecycle demand curve, revenue, profit, cost, and a pie of
 * sales at the last finished round. Each method splits the logged-in user's compound name to find
 * the player's company. It takes the last finished round as CurrentRoundNumber minus one and reads
 * per-round metrics from _lstGameData through GameModel helpers. The order is SetChartParameters,
 * then axis ranges, then one series per company with one point per stored round. Five of the seven
 * methods also pass the computed axis top and span to AddLifecycleMomentsToChart.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Windows.Forms.DataVisualization.Charting;

namespace InnovativeTechnologies
{
	public partial class frmMain : Form
	{
		// ===================================================================
		#region "chart"

		private void DrawChartMeanFirmsPrices()
		{
			// The user name is a compound value; the company and region parts are split out of it,
			// and currFirm is compared with the round's company list to single out the player's
			// own series.
			string username = AppCtrl.CurrentLoggedInUserName;
			string currFirm = GetCompanyNameByCompoundName(username);
			string currReg = GetRegionNameByCompoundName(username);

			// CurrentRoundNumber is the round in progress, so subtracting one gives the last
			// finished round; for example, during round 4 the labels go on the round 3 points.
			int currRnd = AppCtrl.CurrentRoundNumber - 1;

			// Only companies present at currRnd get a series, so a company missing from that round
			// is not drawn even if earlier rounds hold data for it.
			List<string> lstFirmsAtRound = GameModelLib.GameModel.GetCompanyNamesAtRound(currRnd, _lstGameData);

			List<string> lstRegions = GameModelLib.GameModel.GetRegionsList(_lstGameData);
			// numRegions is the divisor that turns a rival's price sum over all regions into a
			// per-region average below.
			int numRegions = lstRegions.Count;

			// charts params
			double chrtAxisYWidthTopPadding = 0.01;
			double chrtAxisYWidthBotPadding = 0.05;
			string chartTitle = _chrtTitleMeanPricesOfFirms;
			SetChartParameters(chart1, false, chartTitle, "Раунды", "Цена", "");

			// Rounds are numbered from 1 (round = k + 1 below), so the X axis starts there instead
			// of at 0.
			chart1.ChartAreas[0].AxisX.Minimum = 1;
			// The Y range is padded from the extreme mean prices: the top is 5% above the maximum
			// and the bottom 1% below the minimum, both rounded to whole numbers; a maximum of 200
			// gives 210 and a minimum of 100 gives 99.
			double chrtAxisYMax = Math.Round(GameModelLib.GameModel.GetMaxCompanyMetricMean("Price", _lstGameData) * (1 + chrtAxisYWidthBotPadding), 0);
			double chrtAxisYMin = Math.Round(GameModelLib.GameModel.GetMinCompanyMetricMean("Price", _lstGameData) * (1 - chrtAxisYWidthTopPadding), 0);
			// The span and the top are passed together to AddLifecycleMomentsToChart so it can
			// place its marks against the current vertical range.
			double chrtAxisYLen = chrtAxisYMax - chrtAxisYMin;

			chart1.ChartAreas[0].AxisY.Maximum = chrtAxisYMax;
			chart1.ChartAreas[0].AxisY.Minimum = chrtAxisYMin;
			chart1.ChartAreas[0].AxisY.LabelStyle.Format = "0";
			int legendItemsInOneColumn = 5;

			// The number of stored rounds sets how many points each series gets, one for each
			// round from 1 to this count.
			int numCurrRounds = _lstGameData.Count;

			List<string> lstPlayersAtRound = GameModelLib.GameModel.GetPlayersNamesAtRound(_lstGameData, currRnd);

			AddLifecycleMomentsToChart(chart1, _arrLifecycleMoments, chrtAxisYMax, chrtAxisYLen);

			//		create chart series for each firm in the region ==========
			for (int j = 0; j < lstFirmsAtRound.Count; j++)
			{
				// The player's firm is skipped here and added after the loop with its own styling,
				// so its series follows all the rival series in the collection.
				if (lstFirmsAtRound[j] != currFirm)
				{
					string seriesName = lstFirmsAtRound[j];
					chart1.Series.Add(seriesName);
					chart1.Series[seriesName].ChartType = SeriesChartType.Spline;
					chart1.Series[seriesName].MarkerStyle = MarkerStyle.Circle;
					chart1.Series[seriesName].MarkerSize = 5;
					chart1.Series[seriesName].BorderWidth = 2;

					// pointPosX follows the index of the point just added (it always equals k), so
					// the tooltip and label lines address that same point.
					int pointPosX = -1;
					for (int k = 0; k < numCurrRounds; k++)
					{
						int round = k + 1;
						double metricValue = GameModelLib.GameModel.GetCompanyMetricSumInAllRegionsAtRound(seriesName, "Price", round, _lstGameData);

						// Rivals' prices are averaged by hand; for example, prices of 120 and 80
						// in two regions sum to 200 and give 100. The player's series uses
						// GetMeanCompanyMetricAtRound instead.
						double metricAvgValue = metricValue / numRegions;
						chart1.Series[seriesName].Points.AddXY(round, metricAvgValue);
						pointPosX++;

						chart1.Series[seriesName].Points[pointPosX].ToolTip = seriesName + ": " + metricAvgValue.ToString("0");

						// Only the last finished round gets a visible label. The other points show
						// their value only as a tooltip on hover.
						if (round == currRnd)
						{
							chart1.Series[seriesName].Points[pointPosX].Label = seriesName + ": " + metricAvgValue.ToString("0");
							chart1.Series[seriesName].Points[pointPosX].Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
							// The "LabelStyle" custom property set to "Right" places the label to
							// the right of the point, away from the curve ahead of it.
							chart1.Series[seriesName].Points[pointPosX]["LabelStyle"] = "Right";
						}
					}
				}
			}
			//		create chart series for each firm in the region ==========

			//		create chart series for current player ===================
			GetFirmNameForCharts(username);

			// The player's series stands out from the rivals with a width of 3 instead of 2, a red
			// color and a dark grey shadow.
			chart1.Series.Add(currFirm);
			chart1.Series[currFirm].ChartType = SeriesChartType.Spline;
			chart1.Series[currFirm].MarkerStyle = MarkerStyle.Circle;
			chart1.Series[currFirm].MarkerSize = 5;
			chart1.Series[currFirm].BorderWidth = 3;
			chart1.Series[currFirm].BorderColor = Color.Black;

			chart1.Series[currFirm].Color = Color.Red;

			chart1.Series[currFirm].ShadowColor = Color.DarkGray;
			chart1.Series[currFirm].ShadowOffset = 1;

			int currFirmPosX = -1;
			for (int j = 0; j < numCurrRounds; j++)
			{
				int round = j + 1;
				// The player's value comes from the model's mean helper, while rival values are
				// computed here as a sum divided by numRegions.
				double metricMean = GameModelLib.GameModel.GetMeanCompanyMetricAtRound(currFirm, "Price", round, _lstGameData);

				chart1.Series[currFirm].Points.AddXY(round, metricMean);
				currFirmPosX++;

				chart1.Series[currFirm].Points[currFirmPosX].ToolTip = currFirm + ": " + metricMean.ToString("0");

				if (round == currRnd)
				{
					chart1.Series[currFirm].Points[currFirmPosX].Label = currFirm + ": " + metricMean.ToString("0");
					chart1.Series[currFirm].Points[currFirmPosX]["LabelStyle"] = "Right";

					chart1.Series[currFirm].Points[currFirmPosX].Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
				}
			}
			//		create chart series for current player ===================

		}	// DrawChartMeanFirmsPrices

		/// <summary>
		/// Draws stacked market-share areas, one per company. Each area's height is the running
		/// share of all companies up to and including it, so the visible band between neighbouring
		/// areas is one company's share of total sales in that round.
		/// </summary>
		private void DrawChartCompaniesMarketShareDynamics()
		{
			string username = AppCtrl.CurrentLoggedInUserName;
			string currCompanyName = GetCompanyNameByCompoundName(username);
			string currRegName = GetRegionNameByCompoundName(username);

			int currRnd = AppCtrl.CurrentRoundNumber - 1;

			List<string> lstPlayersAtRound = GameModelLib.GameModel.GetPlayersNamesAtRound(_lstGameData, currRnd);
			List<string> lstFirmsAtRound = GameModelLib.GameModel.GetCompanyNamesAtRound(currRnd, _lstGameData);

			List<string> lstRegions = GameModelLib.GameModel.GetRegionsList(_lstGameData);
			int numRegions = lstRegions.Count;

			// charts params
			int numCurrRounds = _lstGameData.Count;
			// Shares are fractions, so the axis runs from 0 to 1, and the "0.00%" format shows
			// 0.25 as 25.00%.
			double chrtAxisYMax = 1.0;
			double chrtAxisYMin = 0.0;
			double chrtAxisYLen = chrtAxisYMax - chrtAxisYMin;

			string chartTitle = _chrtTitleMarketShareDynamics;
			SetChartParameters(chart1, false, chartTitle, "Раунды", "Рыночные доли", "");
			chart1.ChartAreas[0].AxisX.Minimum = 1;
			// The X axis is fixed to the game's full length, so the horizontal scale stays the
			// same as rounds accumulate.
			chart1.ChartAreas[0].AxisX.Maximum = Settings.GameSettings.MaxQRounds;
			chart1.ChartAreas[0].AxisY.Maximum = chrtAxisYMax;
			chart1.ChartAreas[0].AxisY.LabelStyle.Format = "0.00%";

			// Legend entries follow the order in which series are added, which the descending loop
			// below relies on.
			chart1.Legends[0].LegendItemOrder = LegendItemOrder.SameAsSeriesOrder;

			//		create chart series for each firm in the region ==========
			for (int j = lstFirmsAtRound.Count - 1; j >= 0; j--) // обратный цикл нужен для корректной легенды
			{
				// The first series added is for the last company, whose running share is the whole
				// market. Each later, lower area is added on top of it, so every earlier area
				// stays visible only as its own band.
				string compName = lstFirmsAtRound[j];

				string seriesName = compName;

				chart1.Series.Add(seriesName);
				chart1.Series[seriesName].ChartType = SeriesChartType.SplineArea;
				chart1.Series[seriesName].BorderWidth = 3;

				chart1.Series[seriesName].ShadowColor = Color.DarkGray;
				chart1.Series[seriesName].ShadowOffset = 1;

				// The color is chosen by the company's index in the round list, the same way the
				// other charts color companies; the player's company is then overridden with an
				// orange-red.
				chart1.Series[seriesName].Color = GetPlayerSeriesColor(j);
				if (seriesName == currCompanyName)
				{
					chart1.Series[seriesName].Color = Color.FromArgb(255, 50, 10);
				}

				int pointPosX = -1;
				for (int k = 0; k < numCurrRounds; k++)
				{
					int round = k + 1;
					double metricValue = GameModelLib.GameModel.GetCompanyMetricSumInAllRegionsAtRound(compName, "Sales", round, _lstGameData);
					double metricValuesSumForAll = GameModelLib.GameModel.GetMetricValuesSumForAllCompaniesAtRound("Sales", round, _lstGameData);
					double metricAvgShare = 0.0;

					// A round with zero total sales leaves the share at 0 instead of dividing by
					// zero.
					if (metricValuesSumForAll != 0)
					{
						metricAvgShare = metricValue / metricValuesSumForAll;
					}

					// The running total covers companies 0 to j; with sales of 30, 50 and 20 out
					// of 100, the areas reach 0.30, 0.80 and 1.00 for j = 0, 1 and 2.
					double cumulativeSales = 0.0;
					for (int h = 0; h <= j; h++)
					{
						string comp = lstFirmsAtRound[h];
						double value = GameModelLib.GameModel.GetCompanyMetricSumInAllRegionsAtRound(comp, "Sales", round, _lstGameData);
						cumulativeSales += value;
					}

					double cumulativeShare = 0.0;
					if (metricValuesSumForAll != 0)
					{
						cumulativeShare = cumulativeSales / metricValuesSumForAll;
					}

					if (round == 1)	// в первом раунде все доли - равны
					{
						// With 4 companies each share is 0.25, and company j = 2 gets a running
						// share of 3 × 0.25 = 0.75, so the bands still stack up to 1.
						metricAvgShare = 1.0 / lstFirmsAtRound.Count;
						cumulativeShare = (j + 1.0) * metricAvgShare;
					}

					// выводим метку на текущем раунде
					if (round == currRnd)
					{
						// An axis-anchored annotation is used instead of a point label. It sits
						// just right of the current round at the top of the company's band and
						// shows the company's own share, not the running total plotted there.
						TextAnnotation txtAnnotation = new TextAnnotation();
						txtAnnotation.AxisX = chart1.ChartAreas[0].AxisX;
						txtAnnotation.AxisY = chart1.ChartAreas[0].AxisY;
						txtAnnotation.X = currRnd + 0.01;
						txtAnnotation.Y = cumulativeShare;
						txtAnnotation.Text = compName + ": " + metricAvgShare.ToString("0.00%");
						txtAnnotation.Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
						chart1.Annotations.Add(txtAnnotation);
					}

					// The plotted Y is the running share, which is what makes the areas stack;
					// metricAvgShare is used only for the annotation text.
					chart1.Series[seriesName].Points.AddXY(round, cumulativeShare);

					pointPosX++;
				}
			}
			//		create chart series for each firm in the region ==========


			AddLifecycleMomentsToChart(chart1, _arrLifecycleMoments, chrtAxisYMax, chrtAxisYLen);

		}	// DrawChartCompaniesMarketShareDynamics

		/// <summary>
		/// Plots each company's total sales per round, together with a demand curve on the
		/// secondary Y axis covering every scenario round, not only the rounds played.
		/// </summary>
		private void DrawChartCompaniesSalesDynamics()
		{
			string username = AppCtrl.CurrentLoggedInUserName;
			string currCompanyName = GetCompanyNameByCompoundName(username);
			string currRegName = GetRegionNameByCompoundName(username);

			int currRnd = AppCtrl.CurrentRoundNumber - 1;

			List<string> lstPlayersAtRound = GameModelLib.GameModel.GetPlayersNamesAtRound(_lstGameData, currRnd);
			List<string> lstFirmsAtRound = GameModelLib.GameModel.GetCompanyNamesAtRound(currRnd, _lstGameData);

			List<string> lstRegions = GameModelLib.GameModel.GetRegionsList(_lstGameData);
			int numRegions = lstRegions.Count;

			// charts params
			int numCurrRounds = _lstGameData.Count;
			double chrtAxisYWidthBotPadding = 0.17;

			string chartTitle = _chrtTitleSalesDynamics;
			// This is the only chart here that passes true and a non-empty last title, and it is
			// the only one that plots a series on the secondary Y axis.
			SetChartParameters(chart1, true, chartTitle, "Раунды", "Продажи, шт.", "Жизненный цикл");

			// charts params
			double chrtAxisYMax = (Math.Round(GameModelLib.GameModel.GetMaxCompanyMetricSum("Sales", _lstGameData) * (1 + chrtAxisYWidthBotPadding), 2));
			double chrtAxisYMin = (Math.Round(GameModelLib.GameModel.GetMinCompanyMetricSum_NoStartRound("Sales", _lstGameData) * (1 - chrtAxisYWidthBotPadding), 2));
			double chrtAxisYLen = chrtAxisYMax - chrtAxisYMin;

			chart1.ChartAreas[0].AxisX.Minimum = 1;
			chart1.ChartAreas[0].AxisX.Maximum = Settings.GameSettings.MaxQRounds;
			chart1.ChartAreas[0].AxisY.Maximum = chrtAxisYMax;
			chart1.ChartAreas[0].AxisY.Minimum = chrtAxisYMin;
			chart1.ChartAreas[0].AxisY.LabelStyle.Format = "0";

			List<string> lstPlayers = GameModelLib.GameModel.GetPlayersNamesAtRound(_lstGameData, currRnd);

			chart1.ChartAreas[0].AxisX.LabelStyle.Font = new Font("Trebuchet MS", 6);

			AddLifecycleMomentsToChart(chart1, _arrLifecycleMoments, chrtAxisYMax, chrtAxisYLen);

			// demand dynamics
			string seriesName_diffDemand = "Кривая жизненного цикла инноваций";
			// The demand curve uses its own axis because its values are on a different scale from
			// unit sales. Its points run over rounds 1 to MaxQScenarioRounds, computed from the
			// round number alone.
			chart1.Series.Add(seriesName_diffDemand);
			chart1.Series[seriesName_diffDemand].YAxisType = AxisType.Secondary;
			chart1.Series[seriesName_diffDemand].ChartType = SeriesChartType.Line;
			chart1.Series[seriesName_diffDemand].BorderWidth = 2;
			chart1.Series[seriesName_diffDemand].ShadowColor = Color.DarkGray;
			chart1.Series[seriesName_diffDemand].ShadowOffset = 1;
			chart1.Series[seriesName_diffDemand].Color = Color.Violet;
			chart1.ChartAreas[0].AxisX.LabelStyle.Font = new Font("Trebuchet MS", 6);
			for (int r = 1; r <= Settings.GameSettings.MaxQScenarioRounds; r++)
				chart1.Series[seriesName_diffDemand].Points.AddXY(r, GameModelLib.GameModel.GetDifferentialDemandInRegion(r));


			//		create chart series for each firm in the region ==========
			for (int j = 0; j < lstFirmsAtRound.Count; j++)
			{
				string compName = lstFirmsAtRound[j];
				// The series name carries a suffix, but tooltips and labels use the bare company
				// name.
				string seriesName = compName + ": Продажи";

				chart1.Series.Add(seriesName);
				chart1.Series[seriesName].ChartType = SeriesChartType.Spline;
				chart1.Series[seriesName].MarkerBorderColor = Color.Black;
				chart1.Series[seriesName].MarkerStyle = MarkerStyle.Circle;
				chart1.Series[seriesName].MarkerSize = 5;

				chart1.Series[seriesName].ShadowColor = Color.DarkGray;
				chart1.Series[seriesName].ShadowOffset = 1;

				chart1.Series[seriesName].Color = GetPlayerSeriesColor(j);
				chart1.Series[seriesName].BorderWidth = 3;

				int pointPosX = -1;
				for (int k = 0; k < numCurrRounds; k++)
				{
					int round = k + 1;
					double metricValue = GameModelLib.GameModel.GetCompanyMetricSumInAllRegionsAtRound(compName, "Sales", round, _lstGameData);
					chart1.Series[seriesName].Points.AddXY(round, metricValue);
					pointPosX++;

					chart1.Series[seriesName].Points[pointPosX].ToolTip = compName + ": " + metricValue.ToString("0");

					if (round == currRnd)
					{
						chart1.Series[seriesName].Points[pointPosX].Label = compName + ": " + metricValue.ToString("0");
						chart1.Series[seriesName].Points[pointPosX]["LabelStyle"] = "Right";
						chart1.Series[seriesName].Points[pointPosX].Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
					}
				}
			}
			//		create chart series for each firm in the region ==========

		}	// DrawChartCompaniesSalesDynamics

		/// <summary>
		/// Plots each company's revenue, summed over all regions, per round. The current round's
		/// point carries a label, and the axis is padded from the extreme revenue sums.
		/// </summary>
		private void DrawChartCompaniesRevenueDynamics()
		{
			string username = AppCtrl.CurrentLoggedInUserName;
			string currCompanyName = GetCompanyNameByCompoundName(username);
			string currRegName = GetRegionNameByCompoundName(username);

			int currRnd = AppCtrl.CurrentRoundNumber - 1;

			List<string> lstPlayersAtRound = GameModelLib.GameModel.GetPlayersNamesAtRound(_lstGameData, currRnd);
			List<string> lstFirmsAtRound = GameModelLib.GameModel.GetCompanyNamesAtRound(currRnd, _lstGameData);

			List<string> lstRegions = GameModelLib.GameModel.GetRegionsList(_lstGameData);
			int numRegions = lstRegions.Count;

			// charts params
			int numCurrRounds = _lstGameData.Count;
			double chrtAxisYWidthBotPadding = 0.17;

			string chartTitle = _chrtTitleRevenueDynamics;
			SetChartParameters(chart1, false, chartTitle, "Раунды", "Выручка", "");

			// charts params
			double chrtAxisYMax = (Math.Round(GameModelLib.GameModel.GetMaxCompanyMetricSum("Revenue", _lstGameData) * (1 + chrtAxisYWidthBotPadding), 2));
			double chrtAxisYMin = (Math.Round(GameModelLib.GameModel.GetMinCompanyMetricSum_NoStartRound("Revenue", _lstGameData) * (1 - chrtAxisYWidthBotPadding), 2));
			double chrtAxisYLen = chrtAxisYMax - chrtAxisYMin;

			chart1.ChartAreas[0].AxisX.Minimum = 1;
			chart1.ChartAreas[0].AxisX.Maximum = Settings.GameSettings.MaxQRounds;
			chart1.ChartAreas[0].AxisY.Maximum = chrtAxisYMax;
			chart1.ChartAreas[0].AxisY.Minimum = chrtAxisYMin;
			chart1.ChartAreas[0].AxisY.LabelStyle.Format = "0";

			//		create chart series for each firm in the region ==========
			for (int j = 0; j < lstFirmsAtRound.Count; j++)
			{
				string compName = lstFirmsAtRound[j];

				string seriesName = compName;

				chart1.Series.Add(seriesName);
				chart1.Series[seriesName].ChartType = SeriesChartType.Spline;
				chart1.Series[seriesName].BorderWidth = 3;
				chart1.Series[seriesName].MarkerBorderColor = Color.Black;
				chart1.Series[seriesName].MarkerStyle = MarkerStyle.Circle;
				chart1.Series[seriesName].MarkerSize = 5;
				chart1.Series[seriesName].ShadowColor = Color.DarkGray;
				chart1.Series[seriesName].ShadowOffset = 1;
				// Smart labels let the chart shift the current-round labels so they do not overlap
				// where revenue curves meet.
				chart1.Series[seriesName].SmartLabelStyle.Enabled = true;

				chart1.Series[seriesName].Color = GetPlayerSeriesColor(j);

				int pointPosX = -1;
				for (int k = 0; k < numCurrRounds; k++)
				{
					int round = k + 1;
					double metricValue = GameModelLib.GameModel.GetCompanyMetricSumInAllRegionsAtRound(compName, "Revenue", round, _lstGameData);

					chart1.Series[seriesName].Points.AddXY(round, metricValue);
					pointPosX++;

					chart1.Series[seriesName].Points[pointPosX].ToolTip = compName + ": " + metricValue.ToString("0");

					if (round == currRnd)
					{
						chart1.Series[seriesName].Points[pointPosX].Label = compName + ": " + metricValue.ToString("0");
						chart1.Series[seriesName].Points[pointPosX].Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
						chart1.Series[seriesName].Points[pointPosX]["LabelStyle"] = "Right";
					}
				}
			}
			//		create chart series for each firm in the region ==========

			AddLifecycleMomentsToChart(chart1, _arrLifecycleMoments, chrtAxisYMax, chrtAxisYLen);

		}	// DrawChartCompaniesRevenueDynamics

		/// <summary>
		/// Plots each company's profit per round. Unlike the other line charts it adds no lifecycle
		/// marks, and its lower bound is padded in a way that also works for losses.
		/// </summary>
		private void DrawChartCompaniesProfitDynamics()
		{
			string username = AppCtrl.CurrentLoggedInUserName;
			string currCompanyName = GetCompanyNameByCompoundName(username);
			string currRegName = GetRegionNameByCompoundName(username);

			int currRnd = AppCtrl.CurrentRoundNumber - 1;

			List<string> lstPlayersAtRound = GameModelLib.GameModel.GetPlayersNamesAtRound(_lstGameData, currRnd);
			List<string> lstFirmsAtRound = GameModelLib.GameModel.GetCompanyNamesAtRound(currRnd, _lstGameData);

			List<string> lstRegions = GameModelLib.GameModel.GetRegionsList(_lstGameData);
			int numRegions = lstRegions.Count;

			// charts params
			int numCurrRounds = _lstGameData.Count;
			double chrtAxisYWidthBotPadding = 0.17;

			string chartTitle = _chrtTitleProfitDynamics;
			SetChartParameters(chart1, false, chartTitle, "Раунды", "Прибыль", "");

			// charts params
			double chrtAxisYMax = (Math.Round(GameModelLib.GameModel.GetMaxCompanyMetricSum("Profit", _lstGameData) * (1 + chrtAxisYWidthBotPadding), 2));
			double chrtAxisYMin = GameModelLib.GameModel.GetMinCompanyMetricSum_NoStartRound("Profit", _lstGameData);
			// Profit can be negative, so the bottom is lowered by 17% of its absolute value. A
			// minimum of -200 becomes -234 and 100 becomes 83, whereas multiplying -200 by 0.83
			// would raise it to -166 and cut off the lowest point.
			chrtAxisYMin = Math.Round(chrtAxisYMin - Math.Abs(chrtAxisYMin) * chrtAxisYWidthBotPadding, 2);

			chart1.ChartAreas[0].AxisX.Minimum = 1;
			chart1.ChartAreas[0].AxisX.Maximum = Settings.GameSettings.MaxQRounds;
			chart1.ChartAreas[0].AxisY.Maximum = chrtAxisYMax;
			chart1.ChartAreas[0].AxisY.Minimum = chrtAxisYMin;
			chart1.ChartAreas[0].AxisY.LabelStyle.Format = "0";

			//		create chart series for each firm in the region ==========
			for (int j = 0; j < lstFirmsAtRound.Count; j++)
			{
				string compName = lstFirmsAtRound[j];

				string seriesName = compName;
				chart1.Series.Add(seriesName);
				chart1.Series[seriesName].ChartType = SeriesChartType.Spline;
				chart1.Series[seriesName].BorderWidth = 3;
				chart1.Series[seriesName].MarkerStyle = MarkerStyle.Circle;
				chart1.Series[seriesName].MarkerBorderColor = Color.Black;
				chart1.Series[seriesName].MarkerSize = 5;
				chart1.Series[seriesName].ShadowColor = Color.DarkGray;
				chart1.Series[seriesName].ShadowOffset = 1;

				chart1.Series[seriesName].Color = GetPlayerSeriesColor(j);

				int pointPosX = -1;
				for (int k = 0; k < numCurrRounds; k++)
				{
					int round = k + 1;
					double metricValue = GameModelLib.GameModel.GetCompanyMetricSumInAllRegionsAtRound(compName, "Profit", round, _lstGameData);

					chart1.Series[seriesName].Points.AddXY(round, metricValue);
					pointPosX++;

					chart1.Series[seriesName].Points[pointPosX].ToolTip = compName + ": " + metricValue.ToString("0");

					if (round == currRnd)
					{
						chart1.Series[seriesName].Points[pointPosX].Label = compName + ": " + metricValue.ToString("0");
						chart1.Series[seriesName].Points[pointPosX].Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
						chart1.Series[seriesName].Points[pointPosX]["LabelStyle"] = "Right";
					}
				}
			}
			//		create chart series for each firm in the region ==========

		}	// DrawChartCompaniesProfitDynamics

		/// <summary>
		/// Plots each company's cost, summed over all regions, per round. The axis is padded by 17%
		/// on both sides, and lifecycle marks are added after the series.
		/// </summary>
		private void DrawChartCompaniesCostDynamics()
		{
			string username = AppCtrl.CurrentLoggedInUserName;
			string currCompanyName = GetCompanyNameByCompoundName(username);
			string currRegName = GetRegionNameByCompoundName(username);

			int currRnd = AppCtrl.CurrentRoundNumber - 1;

			List<string> lstPlayersAtRound = GameModelLib.GameModel.GetPlayersNamesAtRound(_lstGameData, currRnd);
			List<string> lstFirmsAtRound = GameModelLib.GameModel.GetCompanyNamesAtRound(currRnd, _lstGameData);

			List<string> lstRegions = GameModelLib.GameModel.GetRegionsList(_lstGameData);
			int numRegions = lstRegions.Count;

			// charts params
			int numCurrRounds = _lstGameData.Count;
			double chrtAxisYWidthBotPadding = 0.17;

			string chartTitle = _chrtTitleCostDynamics;
			SetChartParameters(chart1, false, chartTitle, "Раунды", "Затраты", "");

			// charts params
			double chrtAxisYMax = (Math.Round(GameModelLib.GameModel.GetMaxCompanyMetricSum("Cost", _lstGameData) * (1 + chrtAxisYWidthBotPadding), 2));
			double chrtAxisYMin = (Math.Round(GameModelLib.GameModel.GetMinCompanyMetricSum_NoStartRound("Cost", _lstGameData) * (1 - chrtAxisYWidthBotPadding), 2));
			double chrtAxisYLen = chrtAxisYMax - chrtAxisYMin;

			chart1.ChartAreas[0].AxisX.Minimum = 1;
			chart1.ChartAreas[0].AxisX.Maximum = Settings.GameSettings.MaxQRounds;
			chart1.ChartAreas[0].AxisY.Maximum = chrtAxisYMax;
			chart1.ChartAreas[0].AxisY.Minimum = chrtAxisYMin;
			chart1.ChartAreas[0].AxisY.LabelStyle.Format = "0";

			//		create chart series for each firm in the region ==========
			for (int j = 0; j < lstFirmsAtRound.Count; j++)
			{
				string compName = lstFirmsAtRound[j];

				string seriesName = compName;
				chart1.Series.Add(seriesName);
				chart1.Series[seriesName].ChartType = SeriesChartType.Spline;
				chart1.Series[seriesName].BorderWidth = 3;
				chart1.Series[seriesName].MarkerBorderColor = Color.Black;
				chart1.Series[seriesName].MarkerStyle = MarkerStyle.Circle;
				chart1.Series[seriesName].MarkerSize = 5;

				chart1.Series[seriesName].Color = GetPlayerSeriesColor(j);

				int pointPosX = -1;
				for (int k = 0; k < numCurrRounds; k++)
				{
					int round = k + 1;
					double metricValue = GameModelLib.GameModel.GetCompanyMetricSumInAllRegionsAtRound(compName, "Cost", round, _lstGameData);

					chart1.Series[seriesName].Points.AddXY(round, metricValue);
					pointPosX++;

					chart1.Series[seriesName].Points[pointPosX].ToolTip = compName + ": " + metricValue.ToString("0");

					if (round == currRnd)
					{
						chart1.Series[seriesName].Points[pointPosX].Label = compName + ": " + metricValue.ToString("0");
						chart1.Series[seriesName].Points[pointPosX].Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
						chart1.Series[seriesName].Points[pointPosX]["LabelStyle"] = "Right";
					}
				}
			}
			//		create chart series for each firm in the region ==========

			AddLifecycleMomentsToChart(chart1, _arrLifecycleMoments, chrtAxisYMax, chrtAxisYLen);

		}	// DrawChartCompaniesCostDynamics

		/// <summary>
		/// Shows the last finished round's sales as a pie with one slice per company. The total
		/// appears as a subtitle, and the player's slice is pulled out.
		/// </summary>
		private void DrawChartSalesAtRound()
		{
			string username = AppCtrl.CurrentLoggedInUserName;
			string currCompanyName = GetCompanyNameByCompoundName(username);
			string currRegName = GetRegionNameByCompoundName(username);

			int currRnd = AppCtrl.CurrentRoundNumber - 1;

			List<string> lstPlayersAtRound = GameModelLib.GameModel.GetPlayersNamesAtRound(_lstGameData, currRnd);
			List<string> lstFirmsAtRound = GameModelLib.GameModel.GetCompanyNamesAtRound(currRnd, _lstGameData);

			List<string> lstRegions = GameModelLib.GameModel.GetRegionsList(_lstGameData);
			int numRegions = lstRegions.Count;

			// charts params
			int numCurrRounds = _lstGameData.Count;

			#region chart params
			SetChartParameters(chart1, false, _chrtTitleLastRoundSales + " " + currRnd.ToString(), "", "", "");

			//-------------------------------------------------------------------
			double metricValuesSum = GameModelLib.GameModel.GetMetricValuesSumForAllCompaniesAtRound("Sales", currRnd, _lstGameData);
			// The new title is reached as the last entry in Titles, so its text, font and color
			// replace the placeholder name given to Add; it shows the round's total sales as a
			// whole number.
			chart1.Titles.Add("Secondary Title");
			chart1.Titles[chart1.Titles.Count - 1].Text = "Итог: " + metricValuesSum.ToString("0");
			chart1.Titles[chart1.Titles.Count - 1].Font = new Font("Trebuchet MS", 12, FontStyle.Regular);
			chart1.Titles[chart1.Titles.Count - 1].ForeColor = Color.DarkSlateBlue;
			//-------------------------------------------------------------------

			string regionName = GameModelLib.GameModel.GetRegionNameByCompoundName(username);

			string seriesName = "All Sales";
			chart1.Series.Add(seriesName);
			chart1.Series[seriesName].ChartType = SeriesChartType.Pie;
			chart1.Series[seriesName]["PieDrawingStyle"] = "SoftEdge";
			chart1.Series[seriesName]["PieLabelStyle"] = "Outside";
			chart1.Series[seriesName].Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
			chart1.Series[seriesName].LabelForeColor = Color.DarkSlateBlue;
			chart1.Series[seriesName].SmartLabelStyle.Enabled = true;

			#endregion chart params

			int posX = -1;
			for (int j = 0; j < lstFirmsAtRound.Count; j++)
			{
				string compName = lstFirmsAtRound[j];

				double metricValue = GameModelLib.GameModel.GetCompanyMetricSumInAllRegionsAtRound(compName, "Sales", currRnd, _lstGameData);
				
				// A round where every company sold nothing gives 0/0 = NaN, which is shown as 0%;
				// otherwise, for example, 30 of 120 gives 25.00%.
				double metricValueShare = metricValue / metricValuesSum;
				if (Double.IsNaN(metricValueShare)) { metricValueShare = 0; }

				var pointsCollection = chart1.Series["All Sales"].Points;
				// The X value is a string, so the pie uses it as the slice label: the name and
				// share on one line and the unit count on the next.
				string pointLabelTitle = compName + " " + metricValueShare.ToString("0.00%") + "\n" + metricValue.ToString("0");
				pointsCollection.AddXY(pointLabelTitle, metricValue);
				posX++;

				if (lstFirmsAtRound[j] == currCompanyName)
				{
					// The pie's "Exploded" custom property pulls the player's slice away from the
					// rest.
					chart1.Series["All Sales"].Points[posX]["Exploded"] = "true";
				}

				// Slices are colored by the same index-based palette as the line charts, so a
				// company keeps its color across charts while the company order stays the same.
				chart1.Series["All Sales"].Points[posX].Color = GetPlayerSeriesColor(j);
			}
		}	// DrawChartSalesAtRound
		#endregion
		// ===================================================================
	}
}
