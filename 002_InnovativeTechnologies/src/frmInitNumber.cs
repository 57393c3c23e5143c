/*
 * Dialog whose OK button passes an integer from its text box to ChangeRandomSequenceSeed with the
 * settings file path, then closes.
 */
using System;
using System.Windows.Forms;

namespace InnovativeTechnologies
{
    public partial class frmInitNumber : Form
    {
        public frmInitNumber()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            int randomSeed = Settings.GameSettings.RandomSequenceSeed;

            // Empty text keeps the current seed; unparsable text returns early, leaving the dialog
            // open.
            if (txtInitNumber.Text != "" && !int.TryParse(txtInitNumber.Text, out randomSeed)) return;

            Settings.GameSettings.ChangeRandomSequenceSeed(AppCtrl.SettingsFilePath, randomSeed);

            Close();
        }
        
    }
}
