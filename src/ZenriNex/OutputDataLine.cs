namespace QuaviNor.ZenriNex
{
	public class OutputDataLine
	{
		YLineOut line;
		QuaviNor.ZenriNex.AudioFormat audioFormat;
		int bufferLength;

		/// <summary>
		/// Only stores the format and size; the device itself is opened in start.
		/// </summary>
		public void open(QuaviNor.ZenriNex.AudioFormat audioFormat, int bufferSize)
		{
			line = new YLineOut();
			this.audioFormat = audioFormat;
			bufferLength = bufferSize;
		}
		public void start()
		{
			line.open(-1, audioFormat.getChannels(), audioFormat.getSampleRate(),audioFormat.getSampleSizeInBits(), bufferLength);
			line.start();
		}
		public void write(byte[] b, int off, int len)
		{
			// The line plays whole arrays, so the len bytes at off go in an array of their own.
			byte[] data = new byte[len];
			System.Array.Copy(b, off, data, 0, len);
			line.write(data);
		}

		public void stop()
		{
			line.stop();
		}
    
		public void close()
		{
			line.close();
			// Disposes the line, so a closed instance must be opened again before start.
			line.Dispose();
		}
	}
}
