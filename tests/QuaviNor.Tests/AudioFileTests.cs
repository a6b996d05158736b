/*
 * Checks the ZenriNex stream classes against WAVE, MP3 and WMA files made in a TestAudio folder: a
 * write and read-back round trip, decoding, refusal of bad files, looping reads, the "data" chunk
 * search, sample-level reads and 8-bit mono mixing. The compressed files are made by ffmpeg.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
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
			// Half a second of 16-bit stereo at 44100 Hz is 88200 bytes; 8 more make two extra
			// frames, so the duration is 88208 / 176400 = 0.500045 s, which is 0.5 to four places.
			byte[] data = new byte[44100 * 4 / 2 + 8];
			new Random(1).NextBytes(data);

			OutputStream output = new OutputStream(new AudioFormat(16, 2, 44100, false), file);
			// Writes of 1000 bytes, one byte and the rest check that the data joins up in order
			// across uneven writes.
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
			// Makes a 2 s, 440 Hz stereo sine at 44100 Hz in the format the extension names.
			TestAudio.Ffmpeg("-f lavfi -i sine=frequency=440:duration=2 -ac 2 -ar 44100 -b:a 128k \"" + file + "\"");

			AudioFormat format;
			short[] samples = TestAudio.Samples(file, out format);
			Assert.Equal(44100, format.getSampleRate());
			Assert.Equal(16, format.getSampleSizeInBits());
			Assert.Equal(2, format.getChannels());
			double seconds = samples.Length / 2 / 44100.0;
			// A range rather than exactly 2 s, so the decoded length may differ slightly.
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
				// Over 5000 bytes of text under each sound extension, so the refusal comes from
				// the content, not the name.
				File.WriteAllText(file, "This is no sound, only some words written into a file. " + new string('x', 5000));
				AudioInputStream stream = new AudioInputStream();
				Assert.NotEqual(0, stream.Open(file));
				Assert.Null(stream.getFormat());
			}
		}

		[Fact]
		public void LoopReadGoesOnFromTheStart()
		{
			// 8000 Hz for 0.01 s gives 80 mono 16-bit samples, 160 bytes; the first read takes all
			// of them.
			string file = TestAudio.Wave(Path.Combine(TestAudio.Folder(), "short.wav"), 8000, 1, 0.01, (n, c) => n);
			AudioInputStream stream = new AudioInputStream(file);
			byte[] first = new byte[160];
			Assert.Equal(160, stream.LoopRead(first, 0, first.Length));
			byte[] next = new byte[10];
			// This read finds the end and starts over, so it returns samples 0..4 as little-endian
			// byte pairs.
			Assert.Equal(10, stream.LoopRead(next, 0, next.Length));
			Assert.Equal(new byte[] { 0, 0, 1, 0, 2, 0, 3, 0, 4, 0 }, next);
			stream.close();
		}

		[Fact]
		public void DataChunkIsFoundAfterAStrayByteAndItsLackIsRefused()
		{
			string folder = TestAudio.Folder();
			byte[] wave = File.ReadAllBytes(TestAudio.Wave(Path.Combine(folder, "ramp.wav"), 8000, 1, 0.01, (n, c) => n));
			// An empty "junk" chunk followed by one stray byte 'd' stands before "data".
			string stray = Path.Combine(folder, "stray.wav");
			// The first 36 bytes are the RIFF header and the 16-byte "fmt " chunk, so after the
			// empty chunk the walk lands on the stray byte instead of "data".
			File.WriteAllBytes(stray, wave.Take(36).Concat(Encoding.ASCII.GetBytes("junk\0\0\0\0d")).Concat(wave.Skip(36)).ToArray());
			AudioFormat format;
			short[] samples = TestAudio.Samples(stray, out format);
			Assert.Equal(Enumerable.Range(0, 80).Select(n => (short)n), samples);

			string noData = Path.Combine(folder, "nodata.wav");
			// Only the header and the "fmt " chunk remain, so neither search finds "data" and Open
			// fails.
			File.WriteAllBytes(noData, wave.Take(36).ToArray());
			Assert.NotEqual(0, new AudioInputStream().Open(noData));
			using (BinaryReader reader = new BinaryReader(File.OpenRead(noData)))
			{
				Assert.False(YAPI.FindChunk(reader, Encoding.ASCII.GetBytes("data"), false));
				Assert.False(YAPI.SearchChunk(reader, Encoding.ASCII.GetBytes("data")));
			}
		}

		[Fact]
		public void SampleAndByteReadsFollowTheFile()
		{
			string folder = TestAudio.Folder();
			string file = TestAudio.Wave(Path.Combine(folder, "stereo.wav"), 8000, 2, 0.01, (n, c) => c == 0 ? n : n + 2);
			AudioInputStream stream = new AudioInputStream(file);
			double[] values = new double[8];
			// Left is n and right n+2, so frames 0 and 1 give 0, 2, 1, 3 from index 2 on; the
			// other entries stay 0.
			Assert.Equal(4, stream.ReadDouble(values, 2, 4));
			Assert.Equal(new double[] { 0, 0, 0, 2, 1, 3, 0, 0 }, values);
			stream.close();

			AudioInputMono16Stream mono = new AudioInputMono16Stream(file);
			short[] samples = new short[4];
			// Each mono sample is the mean of left and right: (0+2)/2 = 1, then 2, 3 and 4,
			// carrying on across calls.
			Assert.Equal(2, mono.LoopReadInt16Mono(samples, 0, 2));
			Assert.Equal(2, mono.LoopReadInt16Mono(samples, 2, 2));
			Assert.Equal(new short[] { 1, 2, 3, 4 }, samples);
			mono.close();

			// One sample of 0x0201 is the bytes 1 and 2 in little-endian order; a third byte read
			// returns -1 at the end.
			string single = TestAudio.Wave(Path.Combine(folder, "single.wav"), 8000, 1, 1 / 8000.0, (n, c) => 0x0201);
			InputStream input = new InputStream(single);
			AudioInputStream audio = new AudioInputStream(single);
			Assert.Equal(new[] { 1, 2, -1 }, new[] { input.read(), input.read(), input.read() });
			Assert.Equal(new[] { 1, 2, -1 }, new[] { audio.read(), audio.read(), audio.read() });
			input.close();
			audio.close();
		}

		[Fact]
		public void SignedEightBitStereoAveragesToMono()
		{
			// The signed pairs (100, -100) and (-100, -50) average to 0 and -75.
			byte[] mono = YAPI.ByteStreamMonoStereoConvert(new byte[] { 100, unchecked((byte)-100), unchecked((byte)-100), unchecked((byte)-50) }, 2, 8, 1, true);
			Assert.Equal(new byte[] { 0, unchecked((byte)-75) }, mono);
		}
	}
}
