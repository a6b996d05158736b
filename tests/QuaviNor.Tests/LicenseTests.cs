/*
 * Shows the registration dialog modally and uses a WinForms timer to drive it. Because the timer
 * ticks on the UI thread inside the modal loop, it can fill in an email and four key parts, press
 * OK, then close the next form that is not FormReg. The dialog is then expected to return OK,
 * store the email and the dashed key globally, and leave bLicense false.
 */
using System.Windows.Forms;
using QuaviNor.GUI;
using Xunit;

namespace QuaviNor.Tests
{
	public class LicenseTests
	{
		[Fact]
		public void ConfirmedKeyIsStoredRefusedAndLeavesTrialMode()
		{
			YProfile profile = new YProfile(TestAudio.Folder());
			profile.RestoreProfile("LicenseTest");
			profile.WriteStringGlobal("sProductCode", "YVRWINDOWS");
			profile.WriteStringGlobal("sProductVersion", "1.0");
			bool entered = false, refused = false;
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form is FormReg && !entered)
					{
						entered = true;
						form.Controls["textBoxEmail"].Text = "user@example.com";
						for (int i = 1; i <= 4; i++)
							form.Controls["textBoxKey" + i].Text = "ABC" + i;
						((Button)form.Controls["buttonOK"]).PerformClick();
						return;
					}
					// Any other form seen after the key was entered counts as the refusal, and
					// closing it lets ShowDialog return.
					if (!(form is FormReg) && entered)
					{
						refused = true;
						form.Close();
						return;
					}
				}
			};
			timer.Start();
			DialogResult result = new ShowFormReg().ShowDialog(profile, false);
			// Disposing the timer after the dialog returns stops further ticks from touching
			// forms.
			timer.Dispose();

			Assert.Equal(DialogResult.OK, result);
			Assert.True(refused);
			Assert.Equal("user@example.com", profile.GetStringGlobal("sEmail"));
			Assert.Equal("ABC1-ABC2-ABC3-ABC4", profile.GetStringGlobal("sKey"));
			Assert.False(profile.GetBoolGlobal("bLicense"));
		}
	}
}
