/*
 * Plays songs through VRPlay with the line-out redirected by an environment variable to a WAV
 * file, then reads that file back to measure what was played. One test checks vocal removal on a
 * song whose 1000 Hz tone is equal in both channels and whose 440 Hz tone is opposite, along with
 * meter and progress updates. Another checks that with removal off the output equals the input,
 * and the last checks CookerStream writing at a buffer offset.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using QuaviNor.ZenriNex;
using Xunit;

namespace QuaviNor.Tests
{
	public class PreviewTests : IDisposable
	{
		public void Dispose()
		{
			// xUnit disposes the class after each test, so clearing the redirect here keeps later
			// tests from writing to a stale file.
			Environment.SetEnvironmentVariable("QUAVINOR_LINE_OUT", null);
		}

		/// <summary>
		/// Previews a song as the main window does when the Control Panel asks, and returns what
		/// the line played.
		/// </summary>
		static short[] Preview(YProfile profile, string folder, string source)
		{
			string lineOut = Path.Combine(folder, "out.wav");
			Environment.SetEnvironmentVariable("QUAVINOR_LINE_OUT", lineOut);
			ManualResetEvent done = new ManualResetEvent(false);
			// The done handler is attached before Start so a quick finish cannot be missed.
			profile.Notify_DoneEvent += delegate { done.Set(); };
			new VRPlay(profile, source).Start();
			Assert.True(done.WaitOne(10000));
			AudioFormat format;
			return TestAudio.Samples(lineOut, out format);
		}

		[Fact]
		public void PreviewPlaysTheSongWithoutVocalsAndMovesMetersAndProgress()
		{
			string folder = TestAudio.Folder();
			YProfile profile = new YProfile(folder);
			string source = TestAudio.Song(Path.Combine(folder, "song.wav"), 8000, 1, 1000, 440);
			profile.WriteBool("bFileLoadedPreview", true);
			profile.WriteBool("bRealtimePreview", true);
			profile.WriteBool("bVROnOff", true);
			profile.WriteBool("PREVIEW", true);
			profile.WriteInt("Integer.XBS.Value", 0);
			int updates = 0, loudest = 0;
			profile.Notify_UpdateEvent += delegate
			{
				updates++;
				loudest = Math.Max(loudest, profile.GetInt("VU[0]"));
			};

			short[] played = Preview(profile, folder, source);
			// One second at 8000 Hz played as stereo gives 8000 frames, so 2 * 8000 = 16000
			// samples.
			Assert.Equal(2 * 8000, played.Length);
			// The opposite-phase 440 Hz tone of amplitude 8000 must come out between 12000 and
			// 20000, while the common 1000 Hz tone must fall below 100.
			Assert.InRange(TestAudio.Amplitude(played, 2, 0, 8000, 440), 12000, 20000);
			Assert.InRange(TestAudio.Amplitude(played, 2, 0, 8000, 1000), 0, 100);
			Assert.Equal(11, updates);
			Assert.Equal(10000, profile.GetInt("PROGRESS"));
			Assert.InRange(loudest, 40, 60);
			Assert.Equal(0, profile.GetInt("VU[1]"));
		}

		[Fact]
		public void BeforeRemovalPlaysTheSongUnchanged()
		{
			string folder = TestAudio.Folder();
			YProfile profile = new YProfile(folder);
			string source = TestAudio.Song(Path.Combine(folder, "song.wav"), 8000, 1, 1000, 440);
			profile.WriteBool("bRealtimePreview", true);
			profile.WriteBool("bVROnOff", false);

			AudioFormat format;
			Assert.Equal(TestAudio.Samples(source, out format), Preview(profile, folder, source));
		}

		[Fact]
		public void CookerStreamPutsWhatItReadsAtTheOffset()
		{
			string folder = TestAudio.Folder();
			string file = TestAudio.Wave(Path.Combine(folder, "ramp.wav"), 8000, 2, 0.1, (n, c) => 2 * n + c);
			byte[] expected = new byte[400];
			new AudioInputStream(file).read(expected, 0, expected.Length);
			byte[] buffer = new byte[500];
			// Reading 400 bytes at offset 100 must return 400, leave the first 100 bytes zero and
			// place exactly what a plain read gives after them.
			Assert.Equal(400, new CookerStream(new YProfile(folder), new AudioInputStream(file)).read(buffer, 100, 400));
			Assert.Equal(new byte[100], buffer.Take(100));
			Assert.Equal(expected, buffer.Skip(100));
		}
	}
}
