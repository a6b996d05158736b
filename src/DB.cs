/*
 * Wraps an Access database file reached through the Access ODBC driver, with a Jet OLE DB
 * connection used only to list tables. CreateDB unpacks a gzip-compressed embedded resource into a
 * new file. UseDB then builds the connection string the record methods share, and UseTable sets
 * the table name that insert, update and delete use. Every database method opens and closes its
 * own connection and catches ODBC or all exceptions, so failures show only as false, null,
 * Guid.Empty or no effect. The profile readers always query PROFILES, the table
 * CreateProfilesTable makes, whatever UseTable set.
 */
using System.CodeDom;
using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Security.Principal;
using System.IO.Compression;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;

namespace QuaviNor {
    public class DB {
        /// <summary>
        /// Name of the embedded resource, looked up relative to this type's namespace, that
        /// CreateDB decompresses into a new database file.
        /// </summary>
        private string accessVersion = "db";
        private string dbName = String.Empty;
        private string tableName = String.Empty;
        /// <summary>
        /// Set by UseDB before it tries to open, so it keeps the new path even when the open fails;
        /// UseTable, DropTable and the record methods connect with it.
        /// </summary>
        private string strConnect = String.Empty;
        /// <summary>
        /// Ends at Dbq= so a file path can be appended directly; UseDB and ExecuteNonQuery(db, sql)
        /// build their connections this way.
        /// </summary>
        private string odbcConnectionString = "Driver={Microsoft Access Driver (*.mdb)};Uid=Admin;Pwd=;Dbq=";
        /// <summary>
        /// convertSystemType2AccessType picks entries by position, so reordering this array changes
        /// the type names it returns; indexes 1, 11 and 13 through 18 are not picked there.
        /// </summary>
        private string[] AccessTypes = { "TEXT", "MEMO", "SINGLE", "DOUBLE", "CURRENCY", "YESNO", "BYTE", "SHORT", "INTEGER", "DATETIME", "OLEOBJECT", "AUTOINCREMENT", "GUID", "LONGBINARY", "GENERAL", "LONGTEXT", "NOTE", "COUNTER", "LOGICAL" };

        public DB() {}

        public DB(string dbName) {
            this.dbName = dbName;
        }

