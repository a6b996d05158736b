using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace QuaviNor
{
	#region Enumerations
	public enum Encode {WMA, MP3, WAV, VOX}
	/// <summary>
	/// Values differ from Encode: WMA is 0 there but 4 here, so convert by name, not by cast.
	/// </summary>
	internal enum FileType {AIFF, MP3, VOX, WAV, WMA};
	#endregion

	#region Delegates
	// For dotnet
	public delegate void EventCallback(object sender, EventArgs e);
	public delegate void EventDelegate  (long p1, long p2, long p3);
	// For library
	public delegate int GetIntFPTR([MarshalAs(UnmanagedType.LPWStr)] string s1, int i);
	// For library
	[return:MarshalAs(UnmanagedType.LPWStr)]
	public delegate string GetStringFPTR([MarshalAs(UnmanagedType.LPWStr)] string s1, [MarshalAs(UnmanagedType.LPWStr)] string s2);
	// For library: one block of sound input, its valid byte count and its peaks and position
	public delegate void CALLBACKBUFFER(byte[] p1, int p2, ref CallBackParam p3);

	public struct CallBackParam
	{
		public int left;
		public int right;
		public int pos;
	}
	#endregion
}
