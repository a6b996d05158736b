namespace QuaviNor {
    partial class FormPreference {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPreference));
            this.checkBoxAlwaysOnTop = new System.Windows.Forms.CheckBox();
            this.radioButtonAlwaysAskSaveFolder = new System.Windows.Forms.RadioButton();
            this.radioButtonUseDefaultSaveFolder = new System.Windows.Forms.RadioButton();
            this.groupBoxDefaultSaveFolder = new System.Windows.Forms.GroupBox();
            this.radioButtonSaveToSameFolder = new System.Windows.Forms.RadioButton();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.textBoxDefaultSaveFolder = new System.Windows.Forms.TextBox();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.groupBoxDefaultSaveFolder.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxAlwaysOnTop
            // 
            this.checkBoxAlwaysOnTop.AutoSize = true;
            this.checkBoxAlwaysOnTop.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxAlwaysOnTop.Location = new System.Drawing.Point(31, 23);
            this.checkBoxAlwaysOnTop.Name = "checkBoxAlwaysOnTop";
            this.checkBoxAlwaysOnTop.Size = new System.Drawing.Size(98, 17);
            this.checkBoxAlwaysOnTop.TabIndex = 2;
            this.checkBoxAlwaysOnTop.Text = "Always On Top";
            this.checkBoxAlwaysOnTop.UseVisualStyleBackColor = false;
            this.checkBoxAlwaysOnTop.CheckedChanged += new System.EventHandler(this.checkBoxAlwaysOnTop_CheckedChanged);
            // 
            // radioButtonAlwaysAskSaveFolder
            // 
            this.radioButtonAlwaysAskSaveFolder.AutoSize = true;
            this.radioButtonAlwaysAskSaveFolder.Location = new System.Drawing.Point(13, 19);
            this.radioButtonAlwaysAskSaveFolder.Name = "radioButtonAlwaysAskSaveFolder";
            this.radioButtonAlwaysAskSaveFolder.Size = new System.Drawing.Size(79, 17);
            this.radioButtonAlwaysAskSaveFolder.TabIndex = 4;
            this.radioButtonAlwaysAskSaveFolder.Text = "Always Ask";
            this.radioButtonAlwaysAskSaveFolder.UseVisualStyleBackColor = true;
            this.radioButtonAlwaysAskSaveFolder.CheckedChanged += new System.EventHandler(this.radioButtonAlwaysAskSaveFolder_CheckedChanged);
            // 
            // radioButtonUseDefaultSaveFolder
            // 
            this.radioButtonUseDefaultSaveFolder.AutoSize = true;
            this.radioButtonUseDefaultSaveFolder.Location = new System.Drawing.Point(13, 64);
            this.radioButtonUseDefaultSaveFolder.Name = "radioButtonUseDefaultSaveFolder";
            this.radioButtonUseDefaultSaveFolder.Size = new System.Drawing.Size(141, 17);
            this.radioButtonUseDefaultSaveFolder.TabIndex = 5;
            this.radioButtonUseDefaultSaveFolder.TabStop = true;
            this.radioButtonUseDefaultSaveFolder.Text = "Use Default Save Folder";
            this.radioButtonUseDefaultSaveFolder.UseVisualStyleBackColor = true;
            this.radioButtonUseDefaultSaveFolder.CheckedChanged += new System.EventHandler(this.radioButtonUseDefaultSaveFolder_CheckedChanged);
            // 
            // groupBoxDefaultSaveFolder
            // 
            this.groupBoxDefaultSaveFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxDefaultSaveFolder.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxDefaultSaveFolder.Controls.Add(this.radioButtonSaveToSameFolder);
            this.groupBoxDefaultSaveFolder.Controls.Add(this.buttonBrowse);
            this.groupBoxDefaultSaveFolder.Controls.Add(this.textBoxDefaultSaveFolder);
            this.groupBoxDefaultSaveFolder.Controls.Add(this.radioButtonAlwaysAskSaveFolder);
            this.groupBoxDefaultSaveFolder.Controls.Add(this.radioButtonUseDefaultSaveFolder);
            this.groupBoxDefaultSaveFolder.Location = new System.Drawing.Point(18, 71);
            this.groupBoxDefaultSaveFolder.Name = "groupBoxDefaultSaveFolder";
            this.groupBoxDefaultSaveFolder.Size = new System.Drawing.Size(326, 127);
            this.groupBoxDefaultSaveFolder.TabIndex = 6;
            this.groupBoxDefaultSaveFolder.TabStop = false;
            this.groupBoxDefaultSaveFolder.Text = "File Save  Option";
            // 
            // radioButtonSaveToSameFolder
            // 
            this.radioButtonSaveToSameFolder.AutoSize = true;
            this.radioButtonSaveToSameFolder.Location = new System.Drawing.Point(13, 42);
            this.radioButtonSaveToSameFolder.Name = "radioButtonSaveToSameFolder";
            this.radioButtonSaveToSameFolder.Size = new System.Drawing.Size(150, 17);
            this.radioButtonSaveToSameFolder.TabIndex = 9;
            this.radioButtonSaveToSameFolder.TabStop = true;
            this.radioButtonSaveToSameFolder.Text = "Use Same Folder As Open";
            this.radioButtonSaveToSameFolder.UseVisualStyleBackColor = true;
            this.radioButtonSaveToSameFolder.CheckedChanged += new System.EventHandler(this.radioButtonSaveToSameFolder_CheckedChanged);
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBrowse.Location = new System.Drawing.Point(257, 87);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(63, 23);
            this.buttonBrowse.TabIndex = 1;
            this.buttonBrowse.Text = "...";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // textBoxDefaultSaveFolder
            // 
            this.textBoxDefaultSaveFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxDefaultSaveFolder.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxDefaultSaveFolder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxDefaultSaveFolder.Location = new System.Drawing.Point(13, 90);
            this.textBoxDefaultSaveFolder.Name = "textBoxDefaultSaveFolder";
            this.textBoxDefaultSaveFolder.ReadOnly = true;
            this.textBoxDefaultSaveFolder.Size = new System.Drawing.Size(238, 20);
            this.textBoxDefaultSaveFolder.TabIndex = 0;
            // 
            // buttonHelp
            // 
            this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonHelp.Location = new System.Drawing.Point(269, 214);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(75, 23);
            this.buttonHelp.TabIndex = 7;
            this.buttonHelp.Text = "Help";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // FormPreference
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(362, 256);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.groupBoxDefaultSaveFolder);
            this.Controls.Add(this.checkBoxAlwaysOnTop);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(5000, 290);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(370, 290);
            this.Name = "FormPreference";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Preferences";
            this.TopMost = true;
            this.groupBoxDefaultSaveFolder.ResumeLayout(false);
            this.groupBoxDefaultSaveFolder.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox checkBoxAlwaysOnTop;
        private System.Windows.Forms.RadioButton radioButtonAlwaysAskSaveFolder;
        private System.Windows.Forms.RadioButton radioButtonUseDefaultSaveFolder;
        private System.Windows.Forms.GroupBox groupBoxDefaultSaveFolder;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.TextBox textBoxDefaultSaveFolder;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.RadioButton radioButtonSaveToSameFolder;
        private System.Windows.Forms.Button buttonHelp;
    }
}
