/*
 * Dialog that collects an email address and a four-group license key and saves both to a YProfile
 * under the global names "sEmail" and "sKey". The constructor fills the fields from the profile.
 * The hidden-looking textBoxKey is where a whole key can be typed or pasted: its TextChanged
 * handler strips dashes and spaces and spreads the text across the four 4-character boxes.
 * DoRegister joins the boxes back with dashes and writes them to the profile. Saving happens
 * either from the OK button or from the prompt shown once 16 or more characters are entered.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace QuaviNor.GUI
{
	/// <summary>
	/// Summary description for FormReg.
	/// </summary>
	public class FormReg : System.Windows.Forms.Form
	{
		/// <summary>
		/// Source and sink of the stored email and key; it is read in the constructor and in
		/// textBoxKey_TextChanged, and written in DoRegister.
		/// </summary>
		private YProfile profile;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxEmail;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBoxKey1;
		private System.Windows.Forms.TextBox textBoxKey2;
		private System.Windows.Forms.TextBox textBoxKey3;
		private System.Windows.Forms.TextBox textBoxKey4;
		private string sEmail=string.Empty;
		private string sKey=string.Empty;

		public FormReg(YProfile profile)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.profile=profile;
			this.textBoxEmail.Text=this.sEmail=profile.GetStringGlobal("sEmail");
			this.sKey=profile.GetStringGlobal("sKey");
			string[] plits;
			// Only a stored key that splits into exactly four dash-separated parts fills the
			// boxes; any other shape, including an empty string (one part), leaves them blank.
			plits=this.sKey.Split(new char[]{'-'});
			if(plits.Length==4)
			{
				this.textBoxKey1.Text=plits[0];
				this.textBoxKey2.Text=plits[1];
				this.textBoxKey3.Text=plits[2];
				this.textBoxKey4.Text=plits[3];
			}
			else
			{
				this.textBoxKey1.Text="";
				this.textBoxKey2.Text="";
				this.textBoxKey3.Text="";
				this.textBoxKey4.Text="";
			}
		}

		/// <summary>
		/// buttonOK has DialogResult set to OK, so the dialog closes after the click once
		/// DoRegister has saved.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			this.DoRegister();
		}
		/// <summary>
		/// Each group is trimmed before joining, so boxes holding "AB ", "CD", "", "EF" are stored
		/// as "AB-CD--EF". StoreProfile is called after both writes, so the two values are
		/// persisted together.
		/// </summary>
		private void DoRegister()
		{
			this.sEmail=this.textBoxEmail.Text.Trim();
			this.sKey=string.Format("{0}-{1}-{2}-{3}",
				this.textBoxKey1.Text.Trim(),
				this.textBoxKey2.Text.Trim(),
				this.textBoxKey3.Text.Trim(),
				this.textBoxKey4.Text.Trim());
			this.profile.WriteStringGlobal("sEmail",this.sEmail);
			this.profile.WriteStringGlobal("sKey",this.sKey);
			this.profile.StoreProfile();
		}
		/// <summary>
		/// These KeyUp handlers move focus on to the next box, and from the last box to OK, once a
		/// group holds 4 non-blank characters.
		/// </summary>
		private void textBoxKey1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(this.textBoxKey1.Text.Trim().Length==4)
			{
				this.textBoxKey2.Focus();
			}
		}

		private void textBoxKey2_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(this.textBoxKey2.Text.Trim().Length==4)
			{
				this.textBoxKey3.Focus();
			}
		}

		private void textBoxKey3_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(this.textBoxKey3.Text.Trim().Length==4)
			{
				this.textBoxKey4.Focus();
			}
		}

		private void textBoxKey4_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(this.textBoxKey4.Text.Trim().Length==4)
			{
				this.buttonOK.Focus();
			}
		}

		private void FormReg_Load(object sender, System.EventArgs e)
		{
			this.textBoxEmail.Focus();
		}

		/// <summary>
		/// Pressing Enter in the email box moves focus to the first key group.
		/// </summary>
		private void textBoxEmail_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(e.KeyChar=='\r')
			{
				this.textBoxKey1.Focus();
			}
		}

		/// <summary>
		/// Handles the single free-entry key box and keeps the four group boxes in step with its
		/// contents.
		/// </summary>
		private void textBoxKey_TextChanged(object sender, System.EventArgs e)
		{
			string key=this.textBoxKey.Text;
			key=key.Trim();
			key=key.Replace("-","");
			// Text made only of dashes or spaces counts as empty. The saved key is then restored,
			// and the group boxes are hidden when no valid saved key exists.
			if(key.Length==0)
			{
				this.textBoxKey.Text="";
				this.sKey=this.profile.GetStringGlobal("sKey");
				string[] plits;
				plits=this.sKey.Split(new char[]{'-'});
				if(plits.Length==4)
				{
					this.textBoxKey1.Text=plits[0];
					this.textBoxKey2.Text=plits[1];
					this.textBoxKey3.Text=plits[2];
					this.textBoxKey4.Text=plits[3];
					this.textBoxKey1.Visible = true;
					this.textBoxKey2.Visible = true;
					this.textBoxKey3.Visible = true;
					this.textBoxKey4.Visible = true;
				}
				else
				{
					this.textBoxKey1.Text="";
					this.textBoxKey2.Text="";
					this.textBoxKey3.Text="";
					this.textBoxKey4.Text="";
					this.textBoxKey1.Visible = false;
					this.textBoxKey2.Visible = false;
					this.textBoxKey3.Visible = false;
					this.textBoxKey4.Visible = false;
				}
			}
			else
			{
				this.textBoxKey1.Visible = true;
				this.textBoxKey2.Visible = true;
				this.textBoxKey3.Visible = true;
				this.textBoxKey4.Visible = true;
			}
			try
			{
				// Each character index i moves into one group. For "ABCD12", i=1..4 sets box1 to
				// "A" through "ABCD" and clears boxes 2–4 at i=4, then i=5..6 sets box2 to "1" and
				// "12". Characters after the 16th are ignored.
				for(int i=1;i<=key.Length;i++)
				{
					if(i==1)
					{
						this.textBoxKey1.Text="";
						this.textBoxKey2.Text="";
						this.textBoxKey3.Text="";
						this.textBoxKey4.Text="";
					}
					if(i<=4)
					{
						this.textBoxKey1.Text=key.Substring(0,i);
					}
					if(i==4)
					{
						this.textBoxKey2.Text="";
						this.textBoxKey3.Text="";
						this.textBoxKey4.Text="";
					}
					if(i>4 && i<=8)
					{
						this.textBoxKey2.Text=key.Substring(4,i-4);
					}
					if(i==8)
					{
						this.textBoxKey3.Text="";
						this.textBoxKey4.Text="";
					}
					if(i>8 && i<=12)
					{
						this.textBoxKey3.Text=key.Substring(8,i-8);
					}
					if(i==13)
					{
						this.textBoxKey4.Text="";
					}
					if(i>12 && i<=16)
					{
						this.textBoxKey4.Text=key.Substring(12,i-12);
					}
				}
			}
			catch(System.ArgumentOutOfRangeException)
			{
			}
			catch(System.Exception)
			{
			}
			// At 16 or more characters all four groups are full, so the user is asked whether to
			// save the assembled key.
			if(key.Length>=16)
			{
				string test=string.Format("{0}-{1}-{2}-{3}",
					this.textBoxKey1.Text.Trim(),
					this.textBoxKey2.Text.Trim(),
					this.textBoxKey3.Text.Trim(),
					this.textBoxKey4.Text.Trim());
				string msg=string.Format("Would you like to validate this key?\n{0}",test);
				DialogResult dr;
				dr = MessageBox.Show(msg,
					"License Key Modified",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question);
				if(DialogResult.Yes==dr)
				{
					this.DoRegister();
					// Clearing textBoxKey runs this handler again with empty text. That reload
					// picks up the key DoRegister has just stored, and setting DialogResult then
					// closes the dialog.
					this.textBoxKey.Text="";
					this.DialogResult = DialogResult.OK;
				}
				else
				{
					// On No, the saved key is put back into the groups, so the typed key is
					// discarded.
					this.textBoxKey.Text="";
					test=this.profile.GetStringGlobal("sKey");
					string[] plits;
					plits=test.Split(new char[]{'-'});
					if(plits.Length==4)
					{
						this.textBoxKey1.Text=plits[0];
						this.textBoxKey2.Text=plits[1];
						this.textBoxKey3.Text=plits[2];
						this.textBoxKey4.Text=plits[3];
						this.textBoxKey1.Visible = true;
						this.textBoxKey2.Visible = true;
						this.textBoxKey3.Visible = true;
						this.textBoxKey4.Visible = true;
					}
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private System.Windows.Forms.TextBox textBoxKey;
		/// <summary>
		/// Creates the controls and wires their events. The four group boxes are created disabled
		/// and left out of tab order, and textBoxKey shares TabIndex 2 with textBoxKey1.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuaviNor.GUI.FormReg));
			this.buttonOK = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxEmail = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxKey1 = new System.Windows.Forms.TextBox();
			this.textBoxKey2 = new System.Windows.Forms.TextBox();
			this.textBoxKey3 = new System.Windows.Forms.TextBox();
			this.textBoxKey4 = new System.Windows.Forms.TextBox();
			this.textBoxKey = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonOK.BackgroundImage")));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(27, 145);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(206, 23);
			this.buttonOK.TabIndex = 6;
			this.buttonOK.Text = "Validate Email and License Key";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Location = new System.Drawing.Point(24, 18);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(79, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "Email Address :";
			// 
			// textBoxEmail
			// 
			this.textBoxEmail.BackColor = System.Drawing.Color.White;
			this.textBoxEmail.Location = new System.Drawing.Point(27, 34);
			this.textBoxEmail.Name = "textBoxEmail";
			this.textBoxEmail.Size = new System.Drawing.Size(206, 20);
			this.textBoxEmail.TabIndex = 1;
			this.textBoxEmail.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxEmail_KeyPress);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.Location = new System.Drawing.Point(24, 57);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(71, 13);
			this.label3.TabIndex = 7;
			this.label3.Text = "License Key :";
			// 
			// textBoxKey1
			// 
			this.textBoxKey1.BackColor = System.Drawing.Color.LightBlue;
			this.textBoxKey1.Enabled = false;
			this.textBoxKey1.Location = new System.Drawing.Point(27, 99);
			this.textBoxKey1.MaxLength = 4;
			this.textBoxKey1.Name = "textBoxKey1";
			this.textBoxKey1.Size = new System.Drawing.Size(47, 20);
			this.textBoxKey1.TabIndex = 2;
			this.textBoxKey1.TabStop = false;
			this.textBoxKey1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.textBoxKey1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxKey1_KeyUp);
			// 
			// textBoxKey2
			// 
			this.textBoxKey2.BackColor = System.Drawing.Color.LightBlue;
			this.textBoxKey2.Enabled = false;
			this.textBoxKey2.Location = new System.Drawing.Point(80, 99);
			this.textBoxKey2.Name = "textBoxKey2";
			this.textBoxKey2.Size = new System.Drawing.Size(47, 20);
			this.textBoxKey2.TabIndex = 3;
			this.textBoxKey2.TabStop = false;
			this.textBoxKey2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.textBoxKey2.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxKey2_KeyUp);
			// 
			// textBoxKey3
			// 
			this.textBoxKey3.BackColor = System.Drawing.Color.LightBlue;
			this.textBoxKey3.Enabled = false;
			this.textBoxKey3.Location = new System.Drawing.Point(133, 99);
			this.textBoxKey3.Name = "textBoxKey3";
			this.textBoxKey3.Size = new System.Drawing.Size(47, 20);
			this.textBoxKey3.TabIndex = 4;
			this.textBoxKey3.TabStop = false;
			this.textBoxKey3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.textBoxKey3.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxKey3_KeyUp);
			// 
			// textBoxKey4
			// 
			this.textBoxKey4.BackColor = System.Drawing.Color.LightBlue;
			this.textBoxKey4.Enabled = false;
			this.textBoxKey4.Location = new System.Drawing.Point(186, 99);
			this.textBoxKey4.Name = "textBoxKey4";
			this.textBoxKey4.Size = new System.Drawing.Size(47, 20);
			this.textBoxKey4.TabIndex = 5;
			this.textBoxKey4.TabStop = false;
			this.textBoxKey4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.textBoxKey4.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxKey4_KeyUp);
			// 
			// textBoxKey
			// 
			this.textBoxKey.Location = new System.Drawing.Point(27, 73);
			this.textBoxKey.Name = "textBoxKey";
			this.textBoxKey.Size = new System.Drawing.Size(206, 20);
			this.textBoxKey.TabIndex = 2;
			this.textBoxKey.TextChanged += new System.EventHandler(this.textBoxKey_TextChanged);
			// 
			// FormReg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.BackgroundImage = ((System.Drawing.Image)(Properties.Resources.BlueSkinBG));
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.ClientSize = new System.Drawing.Size(263, 194);
			this.Controls.Add(this.textBoxKey);
			this.Controls.Add(this.textBoxKey4);
			this.Controls.Add(this.textBoxKey3);
			this.Controls.Add(this.textBoxKey2);
			this.Controls.Add(this.textBoxKey1);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.textBoxEmail);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonOK);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormReg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "User Registration";
			this.Load += new System.EventHandler(this.FormReg_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
