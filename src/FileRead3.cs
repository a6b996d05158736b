using System.Windows.Forms;

namespace QuaviNor
{
	/// <summary>
	/// Adds nothing to FileRead; all behaviour comes from the base class.
	/// </summary>
	public class FileRead3 : FileRead
	{
        public FileRead3()
        {

        }
       
	}
}
