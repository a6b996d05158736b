using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.Pipes;


namespace QuaviNor.Pipe
{
	/// <summary>
	/// Receives what a YPipeReader reads.
	/// </summary>
	public interface YPipeReceivable
	{
	}

	/// <summary>
	/// Base of YPipeWriter and YPipeReader: keeps the pipe's name, channel and receiver.
	/// </summary>
	public class YPipe
	{
		protected string PipeName;
		protected byte channel;
		protected YPipeReceivable receiver;

		public YPipe( string PipeName, byte channel )
		{
			this.PipeName = PipeName;
			this.channel = channel;
		}

		public YPipe( string PipeName, byte channel, YPipeReceivable receiver ) : this( PipeName, channel )
		{
			this.receiver = receiver;
		}
	}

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
