/*
 * Buffers raw byte arrays first in, first out, and reads back exact byte counts however the data
 * was split when written. Arrays go into a synchronized Queue; Read takes arrays off the front and
 * keeps the unread tail of a longer one in readBuffer for the next Read. QueueSizeInBytes adds
 * that tail to the bytes still queued. A Read that asks for more than that total empties the
 * queue, and Dequeue throws InvalidOperationException.
 */
using System;
using System.Collections;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

namespace QuaviNor
{
	public sealed class YQueue
	{
		private Queue que0;
		private Queue que;

		private int readBufferSize;
		private int queueSizeInBytes;

		/// <summary>
		/// A tail longer than 1,000,000 bytes does not fit here, and Array.Copy throws.
		/// </summary>
		private byte[] readBuffer = new byte[1000000];
		private byte[] readBufferTemp = new byte[1000000];

		public YQueue()
		{
			que0 = new Queue();
			que = Queue.Synchronized(que0);
		}

		public int QueueSizeInBytes()
		{
			return readBufferSize + queueSizeInBytes;
		}

		public int Count()
		{
			return que.Count;
		}

		public byte[] Dequeue()
		{
			byte[] outBytes = (byte[])que.Dequeue();
			Interlocked.Add(ref queueSizeInBytes, -outBytes.Length);
			return outBytes;
		}

		public void Enqueue(byte[] data)
		{
			que.Enqueue(data);
			Interlocked.Add(ref queueSizeInBytes, data.Length);
		}

		/// <summary>
		/// After an Enqueue of 10 bytes, a Read of 4 copies 4 and leaves 6 in readBuffer, with
		/// QueueSizeInBytes at 6. A following Read of 8 takes those 6 and recurses to dequeue the
		/// next array for the last 2.
		/// </summary>
		public void Read(byte[] buffer, int offset, int length)
		{


			if (readBufferSize == 0)
			{
				byte[] outBytes = (byte[])que.Dequeue();
				Interlocked.Add(ref queueSizeInBytes, -outBytes.Length);
				if (outBytes.Length > length)
				{
					Array.Copy(outBytes, 0, buffer, offset, length);
					readBufferSize = outBytes.Length - length;
					Array.Copy(outBytes, length, readBuffer, 0, readBufferSize);
					return;
				}
				else if (outBytes.Length == length)
				{
					Array.Copy(outBytes, 0, buffer, offset, outBytes.Length);
					return;
				}
				else if (outBytes.Length < length)
				{
					Array.Copy(outBytes, 0, buffer, offset, outBytes.Length);
					offset += outBytes.Length;
					length -= outBytes.Length;
					Read(buffer, offset, length);
					return;

				}
			}
			if (readBufferSize > 0)
			{
				if (readBufferSize > length)
				{
					Array.Copy(readBuffer, 0, buffer, offset, length);
					readBufferSize -= length;
					Array.Copy(readBuffer, length, readBufferTemp, 0, readBufferSize);
					Array.Copy(readBufferTemp, 0, readBuffer, 0, readBufferSize);
				}
				else if (readBufferSize == length)
				{
					Array.Copy(readBuffer, 0, buffer, offset, readBufferSize);
					readBufferSize = 0;
				}
				else if (readBufferSize < length)
				{
					Array.Copy(readBuffer, 0, buffer, offset, readBufferSize);
					offset += readBufferSize;
					length -= readBufferSize;
					readBufferSize = 0;
					Read(buffer, offset, length);

				}
			}

		}

		public void Read(byte[] buffer)
		{
			Read(buffer, 0, buffer.Length);
		}

		/// <summary>
		/// Copies the slice, so the caller may reuse buffer; Write(byte[]) instead queues the
		/// caller's own array.
		/// </summary>
		public void Write(byte[] buffer, int offset, int length)
		{
			byte[] outbuffer = new byte[length];
			Array.Copy(buffer, offset, outbuffer, 0, length);

			Write(outbuffer);
		}

		public void Write(byte[] buffer)
		{
			que.Enqueue(buffer);
			Interlocked.Add(ref queueSizeInBytes, buffer.Length);
		}
	}
}
