using System;
using System.IO;

namespace QuaviNor.ZenriNex
{
	/// <summary>
	/// Writes a PCM WAVE file: Open writes the header, Write appends the data and Close fills in the
	/// RIFF and data sizes.
	/// </summary>
	public class FileWrite
	{
		private BinaryWriter writer;
		private uint dataLength;

		public void Open(string file, ushort nChannels, uint nSamplesPerSec, ushort wBitsPerSample, ushort cbSize)
		{
			ushort nBlockAlign = (ushort)(nChannels * wBitsPerSample / 8);
			writer = new BinaryWriter(new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.Read));
			writer.Write(System.Text.Encoding.ASCII.GetBytes("RIFF"));
			writer.Write((uint)0);
			writer.Write(System.Text.Encoding.ASCII.GetBytes("WAVEfmt "));
			// cbSize is 0 for PCM, whose format record is the 16 bytes below.
			writer.Write((uint)16);
			writer.Write((ushort)1);
			writer.Write(nChannels);
			writer.Write(nSamplesPerSec);
			writer.Write(nSamplesPerSec * nBlockAlign);
			writer.Write(nBlockAlign);
			writer.Write(wBitsPerSample);
			writer.Write(System.Text.Encoding.ASCII.GetBytes("data"));
			writer.Write((uint)0);
			dataLength = 0;
		}

		public void Write(byte[] b, int len)
		{
			writer.Write(b, 0, len);
			dataLength += (uint)len;
		}

		public void Close()
		{
			long dataStart = writer.BaseStream.Position - dataLength;
			// RIFF chunks are padded to an even size.
			if (dataLength % 2 == 1)
				writer.Write((byte)0);
			writer.Seek(4, SeekOrigin.Begin);
			writer.Write((uint)(writer.BaseStream.Length - 8));
			writer.Seek((int)dataStart - 4, SeekOrigin.Begin);
			writer.Write(dataLength);
			writer.Close();
		}
	}
}
