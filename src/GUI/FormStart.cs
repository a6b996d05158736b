/*
 * Start dialog offering license entry, purchase information, a website link and a trial option.
 * The caller sets message before showing the form, and Load copies it into the text box.
 * DialogResult becomes OK either when the user picks the trial or when license entry leaves the
 * global bLicense flag set. The result alone does not tell these two cases apart, so the caller
 * must recheck the profile.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuaviNor.GUI
{
	public class FormStart : System.Windows.Forms.Form
	{
    private YProfile profile;
    /// <summary>
    /// Read only in the Load handler, so it must be assigned before the form is shown.
    /// </summary>
    public string message;
    private string purchaseLink;
	  private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button buttonEnterLicense;
    private System.Windows.Forms.Button buttonTryFirst;
    private System.Windows.Forms.RichTextBox richTextBoxMessage;
    private System.Windows.Forms.LinkLabel linkLabelQuaviNor;
    private System.Windows.Forms.Button buttonShowLicensePurchase;

    public FormStart(YProfile profile)
    {
      this.profile = profile;
      // Read once here, so later profile changes do not affect the purchase button.
      purchaseLink = profile.GetStringGlobal("sPurchaseLink");
      InitializeComponent();
    }
    private void buttonEnterLicense_Click(object sender, System.EventArgs e)
    {
      ShowFormReg frm = new ShowFormReg();
      frm.ShowDialog(profile, this.TopMost);
      // Setting DialogResult closes this modal form with OK; if the flag is still false, the
      // dialog stays open.
      if(profile.GetBoolGlobal("bLicense") == true) 
      {
        this.DialogResult = DialogResult.OK;
      }
    }
    private void buttonTryFirst_Click(object sender, System.EventArgs e)
    {
      this.DialogResult = DialogResult.OK;
      this.Close();
    }
    private void linkLabelQuaviNor_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
      // Clearing TopMost keeps the browser window that opens next from being covered by this
      // dialog.
      TopMost = false;
      // The address is built from the label's displayed text with the scheme prefixed, so editing
      // the label text changes the target.
      System.Diagnostics.Process.Start("http://" + linkLabelQuaviNor.Text);
    }

    private void buttonPurchaseInfo_Click(object sender, System.EventArgs e)
    {
      TopMost = false;
      System.Diagnostics.Process.Start(purchaseLink);
    }

    private void FormStart_Load(object sender, System.EventArgs e)
    {
      this.richTextBoxMessage.Text = message;
    }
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
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormStart));
      this.buttonEnterLicense = new System.Windows.Forms.Button();
      this.buttonTryFirst = new System.Windows.Forms.Button();
      this.richTextBoxMessage = new System.Windows.Forms.RichTextBox();
      this.linkLabelQuaviNor = new System.Windows.Forms.LinkLabel();
      this.buttonShowLicensePurchase = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // buttonEnterLicense
      // 
      this.buttonEnterLicense.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonEnterLicense.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonEnterLicense.BackgroundImage")));
      this.buttonEnterLicense.Location = new System.Drawing.Point(15, 159);
      this.buttonEnterLicense.Name = "buttonEnterLicense";
      this.buttonEnterLicense.Size = new System.Drawing.Size(327, 23);
      this.buttonEnterLicense.TabIndex = 0;
      this.buttonEnterLicense.Text = "Enter Your License Key";
      this.buttonEnterLicense.UseVisualStyleBackColor = true;
      this.buttonEnterLicense.Click += new System.EventHandler(this.buttonEnterLicense_Click);
      // 
      // buttonTryFirst
      // 
      this.buttonTryFirst.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonTryFirst.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonTryFirst.BackgroundImage")));
      this.buttonTryFirst.Location = new System.Drawing.Point(255, 200);
      this.buttonTryFirst.Name = "buttonTryFirst";
      this.buttonTryFirst.Size = new System.Drawing.Size(87, 27);
      this.buttonTryFirst.TabIndex = 1;
      this.buttonTryFirst.Text = "Try First";
      this.buttonTryFirst.UseVisualStyleBackColor = true;
      this.buttonTryFirst.Click += new System.EventHandler(this.buttonTryFirst_Click);
      // 
      // richTextBoxMessage
      // 
      this.richTextBoxMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.richTextBoxMessage.BackColor = System.Drawing.Color.Azure;
      this.richTextBoxMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.richTextBoxMessage.Cursor = System.Windows.Forms.Cursors.Arrow;
      this.richTextBoxMessage.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.richTextBoxMessage.ForeColor = System.Drawing.Color.Black;
      this.richTextBoxMessage.Location = new System.Drawing.Point(15, 17);
      this.richTextBoxMessage.Margin = new System.Windows.Forms.Padding(8);
      this.richTextBoxMessage.Name = "richTextBoxMessage";
      this.richTextBoxMessage.Size = new System.Drawing.Size(327, 102);
      this.richTextBoxMessage.TabIndex = 4;
      this.richTextBoxMessage.Text = "";
      // 
      // linkLabelQuaviNor
      // 
      this.linkLabelQuaviNor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.linkLabelQuaviNor.AutoSize = true;
      this.linkLabelQuaviNor.BackColor = System.Drawing.Color.Transparent;
      this.linkLabelQuaviNor.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.linkLabelQuaviNor.Location = new System.Drawing.Point(12, 203);
      this.linkLabelQuaviNor.Name = "linkLabelQuaviNor";
      this.linkLabelQuaviNor.Size = new System.Drawing.Size(165, 18);
      this.linkLabelQuaviNor.TabIndex = 6;
      this.linkLabelQuaviNor.TabStop = true;
      this.linkLabelQuaviNor.Text = "download.vendor.example";
      this.linkLabelQuaviNor.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelQuaviNor_LinkClicked);
      // 
      // buttonShowLicensePurchase
      // 
      this.buttonShowLicensePurchase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonShowLicensePurchase.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonShowLicensePurchase.BackgroundImage")));
      this.buttonShowLicensePurchase.Location = new System.Drawing.Point(15, 130);
      this.buttonShowLicensePurchase.Name = "buttonShowLicensePurchase";
      this.buttonShowLicensePurchase.Size = new System.Drawing.Size(327, 23);
      this.buttonShowLicensePurchase.TabIndex = 7;
      this.buttonShowLicensePurchase.Text = "Price and Ordering Options";
      this.buttonShowLicensePurchase.UseVisualStyleBackColor = true;
      this.buttonShowLicensePurchase.Click += new System.EventHandler(this.buttonPurchaseInfo_Click);
      // 
      // FormStart
      // 
      this.AllowDrop = true;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.BackgroundImage = global::QuaviNor.Properties.Resources.BlueSkinBG;
      this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.ClientSize = new System.Drawing.Size(354, 242);
      this.Controls.Add(this.buttonShowLicensePurchase);
      this.Controls.Add(this.linkLabelQuaviNor);
      this.Controls.Add(this.richTextBoxMessage);
      this.Controls.Add(this.buttonTryFirst);
      this.Controls.Add(this.buttonEnterLicense);
      this.DoubleBuffered = true;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormStart";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Trial Version";
      this.TopMost = true;
      this.Load += new System.EventHandler(this.FormStart_Load);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
