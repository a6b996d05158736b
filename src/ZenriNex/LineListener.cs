/*
 * Empty internal class with only a parameterless constructor and no state.
 */
using System.Windows.Forms;

namespace QuaviNor.ZenriNex
{
	internal class LineListener
	{
		public LineListener()
		{
		}
	}
}
