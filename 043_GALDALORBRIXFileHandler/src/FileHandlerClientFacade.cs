using System;
using System.IO;
using System.IO.Compression;

using GALDALOR.BRIX.Basis;

using BFWebService = GALDALOR.BRIX.FileHandler.FileHandlerCF;

namespace GALDALOR.BRIX.FileHandler
{
	/// <summary>
	/// File handler client that keeps a local cache of the handled files.
	/// </summary>
	public class FileHandlerClientFacade : FileHandlerCF
	{
		private String fileCachePath = String.Empty;
		private Boolean doCache = true;
		private Boolean cachePropertyReadFromConfig = false;

		/// <summary>
		/// Constructor initializing FileHandler connection.
		/// </summary>
		/// <param name="connectionType"> 
		/// The type of connection determines the meaning of <code>connectionArg</code>,
		///	as follows:
		///		<list type="table">	
		///			<item>
		///				<term>Local</term>
		///				<description>connectionArg should be <code>FileHandler</code></description>
		///			</item>
		///			<item>
		///				<term>Remote</term>
		///				<description>connectionArg should contain the web address of the file handler web service, 
		///					for instance <code>http://devweb.example/filelocation</code></description>
		///			</item>
		///		</list>
		///
		/// </param>
		/// <param name="userInfo"></param>
		public FileHandlerClientFacade(BFConnectionType connectionType, IUserInfo userInfo)
			: base(connectionType, userInfo, string.Empty)
		{
		}

		/// <summary>
		/// Constructor initializing FileHandler connection.
		/// </summary>
		/// <param name="connectionType"> 
		/// The type of connection determines the meaning of <code>connectionArg</code>,
		///	as follows:
		///		<list type="table">	
		///			<item>
		///				<term>Local</term>
		///				<description>connectionArg should be <code>FileHandler</code></description>
		///			</item>
		///			<item>
		///				<term>Remote</term>
		///				<description>connectionArg should contain the web address of the file handler web service, 
		///					for instance <code>http://devweb.example/filelocation</code></description>
		///			</item>
		///		</list>
		///
		/// </param>
		/// <param name="userInfo"></param>
		/// <param name="sessionId"></param>
		public FileHandlerClientFacade(BFConnectionType connectionType, IUserInfo userInfo, string sessionId)
			: base(connectionType, userInfo, sessionId)
		{
		}

		/// <summary>
		/// Compresses the input bytes using a GZipStream
		/// </summary>
		/// <param name="uncompressedBytes">
		/// 
		/// </param>
		/// <returns></returns>
		public static byte[] Compress(byte[] uncompressedBytes)
		{
			MemoryStream memoryStream = new MemoryStream();

			// leaveOpen is false, so disposing the GZipStream also closes memoryStream. ToArray
			// still works on a closed MemoryStream, and the gzip footer is written only on
			// dispose, so the array must be read after the using block.
			using (GZipStream gZipStream = new GZipStream(memoryStream, CompressionMode.Compress, false))
			{
				gZipStream.Write(uncompressedBytes, 0, uncompressedBytes.Length);
			}

			byte[] compressedBytes = memoryStream.ToArray();
			return compressedBytes;
		}

		/// <summary>
		/// Uncompress the byte array (GZip) to byte array (file starts with '\0')
		/// </summary>
		/// <param name="compressedBytes"></param>
		/// <returns></returns>
		public static byte[] Uncompress(byte[] compressedBytes)
		{
			// Create a GZIP stream with decompression mode.
			// ... Then create a buffer and write into while reading from the GZIP stream.
			MemoryStream stream = new MemoryStream();
			// Copies the input into a fresh stream and rewinds it to position 0 so the GZipStream
			// reads from the start.
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write(compressedBytes);
			stream.Position = 0;

			MemoryStream unzippiedStream = new MemoryStream();
			// Disposing the GZipStream also closes stream. unzippiedStream stays open and is read
			// afterwards.
			using (GZipStream gzip = new GZipStream(stream, CompressionMode.Decompress))
			{
				CopyStream(gzip, unzippiedStream);
			}
			byte[] uncompressedBytes = unzippiedStream.ToArray();
			return uncompressedBytes;
		}

		private static void CopyStream(Stream input, Stream output)
		{
			byte[] buffer = new byte[4096];
			int length;
			// Read returns 0 only at end of stream. A shorter count is not the end, so the loop
			// keeps going until 0.
			while ((length = input.Read(buffer, 0, buffer.Length)) != 0)
			{
				output.Write(buffer, 0, length);
			}
		}

