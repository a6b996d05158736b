using System;
using QuaviNor.ZenriNex;

namespace QuaviNor
{
	/// <summary>
	/// Plays a file on its own thread in the file's own format, through a CookerStream so that the
	/// Control Panel's preview settings and the trial limit apply, and writes the meters and the
	/// progress to the profile after each block.
	/// </summary>
	public class VRPlay : YRunnable
	{
		private YSil sil;
		private YProfile profile;
		private string fileToPlay;
		private int[] VU;
		private bool stop;

		public VRPlay(YProfile profile, string file)
		{
			this.profile = profile;
			this.fileToPlay = file;
			VU = new int[2];
		}

		public void Run()
		{
			PlayLoop();
		}

		public void Start()
		{
			sil = new YSil(this);
			sil.Start();
		}

		public void Stop()
		{
			// Checked between blocks, so the block being written finishes first.
			this.stop = true;
		}

		private void PlayLoop()
		{
			AudioInputStream audioInputStream = new AudioInputStream();
			if (audioInputStream.Open(fileToPlay) != 0)
			{
				this.profile.Send_MsgEvent(this, audioInputStream, "audioInputStream.Open(fileToPlay) != 0");
				this.profile.Send_DoneEvent();
				return;
			}

			AudioFormat audioFormat = audioInputStream.getFormat();
			long streamLength = audioInputStream.getStreamLength();
			CookerStream cookerStream = new CookerStream(profile, audioInputStream);
			byte[] buffer = new byte[audioInputStream.getBufferSize()];

			OutputDataLine line = new OutputDataLine();
			line.open(audioFormat, buffer.Length);
			line.start();

			long readLength = 0;
			int count;
			while (!stop && (count = cookerStream.read(buffer, 0, buffer.Length)) != -1)
			{
				line.write(buffer, 0, count);
				readLength += count;

				NativeSound.GetPeaks2(buffer, count, VU);
				profile.WriteInt("VU[0]", VU[0]);
				profile.WriteInt("VU[1]", VU[1]);
				if (streamLength > 0)
					profile.WriteInt("PROGRESS", (int)Math.Min(10000, readLength * 10000 / streamLength));
				profile.Send_UpdateEvent(this, 0);
			}

			line.stop();
			line.close();
			cookerStream.close();

			// Nothing plays now, so the meters fall back.
			profile.WriteInt("VU[0]", 0);
			profile.WriteInt("VU[1]", 0);
			profile.Send_UpdateEvent(this, 0);
			profile.Send_DoneEvent();
		}
	}
}
