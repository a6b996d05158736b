/*
 * YPipeOutput.Run calls YSil.Sleep(1000) in an endless loop, so it never returns.
 */
using System.Windows.Forms;
using Microsoft.CSharp;


namespace QuaviNor
{
	public class YPipeOutput : YRunnable
	{

		private YProfile profile;
		private YQueue pipeOutputQue;

		public void Run()
		{
			while (true)
			{
				YSil.Sleep(1000);
			}

		}
	}
}
