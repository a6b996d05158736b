/*
 * Reads the PCM data of a sound file: a RIFF/WAVE PCM file (8 or 16 bits, mono or stereo) as it
 * stands, an MP3 file decoded by NLayer to 16-bit PCM, and a WMA file that the Windows Media
 * stand-in (stubs/WindowsMedia.cs) has decoded to a WAVE file.
 */
using System;
using System.IO;
using NLayer;

namespace QuaviNor.ZenriNex
{
	/// <summary>
	/// The PCM format record that the streams fill from FileRead.Open.
	/// </summary>
	public struct WAVEFORMATEX
	{
		public ushort wFormatTag;
		public ushort nChannels;
		public uint nSamplesPerSec;
		public uint nAvgBytesPerSec;
		public ushort nBlockAlign;
		public ushort wBitsPerSample;
	}

	public class FileRead
	{
		private BinaryReader wave;
		private MpegFile mpeg;
		private float[] samples = new float[0];
		private string decodedFile;
		private long dataStart;
		private long dataLength;
		private long position;
		private ulong duration;

		/// <summary>
		/// Returns 0 when the file is open as PCM, 1 when it is missing or can't be read. BufferSize
		/// is a whole number of frames, about a tenth of a second.
		/// </summary>
		public int Open(string file, out uint nAvgBytesPerSec, out ushort nChannels, out uint nSamplesPerSec, out ushort wBitsPerSample, out int BufferSize)
		{
			nAvgBytesPerSec = 0;
			nChannels = 0;
			nSamplesPerSec = 0;
			wBitsPerSample = 0;
			BufferSize = 0;
			try
			{
				string ext = Path.GetExtension(file).ToLower();
				if (ext == ".mp3")
				{
					mpeg = new MpegFile(file);
					nChannels = (ushort)mpeg.Channels;
					nSamplesPerSec = (uint)mpeg.SampleRate;
					wBitsPerSample = 16;
					dataLength = mpeg.Length / sizeof(float) * 2;
				}
				else
				{
					if (ext == ".wma")
					{
						file = decodedFile = WindowsMedia.DecodeToWave(file);
					}
					wave = new BinaryReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read));
					if (!OpenWave(out nChannels, out nSamplesPerSec, out wBitsPerSample))
					{
						Close();
						return 1;
					}
				}
			}
			catch (Exception)
			{
				Close();
				return 1;
			}
			if (nChannels < 1 || nChannels > 2 || nSamplesPerSec == 0 || (wBitsPerSample != 8 && wBitsPerSample != 16))
			{
				Close();
				return 1;
			}
			int blockAlign = nChannels * wBitsPerSample / 8;
			nAvgBytesPerSec = nSamplesPerSec * (uint)blockAlign;
			BufferSize = (int)(nSamplesPerSec / 10) * blockAlign;
			// Rounded up, so that the byte length worked out from the duration is the data's own.
			duration = (ulong)((dataLength * 10000000 + nAvgBytesPerSec - 1) / nAvgBytesPerSec);
			return 0;
		}

		/// <summary>
		/// Reads the "fmt " chunk and finds the "data" chunk, leaving the stream at its start.
		/// </summary>
		private bool OpenWave(out ushort nChannels, out uint nSamplesPerSec, out ushort wBitsPerSample)
		{
			nChannels = 0;
			nSamplesPerSec = 0;
			wBitsPerSample = 0;
			byte[] header = wave.ReadBytes(12);
			if (header.Length < 12 || !YAPI.FullCompare(header, 0, Tag("RIFF")) || !YAPI.FullCompare(header, 8, Tag("WAVE")))
				return false;
			if (!YAPI.FindChunk(wave, Tag("fmt "), false))
				return false;
			int fmtSize = wave.ReadInt32();
			long fmtEnd = wave.BaseStream.Position + fmtSize;
			ushort formatTag = wave.ReadUInt16();
			nChannels = wave.ReadUInt16();
			nSamplesPerSec = wave.ReadUInt32();
			wave.ReadUInt32();
			wave.ReadUInt16();
			wBitsPerSample = wave.ReadUInt16();
			if (formatTag != 1)
				return false;
			if (!YAPI.FindChunk(wave, Tag("data"), false))
			{
				// A chunk of odd size before "data" hides it from FindChunk; search byte by byte.
				wave.BaseStream.Seek(fmtEnd, SeekOrigin.Begin);
				if (!YAPI.SearchChunk(wave, Tag("data")))
					return false;
			}
			long size = wave.ReadUInt32();
			dataStart = wave.BaseStream.Position;
			dataLength = Math.Min(size, wave.BaseStream.Length - dataStart);
			return true;
		}

		private static byte[] Tag(string id)
		{
			return System.Text.Encoding.ASCII.GetBytes(id);
		}

		/// <summary>
		/// Puts up to len bytes at b[off] and returns their count, or -1 at the end of the data.
		/// </summary>
		public int Read(byte[] b, int off, int len)
		{
			int count = (int)Math.Min(len, dataLength - position);
			if (count <= 0)
				return -1;
			if (mpeg != null)
			{
				if (samples.Length < count / 2)
					samples = new float[count / 2];
				count = mpeg.ReadSamples(samples, 0, count / 2);
				for (int i = 0; i < count; i++)
				{
					int value = (int)Math.Round(samples[i] * 32767);
					value = Math.Max(short.MinValue, Math.Min(short.MaxValue, value));
					b[off + 2 * i] = (byte)(value & 0xff);
					b[off + 2 * i + 1] = (byte)((value >> 8) & 0xff);
				}
				count *= 2;
			}
			else
			{
				count = wave.Read(b, off, count);
			}
			if (count <= 0)
				return -1;
			position += count;
			return count;
		}

		/// <summary>
		/// Reads like Read, but goes on from the start of the data when it reaches the end.
		/// </summary>
		public int LoopRead(byte[] b, int off, int len)
		{
			int count = Read(b, off, len);
			if (count != -1)
				return count;
			position = 0;
			if (mpeg != null)
				mpeg.Position = 0;
			else
				wave.BaseStream.Seek(dataStart, SeekOrigin.Begin);
			return Read(b, off, len);
		}

		/// <summary>
		/// The length of the data in 100-nanosecond units.
		/// </summary>
		public ulong GetFileDuration()
		{
			return duration;
		}

		public void Close()
		{
			if (wave != null)
				wave.Close();
			if (mpeg != null)
				mpeg.Dispose();
			wave = null;
			mpeg = null;
			if (decodedFile != null)
				File.Delete(decodedFile);
			decodedFile = null;
		}
	}
}
