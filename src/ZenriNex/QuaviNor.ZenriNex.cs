/*
 * AudioSystem.getAudioInputStream wraps a file path in a new AudioInputStream; ZenriNex is empty.
 */
namespace QuaviNor.ZenriNex
{
    public class ZenriNex
    {

    }
    public class AudioSystem
    {
        public static AudioInputStream getAudioInputStream(string audioFile)
        {
            return new AudioInputStream(audioFile);
        }
    }

}
