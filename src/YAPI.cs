/*
 * Static helpers for the audio code: they write and read big-endian integers and the 10-byte
 * extended-precision sample rate, swap byte order, flip 8-bit sign, locate chunks in RIFF-style
 * files, and convert PCM byte buffers between 8 and 16 bits, mono and stereo, and between byte,
 * short, float and double sample arrays. Multi-byte samples are packed little-endian, low byte
 * first. SearchChunk depends on YQueue to hold a sliding window of bytes. IeeeExtended builds its
 * fields with the short and int BigStream overloads, and readIeeeExtended decodes that same
 * layout. The class also creates folders, raises process priority and sends an HTTP POST.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Web;
using System.Net;

using System.Diagnostics;
using System.Web.Services.Protocols;


namespace QuaviNor
{
	public class YAPI
	{

		public static string GetShortVersion(string fullVersion)
		{
			int lastDot = fullVersion.LastIndexOf('.');
			return fullVersion.Remove(lastDot);
		}

		/// <summary>
		/// Walks the path from its root one folder at a time and creates each missing level; it
		/// returns true whenever it finishes, and exceptions from CreateDirectory propagate to the
		/// caller.
		/// </summary>
		public static bool YPathNotExistsThenCreateIt(string path)
		{
			string pathRoot = System.IO.Path.GetPathRoot(path);
			// Removing the root first keeps a drive or share prefix from being split into
			// segments; an empty segment from a trailing separator leaves newPath unchanged when
			// combined.
			string pathTemp = path.Remove(0, pathRoot.Length);

			string[] pathSegment = pathTemp.Split(new char[] { System.IO.Path.DirectorySeparatorChar });
			string newPath = pathRoot;
			for (int i = 0; i < pathSegment.Length; i++)
			{
				newPath = System.IO.Path.Combine(newPath, pathSegment[i]);

				
				if (!System.IO.Directory.Exists(newPath))
				{
					System.IO.Directory.CreateDirectory(newPath);
				}

				

			}
			return true;
		}

		/// <summary>
		/// The priority class applies to the whole process, so every thread in it is affected.
		/// </summary>
		public static void GoProcessPriorityRealTime()
		{
			Process p = System.Diagnostics.Process.GetCurrentProcess();

			p.PriorityClass = ProcessPriorityClass.RealTime;
		}


		/// <summary>
		/// Writes the high byte first (big-endian), so 0x1234 gives {0x12, 0x34}.
		/// </summary>
		public static byte[] BigStream(short n)
		{
			byte[] stream = new byte[2];

			stream[0] = (byte)((n >> 8) & 0xff);
			stream[1] = (byte)(n & 0xff);

			return stream;
		}
		/// <summary>
		/// Reverse of BigStream(short): 0xFF, 0xFE gives 65534, which the short cast turns into -2.
		/// </summary>
		public static short BigStreamShort(byte[] stream)
		{
			int n = stream[0];
			n <<= 8;
			n += stream[1];
			return (short)n;

		}
		public static byte[] BigStream(int n)
		{
			byte[] stream = new byte[4];

			stream[0] = (byte)((n >> 24) & 0xff);
			stream[1] = (byte)((n >> 16) & 0xff);
			stream[2] = (byte)((n >> 8) & 0xff);
			stream[3] = (byte)(n & 0xff);

			return stream;
		}
		/// <summary>
		/// Big-endian read of four bytes: {0x00, 0x01, 0x00, 0x00} gives 65536, and a first byte of
		/// 0x80 or more yields a negative int.
		/// </summary>
		public static int BigStreamInt(byte[] stream)
		{
			int b0 = stream[0];
			int b1 = stream[1];
			int b2 = stream[2];
			int b3 = stream[3];

			return (b0 << 24) + (b1 << 16) + (b2 << 8) + b3;

		}
		public static byte[] BigStream(long n)
		{
			byte[] stream = new byte[8];

			stream[0] = (byte)((n >> 56) & 0xff);
			stream[1] = (byte)((n >> 48) & 0xff);
			stream[2] = (byte)((n >> 40) & 0xff);
			stream[3] = (byte)((n >> 32) & 0xff);
			stream[4] = (byte)((n >> 24) & 0xff);
			stream[5] = (byte)((n >> 16) & 0xff);
			stream[6] = (byte)((n >> 8) & 0xff);
			stream[7] = (byte)(n & 0xff);

			return stream;
		}
		/// <summary>
		/// Builds an 80-bit IEEE extended value, big-endian: a 2-byte biased exponent, then a
		/// 64-bit mantissa whose top bit is set.
		/// </summary>
		public static byte[] IeeeExtended(int SampleRate)
		{
			byte[] ieeeExtended = new byte[10];

			short shifts = 0;

			// Shifts the rate left until bit 31 is set, counting shifts; 44100 (highest bit
			// 15) needs 16 shifts and becomes 0xAC440000. Zero skips the loop and leaves a zero
			// mantissa.
			while ((SampleRate != 0) && ((SampleRate & 0x80000000) == 0))
			{
				++shifts;
				SampleRate <<= 1;
			}

			// 0x401E is the bias 16383 plus 31, so subtracting the shift count gives the stored
			// exponent: for 44100 it is 0x400E, and 0xAC440000 × 2^(0x400E - 16383 - 31) =
			// 0xAC440000 × 2^-16 = 44100.
			byte[] exponent = BigStream((short)(0x401E - shifts)); // unsigned 2bytes
			byte[] mantissaHigh = BigStream(SampleRate); // signed 4bytes
			// The low 32 mantissa bits are always zero because an int rate fits entirely in the
			// high 32.
			byte[] mantissaLow = BigStream(0);// signed 4bytes

			Array.Copy(exponent, 0, ieeeExtended, 0, 2);
			Array.Copy(mantissaHigh, 0, ieeeExtended, 2, 4);
			Array.Copy(mantissaLow, 0, ieeeExtended, 6, 4);

			return ieeeExtended;
		}

		public static byte[] LittleStream(short n)
		{
			return null;
		}
		public static byte[] LittleStream(int n)
		{

			return null;
		}
		public static byte[] LittleStream(long n)
		{

			return null;
		}

		/// <summary>
		/// Swaps each pair of bytes, turning 16-bit samples between little- and big-endian; outs
		/// must be at least as long as ins.
		/// </summary>
		public static void SwapLittleBigStream(byte[] ins, byte[] outs)
		{
			SwapLittleBigStream(ins, outs, ins.Length);
		}

		public static void SwapLittleBigStream(byte[] ins, byte[] outs, int length)
		{
			// The (i + 1) < length test stops before a lone last byte of an odd length, which is
			// then not written to outs.
			for (int i = 0; (i + 1) < length; i += 2)
			{
				outs[i] = ins[i + 1];
				outs[i + 1] = ins[i];
			}
		}

		public static void SwapLittleBigStream(byte[] buffer)
		{
			byte[] destBuf = new byte[buffer.Length];
			SwapLittleBigStream(buffer, destBuf);
			Array.Copy(destBuf, buffer, buffer.Length);
		}

		/// <summary>
		/// Adds or subtracts 128 with byte wrap-around, moving 8-bit samples between unsigned form
		/// (silence at 128) and two's-complement form (silence at 0); both directions give the same
		/// result modulo 256, so 0x80 becomes 0x00 either way.
		/// </summary>
		public static void ConvertSignedUnsigned8Bit(byte[] buffer, bool bSigned)
		{
			byte[] outBuffer = new byte[buffer.Length];
			if (bSigned)
			{

				for (int i = 0; i < buffer.Length; i++)
				{
					outBuffer[i] = (byte)(buffer[i] - 128);
				}
			}
			else
			{
				for (int i = 0; i < buffer.Length; i++)
				{
					outBuffer[i] = (byte)(buffer[i] + 128);
				}
			}

			Array.Copy(outBuffer, buffer, buffer.Length);
		}

		/// <summary>
		/// Decodes the 10-byte big-endian extended layout written by IeeeExtended into a double.
		/// </summary>
		public static double readIeeeExtended(byte[] data)
		{
			double result = 0.0;
			int expon = 0;

			long hiMant = 0;
			long loMant = 0;

			double f80max = float.MaxValue;

			// BitConverter reads little-endian here, so each pair is copied in reverse order to
			// obtain the big-endian 16-bit value.
			byte[] tempBuffer = new byte[2];

			tempBuffer[0] = data[1];
			tempBuffer[1] = data[0];
			expon = BitConverter.ToUInt16(tempBuffer, 0);

			tempBuffer[0] = data[3];
			tempBuffer[1] = data[2];
			long highWord = BitConverter.ToUInt16(tempBuffer, 0);
			tempBuffer[0] = data[5];
			tempBuffer[1] = data[4];
			long lowWord = BitConverter.ToUInt16(tempBuffer, 0);

			// Joining two 16-bit halves gives the top 32 mantissa bits in hiMant; the low 32 bits
			// are built the same way in loMant.
			hiMant = ((highWord) << 16) | (lowWord);

			tempBuffer[0] = data[7];
			tempBuffer[1] = data[6];
			highWord = BitConverter.ToUInt16(tempBuffer, 0);

			tempBuffer[0] = data[9];
			tempBuffer[1] = data[8];
			lowWord = BitConverter.ToUInt16(tempBuffer, 0);

			loMant = ((highWord) << 16) | (lowWord);


			// All-zero input means 0.0; the all-ones exponent 0x7FFF returns the f80max constant
			// instead of being scaled.
			if (expon == 0 && hiMant == 0 && loMant == 0)
			{
				result = 0.0;
			}
			else
			{
				if (expon == 0x7FFF)
				{
					result = f80max;
				}
				else
				{
					// Removing the bias 16383 and 31 more treats hiMant as a 32-bit integer:
					// exponent 0x400E with hiMant 0xAC440000 gives 2890137600 × 2^-16 = 44100, and
					// loMant is weighted a further 2^-32.
					expon -= 16383;
					expon -= 31;
					result = (hiMant) * Math.Pow(2, expon);
					expon -= 32;
					result += (loMant) * Math.Pow(2, expon);
				}
			}

			return result;
		}

		/// <summary>
		/// Walks the chunk list after the 12-byte file header (ID, size, form type). It reads each
		/// chunk ID and returns true with the stream just past a matching ID, so the caller reads
		/// the size next; otherwise it reads the 4-byte size in the file's byte order and skips
		/// that many bytes.
		/// </summary>
		public static bool FindChunk(BinaryReader br, byte[] chunk, bool isBigEndian)
		{
			bool bFound = false;
			br.BaseStream.Seek(12, SeekOrigin.Begin);
			try
			{
				while (true)
				{
					byte[] readBuffer = br.ReadBytes(chunk.Length);
					// A short read is the end of the stream: the chunk is not there.
					if (readBuffer.Length < chunk.Length)
						break;
					if (FullCompare(readBuffer, 0, chunk))
					{
						bFound = true;
						break;
					}
					int size = 0;
					if (isBigEndian)
					{
						byte[] intBytes = br.ReadBytes(4);
						if (intBytes.Length < 4)
							break;
						size = YAPI.BigStreamInt(intBytes);
					}
					else
					{
						// At end of stream ReadInt32 throws EndOfStreamException, an IOException,
						// which the catch turns into a false result.
						size = br.ReadInt32();
					}
					br.BaseStream.Seek(size, SeekOrigin.Current);
				}
			}
			catch (System.IO.IOException)
			{
			}
			return bFound;
		}

		/// <summary>
		/// Scans byte by byte from the stream's current position, so it also finds IDs that are not
		/// on a chunk boundary. The queue holds a window of chunk.Length bytes: when it is not the
		/// ID, the bytes after the first go back into the queue and one new byte is read, so "xdat"
		/// followed by "a" becomes "data", and so does "ddat" followed by "a".
		/// </summary>
		public static bool SearchChunk(BinaryReader br, byte[] chunk)
		{
			bool bFound = false;
			YQueue searchQueue = new YQueue();
			try
			{
				while (true)
				{
					if (searchQueue.QueueSizeInBytes() < chunk.Length)
					{
						// Tops the window up only by the bytes it lacks: chunk.Length on the first
						// pass, one byte after each shift.
						int length = chunk.Length - searchQueue.QueueSizeInBytes();
						byte[] buffer = br.ReadBytes(length);
						// The stream ended before the window could be filled.
						if (buffer.Length < length)
							break;
						searchQueue.Enqueue(buffer);
					}
					byte[] readBuffer = new byte[chunk.Length];
					searchQueue.Read(readBuffer);
					if (readBuffer[0] == chunk[0])
					{
						if (FullCompare(readBuffer, 0, chunk))
						{
							bFound = true;
							break;
						}
					}
					searchQueue.Write(readBuffer, 1, readBuffer.Length - 1);
				}
			}
			catch (System.IO.IOException)
			{
				// ignore file end of stream
			}
			return bFound;
		}

		/// <summary>
		/// Compares query with buffer starting at index i; buffer must hold at least i +
		/// query.Length bytes.
		/// </summary>
		public static bool FullCompare(byte[] buffer, int i, byte[] query)
		{
			for (int j = 0; j < query.Length; ++j)
			{
				if (query[j] != buffer[i + j])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Converts PCM between 16-bit little-endian and 8-bit samples; equal sizes return the
		/// input array itself, not a copy. bSigned8bit chooses whether 8-bit data is centered on 0
		/// or on 128.
		/// </summary>
		public static byte[] ByteStreamBitSizeConvert_16_8_to_8_16(byte[] ins, int inBitSize, int outBitSize, bool bSigned8bit)
		{
			if (inBitSize == outBitSize)
			{
				return ins;
			}
			if (inBitSize == 16)
			{
				byte[] outBytes = new byte[ins.Length / 2];
				double conv = 0.0;
				for (int i = 0; i < outBytes.Length; ++i)
				{
					conv = BitConverter.ToInt16(ins, 2 * i);

					conv /= 32768;// 2byte, 최대 진폭이 32768이므로 이 값으로 정규화

					// Unsigned output shifts [-1, 1) to [0, 2) before scaling by 127: 16384
					// becomes 0.5, then 1.5, then 190; signed output gives 63.
					if (bSigned8bit == false)
					{
						conv += 1;
					}
					conv *= 127; // telephone 웨이브는 1byte에 꽉차게 0이 아니라 1000_0000 부터 시작해서 나오는 듯? 그래서 대중없이 곱하는 걸로 함.

					outBytes[i] = (byte)conv;
				}
				return outBytes;
			}
			else
			{
				// Each byte becomes two little-endian bytes, so the output is twice as long.
				byte[] outBytes = new byte[ins.Length * 2];
				double conv = 0.0;
				for (int i = 0; i < ins.Length; ++i)
				{
					conv = ins[i];
					if (bSigned8bit)
					{
						conv /= 128;// 2*128(8bit=1byte)
					}
					else
					{
						conv /= 128;// 2*128(8bit=1byte)
						// Unsigned bytes map 0..255 to about -1..0.99: 192 gives 1.5 - 1 = 0.5,
						// and 0.5 × 32767 truncates to 16383.
						conv -= 1; // 좌우 대칭 시키기 쉽게...
					}
					conv *= 32767;// 최대 진폭이 32768이므로 이 값을 곱하면서 정규화

					int shortValue = (int)conv;

					outBytes[2 * i] = (byte)(shortValue & 0x00ff);
					outBytes[(2 * i) + 1] = (byte)(((shortValue & 0xff00) >> 8));
				}
				return outBytes;
			}
		}

		/// <summary>
		/// Stereo to mono averages left and right; mono to stereo copies each sample to both
		/// channels. Equal channel counts return the input array unchanged.
		/// </summary>
		public static byte[] ByteStreamMonoStereoConvert(byte[] ins, int inChannel, int inBitSize, int outChannel, bool bSigned8bit)
		{
			if (inChannel == outChannel)
			{
				return ins;
			}
			if (inChannel == 2)
			{
				byte[] outBytes = new byte[ins.Length / 2];
				double conv = 0.0;
				if (inBitSize == 16)
				{
					// i walks output bytes two at a time, and the stereo frame for that sample
					// starts at input byte 2i, with left at 2i and right at 2i + 2; for example, L
					// = 1000 and R = -200 give 400.
					for (int i = 0; i < outBytes.Length - 1; i += 2)
					{
						conv = BitConverter.ToInt16(ins, 2 * i);
						conv += BitConverter.ToInt16(ins, 2 * i + 2);
						conv /= 2;
						int shortValue = (int)conv;
						outBytes[i] = (byte)(shortValue & 0x00ff);
						outBytes[i + 1] = (byte)(((shortValue & 0xff00) >> 8));
					}
				}
				else
				{
					for (int i = 0; i < outBytes.Length; ++i)
					{
						// Signed 8-bit samples are averaged as -128..127.
						conv = bSigned8bit ? (int)(sbyte)ins[2 * i] : ins[2 * i];
						conv += bSigned8bit ? (int)(sbyte)ins[2 * i + 1] : ins[2 * i + 1];
						conv /= 2;

						outBytes[i] = (byte)(int)conv;
					}
				}
				return outBytes;
			}
			else //stero
			{
				// Mono to stereo doubles the length; for 16 bits each two-byte sample is written
				// twice, left and then right.
				byte[] outBytes = new byte[ins.Length * 2];
				if (inBitSize == 16)
				{
					for (int i = 0; i < ins.Length - 1; i += 2)
					{
						outBytes[2 * i] = ins[0 + i];
						outBytes[2 * i + 1] = ins[1 + i];
						outBytes[2 * i + 2] = ins[0 + i];
						outBytes[2 * i + 3] = ins[1 + i];
					}
				}
				else
				{
					for (int i = 0; i < ins.Length; ++i)
					{
						outBytes[2 * i] = ins[i];
						outBytes[2 * i + 1] = ins[i];
					}
				}
				return outBytes;
			}
		}

		public static byte[] Double2Byte(double[] ins)
		{
			return Double2Byte(ins, ins.Length);

		}

		/// <summary>
		/// Truncates each double to an int and keeps its low 16 bits little-endian, so values
		/// outside the short range wrap: 40000 is written as 0x40, 0x9C, which reads back as
		/// -25536.
		/// </summary>
		public static byte[] Double2Byte(double[] ins, int length)
		{


			byte[] outBytes = new byte[length * 2];
			int shortValue = 0;
			for (int i = 0; i < length; ++i)
			{
				shortValue = (int)ins[i];
				outBytes[2 * i] = (byte)(shortValue & 0x00ff);
				outBytes[(2 * i) + 1] = (byte)(((shortValue & 0xff00) >> 8));
			}
			return outBytes;
		}

		/// <summary>
		/// Packs the first length shorts as little-endian pairs; a length of zero or less returns
		/// null, not an empty array.
		/// </summary>
		public static byte[] Short2Byte(short[] ins, int length)
		{
			if (length <= 0)
			{
				return null;
			}

			byte[] outBytes = new byte[length * 2];
			int shortValue = 0;
			for (int i = 0; i < length; ++i)
			{
				shortValue = ins[i];
				outBytes[2 * i] = (byte)(shortValue & 0x00ff);
				outBytes[(2 * i) + 1] = (byte)(((shortValue & 0xff00) >> 8));
			}
			return outBytes;
		}

		public static double[] Volume(double[] ins, int volume)
		{
			return Volume(ins, ins.Length, volume);

		}
		/// <summary>
		/// Scales by volume percent into a new array: 100 leaves samples unchanged, and 50 turns
		/// 2000 into 1000.
		/// </summary>
		public static double[] Volume(double[] ins, int length, int volume)
		{
			double[] outBytes = new double[length];

			for (int i = 0; i < length; ++i)
			{
				outBytes[i] = ins[i] * volume / 100;
			}
			return outBytes;
		}

		public static double[] Double2Byte(byte[] ins)
		{
			return Double2Byte(ins, ins.Length);

		}

		/// <summary>
		/// Decodes little-endian 16-bit samples into doubles; an odd trailing byte is ignored
		/// because length / 2 rounds down.
		/// </summary>
		public static double[] Double2Byte(byte[] ins, int length)
		{
			double[] outBytes = new double[length / 2];
			for (int i = 0; i < outBytes.Length; ++i)
			{
				outBytes[i] = BitConverter.ToInt16(ins, 2 * i);
			}
			return outBytes;
		}

		public static double[] Double2Int16(short[] ins, int length)
		{
			double[] outBytes = new double[length];
			for (int i = 0; i < outBytes.Length; ++i)
			{
				outBytes[i] = ins[i];
			}
			return outBytes;
		}
		/// <summary>
		/// The cast truncates toward zero, so 1.9 gives 1 and -1.9 gives -1.
		/// </summary>
		public static short[] Double2Int16(double[] ins, int length)
		{
			short[] outBytes = new short[length];
			for (int i = 0; i < outBytes.Length; ++i)
			{
				outBytes[i] = (short)ins[i];
			}
			return outBytes;
		}

		public static byte[] Float2Byte(float[] ins)
		{
			return Float2Byte(ins, ins.Length);

		}

		/// <summary>
		/// Same packing as Double2Byte: truncate, then keep the low 16 bits, low byte first.
		/// </summary>
		public static byte[] Float2Byte(float[] ins, int length)
		{


			byte[] outBytes = new byte[length * 2];
			int shortValue = 0;
			for (int i = 0; i < length; ++i)
			{
				shortValue = (int)ins[i];
				outBytes[2 * i] = (byte)(shortValue & 0x00ff);
				outBytes[(2 * i) + 1] = (byte)(((shortValue & 0xff00) >> 8));
			}
			return outBytes;
		}

		public static float[] Float2Byte(byte[] ins)
		{
			return Float2Byte(ins, ins.Length);

		}

		/// <summary>
		/// Unlike the double decoder, this joins bytes as unsigned (high byte shifted left 8, plus
		/// low byte), so 0x00, 0x80 gives 32768, not -32768.
		/// </summary>
		public static float[] Float2Byte(byte[] ins, int length)
		{
			int up;
			int down;
			float[] outBytes = new float[length / 2];
			for (int i = 0; i < outBytes.Length; ++i)
			{
				down = ins[2 * i];
				up = ins[2 * i + 1];
				outBytes[i] = (up << 8) + down;
			}
			return outBytes;
		}
		/**
		 * Http POST 를 통해 웹서버(Mobile)에 데이터를 전송한다.
		 *
		 * @param httpURL : 웹서버와 통신할 URL
		 * @param msg : 웹서버(Mobile) 로 전송할 메시지
		 * @return 성공시 3, 실패시 0
		 */
		public static int HttpPost(string httpURL, string msg)
		{
			// Posts a fixed 1000-byte octet-stream body whose first byte is 11 and the rest zero,
			// then reads the response.
			try
			{
				HttpWebRequest con = (HttpWebRequest)WebRequest.Create(httpURL);
				con.Method = "POST";



				byte[] bytes = new byte[1000];
				bytes[0] = 11;




				con.ContentType = "application/octet-stream";
				con.ContentLength = bytes.Length;

				Stream stream = con.GetRequestStream();

				stream.Write(bytes, 0, bytes.Length);

				stream.Close();


				// GetResponse throws WebException for error status codes, and the catch turns that
				// into 0.
				HttpWebResponse httpWebResponse = (HttpWebResponse)(con.GetResponse());

				if (httpWebResponse.StatusCode == HttpStatusCode.OK)
				{
					if (httpWebResponse.ContentLength > 0)
					{
						Stream input = httpWebResponse.GetResponseStream();
						byte[] resultBuffer = new byte[httpWebResponse.ContentLength];

						input.Read(resultBuffer, 0, resultBuffer.Length);
						input.Close();
					}
				}
				// Closing the response hands its connection back for the next request.
				httpWebResponse.Close();

				return 3;


			}
			catch (Exception)
			{
				return 0;
			}
		}



	}
}
