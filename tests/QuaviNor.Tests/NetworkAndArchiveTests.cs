/*
 * Checks three pieces of the program's I/O: an echo runnable built over an accepted loopback
 * socket, repeated HTTP posts to a local HttpListener, and the archive record that DB.InsertRecord
 * writes next to its assembly. The network tests bind only to loopback and bound every wait with a
 * timeout, so a hang fails the test instead of blocking it.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace QuaviNor.Tests
{
	public class NetworkAndArchiveTests
	{
		static int FreePort()
		{
			// Port 0 makes the system choose a free port, which is read back and released so
			// HttpListener can bind it.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		[Fact]
		public void EchoSendsBackWhatCameAndEndsWhenTheClientCloses()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			using (TcpClient client = new TcpClient())
			{
				client.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
				Type echoType = typeof(YProfile).Assembly.GetType("QuaviNor.YSocketSil");
				// The type is looked up by full name in the YProfile assembly and built with the
				// accepted Socket as its constructor argument.
				YRunnable echo = (YRunnable)Activator.CreateInstance(echoType, listener.AcceptSocket());
				Thread thread = new Thread(echo.Run);
				thread.Start();

				NetworkStream stream = client.GetStream();
				stream.ReadTimeout = 5000;
				stream.Write(new byte[] { 1, 2, 3 }, 0, 3);
				// Shutting down the send side gives the echo a zero-length read, which is expected
				// to end Run so the Join below succeeds.
				client.Client.Shutdown(SocketShutdown.Send);
				MemoryStream echoed = new MemoryStream();
				byte[] buffer = new byte[200000];
				int count;
				// Reading stops once more than three bytes arrive or the peer closes, so any extra
				// echoed byte makes the equality check fail.
				while (echoed.Length <= 3 && (count = stream.Read(buffer, 0, buffer.Length)) > 0)
					echoed.Write(buffer, 0, count);
				Assert.Equal(new byte[] { 1, 2, 3 }, echoed.ToArray());
				Assert.True(thread.Join(5000));
			}
			listener.Stop();
		}

		[Fact]
		public void RepeatedPostsEachGetTheirAnswer()
		{
			string url = "http://127.0.0.1:" + FreePort() + "/";
			HttpListener server = new HttpListener();
			server.Prefixes.Add(url);
			server.Start();
			Thread answering = new Thread(() =>
			{
				try
				{
					while (true)
					{
						HttpListenerContext context = server.GetContext();
						// The body is drained before the empty answer is sent; the loop ends when
						// Stop makes GetContext throw, and the empty catch absorbs that.
						context.Request.InputStream.CopyTo(Stream.Null);
						context.Response.ContentLength64 = 0;
						context.Response.Close();
					}
				}
				catch (Exception) { }
			});
			answering.IsBackground = true;
			answering.Start();
			for (int i = 0; i < 4; i++)
			{
				// Each post runs on a task with a ten-second bound, so a post that never returns
				// fails the test rather than hanging it.
				Task<int> post = Task.Run(() => YAPI.HttpPost(url, ""));
				Assert.True(post.Wait(10000));
				Assert.Equal(3, post.Result);
			}
			server.Stop();
		}

		[Fact]
		public void ArchivingAFolderCopiesTheFilesDirectlyInIt()
		{
			string folder = TestAudio.Folder() + Path.DirectorySeparatorChar;
			string song = Path.Combine(folder, "song.wav");
			File.WriteAllText(song, "sound");
			new DB().InsertRecord(folder, folder, "QuaviNor");

			// The record is the text file in the archive folder whose first line is the song path;
			// its second line must be the path relative to the folder, here the separator plus
			// song.wav.
			string archive = Path.Combine(Path.GetDirectoryName(typeof(DB).Assembly.Location), "QuaviNorArchive_");
			string[] record = Directory.GetFiles(archive, "*.txt").Select(File.ReadAllLines).Single(lines => lines[0] == song);
			Assert.Equal(Path.DirectorySeparatorChar + "song.wav", record[1]);
		}
	}
}
