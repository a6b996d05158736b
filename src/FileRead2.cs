/*
 * Adds nothing to FileRead; every behaviour comes from the base class.
 */
using System.Windows.Forms;
using QuaviNor.ZenriNex;

namespace QuaviNor
{
	public class FileRead2 : FileRead
	{
        public FileRead2()
        {
        }
    }
}
