/*
 * Shows the results of the round before the current one in a details list, with one row per answer
 * whose Type is "Player", holding the player name, technology name and every metric value. The
 * metric columns come from the first answer's metric list, and each row looks up those same names.
 * If no round record matches, only the window title is set, and the list stays empty with no
 * columns.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GameModelLib;

namespace InnovativeTechnologies
{
    /// <summary>
    /// Every player's results of the previous round
    /// </summary>
    public partial class frmPreviousRoundStats : Form
    {
        private ListView lvwRoundStats;
        private Button btnClose;

        public frmPreviousRoundStats()
        {
            InitializeComponent();

            // For example, current round 3 shows the stored record for round 2.
            int prevRoundNumber = AppCtrl.CurrentRoundNumber - 1;
            RoundStats roundStats = AppCtrl.GameData.FirstOrDefault(round => round.RoundNumber == prevRoundNumber);
            this.Text = AppCtrl.ResString("annSummaryTextRound") + " " + prevRoundNumber.ToString();
            if (roundStats == null)
                return;

            lvwRoundStats.Columns.Add(AppCtrl.ResString("rptColHdrPlayer"), 120);
            lvwRoundStats.Columns.Add(AppCtrl.ResString("rptColHdrTechnology"), 120);
            // Column order follows the first answer in the round, whatever its Type, and each row
            // must carry a metric of every one of these names.
            string[] metricNames = roundStats.PlayerAnswers[0].Metrics.Select(metric => metric.MetricName).ToArray();
            foreach (string metricName in metricNames)
                lvwRoundStats.Columns.Add(metricName, 90);

            foreach (PlayerAnswer answer in roundStats.PlayerAnswers.Where(ans => ans.Type == "Player"))
            {
                ListViewItem item = lvwRoundStats.Items.Add(answer.PlayerName);
                // An answer without a technology gets an empty cell, so the metric cells stay
                // aligned with their columns.
                item.SubItems.Add(answer.PlayerTechnology == null ? "" : answer.PlayerTechnology.Name);
                // With format "0.##", 12.345 shows as "12.35" and 4.0 as "4".
                foreach (string metricName in metricNames)
                    item.SubItems.Add(answer[metricName].MetricValue.ToString("0.##"));
            }
        }

        private void InitializeComponent()
        {
            this.lvwRoundStats = new System.Windows.Forms.ListView();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();

            // lvwRoundStats
            this.lvwRoundStats.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvwRoundStats.FullRowSelect = true;
            this.lvwRoundStats.Name = "lvwRoundStats";
            this.lvwRoundStats.View = System.Windows.Forms.View.Details;

            // btnClose
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnClose.Name = "btnClose";
            this.btnClose.Text = "OK";

            // frmPreviousRoundStats
            this.AcceptButton = this.btnClose;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(900, 220);
            this.Controls.Add(this.lvwRoundStats);
            this.Controls.Add(this.btnClose);
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.Name = "frmPreviousRoundStats";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
