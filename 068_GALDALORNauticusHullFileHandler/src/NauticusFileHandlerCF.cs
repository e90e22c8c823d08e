/*
 * Keeps a local folder tree in step with a versioned file database reached through a FileHandlerCF
 * client. Files are stored as groups of numbered revisions sharing a group GUID, each with a path
 * relative to the local root and string attributes for checksum, original size, compression,
 * client and comment; revision 1 also holds the semicolon-separated CheckedOutBy editor list.
 * Submitting reads a file, hashes it with MD5, may GZip it and uploads it; syncing picks a
 * revision, writes its decoded content under the root, copies its modification time and marks it
 * read-only. Local files are matched to revisions by checksum or by write time within one second
 * plus original size, and the results fill DBFilesDS rows whose status UpdateFileStatus derives.
 * The constructor builds the client from app settings and registers the file and attribute types
 * the other methods use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Windows.Forms;

using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.FileHandler;

using File = GALDALOR.BRIX.FileHandler.File;
using Type = GALDALOR.BRIX.FileHandler.Type;


namespace GALDALOR.Nauticus.Hull.FileHandler
{
    /// <summary>
    /// One instance works on one file type at a time: every query it builds filters on _fileType,
    /// and every local path is resolved against _localRoot.
    /// </summary>
    public class NauticusFileHandlerCF
    {
        /// <summary>
        /// Single byte stored in place of an empty file's content; when no compression is recorded,
        /// readers turn a one-byte blob holding exactly this value back into an empty file.
        /// </summary>
        private const byte EMPTYBLOB = 26;
        /// <summary>
        /// File type name used as the filter in every query and stamped on every new revision;
        /// SetFileType can switch it.
        /// </summary>
        private string _fileType;
        private FileHandlerCF _clientFacade;
        /// <summary>
        /// Read from the client's user info, so it carries the '@' and machine name suffix added in
        /// GetClientFacade; this is the name added to and removed from CheckedOutBy lists.
        /// </summary>
        private string _userName;
        /// <summary>
        /// When true, downloads, submits and cancelled edits leave local files writable; loaded
        /// from the FHH_SkipMarkReadOnly setting in the constructor.
        /// </summary>
        public bool _skipReadOnly = false;
        /// <summary>
        /// Static, so the file type and attribute types are set up once per process. A later
        /// instance still adds its own file type when it is missing.
        /// </summary>
        static bool _dbInitialized = false;
        /// <summary>
        /// Set true when the first-time registration in the constructor throws and false once it
        /// succeeds; static, so it reports on the process rather than on one instance.
        /// </summary>
        static private bool _connectionError;
        
        /// <summary>
        /// Uses the default type name, the same one MakeFileDataForFile falls back to for an empty
        /// type.
        /// </summary>
        public NauticusFileHandlerCF(string localRoot)
            : this(localRoot, "Nauticus Hull")
        {
        }

        /// <summary>
        /// Root folder that database paths are relative to; an empty value makes the path-based
        /// calls throw.
        /// </summary>
        private string _localRoot = "";
        public NauticusFileHandlerCF(string localRoot, string fileType)
        {
            _fileType = fileType;
            _localRoot = localRoot;
            _skipReadOnly = SkipMarkReadOnly();

            // The client must exist before the user name is read and before any type is
            // registered, since all of that goes through it; GetClientFacade throws for an Offline
            // or unknown connection type, so no instance exists without a connection.
            _clientFacade = GetClientFacade();
            _userName = _clientFacade.UserInfo.UserName;

            if (!_dbInitialized)
            {
                try
                {
                    // Each Add call checks for existence first, so in a new process this only
                    // creates what is missing. If any step throws, _dbInitialized stays false and
                    // the next instance retries the whole list; it becomes true only after all
                    // seven registrations succeed.
                    AddFileType(_fileType);
                    AddAttributeType("Comment");
                    AddAttributeType("Checksum");
                    AddAttributeType("Client");
                    AddAttributeType("CompressionType");
                    AddAttributeType("OriginalSize");
                    AddAttributeType("CheckedOutBy");
                    _dbInitialized = true;
                    _connectionError = false;
                }
                catch (Exception)
                {
                    _connectionError = true;
                    throw;
                }
            }
            else
            {
                // Later instances may name a different file type, so that type is still ensured
                // here.
                AddFileType(_fileType);
            }
        }

        /// <summary>
        /// Switches the instance to another file type and creates it in the database when needed;
        /// AddFileType repeats the existence check, so the outer test only saves a call.
        /// </summary>
        public void SetFileType(string fileType)
        {
            _fileType = fileType;
            if (!FileTypeExists(_fileType))
            {
                AddFileType(_fileType);
            }
        }

        public string FileType
        {
            get { return _fileType; }
        }

        /// <summary>
        /// Names of all file types in the database, in the order the client returns them.
        /// </summary>
        internal string[] GetFileTypes()
        {
            Type[] types = _clientFacade.GetFileTypes();
            string[] retTypes = new string[types.Length];
            for (int i = 0; i < types.Length; i++)
            {
                retTypes[i] = types[i].name;
            }
            return retTypes;
        }

        /// <summary>
        /// Reads ConnectionType from the app settings, compared case-insensitively: 'soap' and
        /// 'direct' select the transport, while 'offline' and every other value, including a
        /// missing key read as empty, throw.
        /// </summary>
        static FileHandlerCF GetClientFacade()
        {
            BFConnectionType connType;
            IUserInfo accessInfo = GALDALOR.BRIX.Basis.BasisCommon.DefaultUserInfo;
            string ct = BxContext.GetStringValueFromAppSettings("ConnectionType", "");
            if (ct.ToLower() == "soap")
            {
                connType = BFConnectionType.SOAP;
            }
            else if (ct.ToLower() == "direct")
            {
                connType = BFConnectionType.Direct;
            }
            else if (ct.ToLower() == "offline")
            {
                throw new ApplicationException("FileHandler is not active when connection type is 'Offline'.");
            }
            else
            {
                throw new ApplicationException("Connection type not found.");
            }
            // Appends '@' and the machine name, so user u on machine M becomes u@M and the same
            // login on two machines appears as two separate editors in CheckedOutBy lists.
            accessInfo.UserName = accessInfo.UserName + "@" + Environment.MachineName;
            FileHandlerCF fh = new FileHandlerCF(connType, accessInfo);
            return fh;
        }

        static public bool ConnectionError
        {
            get { return _connectionError; }
        }

        /// <summary>
        /// Returns the machine-qualified name, not the bare login.
        /// </summary>
        public string UserClient
        {
            get { return _userName; }
        }
        /// <summary>
        /// The setter does not check the folder; SyncToRevision only checks that it exists when it
        /// downloads.
        /// </summary>
        public string LocalRoot
        {
            get { return _localRoot; }
            set { _localRoot = value; }
        }

        /// <summary>
        /// Linear scan over all file types with an exact, case-sensitive name comparison.
        /// </summary>
        private bool FileTypeExists(string typeName)
        {
            Type[] types = _clientFacade.GetFileTypes();
            bool retVal = false;
            foreach (Type f in types)
            {
                if (f.name == typeName)
                {
                    retVal = true;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Creates the type only when it is missing, then reads the list again to confirm it. A
        /// false result from the client and a type that still cannot be found raise separate
        /// exceptions.
        /// </summary>
        private void AddFileType(string typeName)
        {
            if (!FileTypeExists(typeName))
            {
                Type ft = new Type();
                ft.name = typeName;
                ft.description = typeName + " FileType";
                bool success = _clientFacade.AddFileType(ft);
                if (!success)
                {
                    throw new Exception("Failed to add new file type '" + typeName + "' in Filehandler database.");
                }
                if (!FileTypeExists(typeName))
                {
                    throw new Exception("Failed to create new file type '" + typeName + "' in Filehandler database.");
                }
            }
        }
        /// <summary>
        /// Does nothing when the type does not exist. Any messages from the client are discarded,
        /// and only a false result throws.
        /// </summary>
        private void DeleteFileType(string typeName)
        {
            if (FileTypeExists(typeName))
            {
                string deleteMessages;
                bool success = _clientFacade.DeleteFileType(typeName, out deleteMessages);
                if (!success)
                {
                    throw new Exception("Failed to delete file type '" + typeName + "' from Filehandler database.");
                }
            }
        }

        /// <summary>
        /// Same exact-name scan as FileTypeExists, run over attribute types.
        /// </summary>
        private bool AttributeTypeExists(string typeName)
        {
            GALDALOR.BRIX.FileHandler.Type[] types = _clientFacade.GetAttributeTypes();
            bool retVal = false;
            foreach (GALDALOR.BRIX.FileHandler.Type f in types)
            {
                if (f.name == typeName)
                {
                    retVal = true;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Same create-then-confirm pattern as AddFileType, applied to attribute types.
        /// </summary>
        private void AddAttributeType(string typeName)
        {
            if (!AttributeTypeExists(typeName))
            {
                GALDALOR.BRIX.FileHandler.Type ft = new GALDALOR.BRIX.FileHandler.Type();
                ft.name = typeName;
                ft.description = "File revision comment";
                bool success = _clientFacade.AddFileAttributeType(ft);
                if (!success)
                {
                    throw new Exception("Failed to add new file attribute type '" + typeName + "' in Filehandler database.");
                }
                if (!AttributeTypeExists(typeName))
                {
                    throw new Exception("Failed to create new file attribute type '" + typeName + "' in Filehandler database.");
                }
            }
        }


        /// <summary>
        /// Builds the metadata for a new revision without any content. created is the current UTC
        /// time, lastModified is the file's own write time (the value later timestamp matching
        /// compares against), and path is relative to localRoot. An empty fileType falls back to
        /// the default type name, and an empty localRoot throws before anything is built.
        /// </summary>
        private static File MakeFileDataForFile(FileInfo fileInfo, string localRoot, string fileType)
        {
            if (localRoot == "")
            {
                throw new ApplicationException("LocalRoot is not defined");
            }

            File fileData = new File();
            fileData.created = DateTime.UtcNow;
            fileData.lastModified = fileInfo.LastWriteTimeUtc;
            fileData.name = fileInfo.Name;
            fileData.nameOriginal = fileInfo.Name;
            fileData.path = LocalFile.GetRelativePath(fileInfo, localRoot, true);
            fileData.fileExtension = fileInfo.Extension;
            fileData.origin = enumOrigin.REA;
            if (string.IsNullOrEmpty(fileType))
            {
                fileData.type = "Nauticus Hull";
            }
            else
            {
                fileData.type = fileType;
            }
            return fileData;
        }

        /// <summary>
        /// Reads the whole file into one byte array, closes the file handle and wraps the array in
        /// a MemoryStream.
        /// </summary>
        private System.IO.MemoryStream ReadFileFromDisk(string strFileNameAndPath)
        {
            // Open the file in a stream
            string strFileName = strFileNameAndPath;
            System.IO.FileInfo t = new System.IO.FileInfo(strFileName);
            System.IO.FileStream file = t.OpenRead();
            byte[] br = new byte[file.Length];
            file.Read(br, 0, (int)file.Length);
            file.Close();
            
            // Create a new memory stream with the file in it.
            System.IO.MemoryStream memFile = new System.IO.MemoryStream(br);
            return memFile;
        }

        /// <summary>
        /// Same read as ReadFileFromDisk, returning the raw array. MakeBlobOfFile relies on this
        /// allocation throwing OutOfMemoryException for very large files.
        /// </summary>
        private static byte[] ReadFileFromDiskToByteArray(string strFileNameAndPath)
        {
            // Open the file in a stream
            string strFileName = strFileNameAndPath;
            System.IO.FileInfo t = new System.IO.FileInfo(strFileName);
            System.IO.FileStream file = t.OpenRead();
            byte[] br = new byte[file.Length];
            file.Read(br, 0, (int)file.Length);
            file.Close();
            return br;
        }


        /// <summary>
        /// Turns a disk file into the blob to upload, together with its uppercase hex MD5 checksum,
        /// its original length and its stored length, and returns how the blob is encoded. On the
        /// normal path the raw bytes are hashed. An empty file is then stored as the one-byte
        /// EMPTYBLOB marker; any other file is GZip-compressed only when
        /// SettingsFHH.Default.UseCompression asks for it and the result is clearly smaller.
        /// </summary>
        static private CompressionType MakeBlobOfFile(string strFileNameAndPath, out byte[] blob, out string checksum,
                                                      out long orgSize, out long compressedSize)
        {
            CompressionType retCompressionType = CompressionType.None;
            try
            {
                blob = ReadFileFromDiskToByteArray(strFileNameAndPath);
                // Both sizes start out equal; compressedSize changes only when compression is
                // tried.
                orgSize = compressedSize = blob.Length;

                // Calculate checksum
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                byte[] abHash = md5.ComputeHash(blob);
                checksum = ByteArrayToString(abHash);
            }
            catch (OutOfMemoryException err)
            {
                // Reading the whole file failed for lack of memory. With AcceptLargeFiles set, the
                // file is streamed through GZip instead, and the hash is taken from the same
                // stream after rewinding, so the checksum still describes the uncompressed
                // content. This path returns GZip at once and skips the empty-file and size-ratio
                // checks below.
                if (SettingsFHH.Default.AcceptLargeFiles)
                {
                    System.IO.FileInfo t = new System.IO.FileInfo(strFileNameAndPath);
                    using (Stream st = t.OpenRead())
                    {
                        byte[] compressed = GZip.Compress(st);

                        st.Position = 0;
                        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                        byte[] checksumByte = md5.ComputeHash(st);
                        checksum = ByteArrayToString(checksumByte);
                        orgSize = t.Length;
                        compressedSize = compressed.Length;
                        blob = compressed;
                        return CompressionType.GZip;
                    }
                }
                else
                {
                    // Without that setting the error is rethrown with the file name, keeping the
                    // original exception as the inner one.
                    throw new OutOfMemoryException("Out of memory. File is too large '" + strFileNameAndPath + "'.", err);
                }
            }
            // An empty blob is replaced by one marker byte while orgSize stays 0, so OriginalSize
            // later reads 0 from the attribute and the restored empty file still passes the size
            // checks.
            if (blob.Length == 0)
            {
                blob = new byte[1] { EMPTYBLOB };
            }
            else
            {
                if (SettingsFHH.Default.UseCompression == CompressionType.GZip)
                {
                    try
                    {
                        byte[] compressed = GZip.Compress(blob);
                        compressedSize = compressed.Length;
                        // Compression is kept only below 85 % of the original size. A 1000-byte
                        // file that compresses to 800 bytes gives 0.8 and is stored as GZip; one
                        // that compresses to 900 bytes gives 0.9 and is stored raw, though
                        // compressedSize still reports 900.
                        double relSize = compressed.Length / (double)blob.Length;
                        if (relSize < 0.85)
                        {
                            retCompressionType = CompressionType.GZip;
                            blob = compressed;
                        }
                        else
                        {
                            // to large to compress
                        }
                    }
                    catch (OutOfMemoryException)
                    {
                        // retCompressionType is set only after Compress returns, so an
                        // OutOfMemoryException here leaves it at None and the uncompressed blob is
                        // returned.
                        if (retCompressionType != CompressionType.None)
                        {
                            throw;
                        }
                        else
                        {
                            // Nothing to do. File compression failed. Returning with uncompressed data.
                        }
                    }
                }
            }
            return retCompressionType;
        }

        /// <summary>
        /// Marked obsolete with error set, so any call to it fails to compile; WriteBlobToDisk does
        /// the same decoding while writing straight to disk.
        /// </summary>
        [Obsolete("No longer in ise", true)]
        private byte[] RetreiveBlob(File file)
        {
            string compType = GetAttribute(file, "CompressionType");
            if (compType == "" || compType.StartsWith(CompressionType.None.ToString()))
            {
                if (file.content.Length == 1 && file.content[0] == EMPTYBLOB)
                {
                    return new byte[0] { };
                }
                else
                {
                    return file.content;
                }

            }
            else if (compType.StartsWith(CompressionType.GZip.ToString()))
            {
                byte[] data = GZip.Uncompress(file.content);
                Trace.Assert(data.Length == OriginalSize(file), "Size of file has changed. Got:" + data.Length + " was:" + OriginalSize(file));
                return data;
            }
            else
            {
                throw new ApplicationException("Unknown compression type '" + compType + "'.");
            }
        }

        /// <summary>
        /// Uses the OriginalSize attribute and falls back to the stored blob size when the
        /// attribute is absent. For a 1000-byte file stored compressed as 600 bytes, size is 600
        /// and the attribute '1000' makes this return 1000.
        /// </summary>
        private static long OriginalSize(File file)
        {
            string strOriginalSize = GetAttribute(file, "OriginalSize");
            long fileSize = file.size;
            if (strOriginalSize != "")
            {
                fileSize = long.Parse(strOriginalSize);
            }
            return fileSize;
        }
        /// <summary>
        /// Replaces any local file with a revision's content. Read-only is cleared first because a
        /// read-only file cannot be deleted, and missing folders are created. A missing
        /// CompressionType attribute counts as None.
        /// </summary>
        private static void WriteBlobToDisk(string sFileName, File file)
        {
            FileInfo lfile = new FileInfo(sFileName);
            if (lfile.Exists)
            {
                if (LocalFile.IsFileReadOnly(lfile))
                {
                    LocalFile.ClearReadOnly(lfile);
                }
                lfile.Delete();
            }
            if (!lfile.Directory.Exists)
            {
                lfile.Directory.Create();
            }
            string compType = GetAttribute(file, "CompressionType");
            if (compType == "" || compType.StartsWith(CompressionType.None.ToString()))
            {
                // The one-byte marker becomes an empty file again; this also replaces content on
                // the File object passed in.
                if (file.content.Length == 1 && file.content[0] == EMPTYBLOB)
                {
                    file.content = new byte[] { };
                }
                using (Stream fileOut = lfile.OpenWrite())
                {
                    fileOut.Write(file.content, 0, file.content.Length);
                }
            }
            else if (compType.StartsWith(CompressionType.GZip.ToString()))
            {
                // GZip content is streamed into the output file, so the whole uncompressed array
                // is never built in memory.
                using (Stream fileOut = lfile.OpenWrite())
                {
                    MemoryStream compressed = new MemoryStream(file.content);
                    GZip.Decompress(compressed, fileOut);
                }
            }
            else
            {
                throw new ApplicationException("Unknown compression type '" + compType + "'.");
            }
        }
        /// <summary>
        /// Uses the same delete-and-create preparation as WriteBlobToDisk but writes the given
        /// bytes unchanged.
        /// </summary>
        private void WriteFileToDisk(string sFileName, byte[] file)
        {
            FileInfo lfile = new FileInfo(sFileName);
            if (lfile.Exists)
            {
                if (LocalFile.IsFileReadOnly(lfile))
                {
                    LocalFile.ClearReadOnly(lfile);
                }
                lfile.Delete();
            }
            if (!lfile.Directory.Exists)
            {
                lfile.Directory.Create();
            }
            Stream fileOut = lfile.OpenWrite();
            fileOut.Write(file, 0, file.Length);
            fileOut.Flush();
            fileOut.Close();
        }

        /// <summary>
        /// Lists revisions of the current file type whose path matches pathFilter; a null or empty
        /// filter returns all revisions of that type. With useWildcards true the filter is passed
        /// as written, so '%' and '_' act as wildcards; with false, ReplaceWildcardsSQL escapes
        /// them so they match literally. Each revision is its own entry, so one file can appear
        /// several times.
        /// </summary>
        public File[] QueryFiles(string pathFilter, bool useWildcards)
        {
            File query = new File();
            query.type = _fileType;
            if (pathFilter != null && pathFilter != "")
            {
                if (useWildcards)
                {
                    query.path = pathFilter;
                }
                else
                {
                    query.path = ReplaceWildcardsSQL(pathFilter);
                }
            }
            File[] queryRes = _clientFacade.GetFiles(query);
            return queryRes;
        }
        /// <summary>
        /// True when any revision of this type has exactly the file's path relative to LocalRoot.
        /// </summary>
        public bool IsFileInDB(FileInfo fi)
        {
            if (LocalRoot == "")
            {
                throw new ApplicationException("LocalRoot is not defined");
            }
            string relPath = LocalFile.GetRelativePath(fi, LocalRoot, true);
            File[] fileVersions = QueryFiles(relPath, false);
            return fileVersions.Length > 0;
        }
        /// <summary>
        /// Resolves the path relative to LocalRoot and delegates to the string overload; throws
        /// when LocalRoot is empty.
        /// </summary>
        public DBFilesDS.FilesRow QueryFile(FileInfo fi, DBFilesDS ds)
        {
            if (LocalRoot == "")
            {
                throw new ApplicationException("LocalRoot is not defined");
            }
            string relPath = LocalFile.GetRelativePath(fi, LocalRoot, true);
            return QueryFile(relPath, ds);
        }

        /// <summary>
        /// Loads every revision stored at depotPath, matched literally, into ds through
        /// UpdateDataSet and returns the file row. Returns null for an empty path or when nothing
        /// is stored there. UpdateDataSet expects a single group, which _AddNew maintains by
        /// rejecting a second group on a path that is already taken.
        /// </summary>
        public DBFilesDS.FilesRow QueryFile(string depotPath, DBFilesDS ds)
        {
            if (depotPath == null || depotPath == "")
            {
                return null;
            }
            File query = new File();
            query.type = _fileType;
            query.path = ReplaceWildcardsSQL(depotPath);
            File[] files = _clientFacade.GetFiles(query);
            if (files != null && files.Length > 0)
            {
                return UpdateDataSet(ds, files);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Do the lookup and reports progress
        /// </summary>
        /// <param name="vesselId"></param>
        /// <param name="worker"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public DBFilesDS QueryFilesToDS(string vesselId, BackgroundWorker worker, DoWorkEventArgs e)
        {
            // Builds a new DBFilesDS with one Files row per group GUID and one Versions row per
            // revision. A vesselId without '%' becomes 'id\%', meaning everything under that
            // folder; one that contains '%' is used as the pattern itself; null or empty queries
            // all files of the type.
            FileHandlerCF fileHandler = _clientFacade;
            File queryfile = new File();
            queryfile.type = _fileType;

            if (vesselId != null && vesselId != "")
            {
                if (vesselId.Contains("%"))
                {
                    queryfile.path = vesselId;
                }
                else
                {
                    queryfile.path = vesselId + @"\%";
                }
            }
            File[] allfiles = fileHandler.GetFiles(queryfile);
            DBFilesDS ds = new DBFilesDS();
            // Progress counts up from the number of files, so it starts just above 50. With 4
            // files the reports are 5*100/8=62, then 75, 87 and 100; the clamp keeps the value at
            // or below 100.
            int nrtoGo = allfiles.Length;
            foreach (File fver in allfiles)
            {
                // On cancellation the partly filled data set is returned, and e.Cancel tells the
                // worker that the result is incomplete.
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return ds;
                }
                int prog = (++nrtoGo) * 100 / (2 * allfiles.Length);
                if (prog > 100)
                {
                    prog = 100;
                }
                worker.ReportProgress(prog);

                string checkedOutTo = null;
                // Only revision 1 carries CheckedOutBy, so only it sets Editors. A row first
                // created from another revision starts with an empty list, which revision 1
                // overwrites whenever it arrives.
                if (fver.versionNumber == 1)
                {
                    checkedOutTo = GetAttribute(fver, "CheckedOutBy");
                }
                DBFilesDS.FilesRow fileRow = ds.Files.GetFile(fver.group);
                if (fileRow == null)
                {
                    fileRow = ds.Files.NewFilesRow();
                    fileRow.FileName = fver.name;
                    fileRow.Path = fver.path;
                    fileRow.GroupOID = fver.group;
                    ds.Files.AddFilesRow(fileRow);
                    fileRow.Editors = "";
                }
                if (checkedOutTo != null)
                {
                    fileRow.Editors = checkedOutTo;
                }
                DBFilesDS.VersionsRow versionrow = ds.Versions.NewVersionsRow();
                versionrow.FilesRow = fileRow;
                versionrow.Version = fver.versionNumber;
                versionrow.Comment = GetAttribute(fver, "Comment");
                versionrow.C_OID = fver.guid;
                versionrow.GroupOID = fver.group;
                // Every revision must have both dates set, because .Value throws on a null
                // nullable.
                versionrow.Modified_UTC = fver.lastModified.Value;
                versionrow.SavedInDB_UTC = fver.created.Value;
                versionrow.SavedBy = GetAttribute(fver, "Client"); ;
                // Size is the original length; BlobSize is the stored, possibly compressed,
                // length.
                versionrow.Size = OriginalSize(fver);
                versionrow.BlobSize = fver.size;
                versionrow.Compression = GetAttribute(fver, "CompressionType");
                versionrow.Checksum = GetAttribute(fver, "Checksum");
                ds.Versions.AddVersionsRow(versionrow);
            }
            return ds;
        }

        /// <summary>
        /// A vessel is any top-level folder that contains CSIS\ShipData.xml. After
        /// File.RemoveOldRevisions filters the list, the vessel ID is the path up to its first
        /// backslash, so 'V1\CSIS\ShipData.xml' gives 'V1'.
        /// </summary>
        public string[] GetVessels()
        {
            File query = new File();
            query.type = _fileType;
            query.path = @"%\CSIS\ShipData.xml";
            File[] files = _clientFacade.GetFiles(query);
            files = File.RemoveOldRevisions(files);
            string[] vesselIds = new string[files.Length];
            for (int i = 0; i < files.Length; i++)
            {
                vesselIds[i] = files[i].path.Substring(0, files[i].path.IndexOf('\\'));
            }
            return vesselIds;
        }

        /// <summary>
        /// Check if local file is updated or must be downloaded from Filehandler.
        /// Use SyncToRevision
        /// </summary>
        /// <param name="fileGroupId">GroupId, not FileId</param>
        /// <param name="revision"></param>
        /// <returns></returns>
        public bool SyncToRevision(FileInfo fi, int revision, out string err)
        {
            // Delegates with forceOverwrite false, so a changed writable local copy is left alone
            // and err explains why.
            return SyncToRevision(fi, revision, false, out err);
        }

        public bool SyncToRevision(FileInfo fi, int revision, bool forceOverwrite, out string err)
        {
            // The group is found from the path relative to the local root. The first matching
            // revision is enough, because all revisions of one path share a group.
            string depotPath = LocalFile.GetRelativePath(fi, _localRoot, true);
            File[] files = QueryFiles(depotPath, false);
            if (files.Length <= 0)
            {
                err = "File not found in database.";
                return false;
            }

            Guid groupOID = files[0].group;
            return SyncToRevision(groupOID, revision, forceOverwrite, out err);
        }

        /// <summary>
        /// First get a file from Filehandler with matching client compuetr version number or
        /// latest if version number is 0
        /// </summary>
        /// <param name="fi-"></param>
        /// <param name="revision"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        public bool Sync(Guid fileGroupOID)
        {
            // Revision 0 means the latest one. The error text is discarded, so callers only learn
            // whether the local file exists afterwards.
            string err;
            return SyncToRevision(fileGroupOID, 0, false, out err);
        }

        /// <summary>
        /// Check if local file is updated or must be downloaded from Filehandler.
        /// </summary>
        /// <param name="fileGroupOID">GroupId, not FileId</param>
        /// <param name="revision"></param>
        /// <returns></returns>
        public bool SyncToRevision(Guid fileGroupOID, int revision)
        {
            string err;
            return SyncToRevision(fileGroupOID, revision, false, out err);
        }

        /// <summary>
        /// Check if local file is updated or must be downloaded from Filehandler.
        /// </summary>
        /// <param name="fileGroupOID">GroupId, not FileId</param>
        /// <param name="revision"></param>
        /// <returns></returns>
        public bool SyncToRevision(Guid fileGroupOID, int revision, bool forceOverwrite, out string error)
        {
            // The private overload returns '' on every refusal and File.Exists('') is false, so
            // the result is true only when a file was written. cancelEdit is true here, so the
            // user's own checkout is undone after the download.
            string outfilename = SyncToRevision(fileGroupOID, revision, _localRoot, forceOverwrite, true, false, out error);
            return System.IO.File.Exists(outfilename);
        }

        /// <summary>
        /// Will download specified revision from Database to $LocalRoot if version is found in database.
        /// It will make given file read only after it is successfully downloaded.
        /// Returns localfile name if successfully download, else returns empty string.
        /// Will return "" when file found in database, local file was writeable, and has not been modified.
        /// </summary>
        /// <param name="fileGroupOID">Identify version group</param>
        /// <param name="revision">Revision to download. 0 for latest.</param>
        /// <returns>String localfile. Empty when no file was written.</returns>
        private string SyncToRevision(Guid fileGroupOID, int revision, string localRoot,
                                      bool forceOverwrite, bool cancelEdit, bool addVerNoToName,
                                      out string error)
        {
            // The target folder must already exist; this is checked before any database query.
            if (!Directory.Exists(localRoot))
            {
                throw new ApplicationException("Can't download file when LocalRoot does not exist");
            }
            error = "";
            File fileQuery = new File();
            fileQuery.group = fileGroupOID;
            // Fetches all revisions of the group. This metadata is used both to choose the
            // revision and to recognise the local file in IsVersion.
            File[] files = _clientFacade.GetFiles(fileQuery);
            File file2ret = null;
            foreach (File f in files)
            {
                // Revision 0 keeps the highest versionNumber seen, while a specific revision takes
                // the first exact match. An unknown number leaves file2ret null, so '' is
                // returned.
                if (revision == 0)
                {
                    // Get latest
                    if (file2ret == null || file2ret.versionNumber < f.versionNumber)
                    {
                        file2ret = f;
                    }
                }
                else
                {
                    // Get specific
                    if (f.versionNumber == revision)
                    {
                        file2ret = f;
                        break;
                    }
                }
            }
            if (file2ret != null)
            {
                // A second call fetches the chosen revision by its GUID to get the content and
                // attributes needed for writing.
                File file = _clientFacade.GetFile(file2ret.guid);
                string ouputFileName = Path.Combine(localRoot, file.path);
                if (addVerNoToName)
                {
                    // Used for temporary copies: path 'A\x.xml' at version 3 becomes 'A\x.xml(3)',
                    // so several revisions can sit side by side.
                    ouputFileName = ouputFileName + "(" + file.versionNumber + ")";
                }
                // Rejects database paths that resolve outside the target folder, for example ones
                // that climb out with '..'.
                if (!IsInsideFolder(ouputFileName, localRoot))
                {
                    error = "File path '" + file.path + "' is outside local root '" + localRoot + "'.";
                    return "";
                }
                FileInfo outfile = new FileInfo(ouputFileName);
                // An existing file is overwritten only when it is read-only, when it matches one
                // of the group's revisions through IsVersion, or when forceOverwrite is set. A
                // writable file that matches no revision is treated as holding local edits.
                if (outfile.Exists && !LocalFile.IsFileReadOnly(outfile) && IsVersion(outfile, files) == null && !forceOverwrite)
                {
                    error = "Can't clobber changed, writable file '" + ouputFileName + "'.";
                    return "";
                }
                WriteBlobToDisk(ouputFileName, file);
                // Copying the revision's modification time onto the file is what lets IsVersion
                // and UpdateFileStatus recognise it later, since both require write times within
                // one second of each other.
                LocalFile.SetLastModified(ouputFileName, file2ret.lastModified.Value);
                // If cancelEdit is set and the current user is listed as an editor, the checkout
                // is undone, which also marks the file read-only unless that is disabled;
                // otherwise the file is made read-only directly.
                if (cancelEdit && GetEditorsFromAttribute(files).Contains(_clientFacade.UserInfo.UserName))
                {
                    CancelEdit(file.group, outfile);
                }
                else
                {
                    if (!_skipReadOnly)
                    {
                        LocalFile.SetReadOnly(ouputFileName);
                    }
                }
                outfile.Refresh();
                // Refresh reloads the length after writing. The assertion compares it with the
                // original size, not with the stored blob size.
                Trace.Assert(outfile.Length == OriginalSize(file), "Size of file '" + outfile.FullName + "' has changed. Got:" + outfile.Length + " was:" + OriginalSize(file));
                return outfile.FullName;
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// Brings every file under the vessel folder to its latest revision. The pattern 'id\%' is
        /// passed with wildcards enabled, and cancelEdit is false, so existing checkouts stay in
        /// place. Only paths that were actually written are returned, so refused or unmatched files
        /// are left out without an error.
        /// </summary>
        public string[] DownloadVesselFiles(string vesselID, bool forceOverwrite)
        {
            List<string> downloaded = new List<string>();
            File[] vesselFilesRev1 = QueryFiles(vesselID + @"\%", true);
            string error;
            foreach (File file in vesselFilesRev1)
            {
                string exportedass = SyncToRevision(file.group, 0, _localRoot, forceOverwrite, false, false, out error);
                if (exportedass.Length > 0)
                {
                    downloaded.Add(exportedass);
                }
            }
            return downloaded.ToArray();
        }
        /// <summary>
        /// Writes the revision under the system temp folder with the version number appended to the
        /// name and forceOverwrite set. Returns the path, or '' when nothing was written, and drops
        /// the error text.
        /// </summary>
        public string SyncTemporaryFile(Guid fileGroupOID, int revision)
        {
            string err;
            return SyncToRevision(fileGroupOID, revision, Path.GetTempPath(), true, false, true, out err);
        }
        /// <summary>
        /// Compares local File with FileHandler File and returns
        /// If local file is not in FileHandler fileVer is null
        /// If localfileLastWriteTimeUtc and checsum is same as a filehandler version
        /// version is set to found version (not latest).
        /// Else version is set to error state (-1).
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="found">HAs max one item</param>
        /// <returns></returns>
        static internal File IsVersion(FileInfo fi, File[] versions)
        {
            // Returns the first revision whose Checksum attribute equals the local MD5, whose
            // lastModified is within one second of the file's write time, and whose original size
            // equals the file length. Returns null when none matches or the file is missing.
            // Refresh makes sure existence and times reflect the disk now rather than when the
            // FileInfo was created.
            fi.Refresh();
            if (fi.Exists)
            {
                string controlValue = LocalFile.GetCheckSumMD5(fi);
                foreach (File f in versions)
                {
                    string checksum = GetAttribute(f, "Checksum");
                    if (checksum == controlValue)
                    {
                        TimeSpan ts = fi.LastWriteTimeUtc - f.lastModified.Value;
                        if (Math.Abs(ts.TotalSeconds) < 1 && fi.Length == OriginalSize(f))
                        {
                            return f;
                        }
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Checks a local file in: an existing path gets a new revision in its group, and a new
        /// path becomes a new group. Errors, including exceptions, are returned in errorMsg rather
        /// than thrown, and the returned row can be non-null while errorMsg is set, so callers must
        /// check errorMsg.
        /// </summary>
        public DBFilesDS.FilesRow Submit(string file, DBFilesDS ds, string comment, bool keepOpenForEdit, bool mustBeInEditMode, out string errorMsg)
        {
            errorMsg = ""; ;
            DBFilesDS.FilesRow filerow = null;
            try
            {
                FileInfo fi = new FileInfo(file);
                if (!fi.Exists)
                {
                    errorMsg = "File not found: " + fi.FullName;
                }
                else
                {
                    Guid fileOID, fileGroup;
                    string relPath = LocalFile.GetRelativePath(fi, _localRoot, true);
                    filerow = QueryFile(relPath, ds);
                    if (filerow != null)
                    {
                        // With mustBeInEditMode set, a file the user has not opened for edit is
                        // skipped with a message and nothing is uploaded.
                        if (mustBeInEditMode && !filerow.IsEdit(_userName))
                        {
                            errorMsg = "Skip file not opened for edit: '" + file + "'. ";
                        }
                        else
                        {
                            fileGroup = filerow.GroupOID;
                            File newVersion = _Submit(fi.FullName, comment, fileGroup);
                            // After the check-in, the current user is removed from the row's
                            // editor list; only the data set row is changed here.
                            filerow.Editors = filerow.OtherEditors(_userName);
                            UpdateDataSetWithVersion(filerow, newVersion);
                        }
                    }
                    else
                    {
                        _AddNew(fi.FullName, comment, out fileOID, out fileGroup);
                        // The row is built by querying the database again, which also shows that
                        // the new revision can be found by its path.
                        filerow = QueryFile(relPath, ds);
                        if (filerow == null)
                        {
                            errorMsg = "Failed to verify that file is added to database: '" + file + "'. ";
                        }
                    }

                    // Update status and locks
                    if (filerow != null && errorMsg == "")
                    {
                        if (keepOpenForEdit)
                        {
                            // keepOpenForEdit reopens the file for the user straight away, which
                            // also clears read-only; otherwise the file is marked read-only unless
                            // that is disabled.
                            filerow.Editors = OpenForEdit(filerow.GroupOID);
                        }
                        else
                        {
                            if (!_skipReadOnly)
                            {
                                fi.IsReadOnly = true;
                            }
                        }
                        // Recomputes Status and StatusInfo from the refreshed row; isOffline is
                        // false because the database was just reached.
                        UpdateFileStatus(filerow, fi, false, _clientFacade.UserInfo.UserName);
                    }
                }
            }
            catch (Exception err)
            {
                errorMsg = "Failed to add '" + file + "'. " + err.Message;
            }
            return filerow;
        }

        /// <summary>
        /// Add a new version to existing file
        /// </summary>
        /// <param name="file"></param>
        /// <param name="comment"></param>
        private File _Submit(string file, string comment, Guid fileGroupOID)
        {
            // Builds the metadata and blob for the file and checks them in as a new revision of
            // fileGroupOID, passing _userName to CheckIn. Throws if the file no longer exists.
            FileInfo fi = new FileInfo(file);
            if (!fi.Exists)
            {
                throw new FileNotFoundException("File not found.", file);
            }
            File fileData = MakeFileDataForFile(fi, _localRoot, _fileType); ;
            fileData.group = fileGroupOID;
            byte[] blob;
            string checksum;
            long origSize, compSize;
            CompressionType compType = MakeBlobOfFile(file, out blob, out checksum, out origSize, out compSize);
            // CompressionType is written only for compressed blobs; readers treat a missing value
            // as uncompressed.
            if (compType != CompressionType.None)
            {
                AddAttribute(ref fileData, "CompressionType", compType.ToString());
            }

            AddAttribute(ref fileData, "OriginalSize", origSize.ToString());
            AddAttribute(ref fileData, "Checksum", checksum);
            AddAttribute(ref fileData, "Client", _clientFacade.UserInfo.UserName);
            if (comment != null && comment != "")
            {
                AddComment(ref fileData, comment);
            }
            File retFile = _clientFacade.CheckIn(blob, fileData, _userName);
            return retFile;
        }

        /// <summary>
        /// Will add a file to filehandler, 
        /// if it fails an exception is thrown
        /// If OK fileOID is set to the File guid, and 
        /// fileGroupOID is the File group guid
        /// 
        /// The file is not checked out, or locked against any changes.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="comment"></param>
        /// <param name="fileOID"></param>
        /// <param name="fileGroupOID"></param>
        private void _AddNew(string fileName, string comment, out Guid fileOID, out Guid fileGroupOID)
        {
            // Creates the first revision of a new group with AddFileRevision, then makes sure the
            // path belongs to a single group.
            fileOID = Guid.Empty;
            fileGroupOID = Guid.Empty;
            FileInfo fi = new FileInfo(fileName);
            if (!fi.Exists)
            {
                throw new FileNotFoundException("File not found.", fileName);
            }
            File fileData = MakeFileDataForFile(fi, _localRoot, _fileType);
            byte[] blob;
            string checksum;
            long origSize, compSize;
            CompressionType compType = MakeBlobOfFile(fileName, out blob, out checksum, out origSize, out compSize);
            if (compType != CompressionType.None)
            {
                AddAttribute(ref fileData, "CompressionType", compType.ToString());
            }
            AddAttribute(ref fileData, "Checksum", checksum);
            AddAttribute(ref fileData, "OriginalSize", origSize.ToString());
            AddAttribute(ref fileData, "Client", _clientFacade.UserInfo.UserName);
            if (comment != null && comment != "")
            {
                AddComment(ref fileData, comment);
            }
            File retFile = _clientFacade.AddFileRevision(blob, fileData);
            fileGroupOID = retFile.group;
            // Queries the exact path again, both to confirm the upload and to detect another
            // client adding the same path at the same time.
            File[] filesMatchingPath = QueryFiles(retFile.path, false);
            if (filesMatchingPath == null || filesMatchingPath.Length == 0)
            {
                throw new ApplicationException("Failed to confirm that file is added to database.");
            }
            // If several entries share the path and any other one was created earlier than ours,
            // our new group is deleted and an exception is thrown, so the earliest upload keeps
            // the path; the two messages differ only in whether the delete succeeded. If ours is
            // the earliest, it is kept.
            if (filesMatchingPath.Length > 1)
            {
                foreach(File f in filesMatchingPath)
                {
                    if (f.guid != retFile.guid)
                    {
                        if (f.created < retFile.created)
                        {
                            if (!DeleteFile(retFile.group, _clientFacade))
                            {
                                throw new ApplicationException("File path already exist in database. File path is no longer unique. '" + retFile.path + "'. ");
                            }
                            else
                            {
                                throw new ApplicationException("File path already exist in database. Your version was not saved. '" + retFile.path + "'. ");
                            }
                        }
                    }
                }
            }
            fileOID = retFile.guid;
        }
        /// <summary>
        /// Check out file and add userClient to
        /// </summary>
        /// <param name="file"></param>
        /// <param name="fileGroupOID"></param>
        public string OpenForEdit(Guid groupOID)
        {
            // Adds the current user to the CheckedOutBy list kept on revision 1 and saves it with
            // UpdateFileData. The list is semicolon-separated, so '' becomes 'u' and 'a' becomes
            // 'a;u'; nothing is saved when the user is already listed. Returns the resulting list,
            // or '' when the group has no revision 1.
            string retEditors = "";
            File fileQuery = new File();
            fileQuery.group = groupOID;
            File file = _clientFacade.GetFileRevision(fileQuery, 1);
            if (file != null)
            {
                retEditors = GetAttribute(file, "CheckedOutBy");
                if (retEditors == "")
                {
                    retEditors = _userName;
                    AddAttribute(ref file, "CheckedOutBy", retEditors);
                    _clientFacade.UpdateFileData(file);
                }
                else
                {
                    if (!retEditors.Contains(_userName))
                    {
                        retEditors = retEditors + ";" + _userName;
                        AddAttribute(ref file, "CheckedOutBy", retEditors);
                        _clientFacade.UpdateFileData(file);
                    }
                }
                // Make writeable
                if (_localRoot != "" && file != null)
                {
                    string localFileName = Path.Combine(_localRoot, file.path);
                    if (IsInsideFolder(localFileName, _localRoot))
                    {
                        LocalFile.ClearReadOnly(localFileName);
                    }
                }
            }
            return retEditors;
        }


        /// <summary>
        /// Check out file and add userClient to
        /// </summary>
        /// <param name="file"></param>
        /// <param name="fileGroupOID"></param>
        public string OpenForEdit(FileInfo fi,  bool downloadLatestIfNotExist)
        {
            // A file that is not in the database only needs to be made writable, and '' is
            // returned because no one holds it. A file known to the database but missing locally
            // is downloaded at its latest revision first when downloadLatestIfNotExist is set;
            // otherwise this throws.
            string err;
            string depotPath = LocalFile.GetRelativePath(fi, _localRoot, true);
            File[] files = QueryFiles(depotPath, false);
            if (files.Length <= 0)
            {
                if (fi.Exists && fi.IsReadOnly)
                {
                    fi.IsReadOnly = false;
                }
                return "";
            }
            Guid groupOID = files[0].group;
            if (!fi.Exists)
            {
                if (downloadLatestIfNotExist)
                {
                    SyncToRevision(groupOID, 0, false, out err);
                }
                else
                {
                    throw new FileNotFoundException("File do not exist.", fi.FullName);
                }
            }
            return OpenForEdit(groupOID);
        }
        /// <summary>
        /// Undoes this user's checkout on the server and marks the local file read-only unless that
        /// is disabled; the local content is not reset to a database revision.
        /// </summary>
        public void CancelEdit(Guid fileGroupOID, FileInfo localFile)
        {
            _clientFacade.UndoCheckOut(fileGroupOID, _userName);
            if (!_skipReadOnly)
            {
                localFile.IsReadOnly = true;
            }
        }

        /// <summary>
        /// Deletes a all the versions of a file indentified by fileGroupOID
        /// Returns true is delete was sucessfull an no files was in editmode
        /// </summary>
        /// <param name="fileGroupOID"></param>
        /// <returns></returns>
        public bool DeleteFile(Guid fileGroupOID)
        {
            // Removes every revision of the group. The static overload lets _AddNew use it with
            // any IFileHandler.
            return DeleteFile(fileGroupOID, _clientFacade);
        }
        static public bool DeleteFile(Guid fileGroupOID, IFileHandler clientFacade)
        {
            return clientFacade.DeleteAllFileRevisions(fileGroupOID);
        }

        /// <summary>
        /// Delete a revision indentiified by file Guid, This guid is not equal to fileGroupOID
        /// which is used for deleting all revisions. (C_OID differs, whereas groupOID are unique
        /// for all revisions in a file revision chain)
        /// </summary>
        /// <param name="fileOID"></param>
        /// <returns></returns>
        public bool DeleteRevision(Guid fileOID)
        {
            // Revision 1 is refused because it holds the CheckedOutBy list; any other revision is
            // deleted by its own GUID.
            File file = _clientFacade.GetFile(fileOID);
            if (file.versionNumber == 1)
            {
                throw new ApplicationException("File Version 1 can't be deleted as it contain CheckOut information.");
            }
            else
            {
                return _clientFacade.DeleteFile(fileOID);
            }
        }
        /// <summary>
        /// Reads the CheckedOutBy value of revision 1 from metadata that was already fetched, so no
        /// extra query is made; returns '' if the group has no revision 1.
        /// </summary>
        static private string GetEditorsFromAttribute(File[] fileGroup)
        {
            foreach( File f in fileGroup)
            {
                if( f.versionNumber == 1)
                {
                    string editors = GetAttribute(f, "CheckedOutBy");
                    return editors;
                }
            }
            return "";
        }

        /// <summary>
        /// Asks the server for the checkout status and discards the isCheckedOut flag.
        /// </summary>
        [Obsolete("This method do query to database. Use GetEditorsFromAttribute when possible", false)]
        public string GetEditors(Guid fileGroupOID)
        {
            string editors;
            bool isCheckedOut;
            _clientFacade.GetCheckOutStatus(fileGroupOID, out isCheckedOut, out editors);
            return editors;
        }

        /// <summary>
        /// Adds a Comment revision. If Comment exist is is overwritten
        /// </summary>
        /// <param name="fileData"></param>
        /// <param name="comment"></param>
        private static void AddComment(ref File fileData, string comment)
        {
            AddAttribute(ref fileData, "Comment", comment);
        }

        /// <summary>
        /// Add attribte, if attribute already exist it is overwritten 
        /// </summary>
        /// <param name="fileData"></param>
        /// <param name="attributeKey"></param>
        /// <param name="value"></param>
        static private void AddAttribute(ref File fileData, string attributeKey, string value)
        {
            // Overwrites the value of an existing key in place. Otherwise the array is copied into
            // one that is one element longer and the new attribute is appended, so two attributes
            // become three; a null array becomes a one-element array.
            int oldNrAttr = 0;
            if (fileData.attributes != null)
            {
                foreach (FileAttribute fa in fileData.attributes)
                {
                    if (fa.type == attributeKey)
                    {
                        fa.value = value;
                        return;
                    }
                }
                oldNrAttr = fileData.attributes.Length;
            }
            FileAttribute[] attr = new FileAttribute[oldNrAttr + 1];
            int i = 0;
            for (; i < oldNrAttr; i++)
            {
                attr[i] = fileData.attributes[i];
            }
            FileAttribute newAttr = new FileAttribute();
            newAttr.type = attributeKey;
            newAttr.value = value;
            attr[i] = newAttr;

            fileData.attributes = attr;
        }
        /// <summary>
        /// The first matching attribute wins. A missing attribute returns '', which callers treat
        /// as not set; for example, OriginalSize then falls back to the blob size.
        /// </summary>
        public static string GetAttribute(File file, string attrType)
        {
            FileAttribute[] attributes = file.attributes;
            foreach (FileAttribute attr in attributes)
            {
                if (attr.type == attrType)
                {
                    return attr.value;
                }
            }
            return "";
        }

        /// <summary>
        /// Derives a row's Status and StatusInfo from its database link, the local file and the
        /// editor list. A row without a group GUID is treated as not stored in the database, and in
        /// that case offline mode looks only at the local file.
        /// </summary>
        internal static void UpdateFileStatus(DBFilesDS.FilesRow file, FileInfo fi, bool isOffline, string userName)
        {
            string prefix = "";
            if (file == null)
            {
                return;
            }
            if (file.IsGroupOIDNull() || file.GroupOID == Guid.Empty)
            {
                // Not in database
                if (!isOffline)
                {
                    if (fi.Exists)
                    {
                        file.StatusInfo = "Local file.";
                        file.Status = (int)FileStatus.LocalOnly;
                    }
                    else
                    {
                        file.StatusInfo = "Missing file";
                        file.Status = (int)FileStatus.Missing;
                    }
                }
                else
                {
                    if (fi.Exists)
                    {
                        // Offline, a read-only copy is shown as held and a writable one as edited
                        // offline.
                        file.StatusInfo = fi.IsReadOnly ? "Offline, read only" : "Offline, writeable.";
                        file.Status = (int)(fi.IsReadOnly ? FileStatus.HaveOffline : FileStatus.EditOffline);
                    }
                    else
                    {
                        file.StatusInfo = "Unavailable when offline.";
                        file.Status = (int)FileStatus.Missing;
                    }
                }
                return;
            }
            // The file is in the database but not on disk. The user's own name is removed from
            // Editors first, so the _E variant means someone else holds the file.
            if (!fi.Exists)
            {
                file.StatusInfo = "Available from database.";
                if (file.IsEdit(userName))
                {
                    file.Editors = file.OtherEditors(userName);
                }
                file.Status = (int)(file.Editors.Length > 0 ? FileStatus.NoHave_E : FileStatus.NoHave);
                return;
            }

            // local is the highest revision that matches the disk file by write time within one
            // second and original size; max is the highest revision overall. With revisions 1 to 3
            // and a file matching revision 2, local is 2 and max is 3, giving HaveOld and 'Got
            // ver. 2 of 3.'. Unlike IsVersion, no checksum is compared here.
            bool editedByOthers = file.IsEditByOthers(userName);
            int max = 0; int local = 0;
            foreach (DBFilesDS.VersionsRow f in file.GetVersionsRows())
            {
                TimeSpan diff = fi.LastWriteTimeUtc - f.Modified_UTC;
                if (Math.Abs(diff.TotalSeconds) < 1 && fi.Length == f.Size)
                {
                    if (local < f.Version)
                    {
                        local = f.Version;
                    }
                }
                if (max < f.Version)
                {
                    max = f.Version;
                }
            }

            FileStatus status;
            if (!file.IsEdit(userName))
            {
                prefix = "Got ver. " + local + " of " + max + ".";
                // max 0 means the row has no Versions rows, so the file counts as local only.
                if (max == 0)
                {
                    status = FileStatus.LocalOnly;
                }
                else if (local == 0) // Copy in database do not concist of the local file
                {
                    status = editedByOthers ? FileStatus.HaveUnknown_E : FileStatus.HaveUnknown;
                    prefix = "Got unknown version. " + max + " available.";
                }
                else if (local == max)
                {
                    status = editedByOthers ? FileStatus.HaveLatest_E : FileStatus.HaveLatest;
                }
                else
                {
                    status = editedByOthers ? FileStatus.HaveOld_E : FileStatus.HaveOld;
                }
            }
            // File in editmode
            else
            {
                // The edit branch uses the same cases as the read branch and only chooses
                // different statuses; each _E variant marks a file that other editors also hold.
                prefix = "Have ver. " + local + " of " + max + ".";
                if (max == 0)
                {
                    status = FileStatus.EditNew;
                }
                else if (local == 0)
                {
                    status = editedByOthers ? FileStatus.EditUnknown_E : FileStatus.EditUnknown;
                    prefix = "Have modified";
                }
                else if (local == max)
                {
                    status = editedByOthers ? FileStatus.EditLatest_E : FileStatus.EditLatest;
                }
                else
                {
                    status = editedByOthers ? FileStatus.EditOld_E : FileStatus.EditOld;
                }
            }
            file.StatusInfo = prefix;
            file.Status = (int)status;
        }

        /// <summary>
        /// Adds or refreshes the Versions row for one revision, found by its GUID, under filerow;
        /// the data set is reached through the row's table. A null row is ignored.
        /// </summary>
        internal static void UpdateDataSetWithVersion(DBFilesDS.FilesRow filerow, File fileVer)
        {
            if (filerow == null)
            {
                return;
            }
            DBFilesDS ds = (DBFilesDS)filerow.Table.DataSet;
            string comment = GetAttribute(fileVer, "Comment");
            string checksum = GetAttribute(fileVer, "Checksum");
            string comp = GetAttribute(fileVer, "CompressionType");
            string client = GetAttribute(fileVer, "Client");

            DBFilesDS.VersionsRow newv = ds.Versions.GetVersion(fileVer.guid);
            if (newv == null)
            {
                ds.Versions.AddVersionsRow(
                    fileVer.versionNumber, comment, fileVer.guid, filerow,
                                             fileVer.lastModified.Value, fileVer.created.Value,
                                             client, OriginalSize(fileVer), checksum, comp,
                                             fileVer.size);
            }
            else  // When version was not set correctly when adding file revision.
            {
                newv.Version = fileVer.versionNumber;
                newv.Comment = comment;
                newv.Modified_UTC = fileVer.lastModified.Value;
                newv.SavedInDB_UTC = fileVer.created.Value;
                newv.SavedBy =  client;
                newv.Size = OriginalSize(fileVer);
                newv.Checksum = checksum;
                newv.Compression = comp;
                newv.BlobSize = fileVer.size;
            }
        }
        /// <summary>
        /// All entries must belong to one file group
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="file"></param>
        static private DBFilesDS.FilesRow UpdateDataSet(DBFilesDS ds, File[] files)
        {
            // Reuses the row with the same path or adds a new one, then copies the name, the
            // editors from revision 1 and the group GUID, and adds or updates one Versions row per
            // revision. Editors become '' when revision 1 is not among the files.
            Debug.Assert(files.Length > 0, "UpdateDataSet: To few files should not happen.");
            // Create the file
            DBFilesDS.FilesRow filerow = ds.Files.GetFileByPath(files[0].path);
            if (filerow == null)
            {
                filerow = ds.Files.NewFilesRow();
                ds.Files.AddFilesRow(filerow);
            }
            filerow.Path = files[0].path;
            filerow.FileName = files[0].name;
            File hdr = null;
            foreach (File f in files)
            {
                // Only entries up to revision 1 are checked, because the loop stops there.
                Trace.Assert(files[0].group == f.group, "UpdateDataSet could only handle one file group.");
                if (f.versionNumber == 1)
                {
                    hdr = f;
                    break;
                }
            }
            if (hdr != null)
            {
                filerow.Editors = GetAttribute(hdr, "CheckedOutBy");
            }
            else
            {
                filerow.Editors = "";
            }
            filerow.GroupOID = files[0].group;
            // Add Versions.
            foreach (File file in files)
            {
                UpdateDataSetWithVersion(filerow, file);
            }
            return filerow;
        }
        /// <summary>
        /// Adds a row for a file that exists only locally. Guid.Empty as the group makes
        /// UpdateFileStatus treat it as not in the database, and one placeholder version 0 with
        /// minimum dates and size 0 is attached.
        /// </summary>
        private DBFilesDS.FilesRow UpdateDataSetWithNewLocalFile(DBFilesDS ds, string file)
        {
            DBFilesDS.FilesRow filerow = null;
            if (filerow == null)
            {
                filerow = ds.Files.NewFilesRow();
                ds.Files.AddFilesRow(filerow);
            }
            filerow.Path = file;
            filerow.FileName = file;
            filerow.Editors = "";
            filerow.GroupOID = Guid.Empty;
            DBFilesDS.VersionsRow versionRow = null;
            if (versionRow == null)
            {
                ds.Versions.AddVersionsRow(0, "", Guid.Empty, filerow,
                                           DateTime.MinValue,
                                           DateTime.MinValue,
                                           "?",
                                           0,
                                           "",
                                           CompressionType.None.ToString(),
                                           0
                                          );
            }
            return filerow;
        }

        /// <summary>
        /// Compares full paths, so '..' segments are resolved first, and ignores case. The trailing
        /// separator stops a sibling such as C:\root2\x from counting as inside C:\root; the root
        /// folder itself does not count either.
        /// </summary>
        private static bool IsInsideFolder(string path, string baseFolder)
        {
            string root = Path.GetFullPath(baseFolder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Writes two uppercase hex digits per byte, so a 16-byte MD5 hash becomes a 32-character
        /// string.
        /// </summary>
        static private string ByteArrayToString(byte[] arrInput)
        {
            int i;
            StringBuilder sOutput = new StringBuilder(arrInput.Length);
            for (i = 0; i < arrInput.Length; i++)
            {
                sOutput.Append(arrInput[i].ToString("X2"));
            }
            return sOutput.ToString();

        }

        /// <summary>
        /// Produces the same output as ReplaceWildcardsDSSelect.
        /// </summary>
        [Obsolete("Use 'ReplaceWildcardsSQL' or 'ReplaceWildcardsDSSelect' instead", false)]
        public static string SqlReplaceWildcards(string pathFilter)
        {
            StringBuilder querytext = new StringBuilder();
            foreach (Char c in pathFilter)
            {
                switch (c)
                {
                    case '[':
                        querytext.Append("[[]");
                        break;
                    case ']':
                        querytext.Append("]");
                        break;
                    case '_':
                        querytext.Append("[_]");
                        break;
                    case '%':
                        querytext.Append("[%]");
                        break;
                    case '\'':
                        querytext.Append("''");
                        break;
                    default:
                        querytext.Append(c);
                        break;
                }
            }
            return querytext.ToString();
        }

        /// <summary>
        /// Escapes LIKE pattern characters so they match literally: '[' becomes '[[]', '_' becomes
        /// '[_]', '%' becomes '[%]', a single quote is doubled, and ']' is copied unchanged. For
        /// example, A_1's becomes A[_]1''s.
        /// </summary>
        public static string ReplaceWildcardsDSSelect(string pathFilter)
        {
            StringBuilder querytext = new StringBuilder();
            foreach (Char c in pathFilter)
            {
                switch (c)
                {
                    case '[':
                        querytext.Append("[[]");
                        break;
                    case ']':
                        querytext.Append("]");
                        break;
                    case '_':
                        querytext.Append("[_]");
                        break;
                    case '%':
                        querytext.Append("[%]");
                        break;
                    case '\'':
                        querytext.Append("''");
                        break;
                    default:
                        querytext.Append(c);
                        break;
                }
            }
            return querytext.ToString();
        }

        /// <summary>
        /// Uses the same bracket escaping but leaves quotes as they are; V1\x_%.xml becomes
        /// V1\x[_][%].xml.
        /// </summary>
        public static string ReplaceWildcardsSQL(string pathFilter)
        {
            StringBuilder querytext = new StringBuilder();
            foreach (Char c in pathFilter)
            {
                switch (c)
                {
                    case '[':
                        querytext.Append("[[]");
                        break;
                    case ']':
                        querytext.Append("]");
                        break;
                    case '_':
                        querytext.Append("[_]");
                        break;
                    case '%':
                        querytext.Append("[%]");
                        break;
                    default:
                        querytext.Append(c);
                        break;
                }
            }
            return querytext.ToString();
        }

        public static bool UseFileHandler()
        {
            // Each of these flags is true only for the text 'true' in any letter case; a missing
            // key or any other text gives false.
            string val = GetStringValueFromConfig("UseFileHandler", "false");
            return val.ToLower() == "true";
        }
        public static bool SkipMarkReadOnly()
        {
            string val = GetStringValueFromConfig("FHH_SkipMarkReadOnly", "false");
            return val.ToLower() == "true";
        }
        public static bool FHH_AllowDeleteFiles()
        {
            string val = GetStringValueFromConfig("FHH_AllowDeleteFiles", "false");
            return val.ToLower() == "true";
        }
        /// <summary>
        /// Looks in the app settings first, using a sentinel default so that an empty value still
        /// counts as set. Failing that, it opens the .config of the explorer executable next to
        /// this assembly, or of one at two fixed paths on C:, and reads the key there. Any
        /// exception in this fallback is swallowed and defaultValue is returned.
        /// </summary>
        public static string GetStringValueFromConfig(string key, string defaultValue)
        {
            string val = BxContext.GetStringValueFromAppSettings(key, " not defined ");
            if (val != " not defined ")
            {
                return val;
            }

            try
            {
                Assembly assem = Assembly.GetExecutingAssembly();
                FileInfo assemFi = new FileInfo(assem.Location);
                FileInfo f = new FileInfo(Path.Combine(assemFi.DirectoryName, "GALDALOR.BRIX.Explorer.exe"));
                if (!f.Exists)
                {
                    // Try to find FileHandler config file in the root directory.
                    f = new FileInfo("c:\\GALDALOR.BRIX.Explorer.exe");
                    if (!f.Exists)
                    {
                        f = new FileInfo("c:\\GALDALOR.BRIX2.Explorer.exe");
                    }
                }

                if (f.Exists)
                {
                    System.Configuration.Configuration config = System.Configuration.ConfigurationManager.OpenExeConfiguration(f.FullName);
                    System.Configuration.KeyValueConfigurationCollection settings = config.AppSettings.Settings;
                    if (settings[key] != null)
                    {
                        return settings[key].Value;
                    }
                }
            }
            catch
            {
            }
            return defaultValue;
        }

        /// <summary>
        /// Removes user from a semicolon-separated list and tidies the separators: removing 'u'
        /// from 'a;u;b' gives 'a;;b' and then 'a;b', while 'u;a' gives ';a', which is trimmed to
        /// 'a'. Null editors give '', and an empty user returns the list unchanged.
        /// </summary>
        public static string GetOtherEditors(string editors, string user)
        {
            if (editors == null)
            {
                return "";
            }
            if (user == null || user == "")
            {
                return editors;
            }
            editors = editors.Replace(user, "");
            editors = editors.Trim(new char[] { ' ', ';' });
            editors = editors.Replace(";;", ";");
            return editors;
        }
        /// <summary>
        /// Read-only view of _skipReadOnly.
        /// </summary>
        public bool SkipReadOnlyFunction
        {
            get { return _skipReadOnly; }
        }
    }
}
