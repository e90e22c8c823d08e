/*
 * Moves file-handler data between a typed DSFileHandler dataset and an Oracle database. The two
 * write methods take one connection and the base class's current transaction and hand each
 * affected row to a per-table data object's Insert, Update or Delete. They pick that object by the
 * row's C_TYPE and order the tables so referenced rows are written first and deleted last. The
 * read methods call a stored procedure that returns one ref cursor per result set. A private
 * FillDS walks those result sets in order, copying each into the table at the same index of a name
 * array, converting values on the way and accepting the loaded rows. The commit, query and check
 * methods each close the connection in a finally block, and the Get and Search methods log row
 * errors through BxLog before rethrowing.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.Diagnostics;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.FileHandler;
using GALDALOR.BRIX.FileHandler.DA;
using GALDALOR.BRIX.FileHandler.DA.Oracle;

namespace GALDALOR.BRIX.FileHandler.DA.Oracle
{
	//	*********************************************************************
	//	*********************************************************************
	public class FileHandlerOracleDF : DataFacadeOracleBase, IFileHandlerDF
	{
		/// <summary>
		/// Shared by every BxLog.LogError call in this class, which receives it along with the
		/// current user name, so logging for this category can be tuned through the switch's
		/// configured level.
		/// </summary>
		private TraceSwitch traceSwitch = new TraceSwitch("GALDALOR.BRIX.FileHandler", "GALDALOR.BRIX.FileHandler");


        //	*********************************************************************
        //
        public bool RecordOfflineTransaction
        {
            // Read by CommitChanges only: when true, its default, CommitChanges ends by passing
            // the dataset to the base class's CommitChanges. CommitImport never reads it.
            set { recordOfflineTransaction = value; }
            get { return recordOfflineTransaction; }

        }//END -- public bool RecordOfflineTransaction

		//	*********************************************************************
		//
        private bool recordOfflineTransaction = true;


        //	*********************************************************************
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connectionString"></param>
        //	*********************************************************************
        public FileHandlerOracleDF(string connectionString) :  base(connectionString)
		{	
		}
 
		
		//	*********************************************************************
		/// <summary>
		/// FillErrorHandler provides a way to track errors during the MDA data 
		/// adapter's fill method. 
		/// </summary>
		/// <param name="o"></param>
		/// <param name="e"></param>
		//	*********************************************************************
		public void MDAFillErrorHandler(object o, FillErrorEventArgs e)
		{
			// Throws on every call and ignores both arguments, so any fill error reported to this
			// handler stops the fill with this generic exception instead of skipping the row.
			throw new Exception("...debugging MDAFillErrorHandler...");
		}//END -- MDAFillErrorHandler


		//	*********************************************************************
		//
		public void CommitChanges(DSFileHandler ds)
		{
			// The user name is read once and used twice: to stamp the changed rows, and as the
			// user argument of every Delete call below. Insert and Update calls do not take it.
			string userId = this.UserInfo.UserName;
            // Stamping happens before the connection opens and before the null check on ds, so the
            // utility gets the dataset before any row is written.
            DataObjectUtility.SetC_UIDOnChangedRows(ds, userId);

			// One connection and the base class's current transaction are fetched once and passed
			// to every data-object call, so all inserts, updates and deletes of one commit share
			// them.
			OracleConnection	conn	= base.OpenOracleConnection();
			OracleTransaction	tx	= base.OracleTX; 

			// There is no catch block. An exception from any data object or type switch goes to
			// the caller after finally closes the connection, and the tables that come later are
			// not written by this call.
			try
			{
				// A null dataset writes no rows, but the RecordOfflineTransaction branch after
				// this block still runs, passing null to the base CommitChanges.
				if (ds!=null)
				{
					//	Insert
					//	------------------------
					DSFileHandler.CThumbnailDataTable cThumbnailInsertDT = ds.CThumbnailTable.GetChanges(DataRowState.Added) as DSFileHandler.CThumbnailDataTable;
					// GetChanges returns a typed copy holding only the rows in the requested
					// state, or null when there are none, so a table with nothing to insert is
					// skipped. Inserts run parents first: thumbnails, type categories, items, file
					// system objects, item-file links, contents, then attributes.
					if (cThumbnailInsertDT!=null)
					{
						foreach(DSFileHandler.CThumbnail c_thumbnail in cThumbnailInsertDT)
						{
							CThumbnailDO.Insert(c_thumbnail, conn, tx);
						}
					}

					// One table holds three kinds of type rows, and the row's C_TYPE picks the
					// data object that writes it. Example: a row with C_TYPE "ItemType" goes to
					// AItemTypeDO.Insert.
					DSFileHandler.ATypeCategoryDataTable aTypeCategoryInsertDT = ds.ATypeCategoryTable.GetChanges(DataRowState.Added) as DSFileHandler.ATypeCategoryDataTable;
					if (aTypeCategoryInsertDT!=null)
					{
						foreach(DSFileHandler.ATypeCategory typeCategory in aTypeCategoryInsertDT)
						{
							// A string switch is an exact, case-sensitive match. "filetype" or
							// "FileType " (with a trailing space) falls to the default and throws.
							switch(typeCategory.C_TYPE)
							{
								case "FileAttributeType":
									AFileAttributeTypeDO.Insert(typeCategory, conn, tx);
									break;
								case "FileType":
									AFileTypeDO.Insert(typeCategory, conn, tx);
									break;
								case "ItemType":
									AItemTypeDO.Insert(typeCategory, conn, tx);
									break;
								default:
									// Throwing here stops the commit in the middle of the insert
									// phase. Rows already handed to data objects stay on the
									// shared transaction, and what happens to them is left to the
									// caller and the base class.
									throw new ArgumentException("typeCategory.C_TYPE is not valid. It is: " + typeCategory.C_TYPE + ", but should be: FileAttributeType, FileType or ItemType.", "typeCategory.C_TYPE");
							}
						}
					}

					// Items are inserted after thumbnails and type categories, and before the file
					// objects and the links that join items to files.
					DSFileHandler.CItemDataTable cItemInsertDT = ds.CItemTable.GetChanges(DataRowState.Added) as DSFileHandler.CItemDataTable;
					if (cItemInsertDT!=null)
					{
						foreach(DSFileHandler.CItem cItem in cItemInsertDT)
						{
							CItemDO.Insert(cItem, conn, tx);
						}
					}

					// File system objects come after items, so both ends of an item-file link are
					// present before the link rows are inserted.
					DSFileHandler.CFileSystemObjectDataTable cFileSystemObjectInsertDT = ds.CFileSystemObjectTable.GetChanges(DataRowState.Added) as DSFileHandler.CFileSystemObjectDataTable;
					if (cFileSystemObjectInsertDT!=null)
					{
						foreach(DSFileHandler.CFileSystemObject fsObject in cFileSystemObjectInsertDT)
						{
							// "File" is the only file system object type this method accepts. Any
							// other C_TYPE throws ArgumentException, so a dataset holding other
							// kinds of file system objects cannot be committed here.
							switch(fsObject.C_TYPE)
							{
								case "File":
									CFileDO.Insert(fsObject, conn, tx);
									break;
								default:
									throw new ArgumentException("fsObject.C_TYPE is not valid. It is: " + fsObject.C_TYPE + ", but should be: File.", "fsObject.C_TYPE");
							}
						}
					}

					// Item-file links are inserted after both the items and the files they join.
					DSFileHandler.RItem_fileDataTable rItem_fileInsertDT = ds.RItem_fileTable.GetChanges(DataRowState.Added) as DSFileHandler.RItem_fileDataTable;
					if (rItem_fileInsertDT!=null)
					{
						foreach(DSFileHandler.RItem_file cItem_file in rItem_fileInsertDT)
						{
							RItem_fileDO.Insert(cItem_file, conn, tx);
						}
					}

					// File contents are inserted after the file rows.
					DSFileHandler.CFileContentsDataTable cFileContentsInsertDT = ds.CFileContentsTable.GetChanges(DataRowState.Added) as DSFileHandler.CFileContentsDataTable;
					if (cFileContentsInsertDT!=null)
					{
						foreach(DSFileHandler.CFileContents c_file_contents in cFileContentsInsertDT)
						{
							CFileContentsDO.Insert(c_file_contents, conn, tx);
						}
					}

					// Attributes are the last inserts.
					DSFileHandler.CFileAttributeDataTable cFileAttributeInsertDT = ds.CFileAttributeTable.GetChanges(DataRowState.Added) as DSFileHandler.CFileAttributeDataTable;
					if (cFileAttributeInsertDT!=null)
					{
						foreach(DSFileHandler.CFileAttribute c_file_attribute in cFileAttributeInsertDT)
						{
							CFileAttributeDO.Insert(c_file_attribute, conn, tx);
						}
					}


					//	Update
					//	------------------------
					DSFileHandler.CThumbnailDataTable cThumbnailUpdateDT = ds.CThumbnailTable.GetChanges(DataRowState.Modified) as DSFileHandler.CThumbnailDataTable;
					// GetChanges(Modified) returns only edited rows that were already unchanged
					// before. Rows added in this round were handled by the insert phase and do not
					// come back here. Update order: thumbnails, type categories, items, links,
					// attributes, file objects, contents.
					if (cThumbnailUpdateDT!=null)
					{
						foreach(DSFileHandler.CThumbnail c_thumbnail in cThumbnailUpdateDT)
						{
							CThumbnailDO.Update(c_thumbnail, conn, tx);
						}
					}

					// Updates also switch on C_TYPE, using the current value. A row whose C_TYPE
					// was edited is therefore written through the data object for its new type,
					// not its old one.
					DSFileHandler.ATypeCategoryDataTable aTypeCategoryUpdateDT = ds.ATypeCategoryTable.GetChanges(DataRowState.Modified) as DSFileHandler.ATypeCategoryDataTable;
					if (aTypeCategoryUpdateDT!=null)
					{
						foreach(DSFileHandler.ATypeCategory typeCategory in aTypeCategoryUpdateDT)
						{
							// Same three accepted strings as the insert phase. Anything else
							// throws ArgumentException after the earlier updates have already been
							// sent.
							switch(typeCategory.C_TYPE)
							{
								case "FileAttributeType":
									AFileAttributeTypeDO.Update(typeCategory, conn, tx);
									break;
								case "FileType":
									AFileTypeDO.Update(typeCategory, conn, tx);
									break;
								case "ItemType":
									AItemTypeDO.Update(typeCategory, conn, tx);
									break;
								default:
									throw new ArgumentException("typeCategory.C_TYPE is not valid. It is: " + typeCategory.C_TYPE + ", but should be: FileAttributeType, FileType or ItemType.", "typeCategory.C_TYPE");
							}
						}
					}

					// Items are updated after type categories and before links and attributes.
					DSFileHandler.CItemDataTable cItemUpdateDT = ds.CItemTable.GetChanges(DataRowState.Modified) as DSFileHandler.CItemDataTable;
					if (cItemUpdateDT!=null)
					{
						foreach(DSFileHandler.CItem cItem in cItemUpdateDT)
						{
							CItemDO.Update(cItem, conn, tx);
						}
					}

					// Link rows are updated before attributes.
					DSFileHandler.RItem_fileDataTable rItem_fileUpdateDT = ds.RItem_fileTable.GetChanges(DataRowState.Modified) as DSFileHandler.RItem_fileDataTable;
					if (rItem_fileUpdateDT!=null)
					{
						foreach(DSFileHandler.RItem_file cItem_file in rItem_fileUpdateDT)
						{
							RItem_fileDO.Update(cItem_file, conn, tx);
						}
					}

					// Attributes are updated before the file rows in this phase, the reverse of
					// their order in the insert phase.
					DSFileHandler.CFileAttributeDataTable cFileAttributeUpdateDT = ds.CFileAttributeTable.GetChanges(DataRowState.Modified) as DSFileHandler.CFileAttributeDataTable;
					if (cFileAttributeUpdateDT!=null)
					{
						foreach(DSFileHandler.CFileAttribute c_file_attribute in cFileAttributeUpdateDT)
						{
							CFileAttributeDO.Update(c_file_attribute, conn, tx);
						}
					}

					// Only "File" is accepted for updates too.
					DSFileHandler.CFileSystemObjectDataTable cFileSystemObjectUpdateDT = ds.CFileSystemObjectTable.GetChanges(DataRowState.Modified) as DSFileHandler.CFileSystemObjectDataTable;
					if (cFileSystemObjectUpdateDT!=null)
					{
						foreach(DSFileHandler.CFileSystemObject fsObject in cFileSystemObjectUpdateDT)
						{
							switch(fsObject.C_TYPE)
							{
								case "File":
									CFileDO.Update(fsObject, conn, tx);
									break;
								default:
									throw new ArgumentException("fsObject.C_TYPE is not valid. It is: " + fsObject.C_TYPE + ", but should be: File.", "fsObject.C_TYPE");
							}
						}
					}

					// File contents are the last updates.
					DSFileHandler.CFileContentsDataTable cFileContentsUpdateDT = ds.CFileContentsTable.GetChanges(DataRowState.Modified) as DSFileHandler.CFileContentsDataTable;
					if (cFileContentsUpdateDT!=null)
					{
						foreach(DSFileHandler.CFileContents c_file_contents in cFileContentsUpdateDT)
						{
							CFileContentsDO.Update(c_file_contents, conn, tx);
						}
					}


					//	Delete
					//	-----------------------
					string originalType = String.Empty;
					// Deletes start with attributes, item-file links and contents, the rows that
					// point at files and items. Items, type categories and thumbnails are removed last.
					DSFileHandler.CFileAttributeDataTable cFileAttributeDeleteDT = ds.CFileAttributeTable.GetChanges(DataRowState.Deleted) as DSFileHandler.CFileAttributeDataTable;
					// Unlike Insert and Update, every Delete call receives userId. originalType,
					// declared just above, is reused by the two delete loops that switch on type,
					// and it holds the C_TYPE of the row being deleted.
					if (cFileAttributeDeleteDT!=null)
					{
						foreach(DSFileHandler.CFileAttribute c_file_attribute in cFileAttributeDeleteDT)
						{
							CFileAttributeDO.Delete(c_file_attribute, userId, conn, tx);
						}
					}

					// Link rows are deleted before the items and files they join.
					DSFileHandler.RItem_fileDataTable rItem_fileDeleteDT = ds.RItem_fileTable.GetChanges(DataRowState.Deleted) as DSFileHandler.RItem_fileDataTable;
					if (rItem_fileDeleteDT!=null)
					{
						foreach(DSFileHandler.RItem_file cItem_file in rItem_fileDeleteDT)
						{
							RItem_fileDO.Delete(cItem_file, userId, conn, tx);
						}
					}

					// Contents are deleted before their file rows.
					DSFileHandler.CFileContentsDataTable cFileContentsDeleteDT = ds.CFileContentsTable.GetChanges(DataRowState.Deleted) as DSFileHandler.CFileContentsDataTable;
					if (cFileContentsDeleteDT!=null)
					{
						foreach(DSFileHandler.CFileContents c_file_contents in cFileContentsDeleteDT)
						{
							CFileContentsDO.Delete(c_file_contents, userId, conn, tx);
						}
					}

					// File system objects are deleted only after their attributes, links and
					// contents have been handled in this phase.
					DSFileHandler.CFileSystemObjectDataTable cFileSystemObjectDeleteDT = ds.CFileSystemObjectTable.GetChanges(DataRowState.Deleted) as DSFileHandler.CFileSystemObjectDataTable;
					if (cFileSystemObjectDeleteDT!=null)
					{
						foreach(DSFileHandler.CFileSystemObject fsObject in cFileSystemObjectDeleteDT)
						{
							// A deleted row only exposes its Original version
							originalType = (string)fsObject["C_TYPE", DataRowVersion.Original];
							switch(originalType)
							{
								case "File":	
									CFileDO.Delete(fsObject, userId, conn, tx);
									break;
								default:
									// The message reads the original version again, because the
									// typed C_TYPE property cannot be read on a deleted row.
									throw new ArgumentException("fsObject.C_TYPE is not valid. It is: " + fsObject["C_TYPE", DataRowVersion.Original] + ", but should be: File.", "fsObject.C_TYPE");
							}
						}
					}

					// Items are deleted after the links that reference them.
					DSFileHandler.CItemDataTable cItemDeleteDT = ds.CItemTable.GetChanges(DataRowState.Deleted) as DSFileHandler.CItemDataTable;
					if (cItemDeleteDT!=null)
					{
						foreach(DSFileHandler.CItem cItem in cItemDeleteDT)
						{
							CItemDO.Delete(cItem, userId, conn, tx);
						}
					}

					// Type categories are deleted after items and files.
					DSFileHandler.ATypeCategoryDataTable aTypeCategoryDeleteDT = ds.ATypeCategoryTable.GetChanges(DataRowState.Deleted) as DSFileHandler.ATypeCategoryDataTable;
					if (aTypeCategoryDeleteDT!=null)
					{
						foreach(DSFileHandler.ATypeCategory typeCategories in aTypeCategoryDeleteDT)
						{
							// A deleted row only exposes its Original version
							originalType = (string)typeCategories["C_TYPE", DataRowVersion.Original];
							// Deletes dispatch on the original type, so a row whose C_TYPE was
							// edited before being deleted is removed through the data object for
							// its old type.
							switch(originalType)
							{
								case "FileAttributeType":
									AFileAttributeTypeDO.Delete(typeCategories, userId, conn, tx);
									break;
								case "FileType":
									AFileTypeDO.Delete(typeCategories, userId, conn, tx);
									break;
								case "ItemType":
									AItemTypeDO.Delete(typeCategories, userId, conn, tx);
									break;
								default:
									throw new ArgumentException("typeCategory.C_TYPE is not valid. It is: " + typeCategories["C_TYPE", DataRowVersion.Original] + ", but should be: FileAttributeType, FileType or ItemType.", "typeCategory.C_TYPE");
							}
						}
					}

					// Thumbnails are the last deletes, the reverse of being the first inserts.
					DSFileHandler.CThumbnailDataTable cThumbnailDeleteDT = ds.CThumbnailTable.GetChanges(DataRowState.Deleted) as DSFileHandler.CThumbnailDataTable;
					if (cThumbnailDeleteDT!=null)
					{
						foreach(DSFileHandler.CThumbnail c_thumbnail in cThumbnailDeleteDT)
						{
							CThumbnailDO.Delete(c_thumbnail, userId, conn, tx);
						}
					}					
				}

                // Reached only when every phase finished without an exception. The base call
                // receives the same dataset, whose rows still carry their Added, Modified and
                // Deleted states, because nothing in this method accepts them.
                if (RecordOfflineTransaction) base.CommitChanges(ds);
                

            }// End try
			finally
			{
				// Runs whether or not a write threw, after the optional base CommitChanges call.
				CloseConnection();
			}

		}//	END -- public void CommitChanges


		//	*********************************************************************
		//
        public void CommitImport(DSFileHandler ds)
		{
			// Uses the same stamping and the same shared connection and transaction as
			// CommitChanges, but inserts every row whatever its RowState.
			string userId = this.UserInfo.UserName;
			DataObjectUtility.SetC_UIDOnChangedRows(ds, userId);

			OracleConnection	conn	= base.OpenOracleConnection();
			OracleTransaction	tx	= base.OracleTX; 


			try
			{
				// A null dataset inserts nothing, and the connection is still closed in finally.
				if (ds!=null)
				{
					//	Insert
					//	------------------------
					foreach(DSFileHandler.CThumbnail c_thumbnail in ds.CThumbnailTable)
					{
						// Rows are read straight from the table, not from GetChanges. Unchanged
						// rows, such as rows loaded by the Get methods in this class, are
						// therefore inserted as well.
						CThumbnailDO.Insert(c_thumbnail, conn, tx);
					}

					// For this table and for CFileSystemObject, a deleted row makes the typed
					// C_TYPE getter throw DeletedRowInaccessibleException. The dataset must hold
					// no pending deletes.
					foreach(DSFileHandler.ATypeCategory typeCategory in ds.ATypeCategoryTable)
					{
						// Same dispatch as CommitChanges: exact, case-sensitive matches on the
						// three names, and ArgumentException for anything else, which ends the
						// import mid-way.
						switch(typeCategory.C_TYPE)
						{
							case "FileAttributeType":
								AFileAttributeTypeDO.Insert(typeCategory, conn, tx);
								break;
							case "FileType":
								AFileTypeDO.Insert(typeCategory, conn, tx);
								break;
							case "ItemType":
								AItemTypeDO.Insert(typeCategory, conn, tx);
								break;
							default:
								throw new ArgumentException("typeCategory.C_TYPE is not valid. It is: " + typeCategory.C_TYPE + ", but should be: FileAttributeType, FileType or ItemType.", "typeCategory.C_TYPE");
						}
					}

					// Items are inserted after thumbnails and type categories.
					foreach(DSFileHandler.CItem cItem in ds.CItemTable)
					{
						CItemDO.Insert(cItem, conn, tx);
					}

					// Only "File" rows are accepted, and any other type aborts the import.
					foreach(DSFileHandler.CFileSystemObject fsObject in ds.CFileSystemObjectTable)
					{
						switch(fsObject.C_TYPE)
						{
							case "File":
								CFileDO.Insert(fsObject, conn, tx);
								break;
							default:
								throw new ArgumentException("fsObject.C_TYPE is not valid. It is: " + fsObject.C_TYPE + ", but should be: File.", "fsObject.C_TYPE");
						}
					}

					// Links are inserted after both items and files exist.
					foreach(DSFileHandler.RItem_file cItem_file in ds.RItem_fileTable)
					{
						RItem_fileDO.Insert(cItem_file, conn, tx);
					}

					// Contents are inserted after their file rows.
					foreach(DSFileHandler.CFileContents c_file_contents in ds.CFileContentsTable)
					{
						CFileContentsDO.Insert(c_file_contents, conn, tx);
					}

					// Attributes come last, matching the insert phase of CommitChanges.
					foreach(DSFileHandler.CFileAttribute c_file_attribute in ds.CFileAttributeTable)
					{
						CFileAttributeDO.Insert(c_file_attribute, conn, tx);
					}
				}			
			}// End try
			finally
			{
				// Unlike CommitChanges, this method never calls the base CommitChanges, whatever
				// RecordOfflineTransaction holds.
				CloseConnection();
			}
		}//	END -- public void CommitImport


		//	*********************************************************************
		//
		public DSFileHandler GetFile(Guid C_OID) 
		{
			// The dataset is created before the try, so the catch block can inspect row errors on
			// rows loaded before a failure.
			DSFileHandler ds = new DSFileHandler();
			try
			{
				OracleCommand		oracleCmd;
				OracleParameter	oracleParm;
				OracleDataAdapter	da;

				String[] tables;

				try
				{
					// CreateCommand gets no text or connection. The connection, the base
					// transaction and the procedure name are set on the next lines.
					oracleCmd					= DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure);
					oracleCmd.Connection	= base.OpenOracleConnection();
					oracleCmd.Transaction	= base.OracleTX;
					// The command runs inside the base class's current transaction, the same one
					// the commit methods use.
					oracleCmd.CommandText	= "FH_SPXVMR_GetFile";

					oracleParm					= null;
					// The Guid is bound as a 16-byte RAW, the length of a Guid's byte form.
					oracleParm					= DataObjectUtilityOracle.AddParameter(oracleCmd, "v_C_OID", OracleType.Raw, 16, C_OID);

					// Nine output ref cursors, one per result set. Their count must equal the
					// length of the tables array, because FillDS pairs result set i with
					// tables[i].
					oracleCmd.Parameters.Add("cv_1",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_2",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_3",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_4",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_5",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_6",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_7",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_8",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_9",OracleType.Cursor).Direction = ParameterDirection.Output;

					da								= new OracleDataAdapter();
					da.SelectCommand			= oracleCmd;

					// Target table for each result set, in cursor order. Three consecutive result
					// sets all load into ATypeCategory, each appending to the same table.
					tables = new String[]{  "CItem", "CFileSystemObject", "RItem_file", 
													"CFileContents", "CFileAttribute", "ATypeCategory", "ATypeCategory", "ATypeCategory", "CThumbnail" };

					// Map the adapter's default result-set names Table, Table1 and so on to the
					// same targets, in the same order as the tables array.
					da.TableMappings.Add("Table", "CItem");
					da.TableMappings.Add("Table1", "CFileSystemObject");
					da.TableMappings.Add("Table2", "RItem_file");
					da.TableMappings.Add("Table3", "CFileContents");
					da.TableMappings.Add("Table4", "CFileAttribute");
					da.TableMappings.Add("Table5", "ATypeCategory");
					da.TableMappings.Add("Table6", "ATypeCategory");
					da.TableMappings.Add("Table7", "ATypeCategory");
					da.TableMappings.Add("Table8", "CThumbnail");

					// With this setting, an adapter fill raises an error for a column or table
					// that the typed schema lacks, instead of adding it.
					da.MissingSchemaAction		= MissingSchemaAction.Error;

					// Constraints are off while the result sets load, so keys and relations are
					// not checked row by row and rows may arrive before the rows they refer to.
					ds.EnforceConstraints = false;

					FillDS(tables, ds, oracleCmd, da);

					// Turning constraints back on validates all loaded rows at once. A violation
					// throws ConstraintException and marks the offending rows with row errors,
					// which the catch block reports.
					ds.EnforceConstraints = true;

					// Only reached on success. On failure the command is left to the connection
					// close in finally.
					oracleCmd.Dispose();
				}
				catch(Exception ex)
				{
					// The message starts as the exception text plus the requested id. Example: a
					// key violation in RItem_file yields "<text> C_OID=<guid>, In table
					// RItem_file: <row error>".
					string errors = ex.Message + " C_OID="+C_OID.ToString();
					DataRow[] errorRows = DSFUtility.GetRowsWithErrors((DataSet)ds);
					// Only the first row with a non-empty RowError is appended, because of the
					// break. Other failing rows are not listed.
					if(errorRows.Length > 0){
						foreach(DataRow errRow in errorRows){
							if(errRow.RowError.Length>0) {
								errors += ", In table "+ errRow.Table.TableName +": "+ errRow.RowError;
								break;
							}
						}
					}
					// Logged under the method's name and the current user, then rethrown. The new
					// exception carries only the text, not the original exception object.
					BxLog.LogError("GALDALOR.BRIX.FileHandler.GetFile", errors, base.UserInfo.UserName, this.traceSwitch, true);
					throw new Exception(errors);
				}
			}//	END -- try
			finally
			{
				// Closes the base connection on success and failure alike.
				CloseConnection();
			}
			
			// Returned only when loading and the constraint check both succeed. Every failure path
			// throws.
			return ds;
		}//	END -- public DSFileHandler GetFile


		//	*********************************************************************
		//
		public DSFileHandler GetFileData(Guid C_OID) 
		{
			// Same flow as GetFile, with its own procedure and no file-contents result set: eight
			// cursors and eight target tables.
			DSFileHandler ds = new DSFileHandler();
			try
			{
				OracleCommand		oracleCmd;
				OracleParameter	oracleParm;
				OracleDataAdapter	da;

				String[] tables;

				try
				{
					oracleCmd					= DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure);
					oracleCmd.Connection	= base.OpenOracleConnection();
					oracleCmd.Transaction	= base.OracleTX;
					// The procedure must return exactly these eight result sets, in the order of
					// the tables array.
					oracleCmd.CommandText	= "FH_SPXVMR_GetFileData";

					oracleParm					= null;
					oracleParm					= DataObjectUtilityOracle.AddParameter(oracleCmd, "v_C_OID", OracleType.Raw, 16, C_OID);

					oracleCmd.Parameters.Add("cv_1",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_2",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_3",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_4",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_5",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_6",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_7",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_8",OracleType.Cursor).Direction = ParameterDirection.Output;

					da	= new OracleDataAdapter();

					da.SelectCommand			= oracleCmd;

					// Same order as GetFile with CFileContents left out, so every later result set
					// moves up one position.
					tables = new String[]{  "CItem", "CFileSystemObject", "RItem_file", 
													 "CFileAttribute", "ATypeCategory", "ATypeCategory", "ATypeCategory", "CThumbnail" };

					da.TableMappings.Add("Table", "CItem");
					da.TableMappings.Add("Table1", "CFileSystemObject");
					da.TableMappings.Add("Table2", "RItem_file");
					da.TableMappings.Add("Table3", "CFileAttribute");
					da.TableMappings.Add("Table4", "ATypeCategory");
					da.TableMappings.Add("Table5", "ATypeCategory");
					da.TableMappings.Add("Table6", "ATypeCategory");
					da.TableMappings.Add("Table7", "CThumbnail");

					da.MissingSchemaAction		= MissingSchemaAction.Error;

					ds.EnforceConstraints = false;

					FillDS(tables, ds, oracleCmd, da);

					ds.EnforceConstraints = true;

					oracleCmd.Dispose();
				}// End -- try
				catch(Exception ex)
				{
					// Builds the same message as GetFile: exception text, the id, and the first
					// row error found.
					string errors = ex.Message + " C_OID="+C_OID.ToString();
					DataRow[] errorRows = DSFUtility.GetRowsWithErrors((DataSet)ds);
					if(errorRows.Length > 0){
						foreach(DataRow errRow in errorRows){
							if(errRow.RowError.Length>0) {
								errors += ", In table "+ errRow.Table.TableName +": "+ errRow.RowError;
								break;
							}
						}
					}
					// Logged under this method's own name before a text-only exception is
					// rethrown.
					BxLog.LogError("GALDALOR.BRIX.FileHandler.GetFileData", errors, base.UserInfo.UserName, this.traceSwitch, true);
					throw new Exception(errors);
				}// End -- catch
			}//	END -- try
			finally
			{
				// The connection is closed whether the load succeeded or failed.
				CloseConnection();
			}
			
			return ds;
		}//	END -- public DSFileHandler GetFileData


		//	*********************************************************************
		//
		public DSFileHandler GetFilesData(string mServerName, string mNameOriginal, Guid mGroup, 
                                               int mVersionNumber, string mName, string mPath, string mFileExtension, 
                                               enumOrigin mOrigin, enumStorageMethod mStorageMethod, DateTime? mCreated, DateTime? mLastModified, 
                                               string mItemIDs, string mItemTypes, 
                                               string mTypeName, string mFileAttributeNames, string mFileAttributeValues,
                                               Guid rFolder) 
		{
			DSFileHandler ds = new DSFileHandler();
			try
			{
				OracleCommand oracleCmd;
				OracleParameter oracleParm;
				OracleDataAdapter da;
				
				String[] tables;
				try
				{
					oracleCmd					= DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure);
					oracleCmd.Connection	    = base.OpenOracleConnection();
                    // The timeout is in seconds. This search gets 120, twice the 60 set in
                    // SearchFilesData, and the other commands in this class do not set one.
                    oracleCmd.CommandTimeout    = 120;                                    
					oracleCmd.Transaction       = base.OracleTX;
					oracleCmd.CommandText	    = "FH_SPXVMR_GetFilesData";            

					oracleParm					        = null;

                    // Caller-style * wildcards become %, the SQL pattern wildcard. Example:
                    // "rep*.doc" becomes "rep%.doc". Replace needs non-null strings, so a null
                    // name, original name, path or attribute-values argument throws
                    // NullReferenceException before the database is called.
                    string mNameOriginalTemp            = mNameOriginal.Replace("*","%");
                    string mNameTemp                    = mName.Replace("*","%");
                    string mPathTemp                    = mPath.Replace("*","%");
                    string mFileAttributeValuesTemp     = mFileAttributeValues.Replace("*", "%");
                   
                    // The server name, extension, item ids and types, type name and attribute
                    // names are passed as given, with no wildcard translation.
                    oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mServerName", OracleType.VarChar, 80, mServerName);
                    oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mNameOriginal", OracleType.VarChar, 255, mNameOriginalTemp);
                    // Guid.Empty means no group filter and is sent as null. Any other Guid is
                    // bound as a 16-byte RAW. rFolder follows the same rule.
                    if(mGroup != Guid.Empty) oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mGroup", OracleType.Raw, 16, mGroup);
                    else oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mGroup", OracleType.Raw, 16, null);
                    // A negative version number means no filter: -1 is sent as null, while 0 and
                    // above are sent as given.
                    if(mVersionNumber >= 0) oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mVersionNumber", OracleType.Int16, 10, mVersionNumber);
                    else oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mVersionNumber", OracleType.Int16, 10, null);
                    oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mName", OracleType.VarChar, 255, mNameTemp);
                    oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mPath", OracleType.VarChar, 1000, mPathTemp);
                    oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mFileExtension", OracleType.VarChar, 8, mFileExtension);
                    // enumOrigin.Unspecified means no filter and becomes null. Any other member is
                    // bound as an Int16 parameter.
                    if(mOrigin != enumOrigin.Unspecified) oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mOrigin", OracleType.Int16, 10, mOrigin);
                    else oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mOrigin", OracleType.Int16, 10, null);
                    // Storage method follows the same rule: Unspecified is sent as null, and any
                    // other member is sent as given.
                    if (mStorageMethod != enumStorageMethod.Unspecified) oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mStorageMethod", OracleType.Int16, 10, mStorageMethod);
                    else oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mStorageMethod", OracleType.Int16, 10, null);                    
                    // A date filter is sent only when it has a value other than DateTime.MinValue.
                    // Both null and MinValue become null parameters.
                    if (mCreated.HasValue && (mCreated != System.DateTime.MinValue)) oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mCreated", OracleType.DateTime, 23, mCreated);
                    else oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mCreated", OracleType.DateTime, 23, null);
                    if (mLastModified.HasValue && (mLastModified != System.DateTime.MinValue)) oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mLastModified", OracleType.DateTime, 23, mLastModified);
                    else oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mLastModified", OracleType.DateTime, 23, null);                    
                    // The item ids and types are single strings of at most 1000 characters, passed
                    // through unchanged, so any list format is whatever the procedure expects.
                    oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mItemIDs", OracleType.VarChar, 1000, mItemIDs);
                    oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mItemTypes", OracleType.VarChar, 1000, mItemTypes);
                    oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mTypeName", OracleType.VarChar, 80, mTypeName);
                    oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mFileAttributeNames", OracleType.VarChar, 1000, mFileAttributeNames);
                    oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mFileAttributeValues", OracleType.VarChar, 1000, mFileAttributeValuesTemp);
                    if (rFolder != Guid.Empty) oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_rFolder", OracleType.Raw, 16, rFolder);
                    else oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_rFolder", OracleType.Raw, 16, null);

					// Eight output cursors, matching the eight entries of the tables array.
					oracleCmd.Parameters.Add("cv_1",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_2",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_3",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_4",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_5",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_6",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_7",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_8",OracleType.Cursor).Direction = ParameterDirection.Output;

					da	= new OracleDataAdapter();
					da.SelectCommand = oracleCmd;

					// Same order and targets as GetFileData, so both procedures must return their
					// result sets in this shape.
					tables = new String[]{  "CItem", "CFileSystemObject", "RItem_file", 
													 "CFileAttribute", "ATypeCategory", "ATypeCategory", "ATypeCategory", "CThumbnail" };

					da.TableMappings.Add("Table", "CItem");
					da.TableMappings.Add("Table1", "CFileSystemObject");
					da.TableMappings.Add("Table2", "RItem_file");
					da.TableMappings.Add("Table3", "CFileAttribute");
					da.TableMappings.Add("Table4", "ATypeCategory");
					da.TableMappings.Add("Table5", "ATypeCategory");
					da.TableMappings.Add("Table6", "ATypeCategory");
					da.TableMappings.Add("Table7", "CThumbnail");

					da.MissingSchemaAction		= MissingSchemaAction.Error;

					ds.EnforceConstraints = false;

					FillDS(tables, ds, oracleCmd, da);

					ds.EnforceConstraints = true;

					oracleCmd.Dispose();
				}// End -- try
				catch(Exception ex)
				{
                    // The message starts with the exception text alone, without the search
                    // arguments.
                    string errors = ex.Message;
					DataRow[] errorRows = DSFUtility.GetRowsWithErrors((DataSet)ds);
					if(errorRows.Length > 0){
						foreach(DataRow errRow in errorRows){
							if(errRow.RowError.Length>0) {
								errors += ", In table "+ errRow.Table.TableName +": "+ errRow.RowError;
								break;
							}
						}
					}
					BxLog.LogError("GALDALOR.BRIX.FileHandler.GetFilesData", errors, base.UserInfo.UserName, this.traceSwitch, true);
                    // Unlike the other Get methods, the rethrown ApplicationException keeps the
                    // original exception as its InnerException.
                    throw new ApplicationException(errors, ex);
				}// End -- catch
			}//	END -- try
			finally
			{
				CloseConnection();
			}
			
			return ds;
		}//	END -- public DSFileHandler GetFilesData


		//	*********************************************************************
		//
		public DSFileHandler GetItems(string itemIds, string itemTypes, Guid standardThumbnailOID) 
		{
			DSFileHandler ds = new DSFileHandler();
			try
			{
				OracleCommand		oracleCmd;
				OracleParameter	oracleParm;
				OracleDataAdapter	da;

				String[] tables;

				try
				{
					oracleCmd					= DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure);
					oracleCmd.Connection	= base.OpenOracleConnection();
					oracleCmd.Transaction	= base.OracleTX;
					oracleCmd.CommandText	= "FH_SPXVMR_GetItems";

					oracleParm					= null;
					// Item ids and item types are passed through unchanged, each up to 2000
					// characters, with no wildcard translation.
					oracleParm	            = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_itemIds", OracleType.VarChar, 2000, itemIds);
                    oracleParm	            = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_itemTypes", OracleType.VarChar, 2000, itemTypes);
                    // Guid.Empty means no standard thumbnail and is sent as null. Otherwise the
                    // Guid is bound as a 16-byte RAW.
                    if (standardThumbnailOID != Guid.Empty) oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_thumbnailOID", OracleType.Raw, 16, standardThumbnailOID);
                    else oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_thumbnailOID", OracleType.Raw, 16, null);

					// Three cursors, one each for items, type categories and thumbnails.
					oracleCmd.Parameters.Add("cv_1",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_2",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_3",OracleType.Cursor).Direction = ParameterDirection.Output;

					da	= new OracleDataAdapter();

					da.SelectCommand			= oracleCmd;
					// Result set order must match this array: items first, thumbnails last.
					tables = new String[]{"CItem", "ATypeCategory", "CThumbnail"};

					da.TableMappings.Add("Table", "CItem");
					da.TableMappings.Add("Table1", "ATypeCategory");
					da.TableMappings.Add("Table2", "CThumbnail");

					da.MissingSchemaAction		= MissingSchemaAction.Error;

					ds.EnforceConstraints = false;

					FillDS(tables, ds, oracleCmd, da);

					ds.EnforceConstraints = true;

					oracleCmd.Dispose();
				}// End -- try
				catch(Exception ex)
				{
					// The message includes the raw id and type strings, so the log shows what was
					// requested.
					string errStr = ex.Message + " itemIds=" + itemIds + " itemTypes=" + itemTypes;
					string errors = errStr;
					DataRow[] errorRows = DSFUtility.GetRowsWithErrors((DataSet)ds);
					if(errorRows.Length > 0){
						foreach(DataRow errRow in errorRows){
							if(errRow.RowError.Length>0) {
								errors += ", In table "+ errRow.Table.TableName +": "+ errRow.RowError;
								break;
							}
						}
					}
					// Logged under this method's name, then rethrown as a text-only exception.
					BxLog.LogError("GALDALOR.BRIX.FileHandler.GetItems", errors, base.UserInfo.UserName, this.traceSwitch, true);
					throw new Exception(errors);
				}// End -- catch
			}//	END -- try
			finally
			{
				CloseConnection();
			}
			
			return ds;
		}//	END -- public DSFileHandler GetItems


		//	*********************************************************************
		//
		public DSFileHandler GetItemsAndTypes(string itemIds, string itemTypes, string attributeTypes, string fileType, Guid standardThumbnailOID) 
		{
			DSFileHandler ds = new DSFileHandler();
			try
			{
				OracleCommand		oracleCmd;
				OracleParameter	oracleParm;
				OracleDataAdapter	da;

				String[] tables;
				try
				{
					oracleCmd					= DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure);
					oracleCmd.Connection	= base.OpenOracleConnection();
					oracleCmd.Transaction	= base.OracleTX;
					// Like GetItems, but it also takes attribute types and a file type and returns
					// three type-category result sets.
					oracleCmd.CommandText	= "FH_SPXVMR_GetItemsAndTypes";

					oracleParm					= null;
                    // All filter strings are passed through unchanged. The file type is limited to
                    // 80 characters, the lists to 2000.
                    oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_itemIds", OracleType.VarChar, 2000, itemIds);
                    oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_itemTypes", OracleType.VarChar, 2000, itemTypes);
                    oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_attributeTypes", OracleType.VarChar, 2000, attributeTypes);
                    oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_fileType", OracleType.VarChar, 80, fileType);
                    // Guid.Empty becomes null, the same rule as in GetItems.
                    if (standardThumbnailOID != Guid.Empty) oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_thumbnailOID", OracleType.Raw, 16, standardThumbnailOID);
                    else oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_thumbnailOID", OracleType.Raw, 16, null);

					// Five cursors, matching the five entries of the tables array.
					oracleCmd.Parameters.Add("cv_1",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_2",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_3",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_4",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_5",OracleType.Cursor).Direction = ParameterDirection.Output;

					da	= new OracleDataAdapter();

					da.SelectCommand			= oracleCmd;

					// Three type-category result sets are appended into ATypeCategory between the
					// items and the thumbnails.
					tables = new String[]{  "CItem", "ATypeCategory", "ATypeCategory", 
													"ATypeCategory", "CThumbnail" };

					da.TableMappings.Add("Table", "CItem");
					da.TableMappings.Add("Table1", "ATypeCategory");
					da.TableMappings.Add("Table2", "ATypeCategory");
					da.TableMappings.Add("Table3", "ATypeCategory");
					da.TableMappings.Add("Table4", "CThumbnail");

					da.MissingSchemaAction		= MissingSchemaAction.Error;

					ds.EnforceConstraints = false;

					FillDS(tables, ds, oracleCmd, da);

					ds.EnforceConstraints = true;

					oracleCmd.Dispose();
				}// End -- try
				catch(Exception ex)
				{
					// Every filter argument is appended to the message for the log.
					string errStr = ex.Message + " itemIds=" + itemIds + " itemTypes=" + itemTypes + " attributeTypes=" + attributeTypes + " fileType=" + fileType;
					string errors = errStr;
					DataRow[] errorRows = DSFUtility.GetRowsWithErrors((DataSet)ds);
					if(errorRows.Length > 0){
						foreach(DataRow errRow in errorRows){
							if(errRow.RowError.Length>0) {
								errors += ", In table "+ errRow.Table.TableName +": "+ errRow.RowError;
								break;
							}
						}
					}
					// Logged, then rethrown as a text-only exception.
					BxLog.LogError("GALDALOR.BRIX.FileHandler.GetItemsAndTypes", errors, base.UserInfo.UserName, this.traceSwitch, true);
					throw new Exception(errors);
				}// End -- catch
			}//	END -- try
			finally
			{
				CloseConnection();
			}
			
			return ds;
		}//	END -- public DSFileHandler GetItemsAndTypes

		//	*********************************************************************
		//
		public DSFileHandler GetThumbnails()
		{
			DSFileHandler ds = new DSFileHandler();
			try
			{
				try
				{
					OracleCommand	oracleCmd;
					oracleCmd					= DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure);
					oracleCmd.Connection		= base.OpenOracleConnection();
					oracleCmd.Transaction		= base.OracleTX;
					oracleCmd.CommandText	= "FH_SPXVMR_GetThumbnails";

					// A single cursor, read by the one-table FillDS overload.
					oracleCmd.Parameters.Add("cv_1",OracleType.Cursor).Direction = ParameterDirection.Output;

                    OracleDataAdapter da								= new OracleDataAdapter();
					da.SelectCommand		= oracleCmd;
					string table = "CThumbnail";

					da.TableMappings.Add("Table", "CThumbnail");

					da.MissingSchemaAction	= MissingSchemaAction.Error;
	
					ds.EnforceConstraints = false;

					// The string overload reads only the first result set, into the named table.
					FillDS(table, ds, oracleCmd, da);

					ds.EnforceConstraints = true;

					oracleCmd.Dispose();
				}// End -- try
				catch(Exception ex)
				{
					string errors = ex.Message;
					DataRow[] errorRows = DSFUtility.GetRowsWithErrors((DataSet)ds);
					if(errorRows.Length > 0){
						foreach(DataRow errRow in errorRows){
							if(errRow.RowError.Length>0){
								errors += ", In table "+ errRow.Table.TableName +": "+ errRow.RowError;
								break;
							}
						}
					}
					BxLog.LogError("GALDALOR.BRIX.FileHandler.GetItems", errors, base.UserInfo.UserName, this.traceSwitch, true);
					throw new Exception(errors);
				}// End -- catch
			}//	END -- try
			finally
			{
				CloseConnection();
			}
			return ds;
		}//	END -- public DSFileHandler GetThumbnails


		//	*********************************************************************
		//
		public DSFileHandler GetTypes(string typeName, string typeConcept) 
		{
			DSFileHandler ds = new DSFileHandler();
			try
			{
				try
				{
					OracleCommand		oracleCmd;
					OracleParameter	oracleParm;

					oracleCmd					= DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure);
					oracleCmd.Connection		= base.OpenOracleConnection();
					oracleCmd.Transaction		= base.OracleTX;
					oracleCmd.CommandText	= "FH_SPXVMR_GetTypes";

					oracleParm									= null;
          
					// * becomes % in both filters. Example: "Img*" becomes "Img%". A null typeName
					// or typeConcept throws NullReferenceException here.
					String typeNameTemp						    = typeName.Replace("*","%");
					String typeConceptTemp						    = typeConcept.Replace("*","%");
        
					// Both filters are at most 80 characters.
					oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_typeName", OracleType.VarChar, 80, typeNameTemp);
					oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_typeConcept", OracleType.VarChar, 80, typeConceptTemp);        

					oracleCmd.Parameters.Add("cv_1",OracleType.Cursor).Direction = ParameterDirection.Output;

                    OracleDataAdapter da  = new OracleDataAdapter();
					da.SelectCommand		= oracleCmd;
					string table = "ATypeCategory";

					da.TableMappings.Add("Table", "ATypeCategory");

					da.MissingSchemaAction	= MissingSchemaAction.Error;
	
					ds.EnforceConstraints = false;

					FillDS(table, ds, oracleCmd, da);

					ds.EnforceConstraints = true;

					oracleCmd.Dispose();
				}// End -- try
				catch(Exception ex)
				{
					// Both original filter values, before wildcard translation, go into the
					// message.
					string errStr = ex.Message + " typeName=" + typeName + " typeConcept=" + typeConcept;
					string errors = errStr;

					DataRow[] errorRows = DSFUtility.GetRowsWithErrors((DataSet)ds);
					if(errorRows.Length > 0){
						foreach(DataRow errRow in errorRows){
							if(errRow.RowError.Length>0) {
								errors += ", In table "+ errRow.Table.TableName +": "+ errRow.RowError;
								break;
							}
						}
					}
					BxLog.LogError("GALDALOR.BRIX.FileHandler.GetTypes", errors, base.UserInfo.UserName, this.traceSwitch, true);
					throw new Exception(errors);
				}// End -- catch
			}//	END -- try
			finally
			{
				CloseConnection();
			}
			return ds;
		}//	END -- public DSFileHandler GetTypes


		//	*********************************************************************
		//
		public bool IsFileAttributeTypeUsed(string fileAttributeTypeName) 
		{
			// Starts false. A successful call returns the database result, and any exception goes
			// to the caller.
			bool used = false;
			// There is no catch block, so failures reach the caller without the BxLog logging the
			// Get methods do, though the connection is still closed.
			try
			{
				OracleCommand		oracleCmd;
				OracleParameter	oracleParm;
				OracleParameter	oracleResult;

				oracleCmd					= DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure);
				oracleCmd.Connection		= base.OpenOracleConnection();
				oracleCmd.Transaction		= base.OracleTX;
				oracleCmd.CommandText	= "FH_FXVMR_IsFileAttributeTypeUs";

				oracleParm						= null;
				oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_fileAttributeTypeName", OracleType.VarChar, 80, fileAttributeTypeName);
        

				// A ReturnValue parameter receives the database function's result. It is created
				// as a one-digit Int16 with the value 0.
				oracleResult				= DataObjectUtilityOracle.AddParameter(oracleCmd, "v_result", OracleType.Int16, 1, 0);
				oracleResult.Direction		= ParameterDirection.ReturnValue;

				// ExecuteNonQuery runs the function. The result comes back only in the return
				// parameter.
				oracleCmd.ExecuteNonQuery();
				// Convert.ToBoolean treats any nonzero number as true: 1 gives true and 0 gives
				// false. A DBNull result throws InvalidCastException.
				used = Convert.ToBoolean(oracleResult.Value); 
				oracleCmd.Dispose();
			}//	END -- try
			finally
			{
				CloseConnection();
			}
			return used;
		}//	END -- public bool IsFileAttributeTypeUsed


		//	*********************************************************************
		//
		public bool IsFileTypeUsed(string fileTypeName) 
		{
			bool used = false;
			try
			{
				OracleCommand		oracleCmd;
				OracleParameter	oracleParm;
				OracleParameter	oracleResult;

				oracleCmd					= DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure);
				oracleCmd.Connection		= base.OpenOracleConnection();
				oracleCmd.Transaction		= base.OracleTX;
				// Same pattern as IsFileAttributeTypeUsed: one name in, a numeric return value
				// out.
				oracleCmd.CommandText	= "FH_FXVMR_IsFileTypeUsed";

				oracleParm						= null;
				oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_fileTypeName", OracleType.VarChar, 80, fileTypeName);
        

				oracleResult				= DataObjectUtilityOracle.AddParameter(oracleCmd, "v_result", OracleType.Int16, 1, 0);
				oracleResult.Direction		= ParameterDirection.ReturnValue;

				oracleCmd.ExecuteNonQuery();
				// A nonzero return means used, zero means unused.
				used = Convert.ToBoolean(oracleResult.Value);
				oracleCmd.Dispose();
			}//	END -- try
			finally
			{
				CloseConnection();
			}
			return used;
		}//	END -- public bool IsFileTypeUsed


		//	*********************************************************************
		//
		public DSFileHandler SearchFilesData(string mName, string mNameOriginal, long? mSizeFrom, long? mSizeTo,
													 DateTime? mCreatedFrom, DateTime? mCreatedTo, DateTime? mLastModifiedFrom, DateTime? mLastModifiedTo,
													 Guid mGroup, int? mVersionNumberFrom, int? mVersionNumberTo, string mFileExtension, enumOrigin mOrigin,
													 string mTypeName, string mItemIDs, string mItemTypes, string mFileAttributeNames, 
                                                     string mFileAttributeValues, bool includeThumbnails, Guid rFolder) 
		{
			DSFileHandler ds = new DSFileHandler();
			try
			{
				OracleCommand		oracleCmd;
				OracleParameter	oracleParm;
				OracleDataAdapter	da;
				
				String[] tables;
				try
				{
					oracleCmd					= DataObjectUtilityOracle.CreateCommand(null, null, CommandType.StoredProcedure);
					oracleCmd.Connection		= base.OpenOracleConnection();
					oracleCmd.Transaction		= base.OracleTX;
					oracleCmd.CommandTimeout = 60;// 60 second timeout
					oracleCmd.CommandText	= "FH_SPXVMR_SearchFiles";

					oracleParm					= null;
          
					// Only the name, original name and attribute values get * translated to %. A
					// null in any of those three throws NullReferenceException here.
					string mNameTemp						= mName.Replace("*","%");
					string mNameOriginalTemp				= mNameOriginal.Replace("*","%");
          
					string mFileAttributeValuesTemp			= mFileAttributeValues.Replace("*", "%");

					oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mName", OracleType.VarChar, 255, mNameTemp);
					oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mNameOriginal", OracleType.VarChar, 255, mNameOriginalTemp);        
					// The nullable range bounds are handed to AddParameter as they are, with no
					// sentinel handling here. A missing bound reaches it as a null argument.
					oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mSizeFrom", OracleType.Int32, 20, mSizeFrom); 
					oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mSizeTo", OracleType.Int32, 20, mSizeTo); 
					oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mCreatedFrom", OracleType.DateTime, 0, mCreatedFrom); 
					oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mCreatedTo", OracleType.DateTime, 0, mCreatedTo);
					oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mLastModifiedFrom", OracleType.DateTime, 0, mLastModifiedFrom);
					oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mLastModifiedTo", OracleType.DateTime, 0, mLastModifiedTo);

                    // Guid.Empty means no group filter and is sent as null. rFolder below follows
                    // the same rule.
                    if (mGroup != Guid.Empty) oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mGroup", OracleType.Raw, 16, mGroup);
					else oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mGroup", OracleType.Raw, 16, null);
					// Version bounds are nullable ints passed straight through, unlike
					// GetFilesData, which maps negative numbers to null.
					oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mVersionNumberFrom", OracleType.Int16, 10, mVersionNumberFrom); 
					oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mVersionNumberTo", OracleType.Int16, 10, mVersionNumberTo);           
					oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mFileExtension", OracleType.VarChar, 8, mFileExtension); 
					if (mOrigin != enumOrigin.Unspecified) oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mOrigin", OracleType.Int16, 10, mOrigin);
					else oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mOrigin", OracleType.Int16, 10, null);
					oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mTypeName", OracleType.VarChar, 80, mTypeName); 
					oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mItemIDs", OracleType.VarChar, 1000, mItemIDs); 
					oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mItemTypes", OracleType.VarChar, 1000, mItemTypes); 
					oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mFileAttributeNames", OracleType.VarChar, 1000, mFileAttributeNames); 
					oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_mFileAttributeValues", OracleType.VarChar, 1000, mFileAttributeValuesTemp); 
					// The bool is handed to AddParameter as a one-digit Int16 parameter.
					oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_includeThumbnails", OracleType.Int16, 1, includeThumbnails);
					if (rFolder != Guid.Empty) oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_rFolder", OracleType.Raw, 16, rFolder);	
					else oracleParm = DataObjectUtilityOracle.AddParameter(oracleCmd, "v_rFolder", OracleType.Raw, 16, null);	

					// Eight cursors, matching the eight tables below.
					oracleCmd.Parameters.Add("cv_1",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_2",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_3",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_4",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_5",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_6",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_7",OracleType.Cursor).Direction = ParameterDirection.Output;
					oracleCmd.Parameters.Add("cv_8",OracleType.Cursor).Direction = ParameterDirection.Output;

					da	= new OracleDataAdapter();

					da.SelectCommand			= oracleCmd;

					// Same result-set order as GetFilesData and GetFileData.
					tables = new String[]{  "CItem", "CFileSystemObject", "RItem_file", 
													 "CFileAttribute", "ATypeCategory", "ATypeCategory", "ATypeCategory", "CThumbnail" };

					da.TableMappings.Add("Table", "CItem");
					da.TableMappings.Add("Table1", "CFileSystemObject");
					da.TableMappings.Add("Table2", "RItem_file");
					da.TableMappings.Add("Table3", "CFileAttribute");
					da.TableMappings.Add("Table4", "ATypeCategory");
					da.TableMappings.Add("Table5", "ATypeCategory");
					da.TableMappings.Add("Table6", "ATypeCategory");
					da.TableMappings.Add("Table7", "CThumbnail");
	

					da.MissingSchemaAction		= MissingSchemaAction.Error;

					ds.EnforceConstraints = false;
                    FillDS(tables, ds, oracleCmd, da);
					ds.EnforceConstraints = true;

					oracleCmd.Dispose();
				}// End -- try
				catch(Exception ex)
				{
					// The message holds only the row-error part. Example: when no row has a
					// RowError, the logged and thrown text is empty.
					string errors = "";
					DataRow[] errorRows = DSFUtility.GetRowsWithErrors((DataSet)ds);
					if(errorRows.Length > 0){
						foreach(DataRow errRow in errorRows){
							if(errRow.RowError.Length>0) {
								errors += ", In table "+ errRow.Table.TableName +": "+ errRow.RowError;
								break;
							}
						}
					}
					BxLog.LogError("GALDALOR.BRIX.FileHandler.GetFilesData", errors, base.UserInfo.UserName, this.traceSwitch, true);
					// The original exception is kept as InnerException, and it carries the
					// database error text.
					throw new Exception(errors, ex);
				}// End -- catch
			}//	END -- try
			finally
			{
				CloseConnection();
			}
			
			return ds;
		}//	END -- public DSFileHandler SearchFilesData
 

		//	*********************************************************************
		//
		//	*********************************************************************
		//	PRIVATE
		//	*********************************************************************
		//	*********************************************************************

		//	*********************************************************************
		/// <summary>
		/// Overload method to fill a Dataset.
		/// </summary>
		/// <param name="tables"></param>
		/// <param name="ds"></param>
		/// <param name="oracleCmd"></param>
		/// <param name="da"></param>
		//	*********************************************************************
		private static void FillDS(String[] tables, DSFileHandler ds, OracleCommand oracleCmd, OracleDataAdapter da)
		{
			// Reads every result set of the command through one data reader and pairs result set i
			// with tables[i]. If tables is longer than the number of result sets, the extra tables
			// stay empty; if it is shorter, the later result sets are never read.
			OracleDataReader dataReader = oracleCmd.ExecuteReader();
			for (int i=0; i<tables.Length; ++i)
			{								
				// A table name missing from the dataset makes Tables[name] null, and Columns then
				// throws NullReferenceException.
				DataColumnCollection columns	 = ds.Tables[tables[i]].Columns;
				int colCount		 = columns.Count;

				// Each reader row becomes a new row built column by column, so values can be
				// converted before they are stored.
				while(dataReader.Read())
				{
					DataRow dr = ds.Tables[tables[i]].NewRow();		
          
					for (int index=0; index<dataReader.FieldCount; ++index)
					{
						// Columns are matched by result-set column name. A name missing from the
						// typed table makes columns[colName] null and the DataType check throws,
						// so each procedure's column names must match the dataset schema.
						string colName	= dataReader.GetName(index);
						object val		= dataReader.GetValue(index);

						// RAW values arrive as byte arrays, and Guid columns get new Guid(bytes),
						// which needs exactly 16 bytes. Example: a 16-byte RAW becomes a Guid, a
						// null stays DBNull, and a 15-byte value throws ArgumentException.
						if ((columns[colName].DataType == System.Type.GetType("System.Guid")) && (val != System.DBNull.Value))	val = new Guid((byte[])val);
						// A string that is a single space is stored as the empty string: " "
						// becomes "", while "  " or " a" is kept. DBNull passes unchanged, because
						// its ToString is empty.
						if ((columns[colName].DataType == System.Type.GetType("System.String")) && (val.ToString() == " "))	val = "";
						// Zero-length byte arrays are stored as null. Non-empty arrays and DBNull
						// are stored as read.
						if ((columns[colName].DataType == System.Type.GetType("System.Byte[]")) && (val is byte[]) && (((byte[])val).Length==0))	val = null;
	
						// The value is stored by column name, so the column order in the result
						// set does not matter.
						dr[colName] = val;
					}

					// Accepting right after Add marks the row Unchanged. Loaded rows are then not
					// returned by GetChanges(Added) and are not re-inserted by a later
					// CommitChanges, while edits made afterwards still show up as changes.
					ds.Tables[tables[i]].Rows.Add(dr);
					dr.AcceptChanges();
				}//	END -- while

				// Moves to the next cursor even when this one had no rows, so an empty result set
				// still uses up one table name.
				dataReader.NextResult();
			}//	END -- for
		}//	END -- private static void FillDS

		//	*********************************************************************
		/// <summary>
		/// Overload method to fill a Dataset.
		/// </summary>
		/// <param name="table"></param>
		/// <param name="ds"></param>
		/// <param name="oracleCmd"></param>
		/// <param name="da"></param>
		//	*********************************************************************
		private static void FillDS(string table, DSFileHandler ds, OracleCommand oracleCmd, OracleDataAdapter da)
		{
			// Applies the same per-column conversions as the array overload, but to the named
			// table and the first result set only.
			DataColumnCollection columns	 = ds.Tables[table].Columns;
			int colCount		 = columns.Count;

			// The reader is opened after the columns are looked up, so a missing table name throws
			// before the command runs.
			OracleDataReader dataReader = oracleCmd.ExecuteReader();
			while(dataReader.Read())
			{
				DataRow dr = ds.Tables[table].NewRow();						
		
				for (int index=0; index<dataReader.FieldCount; ++index)
				{
					string colName	= dataReader.GetName(index);
					object val		= dataReader.GetValue(index);

					if ((columns[colName].DataType == System.Type.GetType("System.Guid")) && (val != System.DBNull.Value))	val = new Guid((byte[])val);
					if ((columns[colName].DataType == System.Type.GetType("System.String")) && (val.ToString() == " "))	val = "";
					if ((columns[colName].DataType == System.Type.GetType("System.Byte[]")) && (val is byte[]) && (((byte[])val).Length==0))	val = null;

					dr[colName] = val;
				}

				// Rows are added one by one, with the same name-based column matching as the array
				// overload.
				ds.Tables[table].Rows.Add(dr);
				// Accepts the whole table after each row, so after the loop every row is
				// Unchanged, including any rows the table held before the call. The callers in
				// this class pass a new, empty dataset.
				ds.Tables[table].AcceptChanges();
			}//	END -- while
		}//	END -- private static void FillDS
	}//	END --Class
}//	END -- namespace