		/// <summary>
		/// Downloads the file identified by the fileOID. If caching is enabled this method
		/// will first check if the file exists in the cache and if not download it and store
		/// it in the cache. This implementation will only fecth the file from the webservice
		/// if the file is not in the cache. If caching is turned off an empty string is returned.
		/// </summary>
		/// <param name="fileOID"></param>
		/// <returns></returns>
		public string DownloadFile(Guid fileOID)
		{
			string filePath;

			// If caching is disabled do not cache the file.
			if (!DoCache)
				return string.Empty;

			// A cache hit returns the path at once without contacting the store, so a newer
			// revision on the server is not picked up.
			string fileNameWoPath = FindCachedFileName(fileOID);
			if (fileNameWoPath.Length > 0)
			{
				return Path.Combine(FileCachePath, fileNameWoPath);
			}

			filePath = string.Empty;

			// base.GetFile is called here on purpose to skip the cached override, because the
			// cache has already been checked.
			File file = base.GetFile(fileOID);
			if (file != null)
			{
				fileNameWoPath = CreateCachedFileName(file.guid, file.group, file.fileExtension);
				filePath = Path.Combine(FileCachePath, fileNameWoPath);
				SaveFileInCache(file);
			}

			return filePath;
		}

		public Guid AddFileFromPath(string fromPath, File fileData, bool forceNewFile)
		{
			byte[] fileContent = GetFileContent(fromPath);
			Guid fileGuid = AddFile(fileContent, fileData, forceNewFile);
			return fileGuid;
		}

		public bool ReplaceFileContentsFromPath(Guid fileOID, string fromPath)
		{
			byte[] fileContent = GetFileContent(fromPath);
			bool result = ReplaceFileContents(fileOID, fileContent);
			return result;
		}

		/// <summary>
		/// When a file is delete from the File Handler it will also trigger the deletion from the cache.
		/// </summary>
		/// <param name="fileOID"></param>
		/// <returns></returns>
		public override bool DeleteFile(Guid fileOID)
		{
			// The cache entry is removed even when the store reports failure, so a later read goes
			// back to the store.
			bool result = base.DeleteFile(fileOID);
			DeleteFileFromCache(fileOID);
			return result;
		}

		/// <summary>
		/// When a file group is deleted from the File Handler it will also trigger
		/// the deletion of all cached files in the group.
		/// </summary>
		/// <param name="groupOID"></param>
		/// <returns></returns>
		public override bool DeleteAllFileRevisions(Guid groupOID)
		{
			// Group members are looked up before the store deletes them; after
			// base.DeleteAllFileRevisions the query would find nothing to remove from the cache.
			if (DoCache)
			{
				File selectFile = new File();
				selectFile.group = groupOID;
				File[] filesToDelteFromCache = GetFiles(selectFile);

				foreach (File file in filesToDelteFromCache)
				{
					DeleteFileFromCache(file.guid);
				}
			}

			// The store delete runs whether or not caching is on. Only the cache cleanup depends
			// on DoCache.
			return base.DeleteAllFileRevisions(groupOID);
		}

		/// <summary>
		/// After adding the file in the FileHandler the file will also be added to the cache
		/// </summary>
		/// <param name="fileBlob"></param>
		/// <param name="fileData"></param>
		/// <param name="forceNewFile"></param>
		/// <returns></returns>
		public override Guid AddFile(byte[] fileBlob, File fileData, bool forceNewFile)
		{
			Guid fileGuid = base.AddFile(fileBlob, fileData, forceNewFile);
			// The cache name is built from the returned guid and the caller's group and extension,
			// because fileData may not carry the new guid yet.
			SaveFileInCache(fileBlob, CreateCachedFileName(fileGuid, fileData.group, fileData.fileExtension));
			return fileGuid;
		}

		/// <summary>
		/// When creating a new revision of a FileHandler file the cache will also need to be updated.
		/// </summary>
		/// <param name="fileBlob"></param>
		/// <param name="fileData"></param>
		/// <returns></returns>
		public override File AddFileRevision(byte[] fileBlob, File fileData)
		{
			File addedRevision = base.AddFileRevision(fileBlob, fileData);
			SaveFileInCache(fileBlob, CreateCachedFileName(addedRevision.guid, addedRevision.group, addedRevision.fileExtension));
			return addedRevision;
		}

		/// <summary>
		/// When the content of a FileHandler file is check-in it will also need to update the file in the cache.
		/// </summary>
		/// <param name="fileBlob"></param>
		/// <param name="fileData"></param>
		/// <param name="userName"></param>
		/// <returns></returns>
		public override File CheckIn(byte[] fileBlob, File fileData, string userName)
		{
			File checkInFile = base.CheckIn(fileBlob, fileData, userName);
			SaveFileInCache(fileBlob, CreateCachedFileName(checkInFile.guid, checkInFile.group, checkInFile.fileExtension));
			return checkInFile;
		}

