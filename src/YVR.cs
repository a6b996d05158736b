using System;

namespace QuaviNor
{
	/// <summary>
	/// Removes the vocals from 16-bit little-endian stereo PCM: both output channels keep the
	/// difference of the two input channels, so what they share (the centre, where vocals sit)
	/// cancels out, and the low band of their sum is added back in proportion to the bass setting.
	/// </summary>
	public static class YVR
	{
		/// <summary>
		/// Weight of the new sample in each of the two one-pole low-pass stages; about 140 Hz at
		/// 44100 Hz.
		/// </summary>
		private const double LowPassWeight = 0.02;

		private static int bass;
		private static double lowPass1, lowPass2;

		/// <summary>
		/// The bass boost setting, 0..100: the share of the sum's low band that is added back.
		/// </summary>
		public static void SetLOWPASS(int value)
		{
			bass = value;
		}

		/// <summary>
		/// Writes size bytes of input, vocals removed, to output at offset. The low-pass filter's
		/// state carries over from block to block.
		/// </summary>
		public static void VR(byte[] input, int size, byte[] output, int offset)
		{
			for (int i = 0; i + 3 < size; i += 4)
			{
				int left = BitConverter.ToInt16(input, i);
				int right = BitConverter.ToInt16(input, i + 2);
				lowPass1 += LowPassWeight * (left + right - lowPass1);
				lowPass2 += LowPassWeight * (lowPass1 - lowPass2);
				double sample = left - right + lowPass2 * bass / 100;
				short value = (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, Math.Round(sample)));
				output[offset + i] = output[offset + i + 2] = (byte)(value & 0xff);
				output[offset + i + 1] = output[offset + i + 3] = (byte)((value >> 8) & 0xff);
			}
		}
	}
}
