/*
 * Runs one vocal-removed save and keeps the dialog up until it ends. Showing the form sets
 * "bSaving" and starts a VRSave, whose update and done events are passed through BeginInvoke to
 * OnUpdate and OnDone on the form's thread. Cancelling only sets "saveCancelTrueFalse"; the form
 * closes from OnDone, with Cancel or OK depending on whether a cancel came first.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace QuaviNor
{
	/// <summary>
	/// Saves "OpenFileName" to "SaveFileName" with the vocals removed, through a VRSave, and shows
	/// its progress. Closes with OK when the save finished, and with Cancel when it was cancelled.
	/// </summary>
	public class FormSave : Form
	{
		private YProfile profile;
		private VRSave vrSave;
		private bool done;
		private bool cancelled;

		private System.Windows.Forms.Label labelFile;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Button buttonCancel;

		public FormSave(YProfile profile)
		{
			this.profile = profile;
			InitializeComponent();
			this.Text = Application.ProductName;
			labelFile.Text = "Saving " + Path.GetFileName(profile.GetString("SaveFileName"));
		}

		private void FormSave_Shown(object sender, EventArgs e)
		{
			// CookerStream removes the vocals whenever "bSaving" holds.
			profile.WriteBool("bSaving", true);
			vrSave = new VRSave(profile);
			vrSave.Notify_Save_Update_Event += new EventHandler(vrSave_Notify_Save_Update_Event);
			vrSave.Notify_Save_Done_Event += new EventHandler(vrSave_Notify_Save_Done_Event);
			vrSave.Start();
		}

		private void vrSave_Notify_Save_Update_Event(object sender, EventArgs e)
		{
			if (IsDisposed) return;
			try
			{
				this.BeginInvoke(new EventDelegate(OnUpdate), new Object[] { 0, 0, 0 });
			}
			catch (Exception) { };
		}

		private void OnUpdate(long p1, long p2, long p3)
		{
			// ProgressBar.Value throws outside its 0..100 range, so the stored percentage is
			// clamped; a missing key reads as 0.
			progressBar.Value = Math.Max(0, Math.Min(100, profile.GetInt("SaveProgressPercentage", 0)));
		}

		private void vrSave_Notify_Save_Done_Event(object sender, EventArgs e)
		{
			// Cleared before the IsDisposed check, so the flag is reset even when the form is
			// already gone.
			profile.WriteBool("bSaving", false);
			if (IsDisposed) return;
			try
			{
				this.BeginInvoke(new EventDelegate(OnDone), new Object[] { 0, 0, 0 });
			}
			catch (Exception) { };
		}

		private void OnDone(long p1, long p2, long p3)
		{
			// Set before Close so that FormClosing lets this close through instead of turning it
			// into a cancel request.
			done = true;
			this.DialogResult = cancelled ? DialogResult.Cancel : DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Ends CookerStream's reads and so the save; the form closes when VRSave is done.
		/// </summary>
		private void Cancel()
		{
			cancelled = true;
			// Disabled so the cancel request is not sent again from the button.
			buttonCancel.Enabled = false;
			profile.WriteBool("saveCancelTrueFalse", true);
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			Cancel();
		}

		private void FormSave_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (done || vrSave == null)
				return;
			// While the save runs, closing the window only asks for a cancel, and the form stays
			// open until OnDone closes it.
			Cancel();
			e.Cancel = true;
		}

		private void InitializeComponent()
		{
			this.labelFile = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// labelFile
			//
			this.labelFile.AutoEllipsis = true;
			this.labelFile.Location = new System.Drawing.Point(12, 12);
			this.labelFile.Name = "labelFile";
			this.labelFile.Size = new System.Drawing.Size(296, 18);
			this.labelFile.TabIndex = 0;
			//
			// progressBar
			//
			this.progressBar.Location = new System.Drawing.Point(12, 34);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(296, 20);
			this.progressBar.TabIndex = 1;
			//
			// buttonCancel
			//
			this.buttonCancel.Location = new System.Drawing.Point(233, 62);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			//
			// FormSave
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(320, 95);
			this.Controls.Add(this.labelFile);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormSave";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Shown += new System.EventHandler(this.FormSave_Shown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSave_FormClosing);
			this.ResumeLayout(false);
		}
	}
}
