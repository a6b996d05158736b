/*
 * Opens a wave file through FileRead and exposes it as a stream of PCM bytes or 16-bit samples.
 * Open fills a WAVEFORMATEX from FileRead's out values, derives the PCM block alignment and builds
 * an AudioFormat; every later read forwards to the same FileRead, so Open must succeed before any
 * read or close. AudioInputStream reports the file's own format. AudioInputMono16Stream always
 * reports 16-bit mono and averages stereo channels when mono samples are asked for. The LoopRead
 * variants keep calling FileRead.LoopRead until the requested count is filled.
 */
using System;

namespace QuaviNor.ZenriNex
{
	public class AudioInputStream
	{
		protected AudioFormat audioFormat;
		protected long frameLength = 0;
		protected long framePos = 0;
		protected int frameSize = 0;
		/// <summary>
		/// Filled by FileRead.Open through an out parameter; getBufferSize returns it unchanged.
		/// </summary>
		private int BufferSize;

		private FileRead fileReader;

		public WAVEFORMATEX wfx;


		public AudioInputStream(String audioFile)
		{
			Open(audioFile);
		}

		public AudioInputStream()
		{
		}

		/// <summary>
		/// Returns FileRead.Open's result; only 0 fills in the format, so any other value leaves
		/// audioFormat null.
		/// </summary>
		public int Open(String audioFile)
		{
			int retval = 0;

			fileReader = new QuaviNor.ZenriNex.FileRead();

			wfx = new WAVEFORMATEX();

			retval = fileReader.Open(audioFile, out wfx.nAvgBytesPerSec, out wfx.nChannels, out wfx.nSamplesPerSec, out wfx.wBitsPerSample, out BufferSize);

			if (retval == 0)
			{
				wfx.wFormatTag = 1;
				// Bytes per frame: 2 channels × 16 bits / 8 = 4.
				wfx.nBlockAlign = (ushort)(wfx.nChannels * wfx.wBitsPerSample / 8); //(channels * sampleSizeInBits) / 8

				audioFormat = new AudioFormat((int)wfx.nSamplesPerSec, wfx.wBitsPerSample, wfx.nChannels, wfx.nBlockAlign, (int)wfx.nSamplesPerSec, false);

			}
			return retval;

		}




		public AudioFormat getFormat()
		{
			return audioFormat;
		}



		public long getFrameLength()
		{
			return frameLength;
		}

		public int getBufferSize()
		{
			return BufferSize;
		}

		public long getStreamLength()
		{
			// Treats the duration as 100-nanosecond ticks: bytes per second × ticks / 10,000,000.
			// For 176400 bytes/s over 30 s (300,000,000 ticks) this gives 5,292,000 bytes;
			// multiplying in long before dividing keeps fractions of a second.
			return ((long)(int)wfx.nAvgBytesPerSec * (long)fileReader.GetFileDuration()) / (10 * 1000 * 1000);
		}

		public ulong GetFileDuration()
		{
			return fileReader.GetFileDuration();
		}

		public int available()
		{
			return 0;
		}


		public void close()
		{
			fileReader.Close();
		}

		public void mark(int readlimit)
		{
		}

		private bool markSupported()
		{
			return false;
		}

		/// <summary>
		/// Returns the next byte, or -1 at the end of the data.
		/// </summary>
		public int read()
		{
			byte[] b = new byte[1];
			if (read(b) == -1)
				return -1;
			return b[0];
		}

		public int read(byte[] b)
		{
			return read(b, 0, b.Length);
		}



		public int read(byte[] b, int off, int len)
		{
			
			return fileReader.Read(b, off, len);
		}

