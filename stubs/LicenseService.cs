/*
 * Stand-in for the client of the vendor's licence web service, which can't be had here. It takes
 * the service's address from the program's settings, contacts nothing and always refuses, so the
 * program stays in trial mode.
 */
namespace QuaviNor.com.quavinor.license
{
	public class license
	{
		public string Url;

		public license()
		{
			Url = QuaviNor.Properties.Settings.Default.LanreZo_com_quavinor_license_license;
		}

		/// <summary>
		/// Whether the email and key hold a licence for the product and version: never.
		/// </summary>
		public bool IsLicensed(string email, string key, string productCode, string productVersion)
		{
			return false;
		}
	}
}
