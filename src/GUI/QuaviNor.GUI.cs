/*
 * Shows a message in a fixed-border dialog with a stretched skin background: FormMsgBox docks one
 * label over the whole form and fills it with the constructor's message and title, and YFormAbout
 * reuses it with an empty title.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using QuaviNor.Properties;
using System.ComponentModel.Design;
using System.Drawing.Imaging;
using System.Data.OleDb;



namespace QuaviNor.GUI
{    
    public class FormMsgBox : System.Windows.Forms.Form
	
	{
		private System.ComponentModel.IContainer components = null;


        #region 窗体设计代码区
        private Label label1;

        public FormMsgBox(string msg,string title)
		{
			InitializeComponent();
            // The text is set after InitializeComponent, which would otherwise reset the label to
            // its designer text "Message:".
            label1.Text = msg;
            this.Text = title;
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

		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(10, 20, 10, 30);
            this.label1.Size = new System.Drawing.Size(73, 63);
            this.label1.TabIndex = 1;
            this.label1.Text = "Message:";
            // 
            // FormMsgBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackgroundImage = global::QuaviNor.Properties.Resources.BlueSkinBG;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(355, 101);
            this.Controls.Add(this.label1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMsgBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FormMsgBox";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion
    }

    /// <summary>
    /// The About box: the message dialog with the version text.
    /// </summary>
    public class YFormAbout : FormMsgBox
    {
        public YFormAbout(string text) : base(text, string.Empty)
        {
        }
    }
}
