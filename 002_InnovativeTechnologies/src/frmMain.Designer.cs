namespace InnovativeTechnologies
{
    public partial class frmMain
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnuGame;
        private System.Windows.Forms.ToolStripMenuItem mnuStartGame;
        private System.Windows.Forms.ToolStripMenuItem mnuContinueGame;
        private System.Windows.Forms.ToolStripMenuItem mnuStopGame;
        private System.Windows.Forms.ToolStripMenuItem mnuInitialNumber;
        private System.Windows.Forms.ToolStripMenuItem mnuSaveReports;
        private System.Windows.Forms.ToolStripMenuItem mnuViewPreviousRoundStats;
        private System.Windows.Forms.ToolStripMenuItem mnuExit;
        private System.Windows.Forms.ToolStripMenuItem mnuDecisionMaking;
        private System.Windows.Forms.ToolStripMenuItem mnuCostCharts;
        private System.Windows.Forms.ToolStripMenuItem mnuPriceCharts;
        private System.Windows.Forms.ToolStripMenuItem mnuInnovationCharts;
        private System.Windows.Forms.ToolStripMenuItem mnuLastRoundDecisionCharts;
        private System.Windows.Forms.ToolStripMenuItem mnuReports;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnStartGame;
        private System.Windows.Forms.ToolStripButton toolBtnContinueGame;
        private System.Windows.Forms.ToolStripButton btnStopGame;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripTextBox txtPrice;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripComboBox cmbxTechnology;
        private System.Windows.Forms.ToolStripButton btnAnalyzeWhatIf;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel lblRoundNumberTitle;
        private System.Windows.Forms.ToolStripStatusLabel lblRoundNumber;
        private System.Windows.Forms.ToolStripStatusLabel lblGameStatus;
        private System.Windows.Forms.ToolStripStatusLabel lblLastRoundStats;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart1;
        private System.Windows.Forms.FolderBrowserDialog dlgSaveReport;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.mnuGame = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuStartGame = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuContinueGame = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuStopGame = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuInitialNumber = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSaveReports = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewPreviousRoundStats = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDecisionMaking = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCostCharts = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPriceCharts = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuInnovationCharts = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLastRoundDecisionCharts = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuReports = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnStartGame = new System.Windows.Forms.ToolStripButton();
            this.toolBtnContinueGame = new System.Windows.Forms.ToolStripButton();
            this.btnStopGame = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.txtPrice = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.cmbxTechnology = new System.Windows.Forms.ToolStripComboBox();
            this.btnAnalyzeWhatIf = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblRoundNumberTitle = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblRoundNumber = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblGameStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblLastRoundStats = new System.Windows.Forms.ToolStripStatusLabel();
            this.chart1 = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.dlgSaveReport = new System.Windows.Forms.FolderBrowserDialog();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).BeginInit();
            this.SuspendLayout();

            // menuStrip1
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mnuGame, this.mnuDecisionMaking, this.mnuCostCharts, this.mnuPriceCharts,
                this.mnuInnovationCharts, this.mnuLastRoundDecisionCharts, this.mnuReports});
            this.menuStrip1.Name = "menuStrip1";

            // mnuGame
            this.mnuGame.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mnuStartGame, this.mnuContinueGame, this.mnuStopGame, this.mnuInitialNumber,
                this.mnuSaveReports, this.mnuViewPreviousRoundStats, this.mnuExit});
            this.mnuGame.Name = "mnuGame";
            this.mnuGame.Text = "Game";
            this.mnuStartGame.Name = "mnuStartGame";
            this.mnuStartGame.Text = "Start game";
            this.mnuStartGame.Click += new System.EventHandler(this.btnStartGame_Click);
            this.mnuContinueGame.Enabled = false;
            this.mnuContinueGame.Name = "mnuContinueGame";
            this.mnuContinueGame.Text = "Continue game";
            this.mnuContinueGame.Click += new System.EventHandler(this.button1_Click);
            this.mnuStopGame.Enabled = false;
            this.mnuStopGame.Name = "mnuStopGame";
            this.mnuStopGame.Text = "Stop game";
            this.mnuStopGame.Click += new System.EventHandler(this.btnStopGame_Click);
            this.mnuInitialNumber.Name = "mnuInitialNumber";
            this.mnuInitialNumber.Text = "Initial random number...";
            this.mnuInitialNumber.Click += new System.EventHandler(this.cmdInitialNumber_Click);
            this.mnuSaveReports.Name = "mnuSaveReports";
            this.mnuSaveReports.Text = "Save reports...";
            this.mnuSaveReports.Click += new System.EventHandler(this.mnuSaveReports_Click);
            this.mnuViewPreviousRoundStats.Name = "mnuViewPreviousRoundStats";
            this.mnuViewPreviousRoundStats.Text = "Previous round's results...";
            this.mnuViewPreviousRoundStats.Click += new System.EventHandler(this.mnuViewPreviousRoundStats_Click);
            this.mnuExit.Name = "mnuExit";
            this.mnuExit.Text = "Exit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);

            // chart and report menus: their items are made by the constructor from the chart titles
            this.mnuDecisionMaking.Name = "mnuDecisionMaking";
            this.mnuDecisionMaking.Text = "Decision making";
            this.mnuCostCharts.Name = "mnuCostCharts";
            this.mnuCostCharts.Text = "Cost charts";
            this.mnuPriceCharts.Name = "mnuPriceCharts";
            this.mnuPriceCharts.Text = "Price charts";
            this.mnuInnovationCharts.Name = "mnuInnovationCharts";
            this.mnuInnovationCharts.Text = "Innovation charts";
            this.mnuLastRoundDecisionCharts.Name = "mnuLastRoundDecisionCharts";
            this.mnuLastRoundDecisionCharts.Text = "Last round decision charts";
            this.mnuReports.Name = "mnuReports";
            this.mnuReports.Text = "Reports";

            // toolStrip1
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.btnStartGame, this.toolBtnContinueGame, this.btnStopGame, this.toolStripLabel1,
                this.txtPrice, this.toolStripLabel2, this.cmbxTechnology, this.btnAnalyzeWhatIf});
            this.toolStrip1.Name = "toolStrip1";
            this.btnStartGame.Name = "btnStartGame";
            this.btnStartGame.Text = "Start game";
            this.btnStartGame.Click += new System.EventHandler(this.btnStartGame_Click);
            this.toolBtnContinueGame.Enabled = false;
            this.toolBtnContinueGame.Name = "btnContinueGame";
            this.toolBtnContinueGame.Text = "Continue";
            this.toolBtnContinueGame.Click += new System.EventHandler(this.button1_Click);
            this.btnStopGame.Enabled = false;
            this.btnStopGame.Name = "btnStopGame";
            this.btnStopGame.Text = "Stop";
            this.btnStopGame.Click += new System.EventHandler(this.btnStopGame_Click);
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Text = "Price:";
            this.toolStripLabel1.Click += new System.EventHandler(this.toolStripLabel1_Click);
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.TextBox.MinimumSize = new System.Drawing.Size(80, 0);
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Text = "Technology:";
            this.cmbxTechnology.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxTechnology.Name = "cmbxTechnology";
            this.btnAnalyzeWhatIf.Name = "btnAnalyzeWhatIf";
            this.btnAnalyzeWhatIf.Text = "What if?";
            this.btnAnalyzeWhatIf.Click += new System.EventHandler(this.btnAnalyzeWhatIf_Click);

            // statusStrip1
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.lblRoundNumberTitle, this.lblRoundNumber, this.lblGameStatus, this.lblLastRoundStats});
            this.statusStrip1.Name = "statusStrip1";
            this.lblRoundNumberTitle.Name = "lblRoundNumberTitle";
            this.lblRoundNumberTitle.Text = "Round:";
            this.lblRoundNumber.Name = "lblRoundNumber";
            this.lblGameStatus.Name = "lblGameStatus";
            this.lblLastRoundStats.Name = "lblLastRoundStats";

            // chart1
            this.chart1.ChartAreas.Add(new System.Windows.Forms.DataVisualization.Charting.ChartArea("ChartArea1"));
            this.chart1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chart1.Name = "chart1";

            // frmMain
            this.ClientSize = new System.Drawing.Size(1000, 700);
            this.Controls.Add(this.chart1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.statusStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmMain";
            this.Text = "Innovative Technologies";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
