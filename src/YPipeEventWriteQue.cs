using System.Windows.Forms;

namespace QuaviNor
{
    public class YPipeEventWriteQue : YRunnable
    {
        YProfile profile;
        private YQueue Q2;

        public YPipeEventWriteQue(YProfile profile)
        {
            this.profile = profile;
            // The queue is taken from the profile's pipeOutputQue when constructed.
            Q2 = profile.pipeOutputQue;
        }

        public void Run()
        {
        }
             
    }
}
