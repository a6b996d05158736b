using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using QuaviNor.ZenriNex;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuaviNor.Tests
{
	/// <summary>
	/// Makes sound files for the tests and measures what the program wrote.
	/// </summary>
	static class TestAudio
	{
		public static string Folder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "QuaviNorTests", Guid.NewGuid().ToString());
			Directory.CreateDirectory(folder);
			return folder;
		}

		/// <summary>
		/// Writes a 16-bit WAV whose sample for frame n and channel c is sample(n, c).
		/// </summary>
		public static string Wave(string file, int rate, int channels, double seconds, Func<int, int, double> sample)
		{
			int frames = (int)(rate * seconds);
			byte[] data = new byte[frames * channels * 2];
			for (int n = 0; n < frames; n++)
				for (int c = 0; c < channels; c++)
				{
					short value = (short)Math.Round(sample(n, c));
					data[(n * channels + c) * 2] = (byte)(value & 0xff);
					data[(n * channels + c) * 2 + 1] = (byte)((value >> 8) & 0xff);
				}
			FileWrite writer = new FileWrite();
			writer.Open(file, (ushort)channels, (uint)rate, 16, 0);
			writer.Write(data, data.Length);
			writer.Close();
			return file;
		}

		public static double Tone(int n, int rate, double frequency, double amplitude)
		{
			return amplitude * Math.Sin(2 * Math.PI * frequency * n / rate);
		}

		/// <summary>
		/// A stereo song: a centre tone in both channels and a side tone opposite in the two.
		/// </summary>
		public static string Song(string file, int rate, double seconds, double centre, double side)
		{
			return Wave(file, rate, 2, seconds, (n, c) =>
				Tone(n, rate, centre, 8000) + (c == 0 ? 1 : -1) * Tone(n, rate, side, 8000));
		}

		/// <summary>
		/// Reads a whole file through AudioInputStream as 16-bit samples.
		/// </summary>
		public static short[] Samples(string file, out AudioFormat format)
		{
			AudioInputStream stream = new AudioInputStream();
			Assert.Equal(0, stream.Open(file));
			format = stream.getFormat();
			byte[] buffer = new byte[stream.getBufferSize()];
			List<short> samples = new List<short>();
			int count;
			while ((count = stream.read(buffer, 0, buffer.Length)) != -1)
				for (int i = 0; i + 1 < count; i += 2)
					samples.Add(BitConverter.ToInt16(buffer, i));
			stream.close();
			return samples.ToArray();
		}

		/// <summary>
		/// The amplitude of one frequency in one channel, measured over the whole signal.
		/// </summary>
		public static double Amplitude(short[] samples, int channels, int channel, int rate, double frequency)
		{
			double re = 0, im = 0;
			int frames = samples.Length / channels;
			for (int n = 0; n < frames; n++)
			{
				double angle = 2 * Math.PI * frequency * n / rate;
				re += samples[n * channels + channel] * Math.Cos(angle);
				im += samples[n * channels + channel] * Math.Sin(angle);
			}
			return 2 * Math.Sqrt(re * re + im * im) / frames;
		}

		public static void Ffmpeg(string arguments)
		{
			ProcessStartInfo info = new ProcessStartInfo("ffmpeg", "-nostdin -v error -y " + arguments);
			info.UseShellExecute = false;
			using (Process ffmpeg = Process.Start(info))
			{
				ffmpeg.WaitForExit();
				Assert.Equal(0, ffmpeg.ExitCode);
			}
		}
	}
}
