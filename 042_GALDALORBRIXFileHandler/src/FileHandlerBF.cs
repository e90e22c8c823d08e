/*
 * Stores files and their metadata in a database, keeping the content either as a blob in a
 * contents table or as a file on a file server, and manages the items, attributes, types and
 * thumbnails linked to those files. Every public operation reaches the database through the data
 * facade that the DataFacade property creates on first use; that facade is loaded by reflection
 * according to the configured provider and is then kept for the life of the instance. Most write
 * operations follow one pattern: load a typed DSFileHandler dataset, change, add or delete rows in
 * it, then commit it through the facade between StartTransaction and CommitTransaction, with
 * RollbackTransaction on failure. Revisions are files that share a group Guid and carry increasing
 * version numbers. Check-out state is kept as a semicolon-separated list of user names in an
 * attribute of type CheckedOutBy. File-server reads and writes can run under an impersonated
 * Windows account when the Impersonate setting is on.
 */
namespace GALDALOR.BRIX.FileHandler
{
    #region using

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Security.Principal;
    using System.Text;
    using GALDALOR.BRIX.Basis;
    using GALDALOR.BRIX.FileHandler.DA;
    using log4net;

    #endregion using

    /// <summary>
    /// Provides methods that all should be provided by a file handler.
    /// </summary>
    public class FileHandlerBF : BusinessFacadeBase, IFileHandler
    {

        /// <summary>
        /// Win32 LogonUser from advapi32. SetLastError is set so that Impersonate can read the
        /// failure code through Marshal.GetLastWin32Error when the call returns false; on success
        /// the logon token is written into phToken.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword, int dwLogonType, int dwLogonProvider, ref IntPtr phToken);

        /// <summary>
        /// GetFiles and SearchFiles replace each comma inside an attribute value with this sequence
        /// before joining the values with commas. The list can then be split on commas without
        /// splitting a value: the values "a,b" and "c" are sent as "a/c/b,c".
        /// </summary>
        private const string CommaEscapeCharacter = "/c/";
        /// <summary>
        /// Logon type that Impersonate passes to LogonUser.
        /// </summary>
        private const int LOGON32_LOGON_INTERACTIVE = 2;
        private const int LOGON32_LOGON_NETWORK = 3;
        private const int LOGON32_LOGON_BATCH = 4;
        private const int LOGON32_LOGON_SERVICE = 5;
        /// <summary>
        /// Logon provider that Impersonate passes to LogonUser.
        /// </summary>
        private const int LOGON32_PROVIDER_DEFAULT = 0;
        private const int LOGON32_PROVIDER_WINNT40 = 2;
        private const int LOGON32_PROVIDER_WINNT50 = 3;
        /// <summary>
        /// Prefix for exception messages, giving texts such as "FileHandlerBF:GetFile(Guid): ...".
        /// </summary>
        private string className = "FileHandlerBF";
        /// <summary>
        /// Set only by the constructor that takes a connection string and a provider; null means
        /// DataFacade reads the value from configuration. The manual connection string is used only
        /// when there is no OfflineSession; with an offline session the connection string is always
        /// looked up by name.
        /// </summary>
        private string _manuallySetConnectionString = null;
        private string _manuallySetDbProvider = null;
        /// <summary>
        /// Every constructor sets this to true. While it is false, DataFacade creates nothing and
        /// returns null.
        /// </summary>
        private bool intitiateDataFacade = false;
        /// <summary>
        /// Copied onto the data facade only at the moment the facade is created. Changing the
        /// property after the first DataFacade access does not reach a facade that already exists.
        /// </summary>
        private bool recordOfflineTransaction = true;
        /// <summary>
        /// Unspecified marks "not read yet". The StorageMethod getter fills this from app settings
        /// on first access and keeps the value for the life of the instance.
        /// </summary>
        private enumStorageMethod _storageMethod = enumStorageMethod.Unspecified;
        /// <summary>
        /// Null until the first DataFacade access creates it; after that the same instance serves
        /// every call.
        /// </summary>
        private IFileHandlerDF fileHandlerDF = null;

        /// <summary>
        /// Whether or not to record all transaction sent to the data access layer to the offline log.
        /// If this is set to true and the application is running offline, the feature which
        /// recorded the transaction will be played back when the application starts up
        /// with a working connection.
        /// </summary>
        public bool RecordOfflineTransaction
        {
            get { return recordOfflineTransaction; }
            set { recordOfflineTransaction = value; }
        }

        /// <summary>
        /// By what method should the files be stored.
        /// </summary>
        public enumStorageMethod StorageMethod
        {
            get
            {
                // The setting is read only once per instance, so a configuration change affects
                // only instances created after it.
                if (_storageMethod == enumStorageMethod.Unspecified)
                {
                    // When the app setting is absent, BLOB is the storage method.
                    _storageMethod = (enumStorageMethod)BxContext.GetEnumValueFromAppSettings("GALDALOR.BRIX.FileHandler.StorageMethod", typeof(enumStorageMethod), enumStorageMethod.BLOB);
                    // The assertion rejects the Sharepoint storage method as soon as it is loaded,
                    // before any operation can use it.
                    BxAssert.ArgExpression(_storageMethod != enumStorageMethod.Sharepoint, "StorageMethod", "Storing files by using SharePoint is not (yet) impelemented.");
                }
                return _storageMethod;
            }
        }

        /// <summary>
        /// The data facade used to work with this component.
        /// </summary>
        public override DataFacadeBase DataFacade
        {
            get
            {
                // The facade is built at most once, and only after a constructor has set
                // intitiateDataFacade; later calls return the cached instance.
                if ((fileHandlerDF == null) && this.intitiateDataFacade)
                {
                    // An explicitly given provider takes precedence; otherwise the
                    // FileHandlerDBProvider app setting is used, and an empty string selects the
                    // default branch below.
                    string dbProvider = _manuallySetDbProvider;
                    if (dbProvider == null)
                        dbProvider = BxContext.GetStringValueFromAppSettings("FileHandlerDBProvider", string.Empty);

                    // Two parallel branches: without an offline session the connection string
                    // comes from the manual value or a named connection; with one, the named
                    // connection is looked up together with the session.
                    if (OfflineSession == null)
                    {
                        string connString = _manuallySetConnectionString;
                        
                        if (connString == null)
                        {
                            // The comparisons ignore case, so "mssql" and "MSSQL" select the same
                            // facade. An empty provider maps to the connection name "FileHandler",
                            // "MSSQL" to "FileHandlerMSSQL" and "Oracle" to "FileHandlerOracle".
                            // Any other value leaves connString null, and the exception below is
                            // thrown.
                            if (string.Compare(dbProvider, "", true) == 0)
                                connString = DataObjectUtility.GetConnectionString("FileHandler");
                            else if (string.Compare(dbProvider, "MSSQL", true) == 0)
                                connString = DataObjectUtility.GetConnectionString("FileHandlerMSSQL");
                            else if (string.Compare(dbProvider, "Oracle", true) == 0)
                                connString = DataObjectUtility.GetConnectionString("FileHandlerOracle");
                        }
                        
                        if (string.Compare(dbProvider, "", true) == 0)
                        {
                            // The facade assembly is loaded by name and the type is created by
                            // reflection with a (connection string, offline session) constructor.
                            // The cast uses as, so a type that does not implement IFileHandlerDF
                            // leaves fileHandlerDF null.
                            Assembly asmFileHandlerDF = Assembly.Load("GALDALOR.BRIX.FileHandler.SQLServerDataAccess22");
                            System.Type typFileHandlerDF = asmFileHandlerDF.GetType("GALDALOR.BRIX.FileHandler.DA.MSSQL.FileHandlerDF");
                            this.fileHandlerDF = Activator.CreateInstance(typFileHandlerDF, new object[] { connString, this.OfflineSession }) as IFileHandlerDF;
                        }
                        else if (string.Compare(dbProvider, "MSSQL", true) == 0)
                        {
                            Assembly asmFileHandlerDF = Assembly.Load("GALDALOR.BRIX.FileHandler.SQLServerDataAccess23");
                            System.Type typFileHandlerDF = asmFileHandlerDF.GetType("GALDALOR.BRIX.FileHandler.DA.MSSQL.FileHandlerMSSQLDF");
                            this.fileHandlerDF = Activator.CreateInstance(typFileHandlerDF, new object[] { connString, this.OfflineSession }) as IFileHandlerDF;
                        }
                        else if (string.Compare(dbProvider, "Oracle", true) == 0)
                        {
                            Assembly asmFileHandlerDF = Assembly.Load("GALDALOR.BRIX.FileHandler.OracleServerDataAccess");
                            System.Type typFileHandlerDF = asmFileHandlerDF.GetType("GALDALOR.BRIX.FileHandler.DA.Oracle.FileHandlerOracleDF");
                            // For the "Oracle" provider the facade constructor receives only the
                            // connection string, without the offline session.
                            this.fileHandlerDF = Activator.CreateInstance(typFileHandlerDF, new object[] { connString }) as IFileHandlerDF;
                        }

                        else
                        {
                            // Reached for any provider value other than empty, "MSSQL" or
                            // "Oracle".
                            throw new Exception("Failed to instantiate datafacade!");
                        }
                    }
                    else
                    {
                        // Mirrors the branch above, but the connection string is always fetched by
                        // name with the offline session, so a manually set connection string has
                        // no effect here.
                        if (string.Compare(dbProvider, "", true) == 0)
                        {
                            Assembly asmFileHandlerDF = Assembly.Load("GALDALOR.BRIX.FileHandler.SQLServerDataAccess22");
                            System.Type typFileHandlerDF = asmFileHandlerDF.GetType("GALDALOR.BRIX.FileHandler.DA.MSSQL.FileHandlerDF");
                            this.fileHandlerDF = Activator.CreateInstance(typFileHandlerDF, new object[] { DataObjectUtility.GetConnectionString("FileHandler", this.OfflineSession), this.OfflineSession }) as IFileHandlerDF;
                        }
                        else if (string.Compare(dbProvider, "MSSQL", true) == 0)
                        {
                            Assembly asmFileHandlerDF = Assembly.Load("GALDALOR.BRIX.FileHandler.SQLServerDataAccess23");
                            System.Type typFileHandlerDF = asmFileHandlerDF.GetType("GALDALOR.BRIX.FileHandler.DA.MSSQL.FileHandlerMSSQLDF");
                            this.fileHandlerDF = Activator.CreateInstance(typFileHandlerDF, new object[] { DataObjectUtility.GetConnectionString("FileHandlerMSSQL", this.OfflineSession), this.OfflineSession }) as IFileHandlerDF;
                        }
                        else if (string.Compare(dbProvider, "Oracle", true) == 0)
                        {
                            Assembly asmFileHandlerDF = Assembly.Load("GALDALOR.BRIX.FileHandler.OracleServerDataAccess");
                            System.Type typFileHandlerDF = asmFileHandlerDF.GetType("GALDALOR.BRIX.FileHandler.DA.Oracle.FileHandlerOracleDF");
                            // In this branch the connection string is looked up without the
                            // offline session, and the facade is built from the connection string
                            // alone.
                            this.fileHandlerDF = Activator.CreateInstance(typFileHandlerDF, new object[] { DataObjectUtility.GetConnectionString("FileHandlerOracle") }) as IFileHandlerDF;
                        }
                        else
                        {
                            throw new Exception("Failed to instantiate datafacade!");
                        }
                    }

                    // The base class initialises the newly created facade first; then the
                    // offline-recording flag is copied to it. Both steps run only once, when the
                    // facade is created.
                    this.InitialiseLateCreatedDataFacade(this.fileHandlerDF as DataFacadeBase);
                    fileHandlerDF.RecordOfflineTransaction = this.RecordOfflineTransaction;
                }
                // When intitiateDataFacade is false this returns null, and every
                // FileHandlerDataFacade call that follows would fail on it.
                return this.fileHandlerDF as DataFacadeBase;
            }
        }

