using QuaviNor.ZenriNex;

namespace QuaviNor
{
	public class YRecord : YRunnable
	{
		private			 YSil			    sil;
		private			 YProfile           profile;

		private			 long				fileLength = 1;
		private			 long				fileWriteLength = 0;

		private			 int[ ]				VU;
		private			 bool				stop = false;

		public			 bool			    bBigEndian;
		private			 AudioFormat		audioFormat;
		private			 Recorder			recorder;
		private			 OutputStream		fileWrite;

		public YRecord(YProfile profile, AudioFormat audioFormat, string file) 
		{
			this.profile		= profile;
			this.audioFormat	= audioFormat;
			VU					= new int[ 2 ];

			FileOpen(file);

		}
		public void Run()
		{
			RecordLoop();
		}

		public int getProgress() 
		{
			return 0;
		}

		public void Start()
		{
			sil = new YSil(new System.Threading.ThreadStart(Run));
            sil.Start();
		}

		public void Stop()
		{
			// A repeated Stop returns here, so recorder.stop runs at most once.
			if(stop==true)
			{
				return;
			}
			stop		= true;
			// Before RecordLoop creates the recorder, the flag alone ends the loop.
			if (recorder != null)
				recorder.stop();
		}

		///<summary>
		///FileOpen opens the output file that the recording is written into.
		///</summary>
		private void FileOpen(string file)
		{
			fileWrite	= new OutputStream ( audioFormat, file );
		}

		///<summary>
		///RecordLoop contains the inner workings of the recording loop.  Continuing
		///to record until flagged to stop.  The buffersize is the framesize multiplied
		///by the SampleRate (in Hz) divided by 30.  RecordLoop writes
		///the recorded bytes to the output file.
		///</summary>
		private void RecordLoop() 
		{
			recorder			= new Recorder();

			int numBytes		= 0;
			// Bytes for about 1/30 s of audio, e.g. frame size 4 at 44100 Hz gives 4 * 1470 =
			// 5880.
			int CHUNK_SIZE		= ( audioFormat.getFrameSize() * ( audioFormat.getSampleRate() / 30 ) );
			byte[] audioData	= new byte[ CHUNK_SIZE ];

			recorder.open(-1, audioFormat.getChannels(), audioFormat.getSampleRate(), audioFormat.getSampleSizeInBits());
            recorder.start();
			// Ends when Stop sets the flag or readBLIO returns -1.
			while ( stop == false && numBytes != -1 ) 
			{
                
				numBytes 	= recorder.readBLIO(audioData);
                
				if ( numBytes > 0 ) 
				{
					fileWriteLength += numBytes;

					// Byte order is swapped only for 16-bit big-endian formats, before writing.
					if( audioFormat.isBigEndian() && audioFormat.getSampleSizeInBits()==16)
					{
					    YAPI.SwapLittleBigStream(audioData);
					}
					fileWrite.write(audioData, 0, numBytes);
				}
			}
            recorder.close();
			recorder.Dispose();
			
			fileWrite.close();

            // Raised only after the recorder and output file are closed.
            profile.Send_DoneEvent();
		}


	}
}
