/*
 * YPipeInput.Run spins in an empty endless loop and never returns.
 */
using System.Windows.Forms;
using Microsoft.CSharp;



namespace QuaviNor
{
	public class YPipeInput : YRunnable
	{
		private YProfile profile;
	
		public void Run()
		{
				while (true)
				{
					
				}
		}
	}

}
