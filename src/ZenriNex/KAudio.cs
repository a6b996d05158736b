/*
 * Reads audio through FileRead behind a byte-stream interface, describing it as PCM in a
 * WAVEFORMATEX built from what FileRead.Open reports. AudioFormat holds format values fixed at
 * construction, with getters.
 */
using System;
using System.Security.Permissions;

namespace QuaviNor.ZenriNex
{
	public class InputStream
	{	public FileRead fileReader = null;
		public WAVEFORMATEX wfx;
		public int BufferSize = 1024;
		
		public InputStream(string file)
		{	fileReader = new FileRead();
			wfx = new WAVEFORMATEX();
			
			// Open fills byte rate, channels, sample rate, bit depth and BufferSize through out
			// parameters.
			fileReader.Open(file, out wfx.nAvgBytesPerSec, out wfx.nChannels, out wfx.nSamplesPerSec, out wfx.wBitsPerSample, out BufferSize);
			wfx.wFormatTag = 1;
			// Bytes per frame: 2 channels of 16 bits give 2 × 16 / 8 = 4.
			wfx.nBlockAlign = (ushort)((wfx.nChannels * wfx.wBitsPerSample) / 8);

			fileReader.GetFileDuration();
		}
		/// <summary>
		/// Divides by 10,000,000, treating the duration as 100-nanosecond ticks: 176400 bytes per
		/// second over 50,000,000 ticks gives 882000 bytes.
		/// </summary>
		public Int64 getStreamLength()
		{	return (Int64)(wfx.nAvgBytesPerSec * fileReader.GetFileDuration() / 10000000L);
		}
		
		
		public int available()
		{
			return 0;
		}

		public void close()
		{	fileReader.Close();
		}

		public void mark(int readlimit)
		{
		}

		bool markSupported()
		{
			return false;
		}

		public int read()
		{
			byte[] bs = new byte[1];
			// -1 marks the end of the data.
			if (read(bs) == -1)
				return -1;
			return bs[0];
		}

		public int read(byte[] b)
		{	return read(b, 0, b.Length);
		}
		
		/// <summary>
		/// Returns whatever FileRead.Read returns; read() takes -1 as the end.
		/// </summary>
		public int read(byte[] b, int off, int len)
		{	return fileReader.Read(b, off, len);
		}
		
		public void reset()
		{
		}

		public long skip(long n)
		{
			return 0;
		}
	}

    public class AudioFormat
    {
        private int FrameRate = 0;
        private int BitsPerSample = 0;
        private int Channels = 0;
        private int FrameSize = 0;
        private int SampleRate = 0;
        private bool BigEndian = false;

        public AudioFormat(int BitsPerSample, int Channels, int SampleRate, bool BigEndian)
        {
            // This constructor sets frame rate equal to sample rate.
            this.FrameRate = SampleRate;
            this.BitsPerSample = BitsPerSample;
            this.Channels = Channels;
            // Divides before multiplying: 24 bits and 2 channels give 24 / 8 × 2 = 6, while 12
            // bits give 1 byte per channel.
            this.FrameSize = BitsPerSample / 8 * Channels;
            this.SampleRate = SampleRate;
            this.BigEndian = BigEndian;
        }

        public AudioFormat(int FrameRate, int BitsPerSample, int Channels, int FrameSize, int SampleRate, bool BigEndian)
        {
            this.FrameRate = FrameRate;
            this.BitsPerSample = BitsPerSample;
            this.Channels = Channels;
            this.FrameSize = FrameSize;
            this.SampleRate = SampleRate;
            this.BigEndian = BigEndian;
        }
        public int getFrameRate()
        {
            return FrameRate;
        }

        public int getSampleSizeInBits()
        {
            return BitsPerSample;
        }

        public int getChannels()
        {
            return Channels;
        }

        public int getFrameSize()
        {
            return FrameSize;
        }

        public int getSampleRate()
        {
            return SampleRate;
        }

        public bool isBigEndian()
        {
            return BigEndian;
        }
    }

}