		/// <summary>
		/// Reads len 16-bit little-endian samples into dd at off, looping because FileRead.Read may
		/// return fewer bytes than asked. Returns the number of whole samples read, or -1 when len
		/// is not positive or nothing was read. len must not exceed dd.Length, the byte buffer's
		/// size in samples.
		/// </summary>
		public int ReadInt16(short[] dd, int off, int len)
		{

			if (len <= 0)
			{
				return -1;
			}

			byte[] b = new byte[dd.Length * 2];

			int readed = 0;
			int readedSum = 0;

			int needRead = len * 2;

			while (needRead > 0)
			{
				readed = fileReader.Read(b, readedSum, needRead);
				if (readed <= 0)
				{
					break;
				}
				readedSum += readed;
				needRead -= readed;
			}

			// An odd trailing byte is dropped by readedSum / 2.
			for (int i = 0; i < readedSum / 2; ++i)
			{
				dd[i + off] = BitConverter.ToInt16(b, 2 * i);
			}
			if (readedSum == 0)
			{
				return -1;
			}

			return readedSum / 2;
		}

		public int ReadDouble(double[] dd, int ddoff, int ddlen)
		{


			byte[] buffer = new byte[dd.Length * 2];
			// buffer is sized from dd.Length, so ddoff + ddlen must fit within dd.Length; -1 from
			// FileRead is passed back, and other counts are halved into samples.
			int retval = fileReader.Read(buffer, ddoff * 2, ddlen * 2);
			if (retval == -1)
			{
				return retval;
			}
			Array.Copy(YAPI.Double2Byte(buffer, buffer.Length), ddoff, dd, ddoff, retval / 2);
			return retval / 2;

		}

		public int LoopRead(byte[] b, int off, int len)
		{
			return fileReader.LoopRead(b, off, len);
		}

		/// <summary>
		/// Unlike ReadInt16, there is no stop on a short read, so this returns only once len * 2
		/// bytes are gathered, and it always returns len.
		/// </summary>
		public int LoopReadInt16(short[] dd, int off, int len)
		{
			if (len <= 0)
			{
				return -1;
			}

			byte[] b = new byte[dd.Length * 2];

			int readed = 0;
			int readedSum = 0;

			int needRead = len * 2;

			while (needRead > 0)
			{
				readed = fileReader.LoopRead(b, readedSum, needRead);
				readedSum += readed;
				needRead -= readed;
			}

			for (int i = 0; i < len; ++i)
			{
				dd[i + off] = BitConverter.ToInt16(b, 2 * i);
			}


			return len;
		}


		public void reset()
		{
		}

		public long skip(long n)
		{
			return 0;
		}
	}



	public class AudioInputMono16Stream
	{
		protected AudioFormat audioFormat;
		protected long frameLength = 0;
		protected long framePos = 0;
		protected int frameSize = 0;
		public int BufferSize;
		private FileRead fileReader;
		private WAVEFORMATEX wfx;


		public AudioInputMono16Stream(String audioFile)
		{
			Open(audioFile);
		}

		public AudioInputMono16Stream()
		{

		}

		public int Open(String audioFile)
		{
			int retval = 0;

			fileReader = new QuaviNor.ZenriNex.FileRead();

			wfx = new WAVEFORMATEX();

			// nAvgBytesPerSec, nChannels, nSamplesPerSec, wBitsPerSample

			retval = fileReader.Open(audioFile, out wfx.nAvgBytesPerSec, out wfx.nChannels, out wfx.nSamplesPerSec, out wfx.wBitsPerSample, out BufferSize);

			if (retval == 0)
			{
				wfx.wFormatTag = 1;// WAVE_FORMAT_PCM=1

				wfx.nBlockAlign = (ushort)(wfx.nChannels * wfx.wBitsPerSample / 8); //(channels * sampleSizeInBits) / 8

				// Reports 16-bit mono (2 bytes per frame) whatever the file holds, matching the
				// one-short-per-value reads below.
				frameSize = 2;
				audioFormat = new AudioFormat((int)wfx.nSamplesPerSec, 16, 1, frameSize, (int)wfx.nSamplesPerSec, false);

			}
			return retval;

		}

		public AudioFormat getFormat()
		{
			return audioFormat;
		}

		public long getStreamLength()
		{
			return ((long) (int) wfx.nAvgBytesPerSec *(long) fileReader.GetFileDuration()) / (10 * 1000 * 1000);
		}

		public void close()
		{
			fileReader.Close();
		}

		public int read()
		{
			byte[] b = new byte[1];
			if (read(b) == -1)
				return -1;
			return b[0];
		}

