namespace QuaviNor.ZenriNex {
    class Mixer {
        public Mixer() {
        }
    }

    /// <summary>
    /// This class implements an output stream for writing audio data to a wav file.
    /// </summary>
    public class OutputStream {
        /// <summary>
        /// Represents wav file writer
        /// </summary>
        public FileWrite fileWriter;
        public uint BufferSize = 1024;

        /// <summary>
        /// Creates a new OutputStream.
        /// </summary>
        public OutputStream() {
        }

        /// <summary>
        /// Creates a new OutputStream.
        /// </summary>
        /// <param name="audioFormat"></param>
        /// <param name="file"></param>
        public OutputStream(AudioFormat audioFormat, string file) {
            // Only this constructor assigns fileWriter. After the parameterless one, write and
            // close throw NullReferenceException.
            fileWriter = new FileWrite();
            // Format values are narrowed before opening. For example, 2 channels, 44100 Hz and 16
            // bits give Open(file, 2, 44100, 16, 0).
            fileWriter.Open(file, (ushort)audioFormat.getChannels(), (uint)audioFormat.getSampleRate(),
                (ushort)audioFormat.getSampleSizeInBits(), 0);
        }

        /// <summary>
        /// Returns the number of bytes that can be written to this OutputStream without blocking.
        /// </summary>
        public int available() {
            return 0;
        }

        /// <summary>
        /// Closes this stream and releases any system resources associated with the stream.
        /// </summary>
        public void close() {
            this.fileWriter.Close();
        }

        /// <summary>
        /// Does nothing; marking is not supported.
        /// </summary>
        public void mark(int readlimit) {
        }

        /// <summary>
        /// Tests if this OutputStream supports the mark and reset methods.
        /// </summary>
        private bool markSupported() {
            return false;
        }

        /// <summary>
        /// Writes b.Length bytes from the specified byte array to this file output stream. 
        /// </summary>
        /// <param name="b">bytes[]</param>
        /// <returns>bytes written</returns>
        public int write(byte[] b) {
            // A null array throws NullReferenceException when b.Length is read.
            return write(b, 0, b.Length);
        }

        /// <summary>
        /// Writes len bytes from the specified byte array starting at offset off to this file output stream.
        /// </summary>
        /// <param name="b"></param>
        /// <param name="off"></param>
        /// <param name="len"></param>
        public int write(byte[] b, int off, int len) {
            // FileWrite writes from index 0, so a slice at another offset is copied first; write(b,
            // 100, 50) writes b[100] to b[149]. FileWrite throws on failure, so the result is len.
            if (off != 0) {
                byte[] slice = new byte[len];
                System.Array.Copy(b, off, slice, 0, len);
                b = slice;
            }
            fileWriter.Write(b, len);
            return len;
        }

        /// <summary>
        /// Does nothing; marking is not supported.
        /// </summary>
        public void reset() {
        }

        /// <summary>
        /// Skipping is not supported; always returns 0.
        /// </summary>
        public long skip(long n) {
            return 0;
        }

    }

    /// <summary>
    /// The constructor sets none of these fields, so getFormat returns null and getFrameLength
    /// returns 0 until a subclass assigns them.
    /// </summary>
    public class AudioOutputStream : OutputStream {
        protected AudioFormat format;

        ///<summary> length in sample frames of the data in this stream</summary>
        protected long frameLength;

        ///<summary> number of sample frames read so far from the stream</summary>
        protected long framePos;

        ///<summary> size in bytes of a sample frame in the data in this stream</summary>
        protected int frameSize;

        public AudioFormat getFormat() {
            return format;
        }

        public long getFrameLength() {
            return frameLength;
        }

        public AudioOutputStream() {
        }

    }
}
