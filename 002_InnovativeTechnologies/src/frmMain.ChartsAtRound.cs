/*
 * Builds the last-round comparison charts on chart1, one method per metric, each fed from the
 * round just finished. Every method asks GameModel for that round's company names and for the
 * metric total over all companies. It then adds a title showing that total and a series with one
 * point per company, worth the company's sum across all regions. The pie and doughnut charts label
 * each slice with its share and value and pull out the logged-in player's slice. The two profit
 * charts draw horizontal bars and then set the value axis range from the smallest and largest
 * results. Colors are picked by a company's position in the name list, so one company gets the
 * same color in every chart.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;

namespace InnovativeTechnologies
{
	partial class frmMain
	{
		#region Last round reports

		/// <summary>
		/// Диаграмма: "Сбыт всех игроков"
		/// </summary>
		private void DrawChartTotalSalesAtRound()
		{
			// The logged-in name is a compound value, and only its company part is used below: the
			// loop compares it to each entry of namesList with ordinal string equality to find
			// this player's slice.
			string userName = AppCtrl.CurrentLoggedInUserName;
			string companyName = GetCompanyNameByCompoundName(userName);
			string regionName = GetRegionNameByCompoundName(userName);

			// Reports cover the round just finished, one below the round counter, and that number
			// drives every GameModel query and the title; for example, a current round of 4 gives
			// data and a title for round 3.
			int round = AppCtrl.CurrentRoundNumber - 1;

			List<string> playersNamesList = GameModelLib.GameModel.GetPlayersNamesAtRound(this._lstGameData, round);
			// namesList fixes both the number and the order of the points, one point per entry,
			// and its order also decides each company's color.
			List<string> namesList = GameModelLib.GameModel.GetCompanyNamesAtRound(round, this._lstGameData);
			List<string> regionsList = GameModelLib.GameModel.GetRegionsList(this._lstGameData);
			int colorsCount = regionsList.Count;
			int gameDataCount = this._lstGameData.Count;

			// The caption is the fixed title field, a space and the round number, e.g. the caption
			// followed by " 3".
			var chartTitle = _chrtTitleLastRoundTotalSales + " " + round.ToString();
			SetChartParameters(this.chart1, false, chartTitle, String.Empty, String.Empty, String.Empty);
			// This all-company total is the denominator of every slice's share and the value of
			// the Итог title; with a total of zero the double division yields NaN or infinity
			// instead of throwing.
			double sumForAllCompanies;
			// Установить Itog
			sumForAllCompanies = GameModelLib.GameModel.GetMetricValuesSumForAllCompaniesAtRound("TotalSales", round, this._lstGameData);
			// Titles.Add appends, so Titles.Count - 1 in the next lines addresses exactly this new
			// title; its text replaces the name string and shows the total rounded to a whole
			// number, e.g. 12345.6 becomes "Итог: 12346".
			chart1.Titles.Add("Secondary Title");
			this.chart1.Titles[this.chart1.Titles.Count - 1].Text = @"Итог: " + sumForAllCompanies.ToString("0");
			this.chart1.Titles[this.chart1.Titles.Count - 1].Font = new System.Drawing.Font("Trebuchet MS", 12F, System.Drawing.FontStyle.Regular);
			this.chart1.Titles[this.chart1.Titles.Count - 1].ForeColor = System.Drawing.Color.DarkSlateBlue;

			chart1.Series.Add("All Total Sales");
			// Doughnut with soft edges and labels outside the ring; SmartLabelStyle lets the chart
			// move labels that would overlap when several companies hold small shares.
			chart1.Series["All Total Sales"].ChartType = SeriesChartType.Doughnut;
			chart1.Series["All Total Sales"]["PieDrawingStyle"] = "SoftEdge";
			chart1.Series["All Total Sales"]["PieLabelStyle"] = "Outside";
			chart1.Series["All Total Sales"].Font = new System.Drawing.Font("Trebuchet MS", 8F, System.Drawing.FontStyle.Bold);
			chart1.Series["All Total Sales"].LabelForeColor = System.Drawing.Color.DarkSlateBlue;
			chart1.Series["All Total Sales"].SmartLabelStyle.Enabled = true;
			// colorIndex starts at -1 and rises once per added point, so after each increment it
			// is the index of the point just added to this freshly created, empty series; in this
			// forward loop it also equals i.
			int colorIndex = -1;
			for (int i = 0; i < namesList.Count; i++)
			{
				string currentCompanyName = namesList[i];
				//Посчитать сумму по всем регионам у текущей компании
				double currentCompanySum =
				GameModelLib.GameModel.GetCompanyMetricSumInAllRegionsAtRound(
					currentCompanyName, "TotalSales", round, this._lstGameData);
				// The share is a fraction of the total, and the 0.00% format multiplies it by 100,
				// so 250 out of 1000 gives 0.25, shown as 25.00%.
				double currentCompanySumPercent = currentCompanySum / sumForAllCompanies;
				DataPointCollection points = this.chart1.Series["All Total Sales"].Points;
				// The X value carries the whole slice text: name, share, a line break, then the
				// rounded value, e.g. the name with 25.00% on the first line and 250 on the
				// second; the decimal separator follows the current culture.
				string value = currentCompanyName + @" " + currentCompanySumPercent.ToString("0.00%") + "\n" + currentCompanySum.ToString("0");
				points.AddXY(value, currentCompanySum);
				colorIndex++;
				if (namesList[i] == companyName) // если это наша компания - выделить Explode
				{
					// Exploded offsets this slice from the rest; only slices whose name equals the
					// player's company get it, so if that name is not in namesList no slice stands
					// out.
					chart1.Series["All Total Sales"].Points[colorIndex]["Exploded"] = "true";
				}
				// Color comes from the company's position in namesList, the same index the bar
				// charts pass, so a company keeps one color across these charts as long as
				// namesList keeps its order.
				chart1.Series["All Total Sales"].Points[colorIndex].Color = GetPlayerSeriesColor(colorIndex);
			}
		}

		/// <summary>
		/// Диаграмма: "Доход всех игроков"
		/// </summary>
		private void DrawChartRevenueAtRound()
		{
			string userName = AppCtrl.CurrentLoggedInUserName;
			string companyName = GetCompanyNameByCompoundName(userName);
			string regionName = GetRegionNameByCompoundName(userName);

			int round = AppCtrl.CurrentRoundNumber - 1;

			List<string> playersNamesList = GameModelLib.GameModel.GetPlayersNamesAtRound(this._lstGameData, round);
			List<string> namesList = GameModelLib.GameModel.GetCompanyNamesAtRound(round, this._lstGameData);
			List<string> regionsList = GameModelLib.GameModel.GetRegionsList(this._lstGameData);
			int colorsCount = regionsList.Count;
			int gameDataCount = this._lstGameData.Count;

			// Same steps as the sales chart, fed from the Revenue metric; the metric string must
			// be the same in the total query and the per-company query, or the shares will not add
			// up to 100%.
			var chartTitle = _chrtTitleLastRoundRevenue + " " + round.ToString();
			SetChartParameters(this.chart1, false, chartTitle, String.Empty, String.Empty, String.Empty);
			double sumForAllCompanies;
			// Установить Itog
			sumForAllCompanies = GameModelLib.GameModel.GetMetricValuesSumForAllCompaniesAtRound("Revenue", round, this._lstGameData);
			chart1.Titles.Add("Secondary Title");
			this.chart1.Titles[this.chart1.Titles.Count - 1].Text = @"Итог: " + sumForAllCompanies.ToString("0");
			this.chart1.Titles[this.chart1.Titles.Count - 1].Font = new System.Drawing.Font("Trebuchet MS", 12F, System.Drawing.FontStyle.Regular);
			this.chart1.Titles[this.chart1.Titles.Count - 1].ForeColor = System.Drawing.Color.DarkSlateBlue;

			chart1.Series.Add("All Revenues");
			// Drawn as a full pie rather than a doughnut; labels, the exploded slice and colors
			// are handled as in the sales chart.
			chart1.Series["All Revenues"].ChartType = SeriesChartType.Pie;
			chart1.Series["All Revenues"]["PieDrawingStyle"] = "SoftEdge";
			chart1.Series["All Revenues"]["PieLabelStyle"] = "Outside";
			chart1.Series["All Revenues"].Font = new System.Drawing.Font("Trebuchet MS", 8F, System.Drawing.FontStyle.Bold);
			chart1.Series["All Revenues"].LabelForeColor = System.Drawing.Color.DarkSlateBlue;
			chart1.Series["All Revenues"].SmartLabelStyle.Enabled = true;
			int colorIndex = -1;
			for (int i = 0; i < namesList.Count; i++)
			{
				string currentCompanyName = namesList[i];
				//Посчитать сумму по всем регионам у текущей компании
				double currentCompanySum =
				GameModelLib.GameModel.GetCompanyMetricSumInAllRegionsAtRound(
					currentCompanyName, "Revenue", round, this._lstGameData);
				// A negative company revenue would give a negative share here, and the slice text
				// would show it with a minus sign.
				double currentCompanySumPercent = currentCompanySum / sumForAllCompanies;
				DataPointCollection points = this.chart1.Series["All Revenues"].Points;
				string value = currentCompanyName + @" " + currentCompanySumPercent.ToString("0.00%") + "\n" + currentCompanySum.ToString("0");
				// AddXY with a string X stores that text as the point's label, which the pie draws
				// outside the slice because of PieLabelStyle.
				points.AddXY(value, currentCompanySum);
				colorIndex++;
				if (namesList[i] == companyName) // если это наша компания - выделить Explode
				{
					chart1.Series["All Revenues"].Points[colorIndex]["Exploded"] = "true";
				}
				chart1.Series["All Revenues"].Points[colorIndex].Color = GetPlayerSeriesColor(colorIndex);
			}
		}

		/// <summary>
		/// Диаграмма: "Суммарный доход всех игроков"
		/// </summary>
		private void DrawChartTotalRevenueAtRound()
		{
			string userName = AppCtrl.CurrentLoggedInUserName;
			string companyName = GetCompanyNameByCompoundName(userName);
			string regionName = GetRegionNameByCompoundName(userName);

			int round = AppCtrl.CurrentRoundNumber - 1;

			List<string> playersNamesList = GameModelLib.GameModel.GetPlayersNamesAtRound(this._lstGameData, round);
			List<string> namesList = GameModelLib.GameModel.GetCompanyNamesAtRound(round, this._lstGameData);
			List<string> regionsList = GameModelLib.GameModel.GetRegionsList(this._lstGameData);
			int colorsCount = regionsList.Count;
			int gameDataCount = this._lstGameData.Count;

			// Same doughnut layout as the sales chart, fed from the TotalRevenue metric in both
			// the Итог total and each company's sum.
			var chartTitle = _chrtTitleLastRoundTotalRevenue + " " + round.ToString();
			SetChartParameters(this.chart1, false, chartTitle, String.Empty, String.Empty, String.Empty);
			double sumForAllCompanies;
			// Установить Itog
			sumForAllCompanies = GameModelLib.GameModel.GetMetricValuesSumForAllCompaniesAtRound("TotalRevenue", round, this._lstGameData);
			chart1.Titles.Add("Secondary Title");
			this.chart1.Titles[this.chart1.Titles.Count - 1].Text = @"Итог: " + sumForAllCompanies.ToString("0");
			this.chart1.Titles[this.chart1.Titles.Count - 1].Font = new System.Drawing.Font("Trebuchet MS", 12F, System.Drawing.FontStyle.Regular);
			this.chart1.Titles[this.chart1.Titles.Count - 1].ForeColor = System.Drawing.Color.DarkSlateBlue;

			chart1.Series.Add("All Total Revenues");
			chart1.Series["All Total Revenues"].ChartType = SeriesChartType.Doughnut;
			chart1.Series["All Total Revenues"]["PieDrawingStyle"] = "SoftEdge";
			chart1.Series["All Total Revenues"]["PieLabelStyle"] = "Outside";
			chart1.Series["All Total Revenues"].Font = new System.Drawing.Font("Trebuchet MS", 8F, System.Drawing.FontStyle.Bold);
			chart1.Series["All Total Revenues"].LabelForeColor = System.Drawing.Color.DarkSlateBlue;
			chart1.Series["All Total Revenues"].SmartLabelStyle.Enabled = true;
			int colorIndex = -1;
			for (int i = 0; i < namesList.Count; i++)
			{
				string currentCompanyName = namesList[i];
				//Посчитать сумму по всем регионам у текущей компании
				double currentCompanySum =
				GameModelLib.GameModel.GetCompanyMetricSumInAllRegionsAtRound(
					currentCompanyName, "TotalRevenue", round, this._lstGameData);
				// Example: company sums of 300 and 700 give a total of 1000 and slices labelled
				// 30.00% and 70.00%.
				double currentCompanySumPercent = currentCompanySum / sumForAllCompanies;
				DataPointCollection points = this.chart1.Series["All Total Revenues"].Points;
				string value = currentCompanyName + @" " + currentCompanySumPercent.ToString("0.00%") + "\n" + currentCompanySum.ToString("0");
				points.AddXY(value, currentCompanySum);
				colorIndex++;
				if (namesList[i] == companyName) // если это наша компания - выделить Explode
				{
					chart1.Series["All Total Revenues"].Points[colorIndex]["Exploded"] = "true";
				}
				chart1.Series["All Total Revenues"].Points[colorIndex].Color = GetPlayerSeriesColor(colorIndex);
			}
		}

		/// <summary>
		/// Диаграмма: "Прибыль всех игроков"
		/// </summary>
		private void DrawChartProfitAtRound()
		{
			string userName = AppCtrl.CurrentLoggedInUserName;
			string companyName = GetCompanyNameByCompoundName(userName);
			string regionName = GetRegionNameByCompoundName(userName);

			int round = AppCtrl.CurrentRoundNumber - 1;

			List<string> playersNamesList = GameModelLib.GameModel.GetPlayersNamesAtRound(this._lstGameData, round);
			List<string> namesList = GameModelLib.GameModel.GetCompanyNamesAtRound(round, this._lstGameData);
			List<string> regionsList = GameModelLib.GameModel.GetRegionsList(this._lstGameData);
			int colorsCount = regionsList.Count;
			int gameDataCount = this._lstGameData.Count;
			// For example, a top result of 1000 gives an axis end of 1170, leaving 170 units for
			// the value label.
			double deltaYAxisProfits = 0.17; // Поправка на то, чтоб столбики не доходили до правого края чарта: Текст этих значений тоже должен быть на чарте!!!

			var chartTitle = _chrtTitleLastRoundProfit + " " + round.ToString();
			SetChartParameters(this.chart1, false, chartTitle, String.Empty, String.Empty, String.Empty);
			double sumForAllCompanies;
			// Установить Itog
			sumForAllCompanies = GameModelLib.GameModel.GetMetricValuesSumForAllCompaniesAtRound("Profit", round, this._lstGameData);
			// Both axes cross at zero, so loss bars extend to the left of the zero line and profit
			// bars to the right.
			this.chart1.ChartAreas[0].AxisX.Crossing = 0;
			this.chart1.ChartAreas[0].AxisY.Crossing = 0;
			chart1.Series.Add("Profits in All Regions");
			// A Bar chart lays its categories on a vertical axis from the bottom up, which is why
			// the loop below runs backwards: the first company in namesList becomes the top bar.
			chart1.Series["Profits in All Regions"].ChartType = SeriesChartType.Bar;
			chart1.Series["Profits in All Regions"].Font = new System.Drawing.Font("Trebuchet MS", 8F, System.Drawing.FontStyle.Bold);
			chart1.Series["Profits in All Regions"].LabelForeColor = System.Drawing.Color.DarkSlateBlue;
			chart1.Series["Profits in All Regions"].SmartLabelStyle.Enabled = true;
			// No legend entry, since each bar is already named by its company on the category
			// axis.
			chart1.Series["Profits in All Regions"].IsVisibleInLegend = false;
			// The value axis is hidden, but the Minimum and Maximum set at the end still fix the
			// bar lengths.
			this.chart1.ChartAreas[0].AxisY.Enabled = AxisEnabled.False;
			chart1.Titles.Add("Secondary Title");
			this.chart1.Titles[this.chart1.Titles.Count - 1].Text = @"Итог: " + sumForAllCompanies.ToString("0");
			this.chart1.Titles[this.chart1.Titles.Count - 1].Font = new System.Drawing.Font("Trebuchet MS", 12F, System.Drawing.FontStyle.Regular);
			this.chart1.Titles[this.chart1.Titles.Count - 1].ForeColor = System.Drawing.Color.DarkSlateBlue;

			int colorIndex = -1;
			// i walks namesList backwards while colorIndex counts points forwards; with three
			// companies, i = 2, 1, 0 become points 0, 1, 2.
			for (int i = namesList.Count - 1; i >= 0; i--)
			{
				string currentCompanyName = namesList[i];
				//Посчитать сумму по всем регионам у текущей компании
				double currentCompanySum =
				GameModelLib.GameModel.GetCompanyMetricSumInAllRegionsAtRound(
					currentCompanyName, "Profit", round, this._lstGameData);
				double currentCompanySumPercent = currentCompanySum / sumForAllCompanies;
				chart1.Series["Profits in All Regions"].Points.AddXY(currentCompanyName, currentCompanySum);
				colorIndex++;
				// The label shows the value and its share of the all-company sum, e.g. "250
				// (25.00%)"; if some companies make losses the sum shrinks, so a share can exceed
				// 100% or be negative.
				chart1.Series["Profits in All Regions"].Points[colorIndex].Label = currentCompanySum.ToString("0") + " (" + currentCompanySumPercent.ToString("0.00%") + ")";
				// LabelStyle Right puts the text just past the end of the bar, which is the space
				// the 17% margin keeps free.
				chart1.Series["Profits in All Regions"].Points[colorIndex]["LabelStyle"] = "Right";
				chart1.Series["Profits in All Regions"].Points[colorIndex].LabelForeColor = System.Drawing.Color.Black;
				// The color uses i, the company's place in namesList, not the point index, so the
				// reversed drawing order keeps the same color per company as the pie charts.
				chart1.Series["Profits in All Regions"].Points[colorIndex].Color = GetPlayerSeriesColor(i);
			}

			// When the chart holds a negative value, the axis has to reach below zero; otherwise
			// it starts at zero.
			if (ChartContainsNegativeValues(chart1))
			{
				// Both bounds are padded by 17% and rounded to whole numbers, with midpoints going
				// to even. Example: a lowest profit of -200 gives -234; a highest of 1000 gives
				// 1170, and the maximum is the larger of 234 and 1170. With a highest of only 100,
				// the maximum becomes 234, so the axis spans evenly around zero.
				double min = Math.Round(GameModelLib.GameModel.GetMinCompanyMetricAtRound("Profit", round, this._lstGameData) * (1 + deltaYAxisProfits), 0);
				double max = Math.Max(Math.Abs(min), Math.Round(GameModelLib.GameModel.GetMaxCompanyMetricAtRound("Profit", round, this._lstGameData) * (1 + deltaYAxisProfits), 0));
				this.chart1.ChartAreas[0].AxisY.Minimum = min;
				this.chart1.ChartAreas[0].AxisY.Maximum = max;
			}
			else
			{
				// Example: a highest profit of 1000 gives an axis from 0 to 1170.
				double min = 0;
				double max = Math.Round(GameModelLib.GameModel.GetMaxCompanyMetricAtRound("Profit", round, this._lstGameData) * (1 + deltaYAxisProfits), 0);
				this.chart1.ChartAreas[0].AxisY.Minimum = min;
				this.chart1.ChartAreas[0].AxisY.Maximum = max;
			}
		}

		/// <summary>
		/// Диаграмма: "Суммарная прибыль всех игроков"
		/// </summary>
		private void DrawChartTotalProfitAtRound()
		{
			string userName = AppCtrl.CurrentLoggedInUserName;
			string companyName = GetCompanyNameByCompoundName(userName);
			string regionName = GetRegionNameByCompoundName(userName);

			int round = AppCtrl.CurrentRoundNumber - 1;

			List<string> playersNamesList = GameModelLib.GameModel.GetPlayersNamesAtRound(this._lstGameData, round);
			List<string> namesList = GameModelLib.GameModel.GetCompanyNamesAtRound(round, this._lstGameData);
			List<string> regionsList = GameModelLib.GameModel.GetRegionsList(this._lstGameData);
			int colorsCount = regionsList.Count;
			int gameDataCount = this._lstGameData.Count;
			double deltaYAxisProfits = 0.17; // Поправка на то, чтоб столбики не доходили до правого края чарта: Текст этих значений тоже должен быть на чарте!!!

			var chartTitle = _chrtTitleLastRoundTotalProfit + " " + round.ToString();
			SetChartParameters(this.chart1, false, chartTitle, String.Empty, String.Empty, String.Empty);
			double sumForAllCompanies;
			// Установить Itog
			sumForAllCompanies = GameModelLib.GameModel.GetMetricValuesSumForAllCompaniesAtRound("TotalProfit", round, this._lstGameData);
			// Same bar layout as the profit chart, fed from the TotalProfit metric, with the value
			// axis hidden and both axes crossing at zero.
			this.chart1.ChartAreas[0].AxisY.Enabled = AxisEnabled.False;
			this.chart1.ChartAreas[0].AxisX.Crossing = 0;
			this.chart1.ChartAreas[0].AxisY.Crossing = 0;
			chart1.Series.Add("All Total Profits");
			// SmartLabelStyle is not enabled for this series, so labels stay where LabelStyle
			// Right places them.
			chart1.Series["All Total Profits"].ChartType = SeriesChartType.Bar;
			chart1.Series["All Total Profits"].Font = new System.Drawing.Font("Trebuchet MS", 8F, System.Drawing.FontStyle.Bold);
			chart1.Series["All Total Profits"].LabelForeColor = System.Drawing.Color.DarkSlateBlue;
			chart1.Series["All Total Profits"].IsVisibleInLegend = false;
			chart1.Titles.Add("Secondary Title");
			this.chart1.Titles[this.chart1.Titles.Count - 1].Text = @"Итог: " + sumForAllCompanies.ToString("0");
			this.chart1.Titles[this.chart1.Titles.Count - 1].Font = new System.Drawing.Font("Trebuchet MS", 12F, System.Drawing.FontStyle.Regular);
			this.chart1.Titles[this.chart1.Titles.Count - 1].ForeColor = System.Drawing.Color.DarkSlateBlue;

			int colorIndex = -1;
			// Runs backwards for the same reason as the profit chart, so the first company in
			// namesList is the top bar and colorIndex is the point index.
			for (int i = namesList.Count - 1; i >= 0; i--)
			{
				string currentCompanyName = namesList[i];
				//Посчитать сумму по всем регионам у текущей компании
				double currentCompanySum =
				GameModelLib.GameModel.GetCompanyMetricSumInAllRegionsAtRound(
					currentCompanyName, "TotalProfit", round, this._lstGameData);
				double currentCompanySumPercent = currentCompanySum / sumForAllCompanies;
				chart1.Series["All Total Profits"].Points.AddXY(currentCompanyName, currentCompanySum);
				colorIndex++;
				// Example: a TotalProfit of 500 out of an all-company sum of 2000 is labelled "500
				// (25.00%)".
				chart1.Series["All Total Profits"].Points[colorIndex].Label = currentCompanySum.ToString("0") + " (" + currentCompanySumPercent.ToString("0.00%") + ")";
				chart1.Series["All Total Profits"].Points[colorIndex]["LabelStyle"] = "Right";
				chart1.Series["All Total Profits"].Points[colorIndex].LabelForeColor = System.Drawing.Color.Black;
				// Coloring by i, the company's index, matches the colors used in the other charts.
				chart1.Series["All Total Profits"].Points[colorIndex].Color = GetPlayerSeriesColor(i);
			}

			if (ChartContainsNegativeValues(chart1))
			{
				// Both bounds come from TotalProfit, padded by 17% and rounded; e.g. -100 and 800
				// give -117 and a maximum of 936.
				double min = Math.Round(GameModelLib.GameModel.GetMinCompanyMetricAtRound("TotalProfit", round, this._lstGameData) * (1 + deltaYAxisProfits), 0);
				double max = Math.Max(Math.Abs(min), Math.Round(GameModelLib.GameModel.GetMaxCompanyMetricAtRound("TotalProfit", round, this._lstGameData) * (1 + deltaYAxisProfits), 0));
				this.chart1.ChartAreas[0].AxisY.Minimum = min;
				this.chart1.ChartAreas[0].AxisY.Maximum = max;
			}
			else
			{
				double min = 0;
				double max = Math.Round(GameModelLib.GameModel.GetMaxCompanyMetricAtRound("Profit", round, this._lstGameData) * (1 + deltaYAxisProfits), 0);
				// The upper bound is the largest TotalProfit value padded by 17%, e.g. 5000 gives
				// 5850, with the axis starting at zero.
				double maxTotal = Math.Round(GameModelLib.GameModel.GetMaxCompanyMetricAtRound("TotalProfit", round, this._lstGameData) * (1 + deltaYAxisProfits), 0);
				this.chart1.ChartAreas[0].AxisY.Minimum = min;
				this.chart1.ChartAreas[0].AxisY.Maximum = maxTotal;
			}
		}

		/// <summary>
		/// Диаграмма: "Издержки всех игроков"
		/// </summary>
		private void DrawChartCostAtRound()
		{
			string userName = AppCtrl.CurrentLoggedInUserName;
			string companyName = GetCompanyNameByCompoundName(userName);
			string regionName = GetRegionNameByCompoundName(userName);

			int round = AppCtrl.CurrentRoundNumber - 1;

			List<string> playersNamesList = GameModelLib.GameModel.GetPlayersNamesAtRound(this._lstGameData, round);
			List<string> namesList = GameModelLib.GameModel.GetCompanyNamesAtRound(round, this._lstGameData);
			List<string> regionsList = GameModelLib.GameModel.GetRegionsList(this._lstGameData);
			int colorsCount = regionsList.Count;
			int gameDataCount = this._lstGameData.Count;

			this.chart1.ChartAreas[0].AxisX.Minimum = 1.0;
			this.chart1.ChartAreas[0].AxisX.Maximum = Settings.GameSettings.MaxQRounds;
			// Same pie steps as the revenue chart, fed from the Cost metric in both the Итог total
			// and each company's sum.
			var chartTitle = _chrtTitleLastRoundCost + " " + round.ToString();
			SetChartParameters(this.chart1, false, chartTitle, String.Empty, String.Empty, String.Empty);
			double sumForAllCompanies;
			// Установить Itog
			sumForAllCompanies = GameModelLib.GameModel.GetMetricValuesSumForAllCompaniesAtRound("Cost", round, this._lstGameData);
			chart1.Titles.Add("Secondary Title");
			this.chart1.Titles[this.chart1.Titles.Count - 1].Text = @"Итог: " + sumForAllCompanies.ToString("0");
			this.chart1.Titles[this.chart1.Titles.Count - 1].Font = new System.Drawing.Font("Trebuchet MS", 12F, System.Drawing.FontStyle.Regular);
			this.chart1.Titles[this.chart1.Titles.Count - 1].ForeColor = System.Drawing.Color.DarkSlateBlue;

			chart1.Series.Add("All Costs");
			// A full pie with outside labels; the player's company slice is pulled out in the loop
			// below.
			chart1.Series["All Costs"].ChartType = SeriesChartType.Pie;
			chart1.Series["All Costs"]["PieDrawingStyle"] = "SoftEdge";
			chart1.Series["All Costs"]["PieLabelStyle"] = "Outside";
			chart1.Series["All Costs"].Font = new System.Drawing.Font("Trebuchet MS", 8F, System.Drawing.FontStyle.Bold);
			chart1.Series["All Costs"].LabelForeColor = System.Drawing.Color.DarkSlateBlue;
			chart1.Series["All Costs"].SmartLabelStyle.Enabled = true;
			int colorIndex = -1;
			for (int i = 0; i < namesList.Count; i++)
			{
				string currentCompanyName = namesList[i];
				//Посчитать сумму по всем регионам у текущей компании
				double currentCompanySum =
				GameModelLib.GameModel.GetCompanyMetricSumInAllRegionsAtRound(
					currentCompanyName, "Cost", round, this._lstGameData);
				// Example: costs of 400 and 600 give a total of 1000 and slices labelled 40.00%
				// and 60.00%.
				double currentCompanySumPercent = currentCompanySum / sumForAllCompanies;
				DataPointCollection points = this.chart1.Series["All Costs"].Points;
				string value = currentCompanyName + @" " + currentCompanySumPercent.ToString("0.00%") + "\n" + currentCompanySum.ToString("0");
				points.AddXY(value, currentCompanySum);
				colorIndex++;
				if (namesList[i] == companyName) // если это наша компания - выделить Explode
				{
					chart1.Series["All Costs"].Points[colorIndex]["Exploded"] = "true";
				}
				// In this forward loop colorIndex equals i, so the cost colors line up with those
				// of the other charts.
				chart1.Series["All Costs"].Points[colorIndex].Color = GetPlayerSeriesColor(colorIndex);
			}
		}

		/// <summary>
		/// Диаграмма: "Суммарные издержки всех игроков"
		/// </summary>
		private void DrawChartTotalCostAtRound()
		{
			string userName = AppCtrl.CurrentLoggedInUserName;
			string companyName = GetCompanyNameByCompoundName(userName);
			string regionName = GetRegionNameByCompoundName(userName);

			int round = AppCtrl.CurrentRoundNumber - 1;

			List<string> playersNamesList = GameModelLib.GameModel.GetPlayersNamesAtRound(this._lstGameData, round);
			List<string> namesList = GameModelLib.GameModel.GetCompanyNamesAtRound(round, this._lstGameData);
			List<string> regionsList = GameModelLib.GameModel.GetRegionsList(this._lstGameData);
			int colorsCount = regionsList.Count;
			int gameDataCount = this._lstGameData.Count;

			// Same doughnut steps as the sales chart, fed from the TotalCost metric; the round in
			// the title is one below the current round counter.
			var chartTitle = _chrtTitleLastRoundTotalCost + " " + round.ToString();
			SetChartParameters(this.chart1, false, chartTitle, String.Empty, String.Empty, String.Empty);
			double sumForAllCompanies;
			// Установить Itog
			sumForAllCompanies = GameModelLib.GameModel.GetMetricValuesSumForAllCompaniesAtRound("TotalCost", round, this._lstGameData);
			chart1.Titles.Add("Secondary Title");
			this.chart1.Titles[this.chart1.Titles.Count - 1].Text = @"Итог: " + sumForAllCompanies.ToString("0");
			this.chart1.Titles[this.chart1.Titles.Count - 1].Font = new System.Drawing.Font("Trebuchet MS", 12F, System.Drawing.FontStyle.Regular);
			this.chart1.Titles[this.chart1.Titles.Count - 1].ForeColor = System.Drawing.Color.DarkSlateBlue;

			chart1.Series.Add("All Total Costs");
			// Doughnut rather than pie, matching the other total charts, with outside labels that
			// SmartLabelStyle moves apart when they collide.
			chart1.Series["All Total Costs"].ChartType = SeriesChartType.Doughnut;
			chart1.Series["All Total Costs"]["PieDrawingStyle"] = "SoftEdge";
			chart1.Series["All Total Costs"]["PieLabelStyle"] = "Outside";
			chart1.Series["All Total Costs"].Font = new System.Drawing.Font("Trebuchet MS", 8F, System.Drawing.FontStyle.Bold);
			chart1.Series["All Total Costs"].LabelForeColor = System.Drawing.Color.DarkSlateBlue;
			chart1.Series["All Total Costs"].SmartLabelStyle.Enabled = true;
			int colorIndex = -1;
			for (int i = 0; i < namesList.Count; i++)
			{
				string currentCompanyName = namesList[i];
				//Посчитать сумму по всем регионам у текущей компании
				double currentCompanySum =
				GameModelLib.GameModel.GetCompanyMetricSumInAllRegionsAtRound(
					currentCompanyName, "TotalCost", round, this._lstGameData);
				// The share of the TotalCost sum, shown with two decimals after scaling by 100,
				// e.g. 0.125 becomes 12.50%.
				double currentCompanySumPercent = currentCompanySum / sumForAllCompanies;
				DataPointCollection points = this.chart1.Series["All Total Costs"].Points;
				string value = currentCompanyName + @" " + currentCompanySumPercent.ToString("0.00%") + "\n" + currentCompanySum.ToString("0");
				points.AddXY(value, currentCompanySum);
				colorIndex++;
				if (namesList[i] == companyName) // если это наша компания - выделить Explode
				{
					// Only the logged-in player's company slice is exploded; the point index
					// equals i here because each pass adds exactly one point.
					chart1.Series["All Total Costs"].Points[colorIndex]["Exploded"] = "true";
				}
				chart1.Series["All Total Costs"].Points[colorIndex].Color = GetPlayerSeriesColor(colorIndex);
			}
		}
		#endregion
	}
}