		/// <summary>
		/// If replacing the file contents the cache will also need to be updated.
		/// </summary>
		/// <param name="fileOID"></param>
		/// <param name="fileBlob"></param>
		/// <returns></returns>
		public override bool ReplaceFileContents(Guid fileOID, byte[] fileBlob)
		{
			// The cached name is looked up before the store call. Only a file that is already
			// cached is overwritten, under its existing name and extension; an uncached file stays
			// uncached.
			string fileNameWoPath = FindCachedFileName(fileOID);
			bool result = base.ReplaceFileContents(fileOID, fileBlob);
			if (result && fileNameWoPath.Length > 0)
			{
				SaveFileInCache(fileBlob, fileNameWoPath);
			}
			return result;
		}

		/// <summary>
		/// If the file is in the cache it is built from the cached content.
		/// Else the file will be fetched from the FileHandler and stored in the cache.
		/// </summary>
		/// <param name="fileOID"></param>
		/// <returns></returns>
		public override File GetFile(Guid fileOID)
		{
			File file;
			// Check if the file is in the cache
			string fileNameWoPath = FindCachedFileName(fileOID);
			if (fileNameWoPath.Length > 0)
			{
				// The metadata about the file are not stored in the cache so get one file without content
				// and populate with the cached content.
				file = new File();
				// The returned file points at the cache folder, and its name is the bare guid, not
				// the cached file name. Group, dates and other metadata stay unset.
				file.path = FileCachePath;
				file.name = fileOID.ToString();
				// Path.GetExtension keeps the leading dot, for example ".pdf".
				file.fileExtension = Path.GetExtension(fileNameWoPath);
				byte[] fileContent = null;
				fileContent = GetFileFromCache(fileOID);
				file.content = fileContent;
			}
			else
			{
				// Fetch the file from the fileHandler
				file = base.GetFile(fileOID);
				// And update the cache
				if (file != null)
				{
					SaveFileInCache(file);
				}
			}
			return file;
		}

		#region Private Properties
		private Boolean DoCache
		{
			get
			{
				// The setting is read once per instance, and later config changes are not seen. It
				// defaults to true when the key is absent.
				if (!cachePropertyReadFromConfig)
				{
					doCache = BxContext.GetBoolValueFromAppSettings("GALDALOR.BRIX.FileHandler.DoCache", true);
					cachePropertyReadFromConfig = true;
				}
				return doCache;
			}
		}

		private String FileCachePath
		{
			get
			{
				if (DoCache)
				{
					// An empty cached path means "not resolved yet", so resolution repeats until a
					// non-empty value is found.
					if (fileCachePath == null || fileCachePath.Length == 0)
					{
						fileCachePath = BxContext.GetStringValueFromAppSettings("GALDALOR.BRIX.FileHandler.FileCachePath", String.Empty);
						if (fileCachePath == null || fileCachePath.Length == 0)
						{
							try
							{
								// If "temp" is unset, this yields "\FileHandlerCache", a
								// root-relative path, not an empty string, so the hard-coded
								// fallback below does not apply.
								fileCachePath = Environment.GetEnvironmentVariable("temp") + "\\FileHandlerCache";
							}
							catch (System.Security.SecurityException)
							{
								// The windows user does not have the rights to get
								// an environment variabel. Then skip this and use a default path instead.
							}
							if (fileCachePath == null || fileCachePath.Length == 0)
							{
								fileCachePath = @"c:\temp\FileHandlerCache";
							}
						}
						// The folder is created only when the path is first resolved. If it is
						// removed later, cache writes and lookups will throw.
						if (!Directory.Exists(fileCachePath))
						{
							Directory.CreateDirectory(fileCachePath);
						}
					}
				}
				else
				{
					// With caching off the path is always empty, so callers that combine it get a
					// bare file name.
					fileCachePath = string.Empty;
				}
				return fileCachePath;
			}
		}
		#endregion

		#region Private Methodes for Cach Handling
		// Using a first-come first-serve algorithme for deciding what to cache. No LRU is implemented.
		// Cache guards against filname clashes, but not enough to be used by more than one user.

		private void SaveFileInCache(File file)
		{
			if (DoCache)
			{
				string fileNameWoPath = CreateCachedFileName(file.guid, file.group, file.fileExtension);
				SaveFileInCache(file.content, fileNameWoPath);
				// The timestamps are applied after the content is written, because writing the
				// file would otherwise reset the last-write time.
				string fileNameWithPath = Path.Combine(FileCachePath, fileNameWoPath);
				if (file.created.HasValue)
					System.IO.File.SetCreationTime(fileNameWithPath, (DateTime) file.created);
				if (file.lastModified.HasValue)
					System.IO.File.SetLastWriteTime(fileNameWithPath, (DateTime) file.lastModified);
			}
		}

