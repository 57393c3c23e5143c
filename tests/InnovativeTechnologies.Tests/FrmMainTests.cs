/*
 * Drives the game's main window by invoking its non-public handlers through reflection, passing
 * the same sender its menus and toolbar pass, and reads its private controls the same way. A
 * Windows Forms timer ticks every 200 ms on the UI thread, also inside the nested message loop of
 * a modal dialog a handler opens. On each tick AnswerDialog records the newest modal dialog's text
 * and lets the test's _onDialog answer it, or closes it. Each test gets a new window, starts from
 * Random mode with seed 5 in the settings, and checks round numbers, game state, toolbar state,
 * chart series and axes, report files and settings written by the handlers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using GameModelLib;
using Settings;
using Xunit;

namespace InnovativeTechnologies.Tests
{
    // The main window driven through its handlers, as its menus and toolbar call them.
    // A timer answers every modal dialog: _onDialog handles it (true) or it is closed (false).
    public class FrmMainTests : IDisposable
    {
        /// <summary>
        /// The window under test; xUnit builds a new one for each test, and Dispose releases it
        /// together with the timer.
        /// </summary>
        readonly frmMain _frm;
        /// <summary>
        /// This is the Windows Forms timer, so its ticks run on the UI thread and keep firing while
        /// ShowDialog blocks a handler.
        /// </summary>
        readonly Timer _dialogTimer = new Timer { Interval = 200 };
        /// <summary>
        /// The default answer returns false, so every dialog is closed unless a test swaps in its
        /// own handler.
        /// </summary>
        Func<Form, bool> _onDialog = dialog => false;
        /// <summary>
        /// A dialog that stays open across several ticks is recorded once per tick, which the
        /// initial-number and save-report tests count on.
        /// </summary>
        readonly List<string> _dialogTexts = new List<string>();

        public FrmMainTests()
        {
            // The settings are written before the window is built, so it starts in Random mode
            // with seed 5.
            GameSettings.ChangeDecisionMakingMode(AppCtrl.SettingsFilePath, "Random");
            GameSettings.ChangeRandomSequenceSeed(AppCtrl.SettingsFilePath, 5);
            _dialogTimer.Tick += AnswerDialog;
            _dialogTimer.Start();
            _frm = new frmMain();
        }

        public void Dispose()
        {
            _dialogTimer.Dispose();
            _frm.Dispose();
        }

        void AnswerDialog(object sender, EventArgs e)
        {
            // Takes the most recently opened visible modal form, leaving out the main window
            // itself.
            Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Modal && form.Visible && !(form is frmMain));
            if (dialog == null)
                return;
            // Mono's message box draws its text itself
            FieldInfo msgText = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            _dialogTexts.Add(msgText != null ? (string)msgText.GetValue(dialog) : dialog.Text);
            // Closing a modal form ends its ShowDialog with DialogResult.Cancel, which returns
            // control to the handler.
            if (!_onDialog(dialog))
                dialog.Close();
        }

        // Clicks a dialog's button once the timer's tick is over (a click may open another modal dialog)
        static void ClickButton(Form dialog, string text)
        {
            // The '&' mnemonic marker is removed before comparing the caption; First throws when
            // no button matches.
            Button button = dialog.Controls.OfType<Button>().First(btn => btn.Text.Replace("&", "") == text);
            // BeginInvoke queues the click, so it runs after this tick returns rather than nested
            // inside it.
            dialog.BeginInvoke((Action)button.PerformClick);
        }

        void Do(string handler, object sender = null, EventArgs args = null)
        {
            try
            {
                // A missing sender becomes the window and missing args become EventArgs.Empty; a
                // misspelt handler name leaves GetMethod returning null.
                typeof(frmMain).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_frm, new[] { sender ?? _frm, args ?? EventArgs.Empty });
            }
            catch (TargetInvocationException ex)
            {
                // Rethrows the handler's own exception with its stack, so a failure shows as the
                // handler's error instead of a reflection wrapper.
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }

        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        T Field<T>(string name)
        {
            return Field<T>(_frm, name);
        }

        ToolStripMenuItem MenuItem(string menu, string text)
        {
            // The menu must hold exactly one item with this caption, or Single throws.
            return Field<ToolStripMenuItem>(menu).DropDownItems.Cast<ToolStripMenuItem>().Single(item => item.Text == text);
        }

        ToolStripItem Tool(string name)
        {
            // Looks the toolbar item up by its Name key.
            return Field<ToolStrip>("toolStrip1").Items[name];
        }

        Chart Chart1
        {
            get { return Field<Chart>("chart1"); }
        }

        void SelectMode(string mode)
        {
            // The menu item is found by the resource text of the mode key and passed as the
            // sender, the way a click would pass it.
            Do("DecisionMakingModeSelected", MenuItem("mnuDecisionMaking", AppCtrl.ResString(mode)));
        }

        double PlayerMetric(string metricName, int roundNumber)
        {
            return GameModel.GetMetricAtRound(metricName, roundNumber, AppCtrl.CurrentLoggedInUserName, AppCtrl.GameData);
        }

        string PlayerTechnology(int roundNumber)
        {
            return GameModel.GetPlayerTechnologyName(AppCtrl.CurrentLoggedInUserName, roundNumber, AppCtrl.GameData);
        }

        [Fact]
        public void StartGameBeginsRoundTwoAndDrawsTheChart()
        {
            // Before a game starts, neither continuing nor stopping is offered.
            Assert.False(Tool("btnContinueGame").Enabled);
            Assert.False(Tool("btnStopGame").Enabled);

            Do("btnStartGame_Click");

            Assert.Equal("StartGame", AppCtrl.GameState);
            Assert.Equal("2", Field<ToolStripStatusLabel>("lblRoundNumber").Text);
            Assert.Equal(AppCtrl.ResString("gameStateStartGame"), Field<ToolStripStatusLabel>("lblGameStatus").Text);
            Assert.True(Tool("btnContinueGame").Enabled && Field<ToolStripMenuItem>("mnuStopGame").Enabled);
            // The technology box starts on the base technology.
            Assert.Equal(GameSettings.BaseTechnologyName, ((ToolStripComboBox)Tool("cmbxTechnology")).SelectedItem);
            Assert.Equal(new[] { 1 }, AppCtrl.GameData.Select(round => round.RoundNumber));
            Assert.NotEmpty(Chart1.Series);
        }

        [Fact]
        public void RandomRoundsAreComputedAndBuyTechnologiesOnCredit()
        {
            Do("btnStartGame_Click");
            Do("button1_Click");

            Assert.Equal(3, AppCtrl.CurrentRoundNumber);
            Assert.Equal("3", Field<ToolStripStatusLabel>("lblRoundNumber").Text);
            Assert.Equal(AppCtrl.ResString("gameStateContinueGame"), Field<ToolStripStatusLabel>("lblGameStatus").Text);
            RoundStats round2 = AppCtrl.GameData.Single(round => round.RoundNumber == 2);
            // All four players sold something in round 2.
            Assert.Equal(4, round2.PlayerAnswers.Count(ans => ans.Type == "Player" && ans["Sales"].MetricValue > 0));
            Assert.True(Tool("btnContinueGame").Enabled);

            // the technologies of round 3 are announced and join the technology list
            string[] newTechnologies = { "TechnologyA", "TechnologyB", "TechnologyC" };
            // Some recorded dialog names all three new technologies together.
            Assert.Contains(_dialogTexts, text => newTechnologies.All(text.Contains));
            // Assert.Subset takes the superset first: the new technologies must all be among the
            // box's items.
            Assert.Subset(new HashSet<object>(((ToolStripComboBox)Tool("cmbxTechnology")).Items.Cast<object>()), new HashSet<object>(newTechnologies));

            // the human's newest technology is bought on credit and charged in the round's results
            Do("button1_Click");
            // The next round shows the human on one of the new technologies with a positive
            // monthly payment.
            Assert.Contains(PlayerTechnology(3), newTechnologies);
            Assert.True(PlayerMetric("MonthPayment", 3) > 0);
        }

        [Fact]
        public void ManualRoundTakesTheTypedPriceAndRefusesAnEmptyOne()
        {
            // What if? on the just-made window, before any chart is drawn
            Do("btnAnalyzeWhatIf_Click");
            Assert.NotEmpty(Chart1.Series);

            SelectMode("decisionMethodManual");
            Do("btnStartGame_Click");
            Assert.True(Tool("txtPrice").Enabled);

            // What if? in the first round: the market area's range holds every technology
            Do("btnAnalyzeWhatIf_Click");
            ChartArea market = Chart1.ChartAreas["TechnologiesMarket"];
            Assert.True(market.AxisY.Minimum < market.AxisY.Maximum);
            // Every point series of the market area must lie inside that area's Y range.
            Assert.All(Chart1.Series.Where(series => series.ChartArea == market.Name && series.ChartType == SeriesChartType.Point).SelectMany(series => series.Points),
                point => Assert.InRange(point.YValues[0], market.AxisY.Minimum, market.AxisY.Maximum));

            // An empty price shows the "values not entered" message and ends the click early: the
            // round stays 2, the answers file has no round 2, and continuing stays enabled.
            Tool("txtPrice").Text = "";
            Do("button1_Click");
            Assert.Equal(2, AppCtrl.CurrentRoundNumber);
            Assert.Contains(AppCtrl.ResString("msgValuesNotEntered"), _dialogTexts);
            Assert.Null(AppCtrl.LoadGameData(GameSettings.FilenameUserAnswers).FirstOrDefault(round => round.RoundNumber == 2));
            Assert.True(Tool("btnContinueGame").Enabled);

            Tool("txtPrice").Text = "312.5";
            Do("button1_Click");
            Assert.Equal(3, AppCtrl.CurrentRoundNumber);
            // The typed price is stored as PriceManual, and the base technology stays because the
            // box was left on it.
            Assert.Equal(312.5, PlayerMetric("PriceManual", 2));
            Assert.Equal(GameSettings.BaseTechnologyName, PlayerTechnology(2));

            // a new technology chosen in the list becomes the human's technology, bought on credit
            Tool("txtPrice").Text = "300";
            ((ToolStripComboBox)Tool("cmbxTechnology")).SelectedItem = "TechnologyA";
            Do("button1_Click");
            Assert.Equal("TechnologyA", PlayerTechnology(3));
            Assert.True(PlayerMetric("MonthPayment", 3) > 0);
            // Once bought, the technology leaves the box's list.
            Assert.DoesNotContain("TechnologyA", ((ToolStripComboBox)Tool("cmbxTechnology")).Items.Cast<string>());

            // the what-if analysis of the human's technologies
            Do("btnAnalyzeWhatIf_Click");
            string[] seriesNames = Chart1.Series.Select(series => series.Name).ToArray();
            Assert.Contains("TechnologyA", seriesNames);
            Assert.Contains("TechnologyB", seriesNames);
            // The forecasted usage series of TechnologyD is named by the resource prefix followed
            // by the technology name.
            Assert.Contains(AppCtrl.ResString("seriesNameTechUsageForecasted") + " TechnologyD", seriesNames);
            Assert.Contains("TechnologyA: " + AppCtrl.ResString("seriesNameTechnologyUsage"), seriesNames);
            Assert.Contains("TechnologyB: " + AppCtrl.ResString("seriesNameTechnologyCredit"), seriesNames);
        }

        // A small loss of the human next to the robots' larger profits: every bar stays within its area's axis
        [Fact]
        public void ProfitBarsStayWithinTheAxesWhenAFirmMakesALoss()
        {
            SelectMode("decisionMethodManual");
            Do("btnStartGame_Click");
            Tool("txtPrice").Text = "190";
            Do("button1_Click");
            // With seed 5, a price of 190 gives the human a loss in round 2.
            Assert.True(PlayerMetric("Profit", 2) < 0);

            // Each pair names a menu field and the resource key of the chart's caption in it.
            string[][] charts = { new[] { "mnuLastRoundDecisionCharts", "chrtTitleLastRoundStatistics" },
                new[] { "mnuLastRoundDecisionCharts", "chrtTitleLastRoundProfit" }, new[] { "mnuInnovationCharts", "chrtTitleProfitDynamics" } };
            SeriesChartType[] valueTypes = { SeriesChartType.Bar, SeriesChartType.Line, SeriesChartType.Spline };
            foreach (string[] chart in charts)
            {
                DrawChart(chart[0], chart[1]);
                // Only value series drawn on the primary axis are checked; a series with an empty
                // ChartArea belongs to the first area.
                foreach (Series series in Chart1.Series.Where(series => valueTypes.Contains(series.ChartType) && series.YAxisType == AxisType.Primary))
                {
                    Axis axisY = Chart1.ChartAreas[series.ChartArea == "" ? Chart1.ChartAreas[0].Name : series.ChartArea].AxisY;
                    // A tolerance of 1e-6 allows for rounding at the axis ends.
                    Assert.All(series.Points, point => Assert.InRange(point.YValues[0], axisY.Minimum - 1e-6, axisY.Maximum + 1e-6));
                }
            }
        }

        [Fact]
        public void GameStopsAfterTheLastRoundAndByStop()
        {
            Do("btnStartGame_Click");
            // Plays rounds until the window turns continuing off.
            while (Tool("btnContinueGame").Enabled)
            {
                Do("button1_Click");
            }
            // The counter stops at MaxQRounds while the data ends one round earlier, so the round
            // numbered MaxQRounds is never played.
            Assert.Equal(GameSettings.MaxQRounds, AppCtrl.CurrentRoundNumber);
            Assert.Equal(GameSettings.MaxQRounds - 1, AppCtrl.GameData.Last().RoundNumber);
            Assert.Equal("StopGame", AppCtrl.GameState);
            Assert.Equal(AppCtrl.ResString("gameStateStopGame"), Field<ToolStripStatusLabel>("lblGameStatus").Text);
            Assert.False(Field<ToolStripMenuItem>("mnuContinueGame").Enabled || Tool("txtPrice").Enabled || Tool("btnStopGame").Enabled);

            // A game started again can also be ended by the stop button, which also disables the
            // technology box.
            Do("btnStartGame_Click");
            Do("btnStopGame_Click");
            Assert.Equal("StopGame", AppCtrl.GameState);
            Assert.False(Tool("btnContinueGame").Enabled || Tool("cmbxTechnology").Enabled);
        }

        [Fact]
        public void DecisionModeIsWrittenToTheSettings()
        {
            SelectMode("decisionMethodManual");
            Assert.Equal("Manual", ReadMode());
            // The window's own controller switches decision maker right away, and a new AppCtrl
            // built afterwards reads Manual from the file.
            Assert.IsType<ManualDecisionMaker>(Field<AppCtrl>("_appCtrl").DecisionMaker);
            Assert.True(Tool("txtPrice").Enabled && Tool("cmbxTechnology").Enabled);
            Assert.IsType<ManualDecisionMaker>(new AppCtrl().DecisionMaker);

            SelectMode("decisionMethodRandom");
            Assert.Equal("Random", ReadMode());
            Assert.False(Tool("txtPrice").Enabled);
            Assert.IsType<RandomDecisionMaker>(new AppCtrl().DecisionMaker);
        }

        static string ReadMode()
        {
            // The static settings are reloaded from the file, so the value reflects what the
            // handler wrote rather than what is cached in memory.
            GameSettings.ReadSettingsFromFile(AppCtrl.SettingsFilePath);
            return GameSettings.DecisionMakingMode;
        }

        [Fact]
        public void InitialNumberIsWrittenAndReplaysTheSameGame()
        {
            string typed = "17";
            Exception okError = null;
            // Answers only the initial-number dialog, and only while typed is set; for anything
            // else, returning false closes the dialog.
            _onDialog = dialog =>
            {
                if (!(dialog is frmInitNumber) || typed == null)
                    return false;
                Field<TextBox>(dialog, "txtInitNumber").Text = typed;
                if (typed != "abc")
                    ClickButton(dialog, "OK");
                else
                {
                    // For "abc", OK is clicked inside the tick so any exception it throws is
                    // caught here; clearing typed makes the next tick close the dialog.
                    try { Field<Button>(dialog, "btnOK").PerformClick(); } catch (Exception ex) { okError = ex; }
                    typed = null;
                }
                return true;
            };
            // Sets the seed through the dialog, starts a game, plays two rounds and returns every
            // metric value of every answer in order.
            Func<double[]> playGame = () =>
            {
                Do("cmdInitialNumber_Click");
                Do("btnStartGame_Click");
                Do("button1_Click");
                Do("button1_Click");
                return AppCtrl.GameData.SelectMany(round => round.PlayerAnswers).SelectMany(ans => ans.Metrics).Select(m => m.MetricValue).ToArray();
            };

            Do("cmdInitialNumber_Click");
            GameSettings.ReadSettingsFromFile(AppCtrl.SettingsFilePath);
            Assert.Equal(17, GameSettings.RandomSequenceSeed);
            typed = "";
            // Empty text confirmed with OK leaves the saved seed at 17.
            Do("cmdInitialNumber_Click");
            GameSettings.ReadSettingsFromFile(AppCtrl.SettingsFilePath);
            Assert.Equal(17, GameSettings.RandomSequenceSeed);
            // text that is not a number: OK leaves the dialog open, and the next tick closes it
            typed = "abc";
            int visits = _dialogTexts.Count;
            Do("cmdInitialNumber_Click");
            Assert.Null(okError);
            // The initial-number dialog is recorded twice: once when "abc" is typed and OK
            // clicked, and once when the next tick closes it. Both entries equal the first text of
            // this test, which is the same dialog's.
            Assert.Equal(new[] { _dialogTexts[0], _dialogTexts[0] }, _dialogTexts.Skip(visits));
            GameSettings.ReadSettingsFromFile(AppCtrl.SettingsFilePath);
            Assert.Equal(17, GameSettings.RandomSequenceSeed);

            typed = "17";
            double[] game1 = playGame();
            double[] game2 = playGame();
            // The same seed replays the same metrics exactly, while seed 18 gives a different
            // game.
            Assert.Equal(game1, game2);
            typed = "18";
            Assert.NotEqual(game1, playGame());
        }
    
        void DrawChart(string menu, string titleKey)
        {
            Do("ChartSelected", MenuItem(menu, AppCtrl.ResString(titleKey)));
        }

        double[] SeriesValues(string seriesName)
        {
            // Reads the first Y value of each point of the named series.
            return Chart1.Series[seriesName].Points.Select(point => point.YValues[0]).ToArray();
        }

        double[] PlayersMetric(string metricName, int roundNumber)
        {
            // Lists the value for every active user in users file order, matching how the charts
            // list the players.
            return GameModel.GetCompoundActiveUsernames(AppCtrl.UsersFilePath)
                .Select(player => GameModel.GetMetricAtRound(metricName, roundNumber, player, AppCtrl.GameData)).ToArray();
        }

        [Fact]
        public void EveryChartMenuItemDrawsFromTheGameData()
        {
            string[] chartMenus = { "mnuCostCharts", "mnuPriceCharts", "mnuInnovationCharts", "mnuLastRoundDecisionCharts" };
            Do("btnStartGame_Click");
            // Rounds 2 to 5 draw every item of the four chart menus, and each drawn chart has to
            // have points. A round is played between them, so the data ends at round 4.
            for (int round = 2; round <= 5; round++)
            {
                foreach (ToolStripMenuItem item in chartMenus.SelectMany(menu => Field<ToolStripMenuItem>(menu).DropDownItems.Cast<ToolStripMenuItem>()))
                {
                    Do("ChartSelected", item);
                    Assert.True(item.Checked);
                    Assert.True(Chart1.Series.Sum(series => series.Points.Count) > 0, item.Text);
                }
                if (round == 2)
                {
                    DrawChart("mnuCostCharts", "chrtTitleUnitCostAndPrice");
                    // In the first playable round, the unit cost chart carries the start
                    // annotation.
                    Assert.Contains(Chart1.Annotations.OfType<TextAnnotation>(), annotation => annotation.Text == AppCtrl.ResString("annTextStart"));
                }
                if (round < 5)
                    Do("button1_Click");
            }

            string human = AppCtrl.CurrentLoggedInUserName;
            int[] rounds = { 1, 2, 3, 4 };
            DrawChart("mnuCostCharts", "chrtTitleUnitCostAndPrice");
            // The human's series are named as the player name, ": " and the axis title, with one
            // point per round 1 to 4.
            Assert.Equal(rounds.Select(round => PlayerMetric("UnitCost", round)), SeriesValues(human + ": " + AppCtrl.ResString("axisTitleUnitCost")));
            Assert.Equal(rounds.Select(round => PlayerMetric("Price", round)), SeriesValues(human + ": " + AppCtrl.ResString("axisTitlePrice")));

            DrawChart("mnuPriceCharts", "chrtTitleComparativePriceStructuresAnalysis");
            Assert.Equal(4, Chart1.Series.Count);
            // The price structure chart has four series with four points each and no NaN value.
            Assert.All(Chart1.Series, series => Assert.True(series.Points.Count == 4 && series.Points.All(point => !double.IsNaN(point.YValues[0]))));

            DrawChart("mnuInnovationCharts", "chrtTitleInnovationDiffusion");
            // The first three points of the human's diffusion series match the sales of rounds 1
            // to 3.
            Assert.Equal(rounds.Take(3).Select(round => PlayerMetric("Sales", round)), SeriesValues(human).Take(3));

            DrawChart("mnuLastRoundDecisionCharts", "chrtTitleLastRoundStatistics");
            // The last-round statistics draw round 4 for every player in users order.
            Assert.Equal(PlayersMetric("Sales", 4), SeriesValues("All Sales"));
            Assert.Equal(PlayersMetric("Revenue", 4), SeriesValues("All Revenues"));
        }

        // The analysis report: a folder asked for (from the settings), RptAnalysis.csv written, appended, the folder remembered
        [Fact]
        public void AnalysisReportIsWrittenToTheChosenFolder()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            // The new temporary folder is written into the settings as the report folder.
            GameSettings.ChangeRptDataDirPath(AppCtrl.SettingsFilePath, folder);
            _onDialog = dialog =>
            {
                if (dialog.Text != "Browse For Folder")
                    return false;
                // The folder browser is confirmed with OK, so the report goes to the folder it
                // opened on.
                ClickButton(dialog, "OK");
                return true;
            };
            Do("btnStartGame_Click");
            Do("button1_Click");

            Do("RptSelected", MenuItem("mnuReports", AppCtrl.ResString("rptNameAnalysis")));
            string[] lines = File.ReadAllLines(Path.Combine(folder, "RptAnalysis.csv"));
            // The first report writes a header and two lines; a second report appends two more
            // lines and no header.
            Assert.Equal(1 + 2, lines.Length);
            Assert.StartsWith(AppCtrl.ResString("rptColHdrSaveTime"), lines[0]);
            Assert.Contains(_dialogTexts, text => text.StartsWith(AppCtrl.ResString("msgReportCreated")));

            Do("RptSelected", MenuItem("mnuReports", AppCtrl.ResString("rptNameAnalysis")));
            Assert.Equal(1 + 2 + 2, File.ReadAllLines(Path.Combine(folder, "RptAnalysis.csv")).Length);
            GameSettings.ReadSettingsFromFile(AppCtrl.SettingsFilePath);
            // The folder is saved back into the settings, possibly with a trailing '/', which is
            // trimmed before comparing.
            Assert.Equal(folder, GameSettings.RptDataDirPath.TrimEnd('/'));
            GameSettings.ChangeRptDataDirPath(AppCtrl.SettingsFilePath, "");
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SaveReportsDialogWritesBothReports()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            bool generated = false;
            // On its first showing, the report dialog is filled in: rounds 1 to 3 are listed after
            // two played rounds, and generating stays disabled until a report is checked. Both
            // reports are chosen for round 2 in the temporary folder.
            _onDialog = dialog =>
            {
                if (dialog.Text == "Browse For Folder")
                    ClickButton(dialog, "OK");
                else if (dialog is frmSaveReport && !generated)
                {
                    generated = true;
                    ComboBox cmbxRounds = Field<ComboBox>(dialog, "cmbxRounds");
                    Assert.Equal(new object[] { 1, 2, 3 }, cmbxRounds.Items.Cast<object>());
                    Button btnGenerate = Field<Button>(dialog, "btnGenerateReports");
                    Assert.False(btnGenerate.Enabled);
                    Field<CheckBox>(dialog, "chkGenerateReportAllRounds").Checked = true;
                    Assert.True(btnGenerate.Enabled);
                    Field<CheckBox>(dialog, "chkGenerateReportSingleRound").Checked = true;
                    cmbxRounds.SelectedItem = 2;
                    Field<FolderBrowserDialog>(dialog, "fbdSelectReportsFolder").SelectedPath = folder;
                    ClickButton(dialog, btnGenerate.Text);
                }
                else if (dialog is frmSaveReport && _dialogTexts.Count(text => text == dialog.Text) == 2)
                    ClickButton(dialog, "Отмена");
                else
                    return false;
                return true;
            };
            Do("btnStartGame_Click");
            Do("button1_Click");
            Do("button1_Click");

            Do("mnuSaveReports_Click");
            Assert.True(generated);
            Assert.Equal(2, _dialogTexts.Count(text => text == "Создать отчет")); // Отмена closed it
            // One header plus 3 rounds × 4 players gives 13 lines.
            Assert.Equal(1 + 3 * 4, File.ReadAllLines(Path.Combine(folder, "RptGameSummary_AllRounds.csv")).Length);
            string[] round2 = File.ReadAllLines(Path.Combine(folder, "RptGameSummary_Round2.csv"));
            Assert.Equal(1 + 4, round2.Length);
            // Every data row of the single-round report starts with round number 2.
            Assert.All(round2.Skip(1), line => Assert.StartsWith("2", line));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void PreviousRoundDialogShowsEveryPlayersResults()
        {
            string[][] rows = null;
            _onDialog = dialog =>
            {
                // The rows are read from the dialog's single ListView before returning false
                // closes it.
                if (dialog is frmPreviousRoundStats)
                    rows = dialog.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>()
                        .Select(item => item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(sub => sub.Text).ToArray()).ToArray();
                return false;
            };
            Do("btnStartGame_Click");
            Do("button1_Click");

            Do("mnuViewPreviousRoundStats_Click");
            Assert.Equal(GameModel.GetCompoundActiveUsernames(AppCtrl.UsersFilePath), rows.Select(row => row[0]));
            RoundStats round2 = AppCtrl.GameData.Single(round => round.RoundNumber == 2);
            // The third column holds the price formatted as "0.##", e.g. 312.5 shows as "312.5"
            // and 300 as "300".
            Assert.Equal(round2.PlayerAnswers[0]["Price"].MetricValue.ToString("0.##"), rows[0][2]);
        }

        [Fact]
        public void ExitAsksForConfirmationAndNoKeepsTheProgram()
        {
            _onDialog = dialog =>
            {
                // Every dialog gets No, which turns the exit and closing confirmations down.
                ClickButton(dialog, "No");
                return true;
            };
            Do("mnuExit_Click");
            Assert.Contains(_dialogTexts, text => text == Field<string>("_msgTextConfirmClosing"));
            FormClosingEventArgs closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
            // Clearing the list makes the next check see only the closing handler's own
            // confirmation.
            _dialogTexts.Clear();
            Do("frmMain_FormClosing", _frm, closing);
            // Answering No cancels the closing event that started with Cancel false.
            Assert.True(closing.Cancel);
            Assert.Contains(_dialogTexts, text => text == Field<string>("_msgTextConfirmClosing"));
        }
    }
}
