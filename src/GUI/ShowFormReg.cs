/*
 * Shows the registration dialog and, when it returns OK, checks the stored email and key with the
 * licence class and saves the answer.
 */
using System.Windows.Forms;
using QuaviNor.com.quavinor.license;

namespace QuaviNor.GUI
{
	/// <summary>
	/// Shows FormReg and asks the licence service about the email and key that it stored.
	/// </summary>
	public class ShowFormReg
	{
		public DialogResult ShowDialog(YProfile profile, bool topMost)
		{
			FormReg formReg = new FormReg(profile);
			formReg.TopMost = topMost;
			DialogResult result = formReg.ShowDialog();
			if (result == DialogResult.OK)
			{
				// The license class shown returns false for every input, so after OK "bLicense" is
				// written false, the profile is stored and the refusal message appears.
				bool licensed = new license().IsLicensed(profile.GetStringGlobal("sEmail"), profile.GetStringGlobal("sKey"),
					profile.GetStringGlobal("sProductCode"), profile.GetStringGlobal("sProductVersion"));
				profile.WriteBoolGlobal("bLicense", licensed);
				profile.StoreProfile();
				if (!licensed)
					MessageBox.Show("Sorry, this email and license key were not accepted.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			return result;
		}
	}
}