        /// <summary>
        /// Strips one pair of surrounding brackets, doubles every inner closing bracket and
        /// rewraps, so "[a]b]" becomes "[a]]b]", "T" and "[T]" both become "[T]", and null becomes
        /// "[]".
        /// </summary>
        private static string QuoteIdentifier(string name) {
            if (name == null)
                name = String.Empty;
            if (name.Length >= 2 && name.StartsWith("[") && name.EndsWith("]"))
                name = name.Substring(1, name.Length - 2);
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Maps a CLR type's full name to an Access column type name, e.g. "System.Int32" gives
        /// INTEGER; any unlisted name gives an empty string.
        /// </summary>
        public string convertSystemType2AccessType(string type) {
            string atype = String.Empty;
            switch (type) {
                case "System.String":
                    atype = AccessTypes[0];
                    break;
                case "System.Single":
                    atype = AccessTypes[2];
                    break;
                case "System.Double":
                    atype = AccessTypes[3];
                    break;
                case "System.Decimal":
                    atype = AccessTypes[4];
                    break;
                case "System.Boolean":
                    atype = AccessTypes[5];
                    break;
                case "System.Byte":
                    atype = AccessTypes[6];
                    break;
                case "System.Int16":
                    atype = AccessTypes[7];
                    break;
                case "System.Int32":
                    atype = AccessTypes[8];
                    break;
                case "System.DateTime":
                    atype = AccessTypes[9];
                    break;
                case "System.Byte[]":
                    atype = AccessTypes[10];
                    break;
                case "System.Guid":
                    atype = AccessTypes[12];
                    break;
            }
            return atype;
        }

        /// <summary>
        /// Same mapping to OdbcType; any unlisted name, such as "System.Int64", falls back to Text.
        /// </summary>
        public OdbcType convertSystemType2OdbcType(string type) {
            OdbcType otype = OdbcType.Text;
            switch (type) {
                case "System.String":
                    otype = OdbcType.Text;
                    break;
                case "System.Single":
                    otype = OdbcType.Real;
                    break;
                case "System.Double":
                    otype = OdbcType.Double;
                    break;
                case "System.Decimal":
                    otype = OdbcType.Decimal;
                    break;
                case "System.Boolean":
                    otype = OdbcType.Bit;
                    break;
                case "System.Byte":
                    otype = OdbcType.TinyInt;
                    break;
                case "System.Int16":
                    otype = OdbcType.SmallInt;
                    break;
                case "System.Int32":
                    otype = OdbcType.Int;
                    break;
                case "System.DateTime":
                    otype = OdbcType.DateTime;
                    break;
                case "System.Byte[]":
                    otype = OdbcType.Image;
                    break;
                case "System.Guid":
                    otype = OdbcType.UniqueIdentifier;
                    break;
            }
            return otype;
        }

        /// <summary>
        /// Reads the file's whole ACL, adds one rule for the account, and writes the whole ACL
        /// back; exceptions from these calls are not caught here.
        /// </summary>
        public static void AddFileSecurity(string fileName, string account,
            FileSystemRights rights, AccessControlType controlType) {
            FileSecurity fSecurity = System.IO.File.GetAccessControl(fileName);
            fSecurity.AddAccessRule(new FileSystemAccessRule(account, rights, controlType));
            System.IO.File.SetAccessControl(fileName, fSecurity);
        }

        /// <summary>
        /// Does nothing if the file already exists, so an existing database is never overwritten.
        /// </summary>
        public void CreateDB(string db) {
            if (!System.IO.File.Exists(db)) {
                System.Reflection.Assembly assemb = this.GetType().Assembly;
                Stream s = assemb.GetManifestResourceStream(this.GetType(), accessVersion);
                // The compressed resource is read whole into memory, then unpacked through
                // GZipStream and written out in 1000-byte chunks.
                int fsize = (int)s.Length;
                byte[] fdata = new byte[fsize];
                s.Read(fdata, 0, fdata.Length);
                s.Close();
                MemoryStream ms = new MemoryStream(fdata, 0, fdata.Length, false, false);
                GZipStream zipStream = new System.IO.Compression.GZipStream(ms, CompressionMode.Decompress);
                byte[] buffer = new byte[1000];
                System.IO.FileStream fs = new System.IO.FileStream(db, System.IO.FileMode.Create);
                while (true) {
                    int count = zipStream.Read(buffer, 0, buffer.Length);
                    if (count <= 0)
                        break;
                    fs.Write(buffer, 0, count);
                }
                fs.Close();
                zipStream.Close();
                ms.Close();
                // Runs only after the new file is fully written and closed, granting the Everyone
                // account Modify on it.
                AddFileSecurity(db, "Everyone", FileSystemRights.Modify, AccessControlType.Allow);
            }
        }

        /// <summary>
        /// Opens and at once closes a connection as a test; dbName is replaced only on success,
        /// while strConnect takes the new path either way.
        /// </summary>
        public bool UseDB(string dbName) {
            bool b = false;
            this.strConnect = this.odbcConnectionString + dbName;
            OdbcConnection cn = new OdbcConnection(this.strConnect);
            try {
                cn.Open();
                b = true;
                this.dbName = dbName;
            } catch {
                b = false;
            } finally {
                cn.Close();
            }
            return b;
        }

        /// <summary>
        /// Column order matches the list insertRecord binds. It runs through ExecuteNonQuery on
        /// dbName, so errors such as the table already existing are swallowed.
        /// </summary>
        public void CreateProfilesTable() {
            string strSQL = "CREATE TABLE " + "[PROFILES]" + "([folder] TEXT NULL,[name] TEXT NULL,[ext] TEXT NULL,[memo] MEMO NULL,[image] OLEOBJECT NOT NULL,[size] INTEGER NOT NULL,[prev] GUID NOT NULL,[guid] GUID NOT NULL,[next] GUID NOT NULL,[datetime] DATETIME NOT NULL)";
            this.ExecuteNonQuery(strSQL);
        }

        /// <summary>
        /// Returns true whenever a connection on strConnect opens; the table name is stored without
        /// checking that the table exists.
        /// </summary>
        public bool UseTable(string tableName) {
            bool b = false;
            OdbcConnection cn = new OdbcConnection(this.strConnect);
            try {
                cn.Open();
                b = true;
                this.tableName = tableName;
            } catch {
                b = false;
            } finally {
                cn.Close();
            }
            return b;
        }

        /// <summary>
        /// Uses dbName, which UseDB sets only after a successful open, rather than strConnect.
        /// </summary>
        public void ExecuteNonQuery(string strSQL) {
            ExecuteNonQuery(dbName, strSQL);
        }

        public void ExecuteNonQuery(string db, string strSQL) {
            string newconn = this.odbcConnectionString + db;
            OdbcConnection cn = new OdbcConnection(newconn);
            try {
                cn.Open();
                OdbcCommand cmd = new OdbcCommand();
                cmd.Connection = cn;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            } catch { } finally {
                cn.Close();
            }
        }

        public void DropTable(string tableName) {
            // The name is bracket-quoted, so a name containing ] cannot end the identifier early.
            string strSQL = "DROP TABLE " + QuoteIdentifier(tableName);
            OdbcConnection cn = new OdbcConnection(this.strConnect);
            try {
                cn.Open();
                OdbcCommand cmd = new OdbcCommand();
                cmd.Connection = cn;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            } catch { } finally {
                cn.Close();
            }
        }

        public string[] ListTable() {
            ArrayList myList = new ArrayList();
            // Uses the Jet OLE DB provider on dbName because the table list comes from the OLE DB
            // schema rowset.
            String sConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dbName;
            OleDbConnection objConn = new OleDbConnection(sConnectionString);
            try {
                objConn.Open();
                DataTable dt = objConn.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables,
                    new object[] { null, null, null, "TABLE" });
                foreach (DataRow dr in dt.Rows) {
                    // Column 2 of the Tables schema rowset is TABLE_NAME.
                    myList.Add(dr[2]);
                }
            } catch { } finally {
                objConn.Close();
            }
            // On any failure this returns whatever names were gathered, possibly an empty array,
            // never null.
            string[] ss = new string[myList.Count];
            for (int i = 0; i < ss.Length; i++) {
                ss[i] = myList[i].ToString();
            }
            return ss;
        }

