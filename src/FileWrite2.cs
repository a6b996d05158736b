using System.Windows.Forms;
using QuaviNor.ZenriNex;

namespace QuaviNor
{
	/// <summary>
	/// Adds nothing to FileWrite; all behaviour comes from the base class.
	/// </summary>
	public class FileWrite2 : FileWrite
	{
        public FileWrite2()
        {

        }

	}
}
