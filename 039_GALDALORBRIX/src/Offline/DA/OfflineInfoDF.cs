namespace GALDALOR.BRIX.Offline.DA
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using GALDALOR.BRIX.Basis;

	/// <summary>
	/// DataObject for table OfflineInfo.
	/// </summary>
    public class OfflineInfoDF : DataFacadeSQLBase
	{
		/// <summary>
		/// Constructor for OfflineInfoDF
		/// </summary>
        /// <param name="connectionString">The database connection string</param>
		public OfflineInfoDF(string connectionString) : base(connectionString)
		{
		}
		
		/// <summary>
		/// Event handler to the MDA for fill DatasetError event
		/// </summary>
		/// <param name="o">Owner object</param>
		/// <param name="e">Event arguments</param>
		public void MDAFillErrorHandler (object o, FillErrorEventArgs e)
		{
			throw new Exception ("...debugging MDAFillErrorHandler...");
		}

		/// <summary>
		/// Commit changes to database. This can be both insert, update and delete of rows on both 
		/// CTransactionInfo.
		/// </summary>
		public void CommitChanges (DSOffline ds)
		{
			// The current user name stamps C_UID on every changed row and is also passed to the
			// delete procedure.
			string userName = this.UserInfo.UserName;

			// Update version column
			DataObjectUtility.SetC_UIDOnChangedRows(ds, userName);
			
			try
			{
				// Every command uses the connection and transaction held by the base class, so all
				// rows are written under the same transaction.
				SqlConnection sqlConn = this.OpenSQLConnection();
				SqlTransaction tx = this.SQLTX;


				// The version stamping above runs before this null check, so a null data set is
				// not protected against here.
				if(ds!=null)
				{					
					// Insert inserted rows
					foreach(DSOffline.CTransactionInfo dr in
						ds.CTransactionInfoTable.Select("", "", DataViewRowState.Added))
						if(dr.C_TYPE == "OfflineTransactions") COfflineTransactionsDO.Insert(dr, sqlConn, tx);

					// Update changed rows
					foreach(DSOffline.CTransactionInfo dr in
						ds.CTransactionInfoTable.Select("", "", DataViewRowState.ModifiedCurrent))
						if (dr.C_TYPE == "OfflineTransactions") COfflineTransactionsDO.Update(dr, sqlConn, tx);

					// Delete deleted rows
					foreach(DSOffline.CTransactionInfo dr in
						ds.CTransactionInfoTable.Select("", "", DataViewRowState.Deleted))
						COfflineTransactionsDO.Delete(dr, userName, sqlConn, tx);
				}

			}
			finally
			{
				// The connection is closed on both success and failure. Commit or rollback of the
				// transaction is left to the caller.
				this.CloseConnection();
			}
		}


        /// <summary>
        /// Imports "OfflineTransactions"-rows into Offline-db
        /// </summary>
        /// <param name="ds"></param>
        public void CommitImport(DSOffline ds)
        {
            string userName = this.UserInfo.UserName;

            // Update version column
            DataObjectUtility.SetC_UIDOnChangedRows(ds, userName);

            try
            {
                SqlConnection sqlConn = this.OpenSQLConnection();
                SqlTransaction tx = this.SQLTX;


                if (ds != null)
                {
                    // Insert inserted rows
                    foreach (DSOffline.CTransactionInfo dr in ds.CTransactionInfoTable.Rows)
                        if (dr.C_TYPE == "OfflineTransactions") COfflineTransactionsDO.Insert(dr, sqlConn, tx);
                }

            }
            finally
            {
                this.CloseConnection();
            }
        }


        /// <summary>
        /// Returns the offline transaction with the specified identifier.
        /// </summary>
        /// <param name="transId"></param>
        /// <returns></returns>
		public DSOffline GetOfflineTransaction (string transId)
		{
			DSOffline ds = new DSOffline();
            // The command is created without a connection. The connection and transaction are
            // attached inside the try block so that the finally block can close them.
            using (SqlCommand sqlSelect = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
            {

                try
                {
                    sqlSelect.Connection = this.OpenSQLConnection();
                    sqlSelect.Transaction = this.SQLTX;
                    SqlDataAdapter sqlDA = new SqlDataAdapter();

                    // Select for default mda
                    sqlSelect.CommandText = "Offline_SPBMR_GetOfflineTransaction";
                    sqlDA.SelectCommand = sqlSelect;
                    DataObjectUtility.AddParameter
                        (sqlSelect, "@mId", SqlDbType.VarChar, 50, transId);
                    
                    // The first result set of the procedure is mapped onto the CTransactionInfo
                    // table.
                    sqlDA.TableMappings.Add("ResultSet", "CTransactionInfo");
                    // A column returned by the procedure that the typed table does not define
                    // causes Fill to throw instead of extending the schema.
                    sqlDA.MissingSchemaAction = MissingSchemaAction.Error;
                    sqlDA.Fill(ds, "ResultSet");
                }
                finally
                {
                    this.CloseConnection();
                }
            }
			return ds;
		}
	}

	/// <summary>
	/// Data Object for table COfflineTransactions.
	/// </summary>
	internal class COfflineTransactionsDO
	{
		/// <summary>
		/// Inserts a row into COfflineTransactions.
		/// </summary>
		/// <param name="dr">Data row to insert.</param>
		/// <param name="sqlConn">Connection to database.</param>
		/// <param name="tx">Transaction wrapper.</param>
		internal static void Insert (DSOffline.CTransactionInfo dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			BxAssert.ArgNotNull(sqlConn, "connection");
			BxAssert.ArgNotNull(dr, "data row");
			SqlCommand sqlInsert = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
			sqlInsert.CommandText = "Offline_SPXBMInsC_OfflineTransactions";
			
			SqlParameter sqlParam = null;
			
			sqlParam = DataObjectUtility.AddParameter(sqlInsert, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);	
			// C_OID is InputOutput so the stored procedure can hand back the key it used.
			sqlParam.Direction = ParameterDirection.InputOutput;
			sqlParam = DataObjectUtility.AddParameter(sqlInsert, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);	
			sqlParam = DataObjectUtility.AddParameter(sqlInsert, "@mUser", SqlDbType.VarChar, 100, dr.mUser);	
			sqlParam = DataObjectUtility.AddParameter(sqlInsert, "@mId", SqlDbType.VarChar, 50, dr.mId);	
			sqlParam = DataObjectUtility.AddParameter(sqlInsert, "@mOid", SqlDbType.UniqueIdentifier, 0, dr.mOid);	
			sqlParam = DataObjectUtility.AddParameter(sqlInsert, "@mDescription", SqlDbType.VarChar, 200, dr.mDescription);	
			sqlParam = DataObjectUtility.AddParameter(sqlInsert, "@mNOperations", SqlDbType.Int, 0, dr.mNOperations);	
			sqlParam = DataObjectUtility.AddParameter(sqlInsert, "@mSeqNo", SqlDbType.Int, 0, dr.mSeqNo);	
			sqlParam = DataObjectUtility.AddParameter(sqlInsert, "@mStatus", SqlDbType.Int, 0, dr.mStatus);
			sqlParam = DataObjectUtility.AddParameter(sqlInsert, "@mMessage", SqlDbType.VarChar, 200, dr.mMessage);
			sqlParam = DataObjectUtility.AddParameter(sqlInsert, "@mAsmQualifiedName", SqlDbType.VarChar, 200, dr.mAsmQualifiedName);

            // The connection is opened only if it is not already open, so a shared connection is
            // reused.
            if (sqlConn.State != ConnectionState.Open) sqlConn.Open();
            sqlInsert.ExecuteNonQuery();
		}

		/// <summary>
		/// Updates a row in COfflineTransactions.
		/// </summary>
		/// <param name="dr">Data row to update.</param>
		/// <param name="sqlConn">Connection to database.</param>
		/// <param name="tx">Transaction wrapper.</param>
		internal static void Update (DSOffline.CTransactionInfo dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			COfflineTransactionsDO.Update(dr, sqlConn, tx, true);
		}

		/// <summary>
		/// Updates a row in COfflineTransactions.
		/// </summary>
		/// <param name="dr">Data row to update.</param>
		/// <param name="sqlConn">Connection to database.</param>
		/// <param name="tx">Transaction wrapper.</param>
		/// <param name="useOptimisticConcurrencyControl">Whether to use optimistic locking or not.</param>
		internal static void Update (DSOffline.CTransactionInfo dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(sqlConn, "sqlConn");
			BxAssert.ArgNotNull(dr, "data row");
			SqlCommand sqlUpdate = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
			sqlUpdate.CommandText = "Offline_SPXBMUpdC_OfflineTransactions";
			
			SqlParameter sqlParam = null;
			bool hasUpdateFields = false;
			
			sqlParam = DataObjectUtility.AddParameter(sqlUpdate, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			sqlParam = DataObjectUtility.AddParameter(sqlUpdate, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			// With optimistic concurrency, the original timestamp must still match in the
			// database. Otherwise the maximum timestamp is passed, presumably so the check always
			// passes.
			if(useOptimisticConcurrencyControl)
				sqlParam = DataObjectUtility.AddTimeStampParameter(sqlUpdate, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				sqlParam = DataObjectUtility.AddParameter(sqlUpdate, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
			// Only changed columns produce update parameters. hasUpdateFields records whether any
			// column changed at all.
			if(DataObjectUtility.AddUpdateParameter(sqlUpdate, "@mUser", "@UPD_mUser", SqlDbType.VarChar, 100, dr,	dr.Table.Columns["mUser"])	!= null) hasUpdateFields = true;
			if(DataObjectUtility.AddUpdateParameter(sqlUpdate, "@mId", "@UPD_mId", SqlDbType.VarChar, 50, dr, dr.Table.Columns["mId"])!= null) hasUpdateFields = true;
			if(DataObjectUtility.AddUpdateParameter(sqlUpdate, "@mOid", "@UPD_mOid", SqlDbType.UniqueIdentifier, 0,	dr, dr.Table.Columns["mOid"])	!= null) hasUpdateFields = true;
			if(DataObjectUtility.AddUpdateParameter(sqlUpdate, "@mDescription", "@UPD_mDescription", SqlDbType.VarChar, 200, dr, dr.Table.Columns["mDescription"]) != null) hasUpdateFields = true;
			if(DataObjectUtility.AddUpdateParameter(sqlUpdate, "@mNOperations", "@UPD_mNOperations", SqlDbType.Int, 0, dr, dr.Table.Columns["mNOperations"]) != null) hasUpdateFields = true;
			if(DataObjectUtility.AddUpdateParameter(sqlUpdate, "@mSeqNo", "@UPD_mSeqNo", SqlDbType.Int, 0, dr, dr.Table.Columns["mSeqNo"]) != null) hasUpdateFields = true;
			if(DataObjectUtility.AddUpdateParameter(sqlUpdate, "@mStatus", "@UPD_mStatus", SqlDbType.Int, 0, dr, dr.Table.Columns["mStatus"]) != null) hasUpdateFields = true;
			if(DataObjectUtility.AddUpdateParameter(sqlUpdate, "@mMessage", "@UPD_mMessage", SqlDbType.VarChar, 200, dr, dr.Table.Columns["mMessage"]) != null) hasUpdateFields = true;
			if(DataObjectUtility.AddUpdateParameter(sqlUpdate, "@mAsmQualifiedName", "@UPD_mAsmQualifiedName", SqlDbType.VarChar, 200, dr, dr.Table.Columns["mAsmQualifiedName"]) != null) hasUpdateFields = true;
			
            if (sqlConn.State != ConnectionState.Open) sqlConn.Open();
			// When no column changed, the procedure is not called at all, even though the
			// connection was opened.
			if(hasUpdateFields) sqlUpdate.ExecuteNonQuery();
		}

		/// <summary>
		/// Deletes a row from COfflineTransactions.
		/// </summary>
		/// <param name="dr">Data row to delete.</param>
		/// <param name="C_UID">User identifier for current user (used for auditing).</param>
		/// <param name="sqlConn">Connection to database.</param>
		/// <param name="tx">Transaction wrapper.</param>
		internal static void Delete (DSOffline.CTransactionInfo dr, string C_UID, SqlConnection sqlConn, SqlTransaction tx)
		{
			COfflineTransactionsDO.Delete(dr, C_UID, sqlConn, tx, true);
		}

		/// <summary>
		/// Deletes a row from COfflineTransactions.
		/// </summary>
		/// <param name="dr">Data row to delete.</param>
		/// <param name="C_UID">User identifier for current user (used for auditing).</param>
		/// <param name="sqlConn">Connection to database.</param>
		/// <param name="tx">Transaction wrapper.</param>
		/// <param name="useOptimisticConcurrencyControl">Whether to use optimistic locking or not.</param>
		internal static void Delete (DSOffline.CTransactionInfo dr, string C_UID, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(sqlConn, "sqlConn");
			BxAssert.ArgNotNull(dr, "data row");
			SqlCommand sqlDelete = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
			sqlDelete.CommandText = "Offline_SPXBMDelC_OfflineTransactions";
			
			SqlParameter sqlParam = null;

			// The original version is used because a row in the Deleted state has no current
			// values.
			sqlParam = DataObjectUtility.AddParameter(sqlDelete, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);
			// The caller's user name is passed for auditing, not the row's own C_UID.
			sqlParam = DataObjectUtility.AddParameter(sqlDelete, "@C_UID", SqlDbType.VarChar, 100, C_UID);
			if(useOptimisticConcurrencyControl)
				sqlParam = DataObjectUtility.AddTimeStampParameter(sqlDelete, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				sqlParam = DataObjectUtility.AddParameter(sqlDelete, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);

            if (sqlConn.State != ConnectionState.Open) sqlConn.Open();
			sqlDelete.ExecuteNonQuery();
		}
	}
}
