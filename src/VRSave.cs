using QuaviNor;

using System;
using QuaviNor.ZenriNex;

using System.Windows.Forms;
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;


namespace QuaviNor
{
	/// <summary>
	/// Save a WAV file thread controle
	/// </summary>
	public class VRSave : YRunnable
	{
		private YSil       sil;
		private YProfile   profile;

		public event EventHandler Notify_Save_Update_Event;
		public event EventHandler Notify_Save_Done_Event;

		private string fileToOpen;
		private string fileToSave;
		private long   fileLength;private long   fileReadLength;
		private bool   stop;
		public  bool   bBigEndian;

		private QuaviNor.ZenriNex.AudioInputStream          audioInputStream;
		private QuaviNor.ZenriNex.AudioFormat               audioFormat;
		private CookerStream								cookerStream;

		public VRSave( YProfile  profile )
		{
			this.profile = profile;
		}


		/// <summary>
		/// Create the notification events.
		/// </summary>
		public void Send_Notify_Save_Update_Event()
		{
			if (Notify_Save_Update_Event != null)
				Notify_Save_Update_Event(this, System.EventArgs.Empty);
		}

		public void Send_Notify_Save_Done_Event()
		{
			if (Notify_Save_Done_Event != null)
				Notify_Save_Done_Event(this, System.EventArgs.Empty);
		}


		public void Run()
		{
			SaveLoop();
		}

		public int getProgress()
		{
			int percent = 0;
			if ( fileLength != 0)
			{
				percent = (int) ((fileReadLength * 100) / fileLength);
			}
			return percent;
		}

		//***
		// controle methods
		public void Start()
		{
			// sil = the thread that runs this save
			sil = new YSil( this );
			sil.Start();
		}

		public void Stop()
		{
			stop = true;
		}

		//***
		// save method
		private void SaveLoop()
		{
			YQueue            inQueue;
			inQueue = new YQueue();

			// file
			fileToOpen = profile.GetString("OpenFileName");
			fileToSave = profile.GetString("SaveFileName");
			// Input file
			audioInputStream = QuaviNor.ZenriNex.AudioSystem.getAudioInputStream( fileToOpen );
			audioFormat      = audioInputStream.getFormat();
			fileLength = audioInputStream.getStreamLength();
			cookerStream = new CookerStream( profile, audioInputStream);

			// common buffer
			int               inReadLength;
			int               bufferSize;
			bufferSize   = audioInputStream.getBufferSize();
			inReadLength = 0;
			byte[]            inBuffer;
			inBuffer     = new byte[ bufferSize ];

			int readSize;
			readSize = audioFormat.getSampleRate()
						* (audioFormat.getSampleSizeInBits() / 8)
						* audioFormat.getChannels() / 10; // 1/10	0.1 Sec
			byte[] outBuffer;
			outBuffer    = new byte[ readSize ];
			QuaviNor.ZenriNex.OutputStream               outStream;
			outStream    = new QuaviNor.ZenriNex.OutputStream( audioFormat, fileToSave );// One for out file

			while( !stop && inReadLength != -1 )
			{
				inReadLength = cookerStream.read( inBuffer, 0, inBuffer.Length );
				if( inReadLength > 0 )
				{
					inQueue.Write( inBuffer, 0, inReadLength );
					int blockNum;
					// Read out samples from the buffer
					blockNum = inQueue.QueueSizeInBytes() / outBuffer.Length;
					for( int i = 0; i < blockNum && !stop; i++ )
					{

						inQueue.Read( outBuffer );
						fileReadLength += outBuffer.Length;
						//
						// The process is written here.
						//
						outStream.write( outBuffer, 0, outBuffer.Length );

						// Save current progress in profile 
						profile.WriteInt("SaveProgressPercentage", getProgress());  // save %
						// After that,call the event of aggregate progress context.
						Send_Notify_Save_Update_Event();
					}
				}
				// abort save
				stop = stop || profile.GetBool("saveCancelTrueFalse", false);
			}

			// The surplus part
			if( !stop && inQueue.QueueSizeInBytes() > 0 )
			{
				byte[] buffer = new byte[ inQueue.QueueSizeInBytes() ];
				inQueue.Read(buffer);
				outStream.write(buffer,0, buffer.Length );
			}

			// For out file
			outStream.close();

			// For stream in file
			cookerStream.close();
			// After that,call the event of finish save.
			Send_Notify_Save_Done_Event();
		}
	}
}
