/*
 * Keeps a profile and its pipe output queue, read once at construction; Run uses neither.
 */
using System.Windows.Forms;

namespace QuaviNor
{
    public class YPipeEventWriteQue : YRunnable
    {
        YProfile profile;
        private YQueue pipeOutputQue;

        public YPipeEventWriteQue(YProfile profile)
        {
            this.profile = profile;
            pipeOutputQue = profile.pipeOutputQue;
        }

        public void Run()
        {
        }
             
    }
}
