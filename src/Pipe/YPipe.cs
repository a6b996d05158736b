using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.Pipes;


namespace QuaviNor.Pipe
{
	/// <summary>
	/// Summary description for YPipeWriter.
	/// </summary>
	public class YPipeWriter : YPipe
	{
		public YPipeWriter( string PipeName, byte channel ) : base( PipeName, channel )
		{
		}
	}

	/// <summary>
	/// Summary description for YPipeReader.
	/// </summary>
	public class YPipeReader : YPipe
	{
		public YPipeReader( string PipeName, byte channel, YPipeReceivable receiver ) : base( PipeName, channel, receiver )
		{
		}
	}

}