		/// <summary>
		/// Save the file content the the cache folder using the fileName as specified.
		/// </summary>
		/// <param name="fileContent"></param>
		/// <param name="fileName"></param>
		private void SaveFileInCache(byte[] fileContent, string fileName)
		{
			// Save file in cache
			if (DoCache)
			{
				// Get entrypath and filename
				string fileFullPath = Path.Combine(FileCachePath, fileName);

				// If the file already exists delete the file
				if (System.IO.File.Exists(fileFullPath))
				{
					// Attributes are reset first so a read-only cached file can still be deleted.
					System.IO.File.SetAttributes(fileFullPath, FileAttributes.Normal);
					System.IO.File.Delete(fileFullPath);
				}

				// Create a new file and save it.
				FileStream sWriter = null;

				try
				{
					// Create binary file stream from byte array
					sWriter = new FileStream(fileFullPath, System.IO.FileMode.CreateNew, System.IO.FileAccess.Write);
					// fileContent must be non-null; a null blob throws here after the old cached
					// copy has already been deleted.
					sWriter.Write(fileContent, 0, fileContent.GetLength(0));
					sWriter.Flush();
				}
				finally
				{
					if (sWriter != null)
					{
						sWriter.Close();
					}
				}
			}
		}

		/// <summary>
		/// Will fetch a file from the filecache.
		/// </summary>
		/// <param name="fileOID"></param>
		/// <returns></returns>
		private byte[] GetFileFromCache(Guid fileOID)
		{
			if (DoCache)
			{
				string fileNameWoPath = FindCachedFileName(fileOID);

				if (fileNameWoPath.Length > 0)
				{
					return GetFileContent(Path.Combine(FileCachePath, fileNameWoPath));
				}
			}
			return null;
		}

		private void DeleteFileFromCache(Guid fileOID)
		{
			// An empty guid would make the lookup pattern "00000000-...*.*", so it is skipped.
			if (DoCache && (fileOID != Guid.Empty))
			{
				string fileNameWoPath = FindCachedFileName(fileOID);

				if (fileNameWoPath.Length > 0)
				{
					// Failures such as a locked or vanished file are swallowed, so a stale cache
					// entry may remain.
					try
					{
						string fileNameWithPath = Path.Combine(FileCachePath, fileNameWoPath);
						System.IO.File.SetAttributes(fileNameWithPath, FileAttributes.Normal);
						System.IO.File.Delete(fileNameWithPath);
					}
					catch (Exception)
					{
						// Do nothing
					}
				}
			}
		}

		private byte[] GetFileContent(string fileNameAndPath)
		{
			FileStream contentStream = null;
			byte[] fileContent = null;
			int countBytesRead = -1;

			try
			{
				// Try to open the file first
				contentStream = new FileStream(fileNameAndPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				// The buffer is sized to the length at open time. A single Read may return fewer
				// bytes, and the count is not checked.
				fileContent = new byte[contentStream.Length];
				countBytesRead = contentStream.Read(fileContent, 0, fileContent.GetLength(0));
			}
			finally
			{
				if (contentStream != null)
				{
					contentStream.Close();
				}
			}
			return fileContent;
		}

		/// <summary>
		/// Looks in the cache folder for the file name of the cached file with the guid of the file.
		/// If no file with the pre fix found empty string is returned.
		/// If a file is found the fileName excluding path is returned.
		/// </summary>
		/// <param name="fileOID"></param>
		/// <returns></returns>
		private string FindCachedFileName(Guid fileOID)
		{
			string fileName = String.Empty;

			if (DoCache)
			{
				// The pattern is the file guid followed by anything, so the first match wins
				// whatever group or extension follows; the result depends on directory order if
				// several files share the guid.
				string[] cachedFiles
					= System.IO.Directory.GetFiles(FileCachePath, fileOID.ToString() + "*.*");
				if (cachedFiles.GetLength(0) > 0)
				{
					fileName = System.IO.Path.GetFileName(cachedFiles[0]);
				}
			}
			return fileName;
		}

		/// <summary>
		/// Returns the filename excluding path as a combination of guid and groupGuid and the specified extension.
		/// </summary>
		/// <param name="fileOID"></param>
		/// <param name="groupOID"></param>
		/// <param name="extension"></param>
		/// <returns></returns>
		private string CreateCachedFileName(Guid fileOID, Guid groupOID, string extension)
		{
			string fileName = String.Empty;
			// Examples: guid g, group h, extension "pdf" gives "g_h.pdf". Guid g with no group
			// gives "g.pdf". An empty extension still adds a trailing ".".
			if (fileOID != Guid.Empty)
				fileName = fileOID.ToString();
			if (groupOID != Guid.Empty)
				fileName = fileName + "_" + groupOID.ToString();
			// The extension is expected without a leading dot, or the name gets "..".
			fileName = fileName + "." + extension;
			return fileName;
		}
		#endregion

	}
}
