/*
 * Event handlers of the main game form: starting, playing, stopping and closing a pricing game in
 * which the logged-in user and a set of robots each pick a price, an order size and a technology
 * every round. btnStartGame_Click resets the game through AppCtrl and loads the shared fields
 * _lstGameData and _paymentHistory. button1_Click reads those fields for one round, writes the
 * answers and payment history out, reprocesses the round and reloads both fields.
 * btnAnalyzeWhatIf_Click reads the same two fields to draw a credit-history chart. The chart menu
 * selection kept in _selectedChartMenuName and _selectedChartTitle is redrawn after start and
 * after each round.
 */
using GameModelLib;
using Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace InnovativeTechnologies
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Gathers the user's technology credit history from four angles and draws it as one chart
        /// in place of the menu-selected chart. With the current round at 3, the current and
        /// earlier credit figures are taken up to round 2.
        /// </summary>
        private void btnAnalyzeWhatIf_Click(object sender, EventArgs e)
        {
            string userName = AppCtrl.CurrentLoggedInUserName;
            int currentRoundNumber = AppCtrl.CurrentRoundNumber;
            int prevRoundNumber = currentRoundNumber - 1;
            // Credit info for the technology the user holds as of the previous round, read from
            // the stored payment history and game data.
            TechnologyCreditHistoryItem currentTechCreditHistoryItem = _appCtrl.DecisionMaker.GetPlayerCurrentTechCreditInfo(userName, prevRoundNumber, _paymentHistory, _lstGameData);
            string[] technologiesBefore = _appCtrl.DecisionMaker.GetTechnologyNamesUsedBefore(userName, prevRoundNumber, _lstGameData);
            // Credit histories for each technology the user used before, matched against the full
            // technology list.
            TechnologyCreditHistoryItem[] technologiesTechCreditHistoryBefore = _appCtrl.DecisionMaker.GetCreditHistoryTechnologiesBefore(userName, technologiesBefore, _allTechnologies, _paymentHistory, _lstGameData);

            var avlTechNames = AppCtrl.ActiveUserAvailableTechnologies.Select((tech) =>
            {
                return tech.Name;
            }).ToArray();

            // The unused and forecasted future credit histories are built from the same payment
            // history and game data, with no round argument.
            TechnologyCreditHistoryItem[] unusedTechCreditHistoryItem = _appCtrl.DecisionMaker.GetFutureCreditsUnusedTechnologies(userName, _paymentHistory, _lstGameData);
            TechnologyCreditHistoryItem[] forecastedTechCreditHistoryItem = _appCtrl.DecisionMaker.GetFutureCreditsForecastedTechnologies(userName, _paymentHistory, _lstGameData);
            TechnologiesUsageChartSettings chartSettings = new TechnologiesUsageChartSettings(currentTechCreditHistoryItem, technologiesTechCreditHistoryBefore, unusedTechCreditHistoryItem, forecastedTechCreditHistoryItem);

            // Clears the check mark on every item under the report and chart menus, since the
            // chart drawn below isn't one of their entries.
            ToolStripMenuItem[] mnus = new ToolStripMenuItem[] { mnuReports, mnuCostCharts, mnuPriceCharts, mnuInnovationCharts, mnuLastRoundDecisionCharts };
            for (int i = 0; i < mnus.Length; i++)
            {
                for (int j = 0; j < mnus[i].DropDownItems.Count; j++)
                {
                    ToolStripMenuItem item = mnus[i].DropDownItems[j] as ToolStripMenuItem;
                    item.Checked = false;
                }
            }

            DrawChartTechnologiesUsage(chartSettings);
        }

        /// <summary>
        /// Plays one round. It fixes the user's decision, in random or manual mode, and records any
        /// credit purchase. It pairs every player with a technology and computes equilibrium prices
        /// from those choices. Then it saves one answer per player, saves the payment history,
        /// processes the round and refreshes the status, charts and inputs.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            List<PairPlayerTechnology> technologyPlayer = new List<PairPlayerTechnology>(); //technologies chosen by players
            List<string> listRobots = _appCtrl.DecisionMaker.GetRobotNames();
            List<Decision> robotDecisions = new List<Decision>();
            // Purchases for this round are recorded only on the copy returned by Clone. That copy
            // is what the robot queries, the equilibrium calculation and the save at the end all
            // use.
            PlayerPaymentHistory paymentHistory = _paymentHistory.Clone();
            // Both continue controls stay disabled while the round is processed. They are enabled
            // again at the end when the game state is still "ContinueGame", or at once when manual
            // input is missing.
            mnuContinueGame.Enabled = false;
            toolBtnContinueGame.Enabled = false;

            string selectedTechnologyName = Settings.GameSettings.BaseTechnologyName;
            // In random mode the decision maker fills CurrUserDecision itself. The code below only
            // checks whether the chosen technology can be bought.
            if (_appCtrl.DecisionMaker is RandomDecisionMaker) //In case of a random scenario
            {
                ((RandomDecisionMaker)_appCtrl.DecisionMaker).MakeRandomDecision();

                //Plan decision according to the selected technology
                selectedTechnologyName = _appCtrl.DecisionMaker.CurrUserDecision.TechnologyName;

                //User selected Technology Plan if there is paument or DefaultPlan otherwise 
                if (selectedTechnologyName != Settings.GameSettings.BaseTechnologyName)
                {
                    // Any technology other than the base one needs a credit payment plan for this
                    // user and round. When the plan is not a purchase, the decision falls back to
                    // the base technology.
                    TechnologyPaymentPlan currPlan = _appCtrl.DecisionMaker.PlanPaymentsByCredit(
                                                        AppCtrl.CurrentLoggedInUserName,
                                                        AppCtrl.CurrentRoundNumber,
                                                        selectedTechnologyName);
                    if (currPlan.IsPurchase)
                    {
                        _appCtrl.DecisionMaker.CurrUserDecision.TechnologyName = selectedTechnologyName;
                        AppCtrl.UpdateTechnologyPaymentHistory(paymentHistory, currPlan);
                    }
                    else
                    {
                        _appCtrl.DecisionMaker.CurrUserDecision.TechnologyName = Settings.GameSettings.BaseTechnologyName;
                    }
                }
                else
                {
                    _appCtrl.DecisionMaker.CurrUserDecision.TechnologyName = Settings.GameSettings.BaseTechnologyName;
                }

                // The user's pair is added first, ahead of every robot. The equilibrium price at
                // index 0 is later read as the user's price.
                technologyPlayer.Add(new PairPlayerTechnology(AppCtrl.CurrentLoggedInUserName, _appCtrl.DecisionMaker.CurrUserDecision.TechnologyName));

                for (int i = 0; i < listRobots.Count; i++)
                {
                    // Each robot's technology is looked up against the working payment history,
                    // after the user's purchase has already been added to it.
                    Technology robotTechnology = _appCtrl.DecisionMaker.GetRobotTechnology(listRobots[i], paymentHistory, _lstGameData);
                    technologyPlayer.Add(new PairPlayerTechnology(listRobots[i], robotTechnology.Name));
                }
            }
            else if (_appCtrl.DecisionMaker is ManualDecisionMaker) //In case of  manual scenario
            {
                // The manual branch runs only when CheckMissingUserInput returns false; otherwise
                // a warning is shown and the round is abandoned.
                if (!CheckMissingUserInput())
                {
                    // Seeding with RandomSequenceSeed plus the round number gives the same order
                    // size for the same round across runs with identical settings.
                    Random rndUserOrder = new Random(Settings.GameSettings.RandomSequenceSeed + AppCtrl.CurrentRoundNumber);

                    _appCtrl.DecisionMaker.CurrUserDecision.DecisionMakingUserName = AppCtrl.CurrentLoggedInUserName;
                    _appCtrl.DecisionMaker.CurrUserDecision.Price = Convert.ToDouble(this.toolStrip1.Items["txtPrice"].Text);
                    // Next(750000, 5000000) returns an integer from 750000 to 4999999. Dividing by
                    // 1000.0 gives an order between 750.000 and 4999.999, for example 1234567
                    // becomes 1234.567.
                    _appCtrl.DecisionMaker.CurrUserDecision.Order = rndUserOrder.Next(750000, 5000000) / 1000.0;
                    // The marketing share is fixed at 0.15. The value below is derived from price,
                    // order and that share through GameModel.GetMarketingInvestment.
                    _appCtrl.DecisionMaker.CurrUserDecision.MarketingInvestmentPercent = 0.15;
                    selectedTechnologyName = (this.toolStrip1.Items["cmbxTechnology"] as ToolStripComboBox).SelectedItem.ToString();
                    _appCtrl.DecisionMaker.CurrUserDecision.MarketingInvestmentValue = GameModel.GetMarketingInvestment(
                                _appCtrl.DecisionMaker.CurrUserDecision.Price,
                                _appCtrl.DecisionMaker.CurrUserDecision.Order,
                                _appCtrl.DecisionMaker.CurrUserDecision.MarketingInvestmentPercent,
                                _lstGameData);
                    // The price box is emptied after reading, so the next round needs a fresh
                    // entry.
                    this.toolStrip1.Items["txtPrice"].Text = "";
                    if (selectedTechnologyName != Settings.GameSettings.BaseTechnologyName)
                    {
                        // Same purchase check as in random mode: a plan that isn't a purchase
                        // leaves the user on the base technology, and no payment is recorded.
                        TechnologyPaymentPlan currPlan = _appCtrl.DecisionMaker.PlanPaymentsByCredit(
                                                            AppCtrl.CurrentLoggedInUserName,
                                                            AppCtrl.CurrentRoundNumber,
                                                            selectedTechnologyName);
                        if (currPlan.IsPurchase)
                        {
                            _appCtrl.DecisionMaker.CurrUserDecision.TechnologyName = selectedTechnologyName;
                            AppCtrl.UpdateTechnologyPaymentHistory(paymentHistory, currPlan);
                        }
                        else
                        {
                            _appCtrl.DecisionMaker.CurrUserDecision.TechnologyName = Settings.GameSettings.BaseTechnologyName;
                        }
                    }
                    else
                    {
                        _appCtrl.DecisionMaker.CurrUserDecision.TechnologyName = Settings.GameSettings.BaseTechnologyName;
                    }

                    technologyPlayer.Add(new PairPlayerTechnology(AppCtrl.CurrentLoggedInUserName, _appCtrl.DecisionMaker.CurrUserDecision.TechnologyName));

                    for (int i = 0; i < listRobots.Count; i++)
                    {
                        Technology robotTechnology = _appCtrl.DecisionMaker.GetRobotTechnology(listRobots[i], paymentHistory, _lstGameData);
                        technologyPlayer.Add(new PairPlayerTechnology(listRobots[i], robotTechnology.Name));
                    }
                }
                else
                {
                    // Missing input: the round stops here with nothing saved. The continue menu
                    // and toolbar button are re-enabled so the user can try again.
                    MessageBox.Show(AppCtrl.ResString("msgValuesNotEntered"), AppCtrl.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    mnuContinueGame.Enabled = true;
                    this.toolStrip1.Items["btnContinueGame"].Enabled = true;
                    return;
                }
            }

            // Technology names in player order, with the user first and the robots in
            // GetRobotNames order. This is the order the equilibrium calculation and robot
            // decisions receive.
            string[] chosenTechnologiesNames = technologyPlayer.Select((pair) =>
            {
                return pair.TechnologyName;
            }).ToArray();

            // Returns one price per entry of chosenTechnologiesNames, computed with the working
            // payment history that includes this round's purchases.
            double[] equilibriumOptimalPrices = _appCtrl.DecisionMaker.CalculateNashEquilibriumPrices(AppCtrl.CurrentRoundNumber, chosenTechnologiesNames, paymentHistory,
             _lstGameData);

            PlayerAnswer answer = new PlayerAnswer();
            answer.PlayerName = AppCtrl.CurrentLoggedInUserName;
            // Price and PriceManual both hold the user's own price. PriceOptimal holds the
            // equilibrium price, rounded to two decimals. Order is rounded to a whole number.
            answer.Metrics.Add(new Metric("Price", Math.Round(_appCtrl.DecisionMaker.CurrUserDecision.Price, 2)));
            answer.Metrics.Add(new Metric("PriceManual", Math.Round(_appCtrl.DecisionMaker.CurrUserDecision.Price, 2)));
            answer.Metrics.Add(new Metric("PriceOptimal", Math.Round(equilibriumOptimalPrices[0], 2)));
            answer.Metrics.Add(new Metric("Order", Math.Round(_appCtrl.DecisionMaker.CurrUserDecision.Order, 0)));
            answer.Metrics.Add(new Metric("MarketingInvestment", Math.Round(_appCtrl.DecisionMaker.CurrUserDecision.MarketingInvestmentValue, 2)));
            answer.ProductName = "Product";
            answer.Predicate = "TechnologyA_VersionX";
            // The saved technology is the one left in CurrUserDecision after the purchase check,
            // so it is the base technology whenever no purchase was made.
            answer.PlayerTechnology = AppCtrl.GetTechnologyByName(_appCtrl.DecisionMaker.CurrUserDecision.TechnologyName);
            answer.Type = "Player";
            AppCtrl.SavePlayersAnswersAtRound(Settings.GameSettings.FilenameUserAnswers, AppCtrl.CurrentRoundNumber, answer);

            foreach (string robot in listRobots)
            {
                // Each robot's decision is generated from the equilibrium prices and the full list
                // of chosen technologies.
                Decision dec = _appCtrl.DecisionMaker.GenerateRobotDecision(equilibriumOptimalPrices, chosenTechnologiesNames, robot, _lstGameData);
                robotDecisions.Add(dec);

                PlayerAnswer answer1 = new PlayerAnswer();
                answer1.PlayerName = robot;
                answer1.Metrics.Add(new Metric("Price", Math.Round(dec.Price, 2)));
                answer1.Metrics.Add(new Metric("PriceManual", Math.Round(dec.Price, 2)));
                // For robots, Price, PriceManual and PriceOptimal all record the robot's decision
                // price.
                answer1.Metrics.Add(new Metric("PriceOptimal", Math.Round(dec.Price, 2)));
                answer1.Metrics.Add(new Metric("Order", Math.Round(dec.Order, 0)));
                answer1.Metrics.Add(new Metric("MarketingInvestment", Math.Round(dec.MarketingInvestmentValue, 2)));
                answer1.ProductName = "Product";
                answer1.Predicate = "TechnologyA_VersionX";
                answer1.PlayerTechnology = AppCtrl.GetTechnologyByName(dec.TechnologyName);
                answer1.Type = "Player";
                AppCtrl.SavePlayersAnswersAtRound(Settings.GameSettings.FilenameUserAnswers, AppCtrl.CurrentRoundNumber, answer1);
            }

            technologyPlayer.Clear();

            // The working history is written to disk and then read back into _paymentHistory, so
            // later rounds and the what-if chart see this round's purchases.
            AppCtrl.SavePlayerPaymentHistory(AppCtrl.PaymentHistoryFilePath, paymentHistory);
            _paymentHistory = GetPlayerPaymentHistory();
            
            // The round is processed only after all answers and the payment history are saved, and
            // _lstGameData is reloaded afterwards to pick up the result.
            AppCtrl.ProcessDataAtRound();
            _lstGameData = GetGameData();
            // Names of technologies that appear at the current round; a message is shown only when
            // there is at least one.
            string[] appearedTechnologyNames = GameModel.GetAppearedTechnologyNames(_allTechnologies, AppCtrl.CurrentRoundNumber);

            if (appearedTechnologyNames.Length > 0)
                ShowMessageNewTechnologies(appearedTechnologyNames);

            if (AppCtrl.GameState == "ContinueGame")
            {
                // With MaxQRounds of 10, rounds up to 9 keep the "continue" status, while round 10
                // or later stops the game.
                if (AppCtrl.CurrentRoundNumber <= Settings.GameSettings.MaxQRounds - 1)
                {
                    this.lblGameStatus.Text = AppCtrl.ResString("gameStateContinueGame");
                }
                else
                {
                    StopCurrentGame();
                }
            }
            ShowLastRoundStats();

            // Re-checks the menu item whose parent menu text and own text match the stored chart
            // selection, then redraws that chart with the new data.
            ToolStripMenuItem[] subMenusCharts = new ToolStripMenuItem[] { mnuCostCharts, mnuPriceCharts, mnuInnovationCharts,
                                                                            mnuLastRoundDecisionCharts };
            for (int i = 0; i < subMenusCharts.Length; i++)
            {
                if (subMenusCharts[i].Text == _selectedChartMenuName)
                {
                    for (int j = 0; j < subMenusCharts[i].DropDownItems.Count; j++)
                    {
                        
                        if (subMenusCharts[i].DropDownItems[j].Text == _selectedChartTitle)
                        {
                            (subMenusCharts[i].DropDownItems[j] as ToolStripMenuItem).Checked = true;
                         }
                    }
                }
            }
            DrawChart(_selectedChartMenuName, _selectedChartTitle);

            // The continue controls stay disabled once the game state is no longer "ContinueGame",
            // for example after StopCurrentGame.
            mnuContinueGame.Enabled = AppCtrl.GameState == "ContinueGame";
            toolBtnContinueGame.Enabled = AppCtrl.GameState == "ContinueGame";
            // The available technologies are refilled after the round. The combo box is then set
            // back to the base technology; if that name is missing, IndexOf returns -1 and the
            // selection is cleared.
            FillAvailableTechnologiesList();

            (toolStrip1.Items["cmbxTechnology"] as ToolStripComboBox).SelectedIndex = (toolStrip1.Items["cmbxTechnology"] as ToolStripComboBox)
                .Items.IndexOf(Settings.GameSettings.BaseTechnologyName);
        }

        /// <summary>
        /// Handler with an empty body; the worker does nothing when started.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            
        }

        /// <summary>
        /// Replaces every chart area with a single new default area.
        /// </summary>
        private void lstbxChartsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            chart1.ChartAreas.Clear();
            chart1.ChartAreas.Add(new ChartArea());
        }

        /// <summary>
        /// Ends the game through AppCtrl and disables price, technology, continue and stop
        /// controls. The what-if button is left enabled so the finished game can still be analysed.
        /// </summary>
        private void StopCurrentGame()
        {
            AppCtrl.StopGame();
            this.toolStrip1.Items["txtPrice"].Enabled = false;
            this.toolStrip1.Items["cmbxTechnology"].Enabled = false;
            this.toolStrip1.Items["btnAnalyzeWhatIf"].Enabled = true;
            mnuContinueGame.Enabled = false;
            this.toolStrip1.Items["btnContinueGame"].Enabled = false;
            mnuStopGame.Enabled = false;
            this.toolStrip1.Items["btnStopGame"].Enabled = false;

            this.lblGameStatus.Text = AppCtrl.ResString("gameStateStopGame");
        }

        private void btnStopGame_Click(object sender, EventArgs e)
        {
            StopCurrentGame();
        }
                
        /// <summary>
        /// Starts a new game. A fresh AppCtrl is created and reset, and the first round is
        /// processed before game data and payment history are loaded. Controls are then enabled to
        /// match the current decision mode, and the selected chart is drawn from cleared areas and
        /// legends.
        /// </summary>
        private void btnStartGame_Click(object sender, EventArgs e)
        {
            _appCtrl = new AppCtrl();
            AppCtrl.ResetGame();
            FillAvailableTechnologiesList();
            AppCtrl.ProcessDataAtRound();
            _lstGameData = GetGameData();
            _paymentHistory = GetPlayerPaymentHistory();

            // Random mode hides manual input: the price, technology and what-if controls are
            // disabled; manual mode enables them.
            if (_appCtrl.DecisionMaker is RandomDecisionMaker)
            {
                this.toolStrip1.Items["txtPrice"].Enabled = false;
                this.toolStrip1.Items["cmbxTechnology"].Enabled = false;
                this.toolStrip1.Items["btnAnalyzeWhatIf"].Enabled = false;
            }
            else if (_appCtrl.DecisionMaker is ManualDecisionMaker)
            {
                this.toolStrip1.Items["txtPrice"].Enabled = true;
                this.toolStrip1.Items["cmbxTechnology"].Enabled = true;
                this.toolStrip1.Items["btnAnalyzeWhatIf"].Enabled = true;
            }

            mnuContinueGame.Enabled = true;
            this.toolStrip1.Items["btnContinueGame"].Enabled = true;
            mnuStopGame.Enabled = true;
            this.toolStrip1.Items["btnStopGame"].Enabled = true;
            lblRoundNumber.Text = AppCtrl.CurrentRoundNumber.ToString();
            lblGameStatus.Text = AppCtrl.ResString("gameStateStartGame");

            ShowLastRoundStats();
            chart1.ChartAreas.Clear();
            chart1.Legends.Clear();
            DrawChart(_selectedChartMenuName, _selectedChartTitle);

            mnuContinueGame.Enabled = true;
            (toolStrip1.Items["cmbxTechnology"] as ToolStripComboBox).SelectedIndex = (toolStrip1.Items["cmbxTechnology"] as ToolStripComboBox)
                .Items.IndexOf(Settings.GameSettings.BaseTechnologyName);
        }

        /// <summary>
        /// Handler with an empty body.
        /// </summary>
        private void label10_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handler with an empty body.
        /// </summary>
        private void label22_Click(object sender, EventArgs e)
        {

        }
        
        /// <summary>
        /// Shared handler for the decision-mode menu items. It compares the clicked item's text
        /// with the random and manual labels, installs the matching decision maker, writes the mode
        /// to the settings file and toggles the manual-input controls. Any other text changes
        /// nothing.
        /// </summary>
        private void DecisionMakingModeSelected(object sender, EventArgs e)
        {
            ToolStripMenuItem selected = sender as ToolStripMenuItem;

            if (selected.Text == _decisionMethodRandom)
            {
                // The constructor arguments are passed through unchanged to RandomDecisionMaker.
                SetDecisionMakingMethod(new RandomDecisionMaker(150, 400, 750, 5000, 0.01, 0.15));
                GameSettings.ChangeDecisionMakingMode(AppCtrl.SettingsFilePath, "Random");
                this.toolStrip1.Items["txtPrice"].Enabled = false;
                this.toolStrip1.Items["cmbxTechnology"].Enabled = false;
                this.toolStrip1.Items["btnAnalyzeWhatIf"].Enabled = false;
                // Stores the position of the chosen mode in _lstDecisionMakingMethods.
                this._inxSelectedDecisionMethod = _lstDecisionMakingMethods.IndexOf(_decisionMethodRandom);
                selected.Checked = true;
            }
            else if (selected.Text == _decisionMethodManual)
            {
                SetDecisionMakingMethod(new ManualDecisionMaker());
                GameSettings.ChangeDecisionMakingMode(AppCtrl.SettingsFilePath, "Manual");
                this.toolStrip1.Items["txtPrice"].Enabled = true;
                this.toolStrip1.Items["cmbxTechnology"].Enabled = true;
                this.toolStrip1.Items["btnAnalyzeWhatIf"].Enabled = true;
                this._inxSelectedDecisionMethod = _lstDecisionMakingMethods.IndexOf(_decisionMethodManual);
                selected.Checked = true;
            }
        }

        /// <summary>
        /// Handler with an empty body.
        /// </summary>
        private void toolStripLabel1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The dialog is disposed explicitly after ShowDialog returns, because a modal form isn't
        /// disposed when it closes.
        /// </summary>
        private void mnuViewPreviousRoundStats_Click(object sender, EventArgs e)
        {
            frmPreviousRoundStats frmPrevRoundStats = new frmPreviousRoundStats();
            frmPrevRoundStats.ShowDialog();
            frmPrevRoundStats.Dispose();
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            // Exits only after the user confirms with Yes.
            if (MessageBox.Show(_msgTextConfirmClosing, AppCtrl.ProgramName, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                Application.Exit();
            }
        }

        private void mnuSaveReports_Click(object sender, EventArgs e)
        {
            frmSaveReport reportDownload = new frmSaveReport();
            reportDownload.ShowDialog();
        }

        /// <summary>
        /// Every close started by the user is cancelled first, and the app exits only if the user
        /// confirms. Application.Exit closes forms with a different close reason, so this handler
        /// does not cancel that second close.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                if (MessageBox.Show(_msgTextConfirmClosing, AppCtrl.ProgramName, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    Application.Exit();
                }
            }
        }

        private void cmdInitialNumber_Click(object sender, EventArgs e)
        {
            // After the modal dialog closes, a new AppCtrl replaces the current one.
            var frmInitialNumber = new frmInitNumber();
            frmInitialNumber.ShowDialog();
            _appCtrl = new AppCtrl();
        }

        /// <summary>
        /// Standard form disposal: the designer's components container is disposed only during
        /// explicit disposal, and the base Form then releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
