/*
 * AudioConverterStream has only an empty constructor and holds no state.
 */
using System.Windows.Forms;

namespace QuaviNor.DSP
{
	class AudioConverterStream
	{
		
				
		public AudioConverterStream()
		{
		}

	}
}
