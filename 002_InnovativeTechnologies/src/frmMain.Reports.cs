/*
 * Builds a spreadsheet-style analysis report from the round data in _lstGameData, and styles the
 * chart controls the form draws its results on. CreateReport reads the settings file, lets the
 * user pick a folder, saves that folder back to the settings, and for the analysis report hands a
 * fixed file name to SaveRptGameAnalysis. SaveRptGameAnalysis gets each value through GameModel
 * lookups and writes one delimited row per round. SetChartParameters resets a whole chart before
 * series are added, while SetChartAreaParameters styles one named area and appends its title, so
 * it can be repeated for each area. AddLifecycleMomentsToChart then draws stage boundaries and
 * labels on the first chart area.
 */
using System;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using GameModelLib;
using Settings;

namespace InnovativeTechnologies
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Dispatches a report request by menu text and report name; only the analysis report
        /// writes a file, and any other combination does nothing after the folder choice has been
        /// saved.
        /// </summary>
        private void CreateReport(string selectedRptMenuName, string selectedRptName)
        {

            // Settings are reloaded from disk first, so RptDataDirPath reflects the file rather
            // than an older in-memory value.
            GameSettings.ReadSettingsFromFile(AppCtrl.SettingsFilePath);
            string strSlash = System.IO.Path.DirectorySeparatorChar.ToString();
            string strSelectedDir = GameSettings.RptDataDirPath;
            // An empty stored path falls back to the user's Personal (documents) folder.
            if (strSelectedDir == "")
                strSelectedDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

            dlgSaveReport.SelectedPath = strSelectedDir;
            // The folder is created before the dialog opens, so the dialog starts on a folder that
            // exists.
            if (!Directory.Exists(strSelectedDir))
                Directory.CreateDirectory(strSelectedDir);

            if (dlgSaveReport.ShowDialog() == DialogResult.OK)
            {
                // The chosen folder is written back to the settings file on OK for any report
                // type, so the next report starts there.
                GameSettings.ChangeRptDataDirPath(AppCtrl.SettingsFilePath, dlgSaveReport.SelectedPath);
                strSelectedDir = dlgSaveReport.SelectedPath;

                // The analysis report is chosen only when both the menu text and the report name
                // match.
                if (selectedRptMenuName == mnuReports.Text && selectedRptName == _rptNameAnalysis)
                {
                    // The file name is fixed, so each save in the same folder appends to the same
                    // file. The message shows only the folder part of that path.
                    string strRptAnalysisFilename = strSelectedDir + strSlash + "RptAnalysis.csv";
                    SaveRptGameAnalysis(strRptAnalysisFilename);
                    System.Windows.Forms.MessageBox.Show(
                      AppCtrl.ResString("msgReportCreated") + ": " + Path.GetDirectoryName(strRptAnalysisFilename),
                      AppCtrl.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Writes a header only when the file is new, otherwise appends. Every row written by one
        /// call carries the same timestamp, dtNow, so rows from one save can be grouped. The
        /// delimiter is the current culture's list separator, and numbers are also formatted in the
        /// current culture. A culture that uses a comma as its decimal separator usually lists with
        /// ";", so the two don't collide.
        /// </summary>
        private void SaveRptGameAnalysis(string filenameRptAnalysis)
        {
            DateTime dtNow = DateTime.Now;
            string strCSVDelimiter = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            // Players are the round-0 answers of type "Player". The order of this array fixes the
            // column order of every row, and _lstGameData must hold at least one round.
            string[] arrListTypePlayerUsernames = _lstGameData[0].PlayerAnswers
                                                  .Where(ans => ans.Type == "Player")
                                                  .Select(ans => ans.PlayerName)
                                                  .ToArray();

            // Firm names are used only for header text; GetFirmNameForCharts currently returns the
            // username unchanged.
            string[] arrListTypePlayerFirmNames = arrListTypePlayerUsernames
                                                  .Select(name => GetFirmNameForCharts(name))
                                                  .ToArray();

            int intPlayersCount = arrListTypePlayerUsernames.Length;
            int roundsCount = _lstGameData.Count;
            // Metric columns come from the first answer of round index 1, so at least two rounds
            // are needed. Price, PriceManual, Order and MarketingInvestment are left out;
            // PriceManual gets its own single column instead.
            string[] arrPlayerMetricNames = _lstGameData[1]
                                            .PlayerAnswers[0].Metrics
                                            .Where(metric => metric.MetricName != "Price" &&
                                                             metric.MetricName != "PriceManual" &&
                                                             metric.MetricName != "Order" &&
                                                             metric.MetricName != "MarketingInvestment")
                                            .Select(metric => metric.MetricName)
                                            .ToArray();

            StreamWriter sw = null;
            // The header is written only for a new file. An existing file gets rows appended
            // without a header, so its columns match only when the players and metrics are the
            // same as when the file was created.
            if (!File.Exists(filenameRptAnalysis))
            {
                sw = new StreamWriter(filenameRptAnalysis, false, System.Text.Encoding.UTF8);
                sw.Write(AppCtrl.ResString("rptColHdrSaveTime")); sw.Write(strCSVDelimiter);
                sw.Write(AppCtrl.ResString("rptColHdrRound")); sw.Write(strCSVDelimiter);
                // There is one PriceManual column per row, labelled with the first player's firm;
                // its value also comes from the first player.
                sw.Write(arrListTypePlayerFirmNames[0] + "_PriceManual"); sw.Write(strCSVDelimiter);

                for (int i = 0; i < intPlayersCount; i++)
                {
                    for (int j = 0; j < arrPlayerMetricNames.Length; j++)
                    {
                        // Column names are firm, two-digit index, underscore, metric. With three
                        // metrics, firm X gets X01_<first metric>, X02_<second>, X03_<third>, and
                        // then X04_ plus the technology header.
                        sw.Write(arrListTypePlayerFirmNames[i] + (j + 1).ToString("00") + "_" + arrPlayerMetricNames[j]);
                        sw.Write(strCSVDelimiter);
                    }
                    // The technology column is numbered after the metrics, so it stays last in
                    // each player's block, matching the data order.
                    sw.Write(arrListTypePlayerFirmNames[i] + (arrPlayerMetricNames.Length + 1).ToString("00") + "_" +
                                    AppCtrl.ResString("rptColHdrTechnology"));
                    sw.Write(strCSVDelimiter);
                }
                // Each header cell, including the last, is followed by a delimiter, and data rows
                // do the same, so the header and row cell counts stay equal.
                sw.WriteLine();
            }
            else
                sw = new StreamWriter(filenameRptAnalysis, true, System.Text.Encoding.UTF8);

            for (int rnd = 0; rnd < roundsCount; rnd++)
            {
                // The timestamp uses a fixed pattern with the invariant culture, so its format
                // does not depend on the user's locale.
                sw.Write(dtNow.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture));
                sw.Write(strCSVDelimiter);
                // Lookups use the round's own RoundNumber, not the loop index, so gaps or offsets
                // in numbering are respected.
                int intRound = _lstGameData[rnd].RoundNumber;
                double dblPriceManual = GameModel.GetMetricAtRound("PriceManual", intRound, arrListTypePlayerUsernames[0], _lstGameData);

                sw.Write(intRound.ToString()); sw.Write(strCSVDelimiter);
                // The round number and PriceManual follow the same column order as the header:
                // save time, round, PriceManual.
                sw.Write(dblPriceManual.ToString()); sw.Write(strCSVDelimiter);

                for (int i = 0; i < intPlayersCount; i++)
                {
                    // The technology name is fetched per player and round, but written after that
                    // player's metrics to match the header.
                    string playerTechnology = GameModel.GetPlayerTechnologyName(arrListTypePlayerUsernames[i], intRound, _lstGameData);

                    // Metric values are written in the same order as arrPlayerMetricNames, which
                    // is the order the header columns were named.
                    for (int j = 0; j < arrPlayerMetricNames.Length; j++)
                    {
                        string metricName = arrPlayerMetricNames[j];
                        double metricValue = GameModel.GetMetricAtRound(metricName, intRound,
                                                             arrListTypePlayerUsernames[i], _lstGameData);
                        sw.Write(metricValue.ToString()); sw.Write(strCSVDelimiter);
                    }
                    sw.Write(playerTechnology); sw.Write(strCSVDelimiter);
                }
                sw.WriteLine();
            }
            // Closing the writer flushes the buffered rows to the file.
            sw.Close();
        }

        /// <summary>
        /// Scans every series and checks the first Y value of each point, stopping at the first
        /// negative value. A chart with no series or no points returns false.
        /// </summary>
        private bool ChartContainsNegativeValues(Chart chart)
        {
            bool result = false;

            for (int i = 0; i < chart.Series.Count; i++)
            {
                for (int j = 0; j < chart.Series[i].Points.Count; j++)
                {
                    if (chart.Series[i].Points[j].YValues[0] < 0)
                    {
                        result = true;
                        break;
                    }
                }
                if (result)
                    break;
            }
            return result;
        }

        /// <summary>
        /// Same scan as ChartContainsNegativeValues, limited to series whose ChartArea name equals
        /// the given area's name. Series in other areas are ignored.
        /// </summary>
        private bool ChartAreaContainsNegativeValues(Chart chart, ChartArea chartArea)
        {
            bool result = false;
            for (int i = 0; i < chart.Series.Count; i++)
            {
                if (chart.Series[i].ChartArea == chartArea.Name)
                {
                    for (int j = 0; j < chart.Series[i].Points.Count; j++)
                    {
                        if (chart.Series[i].Points[j].YValues[0] < 0)
                        {
                            result = true;
                            break;
                        }
                    }
                    if (result)
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Styles only ChartAreas[0], so the chart must already have at least one area. It ends by
        /// clearing Series and Annotations, so it must run before data is added; calling it
        /// afterwards removes the plotted series and any lifecycle markers.
        /// </summary>
        private void SetChartParameters(Chart chart, bool isSecondaryYEnabled, string chartTitle = "", string axisXTitle = "", 
                                        string mainAxisYTitle = "", string secondaryAxisYTitle = "")
        {
            chart.BackGradientStyle = GradientStyle.TopBottom;
            chart.BackColor = Color.AliceBlue;
            chart.BackSecondaryColor = Color.White;

            chart.ChartAreas[0].AxisX.MajorGrid.LineColor = Color.LightGray;
            chart.ChartAreas[0].AxisY.MajorGrid.LineColor = Color.LightGray;
            chart.ChartAreas[0].AxisX.MajorGrid.LineDashStyle = ChartDashStyle.Dot;
            chart.ChartAreas[0].AxisY.MajorGrid.LineDashStyle = ChartDashStyle.Dot;

            // The secondary Y axis is switched on only when requested; nothing here switches it
            // off when the flag is false.
            if (isSecondaryYEnabled)
            {
                chart.ChartAreas[0].AxisY2.Enabled = AxisEnabled.True;
                chart.ChartAreas[0].AxisY2.MajorGrid.LineColor = Color.LightGray;
                chart.ChartAreas[0].AxisY2.MajorGrid.LineDashStyle = ChartDashStyle.Dot;
            }

            chart.ChartAreas[0].AxisX.Title = axisXTitle;
            chart.ChartAreas[0].AxisX.TitleForeColor = Color.DarkSlateBlue;
            chart.ChartAreas[0].AxisX.IsLabelAutoFit = false;
            chart.ChartAreas[0].AxisX.LabelStyle.Font = new Font("Trebuchet MS", 8);
            chart.ChartAreas[0].AxisX.LabelStyle.ForeColor = Color.DarkSlateBlue;
            chart.ChartAreas[0].AxisX.TitleAlignment = StringAlignment.Far;

            chart.ChartAreas[0].AxisY.Title = mainAxisYTitle;
            chart.ChartAreas[0].AxisY.TitleFont = new Font("Trebuchet MS", 10, FontStyle.Bold);
            chart.ChartAreas[0].AxisY.TitleForeColor = Color.DarkSlateBlue;
            chart.ChartAreas[0].AxisY.IsLabelAutoFit = false;
            chart.ChartAreas[0].AxisY.LabelStyle.Font = new Font("Trebuchet MS", 10);
            chart.ChartAreas[0].AxisY.LabelStyle.ForeColor = Color.DarkSlateBlue;

            if (isSecondaryYEnabled)
            {
                chart.ChartAreas[0].AxisY2.Title = secondaryAxisYTitle;
                chart.ChartAreas[0].AxisY2.TitleFont = new Font("Trebuchet MS", 10, FontStyle.Bold);
                chart.ChartAreas[0].AxisY2.TitleForeColor = Color.DarkSlateBlue;
                chart.ChartAreas[0].AxisY2.IsLabelAutoFit = false;
                chart.ChartAreas[0].AxisY2.LabelStyle.Font = new Font("Trebuchet MS", 10);
                chart.ChartAreas[0].AxisY2.LabelStyle.ForeColor = Color.DarkSlateBlue;
            }

            // Titles are cleared first, so the new title is the only one and can be addressed as
            // index 0.
            chart.Titles.Clear();
            chart.Titles.Add(chartTitle);
            chart.Titles[0].Text = chartTitle;
            chart.Titles[0].Font = new Font("Trebuchet MS", 14);
            chart.Titles[0].ForeColor = Color.DarkSlateBlue;

            chart.Legends.Clear();
            // The legend is created docked right, but later lines move it to the bottom and centre
            // it.
            chart.Legends.Add(new Legend("Legend") { Docking = Docking.Right });
            chart.Legends["Legend"].Enabled = true;
            chart.Legends["Legend"].Title = "";
            chart.Legends["Legend"].Font = new Font("Trebuchet MS", 8, FontStyle.Bold);
            chart.Legends["Legend"].ForeColor = Color.DarkSlateBlue;
            chart.Legends["Legend"].Docking = Docking.Bottom;
            chart.Legends["Legend"].Alignment = StringAlignment.Center;

            chart.BorderSkin.SkinStyle = BorderSkinStyle.Emboss;
            chart.BorderSkin.BackColor = Color.PeachPuff;
            chart.BorderSkin.BackSecondaryColor = Color.White;
            chart.BorderSkin.BackHatchStyle = ChartHatchStyle.None;
            chart.BorderSkin.BackGradientStyle = GradientStyle.None;
            chart.BorderSkin.BorderColor = Color.Maroon;
            chart.BorderSkin.BorderDashStyle = ChartDashStyle.Solid;
            chart.BorderSkin.BorderWidth = 1;

            // Clearing last leaves the styled axes and legend in place but no data.
            chart.Series.Clear();
            chart.Annotations.Clear();
        }

        /// <summary>
        /// Styles one named area of a multi-area chart. Unlike SetChartParameters it clears no
        /// titles, series or legends, so it can be called once per area. Each call adds a title
        /// docked to that area and drawn outside its plot.
        /// </summary>
        private void SetChartAreaParameters(Chart chart, string chartAreaName, bool isSecondaryYEnabled, string chartTitle, 
                                            string axisXTitle, string mainAxisYTitle, string secondaryAxisYTitle = "")
        {
            chart.BackGradientStyle = GradientStyle.TopBottom;
            chart.BackColor = Color.AliceBlue;
            chart.BackSecondaryColor = Color.White;

            chart.ChartAreas[chartAreaName].AxisX.MajorGrid.LineColor = Color.LightGray;
            chart.ChartAreas[chartAreaName].AxisY.MajorGrid.LineColor = Color.LightGray;
            chart.ChartAreas[chartAreaName].AxisX.MajorGrid.LineDashStyle = ChartDashStyle.Dot;
            chart.ChartAreas[chartAreaName].AxisY.MajorGrid.LineDashStyle = ChartDashStyle.Dot;

            if (isSecondaryYEnabled)
            {
                chart.ChartAreas[chartAreaName].AxisY2.Enabled = AxisEnabled.True;
                chart.ChartAreas[chartAreaName].AxisY2.MajorGrid.LineColor = Color.LightGray;
                chart.ChartAreas[chartAreaName].AxisY2.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dot;
            }

            chart.ChartAreas[chartAreaName].AxisX.Title = axisXTitle;
            chart.ChartAreas[chartAreaName].AxisX.TitleForeColor = Color.DarkSlateBlue;
            chart.ChartAreas[chartAreaName].AxisX.IsLabelAutoFit = false;
            chart.ChartAreas[chartAreaName].AxisX.LabelStyle.Font = new Font("Trebuchet MS", 8);
            chart.ChartAreas[chartAreaName].AxisX.LabelStyle.ForeColor = Color.DarkSlateBlue;
            chart.ChartAreas[chartAreaName].AxisX.TitleAlignment = System.Drawing.StringAlignment.Far;

            chart.ChartAreas[chartAreaName].AxisY.Title = mainAxisYTitle;
            chart.ChartAreas[chartAreaName].AxisY.TitleFont = new Font("Trebuchet MS", 10, FontStyle.Bold);
            chart.ChartAreas[chartAreaName].AxisY.TitleForeColor = Color.DarkSlateBlue;
            chart.ChartAreas[chartAreaName].AxisY.IsLabelAutoFit = false;
            chart.ChartAreas[chartAreaName].AxisY.LabelStyle.Font = new Font("Trebuchet MS", 10);
            chart.ChartAreas[chartAreaName].AxisY.LabelStyle.ForeColor = Color.DarkSlateBlue;

            if (isSecondaryYEnabled)
            {
                chart.ChartAreas[chartAreaName].AxisY2.Title = secondaryAxisYTitle;
                chart.ChartAreas[chartAreaName].AxisY2.TitleFont = new Font("Trebuchet MS", 10, FontStyle.Bold);
                chart.ChartAreas[chartAreaName].AxisY2.TitleForeColor = Color.DarkSlateBlue;
                chart.ChartAreas[chartAreaName].AxisY2.IsLabelAutoFit = false;
                chart.ChartAreas[chartAreaName].AxisY2.LabelStyle.Font = new Font("Trebuchet MS", 10);
                chart.ChartAreas[chartAreaName].AxisY2.LabelStyle.ForeColor = Color.DarkSlateBlue;
            }

            // The title is appended, so Last() is the one just added, and repeated calls build one
            // title per area.
            chart.Titles.Add(chartTitle);
            chart.Titles.Last().Text = chartTitle;
            chart.Titles.Last().Font = new Font("Trebuchet MS", 14);
            chart.Titles.Last().ForeColor = Color.DarkSlateBlue;
            chart.Titles.Last().DockedToChartArea = chartAreaName;
            chart.Titles.Last().IsDockedInsideChartArea = false;

            chart.BorderSkin.SkinStyle = BorderSkinStyle.Emboss;
            chart.BorderSkin.BackColor = Color.PeachPuff;
            chart.BorderSkin.BackSecondaryColor = Color.White;
            chart.BorderSkin.BackHatchStyle = ChartHatchStyle.None;
            chart.BorderSkin.BackGradientStyle = GradientStyle.None;
            chart.BorderSkin.BorderColor = Color.Maroon;
            chart.BorderSkin.BorderDashStyle = ChartDashStyle.Solid;
            chart.BorderSkin.BorderWidth = 1;
        }

        /// <summary>
        /// Delegates to GetCompanyNameByCompoundName, which returns its input unchanged, so the
        /// firm name equals the username.
        /// </summary>
        private string GetFirmNameForCharts(string compoundUsername)
        {
            string result = GetCompanyNameByCompoundName(compoundUsername);
            return result;
        }

        /// <summary>
        /// Returns the compound name as given.
        /// </summary>
        private string GetUsernameByCompoundName(string compoundName)
        {
            string result = compoundName;
            return result;
        }

        /// <summary>
        /// Returns the compound name as given; charts and report headers therefore show usernames
        /// as firm names.
        /// </summary>
        private string GetCompanyNameByCompoundName(string compoundName)
        {
            string result = compoundName;
            return result;
        }

        /// <summary>
        /// Returns "Region1" for any input.
        /// </summary>
        private string GetRegionNameByCompoundName(string compoundName)
        {
            string result = "Region1";
            return result;
        }

        /// <summary>
        /// Both regions come from GetRegionNameByCompoundName, which gives the same value for every
        /// name, so this returns true for any pair.
        /// </summary>
        private bool CheckUserBelongsToCurrentPlayerRegion(string playerName, string currentPlayer)
        {
            string playerRegion = GetRegionNameByCompoundName(playerName);
            string currentPlayerRegion = GetRegionNameByCompoundName(currentPlayer);

            if (playerRegion == currentPlayerRegion)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Marks three boundary rounds on ChartAreas[0]. Each moment is rounded to a whole round
        /// and drawn as a dashed vertical line from maxChartY - deltaRangeY up to maxChartY, and
        /// four stage labels are placed between the boundaries. arrLifecycleMoments must hold at
        /// least three values. Series names are fixed, so the chart should be reset, for example by
        /// SetChartParameters, before this is called again.
        /// </summary>
        private void AddLifecycleMomentsToChart(Chart chart, double[] arrLifecycleMoments, double maxChartY, double deltaRangeY)
        {
            // Labels are placed 5% of deltaRangeY from the top of the band, or 95% of it for the
            // first stage when that stage is wide.
            double percentRange = 0.05; // range of choice for moments viz (from 0 to 1)
            double moment_1_Stage = Math.Round(arrLifecycleMoments[0], 0);
            double moment_2_Stage = Math.Round(arrLifecycleMoments[1], 0);
            double moment_3_Stage = Math.Round(arrLifecycleMoments[2], 0);
            string strNameStage_1 = "Запуск";
            string strNameStage_2 = "Рост";
            string strNameStage_3 = "Зрелость";
            string strNameStage_4 = "Спад";

            // A first stage of at least five rounds gets its label centred and near the bottom of
            // the band. With moment 7, maxChartY 100 and deltaRangeY 50, the label goes at X =
            // (1+7)/2-1 = 3 and Y = 100-50*0.95 = 52.5. A shorter stage gets X 1.1 and Y 97.5.
            if (moment_1_Stage - 1 >= 4)
            {
                TextAnnotation annotation_01 = new TextAnnotation();
                annotation_01.AxisX = chart.ChartAreas[0].AxisX;
                annotation_01.AxisY = chart.ChartAreas[0].AxisY;
                annotation_01.Text = strNameStage_1;
                annotation_01.Font = new Font("Trebuchet MS", 12, FontStyle.Regular);
                annotation_01.ForeColor = Color.DarkGray;
                annotation_01.X = (1 + moment_1_Stage) / 2 - 1;
                annotation_01.Y = maxChartY - deltaRangeY * (1 - percentRange);
                chart.Annotations.Add(annotation_01);
            }
            else
            {
                TextAnnotation annotation_01 = new TextAnnotation();
                annotation_01.AxisX = chart.ChartAreas[0].AxisX;
                annotation_01.AxisY = chart.ChartAreas[0].AxisY;
                annotation_01.Text = strNameStage_1;
                annotation_01.Font = new Font("Trebuchet MS", 12, FontStyle.Regular);
                annotation_01.ForeColor = Color.DarkGray;
                annotation_01.X = 1.1;
                annotation_01.Y = maxChartY - deltaRangeY * percentRange;
                chart.Annotations.Add(annotation_01);
            }

            chart.Series.Add("Introduction/Growth Line");
            chart.Series["Introduction/Growth Line"].ChartType = SeriesChartType.Line;
            chart.Series["Introduction/Growth Line"].BorderWidth = 1;
            chart.Series["Introduction/Growth Line"].Color = Color.DarkGray;
            chart.Series["Introduction/Growth Line"].BorderDashStyle = ChartDashStyle.Dash;
            chart.Series["Introduction/Growth Line"].IsVisibleInLegend = false;

            // Two points with the same X make a vertical line that spans the band.
            chart.Series["Introduction/Growth Line"].Points.AddXY(moment_1_Stage, maxChartY - deltaRangeY);
            chart.Series["Introduction/Growth Line"].Points.AddXY(moment_1_Stage, maxChartY);

            TextAnnotation annotation_02 = new TextAnnotation();
            annotation_02.AxisX = chart.ChartAreas[0].AxisX;
            annotation_02.AxisY = chart.ChartAreas[0].AxisY;
            annotation_02.Text = strNameStage_2;
            annotation_02.Font = new Font("Trebuchet MS", 12, FontStyle.Regular);
            annotation_02.ForeColor = Color.DarkGray;
            // The label is centred between the first two boundaries and shifted one unit left;
            // moments 7 and 15 give X = 10.
            annotation_02.X = (moment_1_Stage + moment_2_Stage) / 2 - 1;
            annotation_02.Y = maxChartY - deltaRangeY * percentRange;
            chart.Annotations.Add(annotation_02);

            chart.Series.Add("Growth/Maturity Line");
            chart.Series["Growth/Maturity Line"].ChartType = SeriesChartType.Line;
            chart.Series["Growth/Maturity Line"].BorderWidth = 1;
            chart.Series["Growth/Maturity Line"].Color = Color.DarkGray;
            chart.Series["Growth/Maturity Line"].BorderDashStyle = ChartDashStyle.Dash;
            chart.Series["Growth/Maturity Line"].IsVisibleInLegend = false;

            chart.Series["Growth/Maturity Line"].Points.AddXY(moment_2_Stage, maxChartY - deltaRangeY);
            chart.Series["Growth/Maturity Line"].Points.AddXY(moment_2_Stage, maxChartY);

            TextAnnotation annotation_03 = new TextAnnotation();
            annotation_03.AxisX = chart.ChartAreas[0].AxisX;
            annotation_03.AxisY = chart.ChartAreas[0].AxisY;
            annotation_03.Text = strNameStage_3;
            annotation_03.Font = new Font("Trebuchet MS", 12, FontStyle.Regular);
            annotation_03.ForeColor = Color.DarkGray;
            // The same centring is used between the second and third boundaries.
            annotation_03.X = (moment_2_Stage + moment_3_Stage) / 2 - 1;
            annotation_03.Y = maxChartY - deltaRangeY * percentRange;
            chart.Annotations.Add(annotation_03);

            chart.Series.Add("Maturity/Decline Line");
            chart.Series["Maturity/Decline Line"].ChartType = SeriesChartType.Line;
            chart.Series["Maturity/Decline Line"].BorderWidth = 1;
            chart.Series["Maturity/Decline Line"].Color = Color.DarkGray;
            chart.Series["Maturity/Decline Line"].BorderDashStyle = ChartDashStyle.Dash;
            chart.Series["Maturity/Decline Line"].IsVisibleInLegend = false;

            chart.Series["Maturity/Decline Line"].Points.AddXY(moment_3_Stage, maxChartY - deltaRangeY);
            chart.Series["Maturity/Decline Line"].Points.AddXY(moment_3_Stage, maxChartY);

            TextAnnotation annotation_04 = new TextAnnotation();
            annotation_04.AxisX = chart.ChartAreas[0].AxisX;
            annotation_04.AxisY = chart.ChartAreas[0].AxisY;
            annotation_04.Text = strNameStage_4;
            annotation_04.Font = new Font("Trebuchet MS", 12, FontStyle.Regular);
            annotation_04.ForeColor = Color.DarkGray;
            // The last stage runs from the third moment to GameSettings.MaxQScenarioRounds; with
            // moment 20 and 30 rounds, X = 24.
            annotation_04.X = (moment_3_Stage + GameSettings.MaxQScenarioRounds) / 2 - 1;
            annotation_04.Y = maxChartY - deltaRangeY * percentRange;
            chart.Annotations.Add(annotation_04);
        }
    }
}
