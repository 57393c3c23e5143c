/*
 * Lets the user pick which game summary reports to write and a folder to put them in, then hands
 * the work to AppCtrl. The round numbers are read from AppCtrl.GameData once, when the form is
 * built, and Load lists them in the combo box. The two check boxes set private flags and enable
 * the generate button. The button's click handler reads those flags to decide which CSV files to
 * write.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Linq;

namespace InnovativeTechnologies
{

    /// <summary>
    /// Пользователь указывает место для сохранения отчетов об 
    /// игре. 
    /// </summary>
    public partial class frmSaveReport : Form
    {


        #region Поля

        /// <summary>
        /// A copy of each round's RoundNumber, taken in the constructor, so rounds added to
        /// GameData after the form is created are not offered in the combo box.
        /// </summary>
        private int[] _arrRoundNumbers;

        /// <summary>
        /// These flags mirror the two check boxes and are updated only by their CheckedChanged
        /// handlers; the generate button reads them instead of the controls.
        /// </summary>
        private bool _isGenerateTotalRptAllRounds;
        private bool _isGenerateTotalRptSingleRound;

        #endregion



        #region Конструкторы

        public frmSaveReport()
        {
            InitializeComponent();
            _arrRoundNumbers = GetRoundNumbers();
        }

        #endregion



        #region Методы (обработчики событий)

        private void btnGenerateReports_Click(object sender, EventArgs e)
        {
            // Nothing is written unless the user confirms a folder in the dialog.
            DialogResult result = fbdSelectReportsFolder.ShowDialog();
            if (result == DialogResult.OK)
            {
                string selectedDirectory = Path.GetFullPath(fbdSelectReportsFolder.SelectedPath);
                string reportFile, msg;


                // The two report blocks are independent, so with both boxes checked a single click
                // writes both files into the same folder and shows two messages.
                if (_isGenerateTotalRptAllRounds)
                {
                    //Генерировать отчет за все раунды
                    reportFile = selectedDirectory + @"\RptGameSummary_AllRounds.csv";
                    AppCtrl.SaveTotalRptAllRounds(reportFile, AppCtrl.GameData);

                    // The upper bound is the RoundNumber of the last GameData entry; with rounds
                    // 1, 2 and 3 stored, the message reads "с 1 по 3".
                    msg = "Создан отчет о деятельности всех игроков за все сыгранные раунды с 1 по " +
                        AppCtrl.GameData.Last().RoundNumber.ToString() + "!";

                    MessageBox.Show(msg, AppCtrl.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }


                // If the single-round box is checked but no round is selected, this block is
                // skipped and no message is shown.
                if (_isGenerateTotalRptSingleRound && cmbxRounds.SelectedItem != null)
                {
                    //Генерировать отчет за конкретный из раундов
                    int roundNumber;
                    // The combo box items are the ints added in Load, so this yields the round
                    // number; for round 2, the file is RptGameSummary_Round2.csv.
                    roundNumber = Convert.ToInt32(cmbxRounds.SelectedItem);
                    reportFile = selectedDirectory + @"\RptGameSummary_Round"
                        + roundNumber.ToString() + ".csv";
                    AppCtrl.SaveTotalRptSingleRound(reportFile, roundNumber, AppCtrl.GameData);

                    msg = "Создан отчет о деятельности всех игроков за раунд " + roundNumber.ToString() + "!";

                    MessageBox.Show(msg, AppCtrl.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        private void frmSaveReport_Load(object sender, EventArgs e)
        {
            // Clearing both boxes and disabling the button means the user must choose a report
            // type before anything can be generated.
            chkGenerateReportAllRounds.Checked = false;
            chkGenerateReportSingleRound.Checked = false;

            btnGenerateReports.Enabled = false;

            //Показать номера раундов в ComboBox'e
            int noOfRnds = _arrRoundNumbers.Length;
            for (int i = 0; i < noOfRnds; i++)
            {
                cmbxRounds.Items.Add(_arrRoundNumbers[i]);
            }


            // The folder dialog starts in a fixed subfolder of the user's personal documents
            // folder.
            string sPersonalFolderPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            fbdSelectReportsFolder.SelectedPath = sPersonalFolderPath + @"\InnovationLifecycleManagementGame";


        }

        /// <summary>
        /// Если пользователем был выбран тип отчета, генерация которого была поддержана разработчиком,
        /// то включить командную кнопку на создание таких отчетов. В противном случае командная кнопка
        /// генерации отчетов будет отключена;
        /// </summary>
        private void chkGenerateReportAllRounds_CheckedChanged(object sender, EventArgs e)
        {
            // The button stays enabled while at least one box is checked; clearing this box
            // disables it only if the other box is also clear.
            if (chkGenerateReportAllRounds.Checked == true)
            {
                _isGenerateTotalRptAllRounds = true;
                btnGenerateReports.Enabled = true;
            }
            else
            {
                _isGenerateTotalRptAllRounds = false;
                if (chkGenerateReportSingleRound.Checked == false)
                { btnGenerateReports.Enabled = false; }
            }
        }

        /// <summary>
        /// Если пользователем был выбран тип отчета, генерация которого была поддержана разработчиком,
        /// то включить командную кнопку на создание таких отчетов. В противном случае командная кнопка
        /// генерации отчетов будет отключена;
        /// </summary>
        private void chkGenerateReportSingleRound_CheckedChanged(object sender, EventArgs e)
        {
            if (chkGenerateReportSingleRound.Checked == true)
            {
                _isGenerateTotalRptSingleRound = true;
                btnGenerateReports.Enabled = true;
            }
            else
            {
                _isGenerateTotalRptSingleRound = false;
                if (chkGenerateReportAllRounds.Checked == false)
                { btnGenerateReports.Enabled = false; }
            }
        }

        #endregion



        #region Методы (вспомогательные)

        private int[] GetRoundNumbers()
        {
            // The array keeps GameData's order; an empty GameData yields an empty array and an
            // empty combo box.
            int noOfRnds = AppCtrl.GameData.Count;
            int[] arrRoundNumbers = new int[noOfRnds];
            for (int i = 0; i < noOfRnds; i++)
            {
                arrRoundNumbers[i] = AppCtrl.GameData[i].RoundNumber;
            }

            return arrRoundNumbers;
        }

        #endregion


    }

}
