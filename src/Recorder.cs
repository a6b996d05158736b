/*
 * Captures audio from a native input stream on a worker thread and hands it to listeners in
 * fixed-size blocks. QuaviNorRecorder.Start runs Run on a YSil thread. Run creates a Recorder,
 * opens it on the default or a configured device, and loops on readBLIO until it returns -1.
 * Recorder receives native blocks through the WaveInData callback, appends them to a byte queue
 * and signals an AutoResetEvent that readBLIO waits on. Stop flips both stop flags; the loop then
 * drains the queue, sends any remainder, closes the stream and raises Notify_DoneEvent.
 */
using System;
using System.Threading;

namespace QuaviNor
{
   public class QuaviNorRecorder : YRunnable
   {
      public event System.EventHandler Notify_DataEvent;
      public event System.EventHandler Notify_DoneEvent;
      YEventWaveInDataArgs ea;
      YSil sil;
      YProfile profile;
      private int[] VU;
      private bool stop;
      public bool bBigEndian;
      private QuaviNor.ZenriNex.AudioFormat audioFormat;
      private Recorder recorder;

      public QuaviNorRecorder(YProfile profile, QuaviNor.ZenriNex.AudioFormat audioFormat)
      {
         this.profile = profile;
         this.audioFormat = audioFormat;
         VU = new int[2];
         ea = new YEventWaveInDataArgs();
      }

      /// <summary>
      /// Thread Delegate 
      /// </summary>
      public void Run()
      {
         recorder = new Recorder();
         RecordLoop();
         recorder.Dispose();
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
         // recorder is created in Run; a Stop before then leaves it unstarted, so the loop ends
         // at once. recorder.stop wakes a blocked readBLIO so the loop can drain and end.
         this.stop = true;
         if (recorder != null)
            recorder.stop();
      }

      private void RecordLoop()
      {
         int numBytes = 0;
         // Sizes each block at about 1/30 s of audio: at 44100 Hz with a 4-byte frame, 4 *
         // (44100/30) = 4 * 1470 = 5880 bytes.
         int dataSize = audioFormat.getFrameSize() * (audioFormat.getSampleRate() / 30);
         byte[] b = new byte[dataSize];
         if (profile.GetBool("UseWindowsDefaultWaveInDevice", true))
         {
            recorder.open(-1, audioFormat.getChannels(), audioFormat.getSampleRate(), audioFormat.getSampleSizeInBits()); // header must be open before record OPEN in play
         }
         else
         {
            recorder.open(profile.GetInt("waveInDeviceId", 0), audioFormat.getChannels(), audioFormat.getSampleRate(), audioFormat.getSampleSizeInBits()); // header must be open before record OPEN in play
         }
         if (!stop)
            recorder.start();

         CallBackParam pm;
         pm = new CallBackParam();
         while (numBytes != -1)
         {
            numBytes = recorder.readBLIO(b);
            if (numBytes > 0 && Notify_DataEvent != null)
            {
               NativeSound.GetPeaks2(b, numBytes, VU);
               pm.left = VU[0];
               pm.right = VU[1];
               pm.pos = getProgress();
               // The same buffer and args object are reused for every block, so a handler that
               // keeps the data must copy it before returning.
               ea.p1 = b;
               ea.p2 = numBytes;
               ea.p3 = pm;

               Notify_DataEvent(b, ea);
            }
         }

         // Picks up any bytes queued after the loop's last read and sends them as a final,
         // possibly shorter block.
         b = recorder.readRemain();
         numBytes = b.Length;
         if (numBytes > 0 && Notify_DataEvent != null)
         {
            NativeSound.GetPeaks2(b, numBytes, VU);
            pm.left = VU[0];
            pm.right = VU[1];
            pm.pos = getProgress();
            ea.p1 = b;
            ea.p2 = numBytes;
            ea.p3 = pm;

            Notify_DataEvent(b, ea);
         }

         recorder.close();

         if (Notify_DoneEvent != null)
            Notify_DoneEvent(this, EventArgs.Empty);
      }
   }


   public sealed class Recorder
   {
      public event System.EventHandler Notify_DataEvent;
      YEventWaveInDataArgs ea;

