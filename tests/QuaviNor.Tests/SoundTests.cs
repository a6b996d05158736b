using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using QuaviNor.ZenriNex;
using Xunit;

namespace QuaviNor.Tests
{
	public class SoundTests : IDisposable
	{
		public void Dispose()
		{
			Environment.SetEnvironmentVariable("QUAVINOR_LINE_IN", null);
			Environment.SetEnvironmentVariable("QUAVINOR_LINE_OUT", null);
		}

		[Fact]
		public void YRecordRecordsTheLineInToAWave()
		{
			string folder = TestAudio.Folder();
			string lineIn = TestAudio.Wave(Path.Combine(folder, "in.wav"), 8000, 2, 0.2, (n, c) => c == 0 ? n : -n);
			Environment.SetEnvironmentVariable("QUAVINOR_LINE_IN", lineIn);
			YProfile profile = new YProfile(folder);
			ManualResetEvent done = new ManualResetEvent(false);
			profile.Notify_DoneEvent += delegate { done.Set(); };

			string file = Path.Combine(folder, "record.wav");
			YRecord record = new YRecord(profile, new AudioFormat(16, 2, 8000, false), file);
			record.Start();
			Thread.Sleep(600);
			record.Stop();
			Assert.True(done.WaitOne(5000));

			AudioFormat format;
			short[] recorded = TestAudio.Samples(file, out format);
			Assert.Equal(2, format.getChannels());
			Assert.Equal(8000, format.getSampleRate());
			Assert.InRange(recorded.Length / 2, 1700, 8000);
			for (int n = 0; n < 1600; n++)
			{
				Assert.Equal(n, recorded[2 * n]);
				Assert.Equal(-n, recorded[2 * n + 1]);
			}
			Assert.Equal(0, recorded[2 * 1600]);
		}

		[Fact]
		public void QuaviNorRecorderRaisesDataWithPeaksThenDone()
		{
			string folder = TestAudio.Folder();
			string lineIn = TestAudio.Wave(Path.Combine(folder, "in.wav"), 8000, 2, 1, (n, c) => c == 0 ? 16384 : -8192);
			Environment.SetEnvironmentVariable("QUAVINOR_LINE_IN", lineIn);
			QuaviNorRecorder recorder = new QuaviNorRecorder(new YProfile(folder), new AudioFormat(16, 2, 8000, false));
			List<CallBackParam> peaks = new List<CallBackParam>();
			int bytes = 0;
			ManualResetEvent done = new ManualResetEvent(false);
			recorder.Notify_DataEvent += (sender, e) =>
			{
				YEventWaveInDataArgs data = (YEventWaveInDataArgs)e;
				peaks.Add(data.p3);
				bytes += data.p2;
			};
			recorder.Notify_DoneEvent += delegate { done.Set(); };

			recorder.Start();
			Thread.Sleep(300);
			recorder.Stop();
			Assert.True(done.WaitOne(5000));
			Assert.NotEmpty(peaks);
			Assert.Equal(50, peaks[0].left);
			Assert.Equal(25, peaks[0].right);
			Assert.InRange(bytes, 4 * 266, 4 * 8000);
		}

		[Fact]
		public void YPlayPlaysTheFileToTheLineOutThenSendsDone()
		{
			string folder = TestAudio.Folder();
			string file = TestAudio.Wave(Path.Combine(folder, "song.wav"), 8000, 2, 0.5, (n, c) => c == 0 ? 1000 : 3000);
			string lineOut = Path.Combine(folder, "out.wav");
			Environment.SetEnvironmentVariable("QUAVINOR_LINE_OUT", lineOut);
			YProfile profile = new YProfile(folder);
			ManualResetEvent done = new ManualResetEvent(false);
			profile.Notify_DoneEvent += delegate { done.Set(); };

			new YPlay(profile, file).Start();
			Assert.True(done.WaitOne(5000));

			AudioFormat format;
			short[] played = TestAudio.Samples(lineOut, out format);
			Assert.Equal(1, format.getChannels());
			Assert.Equal(4000, played.Length);
			Assert.All(played, sample => Assert.Equal(2000, sample));
		}
	}
}
