/*
 * Holds application settings, audio line wrappers and a sample queue. YProfile keeps settings in a
 * synchronized Hashtable that RestoreProfile loads from, and StoreProfile writes to, a
 * binary-serialized "<name>.profile" file in a QuaviNor folder. Its typed getters and writers lock
 * the table's SyncRoot, and per-user variants prefix each key with the login name; it also raises
 * message, progress and done events to subscribers. YProfileBinder limits what that file may be
 * deserialized into. YLineIn and YLineOut pass open, close and data calls to NativeSound, and
 * YDoubleQueue serves queued double arrays as reads of any length, keeping the unread tail of a
 * split array for the next read.
 */
using System;

using System.IO;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Win32;
using System.Collections;
using System.Threading;

using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;

namespace QuaviNor
{
    /// <summary>
    /// Settings live only in memory until StoreProfile runs; the file it writes is named by
    /// RestoreProfile or DeleteProfile, so one of those must run before the first store.
    /// </summary>
    public class YProfile
    {
        public YQueue pipeInputQue = null;
        public YQueue pipeOutputQue = null;
        public Object readPipe = null;
        public Object writePipe = null;

        //消息通知
        #region 消息通知
        public event System.EventHandler Notify_MsgEvent;
        public event System.EventHandler Notify_Event;
        public event System.EventHandler Notify_UpdateEvent;
        public event System.EventHandler Notify_DoneEvent;
        /// <summary>
        /// The folder is the machine-wide common application data folder plus QuaviNor, so every
        /// user of the machine reads and writes the same profile files; it is created if absent.
        /// </summary>
        public YProfile()
        {
            profile0 = new Hashtable();
            // Callers use profile, the synchronized wrapper; profile0 is kept so the bare table
            // can be serialized.
            profile = System.Collections.Hashtable.Synchronized(profile0);
            myAppDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            myAppDataPath = System.IO.Path.Combine(myAppDataPath, "QuaviNor");
            YAPI.YPathNotExistsThenCreateIt(myAppDataPath);
        }
        /// <summary>
        /// Same as the default constructor, but the QuaviNor folder goes under the given path.
        /// </summary>
        public YProfile(string profilePath)
        {
            profile0 = new Hashtable();
            profile = System.Collections.Hashtable.Synchronized(profile0);
            myAppDataPath = profilePath;
            myAppDataPath = System.IO.Path.Combine(myAppDataPath, "QuaviNor");
            YAPI.YPathNotExistsThenCreateIt(myAppDataPath);
        }
        /// <summary>
        /// Each Send_ method raises its event on the calling thread and does nothing when no
        /// handler is subscribed; here oThis is the sender and oThat travels with the text inside
        /// the event arguments.
        /// </summary>
        public void Send_MsgEvent(object oThis, object oThat, string msg)
        {
            if (Notify_MsgEvent != null)
            {
                Notify_MsgEvent(oThis, new YEventTextArgs(oThat, msg));
            }
        }
        public void SendNotifyEvent()
        {
            if (Notify_Event != null)
            {
                Notify_Event(this, System.EventArgs.Empty);
            }
        }
        /// <summary>
        /// percent is passed on as given, with no range check.
        /// </summary>
        public void Send_UpdateEvent(object oThis, int percent)
        {
            if (Notify_UpdateEvent != null)
            {
                Notify_UpdateEvent(oThis, new YEventProgressArgs(percent));
            }
        }
        public void Send_DoneEvent()
        {
            if (Notify_DoneEvent != null)
            {
                Notify_DoneEvent(this, System.EventArgs.Empty);
            }
        }
        #endregion
        //配置信息
        #region 配置信息
        private string dbName;
        private string myAppDataPath;
        private string profilename;

