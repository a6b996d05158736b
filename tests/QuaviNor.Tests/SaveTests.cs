/*
 * Exercises saving. Most tests go through FormSave shown modally, with the source and destination
 * names passed in the profile, then read the written WAV back to check channels, length and tone
 * amplitudes. Others check the trial length limit, the Cancel button and a direct Stop on VRSave,
 * each of which must leave a shortened file, and the private IsWritable check of the main form.
 * The helper can run an action on the UI thread over and over while the dialog is visible, which
 * is how the cancel test presses its button.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using QuaviNor.ZenriNex;
using Xunit;

namespace QuaviNor.Tests
{
	public class SaveTests
	{
		/// <summary>
		/// Saves as the Save button does: the profile holds both file names, and FormSave runs the
		/// save while it is shown.
		/// </summary>
		static DialogResult Save(YProfile profile, string source, string saved, Action<FormSave> whileSaving = null)
		{
			profile.WriteString("OpenFileName", source);
			profile.WriteString("SaveFileName", saved);
			using (FormSave form = new FormSave(profile))
			{
				if (whileSaving != null)
					form.Shown += delegate
					{
						// A background thread polls every 5 ms and marshals the action onto the UI
						// thread with Invoke; exceptions are swallowed because the form can close
						// and be disposed between the check and the call.
						new Thread(() =>
						{
							while (!form.IsDisposed && form.Visible)
							{
								try { form.Invoke(new MethodInvoker(() => whileSaving(form))); }
								catch (Exception) { }
								Thread.Sleep(5);
							}
						}).Start();
					};
				return form.ShowDialog();
			}
		}

		[Fact]
		public void SavedFileKeepsTheSidesAndLosesTheCentre()
		{
			string folder = TestAudio.Folder();
			YProfile profile = new YProfile(folder);
			profile.WriteInt("Integer.XBS.Value", 0);
			string source = TestAudio.Song(Path.Combine(folder, "song.wav"), 44100, 1, 1000, 440);
			string saved = Path.Combine(folder, "song.YVR.WAV");

			Assert.Equal(DialogResult.OK, Save(profile, source, saved));
			// The saving flag is expected to be back to false once the dialog has returned.
			Assert.False(profile.GetBool("bSaving"));

			AudioFormat format;
			short[] samples = TestAudio.Samples(saved, out format);
			Assert.Equal(2, format.getChannels());
			// One second of stereo at 44100 Hz gives 2 * 44100 = 88200 samples.
			Assert.Equal(2 * 44100, samples.Length);
			for (int channel = 0; channel < 2; channel++)
			{
				Assert.InRange(TestAudio.Amplitude(samples, 2, channel, 44100, 440), 12000, 20000);
				Assert.InRange(TestAudio.Amplitude(samples, 2, channel, 44100, 1000), 0, 100);
			}
		}

		[Fact]
		public void BassBoostKeepsALowCentreToneOnlyWhenUp()
		{
			string folder = TestAudio.Folder();
			YProfile profile = new YProfile(folder);
			string source = TestAudio.Song(Path.Combine(folder, "song.wav"), 44100, 1, 50, 440);
			AudioFormat format;

			profile.WriteInt("Integer.XBS.Value", 100);
			Assert.Equal(DialogResult.OK, Save(profile, source, Path.Combine(folder, "bass100.wav")));
			short[] boosted = TestAudio.Samples(Path.Combine(folder, "bass100.wav"), out format);
			// The 50 Hz tone is common to both channels, so it counts as centre; with XBS at 100
			// it must survive at 8000 to 20000, and at 0 it must fall below 100.
			Assert.InRange(TestAudio.Amplitude(boosted, 2, 0, 44100, 50), 8000, 20000);

			profile.WriteInt("Integer.XBS.Value", 0);
			Assert.Equal(DialogResult.OK, Save(profile, source, Path.Combine(folder, "bass0.wav")));
			short[] flat = TestAudio.Samples(Path.Combine(folder, "bass0.wav"), out format);
			Assert.InRange(TestAudio.Amplitude(flat, 2, 0, 44100, 50), 0, 100);
		}

		[Fact]
		public void TrialSaveStopsAt83Seconds()
		{
			string folder = TestAudio.Folder();
			YProfile profile = new YProfile(folder);
			string source = TestAudio.Song(Path.Combine(folder, "long.wav"), 4000, 90, 300, 440);
			string saved = Path.Combine(folder, "long.YVR.WAV");

			Assert.Equal(DialogResult.OK, Save(profile, source, saved));
			Assert.False(profile.GetBoolGlobal("bLicense"));
			// A 90-second song saved without a license must come out between 83 and 83.2 seconds;
			// the duration is divided by 1e7 to get seconds.
			Assert.InRange(new AudioInputStream(saved).GetFileDuration() / 1e7, 83, 83.2);
		}

		[Fact]
		public void CancelStopsTheSave()
		{
			string folder = TestAudio.Folder();
			YProfile profile = new YProfile(folder);
			string source = TestAudio.Song(Path.Combine(folder, "long.wav"), 44100, 60, 300, 440);
			string saved = Path.Combine(folder, "long.YVR.WAV");

			DialogResult result = Save(profile, source, saved, form =>
			{
				// Cancel is only pressed once some progress is reported, so the save has really
				// begun; the file must then hold between 0.1 and 50 of the 60 seconds.
				if (profile.GetInt("SaveProgressPercentage") > 0)
					foreach (Control control in form.Controls)
						if (control is Button && control.Text == "Cancel" && control.Enabled)
							((Button)control).PerformClick();
			});
			Assert.Equal(DialogResult.Cancel, result);
			Assert.InRange(new AudioInputStream(saved).GetFileDuration() / 1e7, 0.1, 50);
		}

		[Fact]
		public void IsWritableRefusesAFolderThatCannotBeWritten()
		{
			string folder = TestAudio.Folder();
			string notAFolder = Path.Combine(folder, "file");
			File.WriteAllText(notAFolder, "");
			using (FormVocalRemover form = new FormVocalRemover(new YProfile(folder)))
			{
				MethodInfo isWritable = typeof(FormVocalRemover).GetMethod("IsWritable", BindingFlags.NonPublic | BindingFlags.Instance);
				// A path under a plain file and a path under a missing folder are both refused,
				// and a writable folder passes without leaving the target file behind.
				Assert.False((bool)isWritable.Invoke(form, new object[] { Path.Combine(notAFolder, "song.YVR.WAV") }));
				Assert.False((bool)isWritable.Invoke(form, new object[] { Path.Combine(folder, "missing", "song.YVR.WAV") }));
				Assert.True((bool)isWritable.Invoke(form, new object[] { Path.Combine(folder, "song.YVR.WAV") }));
				Assert.False(File.Exists(Path.Combine(folder, "song.YVR.WAV")));
			}
		}

		[Fact]
		public void StopDuringTheSaveEndsIt()
		{
			string folder = TestAudio.Folder();
			YProfile profile = new YProfile(folder);
			string saved = Path.Combine(folder, "long.YVR.WAV");
			profile.WriteString("OpenFileName", TestAudio.Song(Path.Combine(folder, "long.wav"), 8000, 20, 300, 440));
			profile.WriteString("SaveFileName", saved);
			VRSave save = new VRSave(profile);
			ManualResetEvent done = new ManualResetEvent(false);
			// Stopping from the first update ends the save early; the done event must still fire
			// and the file must hold between 0.05 and 1 second of the 20.
			save.Notify_Save_Update_Event += delegate { save.Stop(); };
			save.Notify_Save_Done_Event += delegate { done.Set(); };
			save.Start();
			Assert.True(done.WaitOne(20000));
			Assert.InRange(new AudioInputStream(saved).GetFileDuration() / 1e7, 0.05, 1);
		}
	}
}
