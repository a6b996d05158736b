using System;
using System.IO;
using QuaviNor.ZenriNex;
using Xunit;

namespace QuaviNor.Tests
{
	public class AudioFileTests
	{
		[Fact]
		public void WaveWrittenThroughOutputStreamReadsBackUnchanged()
		{
			string folder = TestAudio.Folder();
			string file = Path.Combine(folder, "out.wav");
			byte[] data = new byte[44100 * 4 / 2 + 8];
			new Random(1).NextBytes(data);

			OutputStream output = new OutputStream(new AudioFormat(16, 2, 44100, false), file);
			output.write(data, 0, 1000);
			output.write(new byte[] { data[1000] }, 0, 1);
			byte[] rest = new byte[data.Length - 1001];
			Array.Copy(data, 1001, rest, 0, rest.Length);
			output.write(rest);
			output.close();

			AudioInputStream input = AudioSystem.getAudioInputStream(file);
			AudioFormat format = input.getFormat();
			Assert.Equal(44100, format.getSampleRate());
			Assert.Equal(16, format.getSampleSizeInBits());
			Assert.Equal(2, format.getChannels());
			Assert.Equal(4, format.getFrameSize());
			Assert.Equal(data.Length, input.getStreamLength());
			Assert.Equal(0.5, input.GetFileDuration() / 1e7, 4);
			Assert.Equal(0, input.getBufferSize() % 4);

			MemoryStream read = new MemoryStream();
			byte[] buffer = new byte[input.getBufferSize()];
			int count;
			while ((count = input.read(buffer, 0, buffer.Length)) != -1)
				read.Write(buffer, 0, count);
			input.close();
			Assert.Equal(data, read.ToArray());

			Assert.Equal(data.Length, new InputStream(file).getStreamLength());
		}

		[Theory]
		[InlineData("mp3")]
		[InlineData("wma")]
		public void CompressedFilesDecodeToPcm(string extension)
		{
			string file = Path.Combine(TestAudio.Folder(), "tone." + extension);
			TestAudio.Ffmpeg("-f lavfi -i sine=frequency=440:duration=2 -ac 2 -ar 44100 -b:a 128k \"" + file + "\"");

			AudioFormat format;
			short[] samples = TestAudio.Samples(file, out format);
			Assert.Equal(44100, format.getSampleRate());
			Assert.Equal(16, format.getSampleSizeInBits());
			Assert.Equal(2, format.getChannels());
			double seconds = samples.Length / 2 / 44100.0;
			Assert.InRange(seconds, 1.95, 2.1);
			Assert.InRange(TestAudio.Amplitude(samples, 2, 0, 44100, 440), 1000, 40000);
			Assert.InRange(new AudioInputStream(file).GetFileDuration() / 1e7, 1.95, 2.1);
		}

		[Fact]
		public void MissingAndNonAudioFilesDoNotOpen()
		{
			string folder = TestAudio.Folder();
			Assert.NotEqual(0, new AudioInputStream().Open(Path.Combine(folder, "missing.wav")));
			foreach (string extension in new[] { "wav", "mp3", "wma" })
			{
				string file = Path.Combine(folder, "text." + extension);
				File.WriteAllText(file, "This is no sound, only some words written into a file. " + new string('x', 5000));
				AudioInputStream stream = new AudioInputStream();
				Assert.NotEqual(0, stream.Open(file));
				Assert.Null(stream.getFormat());
			}
		}

		[Fact]
		public void LoopReadGoesOnFromTheStart()
		{
			string file = TestAudio.Wave(Path.Combine(TestAudio.Folder(), "short.wav"), 8000, 1, 0.01, (n, c) => n);
			AudioInputStream stream = new AudioInputStream(file);
			byte[] first = new byte[160];
			Assert.Equal(160, stream.LoopRead(first, 0, first.Length));
			byte[] next = new byte[10];
			Assert.Equal(10, stream.LoopRead(next, 0, next.Length));
			Assert.Equal(new byte[] { 0, 0, 1, 0, 2, 0, 3, 0, 4, 0 }, next);
			stream.close();
		}
	}
}
