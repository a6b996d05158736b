/*
 * Clip is an empty class with only a parameterless constructor.
 */
using System.Net.Sockets;
using System.Windows.Forms;

namespace QuaviNor.ZenriNex
{
	class Clip
	{

		public Clip()
		{
		}

	}

}
