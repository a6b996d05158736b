/*
 * Stand-in for the program's native sound library (sound card input and output, Windows Media
 * start-up). These machines have no sound device, so:
 * - the input hands its callback blocks of about 1/30 s at the real-time pace of the opened
 *   format, taken from the WAV file named by QUAVINOR_LINE_IN, and silence when it is unset or
 *   used up;
 * - the output takes written blocks at the real-time pace of the opened format, and writes what
 *   was played to the WAV file named by QUAVINOR_LINE_OUT when it is set;
 * - the Windows Media start-up and shut-down have nothing to do (stubs/WindowsMedia.cs decodes).
 */
using System;
using System.Diagnostics;
using System.Threading;
using QuaviNor.ZenriNex;

namespace QuaviNor
{
	public static class NativeSound
	{
		private static CALLBACKBUFFER inputCallBack;
		private static Thread inputThread;
		private static volatile bool inputOpen;

		private static FileWrite lineOut;
		private static Stopwatch outputClock;
		private static long outputBytes;
		private static long outputBytesPerSec;

		public static void Initialize_WMA()
		{
		}

		public static void Terminate_WMA()
		{
		}

		public static void InitializeInputStream()
		{
		}

		public static void TerminateInputStream()
		{
			CloseInputStream();
			inputCallBack = null;
		}

		public static void InputStreamDataCallBack(CALLBACKBUFFER callBack)
		{
			inputCallBack = callBack;
		}

		public static void OpenInputStream(int deviceId, int channels, int samplesPerSec, int bitsPerSample)
		{
			CloseInputStream();
			int blockAlign = channels * bitsPerSample / 8;
			int blockSize = blockAlign * (samplesPerSec / 30);
			long blockMicroseconds = 1000000L * blockSize / (blockAlign * samplesPerSec);
			FileRead source = OpenLineIn();
			inputOpen = true;
			inputThread = new Thread(delegate ()
			{
				Stopwatch clock = Stopwatch.StartNew();
				CallBackParam param = new CallBackParam();
				int[] peaks = new int[2];
				for (int n = 1; inputOpen; n++)
				{
					int wait = (int)(n * blockMicroseconds / 1000 - clock.ElapsedMilliseconds);
					if (wait > 0)
						Thread.Sleep(wait);
					byte[] block = new byte[blockSize];
					// 8-bit silence is 128.
					if (bitsPerSample == 8)
						for (int i = 0; i < blockSize; i++)
							block[i] = 128;
					int filled = 0;
					while (source != null && filled < blockSize)
					{
						int count = source.Read(block, filled, blockSize - filled);
						if (count == -1)
							break;
						filled += count;
					}
					GetPeaks2(block, blockSize, peaks);
					param.left = peaks[0];
					param.right = peaks[1];
					param.pos = n;
					CALLBACKBUFFER callBack = inputCallBack;
					if (callBack != null && inputOpen)
						callBack(block, blockSize, ref param);
				}
				if (source != null)
					source.Close();
			});
			inputThread.IsBackground = true;
			inputThread.Start();
		}

		private static FileRead OpenLineIn()
		{
			string file = Environment.GetEnvironmentVariable("QUAVINOR_LINE_IN");
			if (string.IsNullOrEmpty(file))
				return null;
			FileRead source = new FileRead();
			uint nAvgBytesPerSec, nSamplesPerSec;
			ushort nChannels, wBitsPerSample;
			int bufferSize;
			if (source.Open(file, out nAvgBytesPerSec, out nChannels, out nSamplesPerSec, out wBitsPerSample, out bufferSize) != 0)
				return null;
			return source;
		}

		public static void CloseInputStream()
		{
			inputOpen = false;
			if (inputThread != null && inputThread != Thread.CurrentThread)
				inputThread.Join();
			inputThread = null;
		}

		public static void OpenOutputStream(int deviceId, int channels, int samplesPerSec, int bitsPerSample)
		{
			outputBytesPerSec = channels * bitsPerSample / 8 * samplesPerSec;
			outputBytes = 0;
			outputClock = Stopwatch.StartNew();
			string file = Environment.GetEnvironmentVariable("QUAVINOR_LINE_OUT");
			lineOut = null;
			if (!string.IsNullOrEmpty(file))
			{
				lineOut = new FileWrite();
				lineOut.Open(file, (ushort)channels, (uint)samplesPerSec, (ushort)bitsPerSample, 0);
			}
		}

		/// <summary>
		/// Returns once the block has had the time to play.
		/// </summary>
		public static void WriteOutputStream(byte[] data, int length)
		{
			if (lineOut != null)
				lineOut.Write(data, length);
			outputBytes += length;
			int wait = (int)(outputBytes * 1000 / outputBytesPerSec - outputClock.ElapsedMilliseconds);
			if (wait > 0)
				Thread.Sleep(wait);
		}

		public static void CloseOutputStream()
		{
			if (lineOut != null)
				lineOut.Close();
			lineOut = null;
		}

		/// <summary>
		/// The peaks of the left and right 16-bit samples of the block, on a 0..100 scale.
		/// </summary>
		public static void GetPeaks2(byte[] data, int length, int[] VU)
		{
			int left = 0, right = 0;
			for (int i = 0; i + 3 < length; i += 4)
			{
				left = Math.Max(left, Math.Abs((int)BitConverter.ToInt16(data, i)));
				right = Math.Max(right, Math.Abs((int)BitConverter.ToInt16(data, i + 2)));
			}
			VU[0] = left * 100 / 32768;
			VU[1] = right * 100 / 32768;
		}
	}
}
