using System.Windows.Forms;

namespace QuaviNor
{
	/// <summary>
	/// Adds nothing to FileRead; all behaviour comes from the base class.
	/// </summary>
	public class FileRead1 : FileRead
	{
		public FileRead1()
		{
        }
    }
}
