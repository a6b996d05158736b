/*
 * Starts the application: Main raises process priority and hands off to Start, whose constructor
 * does all remaining work. Start restores a saved profile, writes product code, version and
 * purchase link into it, and shows a trial dialog unless the profile's bLicense flag is set. The
 * main form then runs between Initialize_WMA and Terminate_WMA, and the profile is stored after it
 * closes.
 */
using System;
using System.Windows.Forms;

namespace QuaviNor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] Args)
        {
            YAPI.GoProcessPriorityRealTime();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The message loop and every later step run inside this constructor call.
            new Start(Args);
        }
    }

    class Start
    {
        YProfile profile;
        string sProductCode = "YVRWINDOWS";
        string sProductVersion = YAPI.GetShortVersion(Application.ProductVersion);
        string sProfilename = "LanreZoWin";
        string sPurchaseLink = "https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=PAYPAL_BUTTON_ID";

        public Start(string[] Args)
        {
            profile = new YProfile();

            // A first argument starting "Uninstall<>" ends startup before the profile is restored
            // or any form is shown.
            if ((Args.Length >= 1) && (Args[0].StartsWith("Uninstall<>")))
                return;

            profile.RestoreProfile(sProfilename);
            profile.WriteStringGlobal("sProductCode", sProductCode);
            profile.WriteStringGlobal("sProductVersion", sProductVersion);
            profile.WriteStringGlobal("sPurchaseLink", sPurchaseLink);

            // Read after RestoreProfile, so a stored licence flag skips the dialog.
            if (!profile.GetBoolGlobal("bLicense"))
            {
                GUI.FormStart frmStart = new GUI.FormStart(profile);
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormVocalRemover));
                frmStart.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
                frmStart.Text = Application.ProductName;
                frmStart.message = string.Format("Thank you for trying {0}.\r\n\r\nProcessing length is limited in trial mode. You need to buy a license key to convert it to a full version.", Application.ProductName);
                // Any result other than OK returns before WMA setup, so neither the main form nor
                // Terminate_WMA is reached.
                if (DialogResult.OK != frmStart.ShowDialog())
                    return;
            }

            NativeSound.Initialize_WMA();

            Application.Run(new FormVocalRemover(profile));

            // Reached only after the main form closes.
            profile.StoreProfile();

            NativeSound.Terminate_WMA();
        }
    }
}
