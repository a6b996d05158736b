/*
 * The main borderless window of a vocal-remover player, skinned with embedded bitmaps: it picks a
 * source audio file, previews it through VRPlay, saves the result through FormSave, and then plays
 * the saved WAV. Nearly all state is shared through the YProfile: file paths, preview flags,
 * window position, meter levels and progress are read and written there under string keys. The
 * profile raises three events. Done and Notify are marshalled to the UI thread directly. Update
 * only signals waitEvent, and the YSil thread running Run turns those signals into meter and
 * slider refreshes. The buttons' enabled states follow the phases of open, preview, save and
 * replay.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Threading;
using System.Resources;
using System.Text;
using QuaviNor.GUI;

namespace QuaviNor
{
    /// <summary>
    /// Run is handed to YSil as a ThreadStart, so it executes on that worker and not on the UI
    /// thread.
    /// </summary>
    public class FormVocalRemover : Form, YRunnable
    {
        /// <summary>
        /// Worker thread running Run; it is started at the very end of the constructor, once every
        /// control that Run touches exists.
        /// </summary>
        private YSil sil;
        /// <summary>
        /// Auto-reset signal between the profile's update event and Run; Dispose also sets it so
        /// the waiting thread can exit.
        /// </summary>
        private AutoResetEvent waitEvent;
        /// <summary>
        /// Shared key/value store and event source; every setting, path and playback reading in
        /// this form goes through it.
        /// </summary>
        private YProfile profile;
        private FormControlPanel formControlPanel;
        /// <summary>
        /// Negated client position of the last left-button press, added to the screen cursor
        /// position while dragging to get the new window location.
        /// </summary>
        private Point mouse_offset;
        /// <summary>
        /// All four are set to 0 in the constructor; they shift the start-location test and the
        /// drag clamping edges.
        /// </summary>
        private int X, Y, Y1, Y2;

        /// <summary>
        /// Working folder stored under the key "dMyDoc"; the constructor creates it when it is
        /// missing.
        /// </summary>
        private string dMyDoc;
        /// <summary>
        /// Source file the user picked; the save name is derived from it.
        /// </summary>
        private string OpenFileName;
        /// <summary>
        /// File handed to VRPlay: the source while previewing, the saved WAV after a successful
        /// save.
        /// </summary>
        private string fileToPlay;
        /// <summary>
        /// Background skin; its pixel size becomes the client size of the form.
        /// </summary>
        private Bitmap bitmap           = null;
        private Bitmap bitmapBtnMenu    = null;
        private Bitmap bitmapBtnMin     = null;
        private Bitmap bitmapBtnExit    = null;
        private Bitmap bitmapVUMeter1   = null;
        private Bitmap bitmapVUMeter2   = null;
        private Bitmap bitmapProgress   = null;
        private Bitmap bitmapBtnOpen    = null;
        private Bitmap bitmapBtnClose   = null;
        private Bitmap bitmapBtnPlay    = null;
        private Bitmap bitmapBtnPause   = null;
        private Bitmap bitmapBtnStop    = null;
        private Bitmap bitmapBtnSave    = null;

        private YVUMeter yVUMeter1      = null;
        private YVUMeter yVUMeter2      = null;
        private YSlider ySlider         = null;
        private YButton buttonBtnMenu   = null;
        private YButton buttonBtnMin    = null;
        private YButton buttonBtnExit   = null;
        private YButton buttonBtnOpenClose = null;
        private YButton buttonBtnPlayPause = null;
        private YButton buttonBtnStop   = null;
        private YButton buttonBtnSave   = null;

        /// <summary>
        /// True from a successful ClickPlay until ClickStop; it keeps a second player from starting
        /// and keeps Stop from being called before any player exists.
        /// </summary>
        private bool PLAY;
        /// <summary>
        /// A new instance is created on each play; it stays null until the first play.
        /// </summary>
        private VRPlay player;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem aboutLanreZoToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.Label yLabelStatus;
        private System.Windows.Forms.ToolStripMenuItem onlineHelpToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        /// <summary>
        /// Menu clicks start this timer instead of acting directly, so the chosen action runs on a
        /// later tick rather than inside the menu's click handler.
        /// </summary>
        private System.Windows.Forms.Timer timerMenuItemStart;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem preferencesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem licenseKeyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem buyNowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem controlPanelToolStripMenuItem;

        /// <summary>
        /// InitializeComponent runs first because it creates the file dialog, context menu and
        /// timer. The code below then overrides its client size, border and start position.
        /// </summary>
        public FormVocalRemover(YProfile profile)
        {
            InitializeComponent();

            this.profile = profile;
            //
            // bind notify events to the receiver
            //
            profile.GetInt("Integer.XBS.Value", 1);
            // Dispose unsubscribes with freshly built delegates; removal still works because
            // delegates to the same target and method compare equal.
            profile.Notify_Event += new EventHandler(profile_Notify_Event);
            //
            // bind update events to the receiver
            //
            profile.Notify_UpdateEvent += new EventHandler(profile_Notify_UI_Update_Event);
            profile.Notify_DoneEvent += new EventHandler(profile_Notify_UI_Done_Event);
            //
            // size the borderless form to the background image
            //
            bitmap = new Bitmap(this.GetType(), "image.winBase.png");
            // Replaces the designer's 329x208 client size, so the skin fills the client area
            // exactly.
            ClientSize = new Size(bitmap.Width, bitmap.Height);
            this.BackgroundImage = bitmap;
            FormBorderStyle = FormBorderStyle.None;
            ControlBox  = false;
            ShowIcon = true;

            //
            // create graphics devices
            //
            bitmapBtnMenu   = new Bitmap(this.GetType(), "image.btnMenu.png");
            bitmapBtnMin    = new Bitmap(this.GetType(), "image.btnMin.png");
            bitmapBtnExit   = new Bitmap(this.GetType(), "image.btnExit.png");
            bitmapProgress  = new Bitmap(this.GetType(), "image.progress.png");
            bitmapBtnOpen   = new Bitmap(this.GetType(), "image.folOpen24x37.png");
            bitmapBtnClose  = new Bitmap(this.GetType(), "image.folClose24x37.png");
            bitmapBtnPlay   = new Bitmap(this.GetType(), "image.btnPlay37x37.png");
            bitmapBtnPause  = new Bitmap(this.GetType(), "image.btnPause37x37.png");
            bitmapBtnStop   = new Bitmap(this.GetType(), "image.btnStop37x37.png");
            bitmapBtnSave   = new Bitmap(this.GetType(), "image.save24x46.png");

            //
            // set initial default My Documents folder
            //
            dMyDoc = profile.GetString("dMyDoc", "dMyDoc");
            // The default passed in is the key itself, so getting it back means nothing has been
            // saved yet. In that case the folder falls back to the user's Documents folder plus
            // the product name.
            if (dMyDoc.Equals("dMyDoc"))
            {
                String dPersonal = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                dMyDoc = System.IO.Path.Combine(dPersonal, System.Windows.Forms.Application.ProductName);
            }
            // DirectoryInfo.Create also builds any missing parent folders, and Refresh updates the
            // cached Exists state afterwards.
            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(dMyDoc);
            if (!di.Exists)
            {
                di.Create();
                di.Refresh();
            }
            // Written back so the next start reads the resolved path rather than the placeholder.
            profile.WriteString("dMyDoc", dMyDoc);
            //
            // GUI expanse values
            //
            Y1 = 0; Y2 = 0;
            // With every offset at 0, the position defaults below become -1.
            Y = Y1+Y2;
            X = 0;

            //
            // set starting location
            //
            int x = profile.GetInt("MainX", -X - 1);
            int y = profile.GetInt("MainY", -Y - 1);

            if (x < -X && y < -Y)
            {
                StartPosition = FormStartPosition.CenterScreen;
            }
            else
            {
                StartPosition = FormStartPosition.Manual;
                Location = new Point(x, y);
            }

            //
            // create vu meter 1 object
            //
            bitmapVUMeter1 = new Bitmap(this.GetType(), "image.vuLeft.png");
            // The level is fed from the profile key "VU[0]" (and "VU[1]" for the second meter) in
            // OnUI_Update_Event.
            yVUMeter1 = new YVUMeter(bitmapVUMeter1);
            yVUMeter1.Location = new Point(40,60);
            yVUMeter1.Name = "yVUMeter1";
            yVUMeter1.Level = 0;
            yVUMeter1.Visible = true;
            yVUMeter1.TimerOn = true;
            yVUMeter1.ParentLocationCompensation(false);
            this.Controls.Add(yVUMeter1);

            //
            // create vu meter 2 object
            //
            bitmapVUMeter2 = new Bitmap(this.GetType(), "image.vuRight.png");
            yVUMeter2 = new YVUMeter(bitmapVUMeter2);
            yVUMeter2.Location = new Point(40, 72);
            yVUMeter2.Name = "yVUMeter2";
            yVUMeter2.Level = 0;
            yVUMeter2.Visible = true;
            yVUMeter2.TimerOn = true;
            yVUMeter2.ParentLocationCompensation(false);
            this.Controls.Add(yVUMeter2);

            //
            // create status 
            //
            yLabelStatus = new Label();
            yLabelStatus.AutoEllipsis = true;
            yLabelStatus.BackColor = Color.Transparent;
            yLabelStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            yLabelStatus.ForeColor = System.Drawing.Color.DarkGreen;
            yLabelStatus.Name = "yLabelStatus";
            yLabelStatus.Text = "";
            this.Controls.Add(yLabelStatus);
            yLabelStatus.SetBounds(20, 90, 285, 20);

            //
            // create progress slider
            //
            ySlider = new YSlider(bitmapProgress);
            ySlider.Location = new Point(20, 112);
            ySlider.Name = "ySlider";
            ySlider.PlusMinus = false;
            ySlider.Position = 0;
            ySlider.Maximum = 10000;
            ySlider.Minimum = 0;
            ySlider.Position = 0;
            ySlider.Visible = false;
            ySlider.ParentLocationCompensation(false);
            this.Controls.Add(ySlider);

            //
            // create the menu button
            //
            buttonBtnMenu = new YButton("Menu", bitmapBtnMenu);
            // The Open and Save handlers compare the button's Text with "Open" and "Save" before
            // acting.
            buttonBtnMenu.ButtonClick += new EventHandler(Click_BtnMenu);
            buttonBtnMenu.Location = new Point(11, 7);
            buttonBtnMenu.Size = new Size(18, 14);
            this.Controls.Add(buttonBtnMenu);
            //
            // create the minimize button
            //
            buttonBtnMin = new YButton("Min", bitmapBtnMin);
            buttonBtnMin.ButtonClick += new EventHandler(Click_BtnMin);
            buttonBtnMin.Location = new Point(267, 0);
            buttonBtnMin.Size = new Size(25, 16);
            this.Controls.Add(buttonBtnMin);
            //
            // create the exit button
            //
            buttonBtnExit = new YButton("Exit", bitmapBtnExit);
            buttonBtnExit.ButtonClick += new EventHandler(Click_BtnExit);
            buttonBtnExit.Location = new Point(292, 0);
            buttonBtnExit.Size = new Size(28, 16);
            this.Controls.Add(buttonBtnExit);
            //
            // create the open close button
            //
            buttonBtnOpenClose = new YButton("Open", bitmapBtnOpen);
            buttonBtnOpenClose.ButtonClick += new EventHandler(Click_BtnOpenClose);
            buttonBtnOpenClose.Location = new Point(75, 161);
            buttonBtnOpenClose.Size = new Size(37, 24);
            this.Controls.Add(buttonBtnOpenClose);
            //
            // create the play pause button
            //
            buttonBtnPlayPause = new YButton("Play", bitmapBtnPlay);
            buttonBtnPlayPause.ButtonClick += new EventHandler(Click_BtnPlayPause);
            buttonBtnPlayPause.Location = new Point(124, 155);
            buttonBtnPlayPause.Size = new Size(37,37);
            this.Controls.Add(buttonBtnPlayPause);
            //
            // create the stop button
            //
            buttonBtnStop = new YButton("Stop", bitmapBtnStop);
            buttonBtnStop.ButtonClick += new EventHandler(Click_BtnStop);
            buttonBtnStop.Location = new Point(161, 155);
            buttonBtnStop.Size = new Size(37, 37);
            this.Controls.Add(buttonBtnStop);

            //
            // create the save button
            //
            buttonBtnSave = new YButton("Save", bitmapBtnSave);
            buttonBtnSave.ButtonClick += new EventHandler(Click_BtnSave);
            buttonBtnSave.Location = new Point(209, 164);
            buttonBtnSave.Size = new Size(46, 24);

            this.Controls.Add(buttonBtnSave);

            //
            // set the initial button states
            //
            buttonBtnOpenClose.YButtonState = YEnumButtonState.UP;
            buttonBtnPlayPause.YButtonState = YEnumButtonState.DISABLED;
            buttonBtnStop.YButtonState = YEnumButtonState.DISABLED;
            buttonBtnSave.YButtonState = YEnumButtonState.DISABLED;
            // Stays false until a file is picked from the dialog or dropped on the window.
            profile.WriteBool("bFileLoadedPreview", false);

            // Built once and reused each time the menu shows it; its Preview_Event drives
            // OnPreview.
            formControlPanel = new FormControlPanel(profile);

            formControlPanel.Preview_Event += new EventHandler(OnPreview);

            waitEvent = new System.Threading.AutoResetEvent(false);

            // Started last, after waitEvent exists, because Run waits on it immediately.
            sil = new YSil(new System.Threading.ThreadStart(this.Run));
            sil.Start();


        }

        /// <summary>
        /// May be raised off the UI thread, so the work is marshalled with Invoke. Invoke can still
        /// throw if the form is disposed after the check or has no handle yet; such exceptions are
        /// dropped.
        /// </summary>
        private void profile_Notify_UI_Done_Event(object sender, System.EventArgs e)
        {
            if (IsDisposed) return;
            try
            {
                this.Invoke(new EventDelegate(OnUI_Done_Event), new Object[] { 0, 0, 0 });
            }
            catch (Exception) { };
        }

        /// <summary>
        /// Runs on the UI thread when playback ends. ClickStop returns at once if nothing is
        /// playing, and the control panel is told only if it is showing. The three arguments are
        /// unused.
        /// </summary>
        private void OnUI_Done_Event(long p1, long p2, long p3)
        {
            ySlider.Position = 0;
            ClickStop();
            if (formControlPanel.Visible)
                formControlPanel.PreviewDone();
        }

        /// <summary>
        /// Only signals and never calls Invoke, so the code raising the event is not blocked by the
        /// UI thread; bursts of updates collapse into one refresh in Run.
        /// </summary>
        private void profile_Notify_UI_Update_Event(object sender, System.EventArgs e)
        {
            if (IsDisposed) return;
            try
            {
                waitEvent.Set();
            }
            catch (Exception) { };
        }

        /// <summary>
        /// Runs on the YSil thread until the form is disposed. It turns update signals from the
        /// profile into UI refreshes on the form's thread. Invoke blocks until OnUI_Update_Event
        /// has finished, so at most one refresh is queued at a time.
        /// </summary>
        public void Run()
        {
            while (true)
            {
                // Several updates in a row lead to a single refresh, which reads the latest meter
                // and progress values; a signal that arrives while Invoke runs brings another.
                waitEvent.WaitOne();
                waitEvent.Reset();
                if (IsDisposed) return;
                try
                {
                    this.Invoke(new EventDelegate(OnUI_Update_Event), new Object[] { 1, 2, 3 });
                }
                catch (Exception) { };
            }
        }

        private void OnUI_Update_Event(long p1, long p2, long p3)
        {
            // Reads whatever values are current at refresh time, so missed intermediate updates
            // are harmless. Progress defaults to 1 when the key is absent.
            yVUMeter1.Level = profile.GetInt("VU[0]", 0);
            yVUMeter2.Level = profile.GetInt("VU[1]", 0);
            ySlider.Position = profile.GetInt("PROGRESS", 1);
        }

        private void profile_Notify_Event(object sender, System.EventArgs e)
        {
            if (IsDisposed) return;
            try
            {
                // Any general profile notification re-applies the always-on-top preference on the
                // UI thread.
                this.Invoke(new EventDelegate(OnNotifyEvent), new Object[] { 1, 2, 3 });
            }
            catch (Exception) { };
        }

        private void OnNotifyEvent(long p1, long p2, long p3)
        {
            this.TopMost = profile.GetBool("checkBoxAlwaysOnTop", false);
        }

        private void Click_BtnOpenClose(object sender, EventArgs e)
        {
            // The first filter entry lists all three formats together, and FilterIndex is 1-based,
            // so it is the one selected. Cancelling the dialog leaves files and buttons unchanged.
            if (buttonBtnOpenClose.Text == "Open")
            {
                openFileDialog1.Filter = "Audio files (*.mp3,*.wav,*.wma)|*.mp3;*.wav;*.wma|MP3 files (*.mp3)|*.mp3|WAV files (*.wav)|*.wav|WMA files (*.wma)|*.wma";
                openFileDialog1.FilterIndex = 1;
                openFileDialog1.RestoreDirectory = true;
                openFileDialog1.Multiselect = false;
                if (DialogResult.OK == openFileDialog1.ShowDialog())
                {
                    profile.WriteBool("bFileLoadedPreview", true);
                    // With realtime preview on, Play stays disabled and Save is offered. Preview
                    // is then started and stopped through the control panel's Preview_Event, which
                    // OnPreview turns into ClickPlay and ClickStop.
                    profile.WriteBool("bRealtimePreview", true);
                    fileToPlay = openFileDialog1.FileName;
                    OpenFileName = openFileDialog1.FileName;
                    yLabelStatus.Text = Path.GetFileName(OpenFileName);

                    buttonBtnOpenClose.YButtonState = YEnumButtonState.UP;
                    buttonBtnPlayPause.YButtonState = YEnumButtonState.DISABLED;
                    buttonBtnStop.YButtonState = YEnumButtonState.DISABLED;
                    buttonBtnSave.YButtonState = YEnumButtonState.UP;
                }
            }
        }

        /// <summary>
        /// ClickPlay ignores the click while a player is already running.
        /// </summary>
        private void Click_BtnPlayPause(object sender, EventArgs e)
        {
            ClickPlay();

        }

        private void Click_BtnStop(object sender, EventArgs e)
        {
            ClickStop();
        }

        private void Click_BtnSave(object sender, EventArgs e)
        {
            // The destination is chosen from profile settings in order: same folder as the source,
            // then ask the user, then the default save folder. For example, C:\Music\song.mp3
            // gives song.YVR.WAV, and with the same-folder option the result is
            // C:\Music\song.YVR.WAV.
            if (buttonBtnSave.Text == "Save")
            {

                String saveLocation = profile.GetString("textBoxDefaultSaveFolder");
                String saveFileName = Path.GetFileNameWithoutExtension(OpenFileName) + ".YVR.WAV";
                if (profile.GetBool("radioButtonSaveToSameFolder", false))
                {
                    saveLocation = Path.GetDirectoryName(OpenFileName);
                    saveFileName = Path.Combine(saveLocation, saveFileName);

                }
                else if (profile.GetBool("radioButtonAlwaysAskSaveFolder", true))
                {
                    // Cancelling returns before anything is written to the profile.
                    SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                    saveFileDialog1.FileName = saveFileName;
                    saveFileDialog1.DefaultExt = ".WAV";
                    saveFileDialog1.Filter = "WAV file (*.wav)|*.wav";
                    saveFileDialog1.RestoreDirectory = true;
                    if (DialogResult.OK == saveFileDialog1.ShowDialog())
                    {
                        saveFileName = saveFileDialog1.FileName;
                        saveFileName = Path.Combine(saveLocation, saveFileName);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // The default folder is created when it is missing, before the name is joined
                    // to it.
                    YAPI.YPathNotExistsThenCreateIt(saveLocation);
                    saveFileName = Path.Combine(saveLocation, saveFileName);
                }

                // FormSave reads both paths from the profile, so they must be written before it
                // opens.
                profile.WriteString("OpenFileName", OpenFileName);
                profile.WriteString("SaveFileName", saveFileName);

                // The check runs before FormSave opens, so an unwritable target costs the user
                // nothing but a message.
                if (!IsWritable(saveFileName))
                {
                    MessageBox.Show("Sorry, save folder is not writable, check Save Folder Preferences.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                FormSave formSave = new FormSave(profile);
                formSave.ShowDialog();

                // Only a confirmed save switches the form over to the output file.
                if (formSave.DialogResult == DialogResult.OK)
                {
                    yLabelStatus.Text = Path.GetFileName(saveFileName);

                    try
                    {
                        // Clearing realtime preview makes OnPreview ignore the control panel. It
                        // also makes ClickStop re-enable Play instead of Save, and Play now opens
                        // the saved WAV.
                        profile.WriteBool("bRealtimePreview", false);
                        fileToPlay = saveFileName;
                        profile.WriteString("fileToPlay", saveFileName);

                        buttonBtnOpenClose.YButtonState = YEnumButtonState.UP;
                        buttonBtnPlayPause.YButtonState = YEnumButtonState.UP;
                        buttonBtnStop.YButtonState = YEnumButtonState.DISABLED;
                        buttonBtnSave.YButtonState = YEnumButtonState.DISABLED;
                    }
                    catch { };
                }
            }
        }
        
        private bool IsWritable(string SaveFileName)
        {
            // Creates the file to find out, and removes it again unless it was already there.
            try
            {
                bool exists = File.Exists(SaveFileName);
                // OpenOrCreate does not truncate, so an existing file keeps its contents through
                // this test. Any exception, such as a denied folder or a bad path, gives false.
                new FileStream(SaveFileName, FileMode.OpenOrCreate, FileAccess.Write).Close();
                if (!exists)
                    File.Delete(SaveFileName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void Click_BtnMenu(object sender, EventArgs e)
        {
            Point itemPosition;
            Point ctrlPosition = buttonBtnMenu.Location;
            // The menu opens just right of the menu button, in form client coordinates: a button
            // at (11,7) that is 18 wide puts it at (30,7).
            itemPosition = new Point(ctrlPosition.X + buttonBtnMenu.Width + 1, buttonBtnMenu.Location.Y);
            contextMenuStrip1.Show(this, itemPosition);
        }

        private void Click_BtnMin(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        private void Click_BtnExit(object sender, EventArgs e)
        {
            // A running player is stopped before the window closes.
            if (PLAY)
            {
                player.Stop();
            }
            Close();
        }

        /// <summary>
        /// Does nothing while playing or when no file has been chosen. If the VRPlay constructor or
        /// Start throws, the exception is swallowed and PLAY and the buttons stay as they were.
        /// </summary>
        private void ClickPlay()
        {
            if (PLAY) return;

            try
            {
                if (fileToPlay != null)
                {
                    player = new VRPlay(profile, fileToPlay);
                    player.Start();
                }
                else
                {
                    return;
                }

                // Set only after Start returns. While playing, only Stop is enabled, so Open, Play
                // and Save cannot change the file under the player.
                PLAY = true;
                ySlider.Visible = true;
                buttonBtnOpenClose.YButtonState = YEnumButtonState.DISABLED;
                buttonBtnPlayPause.YButtonState = YEnumButtonState.DISABLED;
                buttonBtnStop.YButtonState = YEnumButtonState.UP;
                buttonBtnSave.YButtonState = YEnumButtonState.DISABLED;
            }
            catch { };
        }

        /// <summary>
        /// Returns at once unless a player is running. PLAY is cleared before Stop, so a throwing
        /// Stop still leaves the form in the stopped state, though the button updates after it are
        /// then skipped.
        /// </summary>
        private void ClickStop()
        {
            if (!PLAY)
                return;

            try
            {
                PLAY = false;
                ySlider.Visible = false;
                player.Stop();

                buttonBtnOpenClose.YButtonState = YEnumButtonState.UP;
                buttonBtnStop.YButtonState = YEnumButtonState.DISABLED;
                // A missing key counts as realtime preview. Previewing the source offers Save
                // again, while a saved file offers Play again.
                if (profile.GetBool("bRealtimePreview", true))
                {
                    buttonBtnPlayPause.YButtonState = YEnumButtonState.DISABLED;
                    buttonBtnSave.YButtonState = YEnumButtonState.UP;
                }
                else
                {
                    buttonBtnPlayPause.YButtonState = YEnumButtonState.UP;
                    buttonBtnSave.YButtonState = YEnumButtonState.DISABLED; 
                }
            }
            catch { };
        }

        private void FormVocalRemover_MouseDown(object sender, MouseEventArgs e)
        {
            // e.X and e.Y are client coordinates; on this borderless form they are measured from
            // the window's top-left corner. MouseDown and MouseMove fire only on the form's own
            // surface, so drags start from the background and not from child controls.
            int x = e.X;
            int y = e.Y;
            // With X = Y = 0, a press at (50,10) gives an offset of (-50,-10). A cursor later at
            // screen (400,300) then moves the window to (350,290).
            mouse_offset = new Point(-x-X, -y-Y);
        }

        private void FormVocalRemover_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point mousePos = Control.MousePosition;
                mousePos.Offset(mouse_offset.X, mouse_offset.Y);

                // Edges within 5 pixels snap flush. SystemInformation.WorkingArea is the primary
                // display's working area, so the right and bottom limits follow that screen.
                // Example: working area right edge 1920 and width 329 give a threshold of 1586 and
                // a snapped X of 1591.
                if (mousePos.X < 5-X)
                {
                    mousePos.X = -X;
                }
                if (mousePos.Y < 5-Y)
                {
                    mousePos.Y = -Y;
                }
                if (mousePos.X > SystemInformation.WorkingArea.Right - Size.Width + 2 * X - 5)
                {
                    Rectangle rc = SystemInformation.WorkingArea;
                    mousePos.X = rc.Right - Size.Width + 2*X;
                }
                // With all offsets 0, a working-area bottom of 1040 and a height of 208 give a
                // threshold of 828 and a snapped Y of 833.
                if (mousePos.Y > SystemInformation.WorkingArea.Bottom - Size.Height + Y+Y1+1 - 5)
                {
                    mousePos.Y = SystemInformation.WorkingArea.Bottom - Size.Height + Y+Y1+1; 
                }
                Location = mousePos;
                // Saved on every move so the constructor can restore the position on the next
                // start.
                profile.WriteInt("MainX", Location.X);
                profile.WriteInt("MainY", Location.Y);
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void aboutLanreZoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog opens from the timer tick, not from inside the menu's click handler.
            timerMenuItemToStart = "About"; 
            timerMenuItemStart.Start();
        }

        private void About()
        {
            // The version comes from the application's product version, shortened by
            // YAPI.GetShortVersion.
            String text = "QuaviNor Vocal Remover for Windows\n\nVersion: " + YAPI.GetShortVersion(System.Windows.Forms.Application.ProductVersion) + "\n\n" +
            "Copyright 2002-2011\n" +
            "QuaviNor Software Incorporated\n" +
            "All Rights Reserved.";
            YFormAbout fm = new YFormAbout(text);
            fm.Text = "About " + System.Windows.Forms.Application.ProductName;
            fm.ShowDialog();
        }

        private void LicenseKey()
        {
            QuaviNor.GUI.ShowFormReg fm = new QuaviNor.GUI.ShowFormReg();
            // The registration form receives the current TopMost state of this window.
            fm.ShowDialog(profile, this.TopMost);
        }

        private void onlineHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            timerMenuItemToStart = "WebSite"; 
            timerMenuItemStart.Start();
        }

        private void WebSite()
        {
            // Opens the fixed address through the shell's default handler.
            System.Diagnostics.Process.Start("http://download.vendor.example");
        }

        private void Purchase()
        {
            // The purchase address is read from the profile's global settings, not hard-coded.
            String sPurchaseLink = profile.GetStringGlobal("sPurchaseLink");
            System.Diagnostics.Process.Start(sPurchaseLink);
        }

        /// <summary>
        /// Set by each menu handler just before starting the timer. The tick stops the timer first,
        /// so the action runs once; an unknown name does nothing. No Interval is set, so the
        /// Windows Forms default of 100 ms applies.
        /// </summary>
        string timerMenuItemToStart = string.Empty;
        private void timerMenuItemStart_Tick(object sender, EventArgs e)
        {
            timerMenuItemStart.Stop();
            switch(timerMenuItemToStart)
            {
                case "About":       About();        break;
                case "Preferences": Preferences();  break;
                case "WebSite":     WebSite();      break;
                case "Purchase":    Purchase();     break;
                case "LicenseKey":  LicenseKey();   break;
            }
        }

        private void licenseKeyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            timerMenuItemToStart = "LicenseKey"; 
            timerMenuItemStart.Start();
        }

        private void buyNowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            timerMenuItemToStart = "Purchase"; 
            timerMenuItemStart.Start();
        }

        private void preferencesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            timerMenuItemToStart = "Preferences"; 
            timerMenuItemStart.Start();
        }

        private void Preferences()
        {
            FormPreference fm = new FormPreference(profile);
            fm.ShowDialog();
        }

        private void FormVocalRemover_DragDrop(object sender, DragEventArgs e)
        {
            // Only the first dropped file is used. The extension test is case-insensitive through
            // ToLower, anything else is ignored, and so is every drop while playing. A valid drop
            // has the same effect as confirming the Open dialog.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                String[] files = (String[])e.Data.GetData(DataFormats.FileDrop);
                String file = files[0];
                if (!Path.GetExtension(file).ToLower().Equals(".wav") &&
                    !Path.GetExtension(file).ToLower().Equals(".wma") &&
                    !Path.GetExtension(file).ToLower().Equals(".mp3"))
                    return;

                if (PLAY)  return;
                profile.WriteBool("bFileLoadedPreview", true);
                profile.WriteBool("bRealtimePreview", true);
                fileToPlay = file;
                OpenFileName = file;
                yLabelStatus.Text = Path.GetFileName(OpenFileName);

                buttonBtnOpenClose.YButtonState = YEnumButtonState.UP;
                buttonBtnPlayPause.YButtonState = YEnumButtonState.DISABLED;
                buttonBtnStop.YButtonState = YEnumButtonState.DISABLED;
                buttonBtnSave.YButtonState = YEnumButtonState.UP;
            }
        }

        private void FormVocalRemover_DragOver(object sender, DragEventArgs e)
        {
            // Drops need AllowDrop, set in InitializeComponent. Data other than files keeps the
            // default effect of None and is refused.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.All;
            }
        }

        private void controlPanelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Modal; its Preview_Event reaches OnPreview while it is open.
            formControlPanel.ShowDialog();
        }
        
        private void OnPreview(object sender, System.EventArgs e)  
        {
            // After a save has turned realtime preview off, the control panel's preview requests
            // are ignored. Otherwise the "PREVIEW" key picks play or stop.
            if (!profile.GetBool("bRealtimePreview"))
                return;
            if (profile.GetBool("PREVIEW"))
                ClickPlay();
            else
                ClickStop();
        }

        /// <summary>
        /// Unsubscribing first stops profile events from reaching a dying form. waitEvent is set
        /// only after base.Dispose, so when Run wakes, IsDisposed is already true and it returns
        /// instead of calling Invoke.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A player still running (the window closed from the menu or with Alt+F4) is
                // stopped, and the profile lets go of this form.
                if (PLAY)
                {
                    player.Stop();
                }
                profile.Notify_Event -= new EventHandler(profile_Notify_Event);
                profile.Notify_UpdateEvent -= new EventHandler(profile_Notify_UI_Update_Event);
                profile.Notify_DoneEvent -= new EventHandler(profile_Notify_UI_Done_Event);
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            // The update thread wakes to see the form disposed, and ends.
            if (disposing)
            {
                waitEvent.Set();
            }
        }

        /// <summary>
        /// Builds the designer-style parts: the file dialog, the context menu, the timer and form
        /// defaults. The constructor later overrides the client size, background, border and start
        /// position set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormVocalRemover));
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.aboutLanreZoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.preferencesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.controlPanelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.onlineHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.licenseKeyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.buyNowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timerMenuItemStart = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            //
            // contextMenuStrip1
            //
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.aboutLanreZoToolStripMenuItem,
                this.toolStripMenuItem2,
                this.preferencesToolStripMenuItem,
                this.controlPanelToolStripMenuItem,
                this.toolStripSeparator1,
                this.onlineHelpToolStripMenuItem,
                this.licenseKeyToolStripMenuItem,
                this.buyNowToolStripMenuItem,
                this.toolStripMenuItem1,
                this.exitToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(212, 198);
            //
            // aboutLanreZoToolStripMenuItem
            //
            this.aboutLanreZoToolStripMenuItem.Name = "aboutLanreZoToolStripMenuItem";
            this.aboutLanreZoToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
            this.aboutLanreZoToolStripMenuItem.Text = "About QuaviNor Vocal Remover";
            this.aboutLanreZoToolStripMenuItem.Click += new System.EventHandler(this.aboutLanreZoToolStripMenuItem_Click);
            //
            // toolStripMenuItem2
            //
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(208, 6);
            //
            // preferencesToolStripMenuItem
            //
            this.preferencesToolStripMenuItem.Name = "preferencesToolStripMenuItem";
            this.preferencesToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
            this.preferencesToolStripMenuItem.Text = "Preferences...";
            this.preferencesToolStripMenuItem.Click += new System.EventHandler(this.preferencesToolStripMenuItem_Click);
            //
            // controlPanelToolStripMenuItem
            //
            this.controlPanelToolStripMenuItem.Name = "controlPanelToolStripMenuItem";
            this.controlPanelToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
            this.controlPanelToolStripMenuItem.Text = "Control Panel...";
            this.controlPanelToolStripMenuItem.Click += new System.EventHandler(this.controlPanelToolStripMenuItem_Click);
            //
            // toolStripSeparator1
            //
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(208, 6);
            //
            // onlineHelpToolStripMenuItem
            //
            this.onlineHelpToolStripMenuItem.Name = "onlineHelpToolStripMenuItem";
            this.onlineHelpToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
            this.onlineHelpToolStripMenuItem.Text = "WebSite";
            this.onlineHelpToolStripMenuItem.Click += new System.EventHandler(this.onlineHelpToolStripMenuItem_Click);
            //
            // licenseKeyToolStripMenuItem
            //
            this.licenseKeyToolStripMenuItem.Name = "licenseKeyToolStripMenuItem";
            this.licenseKeyToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
            this.licenseKeyToolStripMenuItem.Text = "License Key";
            this.licenseKeyToolStripMenuItem.Click += new System.EventHandler(this.licenseKeyToolStripMenuItem_Click);
            //
            // buyNowToolStripMenuItem
            //
            this.buyNowToolStripMenuItem.Name = "buyNowToolStripMenuItem";
            this.buyNowToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
            this.buyNowToolStripMenuItem.Text = "Buy Now";
            this.buyNowToolStripMenuItem.Click += new System.EventHandler(this.buyNowToolStripMenuItem_Click);
            //
            // toolStripMenuItem1
            //
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(208, 6);
            //
            // exitToolStripMenuItem
            //
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4)));
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            //
            // timerMenuItemStart
            //
            this.timerMenuItemStart.Tick += new System.EventHandler(this.timerMenuItemStart_Tick);
            //
            // FormVocalRemover
            //
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(329, 208);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.MaximizeBox = false;
            this.Name = "FormVocalRemover";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "QuaviNor Vocal Remover";
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.FormVocalRemover_DragDrop);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormVocalRemover_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormVocalRemover_MouseMove);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.FormVocalRemover_DragOver);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
