/*
 * Builds the main window's menus and loads the saved game state from AppCtrl when the form is
 * created. The constructor shows a splash screen and fills the chart, report and decision-method
 * menus with resource titles. It then creates AppCtrl, processes the pending round, and keeps the
 * game data, payment history, technology catalogue and lifecycle stages in fields. Finally it
 * ticks the configured decision method, selects the last-round prices chart, lists the
 * technologies the user may choose and shows the last round's key figures before closing the
 * splash. The field initializers call AppCtrl.ResString, so AppCtrl's static setup runs before the
 * constructor body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GameModelLib;
using Settings;

namespace InnovativeTechnologies
{
    public partial class frmMain : Form
    {
        #region Fields

        /// <summary>
        /// Holds the active decision maker; SetDecisionMakingMethod swaps it.
        /// </summary>
        private AppCtrl _appCtrl;
        /// <summary>
        /// The list AppCtrl.GameData held when the form was built; the members in this file do not
        /// refresh it.
        /// </summary>
        private List<RoundStats> _lstGameData;
        /// <summary>
        /// Read from the payment history file during construction.
        /// </summary>
        private PlayerPaymentHistory _paymentHistory;
        private Technology[] _allTechnologies;
        private LifecycleStage[] _lcStages;
        private double[] _arrLifecycleMoments;

        /// <summary>
        /// The current chart and report choices. The constructor sets the chart to the last-round
        /// menu's prices chart and leaves the report fields null.
        /// </summary>
        private string _selectedChartMenuName;
        private string _selectedChartTitle;
        private string _selectedRptMenuName;
        private string _selectedRptName;

        /// <summary>
        /// Resource strings are read once when the form is created, so a later culture change does
        /// not update them.
        /// </summary>
        private string _msgTextConfirmClosing = AppCtrl.ResString("msgTextConfirmClosing");
        private string _decisionMethodRandom = AppCtrl.ResString("decisionMethodRandom");
        private string _decisionMethodManual = AppCtrl.ResString("decisionMethodManual");
        /// <summary>
        /// Uses the order random, then manual, the same order as the decision menu items, and
        /// _inxSelectedDecisionMethod indexes into it.
        /// </summary>
        private List<string> _lstDecisionMakingMethods;
        private int _inxSelectedDecisionMethod;
        private string _rptNameAnalysis = AppCtrl.ResString("rptNameAnalysis");

        private string _chrtTitleUnitCostAndPrice = AppCtrl.ResString("chrtTitleUnitCostAndPrice");
        private string _chrtTitleUnitCostAndMktShare = AppCtrl.ResString("chrtTitleUnitCostAndMktShare");
        private string _chrtTitleUnitCostAndUnitProfit = AppCtrl.ResString("chrtTitleUnitCostAndUnitProfit");
        private string _chrtTitleUnitCostAndSales = AppCtrl.ResString("chrtTitleUnitCostAndSales");
        private string _chrtTitleUnitCostAndRevenue = AppCtrl.ResString("chrtTitleUnitCostAndRevenue");
        private string _chrtTitleUnitCostAndProfit = AppCtrl.ResString("chrtTitleUnitCostAndProfit");
        private string _chrtTitleUnitCostAndROI = AppCtrl.ResString("chrtTitleUnitCostAndROI");
        private string _chrtTitleUnitCostAndTotalSales = AppCtrl.ResString("chrtTitleUnitCostAndTotalSales");
        private string _chrtTitleUnitCostAndTotalRevenue = AppCtrl.ResString("chrtTitleUnitCostAndTotalRevenue");
        private string _chrtTitleUnitCostAndTotalProfit = AppCtrl.ResString("chrtTitleUnitCostAndTotalProfit");
        private string _chrtTitlePriceAndMktShare = AppCtrl.ResString("chrtTitlePriceAndMktShare");
        private string _chrtTitlePriceAndUnitProfit = AppCtrl.ResString("chrtTitlePriceAndUnitProfit");
        private string _chrtTitlePriceAndSales = AppCtrl.ResString("chrtTitlePriceAndSales");
        private string _chrtTitlePriceAndRevenue = AppCtrl.ResString("chrtTitlePriceAndRevenue");
        private string _chrtTitlePriceAndProfit = AppCtrl.ResString("chrtTitlePriceAndProfit");
        private string _chrtTitlePriceAndROI = AppCtrl.ResString("chrtTitlePriceAndROI");
        private string _chrtTitlePriceAndTotalSales = AppCtrl.ResString("chrtTitlePriceAndTotalSales");
        private string _chrtTitlePriceAndTotalRevenue = AppCtrl.ResString("chrtTitlePriceAndTotalRevenue");
        private string _chrtTitlePriceAndTotalProfit = AppCtrl.ResString("chrtTitlePriceAndTotalProfit");
        private string _chrtTitleComparativePriceStructuresAnalysis = AppCtrl.ResString("chrtTitleComparativePriceStructuresAnalysis");
        private string _chrtTitleTotalProfitAndCost = AppCtrl.ResString("chrtTitleTotalProfitAndCost");
        private string _chrtTitleInnovationDiffusion = AppCtrl.ResString("chrtTitleInnovationDiffusion");
        private string _chrtTitleSalesDynamics = AppCtrl.ResString("chrtTitleSalesDynamics");
        private string _chrtTitleRevenueDynamics = AppCtrl.ResString("chrtTitleRevenueDynamics");
        private string _chrtTitleProfitDynamics = AppCtrl.ResString("chrtTitleProfitDynamics");
        private string _chrtTitleCostDynamics = AppCtrl.ResString("chrtTitleCostDynamics");
        private string _chrtTitleROIDynamics = AppCtrl.ResString("chrtTitleROIDynamics");
        private string _chrtTitleLastPrices = AppCtrl.ResString("chrtTitleLastPrices");
        private string _chrtTitleLastMarketShares = AppCtrl.ResString("chrtTitleLastMarketShares");
        private string _chrtTitleLastRoundSales = AppCtrl.ResString("chrtTitleLastRoundSales");
        private string _chrtTitleLastRoundRevenue = AppCtrl.ResString("chrtTitleLastRoundRevenue");
        private string _chrtTitleLastRoundProfit = AppCtrl.ResString("chrtTitleLastRoundProfit");
        private string _chrtTitleLastRoundCost = AppCtrl.ResString("chrtTitleLastRoundCost");
        private string _chrtTitleLastRoundStatistics = AppCtrl.ResString("chrtTitleLastRoundStatistics");
        private string _chrtTitleLastRoundTotalSales = AppCtrl.ResString("chrtTitleLastRoundTotalSales");
        private string _chrtTitleLastRoundTotalRevenue = AppCtrl.ResString("chrtTitleLastRoundTotalRevenue");
        private string _chrtTitleLastRoundTotalProfit = AppCtrl.ResString("chrtTitleLastRoundTotalProfit");
        private string _chrtTitleLastRoundTotalCost = AppCtrl.ResString("chrtTitleLastRoundTotalCost");
        private string _chrtTitleSalesForecastDemand = AppCtrl.ResString("chrtTitleSalesForecastDemand");
        private string _chrtTitleRevenueAndProfit = AppCtrl.ResString("chrtTitleRevenueAndProfit");
        private string _chrtTitlePriceDynamics = AppCtrl.ResString("chrtTitlePriceDynamics");
        private string _chrtTitleMeanPricesOfFirms = AppCtrl.ResString("chrtTitleMeanPricesOfFirms");
        private string _chrtTitleMarketingExpenditures = AppCtrl.ResString("chrtTitleMarketingExpenditures");
        private string _chrtTitleMarketShareDynamics = AppCtrl.ResString("chrtTitleMarketShareDynamics");

        #endregion // Fields

        public frmMain()
        {
            SplashScreen splash = new SplashScreen();
            splash.Show();
            // Refresh paints the splash at once, because the constructor holds the UI thread until
            // it returns.
            splash.Refresh();

            InitializeComponent();

            // The menus hold exactly the titles that DrawChart tests for
            AddMenuItems(mnuCostCharts, ChartSelected, _chrtTitleUnitCostAndPrice, _chrtTitleUnitCostAndMktShare,
                _chrtTitleUnitCostAndUnitProfit, _chrtTitleUnitCostAndSales, _chrtTitleUnitCostAndRevenue, _chrtTitleUnitCostAndProfit,
                _chrtTitleUnitCostAndROI, _chrtTitleUnitCostAndTotalSales, _chrtTitleUnitCostAndTotalRevenue, _chrtTitleUnitCostAndTotalProfit);
            AddMenuItems(mnuPriceCharts, ChartSelected, _chrtTitlePriceAndMktShare, _chrtTitlePriceAndUnitProfit, _chrtTitlePriceAndSales,
                _chrtTitlePriceAndRevenue, _chrtTitlePriceAndProfit, _chrtTitlePriceAndROI, _chrtTitlePriceAndTotalSales,
                _chrtTitlePriceAndTotalRevenue, _chrtTitlePriceAndTotalProfit, _chrtTitleComparativePriceStructuresAnalysis);
            AddMenuItems(mnuInnovationCharts, ChartSelected, _chrtTitleTotalProfitAndCost, _chrtTitleInnovationDiffusion,
                _chrtTitleSalesDynamics, _chrtTitleRevenueDynamics, _chrtTitleProfitDynamics, _chrtTitleCostDynamics, _chrtTitleROIDynamics);
            AddMenuItems(mnuLastRoundDecisionCharts, ChartSelected, _chrtTitleLastPrices, _chrtTitleLastMarketShares, _chrtTitleLastRoundSales,
                _chrtTitleLastRoundRevenue, _chrtTitleLastRoundProfit, _chrtTitleLastRoundCost, _chrtTitleLastRoundStatistics);
            AddMenuItems(mnuReports, RptSelected, _rptNameAnalysis);
            // Items are added random first and manual second; the index set below depends on this
            // order.
            AddMenuItems(mnuDecisionMaking, DecisionMakingModeSelected, _decisionMethodRandom, _decisionMethodManual);

            // The saved game (a new one on the first run), so that every menu works before Start game
            _appCtrl = new AppCtrl();
            // Static state is already set up; this call computes the pending round if all answers
            // are in, or otherwise only loads the results.
            AppCtrl.ProcessDataAtRound();
            _lstGameData = GetGameData();
            _paymentHistory = GetPlayerPaymentHistory();
            _allTechnologies = AppCtrl.TechnologiesData;
            _lcStages = GameModel.CreateLifecycleStages(GameSettings.MaxQRounds);
            _arrLifecycleMoments = GameModel.GetLifecycleStageMoments();

            _lstDecisionMakingMethods = new List<string> { _decisionMethodRandom, _decisionMethodManual };
            // Only "Manual" exactly maps to index 1, which matches AppCtrl's own choice of
            // decision maker.
            _inxSelectedDecisionMethod = (GameSettings.DecisionMakingMode == "Manual") ? 1 : 0;
            (mnuDecisionMaking.DropDownItems[_inxSelectedDecisionMethod] as ToolStripMenuItem).Checked = true;

            _selectedChartMenuName = mnuLastRoundDecisionCharts.Text;
            _selectedChartTitle = _chrtTitleLastPrices;

            FillAvailableTechnologiesList();
            ShowLastRoundStats();
            splash.Close();
        }

        /// <summary>
        /// Each title gets its own item wired to the same handler, which receives the clicked item
        /// as sender.
        /// </summary>
        private void AddMenuItems(ToolStripMenuItem menu, EventHandler onClick, params string[] titles)
        {
            foreach (string title in titles)
            {
                menu.DropDownItems.Add(new ToolStripMenuItem(title, null, onClick));
            }
        }

        private List<RoundStats> GetGameData()
        {
            return AppCtrl.GameData;
        }

        private PlayerPaymentHistory GetPlayerPaymentHistory()
        {
            return AppCtrl.LoadPlayerPaymentHistory(AppCtrl.PaymentHistoryFilePath);
        }

        private void FillAvailableTechnologiesList()
        {
            // The combo box is found by its item name. It is cleared and rebuilt with the base
            // technology first, then the new technologies the user has not used yet.
            ToolStripComboBox cmbx = toolStrip1.Items["cmbxTechnology"] as ToolStripComboBox;
            cmbx.Items.Clear();
            cmbx.Items.Add(GameSettings.BaseTechnologyName);
            foreach (Technology tech in AppCtrl.ActiveUserAvailableTechnologies)
            {
                cmbx.Items.Add(tech.Name);
            }
        }

        private void ShowLastRoundStats()
        {
            string userName = AppCtrl.CurrentLoggedInUserName;
            // CurrentRoundNumber is the round awaiting answers, so the previous one is the last
            // computed round. The "0.00%" format multiplies by 100, so 0.25 shows as 25.00%.
            int lastRound = AppCtrl.CurrentRoundNumber - 1;
            lblRoundNumber.Text = AppCtrl.CurrentRoundNumber.ToString();
            lblLastRoundStats.Text = AppCtrl.ResString("annSummaryTextRound") + " " + lastRound.ToString() + ": "
                + AppCtrl.ResString("axisTitlePrice") + " " + GameModel.GetMetricAtRound("Price", lastRound, userName, _lstGameData).ToString("0.00") + "; "
                + AppCtrl.ResString("axisTitleSales") + " " + GameModel.GetMetricAtRound("Sales", lastRound, userName, _lstGameData).ToString("0") + "; "
                + AppCtrl.ResString("axisTitleProfit") + " " + GameModel.GetMetricAtRound("Profit", lastRound, userName, _lstGameData).ToString("0") + "; "
                + AppCtrl.ResString("axisTitleMarketShare") + " " + GameModel.GetMetricAtRound("MarketShare", lastRound, userName, _lstGameData).ToString("0.00%");
        }

        private void ShowMessageNewTechnologies(string[] technologyNames)
        {
            // Each name goes on its own line under the resource heading.
            MessageBox.Show(AppCtrl.ResString("msgNewTechnologies") + ":\n" + string.Join("\n", technologyNames),
                AppCtrl.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void SetDecisionMakingMethod(AbstractDecisionMaker decisionMaker)
        {
            // Changes only this session's decision maker; GameSettings.DecisionMakingMode, which
            // the constructor reads, is not modified here.
            _appCtrl.DecisionMaker = decisionMaker;
        }
    }
}
