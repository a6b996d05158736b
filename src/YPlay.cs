/*
 * Plays an audio file on a worker thread through a 16-bit mono output line. PlayLoop opens the
 * file and reports the result through the profile. It then reads raw blocks, converts each to mono
 * and to 16 bits, queues them, and writes the queue out in fixed chunks. With looping enabled it
 * reads through LoopRead instead of read. Stop ends the loop at the next check and skips the final
 * flush; on every path the profile's done event is sent.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using QuaviNor.ZenriNex;

namespace QuaviNor
{ 
	public class YPlay : QuaviNor.YRunnable
	{
		private YSil sil;
		private YProfile profile;
		private string fileToPlay;
		private long fileLength;
		private long fileReadLength;

		private int[] VU;
		private bool stop;

		public bool bBigEndian;
		private QuaviNor.ZenriNex.AudioInputStream audioInputStream;
		private QuaviNor.ZenriNex.AudioFormat audioFormat;
		private QuaviNor.ZenriNex.OutputDataLine line;
		private bool bLoopPlay=false;

		public YPlay(YProfile profile, string file)
		{
			this.profile = profile;
			VU = new int[2];
			this.fileToPlay = file;
		}

		public void Run()
		{
			PlayLoop();
		}

		public void SetLoopPlay(bool loopPlay)
		{
			bLoopPlay = loopPlay;
		}

		public int getProgress()
		{
			return 0;
		}

		/// <summary>
		/// Thread Delegate Start
		/// </summary>
		public void Start()
		{
      sil = new YSil(new System.Threading.ThreadStart(Run));
      sil.Start();

		}

		public void Stop()
		{
			this.stop = true;
		}

    private void PlayLoop()
    {
      YQueue dataQ = new YQueue();
      audioInputStream = new QuaviNor.ZenriNex.AudioInputStream();
      if (audioInputStream.Open(fileToPlay) != 0)
      {
        // On a failed open the done event is still sent, so listeners do not wait for a playback
        // that never starts.
        this.profile.Send_MsgEvent(this, audioInputStream, "audioInputStream.Open(fileToPlay) != 0");
        this.profile.Send_DoneEvent();
        return;
      } 
      else
      {
        this.profile.Send_MsgEvent(this, audioInputStream, "File Open OK: it is supported type");        
      }

      audioFormat = audioInputStream.getFormat();

      int bufferSize = audioInputStream.getBufferSize();
 
      /*  
       * convert
       *      1             2            3      Buffer Length
       *   8-Mono        16-Mono   8/16-Mono     count
       *   8-Stereo      16-Stereo                count/2
       *   8/16-Five                              count/5 
       *                                          count/6
       */
      int fileReadCount = 0;
      byte[] rawData = new byte[bufferSize];
      // Gives the bytes in 1/20 s of 16-bit mono: at 44100 Hz, 44100*2/20 = 4410.
      int numLine = audioFormat.getSampleRate()*2/20;

      byte[] lineData = new byte[numLine];

      line = new QuaviNor.ZenriNex.OutputDataLine();
      QuaviNor.ZenriNex.AudioFormat mono16Format = new QuaviNor.ZenriNex.AudioFormat(16, 1, audioFormat.getSampleRate(), false);
      line.open(mono16Format, lineData.Length);
      line.start();

      while (!stop && fileReadCount != -1) 
      {
        if (bLoopPlay)
        {
          fileReadCount = audioInputStream.LoopRead(rawData,0,rawData.Length);
        }
        else
        {
          fileReadCount = audioInputStream.read(rawData,0,rawData.Length);
        }

        if (fileReadCount > 0)
        {
          byte[] monoData = YAPI.ByteStreamMonoStereoConvert(rawData, audioFormat.getChannels(), audioFormat.getSampleSizeInBits(), 1, false);
          byte[] mono16Data = YAPI.ByteStreamBitSizeConvert_16_8_to_8_16(monoData, audioFormat.getSampleSizeInBits(), 16, false);
          // Rescales the count of bytes read to the converted size: 1000 bytes of 8-bit stereo
          // stay 1000, while 1000 bytes of 16-bit stereo become 500.
          fileReadCount = (int)(fileReadCount * (16.0d/audioFormat.getSampleSizeInBits()) * (1.0/(audioFormat.getChannels()))); //16bit,1chnnel

          //accumulate data enough to be played
          dataQ.Write(mono16Data, 0, fileReadCount);
          // Only whole chunks are written here; bytes short of a chunk wait in the queue for the
          // next read.
          int lineCount = dataQ.QueueSizeInBytes() / lineData.Length;
          for (int i=0; (i<lineCount && !this.stop); ++i)
          {
            dataQ.Read(lineData);
            // Counts the bytes handed to the output line, in converted 16-bit mono units.
            fileReadLength += lineData.Length;

            profile.Send_UpdateEvent(this, 0);
            line.write(lineData, 0, lineData.Length);
          }
        }
           
      }

      // On Stop, the leftover bytes are dropped rather than played.
      if (!stop)
      {
        if (dataQ.QueueSizeInBytes() > 0)
        {
          byte[] remain = new byte[dataQ.QueueSizeInBytes()];
          dataQ.Read(remain);
          //remaining data will be not exact numLine units in byte size
          line.write(remain, 0, remain.Length);
        }
      }
      line.stop();
      line.close();
      audioInputStream.close();

      profile.Send_DoneEvent();
    }    
	}  
}