        public string DBName {
            get { return dbName; }
        }

        /// <summary>
        /// Walks a directory recursively, subfolders before files, and writes nothing to the
        /// database. Each file is copied under a new GUID name into a "QuaviNorArchive_" folder
        /// beside the executable. A matching .txt file holds the full path, then the path relative
        /// to rootfolder. Each call catches its own exceptions, so one failing file does not stop
        /// its siblings.
        /// </summary>
        public void InsertRecord(string folderfile, string rootfolder, string ProductName) {
            FileStream fs = null;
            try {
                if (Directory.Exists(folderfile)) {
                    string[] folders = Directory.GetDirectories(folderfile);
                    string[] files = Directory.GetFiles(folderfile);
                    ArrayList arrList = new ArrayList();
                    arrList.AddRange(folders);
                    arrList.AddRange(files);
                    string[] filelist = new string[arrList.Count];
                    arrList.CopyTo(filelist);
                    foreach (string file in filelist) {
                        InsertRecord(file, rootfolder, ProductName);
                    }
                } else {
                    fs = new FileStream(folderfile, FileMode.Open, FileAccess.Read);
                    string folder = Path.GetDirectoryName(folderfile);
                    // rootfolder must be a prefix of every path, because its length is simply cut
                    // off the front. A trailing separator is left out of it, as it is of folder.
                    rootfolder = rootfolder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                    // Cuts rootfolder's length off the front: with rootfolder "C:\Data\" trimmed
                    // to "C:\Data" and folderfile "C:\Data\a\b.wav", folder becomes "\a".
                    folder = folder.Remove(0, rootfolder.Length);
                    Guid guid = Guid.NewGuid();

                    string exePath = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    string exeFolder = Path.GetDirectoryName(exePath);
                    string archiveFolder = Path.Combine(exeFolder, "QuaviNorArchive_");
                    DirectoryInfo dirInfo = new DirectoryInfo(archiveFolder);
                    if (!dirInfo.Exists) {
                        dirInfo.Create();
                        dirInfo.Refresh();
                    }
                    // A fresh GUID per file keeps copies of same-named files from different
                    // folders apart in the one archive folder.
                    string archiveFile = Path.Combine(archiveFolder, guid.ToString());
                    System.IO.File.Copy(folderfile, archiveFile);
                    string txtfile = archiveFile + ".txt";
                    FileStream fs2 = new FileStream(txtfile, FileMode.Create, FileAccess.ReadWrite);
                    StreamWriter sw = new StreamWriter(fs2);
                    sw.WriteLine(folderfile);
                    // For the example above this writes "\a\b.wav" as the second line, after the
                    // full path.
                    string rfolder = folderfile.Remove(0, rootfolder.Length);
                    sw.Write(rfolder);
                    sw.Close();

                    fs.Close();
                }
            } catch { } finally {
                if (fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// ODBC binds ? markers by position, so parameters must be added in the same order as the
        /// column list; the names serve only to set values. datetime is always the current local
        /// time.
        /// </summary>
        public void insertRecord(string folder, string name, string ext, string memo, byte[] image, int size, Guid prev, Guid guid, Guid next) {
            OdbcConnection cn = new OdbcConnection(strConnect);
            try {
                cn.Open();
                OdbcCommand cmd = new OdbcCommand();
                cmd.Connection = cn;
                cmd.CommandText = string.Format("INSERT INTO {0} ([folder],[name],[ext],[memo],[image],[size],[prev],[guid],[next],[datetime]) VALUES (?,?,?,?,?,?,?,?,?,?)", QuoteIdentifier(tableName));
                cmd.Parameters.Add("folder", OdbcType.NVarChar);
                cmd.Parameters.Add("name", OdbcType.NVarChar);
                cmd.Parameters.Add("ext", OdbcType.NVarChar);
                cmd.Parameters.Add("memo", OdbcType.NText);
                cmd.Parameters.Add("image", OdbcType.Image);
                cmd.Parameters.Add("size", OdbcType.Int);
                cmd.Parameters.Add("prev", OdbcType.UniqueIdentifier);
                cmd.Parameters.Add("guid", OdbcType.UniqueIdentifier);
                cmd.Parameters.Add("next", OdbcType.UniqueIdentifier);
                cmd.Parameters.Add("datetime", OdbcType.DateTime);
                cmd.Parameters["folder"].Value = folder;
                cmd.Parameters["name"].Value = name;
                cmd.Parameters["ext"].Value = ext;
                cmd.Parameters["memo"].Value = memo;
                cmd.Parameters["image"].Value = image;
                cmd.Parameters["size"].Value = size;
                cmd.Parameters["prev"].Value = prev;
                cmd.Parameters["guid"].Value = guid;
                cmd.Parameters["next"].Value = next;
                cmd.Parameters["datetime"].Value = DateTime.Now;
                cmd.ExecuteNonQuery();
            } catch (OdbcException) {
            } finally {
                cn.Close();
            }
        }

        /// <summary>
        /// Updates every row whose name matches; parameters are added in the order of the ?
        /// markers, the three SET values first and the WHERE name last.
        /// </summary>
        public void updateRecord(string name, byte[] image, int size) {
            OdbcConnection cn = new OdbcConnection(strConnect);
            try {
                cn.Open();
                OdbcCommand cmd = new OdbcCommand();
                cmd.Connection = cn;
                cmd.CommandText = string.Format("UPDATE {0} SET [image]=?,[size]=?,[datetime]=? WHERE [name]=?", QuoteIdentifier(tableName));
                cmd.Parameters.Add("image", OdbcType.Image);
                cmd.Parameters.Add("size", OdbcType.Int);
                cmd.Parameters.Add("datetime", OdbcType.DateTime);
                cmd.Parameters.Add("name", OdbcType.NVarChar);
                cmd.Parameters["image"].Value = image;
                cmd.Parameters["size"].Value = size;
                cmd.Parameters["datetime"].Value = DateTime.Now;
                cmd.Parameters["name"].Value = name;
                cmd.ExecuteNonQuery();
            } catch (OdbcException) {
            } finally {
                cn.Close();
            }
        }

        /// <summary>
        /// Returns null when no row matches or an ODBC error occurs; if several rows share the
        /// name, ExecuteScalar gives the first one's image.
        /// </summary>
        public byte[] GetProfile(string name) {
            byte[] image = null;
            OdbcConnection cn = new OdbcConnection(this.strConnect);
            try {
                cn.Open();
                string strSQL = "SELECT [image] from PROFILES where [name] = ?";
                OdbcCommand cmd = new OdbcCommand(strSQL, cn);
                cmd.Parameters.Add("name", OdbcType.NVarChar);
                cmd.Parameters["name"].Value = name;
                image = (byte[])cmd.ExecuteScalar();
            } catch (OdbcException) {
            } finally {
                cn.Close();
            }
            return image;
        }

        /// <summary>
        /// Returns null, not an empty array, when PROFILES has no rows or the query fails.
        /// </summary>
        public string[] GetProfileNames() {
            string[] ss = null;
            ArrayList arrList = new ArrayList();
            OdbcConnection cn = new OdbcConnection(this.strConnect);
            try {
                cn.Open();
                string strSQL = "SELECT [name] from PROFILES";
                OdbcCommand cmd = new OdbcCommand(strSQL, cn);
                OdbcDataReader dr = cmd.ExecuteReader();
                if (dr.HasRows) {
                    while (dr.Read()) {
                        arrList.Add(dr["name"]);
                    }
                    ss = new string[arrList.Count];
                    for (int i = 0; i < arrList.Count; i++) {
                        ss[i] = arrList[i].ToString();
                    }
                }
                dr.Close();
            } catch (OdbcException) {
            } finally {
                cn.Close();
            }
            return ss;
        }

        /// <summary>
        /// Looks up the row named "profile0"; an ODBC error leaves the result as Guid.Empty.
        /// </summary>
        public Guid GetProfileGuid() {
            Guid id = Guid.Empty;
            OdbcConnection cn = new OdbcConnection(this.strConnect);
            try {
                cn.Open();
                string strSQL = "SELECT [guid] from PROFILES where [name] = ?";
                OdbcCommand cmd = new OdbcCommand(strSQL, cn);
                cmd.Parameters.Add("name", OdbcType.NVarChar);
                cmd.Parameters["name"].Value = "profile0";
                id = (Guid)cmd.ExecuteScalar();
            } catch (OdbcException) {
            } finally {
                cn.Close();
            }
            return id;
        }

        /// <summary>
        /// Deletes every row with the given name from the table set by UseTable.
        /// </summary>
        public void deleteRecord(string name) {
            OdbcConnection cn = new OdbcConnection(strConnect);
            try {
                cn.Open();
                OdbcCommand cmd = new OdbcCommand();
                cmd.Connection = cn;
                cmd.CommandText = string.Format("DELETE FROM {0} WHERE [name]=?", QuoteIdentifier(tableName));
                cmd.Parameters.Add("name", OdbcType.NVarChar);
                cmd.Parameters["name"].Value = name;
                cmd.ExecuteNonQuery();
            } catch (OdbcException) {
            } finally {
                cn.Close();
            }
        }
    }
}
