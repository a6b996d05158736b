/*
 * Constructing YPipeSpawn starts YPipeGUIEventLoop and YPipeEventWriteQue on the same profile,
 * each through a new YSil; Run then calls spawn and swallows any exception.
 */
using System;
using System.Windows.Forms;
using System.Net.Sockets;
using Microsoft.CSharp;

namespace QuaviNor
{
	public class YPipeSpawn : YRunnable
	{
		
		private YProfile profile;

		public YPipeSpawn(YProfile profile)
		{
			this.profile = profile;
			new YSil(new YPipeGUIEventLoop(profile)).Start();
			new YSil(new YPipeEventWriteQue(profile)).Start();
			
		}

		public void Run()
		{
			try
			{
				spawn();
			}
			catch (Exception)
			{
				
			}
		}

		private void spawn()
		{

		}

	}
}
