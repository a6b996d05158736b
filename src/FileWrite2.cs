using System.Windows.Forms;

namespace QuaviNor
{
	/// <summary>
	/// Adds nothing to FileWrite1; all behaviour comes from the base class.
	/// </summary>
	public class FileWrite2 : FileWrite1
	{
        public FileWrite2()
        {

        }

	}
}
