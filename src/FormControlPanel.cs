/*
 * Shows a small settings window with a bass boost slider, a preview play toggle and a before/after
 * removal toggle, and keeps every setting in the shared YProfile. The constructor reads saved
 * values and builds the image slider, Load restores visibility, label text and window position,
 * and each handler writes its change back to the profile. Preview_Event fires when preview is
 * toggled and again on closing, after the "PREVIEW" flag is written, so a listener that reads the
 * profile sees the new state.
 */
namespace QuaviNor
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;
    using QuaviNor.GUI;

    public class FormControlPanel : Form
    {
        private System.ComponentModel.IContainer components;
        private Button buttonVROnOff;
        private Label label1;
        private Label BassBoostValue;
        private Button buttonPreview;
        YProfile profile;

        public event EventHandler Preview_Event;

        private QuaviNor.GUI.YSlider ySliderBass;
        private Bitmap bitmapChannel, bitmapThumb;

        /// <summary>
        /// Offsets for the saved-position test in Load; both stay 0 here.
        /// </summary>
        private int X, Y;
        private int Y1, Y2;
        private Boolean PREVIEW;
        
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormControlPanel));
            this.buttonVROnOff = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.BassBoostValue = new System.Windows.Forms.Label();
            this.buttonPreview = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonVROnOff
            // 
            this.buttonVROnOff.Location = new System.Drawing.Point(109, 65);
            this.buttonVROnOff.Name = "buttonVROnOff";
            this.buttonVROnOff.Size = new System.Drawing.Size(98, 34);
            this.buttonVROnOff.TabIndex = 0;
            this.buttonVROnOff.Text = "VR Off";
            this.buttonVROnOff.UseVisualStyleBackColor = true;
            this.buttonVROnOff.Visible = false;
            this.buttonVROnOff.Click += new System.EventHandler(this.buttonVROnOff_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(12, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Bass Boost";
            // 
            // BassBoostValue
            // 
            this.BassBoostValue.AutoSize = true;
            this.BassBoostValue.BackColor = System.Drawing.Color.Transparent;
            this.BassBoostValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BassBoostValue.Location = new System.Drawing.Point(78, 20);
            this.BassBoostValue.Name = "BassBoostValue";
            this.BassBoostValue.Size = new System.Drawing.Size(15, 15);
            this.BassBoostValue.TabIndex = 2;
            this.BassBoostValue.Text = "0";
            // 
            // buttonPreview
            // 
            this.buttonPreview.Location = new System.Drawing.Point(213, 65);
            this.buttonPreview.Name = "buttonPreview";
            this.buttonPreview.Size = new System.Drawing.Size(98, 34);
            this.buttonPreview.TabIndex = 3;
            this.buttonPreview.Text = "preview play";
            this.buttonPreview.UseVisualStyleBackColor = true;
            this.buttonPreview.Click += new System.EventHandler(this.buttonPreview_Click);
            // 
            // FormControlPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(359, 123);
            this.Controls.Add(this.buttonPreview);
            this.Controls.Add(this.BassBoostValue);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonVROnOff);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormControlPanel";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Control Panel";
            this.Load += new System.EventHandler(this.FormControlPanel_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormControlPanel_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
       
        /// <summary>
        /// The profile must be non-null, since it is read at once and kept for all handlers.
        /// </summary>
        public FormControlPanel(YProfile profile)
        {
            this.profile = profile;

            InitializeComponent();
            this.Text = " Control Panel";

            Boolean VROnOff;

            VROnOff = profile.GetBool("bVROnOff", true);
            if (VROnOff == true)
            {
                buttonVROnOff.Text = "after removal";
            }
            else
            {
                buttonVROnOff.Text = "before removal";
            }
          
            Y1 = 0;
            Y2 = 0;
           
            Y = Y1 + Y2;
            X = 0;
            
            bitmapChannel = new Bitmap(this.GetType(), "image.channelBass.png");
            bitmapThumb = new Bitmap(this.GetType(), "image.thumb3.png");

            // The slider images come from embedded resources located by this form's type.
            ySliderBass = new YSlider(bitmapChannel, bitmapThumb);
            ySliderBass.Location = new Point(113, 21);
            ySliderBass.Name = "ySliderBass";
            ySliderBass.PlusMinus = false;
            ySliderBass.Position = 0;
            ySliderBass.Maximum = 100;
            ySliderBass.Minimum = 0;
            // With no saved value the slider starts at 10.
            ySliderBass.Position = profile.GetInt("Integer.XBS.Value", 10);
            ySliderBass.Visible = true;
            ySliderBass.ParentLocationCompensation(false);
                        
            Controls.Add(ySliderBass);
           
            // Subscribing only after the saved position is applied keeps that assignment from
            // reaching the handler and rewriting the profile.
            ySliderBass.PositionChanged += new EventHandler(ySliderBass_PositionChanged);

        }

        private void ySliderBass_PositionChanged(object sender, EventArgs e)
        {

            // The label shows the value read back from the profile, not the slider value directly.
            profile.WriteInt("Integer.XBS.Value", (int)ySliderBass.Position);
            
            BassBoostValue.Text = profile.GetInt("Integer.XBS.Value", 1).ToString();
        }
       
        
        private void buttonVROnOff_Click(object sender, EventArgs e)
        {
            Boolean VROnOff;

            VROnOff = profile.GetBool("bVROnOff", true);

            VROnOff = !VROnOff;

            profile.WriteBool("bVROnOff", VROnOff);

            if (VROnOff == true)
            {
                buttonVROnOff.Text = "after removal";
            }
            else
            {
                buttonVROnOff.Text = "before removal";
            }
        }

        /// <summary>
        /// Public so the owner can end preview from outside; it resets the flag, button text and
        /// profile key, and hides the removal toggle.
        /// </summary>
        public void PreviewDone()
        {
            PREVIEW = false;
            buttonPreview.Text = "preview play";
            profile.WriteBool("PREVIEW", false);
            buttonVROnOff.Visible = PREVIEW;
        }

        /// <summary>
        /// The event is raised for both starting and stopping.
        /// </summary>
        private void buttonPreview_Click(object sender, EventArgs e)
        {
            if (PREVIEW == true)
            {
                PreviewDone();
            }
            else
            {
                profile.WriteBool("PREVIEW", true);

                PREVIEW = true;
                buttonPreview.Text = "stop previewing";
                buttonVROnOff.Visible = PREVIEW;
            }

            SendPreviewEvent();
        }
        private void SendPreviewEvent()
        {
            if( Preview_Event != null ) { Preview_Event( this, EventArgs.Empty ); }
        }
        
        private void FormControlPanel_Load(object sender, EventArgs e)
        {
            // Preview is offered only when both flags are true; the non-short-circuit & reads both
            // keys.
            buttonPreview.Visible = profile.GetBool("bFileLoadedPreview") & profile.GetBool("bRealtimePreview");
            buttonVROnOff.Visible = profile.GetBool("PREVIEW", false);
            BassBoostValue.Text = profile.GetInt("Integer.XBS.Value", 10).ToString();

            // With no saved position the defaults are -1 and -1, both below 0, so the window stays
            // centred; one negative coordinate alone still places it manually.
            int x = profile.GetInt("ControlPanelX", -X - 1);
            int y = profile.GetInt("ControlPanelY", -Y - 1);

            if (x < -X && y < -Y)
            {
                StartPosition = FormStartPosition.CenterScreen;
            }
            else
            {
                StartPosition = FormStartPosition.Manual;
                this.Location = new Point(x, y);
            }
        }

        private void FormControlPanel_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Ends any preview and notifies listeners even if none was running, then saves the
            // location for the next Load.
            PreviewDone();
            SendPreviewEvent();

            profile.WriteInt("ControlPanelX", this.Location.X);
            profile.WriteInt("ControlPanelY", this.Location.Y);
        }   
    }
}
