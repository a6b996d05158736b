/*
 * Shows a preferences dialog that loads its control states from the YProfile passed to the
 * constructor and writes each user change back to it. While InitPreference fills the controls, the
 * bDefault flag makes every change handler return early, so loading writes nothing back.
 * Afterwards each handler stores its own key. The three save-folder options are kept mutually
 * exclusive in the profile, and the folder path is saved only through the browse dialog.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace QuaviNor {
    public partial class FormPreference : Form {
        YProfile profile;

        public FormPreference(YProfile profile) {
            this.profile = profile;
            InitializeComponent();
            // Must follow InitializeComponent, because the controls it sets do not exist before
            // that call.
            InitPreference();
        }

        #region InitPref

        /// <summary>
        /// True while controls are being loaded from the profile, so the CheckedChanged events
        /// raised by those assignments are ignored.
        /// </summary>
        bool bDefault = true;
        void InitPreference() {
            bDefault = true;
            checkBoxAlwaysOnTop.Checked = profile.GetBool("checkBoxAlwaysOnTop", false);
            radioButtonAlwaysAskSaveFolder.Checked = profile.GetBool("radioButtonAlwaysAskSaveFolder", true);
            radioButtonSaveToSameFolder.Checked = profile.GetBool("radioButtonSaveToSameFolder", false);
            radioButtonUseDefaultSaveFolder.Checked = profile.GetBool("radioButtonUseDefaultSaveFolder", false);
            // The folder box and browse button are enabled only while the default-folder option is
            // chosen.
            textBoxDefaultSaveFolder.Enabled = radioButtonUseDefaultSaveFolder.Checked;
            buttonBrowse.Enabled = textBoxDefaultSaveFolder.Enabled;

            string dMyDoc = profile.GetString("dMyDoc");
            // When no folder has been saved, the "dMyDoc" value is used as the fallback.
            textBoxDefaultSaveFolder.Text = profile.GetString("textBoxDefaultSaveFolder", dMyDoc);

            // Cleared only after loading ends, so later changes by the user are saved.
            bDefault = false;
        }
        #endregion

        private void checkBoxAlwaysOnTop_CheckedChanged(object sender, EventArgs e) {
            if (bDefault) return;
            
            profile.WriteBool("checkBoxAlwaysOnTop", checkBoxAlwaysOnTop.Checked);
            // Only this preference sends the notify event; the save-folder keys are written
            // without one.
            profile.SendNotifyEvent();
        }

        private void radioButtonSaveToSameFolder_CheckedChanged(object sender, EventArgs e) {
            if (bDefault) return;

            profile.WriteBool("radioButtonSaveToSameFolder", radioButtonSaveToSameFolder.Checked);
            // Unchecking a sibling that was checked raises its own handler, which then writes
            // false under that sibling's key.
            if (radioButtonSaveToSameFolder.Checked) {
                radioButtonAlwaysAskSaveFolder.Checked = false;
                radioButtonUseDefaultSaveFolder.Checked = false;
            }
        }

        private void radioButtonAlwaysAskSaveFolder_CheckedChanged(object sender, EventArgs e) {
            if (bDefault) return;

            profile.WriteBool("radioButtonAlwaysAskSaveFolder", radioButtonAlwaysAskSaveFolder.Checked);
            if (radioButtonAlwaysAskSaveFolder.Checked) {
                radioButtonSaveToSameFolder.Checked = false;
                radioButtonUseDefaultSaveFolder.Checked = false;
            }
        }

        private void radioButtonUseDefaultSaveFolder_CheckedChanged(object sender, EventArgs e) {
            if (bDefault) return;
            
            profile.WriteBool("radioButtonUseDefaultSaveFolder", radioButtonUseDefaultSaveFolder.Checked);
            textBoxDefaultSaveFolder.Enabled = radioButtonUseDefaultSaveFolder.Checked;
            buttonBrowse.Enabled = textBoxDefaultSaveFolder.Enabled;
            if (radioButtonUseDefaultSaveFolder.Checked) {
                radioButtonSaveToSameFolder.Checked = false;
                radioButtonAlwaysAskSaveFolder.Checked = false;
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e) {
            System.Diagnostics.Process.Start("http://www.quavinor.example/");
        }

        private void buttonBrowse_Click(object sender, EventArgs e) {
            BrowseForSaveFolder();
        }

        private void BrowseForSaveFolder() {
            folderBrowserDialog1.Description = "Select A Folder";
            // On Cancel, the text box and the profile stay unchanged.
            if (DialogResult.OK == folderBrowserDialog1.ShowDialog()) {
                textBoxDefaultSaveFolder.Text = folderBrowserDialog1.SelectedPath;
                profile.WriteString("textBoxDefaultSaveFolder", textBoxDefaultSaveFolder.Text);
            }
        }
    }
}
