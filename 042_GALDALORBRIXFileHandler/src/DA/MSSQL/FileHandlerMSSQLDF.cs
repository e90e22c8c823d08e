namespace GALDALOR.BRIX.FileHandler.DA.MSSQL 
{	
	using System;
	using System.IO;
	using System.Diagnostics;
	using System.Data;
	using System.Data.SqlClient;

	using GALDALOR.BRIX.Basis;
	

	/// <summary>
	/// This data facade class is responsible for reading and writing File information in an MS SQL Server database.
	/// </summary>
	public class FileHandlerMSSQLDF : DataFacadeSQLBase, IFileHandlerDF
	{

		
		/// <summary>
		/// Constructs a new FileHandlerMSSQLDF instance.
		/// </summary>
		/// <param name="connectionString">A String value that contains the connection string 
		/// used to connect to the back-end Database.</param>
		/// <param name="offlineSession">An OfflineSession instance containing session information 
		/// used to support offline user actions.</param>
		public FileHandlerMSSQLDF(string connectionString, OfflineSession offlineSession)
			: base(connectionString, offlineSession)
		{
		}
		
		/// <summary>
		/// Use this switch to toggle Message Logging for this DataFacade Class.
		/// </summary>
		private TraceSwitch traceSwitch = new TraceSwitch("GALDALOR.BRIX.FileHandler", "GALDALOR.BRIX.FileHandler");
		
		/// <summary>
		/// Use this method to toggle whether the DF class should record its update actions to the OfflineDatabase. 
		/// This is done to prevent loop situations where a method updates the OfflineDatabase by calling the method into itself.
		/// </summary>
		private bool recordOfflineTransaction = true;
		
		/// <summary>
		/// Use this method to toggle whether the DF class should record its update actions to the OfflineDatabase. 
		/// This is done to prevent loop situations where a method updates the OfflineDatabase by calling the method into itself.
		/// </summary>
		public bool RecordOfflineTransaction
		{
			set{ this.recordOfflineTransaction = value; }
			get{ return this.recordOfflineTransaction; }
		}


		#region MDA Main Error Handler for catching SQL Exceptions
		/// <summary>
		/// Fired when an exception occurs when trying to execute a statement against 
		/// a SQL RDBMS. Use this mehtod to debug your commands. Assign to an SqlDataAdapters' FillError Event
		/// </summary>
		/// <param name="o">a SQLDataAdapter instance</param>
		/// <param name="e">Contains all exception information from the DataAdapter.Fill() method.</param>
		public void MDAFillErrorHandler(object o, FillErrorEventArgs e)
		{
			throw new Exception("...debugging MDAFillErrorHandler...");
		}
		#endregion

		/// <summary>
		/// Use this method to commit user changes made to a Dataset (via an exposed Typed dataset) to the
		/// relational database.
		/// </summary>
		/// <param name="ds">A DataSet instance containing typed datatables and optionally 
		/// some data that has been changed by the Business Logic Calling Code. 
		/// This is part of the UpdageCriteria passed from the BE</param>
		public void CommitChanges(DSFileHandler ds)
		{
			// The user name stamped on changed rows is also passed to every Delete call below.
			string userName = this.UserInfo.UserName;
			DataObjectUtility.SetC_UIDOnChangedRows(ds, userName);

			SqlConnection conn = this.OpenSQLConnection();
			SqlTransaction tx = this.SQLTX;

			try
			{
				if (ds != null)
				{
					#region CreateTables
					// Added rows are inserted parents first: thumbnails, type categories and items
					// before the file objects, links, contents and attributes that come after
					// them. Reordering these blocks changes which rows exist when each insert
					// runs.
					if (ds.CThumbnailTable.GetChanges(DataRowState.Added) is DSFileHandler.CThumbnailDataTable cThumbnailTableAdded) 
						foreach (DSFileHandler.CThumbnail row in cThumbnailTableAdded)
							CThumbnailDO.Insert(row, conn,tx);

					// C_TYPE chooses the data object for each row of the shared type category
					// table. Any value other than the three listed aborts the whole commit with an
					// ArgumentException, including rows already written earlier in this method.
					if (ds.ATypeCategoryTable.GetChanges(DataRowState.Added) is DSFileHandler.ATypeCategoryDataTable aTypeCategoryTableAdded) 
						foreach (DSFileHandler.ATypeCategory row in aTypeCategoryTableAdded)
						switch(row.C_TYPE)
						{
							case "FileAttributeType":
								AFileAttributeTypeDO.Insert(row, conn,tx);
								break;
							case "FileType":
								AFileTypeDO.Insert(row, conn,tx);
								break;
							case "ItemType":
								AItemTypeDO.Insert(row, conn,tx);
								break;
							default:
								throw new ArgumentException("typeCategory.C_TYPE is not valid. It is: "+row.C_TYPE+", but should be: FileAttributeType, FileType or ItemType.", "typeCategory.C_TYPE");
						}

					if (ds.CItemTable.GetChanges(DataRowState.Added) is DSFileHandler.CItemDataTable cItemTableAdded) 
						foreach (DSFileHandler.CItem row in cItemTableAdded)
							CItemDO.Insert(row, conn,tx);

					// Only "File" is accepted as a file system object type; any other C_TYPE
					// throws.
					if (ds.CFileSystemObjectTable.GetChanges(DataRowState.Added) is DSFileHandler.CFileSystemObjectDataTable cFileSystemObjectTableAdded) 
						foreach (DSFileHandler.CFileSystemObject row in cFileSystemObjectTableAdded)
						switch(row.C_TYPE)
						{
							case "File": CFileDO.Insert(row, conn,tx);
								break;
							default: throw new ArgumentException("fsObject.C_TYPE is not valid. It is: "+row.C_TYPE+", but should be: File.", "fsObject.C_TYPE");
						}

					if (ds.RItem_fileTable.GetChanges(DataRowState.Added) is DSFileHandler.RItem_fileDataTable rItem_fileTableAdded) 
						foreach (DSFileHandler.RItem_file row in rItem_fileTableAdded)
							RItem_fileDO.Insert(row, conn,tx);

					if (ds.CFileContentsTable.GetChanges(DataRowState.Added) is DSFileHandler.CFileContentsDataTable cFileContentsTableAdded) 
						foreach (DSFileHandler.CFileContents row in cFileContentsTableAdded)
							CFileContentsDO.Insert(row, conn,tx);

					if (ds.CFileAttributeTable.GetChanges(DataRowState.Added) is DSFileHandler.CFileAttributeDataTable cFileAttributeTableAdded) 
						foreach (DSFileHandler.CFileAttribute row in cFileAttributeTableAdded)
							CFileAttributeDO.Insert(row, conn,tx);


					// Modified rows are written after all inserts, so an update can refer to a row
					// added in the same commit.
					if (ds.CThumbnailTable.GetChanges(DataRowState.Modified) is DSFileHandler.CThumbnailDataTable cThumbnailTableModified) 
						foreach (DSFileHandler.CThumbnail row in cThumbnailTableModified)
							CThumbnailDO.Update(row, conn,tx);

					if (ds.ATypeCategoryTable.GetChanges(DataRowState.Modified) is DSFileHandler.ATypeCategoryDataTable aTypeCategoryTableModified) 
						foreach (DSFileHandler.ATypeCategory row in aTypeCategoryTableModified)
						switch(row.C_TYPE)
						{
							case "FileAttributeType":
								AFileAttributeTypeDO.Update(row, conn,tx);
								break;
							case "FileType":
								AFileTypeDO.Update(row, conn,tx);
								break;
							case "ItemType":
								AItemTypeDO.Update(row, conn,tx);
								break;
							default: throw new ArgumentException("typeCategory.C_TYPE is not valid. It is: "+row.C_TYPE+", but should be: FileAttributeType, FileType or ItemType.", "typeCategory.C_TYPE");
						}

					if (ds.CItemTable.GetChanges(DataRowState.Modified) is DSFileHandler.CItemDataTable cItemTableModified) 
						foreach (DSFileHandler.CItem row in cItemTableModified)
							CItemDO.Update(row, conn,tx);

					if (ds.RItem_fileTable.GetChanges(DataRowState.Modified) is DSFileHandler.RItem_fileDataTable rItem_fileTableModified) 
						foreach (DSFileHandler.RItem_file row in rItem_fileTableModified)
							RItem_fileDO.Update(row, conn,tx);

					if (ds.CFileAttributeTable.GetChanges(DataRowState.Modified) is DSFileHandler.CFileAttributeDataTable cFileAttributeTableModified) 
						foreach (DSFileHandler.CFileAttribute row in cFileAttributeTableModified)
							CFileAttributeDO.Update(row, conn,tx);

					if (ds.CFileSystemObjectTable.GetChanges(DataRowState.Modified) is DSFileHandler.CFileSystemObjectDataTable cFileSystemObjectTableModified) 
						foreach (DSFileHandler.CFileSystemObject row in cFileSystemObjectTableModified)
							switch(row.C_TYPE)
							{
								case "File": CFileDO.Update(row, conn,tx);
									break;
								default: throw new ArgumentException("fsObject.C_TYPE is not valid. It is: "+row.C_TYPE+", but should be: File.", "fsObject.C_TYPE");
							}

					if (ds.CFileContentsTable.GetChanges(DataRowState.Modified) is DSFileHandler.CFileContentsDataTable cFileContentsTableModified) 
						foreach (DSFileHandler.CFileContents row in cFileContentsTableModified)
							CFileContentsDO.Update(row, conn,tx);

					// Deletes run roughly in reverse of the insert order: attributes, item links
					// and contents before their files, thumbnails last, so dependent rows go
					// before the rows they point to.
					string typeName = string.Empty;
					if (ds.CFileAttributeTable.GetChanges(DataRowState.Deleted) is DSFileHandler.CFileAttributeDataTable cFileAttributeTableDeleted) 
						foreach (DSFileHandler.CFileAttribute row in cFileAttributeTableDeleted)
							CFileAttributeDO.Delete(row, userName, conn,tx);
					
					if (ds.RItem_fileTable.GetChanges(DataRowState.Deleted) is DSFileHandler.RItem_fileDataTable rItem_fileTableDeleted) 
						foreach (DSFileHandler.RItem_file row in rItem_fileTableDeleted)
							RItem_fileDO.Delete(row, userName, conn,tx);

					if (ds.CFileContentsTable.GetChanges(DataRowState.Deleted) is DSFileHandler.CFileContentsDataTable cFileContentsTableDeleted) 
						foreach (DSFileHandler.CFileContents row in cFileContentsTableDeleted)
							CFileContentsDO.Delete(row, userName, conn,tx);

					if (ds.CFileSystemObjectTable.GetChanges(DataRowState.Deleted) is DSFileHandler.CFileSystemObjectDataTable cFileSystemObjectTableDeleted) 
						foreach (DSFileHandler.CFileSystemObject row in cFileSystemObjectTableDeleted)
						{
							// A deleted row only exposes its Original version; reading the current
							// C_TYPE of a deleted row throws DeletedRowInaccessibleException.
							typeName = (string)row["C_TYPE", DataRowVersion.Original];
							switch(typeName)
							{
								case "File": CFileDO.Delete(row, userName, conn,tx);
									break;
								// This message also reads the Original version, for the same
								// reason as the switch above.
								default: throw new ArgumentException("fsObject.C_TYPE is not valid. It is: "+row["C_TYPE", DataRowVersion.Original]+", but should be: File.", "fsObject.C_TYPE");
							}
						}

					if (ds.CItemTable.GetChanges(DataRowState.Deleted) is DSFileHandler.CItemDataTable cItemTableDeleted) 
						foreach (DSFileHandler.CItem row in cItemTableDeleted)
							CItemDO.Delete(row, userName, conn,tx);

					if (ds.ATypeCategoryTable.GetChanges(DataRowState.Deleted) is DSFileHandler.ATypeCategoryDataTable aTypeCategoryTableDeleted) 
						foreach (DSFileHandler.ATypeCategory row in aTypeCategoryTableDeleted)
						{
							typeName = (string)row["C_TYPE", DataRowVersion.Original];
							switch(typeName)
							{
								case "FileAttributeType":
									AFileAttributeTypeDO.Delete(row, userName, conn,tx);
									break;
								case "FileType":
									AFileTypeDO.Delete(row, userName, conn,tx);
									break;
								case "ItemType":
									AItemTypeDO.Delete(row, userName, conn,tx);
									break;
								default: throw new ArgumentException("typeCategory.C_TYPE is not valid. It is: "+row["C_TYPE", DataRowVersion.Original]+", but should be: FileAttributeType, FileType or ItemType.", "typeCategory.C_TYPE");
							}
						}

					if (ds.CThumbnailTable.GetChanges(DataRowState.Deleted) is DSFileHandler.CThumbnailDataTable cThumbnailTableDeleted) 
						foreach (DSFileHandler.CThumbnail row in cThumbnailTableDeleted)
							CThumbnailDO.Delete(row, userName, conn,tx);
					#endregion
				}

				// The offline record is written through the base class only while
				// RecordOfflineTransaction is true. Setting it to false lets an offline replay
				// call this method without recording itself again.
				if (RecordOfflineTransaction) base.CommitChanges(ds);
			}
			finally
			{
				// This runs whether the commit succeeds or throws, so the connection is never left
				// open by this method.
				this.CloseConnection();
			}
		}

		/// <summary>
		/// Use this method to commit Imported changes made to a Dataset (via an exposed Typed dataset) to the
		/// database.
		/// 
		/// This method ignores the DataRowStates of the DataSets' DataRows 
		/// and instead inserts all the CUD tables. This way the import process can 
		/// be done offline and in futher development, the import result may be checked, 
		/// edit and thenupdated in to the database.
		/// </summary>
		/// <param name="ds">A DataSet instance containing typed datatables and optionally 
		/// some data that has been changed by the Business Logic Calling Code. 
		/// This is part of the UpdageCriteria passed from the BE</param>
		public void CommitImport(DSFileHandler ds)
		{
			// Unlike CommitChanges, this inserts every row of each table whatever its RowState,
			// and it never writes an offline record.
			string userName = this.UserInfo.UserName;
			DataObjectUtility.SetC_UIDOnChangedRows(ds, userName);

			SqlConnection conn = this.OpenSQLConnection();
			SqlTransaction tx = this.SQLTX;

			try
			{
				if (ds != null)
				{
					#region CreateTables
					// The insert order matches the added-rows order in CommitChanges.
					foreach (DSFileHandler.CThumbnail row in ds.CThumbnailTable)
						CThumbnailDO.Insert(row, conn,tx);

					// Any C_TYPE other than the three listed stops the import with an
					// ArgumentException.
					foreach (DSFileHandler.ATypeCategory row in ds.ATypeCategoryTable)
						switch(row.C_TYPE)
						{
							case "FileAttributeType":
								AFileAttributeTypeDO.Insert(row, conn,tx);
								break;
							case "FileType":
								AFileTypeDO.Insert(row, conn,tx);
								break;
							case "ItemType":
								AItemTypeDO.Insert(row, conn,tx);
								break;
							default:
								throw new ArgumentException("typeCategory.C_TYPE is not valid. It is: "+row.C_TYPE+", but should be: FileAttributeType, FileType or ItemType.", "typeCategory.C_TYPE");
						}

					foreach (DSFileHandler.CItem row in ds.CItemTable)
						CItemDO.Insert(row, conn,tx);

					foreach (DSFileHandler.CFileSystemObject row in ds.CFileSystemObjectTable)
						switch(row.C_TYPE)
						{
							case "File": CFileDO.Insert(row, conn,tx);
								break;
							default: throw new ArgumentException("fsObject.C_TYPE is not valid. It is: "+row.C_TYPE+", but should be: File.", "fsObject.C_TYPE");
						}

					foreach (DSFileHandler.RItem_file row in ds.RItem_fileTable)
						RItem_fileDO.Insert(row, conn,tx);

					foreach (DSFileHandler.CFileContents row in ds.CFileContentsTable)
						CFileContentsDO.Insert(row, conn,tx);

					foreach (DSFileHandler.CFileAttribute row in ds.CFileAttributeTable)
						CFileAttributeDO.Insert(row, conn,tx);
					#endregion
				}
			}
			finally
			{
				this.CloseConnection();
			}
		}


		/// <summary>
		/// Use this method to retrieve a complete File dataset, including Thumbnails, mBytes, etc by identifier, 
		/// as DataSet of Dataset instances. 
		/// </summary>
		/// <param name="C_OID">A Guid instance containing the identifier of the DataSet.</param>
		/// <returns>a DataSet instance containing typed datatables.</returns>
		public DSFileHandler GetFile(Guid C_OID)
		{
			DSFileHandler ds = new DSFileHandler();
			try
			{
				SqlCommand cmd = DataObjectUtility.CreateCommand();
				cmd.Connection = OpenSQLConnection();
				cmd.Transaction = this.SQLTX;
				cmd.CommandText = "FH_SPXVMR_GetFile";

				SqlParameter p = null;
				p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, C_OID);
				
				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = cmd;
				// The procedure's result sets arrive as "ResultSet", "ResultSet1" and so on, and
				// are mapped by position. The mapping list must follow the order of the SELECTs in
				// FH_SPXVMR_GetFile.
				da.TableMappings.Add("ResultSet", "CItem");
				da.TableMappings.Add("ResultSet1", "CFileSystemObject");
				da.TableMappings.Add("ResultSet2", "RItem_file");
				da.TableMappings.Add("ResultSet3", "CFileContents");
				da.TableMappings.Add("ResultSet4", "CFileAttribute");
				// Three consecutive result sets are all mapped to ATypeCategory, so file attribute
				// types, file types and item types end up merged in one table.
				da.TableMappings.Add("ResultSet5", "ATypeCategory");
				da.TableMappings.Add("ResultSet6", "ATypeCategory");
				da.TableMappings.Add("ResultSet7", "ATypeCategory");
				da.TableMappings.Add("ResultSet8", "CThumbnail");
				// With MissingSchemaAction.Error, a column or result set that the typed dataset
				// does not define makes Fill throw instead of extending the schema.
				da.MissingSchemaAction = MissingSchemaAction.Error;
				// Constraints are off while filling, so child rows from earlier result sets can
				// load before their parents. Turning them back on checks everything at once; a
				// violation throws and marks the offending rows with RowError.
				ds.EnforceConstraints = false;
				da.Fill(ds, "ResultSet");
				ds.EnforceConstraints = true;
				cmd.Dispose();

			}
			catch (Exception e)
			{
				string errorMessage = e.Message + " C_OID=" + C_OID;
				// The RowError entries set by the constraint check are what let the message name
				// the table involved.
				DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
				if (rowsWithErrors.Length >= 0)
				{
					foreach (DataRow dr in rowsWithErrors)
						if (dr.RowError.Length > 0)
						{
							errorMessage += ", In table " + dr.Table.TableName+": "+dr.RowError;
							// Only the first row with an error is added to the message, which
							// keeps it short when many rows fail.
							break;
						}
					BxLog.LogError("GALDALOR.BRIX.FileHandler.GetFile", errorMessage, this.UserInfo.UserName, traceSwitch, true);
				}

				// The original exception is not attached here; the logged message and C_OID are
				// all the caller receives.
				throw new Exception(errorMessage);
			}
			finally
			{
				this.CloseConnection();
			}
			return ds;
		}

		/// <summary>
		/// Use this method to retrieve a single FileData dataset by identifier. 
		/// </summary>
		/// <param name="C_OID">A Guid instance containing the identifier of the DataSet.</param>
		/// <returns>a DataSet instance containing typed datatables.</returns>
		public DSFileHandler GetFileData(Guid C_OID)
		{
			DSFileHandler ds = new DSFileHandler();
			try
			{
				SqlCommand cmd = DataObjectUtility.CreateCommand();
				cmd.Connection = OpenSQLConnection();
				cmd.Transaction = this.SQLTX;
				cmd.CommandText = "FH_SPXVMR_GetFileData";

				SqlParameter p = null;
				p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, C_OID);
				
				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = cmd;
				da.TableMappings.Add("ResultSet", "CItem");
				da.TableMappings.Add("ResultSet1", "CFileSystemObject");
				da.TableMappings.Add("ResultSet2", "RItem_file");
				// This mapping has no CFileContents result set, unlike GetFile, so result set 3
				// here holds the attributes.
				da.TableMappings.Add("ResultSet3", "CFileAttribute");
				da.TableMappings.Add("ResultSet4", "ATypeCategory");
				da.TableMappings.Add("ResultSet5", "ATypeCategory");
				da.TableMappings.Add("ResultSet6", "ATypeCategory");
				da.TableMappings.Add("ResultSet7", "CThumbnail");
				da.MissingSchemaAction = MissingSchemaAction.Error;
				ds.EnforceConstraints = false;
				da.Fill(ds, "ResultSet");
				ds.EnforceConstraints = true;
				cmd.Dispose();
			}
			catch (Exception e)
			{
				string errorMessage = e.Message + " C_OID=" + C_OID;
				DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
				if (rowsWithErrors.Length >= 0)
				{
					foreach (DataRow dr in rowsWithErrors)
						if (dr.RowError.Length > 0)
						{
							errorMessage += ", In table " + dr.Table.TableName+": "+dr.RowError;
							break;
						}
					BxLog.LogError("GALDALOR.BRIX.FileHandler.GetFileData", errorMessage, this.UserInfo.UserName, traceSwitch, true);
				}

				throw new Exception(errorMessage);
			}
			finally
			{
				this.CloseConnection();
			}
			return ds;
		}

		/// <summary>
		/// Use this method to retrieve all Files by search values. 
		/// </summary>
		/// <returns>a DataSet instance containing typed datatables.</returns>
		public DSFileHandler GetFilesData(string mServerName, string mNameOriginal, Guid mGroup, int mVersionNumber,
			string mName, string mPath, string mFileExtension, enumOrigin mOrigin, enumStorageMethod mStorageMethod, 
			DateTime? mCreated, DateTime? mLastModified, string mItemIDs, string mItemTypes, string mTypeName,
			string mFileAttributeNames, string mFileAttributeValues, Guid rFolder)
		{
			DSFileHandler ds = new DSFileHandler();
			try
			{
				// searching with a * instead af a % -> convert *
				string mNameOriginalConverted = mNameOriginal.Replace("*","%");
				string mNameConverted = mName.Replace("*","%");
				string mPathConverted = mPath.Replace("*","%");
				string mFileAttributeValuesConverted = mFileAttributeValues.Replace("*","%");
				
				SqlCommand cmd = DataObjectUtility.CreateCommand();
				cmd.Connection = OpenSQLConnection();
				// Raised to 120 seconds from the ADO.NET default of 30, giving this search more
				// time to run.
				cmd.CommandTimeout = 120;
				cmd.Transaction = this.SQLTX;
				cmd.CommandText = "FH_SPXVMR_GetFilesData";

				SqlParameter p = null;
				// An empty string, Guid.Empty, an Unspecified enum or a missing date leaves the
				// parameter out, so the procedure uses its own default for it and does not filter
				// on that field.
				if (mServerName.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@mServerName", SqlDbType.VarChar, 80, mServerName);
				if (mNameOriginalConverted.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@mNameOriginal", SqlDbType.VarChar, 255, mNameOriginalConverted);
				if (mGroup!=System.Guid.Empty)
					p = DataObjectUtility.AddParameter(cmd, "@mGroup", SqlDbType.UniqueIdentifier, 0, mGroup);
				// Zero is a valid version filter; only a negative number, such as -1, means no
				// version filter.
				if (mVersionNumber>=0)
					p = DataObjectUtility.AddParameter(cmd, "@mVersionNumber", SqlDbType.Int, 10, mVersionNumber);
				if (mNameConverted.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@mName", SqlDbType.VarChar, 255, mNameConverted);
				if (mPathConverted.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@mPath", SqlDbType.VarChar, 1000, mPathConverted);
				if (mFileExtension.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@mFileExtension", SqlDbType.VarChar, 8, mFileExtension);
				if (mOrigin!=enumOrigin.Unspecified)
					p = DataObjectUtility.AddParameter(cmd, "@mOrigin", SqlDbType.Int, 10, mOrigin);
				if (mStorageMethod!=enumStorageMethod.Unspecified)
					p = DataObjectUtility.AddParameter(cmd, "@mStorageMethod", SqlDbType.Int, 10, mStorageMethod);
				// DateTime.MinValue is treated like null and adds no date filter.
				if (mCreated!=null && mCreated!=DateTime.MinValue)
					p = DataObjectUtility.AddParameter(cmd, "@mCreated", SqlDbType.DateTime, 23, mCreated);
				if (mLastModified!=null && mLastModified != DateTime.MinValue)
					p = DataObjectUtility.AddParameter(cmd, "@mLastModified", SqlDbType.DateTime, 23, mLastModified);
				if (mItemIDs.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@mItemIDs", SqlDbType.VarChar, 1000, mItemIDs);
				if (mItemTypes.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@mItemTypes", SqlDbType.VarChar, 1000, mItemTypes);
				if (mTypeName.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@mTypeName", SqlDbType.VarChar, 80, mTypeName);
				if (mFileAttributeNames.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@mFileAttributeNames", SqlDbType.VarChar, 1000, mFileAttributeNames);
				if (mFileAttributeValuesConverted.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@mFileAttributeValues", SqlDbType.VarChar, 1000, mFileAttributeValuesConverted);
				if (rFolder!=System.Guid.Empty)
					p = DataObjectUtility.AddParameter(cmd, "@rFolder", SqlDbType.UniqueIdentifier, 0, rFolder);
				
				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = cmd;
				da.TableMappings.Add("ResultSet", "CItem");
				da.TableMappings.Add("ResultSet1", "CFileSystemObject");
				da.TableMappings.Add("ResultSet2", "RItem_file");
				da.TableMappings.Add("ResultSet3", "CFileAttribute");
				da.TableMappings.Add("ResultSet4", "ATypeCategory");
				da.TableMappings.Add("ResultSet5", "ATypeCategory");
				da.TableMappings.Add("ResultSet6", "ATypeCategory");
				da.TableMappings.Add("ResultSet7", "CThumbnail");
				da.MissingSchemaAction = MissingSchemaAction.Error;
				ds.EnforceConstraints = false;
				da.Fill(ds, "ResultSet");
				ds.EnforceConstraints = true;
				cmd.Dispose();
			}
			catch (Exception e)
			{
				string errorMessage = e.Message;
				DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
				if (rowsWithErrors.Length >= 0)
				{
					foreach (DataRow dr in rowsWithErrors)
						if (dr.RowError.Length > 0)
						{
							errorMessage += ", In table " + dr.Table.TableName+": "+dr.RowError;
							break;
						}
					BxLog.LogError("GALDALOR.BRIX.FileHandler.GetFilesData", errorMessage, this.UserInfo.UserName, traceSwitch, true);
				}
				// Here the original exception is kept as the inner exception, unlike the other
				// read methods.
				throw new ApplicationException(errorMessage, e);
			}
			finally
			{
				this.CloseConnection();
			}
			return ds;
		}

		/// <summary>
		/// Use this method to retrieve a group of Items.
		/// </summary>
		/// <param name="itemIds">string containing comma separated list of ItemId's</param>
		/// <param name="itemTypes">string containing comma separated list of Item.C_TYPE, may be empty</param>
		/// <param name="standardThumbnailOID">Guid of the optional standard thumbnail to be included</param>
		/// <returns>a DataSet instance containing typed datatables.</returns>
		public DSFileHandler GetItems(string itemIds, string itemTypes, Guid standardThumbnailOID)
		{
			DSFileHandler ds = new DSFileHandler();
			try
			{
				SqlCommand cmd = DataObjectUtility.CreateCommand();
				cmd.Connection = OpenSQLConnection();
				cmd.Transaction = this.SQLTX;
				cmd.CommandText = "FH_SPXVMR_GetItems";

				SqlParameter p = null;
				if (itemIds.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@itemIds", SqlDbType.VarChar, 2000, itemIds);
				if (itemTypes.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@itemTypes", SqlDbType.VarChar, 2000, itemTypes);
				if (standardThumbnailOID!=System.Guid.Empty)
					p = DataObjectUtility.AddParameter(cmd, "@thumbnailOID", SqlDbType.UniqueIdentifier, 0, standardThumbnailOID);

				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = cmd;
				da.TableMappings.Add("ResultSet", "CItem");
				da.TableMappings.Add("ResultSet1", "ATypeCategory");
				// The thumbnail mapping is added only when a thumbnail id is passed. Under
				// MissingSchemaAction.Error, an extra unmapped result set would find no table and
				// throw, so this condition must stay in step with what the procedure returns.
				if (standardThumbnailOID!=System.Guid.Empty)
					da.TableMappings.Add("ResultSet2", "CThumbnail");
				da.MissingSchemaAction = MissingSchemaAction.Error;
				ds.EnforceConstraints = false;
				da.Fill(ds, "ResultSet");
				ds.EnforceConstraints = true;
				cmd.Dispose();
			}
			catch (Exception e)
			{
				string errorMessage = e.Message + " itemIds=" + itemIds + " itemTypes=" + itemTypes;
				DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
				if (rowsWithErrors.Length >= 0)
				{
					foreach (DataRow dr in rowsWithErrors)
						if (dr.RowError.Length > 0)
						{
							errorMessage += ", In table " + dr.Table.TableName+": "+dr.RowError;
							break;
						}
					BxLog.LogError("GALDALOR.BRIX.FileHandler.GetItems", errorMessage, this.UserInfo.UserName, traceSwitch, true);
				}
				throw new Exception(errorMessage);
			}
			finally
			{
				this.CloseConnection();
			}
			return ds;
		}
		
		/// <summary>
		/// Use this method to retrieve a group of Items and the ActiveTypes used for them.
		/// </summary>
		/// <param name="itemIds">string containing comma separated list of ItemId's</param>
		/// <param name="itemTypes">string containing comma separated list of Item.C_TYPE, may be empty</param>
		/// <param name="attributeTypes">string containing comma separated list of CFileAttribute.rAttribute, may be empty</param>
		/// <param name="fileType">string containing Name of FileType, may be empty</param>
		/// <param name="standardThumbnailOID">Guid of the optional standard thumbnail to be included</param>
		/// <returns>a DataSet instance containing typed datatables.</returns>
		public DSFileHandler GetItemsAndTypes(string itemIds, string itemTypes, string attributeTypes, string fileType, Guid standardThumbnailOID)
		{
			DSFileHandler ds = new DSFileHandler();
			try
			{
				SqlCommand cmd = DataObjectUtility.CreateCommand();
				cmd.Connection = OpenSQLConnection();
				cmd.Transaction = this.SQLTX;
				cmd.CommandText = "FH_SPXVMR_GetItemsAndTypes";

				SqlParameter p = null;
				if (itemIds.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@itemIds", SqlDbType.VarChar, 2000, itemIds);
				if (itemTypes.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@itemTypes", SqlDbType.VarChar, 2000, itemTypes);
				if (attributeTypes.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@attributeTypes", SqlDbType.VarChar, 2000, attributeTypes);
				if (fileType.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@fileType", SqlDbType.VarChar, 80, fileType);
				if (standardThumbnailOID!=System.Guid.Empty)
					p = DataObjectUtility.AddParameter(cmd, "@thumbnailOID", SqlDbType.UniqueIdentifier, 0, standardThumbnailOID);

				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = cmd;
				da.TableMappings.Add("ResultSet", "CItem");
				da.TableMappings.Add("ResultSet1", "ATypeCategory");
				da.TableMappings.Add("ResultSet2", "ATypeCategory");
				da.TableMappings.Add("ResultSet3", "ATypeCategory");
				// As in GetItems, the thumbnail mapping depends on standardThumbnailOID, and the
				// three type result sets are merged into ATypeCategory.
				if (standardThumbnailOID!=System.Guid.Empty)
					da.TableMappings.Add("ResultSet4", "CThumbnail");
				da.MissingSchemaAction = MissingSchemaAction.Error;
				ds.EnforceConstraints = false;
				da.Fill(ds, "ResultSet");
				ds.EnforceConstraints = true;
				cmd.Dispose();
			}
			catch (Exception e)
			{
				string errorMessage = e.Message + " itemIds=" + itemIds + " itemTypes=" + itemTypes + " attributeTypes=" + attributeTypes + " fileType=" + fileType;
				DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
				if (rowsWithErrors.Length >= 0)
				{
					foreach (DataRow dr in rowsWithErrors)
						if (dr.RowError.Length > 0)
						{
							errorMessage += ", In table " + dr.Table.TableName+": "+dr.RowError;
							break;
						}
					BxLog.LogError("GALDALOR.BRIX.FileHandler.GetItemsAndTypes", errorMessage, this.UserInfo.UserName, traceSwitch, true);
				}
				throw new Exception(errorMessage);
			}
			finally
			{
				this.CloseConnection();
			}
			return ds;
		}
		
		/// <summary>
		/// Use this method to retrieve a all Thumbnails.
		/// </summary>
		/// <returns>a DataSet instance containing typed datatables.</returns>
		public DSFileHandler GetThumbnails()
		{
			DSFileHandler ds = new DSFileHandler();
			try
			{
				SqlCommand cmd = DataObjectUtility.CreateCommand();
				cmd.Connection = OpenSQLConnection();
				cmd.Transaction = this.SQLTX;
				cmd.CommandText = "FH_SPXVMR_GetThumbnails";

				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = cmd;
				da.TableMappings.Add("ResultSet", "CThumbnail");
				da.MissingSchemaAction = MissingSchemaAction.Error;
				ds.EnforceConstraints = false;
				da.Fill(ds, "ResultSet");
				ds.EnforceConstraints = true;
				cmd.Dispose();
			}
			catch (Exception e)
			{
				string errorMessage = e.Message;
				DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
				if (rowsWithErrors.Length >= 0)
				{
					foreach (DataRow dr in rowsWithErrors)
						if (dr.RowError.Length > 0)
						{
							errorMessage += ", In table " + dr.Table.TableName+": "+dr.RowError;
							break;
						}
					// This logs under the GetItems source name.
					BxLog.LogError("GALDALOR.BRIX.FileHandler.GetItems", errorMessage, this.UserInfo.UserName, traceSwitch, true);
				}
				throw new Exception(errorMessage);
			}
			finally
			{
				this.CloseConnection();
			}
			return ds;
		}

		/// <summary>
		/// Use this method to retrieve a group of Type.
		/// </summary>
		/// <param name="typeName">Type.Name, may be empty</param>
		/// <param name="typeConcept">Type.Concept, may be empty</param>
		/// <returns>a DataSet instance containing typed datatables.</returns>
		public DSFileHandler GetTypes(string typeName, string typeConcept)
		{
			DSFileHandler ds = new DSFileHandler();
			try
			{
				// searching with a * instead af a % -> convert *
				string typeNameConverted = typeName.Replace("*","%");
				string typeConceptConverted = typeConcept.Replace("*","%");
				
				SqlCommand cmd = DataObjectUtility.CreateCommand();
				cmd.Connection = OpenSQLConnection();
				cmd.Transaction = this.SQLTX;
				cmd.CommandText = "FH_SPXVMR_GetTypes";

				SqlParameter p = null;
				if (typeNameConverted.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@typeName", SqlDbType.VarChar, 80, typeNameConverted);
				if (typeConceptConverted.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@typeConcept", SqlDbType.VarChar, 80, typeConceptConverted);

				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = cmd;
				da.TableMappings.Add("ResultSet", "ATypeCategory");
				da.MissingSchemaAction = MissingSchemaAction.Error;
				ds.EnforceConstraints = false;
				da.Fill(ds, "ResultSet");
				ds.EnforceConstraints = true;
				cmd.Dispose();
			}
			catch (Exception e)
			{
				string errorMessage = e.Message + " typeName=" + typeName + " typeConcept=" + typeConcept;
				DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
				if (rowsWithErrors.Length >= 0)
				{
					foreach (DataRow dr in rowsWithErrors)
						if (dr.RowError.Length > 0)
						{
							errorMessage += ", In table " + dr.Table.TableName+": "+dr.RowError;
							break;
						}
					BxLog.LogError("GALDALOR.BRIX.FileHandler.GetTypes", errorMessage, this.UserInfo.UserName, traceSwitch, true);
				}
				throw new Exception(errorMessage);
			}
			finally
			{
				this.CloseConnection();
			}
			return ds;
		}

		/// <summary>
		/// Use this method to determine whether a certain FileAttributeType is in use by FileAttributes.
		/// </summary>
		/// <param name="fileAttributeTypeName">The FileAttributeTypeName to check</param>
		/// <returns>A boolean indication whether there are FileAttributes based on the FileAttributeType</returns>
		public bool IsFileAttributeTypeUsed(string fileAttributeTypeName)
		{
			bool result = false;
			try
			{
				SqlCommand cmd = DataObjectUtility.CreateCommand();
				cmd.Connection = OpenSQLConnection();
				cmd.Transaction = this.SQLTX;
				cmd.CommandText = "FH_FXVMR_IsFileAttributeTypeUsed";

				SqlParameter p = null;
				p = DataObjectUtility.AddParameter(cmd, "@fileAttributeTypeName", SqlDbType.VarChar, 80, fileAttributeTypeName);
				// The parameter is named @result but is bound as the procedure's return value, so
				// its value is read only after ExecuteNonQuery has completed.
				p = DataObjectUtility.AddParameter(cmd, "@result", SqlDbType.Bit, 0, 0);
				p.Direction = ParameterDirection.ReturnValue;
				
				cmd.ExecuteNonQuery();
				// The cast assumes the return value arrives as a bool.
				result = (bool) p.Value;
				cmd.Dispose();
			}
			finally
			{
				this.CloseConnection();
			}
			return result;
		}
		
		/// <summary>
		/// Use this method to determine whether a certain FileType is in use by Files.
		/// </summary>
		/// <param name="fileTypeName">The FileTypeName to check</param>
		/// <returns>A boolean indication whether there are Files based on the FileType</returns>
		public bool IsFileTypeUsed(string fileTypeName)
		{
			bool result = false;
			try
			{
				SqlCommand cmd = DataObjectUtility.CreateCommand();
				cmd.Connection = OpenSQLConnection();
				cmd.Transaction = this.SQLTX;
				cmd.CommandText = "FH_FXVMR_IsFileTypeUsed";

				SqlParameter p = null;
				p = DataObjectUtility.AddParameter(cmd, "@fileTypeName", SqlDbType.VarChar, 80, fileTypeName);
				// The return value is read the same way as in IsFileAttributeTypeUsed.
				p = DataObjectUtility.AddParameter(cmd, "@result", SqlDbType.Bit, 0, 0);
				p.Direction = ParameterDirection.ReturnValue;
				
				cmd.ExecuteNonQuery();
				result = (bool) p.Value;
				cmd.Dispose();
			}
			finally
			{
				this.CloseConnection();
			}
			return result;
		}
		
		/// <summary>
		/// Use this method to retrieve all Files by search values. 
		/// </summary>
		/// <returns>a DataSet instance containing typed datatables.</returns>
		public DSFileHandler SearchFilesData(
			string mName, string mNameOriginal, long? mSizeFrom, long? mSizeTo, DateTime? mCreatedFrom, DateTime? mCreatedTo, 
			DateTime? mLastModifiedFrom, DateTime? mLastModifiedTo, Guid mGroup, int? mVersionNumberFrom, int? mVersionNumberTo,
			string mFileExtension, enumOrigin mOrigin, string mTypeName, string mItemIDs, string mItemTypes, 
			string mFileAttributeNames, string mFileAttributeValues, bool includeThumbnails, Guid rFolder, int maxRows)
		{
			DSFileHandler ds = new DSFileHandler();
			try
			{
				// searching with a * instead af a % -> convert *
				string mNameOriginalConverted = mNameOriginal.Replace("*","%");
				string mNameConverted = mName.Replace("*","%");
				string mFileAttributeValuesConverted = mFileAttributeValues.Replace("*","%");

				SqlCommand cmd = DataObjectUtility.CreateCommand();
				cmd.Connection = OpenSQLConnection();
				cmd.Transaction = this.SQLTX;
				// A 60-second timeout is used here, half of what GetFilesData allows.
				cmd.CommandTimeout = 60;
				cmd.CommandText = "FH_SPXVMR_SearchFiles";

				SqlParameter p = null;
				if (mNameConverted.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@mName", SqlDbType.VarChar, 255, mNameConverted);
				if (mNameOriginalConverted.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@mNameOriginal", SqlDbType.VarChar, 255, mNameOriginalConverted);
				// For range filters, each bound is sent only when it is non-null, so a search can
				// be open on either side. For example, mSizeFrom 1000 with mSizeTo null sends only
				// @mSizeFrom.
				if (mSizeFrom!=null)
					p = DataObjectUtility.AddParameter(cmd, "@mSizeFrom", SqlDbType.BigInt, 0, mSizeFrom);
				if (mSizeTo!=null)
					p = DataObjectUtility.AddParameter(cmd, "@mSizeTo", SqlDbType.BigInt, 0, mSizeTo);
				if (mCreatedFrom!=null)
					p = DataObjectUtility.AddParameter(cmd, "@mCreatedFrom", SqlDbType.DateTime, 0, mCreatedFrom);
				if (mCreatedTo!=null)
					p = DataObjectUtility.AddParameter(cmd, "@mCreatedTo", SqlDbType.DateTime, 0, mCreatedTo);
				if (mLastModifiedFrom!=null)
					p = DataObjectUtility.AddParameter(cmd, "@mLastModifiedFrom", SqlDbType.DateTime, 0, mLastModifiedFrom);
				if (mLastModifiedTo!=null)
					p = DataObjectUtility.AddParameter(cmd, "@mLastModifiedTo", SqlDbType.DateTime, 0, mLastModifiedTo);
				if (mGroup!=System.Guid.Empty)
					p = DataObjectUtility.AddParameter(cmd, "@mGroup", SqlDbType.UniqueIdentifier, 0, mGroup);
				if (mVersionNumberFrom!=null)
					p = DataObjectUtility.AddParameter(cmd, "@mVersionNumberFrom", SqlDbType.Int, 10, mVersionNumberFrom);
				if (mVersionNumberTo!=null)
					p = DataObjectUtility.AddParameter(cmd, "@mVersionNumberTo", SqlDbType.Int, 10, mVersionNumberTo);
				if (mFileExtension.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@mFileExtension", SqlDbType.VarChar, 8, mFileExtension);
				if (mOrigin!=enumOrigin.Unspecified)
					p = DataObjectUtility.AddParameter(cmd, "@mOrigin", SqlDbType.Int, 10, mOrigin);
				if (mTypeName.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@mTypeName", SqlDbType.VarChar, 80, mTypeName);
				if (mItemIDs.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@mItemIDs", SqlDbType.VarChar, 1000, mItemIDs);
				if (mItemTypes.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@mItemTypes", SqlDbType.VarChar, 1000, mItemTypes);
				if (mFileAttributeNames.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@mFileAttributeNames", SqlDbType.VarChar, 1000, mFileAttributeNames);
				if (mFileAttributeValuesConverted.Length>0)
					p = DataObjectUtility.AddParameter(cmd, "@mFileAttributeValues", SqlDbType.VarChar, 1000, mFileAttributeValuesConverted);
				// @includeThumbnails is always sent, because it also decides whether the thumbnail
				// mapping below is added.
				p = DataObjectUtility.AddParameter(cmd, "@includeThumbnails", SqlDbType.Bit, 0, includeThumbnails);
				if (rFolder!=System.Guid.Empty)
					p = DataObjectUtility.AddParameter(cmd, "@rFolder", SqlDbType.UniqueIdentifier, 0, rFolder);
				// A limit of 0 or less returns every match.
				if (maxRows>0)
					p = DataObjectUtility.AddParameter(cmd, "@maxRows", SqlDbType.Int, 0, maxRows);
				
				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = cmd;
				da.TableMappings.Add("ResultSet", "CItem");
				da.TableMappings.Add("ResultSet1", "CFileSystemObject");
				da.TableMappings.Add("ResultSet2", "RItem_file");
				da.TableMappings.Add("ResultSet3", "CFileAttribute");
				da.TableMappings.Add("ResultSet4", "ATypeCategory");
				da.TableMappings.Add("ResultSet5", "ATypeCategory");
				da.TableMappings.Add("ResultSet6", "ATypeCategory");
				// The thumbnail mapping exists only when includeThumbnails is true, matching the
				// flag passed to the procedure.
				if (includeThumbnails)
					da.TableMappings.Add("ResultSet7", "CThumbnail");
				da.MissingSchemaAction = MissingSchemaAction.Error;
				ds.EnforceConstraints = false;
				da.Fill(ds, "ResultSet");
				ds.EnforceConstraints = true;
				cmd.Dispose();
			}
			catch (Exception e)
			{
				// The message starts empty, so the text comes only from row errors; the original
				// exception is kept as the inner exception.
				string errorMessage = "";
				DataRow[] rowsWithErrors = DSFUtility.GetRowsWithErrors(ds);
				if (rowsWithErrors.Length >= 0)
				{
					foreach (DataRow dr in rowsWithErrors)
						if (dr.RowError.Length > 0)
						{
							errorMessage += ", In table " + dr.Table.TableName+": "+dr.RowError;
							break;
						}
					// This logs under the GetFilesData source name.
					BxLog.LogError("GALDALOR.BRIX.FileHandler.GetFilesData", errorMessage, this.UserInfo.UserName, traceSwitch, true);
				}
				throw new Exception(errorMessage, e);
			}
			finally
			{
				this.CloseConnection();
			}
			return ds;
		}

		/// <summary>
		/// Columns of a file in the order FileMapper.GetFile(IDataReader) reads them.
		/// </summary>
		private const string FileColumns =
			"f.C_OID, f.C_UID, f.C_TYPE, f.C_TSTAMP, f.mNameOriginal, f.mGroup, f.mVersionNumber, f.mFileExtension, f.mOrigin, " +
			"f.mThumbnail, f.rFolder, f.rThumbnail, f.mServerName, f.mName, f.mPath, f.mSize, f.mCreated, f.mLastModified, " +
			"f.mStorageMethod, f.rType_Name";

		private const string FilesOfItem =
			"SELECT r.rFile FROM FH_VXBMR_Item_file r JOIN FH_VXBMC_Item i ON i.C_OID = r.rItem WHERE i.mId = @mId";

		/// <summary>
		/// The files related to an item, then (next result) their attributes as value, file OID
		/// and type name. The reader closes the connection unless a transaction holds it.
		/// </summary>
		public IDataReader GetFilesDataForItem(string itemId)
		{
			return CreateFilesForItemCommand(itemId).ExecuteReader(ReaderBehavior);
		}

		public IAsyncResult BeginGetFilesDataForItem(string itemId)
		{
			SqlCommand cmd = CreateFilesForItemCommand(itemId);
			return cmd.BeginExecuteReader(null, cmd, ReaderBehavior);
		}

		public IDataReader EndGetFilesDataForItem(IAsyncResult iar)
		{
			return ((SqlCommand)iar.AsyncState).EndExecuteReader(iar);
		}

		private CommandBehavior ReaderBehavior
		{
			get { return this.TX == null ? CommandBehavior.CloseConnection : CommandBehavior.Default; }
		}

		private SqlCommand CreateFilesForItemCommand(string itemId)
		{
			SqlCommand cmd = DataObjectUtility.CreateCommand(OpenSQLConnection(), this.SQLTX, CommandType.Text);
			cmd.CommandText =
				"SELECT " + FileColumns + " FROM FH_VXBMC_File f WHERE f.C_OID IN (" + FilesOfItem + "); " +
				"SELECT a.mRepresentationValue, a.rFile, a.rType_Name FROM FH_VXBMC_FileAttribute a WHERE a.rFile IN (" + FilesOfItem + ")";
			DataObjectUtility.AddParameter(cmd, "@mId", SqlDbType.VarChar, 80, itemId);
			return cmd;
		}

		/// <summary>
		/// Appends the stream, read bufferSize bytes at a time, to the stored contents of a file.
		/// </summary>
		public void WriteFileChunk(Stream fileStream, int bufferSize, Guid fileContentsOID)
		{
			try
			{
				SqlCommand cmd = DataObjectUtility.CreateCommand(OpenSQLConnection(), this.SQLTX, CommandType.Text);
				cmd.CommandText = "UPDATE FH_VXBMC_FileContents SET mBlob = CAST(mBlob AS varbinary(max)) + @chunk WHERE C_OID = @C_OID";
				DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, fileContentsOID);
				SqlParameter chunk = cmd.Parameters.Add("@chunk", SqlDbType.VarBinary, -1);
				byte[] buffer = new byte[bufferSize];
				int read;
				while ((read = fileStream.Read(buffer, 0, bufferSize)) > 0)
				{
					byte[] bytes = new byte[read];
					Array.Copy(buffer, bytes, read);
					chunk.Value = bytes;
					cmd.ExecuteNonQuery();
				}
				cmd.Dispose();
			}
			finally
			{
				this.CloseConnection();
			}
		}

		/// <summary>
		/// The stored contents of a file, read into memory.
		/// </summary>
		public Stream GetFileContentStream(Guid fileOID)
		{
			try
			{
				SqlCommand cmd = DataObjectUtility.CreateCommand(OpenSQLConnection(), this.SQLTX, CommandType.Text);
				cmd.CommandText = "SELECT mBlob FROM FH_VXBMC_FileContents WHERE C_OID = @C_OID";
				DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, fileOID);
				byte[] blob = cmd.ExecuteScalar() as byte[];
				cmd.Dispose();
				if (blob == null)
					throw new Exception("No contents stored for the file with OID '" + fileOID + "'.");
				return new MemoryStream(blob, false);
			}
			finally
			{
				this.CloseConnection();
			}
		}

		/// <summary>
		/// The time stamp that new contents rows carry, so no optimistic check fails on them.
		/// </summary>
		public byte[] GetMaximumTimeStamp()
		{
			return DataObjectUtility.MaximumTimeStamp;
		}
	}
}