		public int read(byte[] b)
		{
			return read(b, 0, b.Length);
		}

		public int read(byte[] b, int off, int len)
		{
			return fileReader.Read(b, off, len);
		}


		/// <summary>
		/// For stereo, reads 2 × samples interleaved values and averages each left/right pair with
		/// integer division, so 100 and 301 give 200. Halving the count turns ReadInt16's -1 into
		/// 0. Mono files are read directly.
		/// </summary>
		public int ReadInt16Mono(short[] dd, int off, int samples)
		{
			if (wfx.nChannels == 2)
			{
				short[] stereo = new short[samples * 2];
				int retval = ReadInt16(stereo, 0, samples * 2);
				for (int i = 0; i < samples; ++i)
				{
					dd[i + off] = (short)((stereo[2 * i] + stereo[2 * i + 1]) / 2);
				}
				return retval / 2;
			}
			else
			{
				return ReadInt16(dd, off, samples);
			}
		}

		/// <summary>
		/// Walks the stereo values in pairs and writes pair i / 2 at off + i / 2.
		/// </summary>
		public int LoopReadInt16Mono(short[] dd, int off, int samples)
		{
			if (wfx.nChannels == 2)
			{
				short[] stereo = new short[dd.Length * 2];
				int retval = LoopReadInt16(stereo, 0, samples * 2);
				for (int i = 0; i < retval - 1; i += 2)
				{
					dd[i / 2 + off] = (short)((stereo[i] + stereo[i + 1]) / 2);
				}
				return retval / 2;
			}
			else
			{
				return LoopReadInt16(dd, off, samples);
			}
		}

		/// <summary>
		/// samples counts individual channel values, and the byte count is bytes per sample ×
		/// samples, so 512 16-bit values need 1024 bytes.
		/// </summary>
		public int ReadInt16(short[] dd, int off, int samples)
		{

			if (samples <= 0)
			{
				return -1;
			}

			// 16bit 사운드 파일이면, (wfx.wBitsPerSample =16)
			// samples값은 전체 2byte로 나타내는 만큼 들어오고, len은 1byte씩 나타내는 만큼 들어온다.
			int len = wfx.wBitsPerSample / 8 * samples;
			byte[] b = new byte[len];

			int readed = 0;
			int readedSum = 0;


			while (len > 0)
			{
				readed = fileReader.Read(b, readedSum, len);
				if (readed <= 0)
				{
					break;
				}
				readedSum += readed;
				len -= readed;
			}

			// Only whole samples count. 8-bit bytes are stored as 0..255, not rescaled or
			// recentered.
			int samplesRead = readedSum / (wfx.wBitsPerSample / 8);
			for (int i = 0; i < samplesRead; ++i)
			{

				if (wfx.wBitsPerSample == 16)
				{
					dd[i + off] = BitConverter.ToInt16(b, 2 * i);
				}
				else if (wfx.wBitsPerSample == 8)
				{
					dd[i + off] = b[i];
				}

			}
			if (readedSum == 0)
			{
				return -1;
			}

			return samplesRead;
		}

		public int LoopReadInt16(short[] dd, int off, int samples)
		{
			if (samples <= 0)
			{
				return -1;
			}

			// The byte count uses the bytes of one value, as the decode loop takes samples values
			// from the start of b; for 16-bit that is 2 bytes each.
			int step = wfx.wBitsPerSample / 8;

			int len = step * samples;
			byte[] b = new byte[len];

			int readed = 0;
			int readedSum = 0;


			// No check for zero or negative reads, so the loop ends only when LoopRead has
			// supplied len bytes.
			while (len > 0)
			{
				readed = fileReader.LoopRead(b, readedSum, len);
				readedSum += readed;
				len -= readed;
			}

			for (int i = 0; i < samples; ++i)
			{
				if (wfx.wBitsPerSample == 16)
				{
					dd[i + off] = BitConverter.ToInt16(b, 2 * i);
				}
				else if (wfx.wBitsPerSample == 8)
				{
					dd[i + off] = b[i];
				}
			}


			return samples;
		}
	}


}