        /// <summary>
        /// Typed access used by every operation in the class, so the first operation performed is
        /// the one that triggers creation of the facade.
        /// </summary>
        private IFileHandlerDF FileHandlerDataFacade
        {
            get 
            {
                return DataFacade as IFileHandlerDF; 
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="transactionwrapper"></param>
        /// <param name="offlineSession"></param>
        public FileHandlerBF(TransactionWrapper transactionwrapper, OfflineSession offlineSession)
            : base(transactionwrapper, offlineSession)
        {
            // Allows DataFacade to build the facade on first use; the same flag is set by the
            // other constructors.
            this.intitiateDataFacade = true;
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="userInfo"></param>
        /// <param name="offlineSession"></param>
        public FileHandlerBF(IUserInfo userInfo, OfflineSession offlineSession)
            : base(userInfo, offlineSession)
        {
            this.intitiateDataFacade = true;
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="userInfo"></param>
        public FileHandlerBF(IUserInfo userInfo)
            : base(userInfo, null)
        {
            this.intitiateDataFacade = true;
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="userInfo"></param>
        /// <param name="connectionString"></param>
        public FileHandlerBF(IUserInfo userInfo, string connectionString)
            : this(userInfo, connectionString, null)
        {
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="userInfo"></param>
        /// <param name="connectionString"></param>
        /// <param name="dbProvider"></param>
        public FileHandlerBF(IUserInfo userInfo, string connectionString, string dbProvider)
            : this(userInfo)
        {
            // These run after this(userInfo). Because the facade is created lazily, the values are
            // in place when DataFacade first reads them. A null dbProvider falls back to the app
            // setting.
            _manuallySetConnectionString = connectionString;
            _manuallySetDbProvider = dbProvider;
        }

        /// <summary>
        /// Retrieves a file with complete data.
        /// </summary>
        /// <param name="fileOID">The OID of the file to retrieve.</param>
        /// <returns>The data object</returns>
        public File GetFileData(Guid fileOID)
        {
            // Returns metadata only, with no content. When more than one row comes back, only the
            // first is mapped; when none comes back, the result is null rather than an exception.
            BxAssert.ArgGuidNotEmpty(fileOID, "fileOID");
            DSFileHandler ds = FileHandlerDataFacade.GetFileData(fileOID);
            if (ds.CFileSystemObjectTable.Count > 0)
            {
                DSFileHandler.CFileSystemObject dsObj = ds.CFileSystemObjectTable[0];
                return FileMapper.GetFile(dsObj);
            }
            else
                return null;
        }

        /// <summary>
        /// Retrieves the file with file contents as byte array.
        /// If the file could not be found null will be returned.
        /// </summary>
        /// <param name="fileOID"></param>
        /// <returns></returns>
        public File GetFile(Guid fileOID)
        {
            string method = className + ":GetFile(Guid): ";

            BxAssert.ArgGuidNotEmpty(fileOID, "fileOID");

            File file = null;
            // The facade returns the metadata row and, for blob-stored files, the contents row in
            // one dataset.
            DSFileHandler ds = FileHandlerDataFacade.GetFile(fileOID);

            // No metadata row means no such file, and null is returned before any content is
            // loaded.
            if (ds.CFileSystemObjectTable.Count > 0)
            {
                DSFileHandler.CFileSystemObject dsObj = ds.CFileSystemObjectTable[0];
                file = FileMapper.GetFile(dsObj);
            }
            else
                return null;

            // A contents row supplies the bytes directly. Without one, the bytes are read from the
            // file server path built from the metadata.
            if (ds.CFileContentsTable.Rows.Count > 0)
            {
                DSFileHandler.CFileContents dsFileContents = ds.CFileContentsTable[0];
                file.content = dsFileContents.mBlob;
            }
            else
            {
                // Example: serverName "\\srv\share", path "docs", name "report" and fileExtension
                // "pdf" give "\\srv\share\docs\report.pdf".
                string fullFile = Path.Combine(file.serverName, Path.Combine(file.path, file.name)) + "." + file.fileExtension;
                WindowsImpersonationContext impersonatedUser = null;
                FileStream fs = null;
                try
                {
                    // Impersonation starts before any disk access and is undone in the finally
                    // block, after the stream has been closed.
                    ImpersonateIf(ref impersonatedUser);
                    if (System.IO.File.Exists(fullFile))
                    {
                        FileInfo fi = new System.IO.FileInfo(fullFile);
                        // FileShare.None opens the file exclusively, so the open fails while
                        // another process holds it.
                        fs = fi.Open(FileMode.Open, FileAccess.Read, FileShare.None);
                        byte[] buffer = new byte[fs.Length];

                        // The whole file is read with one Read call into a buffer the size of the
                        // stream. A short read is reported as an IOException instead of being
                        // retried.
                        int bytesRead = fs.Read(buffer, 0, (int)fs.Length);
                        if (bytesRead != fs.Length)
                            throw new IOException("Could not read the file " + fullFile + " correctly. The file has size " +
                                "" + fs.Length + "; read " + bytesRead + " bytes.");

                        file.content = buffer;
                    }
                    else
                    {
                        // This exception is caught by the handler just below and wrapped again, so
                        // callers receive the "Error while getting file" message with this one as
                        // InnerException.
                        throw new Exception(method + "The file " + file.name + " does not exist on " + file.serverName + @"\" + file.path + ".");
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(method + "Error while getting file " + fullFile + ".", ex);
                }
                finally
                {
                    // The stream is closed before impersonation is undone, so the handle is
                    // released under the same identity that opened it.
                    if (fs != null)
                        fs.Close();

                    if (impersonatedUser != null)
                        impersonatedUser.Undo();
                }
            }

            return file;
        }

        /// <summary>
        /// Two ways of finding a revision. With a group Guid, all files of the group are fetched
        /// and FileMapper.GetFileRevision chooses the requested revision. Without one, fileData
        /// itself is the search; revision 0 of the matches is taken, and if that file belongs to a
        /// group the call repeats with it so the requested revision is chosen inside the group.
        /// AddFileRevisionInternal calls this with 0 and treats the result as the last revision;
        /// the check-out methods use 1.
        /// </summary>
        public File GetFileRevision(File fileData, int revision)
        {
            File[] files;
            File file;
            if (fileData.group != Guid.Empty)
            {
                // A fresh File carrying only the group keeps the other fields of fileData from
                // narrowing the search.
                File fileTemp = new File();
                fileTemp.group = fileData.group;
                files = GetFiles(fileTemp);
                if (files.Length == 0)
                    return null;
                file = FileMapper.GetFileRevision(files, revision);
                return file;
            }
            else
            {
                files = GetFiles(fileData);
                if (files.Length == 0)
                    return null;
                file = FileMapper.GetFileRevision(files, 0);
                if (file == null)
                    return null;
                if (file.group != Guid.Empty)
                    return GetFileRevision(file, revision);
                else
                    return file;
            }
        }

        /// <summary>
        /// Get some files back from file handler.
        /// </summary>
        /// <param name="fileData">
        /// Search critiria. Only data that are specified will be used when trying to find a match.
        /// Possible properties: 
        ///  serverName
        ///  nameOriginal
        ///  group
        ///  versionNumber
        ///  name
        ///  path
        ///  fileExtension
        ///  origin
        ///  created
        ///  lastModified
        /// </param>
        /// <returns></returns>
        public File[] GetFiles(File fileData)
        {
            BxAssert.ArgStringLength(fileData.serverName, 0, "Servername should be given.");

            // Items become two parallel comma lists in the same order: items (12, "Order") and (7,
            // "Case") give "12,7" and "Order,Case".
            StringBuilder sbItemIds = new StringBuilder();
            StringBuilder sbItemTypes = new StringBuilder();
            string sItemIds = string.Empty;
            string sItemTypes = string.Empty;

            // Get the item values
            foreach (Item item in fileData.ItemList)
            {
                sbItemIds.Append(item.id + ",");
                sbItemTypes.Append(item.type + ",");
            }
            if (sbItemIds.Length > 0)
            {
                // The trailing comma is dropped; with no items both strings stay empty.
                sItemIds = sbItemIds.ToString(0, sbItemIds.Length - 1);
                sItemTypes = sbItemTypes.ToString(0, sbItemTypes.Length - 1);
            }

            // Get the attribute values
            StringBuilder sbAttributeValues = new StringBuilder();
            StringBuilder sbAttributeTypes = new StringBuilder();
            string sAttributeTypes = string.Empty;
            string sAttributeValues = string.Empty;
            foreach (FileAttribute fileAttribute in fileData.AttributeList)
            {
                // Commas in values are escaped with CommaEscapeCharacter, so the values list
                // splits back into as many entries as the types list.
                sbAttributeValues.Append(fileAttribute.value.Replace(",", CommaEscapeCharacter) + ",");
                sbAttributeTypes.Append(fileAttribute.type + ",");
            }
            if (sbAttributeTypes.Length > 0)
            {
                sAttributeTypes = sbAttributeTypes.ToString(0, sbAttributeTypes.Length - 1);
                sAttributeValues = sbAttributeValues.ToString(0, sbAttributeValues.Length - 1);
            }

            // Make sure that there is some data
            string tester = fileData.nameOriginal +
                fileData.name +
                fileData.path +
                fileData.fileExtension +
                fileData.type +
                sItemIds +
                sItemTypes +
                sAttributeTypes +
                sAttributeValues;
            // tester is non-empty as soon as any criterion is supplied. Non-string criteria
            // contribute marker words such as "group", so a search by group alone passes the
            // check.
            if (fileData.group != Guid.Empty)
                tester += "group";
            // Only a non-negative version counts as a criterion here; the version number is passed
            // to the facade in every case.
            if (fileData.versionNumber >= 0)
                tester += "version";
            // A creation date counts only when it is set and is not DateTime.MinValue; the same
            // holds for lastModified below.
            if (fileData != null && fileData.created.HasValue && fileData.created.GetValueOrDefault() != DateTime.MinValue)
                tester += "created";
            if (fileData.lastModified.HasValue && fileData.lastModified.GetValueOrDefault() != DateTime.MinValue)
                tester += "lastModified";
            if (fileData.origin != enumOrigin.Unspecified)
                tester += "origin";
            BxAssert.ArgStringLength(tester, 0, "No search criteria specified.");

            // Besides the criteria from fileData, the configured StorageMethod of this instance
            // and the folder are passed to the facade.
            DSFileHandler ds = FileHandlerDataFacade.GetFilesData(
                fileData.serverName,
                fileData.nameOriginal,
                fileData.group,
                fileData.versionNumber,
                fileData.name,
                fileData.path,
                fileData.fileExtension,
                fileData.origin,
                this.StorageMethod,
                fileData.created,
                fileData.lastModified,
                sItemIds,
                sItemTypes,
                fileData.type,
                sAttributeTypes,
                sAttributeValues,
                fileData.folder);

            // Every returned row is mapped into the array in the order of the table rows.
            File[] files = new File[ds.CFileSystemObjectTable.Rows.Count];
            int index = 0;
            foreach (DSFileHandler.CFileSystemObject fso in ds.CFileSystemObjectTable)
            {
                files[index] = FileMapper.GetFile(fso);
                index++;
            }

            return files;
        }

        /// <summary>
        /// Get all files related to an item, including their attributes.
        /// </summary>
        /// <param name="itemId">The id of the item.</param>
        /// <returns></returns>
        public File[] GetFilesForItem(string itemId)
        {
            // Files and their attribute lists are collected separately and joined by file Guid
            // afterwards; the numbers are only initial capacities.
            List<File> files = new List<File>(97);
            Dictionary<Guid, List<FileAttribute>> fileAttributes = new Dictionary<Guid, List<FileAttribute>>(97);
            // The reader is disposed before the attributes are attached; the attributes were
            // already buffered in the dictionary.
            using (IDataReader dataReader = FileHandlerDataFacade.GetFilesDataForItem(itemId))
            {
                DoGetFilesForitem(files, fileAttributes, dataReader);
            }
            foreach (File file in files)
            {
                // The lookup cannot miss, because DoGetFilesForitem adds one entry for every file
                // it reads.
                file.attributes = fileAttributes[file.guid].ToArray();
            }
            return files.ToArray();
        }

        /// <summary>
        /// Start an asynchronous retrieval of all files related to an item.
        /// </summary>
        /// <param name="itemId">The id of the item.</param>
        /// <returns></returns>
        public IAsyncResult BeginGetFilesForItem(string itemId)
        {
            // Starts the facade query and returns its handle. EndGetFilesForItem must be called
            // with the same IAsyncResult to obtain the files.
            return FileHandlerDataFacade.BeginGetFilesDataForItem(itemId);
        }

        /// <summary>
        /// Finish an asynchronous retrieval of all files related to an item.
        /// </summary>
        /// <param name="iar"></param>
        /// <returns></returns>
        public File[] EndGetFilesForItem(IAsyncResult iar)
        {
            List<File> files = new List<File>(97);
            Dictionary<Guid, List<FileAttribute>> fileAttributes = new Dictionary<Guid, List<FileAttribute>>(97);
            // Completes the query started by BeginGetFilesForItem and maps the reader exactly as
            // GetFilesForItem does.
            using (IDataReader dataReader = FileHandlerDataFacade.EndGetFilesDataForItem(iar))
            {
                DoGetFilesForitem(files, fileAttributes, dataReader);
            }
            foreach (File file in files)
            {
                file.attributes = fileAttributes[file.guid].ToArray();
            }
            return files.ToArray();
        }

        /// <summary>
        /// The reader must deliver two result sets: first the file rows, then attribute rows that
        /// each carry the OID of their file. Dictionary.Add throws ArgumentException when a file
        /// Guid appears twice, and the indexer throws KeyNotFoundException for an attribute whose
        /// file was not in the first set.
        /// </summary>
        private static void DoGetFilesForitem(List<File> files, Dictionary<Guid, List<FileAttribute>> fileAttributes, IDataReader dataReader)
        {
            while (dataReader.Read())
            {
                File file = FileMapper.GetFile(dataReader);
                files.Add(file);
                // An empty list is registered for every file, so files without attributes still
                // get an empty array.
                fileAttributes.Add(file.guid, new List<FileAttribute>(30));
            }
            // Moves to the attribute result set.
            dataReader.NextResult();
            while (dataReader.Read())
            {
                FileAttribute fileAttribute;
                Guid fileOID;
                FileMapper.GetAttribute(dataReader, out fileAttribute, out fileOID);
                fileAttributes[fileOID].Add(fileAttribute);
            }
        }

        /// <summary>
        /// Search for files matching the given criteria.
        /// </summary>
        /// <param name="fileSearch">The search criteria.</param>
        /// <returns></returns>
        public File[] SearchFiles(FileSearch fileSearch)
        {
            // Items, attributes and types are flattened into comma lists in the same way as in
            // GetFiles.
            StringBuilder sbItemIds = new StringBuilder();
            StringBuilder sbItemTypes = new StringBuilder();
            string sItemIds = string.Empty;
            string sItemTypes = string.Empty;

            // Get the item values
            foreach (Item item in fileSearch.ItemList)
            {
                sbItemIds.Append(item.id + ",");
                sbItemTypes.Append(item.type + ",");
            }
            if (sbItemIds.Length > 0)
            {
                sItemIds = sbItemIds.ToString(0, sbItemIds.Length - 1);
                sItemTypes = sbItemTypes.ToString(0, sbItemTypes.Length - 1);
            }

            // Get the attribute values
            StringBuilder sbAttributeValues = new StringBuilder();
            StringBuilder sbAttributeTypes = new StringBuilder();
            string sAttributeTypes = string.Empty;
            string sAttributeValues = string.Empty;
            foreach (FileAttribute fileAttribute in fileSearch.AttributeList)
            {
                sbAttributeValues.Append(fileAttribute.value.Replace(",", CommaEscapeCharacter) + ",");
                sbAttributeTypes.Append(fileAttribute.type + ",");
            }
            if (sbAttributeTypes.Length > 0)
            {
                sAttributeTypes = sbAttributeTypes.ToString(0, sbAttributeTypes.Length - 1);
                sAttributeValues = sbAttributeValues.ToString(0, sbAttributeValues.Length - 1);
            }

            // Get the file types
            StringBuilder sbTypes = new StringBuilder();
            string sTypes = string.Empty;
            // types may be null; a null or empty collection leaves sTypes empty.
            if (fileSearch.types != null)
            {
                foreach (string type in fileSearch.types)
                {
                    sbTypes.Append(type + ",");
                }
                if (sbTypes.Length > 0)
                    sTypes = sbTypes.ToString(0, sbTypes.Length - 1);
            }

            // Make sure that there is some data
            string tester = fileSearch.name +
                fileSearch.nameOriginal +
                (fileSearch.sizeFrom.HasValue ? fileSearch.sizeFrom.ToString() : null) +
                (fileSearch.sizeTo.HasValue ? fileSearch.sizeTo.ToString() : null) +
                (fileSearch.createdFrom.HasValue ? fileSearch.createdFrom.ToString() : null) +
                (fileSearch.createdTo.HasValue ? fileSearch.createdTo.ToString() : null) +
                (fileSearch.lastModifiedFrom.HasValue ? fileSearch.lastModifiedFrom.ToString() : null) +
                (fileSearch.lastModifiedTo.HasValue ? fileSearch.lastModifiedTo.ToString() : null) +
                fileSearch.fileExtension +
                sTypes +
                sItemIds +
                sItemTypes +
                sAttributeTypes +
                sAttributeValues;
            // As in GetFiles, a group or an origin counts as a criterion through a marker word,
            // because it adds nothing to the string otherwise.
            if (fileSearch.group != Guid.Empty)
                tester += "group";
            if (fileSearch.origin != enumOrigin.Unspecified)
                tester += "origin";
            BxAssert.ArgStringLength(tester, 0, "No search criteria specified.");

            // Version numbers 0 to 0 means that only the latest revisions are wanted
            int? versionNumberFrom = null;
            int? versionNumberTo = null;
            bool latestRevisionsOnly = false;
            // A version range of 0 to 0 means "latest revisions only". No range is sent to the
            // facade, and old revisions are removed after mapping. Any other pair, for example 1
            // to 3, is sent as a range and latestRevisionsOnly stays false.
            if (fileSearch.versionNumberFrom == 0 && fileSearch.versionNumberTo == 0)
            {
                latestRevisionsOnly = true;
            }
            else
            {
                versionNumberFrom = fileSearch.versionNumberFrom;
                versionNumberTo = fileSearch.versionNumberTo;
            }

            DSFileHandler ds = FileHandlerDataFacade.SearchFilesData(
                fileSearch.name,
                fileSearch.nameOriginal,
                fileSearch.sizeFrom,
                fileSearch.sizeTo,
                fileSearch.createdFrom,
                fileSearch.createdTo,
                fileSearch.lastModifiedFrom,
                fileSearch.lastModifiedTo,
                fileSearch.group,
                versionNumberFrom,
                versionNumberTo,
                fileSearch.fileExtension,
                fileSearch.origin,
                sTypes,
                sItemIds,
                sItemTypes,
                sAttributeTypes,
                sAttributeValues,
                fileSearch.includeThumbnails,
                fileSearch.folder,
                fileSearch.maxReturn);

            // Every row the facade returns is mapped, in table order.
            File[] files = new File[ds.CFileSystemObjectTable.Rows.Count];
            int index = 0;
            foreach (DSFileHandler.CFileSystemObject fso in ds.CFileSystemObjectTable)
            {
                files[index] = FileMapper.GetFile(fso);
                index++;
            }

            // File.RemoveOldRevisions filters in memory after the query, so the array can be
            // shorter than the row count the facade returned, which is limited by maxReturn.
            if (latestRevisionsOnly && files.Length > 0)
            {
                files = File.RemoveOldRevisions(files);
            }

            // Logs the number of files returned, or "<null>".
            _log.DebugFormat("Files returned from FileHandler: {0}", files != null ? files.Length.ToString() : "<null>");
            return files;
        }

        #region FileAttribute operations

        /// <summary>
        /// Add a new file in the file server and the meta data
        /// about the file in the database.
        /// </summary>
        /// <param name="fileBlob">The file contents as a byte array</param>
        /// <param name="fileData"></param>
        /// <param name="forceNewFile">Should the file create a new file or replace an
        /// already existing file.</param>
        /// <returns>The guid of the new file</returns>
        public Guid AddFile(byte[] fileBlob, File fileData, bool forceNewFile)
        {
            // Byte-array variant: no stream, so the buffer size is not used.
            return AddFileInternal(fileBlob, null, 0, fileData, forceNewFile);
        }

        /// <summary>
        /// The order matters: AddFileRevisionInternal clears the Guid and sets the group and
        /// version first, and forceNewFile then makes AddFileInternal create a new row instead of
        /// matching an existing file. The caller's object is modified and returned, carrying the
        /// new Guid.
        /// </summary>
        public File AddFileRevision(byte[] fileBlob, File fileData)
        {
            AddFileRevisionInternal(fileData);
            Guid fileGuid = AddFile(fileBlob, fileData, true);
            fileData.guid = fileGuid;
            return fileData;
        }

        /// <summary>
        /// Prepares fileData to become the next revision. The Guid is cleared so AddFileInternal
        /// takes its "no Guid" path. Without a group, a new group starts at version 1. With a
        /// group, the version is the last revision plus one: last version 3 gives 4. A group with
        /// no files gives 1.
        /// </summary>
        private void AddFileRevisionInternal(File fileData)
        {
            File lastRevision;
            if (fileData.guid != Guid.Empty)
                fileData.guid = Guid.Empty;
            if (fileData.group == Guid.Empty)
            {
                fileData.group = Guid.NewGuid();
                fileData.versionNumber = 1;
            }
            else
            {
                lastRevision = GetFileRevision(fileData, 0);
                if (lastRevision == null)
                    fileData.versionNumber = 1;
                else
                    fileData.versionNumber = lastRevision.versionNumber + 1;
            }
        }



        /// <summary>
        /// Update the data connected to a file.
        /// </summary>
        /// <param name="fileData"></param>
        /// <returns></returns>
        public bool UpdateFileData(File fileData)
        {
            string method = className + ":UpdateFileData(File): ";

            BxAssert.ArgGuidNotEmpty(fileData.guid, "fileData.guid");
            // Every attribute must have a value and a type before anything is loaded.
            foreach (FileAttribute attr in fileData.AttributeList)
            {
                BxAssert.ArgStringLength(attr.value, 0, "Attribute value must be specified.");
                BxAssert.ArgStringLength(attr.type, 0, "Attribute type must be specified.");
            }

            StringBuilder sbItemIds = new StringBuilder();
            StringBuilder sbItemTypes = new StringBuilder();
            string sItemIds = string.Empty;
            string sItemTypes = string.Empty;

            // Get the item values
            foreach (Item item in fileData.ItemList)
            {
                // Item ids and types are validated and flattened into parallel comma lists.
                BxAssert.ArgStringLength(item.id, 0, "Item id cannot be empty.");
                BxAssert.ArgStringLength(item.type, 0, "Item type cannot be empty.");
                sbItemIds.Append(item.id + ",");
                sbItemTypes.Append(item.type + ",");
            }
            if (sbItemIds.Length > 0)
            {
                sItemIds = sbItemIds.ToString(0, sbItemIds.Length - 1);
                sItemTypes = sbItemTypes.ToString(0, sbItemTypes.Length - 1);
            }

            // The current row is loaded from the database and the incoming values are written onto
            // it, so changes are sent as an update of this row.
            DSFileHandler ds = FileHandlerDataFacade.GetFileData(fileData.guid);
            if (ds.CFileSystemObjectTable.Rows.Count == 0)
            {
                throw new Exception(method + "No file with GUID " + fileData.guid + " exists in the database");
            }
            DSFileHandler.CFileSystemObject dbFile = ds.CFileSystemObjectTable[0];

            Guid standardThumbnailOID = Guid.Empty;
            // The thumbnail Guid is passed to the lookup only when it is new: stored X and given X
            // yields Guid.Empty; nothing stored, or a different Guid, passes the given value.
            if ((fileData.standardThumbnailOID != Guid.Empty) && (dbFile.IsrThumbnailNull() || dbFile.rThumbnail != fileData.standardThumbnailOID))
                standardThumbnailOID = fileData.standardThumbnailOID;

            // Item rows and the thumbnail row are fetched only when there is something to relate.
            // After Merge, AcceptChanges marks the merged rows unchanged, so the commit writes
            // only the edits made below.
            if ((sItemIds.Length > 0) || (sItemTypes.Length > 0) || (standardThumbnailOID != Guid.Empty))
            {
                DSFileHandler dsItems = FileHandlerDataFacade.GetItems(sItemIds, sItemTypes, standardThumbnailOID);
                ds.Merge(dsItems);
                ds.AcceptChanges();
            }

            try
            {
                // The transaction is opened before the row is edited. Any exception from the
                // edits, the attribute and item sync or the commit is rolled back and wrapped with
                // the file Guid.
                StartTransaction();
                dbFile.BeginEdit();
                dbFile.mOrigin = (int)fileData.origin;
                dbFile.mName = fileData.name;
                dbFile.mNameOriginal = fileData.nameOriginal;
                dbFile.mPath = fileData.path;
                dbFile.mFileExtension = fileData.fileExtension;
                // Every listed column is overwritten. A null date, an empty thumbnail Guid or a
                // null thumbnail clears the stored value, so callers must pass the complete file,
                // not only the fields that changed.
                if (fileData.created.HasValue)
                    dbFile.mCreated = fileData.created.Value;
                else
                    dbFile.SetmCreatedNull();
                if (fileData.lastModified.HasValue)
                    dbFile.mLastModified = fileData.lastModified.Value;
                else
                    dbFile.SetmLastModifiedNull();
                if (fileData.standardThumbnailOID != Guid.Empty)
                    dbFile.rThumbnail = fileData.standardThumbnailOID;
                else
                    dbFile.SetrThumbnailNull();
                if (fileData.thumbnail != null)
                    dbFile.mThumbnail = fileData.thumbnail;
                else
                    dbFile.SetmThumbnailNull();
                // Records the updating user on the file row.
                dbFile.C_UID = UserInfo.UserName;
                dbFile.EndEdit();

                // Both helpers sync the dataset to the lists on fileData: missing attributes are
                // deleted, and relations to items that are not in ItemList are removed.
                EditAttributes(fileData, ds);
                EditItemRelations(fileData, ds);
                FileHandlerDataFacade.CommitChanges(ds);
                CommitTransaction();
            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw new Exception(method + "The changes to the file with GUID " + fileData.guid.ToString() + " could not be written to the database.", ex);
            }

            // Returns true on success; every failure path throws.
            return true;
        }

        /// <summary>
        /// Replaces the blob of a file with a new blob.
        /// The file date and other data associated with the file will remain.
        /// </summary>
        /// <param name="fileOID"></param>
        /// <param name="fileBlob"></param>
        /// <returns></returns>
        public bool ReplaceFileContents(Guid fileOID, byte[] fileBlob)
        {
            // Byte-array variant of the content replacement; the stream and buffer size are not
            // used.
            return ReplaceFileContentsInternal(fileOID, fileBlob, null, 0);
        }

        /// <summary>
        /// Drop a file from the database. Note: this method will not
        /// remove the the file from the file server.
        /// </summary>
        /// <param name="fileOID"></param>
        /// <returns></returns>
        public bool DeleteFile(Guid fileOID)
        {
            string method = className + ":DeleteFile(Guid): ";

            BxAssert.ArgGuidNotEmpty(fileOID, "fileOID");

            // The facade returns the file row together with its attribute and item-relation rows,
            // which are deleted below.
            DSFileHandler ds = FileHandlerDataFacade.GetFileData(fileOID);
            if (ds.CFileSystemObjectTable.Rows.Count == 0)
            {
                throw new Exception(method + "No file with GUID " + fileOID.ToString() + " exists in the database");
            }

            DSFileHandler.CFileSystemObject dbFileObj = ds.CFileSystemObjectTable[0];

            string fullFile = string.Empty;
            bool deleteFileFromFilesystem = false;

            // Only file-server storage needs a disk delete; its path is built the same way as in
            // GetFile.
            if (dbFileObj.mStorageMethod == (int)enumStorageMethod.FileServer)
            {
                deleteFileFromFilesystem = true;
                fullFile = Path.Combine(dbFileObj.mServerName, Path.Combine(dbFileObj.mPath, dbFileObj.mName)) + "." + dbFileObj.mFileExtension;
            }

            try
            {
                StartTransaction();
                if (!deleteFileFromFilesystem)
                {
                    // Also remove the file if it is stored in the database. Note: This could
                    // be optimized, but it provides the current functionality quite nicely.
                    DSFileHandler.CFileContents fileContentsDB = ds.CFileContentsTable.NewCFileContents();
                    // For blob storage a contents row is fabricated with the file OID instead of
                    // loading the blob. AcceptChanges marks it unchanged and Delete then marks it
                    // deleted, so the commit sends a delete for that row without reading the
                    // content.
                    fileContentsDB.C_OID = dbFileObj.C_OID;
                    fileContentsDB.C_UID = dbFileObj.C_UID;
                    // The timestamp for the fabricated row comes from the facade's
                    // GetMaximumTimeStamp.
                    fileContentsDB.C_TSTAMP = FileHandlerDataFacade.GetMaximumTimeStamp();
                    fileContentsDB.mBlob = new byte[0];
                    ds.CFileContentsTable.AddCFileContents(fileContentsDB);

                    fileContentsDB.AcceptChanges();
                    fileContentsDB.Delete();
                }

                // Remove attributes
                foreach (DSFileHandler.CFileAttribute fileAttributeDB in ds.CFileAttributeTable)
                {
                    // Attribute rows and item-relation rows are deleted before the file row
                    // itself.
                    fileAttributeDB.Delete();
                }

                // Remove item/file relations
                foreach (DSFileHandler.RItem_file itemFileRel in ds.RItem_fileTable)
                {
                    itemFileRel.Delete();
                }

                dbFileObj.Delete();
                // The database changes are committed through the facade before the disk delete,
                // but still inside the transaction, so a failing disk delete rolls the database
                // changes back in the outer catch.
                FileHandlerDataFacade.CommitChanges(ds);

                if (deleteFileFromFilesystem)
                {
                    WindowsImpersonationContext impersonatedUser = null;
                    try
                    {
                        ImpersonateIf(ref impersonatedUser);
                        // Hidden and system files are refused. SetAttributes(Normal) clears
                        // attributes such as read-only, which would make File.Delete fail.
                        FileAttributes fileAttr = System.IO.File.GetAttributes(fullFile);
                        if ((fileAttr & FileAttributes.Hidden) == FileAttributes.Hidden
                            || (fileAttr & FileAttributes.System) == FileAttributes.System)
                        {
                            throw new Exception(method + "Cannot delete the file " + fullFile + " because it is either hidden or a system file.");
                        }
                        System.IO.File.SetAttributes(fullFile, FileAttributes.Normal);
                        System.IO.File.Delete(fullFile);
                    }
                    catch (Exception exc)
                    {
                        throw new Exception(method + "Error while trying to delete the file " + fullFile + " on the file server", exc);
                    }
                    finally
                    {
                        if (impersonatedUser != null)
                            impersonatedUser.Undo();
                    }
                }
                // Reached only after both the database rows and, for file-server storage, the disk
                // file are gone.
                CommitTransaction();
            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw new Exception(method + "Could not delete the file with guid " + fileOID + " from the database", ex);
            }
            return true;
        }

        /// <summary>
        /// Delete all files with the same group Guid.
        /// </summary>
        /// <param name="groupOID">The group Guid for all files which should be deleted.</param>
        /// <returns></returns>
        public bool DeleteAllFileRevisions(Guid groupOID)
        {
            File fileTemp = new File();
            fileTemp.group = groupOID;
            // Every revision of the group is found through GetFiles with only the group set.
            File[] files = GetFiles(fileTemp);
            bool returnValue = true;
            foreach (File f in files)
            {
                // Each DeleteFile call runs its own transaction, so if one throws, the revisions
                // deleted before it stay deleted.
                bool deleted = DeleteFile(f.guid);
                if (!deleted) returnValue = false;
            }
            return returnValue;
        }

        /// <summary>
        /// Check out a version control checked in file
        /// </summary>
        /// <param name="groupOID">The OID of the group of file.</param>
        /// <param name="userName">The user's id.</param>
        public void CheckOut(Guid groupOID, string userName)
        {
            File file = new File();
            file.group = groupOID;
            // The CheckedOutBy marker lives on whatever GetFileRevision(..., 1) returns for the
            // group. CheckIn, UndoCheckOut and GetCheckOutStatus use the same revision number, so
            // they all read and write the same record. When no file is found, AddString does
            // nothing.
            file = GetFileRevision(file, 1);
            AddString(file, "CheckedOutBy", userName);
        }

        /// <summary>
        /// Check in a version control checked in file
        /// </summary>
        /// <param name="fileBlob">The blob of the file which is checked in.</param>
        /// <param name="fileData">The file data of the file which is checked in.</param>
        /// <param name="userName">The user's id.</param>
        /// <returns>The new version of the file revision with correct version.</returns>
        public File CheckIn(byte[] fileBlob, File fileData, string userName)
        {
            // The new revision is added first. This also gives fileData its group, so the
            // GetFileRevision call below searches within that group.
            File returnFile = AddFileRevision(fileBlob, fileData);
            File file;
            file = GetFileRevision(fileData, 1);
            // Removes the user from the marker; the newly added revision is returned, not the
            // record that holds the marker.
            RemoveString(file, "CheckedOutBy", userName);
            return returnFile;
        }

        /// <summary>
        /// Undo a version control checked out file
        /// </summary>
        /// <param name="groupOID">The OID of the group of file.</param>
        /// <param name="userName">The user's id.</param>
        public void UndoCheckOut(Guid groupOID, string userName)
        {
            File file = new File();
            file.group = groupOID;
            file = GetFileRevision(file, 1);
            RemoveString(file, "CheckedOutBy", userName);
        }

        /// <summary>
        /// Get the check out status.
        /// </summary>
        /// <param name="groupOID">Group GUID of the file the status is for.</param>
        /// <param name="isCheckedOut">Is the file checked out or not.</param>
        /// <param name="editors">Which users have the file checked out.</param>
        public void GetCheckOutStatus(Guid groupOID, out bool isCheckedOut, out string editors)
        {
            // Defaults for a group with no file or no marker: not checked out, with no editors.
            isCheckedOut = false;
            editors = "";
            File file = new File();
            file.group = groupOID;
            file = GetFileRevision(file, 1);
            if (file != null)
            {
                FileAttribute fileAttribute;
                fileAttribute = file.AttributeList.FindItem("type", "CheckedOutBy") as FileAttribute;
                // editors is the raw semicolon-separated list, for example "ann;bob".
                if (fileAttribute != null && fileAttribute.value.Length > 0)
                {
                    isCheckedOut = true;
                    editors = fileAttribute.value;
                }
            }
        }

        #endregion FileAttribute operations

        #region Type method definitions

        /// <summary>
        /// Add a file type.
        /// </summary>
        /// <param name="typeData">Has properties name and description.</param>
        /// <returns></returns>
        public bool AddFileType(Type typeData)
        {
            bool returnValue = false;
            string sTypeConcept = "FileType";

            // AddType returns true or throws; an existing type of the same name raises a
            // ConstraintException.
            returnValue = AddType(typeData, sTypeConcept);

            return returnValue;
        }

        /// <summary>
        /// Delete a file type.
        /// </summary>
        /// <param name="typeName">The name of the type to remove.</param>
        /// <returns></returns>
        public bool DeleteFileType(string typeName, out string errorMsg)
        {
            // Unlike AddFileType, failures are reported through false and errorMsg rather than by
            // throwing.
            bool returnValue = DeleteType(typeName, "FileType", out errorMsg);
            return returnValue;
        }

        /// <summary>
        /// Add a file attribute type.
        /// </summary>
        /// <param name="typeData">Has properties name and description.</param>
        /// <returns></returns>
        public bool AddFileAttributeType(Type typeData)
        {
            bool returnValue = false;
            string sTypeConcept = "FileAttributeType";

            returnValue = AddType(typeData, sTypeConcept);

            return returnValue;
        }

        /// <summary>
        /// Delete a file type.
        /// </summary>
        /// <param name="typeName">The name of the type to remove.</param>
        /// <returns></returns>
        public bool DeleteFileAttributeType(string typeName, out string errorMsg)
        {
            bool returnValue = DeleteType(typeName, "FileAttributeType", out errorMsg);
            return returnValue;
        }

        /// <summary>
        /// Add a item type.
        /// </summary>
        /// <param name="typeData">Has properties name and description.</param>
        /// <returns></returns>
        public bool AddItemType(Type typeData)
        {
            bool returnValue = false;
            string sTypeConcept = "ItemType";

            returnValue = AddType(typeData, sTypeConcept);

            return returnValue;
        }

        /// <summary>
        /// Delete a item type.
        /// </summary>
        /// <param name="typeName">The name of the type to remove.</param>
        /// <returns></returns>
        public bool DeleteItemType(string typeName, out string errorMsg)
        {
            bool returnValue = DeleteType(typeName, "ItemType", out errorMsg);
            return returnValue;
        }
        #endregion Type method definitions



        #region Item method definitions
        /// <summary>
        /// Add Item data. Note: Item id is the primary key, thus
        /// adding two item with the same ID is not suppored.
        /// </summary>
        /// <param name="itemData"></param>
        /// <returns></returns>
        public bool AddItem(Item itemData)
        {
            bool returnValue = false;

            BxAssert.ArgStringLength(itemData.type, 0, "Type of item not specified.");
            BxAssert.ArgStringLength(itemData.id, 0, "Id of item not specified.");

            // The lookup by id and type decides whether the item is new; an existing item raises a
            // ConstraintException below.
            DSFileHandler ds = FileHandlerDataFacade.GetItems(itemData.id, itemData.type, Guid.Empty);
            if (ds.CItemTable.Rows.Count == 0)
            {
                // A Guid is generated only when the caller did not provide one, and it is written
                // back to itemData.
                if (itemData.guid == Guid.Empty)
                {
                    itemData.guid = Guid.NewGuid();
                }
                // The mapper adds the new item row to ds, so committing ds inserts it.
                DSFileHandler.CItem itemDB = FileMapper.CreateDatasetItem(itemData, ds, UserInfo.UserName);

                try
                {
                    StartTransaction();
                    FileHandlerDataFacade.CommitChanges(ds);
                    CommitTransaction();
                }
                catch (Exception ex)
                {
                    RollbackTransaction();
                    throw ex;
                }
                returnValue = true;
            }
            else
            {
                throw new System.Data.ConstraintException("The Item already exists in the database.");
            }

            return returnValue;
        }

        /// <summary>
        /// Get a number of items
        /// </summary>
        /// <returns></returns>
        public Item[] GetItems(string itemIds, string itemTypes)
        {
            // itemIds and itemTypes are parallel comma lists with the same number of entries,
            // which GetItemsInternal checks.
            DSFileHandler ds = GetItemsInternal(itemIds, itemTypes);

            DataRowCollection itemRows = ds.CItemTable.Rows;
            DSFileHandler.CItem item;

            // Every returned item row is mapped into the array in table order.
            Item[] items = new Item[itemRows.Count];
            int i = 0;
            foreach (DataRow row in itemRows)
            {
                item = row as DSFileHandler.CItem;
                items[i] = FileMapper.GetItem(item);
                i++;
            }
            return items;
        }

        /// <summary>
        /// Delete an item from the database. There are no
        /// restrictions to delete an item, thus all related
        /// items will be removed.
        /// </summary>
        /// <param name="itemId">The item id.</param>
        /// <param name="itemType">The item type.</param>
        public bool DeleteItem(string itemId, string itemType, out string errorMsg)
        {
            errorMsg = "";
            // Exactly one matching item is required; zero or several matches return false with a
            // message instead of throwing.
            DSFileHandler ds = GetItemsInternal(itemId, itemType);
            if (ds.CItemTable.Rows.Count == 0)
            {
                errorMsg = string.Format("Unable to find the item with id {0} and type name {1}", itemId, itemType);
                return false;
            }
            else if (ds.CItemTable.Rows.Count > 1)
            {
                errorMsg = string.Format("Found multiple items with id {0} and type name {1}. Found {2} rows", itemId, itemType, ds.CItemTable.Rows.Count);
                return false;
            }

            DSFileHandler.CItem dataItem = (DSFileHandler.CItem)ds.CItemTable.Rows[0];
            dataItem.Delete();
            // The public CommitChanges wraps the commit in its own transaction and logs and
            // rethrows a failure.
            CommitChanges(ds);

            return true;
        }


        /// <summary>
        /// Try to get an existing item with the specified id and typename.
        /// If the item doesn't exist, it's created first and returned from database.
        /// </summary>
        /// <param name="item">The item with the id and type to look for.</param>
        /// <returns></returns>
        public Item MakeSureItemExists(Item item)
        {
            // Looks up the item, adds it when none exists, and then reads it again, so the
            // returned object holds the stored values, including its Guid.
            Item[] items = GetItems(item.id, item.type);
            if (items.GetLength(0) > 0)
            {
                return items[0];
            }
            // AddItem throws a ConstraintException when a matching item exists by the time it
            // runs.
            AddItem(item);
            items = GetItems(item.id, item.type);
            if (items.GetLength(0) > 0)
            {
                return items[0];
            }
            return null;
        }
        #endregion Type method definitions

        #region Thumbnail methods
        /// <summary>
        /// Add a thumbnail to the database. A thumbnail can be used as standard thumbnail on an item.
        /// </summary>
        /// <param name="C_OID">The OID of the thumbnail.</param>
        /// <param name="name">The name of the thumbnail.</param>
        /// <param name="description">A short description of the thumbnail.</param>
        /// <param name="thumbnailImage">A byte[] of the thumbnailimage.</param>
        public bool AddThumbnail(Guid C_OID, string name, string description, byte[] thumbnailImage)
        {
            DSFileHandler ds = new DSFileHandler();
            // The mapper adds a new thumbnail row to an empty dataset, so the commit inserts
            // exactly that row.
            FileMapper.CreateThumbnail(ds, C_OID, name, description, thumbnailImage);
            CommitChanges(ds);
            return true;
        }

        /// <summary>
        /// Delete a thumbnail.
        /// </summary>
        /// <param name="C_OID">The OID of the thumbnail to delete.</param>
        public bool DeleteThumbnail(Guid C_OID)
        {
            bool returnValue = false;

            try
            {
                DSFileHandler ds = new DSFileHandler();
                // Constraints are switched off so that a row carrying only the OID can be built.
                // AcceptChanges marks it as existing and Delete marks it deleted, so the commit
                // deletes by OID without loading the thumbnail.
                ds.EnforceConstraints = false;
                DSFileHandler.CThumbnail thumbnail = FileMapper.CreateThumbnail(ds, C_OID, "", "", null);
                ds.AcceptChanges();
                thumbnail.Delete();
                FileHandlerDataFacade.CommitChanges(ds);
                returnValue = true;
            }
            catch
            {
                // Any exception, whether from building the row or from the commit, is turned into
                // false.
                returnValue = false;
            }
            return returnValue;
        }

        /// <summary>
        /// Get all stored thumbnails.
        /// </summary>
        /// <returns></returns>
        public DSFileHandler GetAllThumbnails()
        {
            // Returns the facade's dataset as is, without mapping.
            return FileHandlerDataFacade.GetThumbnails();
        }

        #endregion

        #region Type methods
        /// <summary>
        /// Get all file types in database.
        /// </summary>
        /// <returns></returns>
        public Type[] GetFileTypes()
        {
            // The concept string selects which category of types is listed; it matches the strings
            // used by AddFileType and DeleteFileType.
            return GetTypes("FileType");
        }

        /// <summary>
        /// Get all item types in database.
        /// </summary>
        /// <returns></returns>
        public Type[] GetItemTypes()
        {
            return GetTypes("ItemType");
        }

        /// <summary>
        /// Get all file attribute types in database.
        /// </summary>
        /// <returns></returns>
        public Type[] GetAttributeTypes()
        {
            return GetTypes("FileAttributeType");
        }

        /// <summary>
        /// Get all type definitions of all type categories in database.
        /// </summary>
        /// <returns></returns>
        public DSFileHandler GetAllTypes()
        {
            // Empty name and empty concept are passed, which this method documents as all types of
            // all categories.
            return FileHandlerDataFacade.GetTypes(string.Empty, string.Empty);
        }
        #endregion Type method definitions

        #region Additional methods

        #region Streaming methods

        public Guid AddFileStreamed(Stream fileStream, int bufferSize, File fileData, bool forceNewFile)
        {
            // Stream variant: the content comes from fileStream in chunks of bufferSize instead of
            // a byte array.
            return AddFileInternal(null, fileStream, bufferSize, fileData, forceNewFile);
        }

        public Guid AddFileRevisionStreamed(Stream fileStream, int bufferSize, File fileData, bool forceNewFile)
        {
            _log.Info("Filehandler BF - before add file internal");
            // Same revision preparation as AddFileRevision, but the caller decides forceNewFile
            // and receives only the new Guid.
            AddFileRevisionInternal(fileData);
            return AddFileInternal(null, fileStream, bufferSize, fileData, forceNewFile);
        }

        public bool ReplaceFileContentsStreamed(Guid fileOID, Stream fileStream, int bufferSize)
        {
            // Stream variant of the content replacement; bufferSize values of 0 or less become
            // 4096.
            return ReplaceFileContentsInternal(fileOID, null, fileStream, bufferSize);
        }

        public Stream GetFileContentStream(Guid fileOID)
        {
            string method = className + ":GetFileContentStream(Guid): ";
            BxAssert.ArgGuidNotEmpty(fileOID, "fileOID");

            // The metadata is loaded first to reject unknown OIDs and files that are not
            // blob-stored before the content stream is requested.
            DSFileHandler ds = FileHandlerDataFacade.GetFileData(fileOID);

            if (ds.CFileSystemObjectTable.Count == 0)
            {
                throw new Exception(method + "Could not find a file with OID '" + fileOID + "'.");
            }

            DSFileHandler.CFileSystemObject dbFile = ds.CFileSystemObjectTable[0];

            // Only blob-stored files have database content to stream; file-server files must be
            // read through GetFile.
            if (dbFile.mStorageMethod != (int)enumStorageMethod.BLOB)
                throw new Exception(method + "File content as stream is only supported for files stored in database.");

            return FileHandlerDataFacade.GetFileContentStream(fileOID);
        }

        #endregion Streaming methods


        /// <summary>
        /// This method is doing the actual work for the add file method.
        /// Files could be added using a byte array or a stream.
        /// </summary>
        /// <param name="fileBlob"></param>
        /// <param name="fileStream"></param>
        /// <param name="bufferSize"></param>
        /// <param name="fileData"></param>
        /// <param name="forceNewFile"></param>
        /// <returns></returns>
        private Guid AddFileInternal(byte[] fileBlob, Stream fileStream, int bufferSize, File fileData, bool forceNewFile)
        {
            string method = className + ":AddFileInternal(Byte[], Stream, File, bool): ";

            // Get the item values
            StringBuilder sbItemIds = new StringBuilder();
            StringBuilder sbItemTypes = new StringBuilder();
            string sItemIds = string.Empty;
            string sItemTypes = string.Empty;
            // Items must have a non-empty id and type and are flattened into parallel comma lists,
            // as in UpdateFileData.
            foreach (Item item in fileData.ItemList)
            {
                BxAssert.ArgStringLength(item.id, 0, "Item id cannot be empty.");
                BxAssert.ArgStringLength(item.type, 0, "Item type cannot be empty.");
                sbItemIds.Append(item.id + ",");
                sbItemTypes.Append(item.type + ",");
            }
            if (sbItemIds.Length > 0)
            {
                sItemIds = sbItemIds.ToString(0, sbItemIds.Length - 1);
                sItemTypes = sbItemTypes.ToString(0, sbItemTypes.Length - 1);
            }

            // Get the attribute values
            StringBuilder sbAttributeValues = new StringBuilder();
            StringBuilder sbAttributeTypes = new StringBuilder();
            string sAttributeTypes = string.Empty;
            string sAttributeValues = string.Empty;
            // Attribute values and types are joined into parallel comma lists for the lookups
            // below.
            foreach (FileAttribute fileAttribute in fileData.AttributeList)
            {
                sbAttributeValues.Append(fileAttribute.value + ",");
                sbAttributeTypes.Append(fileAttribute.type + ",");
            }
            if (sbAttributeTypes.Length > 0)
            {
                sAttributeTypes = sbAttributeTypes.ToString(0, sbAttributeTypes.Length - 1);
                sAttributeValues = sbAttributeValues.ToString(0, sbAttributeValues.Length - 1);
            }

            // Missing dates default to now and are written back to the caller's fileData.
            if (!fileData.created.HasValue)
                fileData.created = DateTime.Now;
            if (!fileData.lastModified.HasValue)
                fileData.lastModified = DateTime.Now;

            BxAssert.ArgStringLength(fileData.name, 1, "File name not specified.");
            BxAssert.ArgExpression(fileData.origin != enumOrigin.Unspecified, "Origin", "Origin must be specified, it cannot be 'Unspecified'.");
            // Reading StorageMethod here loads it from configuration on the first call.
            BxAssert.ArgExpression(StorageMethod != enumStorageMethod.Unspecified, "StorageMethod", "Storage method must be specified, it cannot be 'Unspecified'");
            BxAssert.ArgExpression(StorageMethod != enumStorageMethod.Sharepoint, "StorageMethod", "Storing files by using SharePoint is not (yet) impelemented.");

            // A server name and a path are required only when files go to the file server.
            if (StorageMethod == enumStorageMethod.FileServer)
            {
                BxAssert.ArgStringLength(fileData.serverName, 1, "Server name not specified.");
                BxAssert.ArgStringLength(fileData.path, 1, "File path not specified.");
            }
            // Every file needs a type.
            BxAssert.ArgStringLength(fileData.type, 1, "File type not specified.");

            DSFileHandler ds = null;
            DSFileHandler.CFileSystemObject dbFile = null;
            DSFileHandler.CFileContents dbFileContents = null;

            // Check if the file could already exist
            // if no file guid is specified or if the file name is specified
            // (no file guid could be specified if AddFileRevision is used 
            // and if a new group guid should be the result)
            bool saveToFileServer = false;
            // Only BLOB keeps the content in the database; every other storage method takes the
            // file server path below.
            bool storeFileInDatabase = (StorageMethod == enumStorageMethod.BLOB);
            string fullFile = string.Empty;
            // How the target record is chosen: with no Guid and forceNewFile, only the item, type
            // and thumbnail rows needed for a new file are loaded, so a new file is always
            // created. With no Guid and no force, a file matching the metadata is searched for and
            // replaced if it is the only match. With a Guid, that file is loaded; if it does not
            // exist, the supporting rows are loaded and a file is created with that Guid.
            if (fileData.guid == Guid.Empty)
            {
                if (forceNewFile)
                {
                    ds = FileHandlerDataFacade.GetItemsAndTypes(
                        sItemIds,
                        sItemTypes,
                        sAttributeTypes,
                        fileData.type,
                        fileData.standardThumbnailOID);
                }
                else
                {
                    // The search passes DateTime.MinValue, which is what new DateTime() is, for
                    // both dates, and Guid.Empty for the folder.
                    ds = FileHandlerDataFacade.GetFilesData(
                        fileData.serverName,
                        fileData.nameOriginal,
                        fileData.group,
                        fileData.versionNumber,
                        fileData.name,
                        fileData.path,
                        fileData.fileExtension,
                        fileData.origin,
                        StorageMethod,
                        new DateTime(),
                        new DateTime(),
                        sItemIds,
                        sItemTypes,
                        fileData.type,
                        sAttributeTypes,
                        sAttributeValues,
                        Guid.Empty);
                }
            }
            else
            {
                // A given Guid is looked up directly.
                ds = FileHandlerDataFacade.GetFileData(fileData.guid);
                if (ds.CFileSystemObjectTable.Count == 0)
                {
                    // If the file did not exist, get the item relations
                    ds = FileHandlerDataFacade.GetItemsAndTypes(sItemIds, sItemTypes, sAttributeTypes, fileData.type, fileData.standardThumbnailOID);
                }
            }
            // The path is built from the incoming fileData even when an existing file is being
            // replaced; it is used for the existence check and for writing.
            if (!storeFileInDatabase)
            {
                fullFile = Path.Combine(fileData.serverName, Path.Combine(fileData.path, fileData.name)) + "." + fileData.fileExtension;
            }
            // Several matches are ambiguous, so nothing is changed and an exception is thrown.
            if (ds.CFileSystemObjectTable.Rows.Count > 1)
            {
                throw new Exception(method + "More than one file match the specified criteria. Therefore, FileHandler cannot know which file to replace, or if it should create a new file.");
            }
            // An existing file was found, and the default action is to just modify the file
            else if (ds.CFileSystemObjectTable.Rows.Count == 1)
            {
                // The replaced file keeps its database Guid, which is written into fileData and
                // returned to the caller.
                dbFile = ds.CFileSystemObjectTable[0];
                fileData.guid = dbFile.C_OID;

                // Get metadata from database
                if (dbFile.mStorageMethod == (int)enumStorageMethod.BLOB)
                {
                    // Read metadata (in the returned dataset)
                    DSFileHandler dsMD = FileHandlerDataFacade.GetFile(dbFile.C_OID);
                    // The stored contents row is merged into ds. AcceptChanges marks the merged
                    // rows unchanged, so only later edits are written.
                    ds.Merge(dsMD);
                    ds.AcceptChanges();
                    if (ds.CFileContentsTable.Rows.Count > 0)
                    {
                        dbFileContents = ds.CFileContentsTable[0];
                        if (storeFileInDatabase)
                        {
                            dbFileContents.Delete();
                        }
                    }
                }
                else
                {
                    // Remove reference
                    WindowsImpersonationContext impersonatedUser = null;
                    // The existing record is stored on the file server. Impersonation covers the
                    // existence check and any disk delete, and is undone in the finally block.
                    try
                    {
                        ImpersonateIf(ref impersonatedUser);

                        if (System.IO.File.Exists(fullFile))
                        {
                            // When the new content goes to the database, the old disk copy is
                            // removed. When it stays on the file server, the record is kept and
                            // SaveFile overwrites the file later.
                            if (storeFileInDatabase)
                            {
                                System.IO.File.Delete(fullFile);
                            }
                        }
                        else
                        {
                            // The file is missing on disk, so its record, attributes and item
                            // relations are deleted and a new record is built below. That record
                            // reuses the Guid taken from the old row.
                            foreach (DSFileHandler.CFileAttribute fileAttributeDB in ds.CFileAttributeTable)
                                fileAttributeDB.Delete();

                            foreach (DSFileHandler.RItem_file itemFileRel in ds.RItem_fileTable)
                                itemFileRel.Delete();
                            dbFile.Delete();
                            saveToFileServer = true;
                        }
                    }
                    catch (Exception exc)
                    {
                        throw new Exception(method + "Error while checking if the file " + fullFile + " exists on the file server.", exc);
                    }
                    finally
                    {
                        if (impersonatedUser != null)
                            impersonatedUser.Undo();
                    }
                }
            }
            else
            {
                // No match at all, so a new record is created.
                saveToFileServer = true;
            }
            if (saveToFileServer)
            {
                // A Guid is generated only when neither the caller nor a matched record supplied
                // one.
                if (fileData.guid == Guid.Empty)
                {
                    fileData.guid = Guid.NewGuid();
                }
                // New records get a fresh row and their item relations. Replaced records keep
                // their existing relations, because EditItemRelations is not called for them.
                dbFile = FileMapper.CreateDatasetFile(fileData, StorageMethod, ds, UserInfo.UserName);
                EditItemRelations(fileData, ds);
            }
            else
            {
                // A replaced record gets only a new modification time and the current storage
                // method; its other metadata columns keep their stored values.
                if (fileData.lastModified.HasValue)
                {
                    dbFile.mLastModified = fileData.lastModified.Value;
                }
                else
                {
                    dbFile.mLastModified = DateTime.Now;
                }

                // Update the storage method
                dbFile.mStorageMethod = (int)StorageMethod;
            }
            // Attributes are synced in both paths; attributes that are not on fileData are deleted
            // from ds.
            EditAttributes(fileData, ds);
            // The size comes from the array length or from the stream's Length, so the stream must
            // report its length.
            if (fileBlob != null)
                dbFile.mSize = fileBlob.GetLongLength(0);
            else
                dbFile.mSize = fileStream.Length;

            if (storeFileInDatabase)
            {
                if (dbFileContents == null)
                {
                    // For stream input the new contents row starts with an empty blob; the real
                    // bytes are written by SaveFileStreamToDatabase after this row has been
                    // committed.
                    dbFileContents = ds.CFileContentsTable.NewCFileContents();
                    dbFileContents.C_OID = dbFile.C_OID;
                    dbFileContents.C_UID = UserInfo.UserName;
                    if (fileBlob != null)
                        dbFileContents.mBlob = fileBlob;
                    else
                        dbFileContents.mBlob = new byte[0];
                    ds.CFileContentsTable.AddCFileContents(dbFileContents);
                }
                else
                {
                    // An existing contents row is edited in place with the new blob, or with an
                    // empty one when a stream is used.
                    dbFileContents.BeginEdit();

                    if (fileBlob != null)
                        dbFileContents.mBlob = fileBlob;
                    else
                        dbFileContents.mBlob = new byte[0];

                    dbFileContents.EndEdit();
                }
            }

            try
            {
                // The order matters: the dataset commit comes first so that the contents row
                // exists before chunks are written to it. The disk write follows inside the same
                // transaction, so a failing SaveFile rolls back the database changes.
                StartTransaction();
                FileHandlerDataFacade.CommitChanges(ds);
                if (!storeFileInDatabase)
                {
                    // Save the file to the file server.
                    DateTime created = fileData.created.HasValue ? fileData.created.Value : DateTime.Now;
                    // The stored dates become the disk file's creation and last-write times.
                    DateTime lastModified = fileData.lastModified.HasValue ? fileData.lastModified.Value : DateTime.Now;
                    SaveFile(fullFile, fileBlob, fileStream, created, lastModified);
                }
                // Streamed content for blob storage is written in chunks, with the contents row's
                // OID as key.
                if (storeFileInDatabase && fileStream != null)
                {
                    _log.Info("Filehandler BF - before SaveFileStreamToDatabase");
                    SaveFileStreamToDatabase(fileStream, bufferSize, dbFileContents.C_OID);
                }

                CommitTransaction();
            }
            catch
            {
                RollbackTransaction();
                // The bare throw keeps the original exception and its stack trace after the
                // rollback.
                throw;
            }

            return fileData.guid;
        }

        /// <summary>
        /// This method is doing all the work associated with
        /// the ReplaceFileContents() and ReplaceFileContentStreamed() methods
        /// </summary>
        /// <param name="fileOID"></param>
        /// <param name="fileBlob"></param>
        /// <param name="fileStream"></param>
        /// <returns></returns>
        private bool ReplaceFileContentsInternal(Guid fileOID, byte[] fileBlob, Stream fileStream, int bufferSize)
        {
            string method = className + ":ReplaceFileContentsInternal(Guid, Byte[], Stream, int): ";
            BxAssert.ArgGuidNotEmpty(fileOID, "fileOID");
            // At least one source is required. An empty array is rejected; for a stream, a missing
            // or negative buffer size becomes 4096.
            BxAssert.ArgExpression(fileBlob != null || fileStream != null, "fileBlob, fileStream", "At least a file blob or stream must be specified.");
            if (fileBlob != null)
                BxAssert.ArgExpression(fileBlob.GetLength(0) > 0, "fileBlob", "The byte array containing the file is empty.");
            else
            {
                if (bufferSize <= 0)
                    bufferSize = 4096;
            }

            // The file must exist; its row decides between blob storage and file-server storage.
            DSFileHandler ds = FileHandlerDataFacade.GetFileData(fileOID);
            if (ds.CFileSystemObjectTable.Rows.Count == 0)
            {
                throw new Exception(method + "No file with GUID " + fileOID.ToString() + " exists in the database");
            }
            DSFileHandler.CFileSystemObject fsoFile = ds.CFileSystemObjectTable[0];

            try
            {
                StartTransaction();
                fsoFile.BeginEdit();
                if (fsoFile.mStorageMethod == (int)enumStorageMethod.BLOB)
                {
                    // A contents row is fabricated instead of loading the old blob. AcceptChanges
                    // followed by SetModified makes the commit send an update for the file OID
                    // rather than an insert. For stream input the blob is set empty here and
                    // filled by the chunk write after the commit.
                    DSFileHandler.CFileContents fileContents = ds.CFileContentsTable.NewCFileContents();
                    fileContents.BeginEdit();
                    fileContents.C_OID = fileOID;
                    fileContents.C_UID = fsoFile.C_UID;
                    fileContents.C_TSTAMP = FileHandlerDataFacade.GetMaximumTimeStamp();
                    if (fileBlob != null)
                    {
                        fileContents.mBlob = fileBlob;
                    }
                    else
                    {
                        fileContents.mBlob = new byte[0];
                    }
                    fileContents.EndEdit();
                    ds.CFileContentsTable.AddCFileContents(fileContents);
                    fileContents.AcceptChanges();
                    fileContents.SetModified();
                }
                else
                {
                    // On the file server the file is rewritten in place. MinValue leaves the
                    // creation time unchanged, and the last-write time is set to DateTime.Today,
                    // so a replacement at 14:30 shows 00:00 of that day on disk while
                    // mLastModified in the database holds the full time.
                    string fullFile = Path.Combine(fsoFile.mServerName, Path.Combine(fsoFile.mPath, fsoFile.mName)) + "." + fsoFile.mFileExtension;
                    this.SaveFile(fullFile, fileBlob, fileStream, DateTime.MinValue, DateTime.Today);
                }
                // The database row gets the exact time, the new size and the updating user.
                fsoFile.mLastModified = DateTime.Now;
                if (fileBlob != null)
                    fsoFile.mSize = fileBlob.GetLongLength(0);
                else
                    fsoFile.mSize = fileStream.Length;

                fsoFile.C_UID = UserInfo.UserName;

                fsoFile.EndEdit();

                // The metadata and the contents row are committed before the stream is written, so
                // the row that the chunks target exists.
                FileHandlerDataFacade.CommitChanges(ds);

                // A failure in the chunk write is wrapped here and then wrapped again by the outer
                // catch, which rolls the transaction back.
                if (fileStream != null)
                {
                    try
                    {
                        SaveFileStreamToDatabase(fileStream, bufferSize, fileOID);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(method + "Updating the file to the database failed.", ex);
                    }
                }
                CommitTransaction();
            }
            catch (Exception ex)
            {
                RollbackTransaction();
                throw new Exception(method + "Could not update the file.", ex);
            }
            return true;
        }

        private void SaveFileStreamToDatabase(Stream fileStream, int bufferSize, Guid fileContentsOID)
        {
            // The data facade writes the stream in chunks of bufferSize into the contents row with
            // this OID.
            FileHandlerDataFacade.WriteFileChunk(fileStream, bufferSize, fileContentsOID);
        }

        /// <summary>
        /// Internal method for getting items.
        /// </summary>
        /// <param name="itemIds"></param>
        /// <param name="itemTypes"></param>
        /// <returns></returns>
        private DSFileHandler GetItemsInternal(string itemIds, string itemTypes)
        {
            BxAssert.ArgStringLength(itemIds, 0, "The id(s) of items to get is not specified.");
            BxAssert.ArgStringLength(itemTypes, 0, "The type(s) of items to get is not specified.");

            // Splitting is used only to check that both lists have the same number of entries:
            // "A1,B2" with "Order" fails, 2 against 1. The original strings are passed to the
            // facade unchanged.
            string[] values = itemIds.Split(',');
            string[] types = itemTypes.Split(',');
            BxAssert.ArgExpression(values.Length == types.Length, "itemIds, itemTypes", "The number of comma separated values must be the same");
            DSFileHandler ds = FileHandlerDataFacade.GetItems(
                itemIds, itemTypes, System.Guid.Empty);

            return ds;
        }

        /// <summary>
        /// Save a file. If the file with the same name exists it will be moved, after the new
        /// file has been successfully added the existing file will be removed. If adding the
        /// new file to the database fails the existing file will be restored to it's original name.
        /// </summary>
        /// <param name="fullFileName"></param>
        /// <param name="fileContents"></param>
        /// <param name="created"></param>
        /// <param name="lastModified"></param>
        private void SaveFile(string fullFileName, byte[] fileContents, Stream fileStream, DateTime created, DateTime lastModified)
        {
            string method = className + ":SaveFile(string, byte[], Stream, DateTime, DateTime): ";
            // The existing file is moved aside to a unique name in the same directory, so
            // "\\srv\share\docs\report.pdf" becomes "\\srv\share\docs\report TEMP <guid>.pdf". It
            // can then be moved back if writing fails.
            string tempFile = Path.Combine(Path.GetDirectoryName(fullFileName), Path.GetFileNameWithoutExtension(fullFileName) + " TEMP " +
                Guid.NewGuid().ToString() + Path.GetExtension(fullFileName));
            bool fileMoved = false;
            WindowsImpersonationContext impersonatedUser = null;
            FileStream fs = null;
            FileInfo fInfoDest = null;

            try
            {
                ImpersonateIf(ref impersonatedUser);
                // Move the file before trying to save it
                if (System.IO.File.Exists(fullFileName))
                {
                    // A leftover file with the same temporary name is removed so that Move cannot
                    // fail on an existing target.
                    if (System.IO.File.Exists(tempFile)) System.IO.File.Delete(tempFile);
                    System.IO.File.Move(fullFileName, tempFile);
                    fileMoved = true;
                }

                // Make sure the directory exist, if not create it
                string dirName = Path.GetDirectoryName(fullFileName);
                // Missing directories, including parent directories, are created before the file
                // is opened.
                if (!Directory.Exists(dirName))
                {
                    Directory.CreateDirectory(dirName);
                }

                fInfoDest = new FileInfo(fullFileName);
                // CreateNew fails if the file exists; the target is absent at this point because
                // any earlier file has been moved aside.
                fs = fInfoDest.Open(FileMode.CreateNew, FileAccess.Write, FileShare.None);

                // Write the data using a filestream
                if (fileContents != null)
                {
                    fs.Write(fileContents, 0, fileContents.GetLength(0));
                }
                else
                {
                    byte[] buffer = new byte[4096];
                    int bytesRead = 0;
                    // The stream is rewound, so it must be seekable, and is copied in 4096-byte
                    // blocks. It is closed afterwards, so the caller cannot use it again.
                    fileStream.Position = 0;
                    while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        fs.Write(buffer, 0, bytesRead);
                    }
                    fileStream.Close();
                }
                fs.Flush();
                fs.Close();
                // The timestamps are set after the stream is closed so the close does not
                // overwrite them; DateTime.MinValue leaves the corresponding time unchanged.
                if (created != DateTime.MinValue)
                    fInfoDest.CreationTime = created;
                if (lastModified != DateTime.MinValue)
                    fInfoDest.LastWriteTime = lastModified;
                fInfoDest = null;

                // The backup is removed only after the new file has been written completely.
                if (fileMoved)
                    System.IO.File.Delete(tempFile);
            }
            catch (IOException ex)
            {
                // Restore the backup if the new file could not be added.
                if (fileMoved)
                {
                    // On an IOException any partial new file is removed and the original is moved
                    // back under its name. Other exceptions are wrapped by the next handler
                    // without this restore.
                    if (System.IO.File.Exists(fullFileName)) System.IO.File.Delete(fullFileName);
                    System.IO.File.Move(tempFile, fullFileName);
                }
                throw new Exception("Could not add the file " + fullFileName + " to the file server.", ex);
            }
            catch (Exception exc)
            {
                throw new Exception(method + "Error while trying to add the file " + fullFileName + " to the file server", exc);
            }
            finally
            {
                // Closing a stream that is already closed does nothing, so this covers both the
                // success and the failure paths. Impersonation is undone last.
                if (fs != null)
                    fs.Close();
                if (impersonatedUser != null)
                    impersonatedUser.Undo();
            }
        }

        /// <summary>
        /// Add a file type or file attribute type.
        /// To avoid duplicates, a file type or a file attribute type cannot
        /// be added using this method.
        /// </summary>
        /// <param name="typeData">Has properties name and description.</param>
        private bool AddType(Type typeData, string sTypeConcept)
        {
            bool returnValue = false;

            BxAssert.ArgStringLength(sTypeConcept, 0, "Type concept not specified.");
            BxAssert.ArgStringLength(typeData.name, 0, "Name of type not specified.");

            // Names are checked within one concept, so the same name can exist once as a FileType
            // and once as an ItemType.
            DSFileHandler ds = FileHandlerDataFacade.GetTypes(typeData.name, sTypeConcept);
            if (ds.ATypeCategoryTable.Rows.Count == 0)
            {
                // The mapper adds the new type row to ds, so committing ds inserts it.
                DSFileHandler.ATypeCategory typeCategory = FileMapper.CreateDatasetType(typeData, sTypeConcept, ds, UserInfo.UserName);

                try
                {
                    StartTransaction();
                    FileHandlerDataFacade.CommitChanges(ds);
                    CommitTransaction();
                }
                catch (Exception ex)
                {
                    RollbackTransaction();
                    throw ex;
                }
                returnValue = true;
            }
            else
            {
                throw new System.Data.ConstraintException("The TypeCategory already exists in the database.");
            }
            return returnValue;
        }

        /// <summary>
        /// Delete a file type.
        /// </summary>
        /// <param name="typeName">The name of the type to remove.</param>
        /// <returns></returns>
        private bool DeleteType(string typeName, string sTypeConcept, out string errorMsg)
        {
            bool retVal = false;
            // Every failure inside the try, including the argument assertions, a missing or
            // ambiguous type and database errors, ends up as false with the exception message in
            // errorMsg.
            errorMsg = string.Empty;
            try
            {
                BxAssert.ArgStringLength(sTypeConcept, 0, "Type concept not specified.");
                BxAssert.ArgStringLength(typeName, 0, "Name of type not specified.");

                DSFileHandler ds = FileHandlerDataFacade.GetTypes(typeName, sTypeConcept);
                // Exactly one match is required; zero or several matches raise an exception that
                // the outer catch turns into an error message.
                if (ds.ATypeCategoryTable.Rows.Count == 1)
                {
                    try
                    {
                        StartTransaction();
                        ds.ATypeCategoryTable.Rows[0].Delete();
                        FileHandlerDataFacade.CommitChanges(ds);
                        CommitTransaction();
                    }
                    catch (Exception ex)
                    {
                        RollbackTransaction();
                        throw ex;
                    }
                }
                else if (ds.ATypeCategoryTable.Rows.Count == 0)
                {
                    throw new ApplicationException(string.Format("The type {0} does not exist.", typeName));
                }
                else if (ds.ATypeCategoryTable.Rows.Count > 1)
                {
                    throw new ApplicationException(string.Format("More than one type match the specified type {0}.", typeName));
                }
                retVal = true;
            }
            catch (Exception ex)
            {
                retVal = false;
                errorMsg = ex.Message;
            }
            return retVal;
        }

        /// <summary>
        /// Get all types that match the concept.
        /// </summary>
        /// <returns></returns>
        private Type[] GetTypes(string concept)
        {
            BxAssert.ArgStringLength(concept, 0, "The concept of types to get is not specified.");

            // An empty name lists every type of the given concept.
            DSFileHandler ds = FileHandlerDataFacade.GetTypes(string.Empty, concept);

            DataRowCollection tcRows = ds.ATypeCategoryTable.Rows;
            DSFileHandler.ATypeCategory tc;

            // Every type row is mapped into the array in table order.
            Type[] types = new Type[tcRows.Count];
            int i = 0;
            foreach (DataRow row in tcRows)
            {
                tc = row as DSFileHandler.ATypeCategory;
                types[i] = FileMapper.GetType(tc);
                i++;
            }
            return types;
        }

        /// <summary>
        /// Write file attribute data to a dataset ready to be committed to the database.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="ds"></param>
        private void EditAttributes(File file, DSFileHandler ds)
        {
            DataRow[] faRows;
            DSFileHandler.CFileAttribute dbFileAttribute;
            foreach (FileAttribute fileAttribute in file.AttributeList)
            {
                // Attribute rows are matched by type name and file Guid with a DataTable filter.
                // Both values sit inside single quotes, so the type name is escaped first.
                faRows = ds.CFileAttributeTable.Select("rType_Name = '" + EscapeFilterValue(fileAttribute.type) + "' and rFile = '" + file.guid.ToString() + "'");
                if (faRows.GetLength(0) > 0)
                {
                    // An existing attribute of the same type is updated in place: value,
                    // description and updating user.
                    dbFileAttribute = faRows[0] as DSFileHandler.CFileAttribute;
                    dbFileAttribute.BeginEdit();
                    dbFileAttribute.C_UID = UserInfo.UserName;
                    dbFileAttribute.mRepresentationValue = fileAttribute.value;
                    dbFileAttribute.mDescription = fileAttribute.description;
                    dbFileAttribute.EndEdit();
                }
                else
                {
                    // Attributes without a matching row get a new row that the mapper adds to ds.
                    dbFileAttribute = FileMapper.CreateDatasetFileAttribute(fileAttribute, file, ds, UserInfo.UserName);
                }
            }

            // Remove attributes which has been removed
            FileAttribute fa = null;
            // Second pass: any attribute row whose type is no longer in the file's list is marked
            // deleted, so removing an attribute from AttributeList removes it in the database on
            // commit.
            foreach (DSFileHandler.CFileAttribute dbFa in ds.CFileAttributeTable)
            {
                fa = file.AttributeList.FindItem("type", dbFa.rType_Name) as FileAttribute;
                if (fa == null)
                {
                    dbFa.Delete();
                }
            }
        }

        /// <summary>
        /// Write item data to a dataset ready to be committed to the database.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="ds"></param>
        private void EditItemRelations(File file, DSFileHandler ds)
        {
            DSFileHandler.CItem dbItem;

            // Add new item-file relations or edit existing
            DataRow[] itemRows;
            DSFileHandler.RItem_file dbItemFileRelation;
            foreach (Item item in file.ItemList)
            {
                // Item rows are matched by id and type with a filter expression, with both values
                // escaped; an item that is missing from ds is created.
                itemRows = ds.CItemTable.Select("mId = '" + EscapeFilterValue(item.id) + "' and rType_Name = '" + EscapeFilterValue(item.type) + "'");

                if (itemRows.GetLength(0) == 0)
                {
                    dbItem = FileMapper.CreateDatasetItem(item, ds, UserInfo.UserName);
                }
                else
                {
                    dbItem = itemRows[0] as DSFileHandler.CItem;
                }

                // A relation row is created only when none exists for this item and file pair, so
                // items that are already related are not added twice.
                dbItemFileRelation = ds.RItem_fileTable.FindByrItemrFile(dbItem.C_OID, file.guid);
                if (dbItemFileRelation == null)
                {
                    dbItemFileRelation = FileMapper.CreateItemFileRelation(file.guid, dbItem.C_OID, ds, UserInfo.UserName);
                }
            }

            // Remove related items which no longer exist
            ItemList items = null;
            Item itm = null;
            // The rows are copied into an ArrayList first, so marking relations deleted does not
            // disturb the enumeration.
            ArrayList dbItmRows = new ArrayList(ds.RItem_fileTable.Rows);
            foreach (DSFileHandler.RItem_file dbItmFileRel in dbItmRows)
            {
                dbItem = ds.CItemTable.FindByC_OID(dbItmFileRel.rItem);
                if (dbItem != null)
                {
                    // A relation is removed when the file lists no item of that type. Otherwise
                    // the stored id is looked for as is, then upper-cased, then lower-cased, and
                    // the relation is removed only when none of the three is found; a stored
                    // "ab12" is also looked up as "AB12" and as "ab12".
                    items = file.ItemList.FindItems("type", dbItem.rType_Name);
                    if (items.Count == 0)
                    {
                        dbItmFileRel.Delete();
                    }
                    else
                    {
                        itm = items.FindItem("id", dbItem.mId) as Item;
                        if (itm == null)
                        {
                            itm = items.FindItem("id", dbItem.mId.ToUpper()) as Item;
                            if (itm == null)
                            {
                                itm = items.FindItem("id", dbItem.mId.ToLower()) as Item;
                                if (itm == null)
                                {
                                    dbItmFileRel.Delete();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Escape a value for use inside a quoted DataTable filter expression.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            // Doubles single quotes, as DataTable filter expressions require inside quoted
            // literals: O'Brien becomes O''Brien. Null stays null, and concatenation then treats
            // it as an empty string.
            return value == null ? null : value.Replace("'", "''");
        }

        private void AddString(File file, string attribute, string userName)
        {
            // A null file, for example when GetFileRevision found nothing, is ignored without
            // error.
            if (file == null)
                return;
            FileAttribute fileAttribute;

            // The attribute holds a semicolon-separated list: a new attribute starts with the user
            // name, and an existing one gets ";" and the name appended unless the value already
            // contains it.
            fileAttribute = file.AttributeList.FindItem("type", attribute) as FileAttribute;
            if (fileAttribute == null)
            {
                fileAttribute = new FileAttribute();
                fileAttribute.type = attribute;
                fileAttribute.value = userName;
                file.AttributeList.Add(fileAttribute);
            }
            else
            {
                if (!fileAttribute.value.Contains(userName))
                {
                    if (fileAttribute.value.Length > 0)
                        fileAttribute.value += ";";
                    fileAttribute.value += userName;
                }
            }

            // If the update fails, the attribute type is registered and the update is tried once
            // more. If the type already exists, AddFileAttributeType throws a ConstraintException,
            // and that exception propagates from here.
            try
            {
                this.UpdateFileData(file);
            }
            catch
            {
                Type fileAttributeType = new Type();
                fileAttributeType.name = attribute;
                this.AddFileAttributeType(fileAttributeType);
                this.UpdateFileData(file);
            }
        }

        private void RemoveString(File file, string attribute, string userName)
        {
            // A null file is ignored, as in AddString.
            if (file == null)
                return;
            FileAttribute fileAttribute;

            fileAttribute = file.AttributeList.FindItem("type", attribute) as FileAttribute;
            if (fileAttribute != null)
            {
                if (fileAttribute.value.Contains(userName))
                {
                    // All occurrences are removed, then doubled separators are collapsed and the
                    // ends trimmed: removing "bob" from "ann;bob;cid" gives "ann;;cid" and then
                    // "ann;cid"; removing "ann" gives ";bob;cid" and then "bob;cid".
                    fileAttribute.value = fileAttribute.value.Replace(userName, "");
                    fileAttribute.value = fileAttribute.value.Replace(";;", ";");
                    fileAttribute.value = fileAttribute.value.Trim(new char[] { ';' });
                    // The file is written back only when the name was present, so removing a user
                    // who is not listed causes no database update.
                    this.UpdateFileData(file);
                }
            }
        }

        /// <summary>
        /// Impersonate a user, currently hardcoded to impersonate a user given in
        /// the application settings.
        /// </summary>
        /// <returns></returns>
        private WindowsImpersonationContext Impersonate()
        {
            WindowsImpersonationContext impersonationContext = null;
            try
            {
                // The account, domain and password are read from app settings; an empty user name
                // means no account is configured.
                string userName = BxContext.GetStringValueFromAppSettings("FileHandlerUser", string.Empty);
                string domain = BxContext.GetStringValueFromAppSettings("FileHandlerDomain", string.Empty);
                string password = BxContext.GetStringValueFromAppSettings("FileHandlerPW", string.Empty);

                System.Security.Principal.WindowsIdentity tempWindowsIdentity = System.Security.Principal.WindowsIdentity.GetCurrent();

                // Lets just see if we can authenticate against account
                if (userName != null && userName.Length > 0)
                {
                    IntPtr token = IntPtr.Zero;
                    // LogonUser produces a token for the configured account, and a WindowsIdentity
                    // built from that token is impersonated.
                    bool returnValue = LogonUser(userName, domain, password, LOGON32_LOGON_INTERACTIVE, LOGON32_PROVIDER_DEFAULT, ref token);

                    if (returnValue == false)
                    {
                        // The Win32 error code is available because the import sets SetLastError.
                        int ret = Marshal.GetLastWin32Error();
                        throw new Exception("LogonUser returned false, LastWin32Error: " + ret);
                    }
                    tempWindowsIdentity = new System.Security.Principal.WindowsIdentity(token);
                    impersonationContext = tempWindowsIdentity.Impersonate();
                }
                // Without a configured account no context is created, so this exception is thrown.
                // Every exception in the method is wrapped as "Error while trying to impersonate".
                if (impersonationContext == null)
                {
                    throw new Exception("Unable to impersonate user");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error while trying to impersonate", ex);
            }
            return impersonationContext;
        }

        private void ImpersonateIf(ref WindowsImpersonationContext impersonatedUser)
        {
            // Impersonate properly
            bool impersonateFileHandlerSetting = BxContext.GetBoolValueFromAppSettings("Impersonate", false);
            // With the Impersonate setting off, impersonatedUser stays null and the callers'
            // finally blocks skip Undo.
            if (impersonateFileHandlerSetting)
            {
                impersonatedUser = System.Security.Principal.WindowsIdentity.GetCurrent().Impersonate();
                impersonatedUser = this.Impersonate();
            }
        }

        public bool CommitChanges(DSFileHandler ds)
        {
            TraceSwitch debugTraceSwitch = new TraceSwitch("GALDALOR.BRIX.FileHandler", "GALDALOR.BRIX.FileHandler");
            // A public helper that commits a whole dataset in its own transaction. The transaction
            // is started before the try, so a failing StartTransaction is not rolled back here.
            StartTransaction();
            try
            {
                FileHandlerDataFacade.CommitChanges(ds);
                CommitTransaction();
            }
            catch (Exception ex)
            {
                // The failure is logged under this method's name with the user name through BxLog.
                // The transaction is then rolled back and the original exception rethrown
                // unchanged.
                string dbMessage = ex.Message;
                BxLog.LogError(System.Reflection.MethodInfo.GetCurrentMethod().Name, dbMessage, this.UserInfo.UserName, debugTraceSwitch, true);
                RollbackTransaction();
                throw;
            }

            return true;
        }



        #endregion Additional methods
        /// <summary>
        /// A single log4net logger shared by all instances, used by SearchFiles and the streamed
        /// add methods.
        /// </summary>
        private static ILog _log = LogManager.GetLogger(typeof(FileHandlerBF));
    }
}