      CALLBACKBUFFER dgWaveInData;

      QuaviNor.YQueue dataQ;

      /// <summary>
      /// Caps the queued bytes: a native block that would push the queue past 10,000,000 bytes is
      /// dropped whole.
      /// </summary>
      int MaxQueSizeInBytes = 10000000;
      int CurrentQueSizeInBytes;
      int GarbageSizeInBytes = 1000000;
      byte[] garbage;

      System.Threading.AutoResetEvent waitEvent;
      private bool bStop = true;

      public Recorder()
      {
         QuaviNor.NativeSound.InitializeInputStream();
         waitEvent = new System.Threading.AutoResetEvent(false);
         garbage = new byte[GarbageSizeInBytes];
         ea = new YEventWaveInDataArgs();

         // Keeping the delegate in a field keeps it referenced while the native stream may still
         // call it.
         dgWaveInData = new CALLBACKBUFFER(WaveInData);
         QuaviNor.NativeSound.InputStreamDataCallBack(dgWaveInData);
      }

      public void Dispose()
      {
         QuaviNor.NativeSound.TerminateInputStream();
      }

      private void WaveInData(byte[] p1, int p2, ref QuaviNor.CallBackParam p3)
      {
         // When the block does not fit, nothing is queued and waitEvent is not set, so a waiting
         // reader only wakes on a later block or on stop.
         if (MaxQueSizeInBytes >= (dataQ.QueueSizeInBytes() + p2))
         {
            // Only the p2 valid bytes of the block are queued.
            dataQ.Write(p1, 0, p2);
            ea.p1 = p1;
            ea.p2 = p2;
            ea.p3 = p3;
            waitEvent.Set();
            if (Notify_DataEvent != null)
            {
               Notify_DataEvent(this, ea);
            }
         }
      }
      public int GetQueDataSizeInBytes()
      {
         return dataQ.QueueSizeInBytes();
      }

      /// <summary>
      /// Does not block: it copies the smaller of the queued size and buffer.Length, and returns 0,
      /// not -1, when the queue is empty.
      /// </summary>
      public int read(System.Byte[] buffer)
      {
         int iRecordLength = -1;
         if (dataQ.QueueSizeInBytes() > buffer.Length)
         {
            iRecordLength = buffer.Length;
         }
         else
         {
            iRecordLength = dataQ.QueueSizeInBytes();
         }
         dataQ.Read(buffer, 0, iRecordLength);
         return iRecordLength;
      }

      public byte[] readRemain()
      {
         int iRecordLength = dataQ.QueueSizeInBytes();
         byte[] b = new byte[iRecordLength];
         if (iRecordLength > 0)
            dataQ.Read(b, 0, iRecordLength);

         return b;
      }

      public int readBLIO(System.Byte[] buffer)
      {
         int iRecordLength = buffer.Length;
         // Rechecks the queue after each wake, since one Set may follow several writes or still
         // fall short of a full buffer; only stop ends the wait early.
         while (!bStop && dataQ.QueueSizeInBytes() < iRecordLength)
         {
            waitEvent.WaitOne();
         }

         // After stop, a short queue yields a partial block, and an empty one yields -1, which
         // ends RecordLoop.
         if (dataQ.QueueSizeInBytes() < iRecordLength)
         {
            iRecordLength = dataQ.QueueSizeInBytes();
         }

         if (iRecordLength > 0)
         {
            dataQ.Read(buffer, 0, iRecordLength);
         }
         else
         {
            iRecordLength = -1;
         }

         return iRecordLength;
      }

      public int open(int uDeviceId, int nChannels, int nSamplesPerSec, int nBitsPerSample)
      {
         // open must run before the native stream delivers data, because WaveInData writes to the
         // queue created here.
         dataQ = new QuaviNor.YQueue();
         CurrentQueSizeInBytes = 0;
         QuaviNor.NativeSound.OpenInputStream(uDeviceId, nChannels, nSamplesPerSec, nBitsPerSample);
         return 1;
      }

      public void start()
      {
         bStop = false;
      }

      public void stop()
      {
         bStop = true;
         waitEvent.Set();
      }

      public void close()
      {
         QuaviNor.NativeSound.CloseInputStream();
      }
   }
}
