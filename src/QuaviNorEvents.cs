/*
 * Defines event-argument types that carry data between the audio classes and their listeners:
 * numbered messages, text with a related object, progress with an optional name, three long values
 * for a finished wave-out, and a recorded block with its valid length and a CallBackParam.
 */
using System;

namespace QuaviNor
{
	public class YEventMessageArgs : System.EventArgs
	{
		public int messageID;
		public int messageInteger;
		public string messageText;
		
		public YEventMessageArgs(int messageID, int messageInteger,string messageText)
		{
			this.messageID = messageID;
			this.messageInteger = messageInteger;
			this.messageText = messageText;
		}
	}

	public class YEventTextArgs : System.EventArgs
	{
		public string text;
		public object o;
		
		public YEventTextArgs(object o, string text)
		{
			this.o = o;
			this.text = text;
		}
	}
	
	public class YEventProgressArgs : System.EventArgs
	{
		public int progress;
		/// <summary>
		/// Defaults to an empty string, so the one-argument constructor never leaves it null.
		/// </summary>
		public string progressname = string.Empty;

		public YEventProgressArgs(int progress)
		{
			this.progress = progress;
		}

		public YEventProgressArgs(int progress, string progressname)
		{
			this.progress = progress;
			this.progressname = progressname;
		}
	}

	public class YEventWaveOutDoneArgs : System.EventArgs
	{
		public long p1;
		public long p2;
		public long p3;
		public YEventWaveOutDoneArgs(long p1, long p2, long p3)
		{
			this.p1 = p1;
			this.p2 = p2;
			this.p3 = p3;
		}
	}

	public class YEventWaveInDataArgs : System.EventArgs
	{
		public byte[] p1;
		public int p2;
		public CallBackParam p3;
		/// <summary>
		/// Lets a producer create one instance and refill its fields for each block.
		/// </summary>
		public YEventWaveInDataArgs() { }

		public YEventWaveInDataArgs(byte[] p1, int p2, ref CallBackParam p3)
		{
			this.p1 = p1;
			this.p2 = p2;
			this.p3 = p3;
		}
	}
}
