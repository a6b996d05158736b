/*
 * Keeps a table of settings in memory and saves it to, or loads it from, a binary file in a
 * QuaviNor folder under the user's Personal folder. RestoreProfile or DeleteProfile builds the
 * file path from a name, and StoreProfile later writes the whole table to that same path, so one
 * of them must run first. Typed getters read a value by key. The two-argument forms add the given
 * default when the key is absent or holds another type, while the one-argument forms return false,
 * 0, 0.0 or an empty string. Most accessors lock the table's SyncRoot, so other locking callers
 * never see the writers' remove-then-add half done. Four events pass messages, progress and
 * completion to listeners.
 */
using System;
using System.IO;
using System.Collections;

using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace QuaviNor
{
    /// <summary>
    /// Summary description for YProfileBasic.
    /// </summary>
    public class YProfileBasic
    {
		public event EventHandler Notify_MsgEvent;
		public event EventHandler Notify_Event;
		public event EventHandler Notify_UpdateEvent;
		public event EventHandler Notify_DoneEvent;

		/// <summary>
		/// Full path of the profile file. Only DeleteProfile and RestoreProfile set it, and
		/// StoreProfile writes to it.
		/// </summary>
		private string profilename;
		public Hashtable profile;
		private string MyAppDataPath;
		private string dbName;

		public YQueue pipeInputQue;
		public YQueue pipeOutputQue;
		public object readPipe;
		public object writePipe;

		public YProfileBasic()
		{
			// String keys are matched with the current culture's comparison rules.
			profile = new Hashtable( StringComparer.CurrentCulture );
			MyAppDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
			// Profile files are stored in this folder under the name given to RestoreProfile or
			// DeleteProfile, with ".profile" appended.
			MyAppDataPath = System.IO.Path.Combine(MyAppDataPath,"QuaviNor");
			YAPI.YPathNotExistsThenCreateIt( MyAppDataPath );
		}

		#region Notification system***

		/// <summary>
		/// Create the notification events.
		/// </summary>
		public void Send_MsgEvent( object oThis, object oThat, string msg )
		{
			// Raise the event by using the () operator.
			if (Notify_MsgEvent != null)
				Notify_MsgEvent(oThis, new YEventTextArgs( oThat, msg ));
		}

		public void SendNotifyEvent()
		{
			// Raise the event by using the () operator.
			if (Notify_Event != null)
				Notify_Event(this, EventArgs.Empty);
		}

		/// <summary>
		/// The sender is whatever object the caller passes, and percent reaches listeners unchanged
		/// inside YEventProgressArgs.
		/// </summary>
		public void Send_UpdateEvent( object oThis, int percent  )
		{
			// Raise the event by using the () operator.
			if (Notify_UpdateEvent != null)
				Notify_UpdateEvent(oThis, new YEventProgressArgs( percent ) );
		}

		public void Send_DoneEvent()
		{
			// Raise the event by using the () operator.
			if (Notify_DoneEvent != null)
				Notify_DoneEvent(this, EventArgs.Empty);
		}

		#endregion
		//***Notification system

		/// <summary>
		/// for QA feature
		/// </summary>
		public void DeleteProfile( string s )
		{
			dbName = s;

			// For s = "main" this gives <Personal>\QuaviNor\main.profile. The path stays set, so a
			// later StoreProfile recreates the file that was just deleted.
			profilename = System.IO.Path.Combine( MyAppDataPath, dbName ) + ".profile";

			if( File.Exists( profilename ) )
			{
				File.Delete( profilename );
			}
		}

		public void RestoreProfile( string s )
		{
			dbName = s;
			profilename = System.IO.Path.Combine( MyAppDataPath, dbName ) + ".profile";

			// If the file does not exist, the in-memory table is left as it is.
			if( File.Exists( profilename ) )
			{
				FileStream fso;

                fso = new System.IO.FileStream(
						profilename, System.IO.FileMode.Open, 
						System.IO.FileAccess.Read,
						System.IO.FileShare.Read);
				
				// create an array the same size as the file
				int size =( int )fso.Length;
				byte[] byData = new byte[size];

				// read the file into the array
                try
                {
                    // Read errors are swallowed, and any bytes not read stay zero in the array.
                    fso.Read(byData, 0, byData.Length);
                }
                catch { }
                finally
                {
                    fso.Close();
                }

                MemoryStream ms = null;
                try
                {
                    ms = new MemoryStream(byData);
                    IFormatter formatter = new BinaryFormatter();
                    // On success the whole table is replaced by the deserialized one. If
                    // deserialization fails, the previous table stays in use.
                    profile = (Hashtable)formatter.Deserialize(ms);
                }
                catch { /* some problem in the file? */ }
                finally
                {
                    if( ms != null ) ms.Close();
                }
			}
		}

		/// <summary>
		/// Serializes the entire table and overwrites the file, because FileMode.Create truncates
		/// an existing file. profilename must already have been set by RestoreProfile or
		/// DeleteProfile.
		/// </summary>
		public void StoreProfile()
		{
			// Binary Serialization
			IFormatter formatter = new BinaryFormatter();

			// create a file
			MemoryStream ms = new MemoryStream();

			// save the list into the file
			formatter.Serialize( ms, profile );

			// save the file data in an array
			byte[] byData = ms.GetBuffer();
			ms.Close();

			// create a Stream
			Stream strm =
				new FileStream(
					profilename, FileMode.Create,
					FileAccess.Write, FileShare.None );

			try
			{
				strm.Write( byData, 0, byData.Length );
			}
			finally
			{
				strm.Close();
			}
		}

		//***
		// bool

		public bool GetBool( string  key )
		{
			bool ret;
				// Unlike the two-argument form, this runs without the SyncRoot lock. A missing key
				// returns false without adding anything, and a value of another type is removed.
				if (profile.ContainsKey( key ))
				{
					try
					{
						ret = (bool)profile[ key ];
					}
					catch
					{
						profile.Remove( key );
						ret = false;
					}
				}
				else
				{
					return false;
				}
			return ret;
		}

		public bool GetBool( string  key, bool value )
		{
			bool ret;
			lock (profile.SyncRoot)
			{
				if (profile.ContainsKey( key ))
				{
					try
					{
						// If the stored value is not a bool, the cast throws. The entry is then
						// replaced with the default, so GetBool("x", true) on a stored string both
						// returns true and stores true.
						ret = (bool)profile[ key ];
					}
					catch
					{
						profile.Remove( key );
						profile.Add( key, value );
						ret = value;
					}
				}
				else
				{
					profile.Add( key, value );
					ret = value;
				}
			}
			return ret;
		}

		public void WriteBool( string key, bool value )
		{
			lock (profile.SyncRoot)
			{
				// Overwriting is done as remove then add inside the lock, which keeps the key
				// absent only while the lock is held.
				if (profile.ContainsKey( key ))
				{
					profile.Remove( key );
					profile.Add( key, value );
				}
				else
				{
					profile.Add( key, value );
				}
			}
		}

		// int

		public int GetInt( string  key )
		{
			int ret;
			lock (profile.SyncRoot)
			{
				if (profile.ContainsKey( key ))
				{
					try
					{
						// The cast unboxes exactly, so a stored double 1.0 throws here. The entry
						// is then dropped and 0 is returned.
						ret = (int)profile[ key ];
					}
					catch
					{
						profile.Remove( key );
						ret = 0;
					}
				}
				else
				{
					ret = 0;
				}
			}
			return ret;
		}

		public int GetInt( string  key, int value )
		{
			int ret;
			lock (profile.SyncRoot)
			{
				if (profile.ContainsKey( key ))
				{
					try
					{
						ret = (int)profile[ key ];
					}
					catch
					{
						profile.Remove( key );
						profile.Add( key, value );
						ret = value;
					}
				}
				else
				{
					profile.Add( key, value );
					ret = value;
				}
			}
			return ret;
		}

		public void WriteInt( string key, int value )
		{
			lock (profile.SyncRoot)
			{
				if (profile.ContainsKey( key ))
				{
					profile.Remove( key );
					profile.Add( key, value );
				}
				else
				{
					profile.Add( key, value );
				}
			}
		}

		// double

		public double GetDouble( string  key )
		{
			double ret;
			lock (profile.SyncRoot)
			{
				if (profile.ContainsKey( key ))
				{
					try
					{
						// A boxed int such as 3 does not unbox to double, so it lands in the
						// catch: the entry is dropped and 0.0 is returned.
						ret = (double)profile[ key ];
					}
					catch
					{
						profile.Remove( key );
						ret = 0.0;
					}
				}
				else
				{
					ret = 0.0;
				}
			}
			return ret;
		}

		public double GetDouble( string  key, double value )
		{
			double ret;
			lock (profile.SyncRoot)
			{
				if (profile.ContainsKey( key ))
				{
					try
					{
						ret = (double)profile[ key ];
					}
					catch
					{
						profile.Remove( key );
						profile.Add( key, value );
						ret = value;
					}
				}
				else
				{
					profile.Add( key, value );
					ret = value;
				}
			}
			return ret;
		}

		public void WriteDouble( string key, double value )
		{
			lock (profile.SyncRoot)
			{
				if (profile.ContainsKey( key ))
				{
					profile.Remove( key );
					profile.Add( key, value );
				}
				else
				{
					profile.Add( key, value );
				}
			}
		}

		// string

		public string GetString( string  key )
		{
			string ret;
			lock (profile.SyncRoot)
			{
				if (profile.ContainsKey( key ))
				{
					try
					{
						// A key that holds null returns null rather than an empty string, because
						// casting null to string does not throw.
						ret = (string)profile[ key ];
					}
					catch
					{
						profile.Remove( key );
						ret = "";
					}
				}
				else
				{
					ret = "";
				}
			}
			return ret;
		}

		public string GetString( string  key, string value )
		{
			string ret;
			lock (profile.SyncRoot)
			{
				if (profile.ContainsKey( key ))
				{
					try
					{
						ret = (string)profile[ key ];
					}
					catch
					{
						profile.Remove( key );
						profile.Add( key, value );
						ret = value;
					}
				}
				else
				{
					profile.Add( key, value );
					ret = value;
				}
			}
			return ret;
		}

		public void WriteString( string key, string value )
		{
			lock (profile.SyncRoot)
			{
				if (profile.ContainsKey( key ))
				{
					profile.Remove( key );
					profile.Add( key, value );
				}
				else
				{
					profile.Add( key, value );
				}
			}
		}

		/// Do *not* use "lock" for this version.
		public string GetString2( string  key )
		{
			string ret;
			// Same result rules as GetString(key), but the table is read without taking the
			// SyncRoot lock.
			if (profile.ContainsKey( key ))
			{
				try
				{
					ret = (string)profile[ key ];
				}
				catch
				{
					profile.Remove( key );
					ret = "";
				}
			}
			else
			{
				return "";
			}

			return ret;
		}

		public string GetString2( string  key, string value )
		{
			string ret;
			lock (profile.SyncRoot)
			{
				if (profile.ContainsKey( key ))
				{
					try
					{
						ret = (string)profile[ key ];
					}
					catch
					{
						profile.Remove( key );
						profile.Add( key, value );
						ret = value;
					}
				}
				else
				{
					profile.Add( key, value );
					ret = value;
				}
			}
			return ret;
		}

		// Do *not* lock
		public void WriteString2( string key, string value )
		{
			// Same overwrite as WriteString, but done without the lock.
			if (profile.ContainsKey( key ))
			{
				profile.Remove( key );
				profile.Add( key, value );
			}
			else
			{
				profile.Add( key, value );
			}
		}

		// Object

		public object GetObject( object  key )
		{
			object ret;
			lock (profile.SyncRoot)
			{
				// No cast is made, so a value of any type, including null, is returned as stored.
				// A missing key yields null without adding an entry.
				if (profile.ContainsKey( key ))
				{
					ret = profile[ key ];
				}
				else
				{
					ret = null;
				}
			}
			return ret;
		}

		public object GetObject( object  key, object value )
		{
			object ret;
			lock (profile.SyncRoot)
			{
				// An existing entry is returned whatever its type. The default is only stored when
				// the key is absent.
				if (profile.ContainsKey( key ))
				{
					ret = profile[ key ];
				}
				else
				{
					profile.Add( key, value );
					ret = value;
				}
			}
			return ret;
		}

		public void WriteObject( object key, object value )
		{
			lock (profile.SyncRoot)
			{
				if (profile.ContainsKey( key ))
				{
					profile.Remove( key );
					profile.Add( key, value );
				}
				else
				{
					profile.Add( key, value );
				}
			}
		}

	}
}
