using System.Net.Sockets;

namespace QuaviNor
{
	/// <summary>
	/// Echoes data back until a buffer starts with byte 21, the client closes its side or any
	/// error occurs, then closes the socket.
	/// </summary>
	internal class YSocketSil : YRunnable
	{
		private Socket incoming;

		public YSocketSil(Socket s)
        {
			incoming = s;
		}

		public void Run()
		{
			try
            {
				NetworkStream ns = new NetworkStream(incoming);
				byte[] bytes = new byte[ 100000 ];

				while(true)
				{
					int count = ns.Read(bytes, 0, bytes.Length);
					
					if(count == 0 || bytes[0] == 21)
						break;

					ns.Write(bytes, 0, count );

				}
			}
			catch	{ ; }

			incoming.Close();
		}
	}
}
