/*
 * Wraps an audio input stream so that each read passes through a trial-length gate. When saving,
 * or when live preview is on with the effect enabled, each read also passes through YVR processing
 * before landing in the caller's buffer. The constructor clears the cancel flag in the shared
 * profile and derives a byte limit from the source format. read then checks the profile flags on
 * every call and adds the bytes it delivers to fileReadLength.
 */
using System;
using QuaviNor;
using QuaviNor.ZenriNex;

namespace QuaviNor
{
  public class CookerStream
  {
    // file들 읽어오는 Stream
    AudioInputStream sourceStream;

    // 파일 길이
    long fileLength;
    long fileReadLength;

    // BigEndian 여부
    public bool bBigEndian;
    /// <summary>
    /// Byte limit for unlicensed reads, computed as frame rate × 83 × frame size; for example,
    /// 44100 × 83 × 4 = 14,641,200 bytes.
    /// </summary>
    float tryLength;


    YProfile profile = new YProfile();

    // 생성자
    public CookerStream(YProfile profile, AudioInputStream source) 
    {
      this.profile = profile;    
      // Starting each stream with the flag false lets reads proceed even if an earlier save was
      // cancelled; read returns -1 while the flag is true.
      profile.WriteBool("saveCancelTrueFalse", false);

      sourceStream = source;

      // 체험판 재생 길이 (83초)
      tryLength = ((float)source.getFormat().getFrameRate() * 83) * (source.getFormat().getFrameSize());

      bBigEndian = source.getFormat().isBigEndian();
      fileLength = ((long)source.getFrameLength() * source.getFormat().getFrameSize());      
    }

    private void UpdateCooker()
    {
      // Reread on every processed chunk, so a changed setting applies from the next read; defaults
      // to 10.
      int nXValue = profile.GetInt("Integer.XBS.Value", 10);
      YVR.SetLOWPASS(nXValue);      
    }

    public int read(byte[] abData, int nOffset, int nLength)
    {
      if(profile.GetBool("saveCancelTrueFalse", false)) return -1;

      // 얼마만큼 읽었는지에 대한 Return Size
      byte[] in_buffer = new byte[nLength];
      byte[] cook_buffer = new byte[nLength];

      int size = -1;

      //TRIAL VERSION을 위한 핵
      if(profile.GetBoolGlobal("bLicense", false) == true)
      {
        size = sourceStream.read(in_buffer, 0, in_buffer.Length);
      }
      else
      {        
        // The check uses the count from before this read, so the read that crosses the limit still
        // returns its full size.
        if(fileReadLength > tryLength) return -1;
        size = sourceStream.read(in_buffer, 0, in_buffer.Length);
      }

      if(size > 0)
      { 
        if(profile.GetBool("bSaving", false) || (profile.GetBool("bRealtimePreview", true) && profile.GetBool("bVROnOff", false)))
        {
          UpdateCooker();
          YVR.VR(in_buffer, size, cook_buffer, 0);
          // Only size bytes are copied, so a short final read leaves the rest of abData untouched.
          System.Array.Copy(cook_buffer, 0, abData, nOffset, size);
        }
        else
        {
          System.Array.Copy(in_buffer, 0, abData, nOffset, size);
        }
        fileReadLength += size;
      }
      return size;
    }

    public void close()
    {
      sourceStream.close();
    }
  }
}
