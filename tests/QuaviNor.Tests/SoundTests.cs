/*
 * Tests the recording and playback classes with the QUAVINOR_LINE_IN and QUAVINOR_LINE_OUT
 * variables pointing the line input and output at WAV files, which TestAudio writes and reads back
 * to compare samples. Recording tests start, wait, stop and then wait on a done event before
 * reading the result, and playback tests wait for done before reading the line-out file. Two
 * lower-level tests drive Recorder and OutputDataLine directly, and one runs both queues from two
 * threads at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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
			// 0.2 s of input at 8000 Hz is 1600 frames, and recording for 600 ms is expected to
			// capture all of them followed by silence.
			Thread.Sleep(600);
			record.Stop();
			Assert.True(done.WaitOne(5000));

			AudioFormat format;
			short[] recorded = TestAudio.Samples(file, out format);
			Assert.Equal(2, format.getChannels());
			Assert.Equal(8000, format.getSampleRate());
			Assert.InRange(recorded.Length / 2, 1700, 8000);
			// The first 1600 frames must match the ramp exactly, left n and right -n, and frame
			// 1600, past the end of the input, must be zero.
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
			// With the left channel at 16384 and the right at -8192, the first peaks must be 50
			// and 25, that is half and a quarter of 32768 in percent.
			Assert.Equal(50, peaks[0].left);
			Assert.Equal(25, peaks[0].right);
			// Each 16-bit stereo frame is 4 bytes; the total must be at least 266 frames and at
			// most the 8000 frames of the one-second input.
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
			// The stereo file with 1000 and 3000 in its channels must play as mono with every
			// sample 2000, and 0.5 s at 8000 Hz gives 4000 samples.
			Assert.Equal(1, format.getChannels());
			Assert.Equal(4000, played.Length);
			Assert.All(played, sample => Assert.Equal(2000, sample));
		}

		[Fact]
		public void StopRightAfterStartEndsTheRecording()
		{
			string folder = TestAudio.Folder();
			YProfile profile = new YProfile(folder);
			AudioFormat format = new AudioFormat(16, 2, 8000, false);
			ManualResetEvent recordDone = new ManualResetEvent(false), recorderDone = new ManualResetEvent(false);
			profile.Notify_DoneEvent += delegate { recordDone.Set(); };
			YRecord record = new YRecord(profile, format, Path.Combine(folder, "record.wav"));
			record.Start();
			// Stop called right after Start must still raise done, and the same is checked for
			// QuaviNorRecorder below.
			record.Stop();
			Assert.True(recordDone.WaitOne(5000));

			QuaviNorRecorder recorder = new QuaviNorRecorder(profile, format);
			recorder.Notify_DoneEvent += delegate { recorderDone.Set(); };
			recorder.Start();
			recorder.Stop();
			Assert.True(recorderDone.WaitOne(5000));
		}

		[Fact]
		public void RecorderQueuesOnlyTheValidBytesOfABlock()
		{
			Recorder recorder = new Recorder();
			recorder.open(-1, 2, 8000, 16);
			// The stand-in's own blocks stop, so that only the block below arrives.
			NativeSound.CloseInputStream();
			// This read empties whatever was queued before, so the next read holds only the
			// injected block.
			recorder.readRemain();
			CallBackParam param = new CallBackParam();
			// The block is 8 bytes but is passed a valid length of 4, and only those first 4 bytes
			// must reach the queue.
			typeof(Recorder).GetMethod("WaveInData", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(recorder, new object[] { new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, 4, param });
			Assert.Equal(new byte[] { 1, 2, 3, 4 }, recorder.readRemain());
			recorder.Dispose();
		}

		[Fact]
		public void LineOutPlaysTheSliceItIsGiven()
		{
			string lineOut = Path.Combine(TestAudio.Folder(), "out.wav");
			Environment.SetEnvironmentVariable("QUAVINOR_LINE_OUT", lineOut);
			OutputDataLine line = new OutputDataLine();
			line.open(new AudioFormat(16, 1, 8000, false), 8);
			line.start();
			// Offset 2 and count 4 pick bytes 1, 0, 2, 0 out of the padding, which read as the
			// little-endian samples 1 and 2.
			line.write(new byte[] { 9, 9, 1, 0, 2, 0, 9, 9 }, 2, 4);
			line.stop();
			line.close();
			AudioFormat format;
			Assert.Equal(new short[] { 1, 2 }, TestAudio.Samples(lineOut, out format));
		}

		[Fact]
		public void QueuesCountWhatConcurrentThreadsPutAndTake()
		{
			YQueue bytes = new YQueue();
			YDoubleQueue doubles = new YDoubleQueue();
			// Each thread enqueues and dequeues 300000 times on both queues at once, so the size
			// counters must come back to exactly zero.
			ThreadStart putAndTake = () =>
			{
				for (int i = 0; i < 300000; i++)
				{
					bytes.Enqueue(new byte[1]);
					doubles.Enqueue(new double[1]);
					bytes.Dequeue();
					doubles.Dequeue();
				}
			};
			Thread other = new Thread(putAndTake);
			other.Start();
			putAndTake();
			other.Join();
			Assert.Equal(0, bytes.QueueSizeInBytes());
			Assert.Equal(0, doubles.QueueSizeInSamples());
		}
	}
}
