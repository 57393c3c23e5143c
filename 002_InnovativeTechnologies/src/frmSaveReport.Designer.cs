namespace InnovativeTechnologies
{
    public partial class frmSaveReport
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cmbxRounds;
        private System.Windows.Forms.CheckBox chkGenerateReportSingleRound;
        private System.Windows.Forms.CheckBox chkGenerateReportAllRounds;
        private System.Windows.Forms.Button btnGenerateReports;
        private System.Windows.Forms.FolderBrowserDialog fbdSelectReportsFolder;
        private System.Windows.Forms.Button btnCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkGenerateReportAllRounds = new System.Windows.Forms.CheckBox();
            this.chkGenerateReportSingleRound = new System.Windows.Forms.CheckBox();
            this.cmbxRounds = new System.Windows.Forms.ComboBox();
            this.btnGenerateReports = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.fbdSelectReportsFolder = new System.Windows.Forms.FolderBrowserDialog();

            this.groupBox1.SuspendLayout();
            this.SuspendLayout();

            // groupBox1
            this.groupBox1.Controls.Add(this.cmbxRounds);
            this.groupBox1.Controls.Add(this.chkGenerateReportSingleRound);
            this.groupBox1.Controls.Add(this.chkGenerateReportAllRounds);
            this.groupBox1.Location = new System.Drawing.Point(13, 13);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(345, 133);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Тип создаваемого отчета";

            // chkGenerateReportAllRounds
            this.chkGenerateReportAllRounds.AutoSize = true;
            this.chkGenerateReportAllRounds.Location = new System.Drawing.Point(7, 40);
            this.chkGenerateReportAllRounds.Name = "chkGenerateReportAllRounds";
            this.chkGenerateReportAllRounds.Size = new System.Drawing.Size(225, 17);
            this.chkGenerateReportAllRounds.TabIndex = 0;
            this.chkGenerateReportAllRounds.Text = "Создать отчет об итогах за все раунды";
            this.chkGenerateReportAllRounds.UseVisualStyleBackColor = true;
            this.chkGenerateReportAllRounds.CheckedChanged += new System.EventHandler(this.chkGenerateReportAllRounds_CheckedChanged);

            // chkGenerateReportSingleRound
            this.chkGenerateReportSingleRound.AutoSize = true;
            this.chkGenerateReportSingleRound.Location = new System.Drawing.Point(7, 76);
            this.chkGenerateReportSingleRound.Name = "chkGenerateReportSingleRound";
            this.chkGenerateReportSingleRound.Size = new System.Drawing.Size(199, 17);
            this.chkGenerateReportSingleRound.TabIndex = 0;
            this.chkGenerateReportSingleRound.Text = "Создать отчет об итогах за раунд:";
            this.chkGenerateReportSingleRound.UseVisualStyleBackColor = true;
            this.chkGenerateReportSingleRound.CheckedChanged += new System.EventHandler(this.chkGenerateReportSingleRound_CheckedChanged);

            // cmbxRounds
            this.cmbxRounds.FormattingEnabled = true;
            this.cmbxRounds.Location = new System.Drawing.Point(212, 72);
            this.cmbxRounds.Name = "cmbxRounds";
            this.cmbxRounds.Size = new System.Drawing.Size(67, 21);
            this.cmbxRounds.TabIndex = 1;

            // btnGenerateReports
            this.btnGenerateReports.Location = new System.Drawing.Point(77, 152);
            this.btnGenerateReports.Name = "btnGenerateReports";
            this.btnGenerateReports.Size = new System.Drawing.Size(134, 23);
            this.btnGenerateReports.TabIndex = 2;
            this.btnGenerateReports.Text = "Создать отчеты";
            this.btnGenerateReports.UseVisualStyleBackColor = true;
            this.btnGenerateReports.Click += new System.EventHandler(this.btnGenerateReports_Click);

            // btnCancel
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(217, 152);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.UseVisualStyleBackColor = true;

            // frmSaveReport
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(370, 188);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnGenerateReports);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSaveReport";
            this.Text = "Создать отчет";
            this.Load += new System.EventHandler(this.frmSaveReport_Load);

            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