        /// <summary>
        /// RestoreProfile replaces profile0 and profile together, so code still holding an older
        /// reference to profile keeps the old table.
        /// </summary>
        private Hashtable profile0;
        public Hashtable profile;
        #endregion
        //使用配置信息
        #region 使用配置信息
        public void DeleteProfile(string s)
        {
            // Sets dbName and profilename as a side effect, so a later StoreProfile writes back to
            // the file just deleted; a missing file is not an error.
            dbName = s;
            profilename = System.IO.Path.Combine(myAppDataPath, dbName) + ".profile";
            if (!System.IO.File.Exists(profilename))
            {
                return;
            }
            System.IO.File.Delete(profilename);
        }
        public void RestoreProfile(string s)
        {
            // Example: with the default constructor and s = "demo", the file is demo.profile in
            // the QuaviNor folder under common application data; a missing file leaves the current
            // table untouched.
            dbName = s;
            profilename = System.IO.Path.Combine(myAppDataPath, dbName) + ".profile";
            if (!System.IO.File.Exists(profilename))
            {
                return;
            }
            FileStream fs = new FileStream(profilename, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            // The whole file is read into one array sized from its length; a read error is
            // swallowed and the buffer still goes to the deserializer.
            int size = (int)fs.Length;
            byte[] by = new byte[size];

            try
            {
                fs.Read(by, 0, by.Length);
            }
            catch
            {
            }
            finally
            {
                fs.Close();
            }

            //将信息反序列化
            MemoryStream _stream = null;
            try
            {
                _stream = new MemoryStream(by);
                IFormatter iformatter = new BinaryFormatter();
                // The file lies in a folder that every user shares, so only the table is built from it.
                iformatter.Binder = new YProfileBinder();
                // profile0 and profile change only if deserialization succeeds; any failure,
                // including a type refused by YProfileBinder, is swallowed and the previous
                // settings stay.
                profile0 = (Hashtable)iformatter.Deserialize(_stream);
                profile = System.Collections.Hashtable.Synchronized(profile0);
            }
            catch
            {
            }
            finally
            {
                if (_stream != null) _stream.Close();
            }
        }
        /// <summary>
        /// profilename is null until RestoreProfile or DeleteProfile has run, and the FileStream
        /// constructor then throws ArgumentNullException.
        /// </summary>
        public void StoreProfile()
        {
            //将信息序列化
            IFormatter formatter = new BinaryFormatter();
            // Serialization below holds profile.SyncRoot, the same lock every getter and writer
            // takes, so the table can't change mid-write.
            MemoryStream stream = new MemoryStream();
            // The table itself is stored: Mono can't serialize its synchronized wrapper.
            lock (profile.SyncRoot)
                formatter.Serialize(stream, profile0);

            //获得Byte[]流
            byte[] by = stream.GetBuffer();
            stream.Close();

            //将byte[]信息写入文件  
            Stream fileStream = new FileStream(profilename, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
            // FileMode.Create replaces any existing file; the stream is closed even if the write
            // throws, and the exception still reaches the caller.
            try
            {
                fileStream.Write(by, 0, by.Length);
            }
            finally
            {
                fileStream.Close();
            }
        }

        /// <summary>
        /// Returns false for a missing key. A value of another type, or null, makes the unboxing
        /// cast throw; the entry is then removed and false returned. Example: an int 1 stored under
        /// the key is deleted and false comes back.
        /// </summary>
        public bool GetBoolGlobal(string key)
        {
            lock (this.profile.SyncRoot)
            {
                if (this.profile.ContainsKey(key))
                {
                    try
                    {
                        return (bool)this.profile[key];
                    }
                    catch
                    {
                        this.profile.Remove(key);
                        return false;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Unlike the one-argument form this stores the default: a missing key gets value added,
        /// and a wrongly typed entry is replaced by it. Example: key absent, value true, so the
        /// table gains key = true and true is returned.
        /// </summary>
        public bool GetBoolGlobal(string key, bool value)
        {
            lock (this.profile.SyncRoot)
            {
                if (this.profile.ContainsKey(key))
                {
                    try
                    {
                        return (bool)this.profile[key];
                    }
                    catch
                    {
                        this.profile.Remove(key);
                        this.profile.Add(key, value);
                        return value;
                    }
                }
                this.profile.Add(key, value);
                return value;
            }
        }
        /// <summary>
        /// Remove then Add under the lock acts as an overwrite; the wrapper's own Remove and Add
        /// take the same monitor again, which Monitor's reentrancy allows.
        /// </summary>
        public void WriteBoolGlobal(string key, bool value)
        {
            
            lock (this.profile.SyncRoot)
            {
                
                if (this.profile.ContainsKey(key))
                {
                    this.profile.Remove(key);
                    this.profile.Add(key, value);
                }
                else
                {
                    this.profile.Add(key, value);
                }
            }
        }
        /// <summary>
        /// Same scheme as GetBoolGlobal with 0 as the fallback; unboxing needs an exact int, so a
        /// stored long or double also counts as the wrong type and is removed.
        /// </summary>
        public int GetIntGlobal(string key)
        {
            lock (this.profile.SyncRoot)
            {
                if (this.profile.ContainsKey(key))
                {
                    try
                    {
                        return (int)this.profile[key];
                    }
                    catch
                    {
                        this.profile.Remove(key);
                        return 0;
                    }
                }
                return 0;
            }
        }
        /// <summary>
        /// Same scheme as the bool overload with a default: a missing or wrongly typed entry ends
        /// up holding value.
        /// </summary>
        public int GetIntGlobal(string key, int value)
        {
            lock (this.profile.SyncRoot)
            {
                if (this.profile.ContainsKey(key))
                {
                    try
                    {
                        return (int)this.profile[key];
                    }
                    catch
                    {
                        this.profile.Remove(key);
                        this.profile.Add(key, value);
                        return value;
                    }
                }
                this.profile.Add(key, value);
                return value;
            }
        }
        public void WriteIntGlobal(string key, int value)
        {

            lock (this.profile.SyncRoot)
            {
                
                if (this.profile.ContainsKey(key))
                {
                    this.profile.Remove(key);
                    this.profile.Add(key, value);
                }
                else
                {
                    this.profile.Add(key, value);
                }
            }
        }

        /// <summary>
        /// Unboxing needs an exact double, so an int stored under the key makes the cast throw; the
        /// entry is removed and 0.0 returned.
        /// </summary>
        public double GetDoubleGlobal(string key)
        {
            lock (this.profile.SyncRoot)
            {
                if (this.profile.ContainsKey(key))
                {
                    try
                    {
                        return (double)this.profile[key];
                    }
                    catch
                    {
                        this.profile.Remove(key);
                        return 0.0;
                    }
                }
                return 0.0;
            }
        }
        public double GetDoubleGlobal(string key, double value)
        {
            lock (this.profile.SyncRoot)
            {
                if (this.profile.ContainsKey(key))
                {
                    try
                    {
                        return (double)this.profile[key];
                    }
                    catch
                    {
                        this.profile.Remove(key);
                        this.profile.Add(key, value);
                        return value;
                    }
                }
                this.profile.Add(key, value);
                return value;
            }
        }
        public void WriteDoubleGlobal(string key, double value)
        {
            
            lock (this.profile.SyncRoot)
            {
                
                if (this.profile.ContainsKey(key))
                {
                    this.profile.Remove(key);
                    this.profile.Add(key, value);
                }
                else
                {
                    this.profile.Add(key, value);
                }
            }
        }

        /// <summary>
        /// Empty string for a missing key. A stored null casts to string without throwing, so it
        /// comes back as null and stays; any non-string value is removed.
        /// </summary>
        public string GetStringGlobal(string key)
        {
            lock (this.profile.SyncRoot)
            {
                if (this.profile.ContainsKey(key))
                {
                    try
                    {
                        return (string)this.profile[key];
                    }
                    catch
                    {
                        this.profile.Remove(key);
                        return "";
                    }
                }
                return "";
            }
        }
        /// <summary>
        /// A stored null is likewise returned as null, not swapped for value.
        /// </summary>
        public string GetStringGlobal(string key, string value)
        {
            lock (this.profile.SyncRoot)
            {
                if (this.profile.ContainsKey(key))
                {
                    try
                    {
                        return (string)this.profile[key];
                    }
                    catch
                    {
                        this.profile.Remove(key);
                        this.profile.Add(key, value);
                        return value;
                    }
                }
                this.profile.Add(key, value);
                return value;
            }
        }
        public void WriteStringGlobal(string key, string value)
        {
            
            lock (this.profile.SyncRoot)
            {
                
                if (this.profile.ContainsKey(key))
                {
                    this.profile.Remove(key);
                    this.profile.Add(key, value);
                }
                else
                {
                    this.profile.Add(key, value);
                }
            }
        }

        /// <summary>
        /// Returns the stored object with no type check, or null when the key is absent; Hashtable
        /// rejects a null key with ArgumentNullException.
        /// </summary>
        public Object GetObjectGlobal(Object key)
        {
            Object result;
                       
            lock (this.profile.SyncRoot)
            {
                if (this.profile.ContainsKey(key))
                {
                    result = this.profile[key];
                }
                else
                {
                    result = null;
                }
            }
            return result;
        }
        /// <summary>
        /// Adds value under a missing key and returns it; an existing entry is returned as it is,
        /// even when it holds null.
        /// </summary>
        public Object GetObjectGlobal(Object key, Object value)
        {
            Object result;
                        
            lock (this.profile.SyncRoot)
            {
                if (this.profile.ContainsKey(key))
                {
                    result = this.profile[key];
                }
                else
                {
                    this.profile.Add(key, value);
                    result = value;
                }
            }
            return result;
        }
        /// <summary>
        /// Overwrites any existing entry, and value may be null, which Hashtable allows.
        /// </summary>
        public void WriteObjectGlobal(Object key, Object value)
        {
                        
            lock (this.profile.SyncRoot)
            {
                if (this.profile.ContainsKey(key))
                {
                    this.profile.Remove(key);
                    this.profile.Add(key, value);
                }
                else
                {
                    this.profile.Add(key, value);
                }
            }
        }

        /// <summary>
        /// The per-user methods prefix the key with the login name and an underscore before calling
        /// the Global methods: for user u1 and key Volume the table key is u1_Volume. These entries
        /// sit in the same shared table and file as the global ones.
        /// </summary>
        public bool GetBool(string key)
        {
            key = string.Format("{0}_{1}", System.Environment.UserName, key);
            return GetBoolGlobal(key);
        }
        public bool GetBool(string key, bool value)
        {
            key = string.Format("{0}_{1}", System.Environment.UserName, key);
            return GetBoolGlobal(key, value);
        }
        public void WriteBool(string key, bool value)
        {
            key = string.Format("{0}_{1}", System.Environment.UserName, key);
            WriteBoolGlobal(key, value);            
        }
        public int GetInt(string key)
        {
            key = string.Format("{0}_{1}", System.Environment.UserName, key);
            return GetIntGlobal(key);
        }
        public int GetInt(string key, int value)
        {
            key = string.Format("{0}_{1}", System.Environment.UserName, key);
            return GetIntGlobal(key, value);
        }
        public void WriteInt(string key, int value)
        {
            key = string.Format("{0}_{1}", System.Environment.UserName, key);
            WriteIntGlobal(key, value);
        }
        public double GetDouble(string key)
        {
            key = string.Format("{0}_{1}", System.Environment.UserName, key);
            return GetDoubleGlobal(key);
        }
        public double GetDouble(string key, double value)
        {
            key = string.Format("{0}_{1}", System.Environment.UserName, key);
            return GetDoubleGlobal(key, value);
        }
        public void WriteDouble(string key, double value)
        {
            key = string.Format("{0}_{1}", System.Environment.UserName, key);
            WriteDoubleGlobal(key, value);
        }
        public string GetString(string key)
        {
            key = string.Format("{0}_{1}", System.Environment.UserName, key);
            return GetStringGlobal(key);
        }
        public string GetString(string key, string value)
        {
            key = string.Format("{0}_{1}", System.Environment.UserName, key);
            return GetStringGlobal(key, value);
        }
        /// <summary>
        /// Because the prefix is only name plus underscore, a global key spelled u1_Volume is the
        /// same entry as per-user Volume for user u1.
        /// </summary>
        public void WriteString(string key, string value)
        {
            key = string.Format("{0}_{1}", System.Environment.UserName, key);
            WriteStringGlobal(key, value);
        }
        #endregion       
    }

    /// <summary>
    /// Lets the profile's deserializer build only its table, plain or synchronized; the values,
    /// strings and primitives, need no binding. Any other type makes Deserialize throw.
    /// </summary>
    sealed class YProfileBinder : SerializationBinder
    {
        /// <summary>
        /// Matches on the full type name only and ignores assemblyName; the second candidate is the
        /// runtime type of a synchronized wrapper, taken from a throwaway table.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            foreach (Type type in new Type[] { typeof(Hashtable), Hashtable.Synchronized(new Hashtable()).GetType() })
            {
                if (type.FullName == typeName)
                    return type;
            }
            throw new SerializationException(typeName);
        }
    }

    /// <summary>
    /// Native input is initialized in the constructor and terminated in Dispose; open, close and
    /// the data callback go straight to NativeSound.
    /// </summary>
    public sealed class YLineIn
    {
        private bool bRunning = false;
        public YLineIn()
        {
            NativeSound.InitializeInputStream();
        }
        public void Dispose()
        {
            NativeSound.TerminateInputStream();
        }
        /// <summary>
        /// Always returns 1 and clears the running flag; the parameters reach OpenInputStream
        /// unchanged.
        /// </summary>
        public int open(int uDeviceId, int nChannels, int nSamplesPerSec, int nBitsPerSample)
        {
            bRunning = false;
            NativeSound.OpenInputStream(uDeviceId, nChannels, nSamplesPerSec, nBitsPerSample);
            return 1;
        }
        public void close()
        {
            NativeSound.CloseInputStream();
        }
        /// <summary>
        /// start and stop only set bRunning; captured data reaches the caller through the delegate
        /// given to SetCallbackFunction.
        /// </summary>
        public void start()
        {
            bRunning = true;
        }
        public void stop()
        {
            bRunning = false;
        }
        public void SetCallbackFunction(CALLBACKBUFFER dgWaveInData)
        {
            NativeSound.InputStreamDataCallBack(dgWaveInData);
        }
    }    

    /// <summary>
    /// There is no constructor setup here; Dispose and close both call CloseOutputStream.
    /// </summary>
    public sealed class YLineOut
    {
        private bool bRunning = false;
        public void Dispose()
        {
            NativeSound.CloseOutputStream();
        }
        /// <summary>
        /// Always returns 1 and leaves the line stopped, so start must follow open before write
        /// plays anything.
        /// </summary>
        public int open(int uDeviceId, int nChannels, int nSamplesPerSec, int nBitsPerSample, int bufferLength)
        {
            bRunning = false;
            NativeSound.OpenOutputStream(uDeviceId, nChannels, nSamplesPerSec, nBitsPerSample);
            return 1;
        }
        public void close()
        {
            NativeSound.CloseOutputStream();
        }
        public void start()
        {
            bRunning = true;
        }
        public void stop()
        {
            bRunning = false;
        }
        /// <summary>
        /// data.Length bytes go to WriteOutputStream; a null array throws only while the line is
        /// running.
        /// </summary>
        public void write(byte[] data)
        {
            // Only a started line plays what it is given.
            if (bRunning)
                NativeSound.WriteOutputStream(data, data.Length);
        }
    }

    /// <summary>
    /// Producers add whole double arrays and a reader takes exact-length reads that may span arrays
    /// or split one. The unread tail of a split array waits in readBuffer, which holds 1,000,000
    /// values, so a tail longer than that makes Array.Copy throw.
    /// </summary>
    public sealed class YDoubleQueue
    {
        double[] readBuffer = new double[1000000];
        double[] readBufferTemp = new double[1000000];

        private Queue que0;		//队列（非线程安全）
        private Queue que;              //队列（线程安全）
        /// <summary>
        /// readBufferSize counts valid values at the front of readBuffer; queueSizeInSamples counts
        /// values in queued arrays and changes through Interlocked so concurrent writers and the
        /// reader keep it consistent.
        /// </summary>
        int readBufferSize = 0;
        int queueSizeInSamples = 0;
        public YDoubleQueue()
        {
            que0 = new Queue();
	        que=Queue.Synchronized(que0);
        }
        /// <summary>
        /// Total unread values: a 400-value tail plus queued arrays of 500 and 300 gives 1200.
        /// </summary>
        public int QueueSizeInSamples()
        {
            return readBufferSize + queueSizeInSamples;
        }
        /// <summary>
        /// Counts queued arrays, not values, and leaves out the tail in readBuffer.
        /// </summary>
        public int Count()
        {
            return que.Count;
        }
        /// <summary>
        /// Takes a whole array straight from the queue, skipping any tail in readBuffer; Queue
        /// throws InvalidOperationException when empty.
        /// </summary>
        public double[] Dequeue()
        {
            double[] ret = (double[])que.Dequeue();
            Interlocked.Add(ref queueSizeInSamples, -ret.Length);
            return ret;
        }
        public void Enqueue(double[] data)
        {
            que.Enqueue(data);
            Interlocked.Add(ref queueSizeInSamples, data.Length);
        }

        /// <summary>
        /// Fills buffer from offset for length values, tail first and then queued arrays, recursing
        /// until length is met. Example: queue holds 300 and 500 values, Read of 400: 300 are
        /// copied, recursion asks for 100, the 500-value array gives 100 and its other 400 become
        /// the tail. Check QueueSizeInSamples first, since an empty queue makes Dequeue throw after
        /// part of buffer is already written.
        /// </summary>
        public void Read(double[] buffer,int offset,int length)
        {
            if (readBufferSize == 0)
            {
                //没有缓存数据，整个数组装入
                double[] values = (double[])que.Dequeue();
                Interlocked.Add(ref queueSizeInSamples, -values.Length);

                // A length of 0 with no tail still dequeues one array and moves all of it into
                // readBuffer.
                if (values.Length > length)
                {
                    //数据太长，需要多次复制，此次复制一部分数据
                    Array.Copy(values, 0, buffer, offset, length);
                    readBufferSize = values.Length - length;
                    Array.Copy(values, length, readBuffer, 0, readBufferSize);
                }
                else if (values.Length == length)
                {
                    //数据长度正好搞定
                    Array.Copy(values, 0, buffer, offset, values.Length);
                }
                else if (values.Length < length)
                {
                    //数据不够长度，递归实现
                    Array.Copy(values, 0, buffer, offset, values.Length);
                    offset += values.Length;
                    length -= values.Length;
                    Read(buffer, offset, length);
                }
            }
            else if (readBufferSize > 0)
            {
                //缓存中有数据，先从缓存中取出数据
                if (readBufferSize > length)
                {
                    //数据太长，需要多次复制，此次复制一部分数据
                    Array.Copy(readBuffer, 0, buffer, offset, length);
                    readBufferSize = readBufferSize - length;
                    // Continuing the example, a Read of 250 from the 400-value tail copies 250 and
                    // leaves 150, which are shifted to the front through readBufferTemp.
                    Array.Copy(readBuffer, length, readBufferTemp, 0, readBufferSize);
                    Array.Copy(readBufferTemp, 0, readBuffer, 0, readBufferSize);
                }
                else if (readBufferSize == length)
                {
                    //数据长度正好搞定
                    Array.Copy(readBuffer, 0, buffer, offset, readBufferSize);
                    readBufferSize = 0;
                }
                else if (readBufferSize < length)
                {
                    //数据不够长度，递归实现
                    Array.Copy(readBuffer, 0, buffer, offset, readBufferSize);
                    offset += readBufferSize;
                    length -= readBufferSize;
                    // The tail is emptied before recursing so the next call dequeues a fresh
                    // array.
                    readBufferSize = 0;
                    Read(buffer, offset, length);
                }
            }
        }
        //无agrument实现
        public void Read(double[] buffer)
        {
            Read(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Copies the slice, so the caller may reuse buffer afterwards.
        /// </summary>
        public void Write(double[] buffer,int offset,int length)
        {
            double[] data = new double[length];
            Array.Copy(buffer, offset, data, 0, length);
            Write(data);            
        }
        /// <summary>
        /// Queues the array itself rather than a copy, as Enqueue does, so later changes to it by
        /// the caller show up in reads.
        /// </summary>
        public void Write(double[] buffer)
        {
            que.Enqueue(buffer);
            Interlocked.Add(ref queueSizeInSamples, buffer.Length);
        }
    }
}
