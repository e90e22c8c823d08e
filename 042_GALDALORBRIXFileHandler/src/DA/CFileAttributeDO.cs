using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.FileHandler.DA
{
	/// <summary>
	/// DataObject class for table: FileAttribute.
	/// </summary>
	internal class CFileAttributeDO
	{
		///<summary>
		/// Inserts the given instance of CFileAttribute into the data source.
		///</summary>
		///<param name="dr">Data container to be sent to the data source.</param>
		///<param name="sqlConn">Database connection to use for insert. </param>
		///<param name="tx">Transaction to use for insert.</param>
		internal static void Insert(
			DSFileHandler.CFileAttribute dr,
			System.Data.SqlClient.SqlConnection sqlConn,
			System.Data.SqlClient.SqlTransaction tx
		)
		{
			// Both arguments are checked before the command is built, so null input fails before
			// any database call.
			BxAssert.ArgNotNull(sqlConn, "connection");
			BxAssert.ArgNotNull(dr, "data row");

			SqlCommand sqlCmd = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
			sqlCmd.CommandText = "FileHandler_SPXBMInsC_FileAttribute";

			SqlParameter p = null;

			// The key goes out as input-output so the procedure can return one, but the value is
			// not copied back into the row here.
			p = DataObjectUtility.AddParameter(sqlCmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			p.Direction = ParameterDirection.InputOutput;
			p = DataObjectUtility.AddParameter(sqlCmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			p = DataObjectUtility.AddParameter(sqlCmd, "@mRepresentationValue", SqlDbType.VarChar, 255, dr.mRepresentationValue);
			p = DataObjectUtility.AddParameter(sqlCmd, "@rFile", SqlDbType.UniqueIdentifier, 0, dr.rFile);
			p = DataObjectUtility.AddParameter(sqlCmd, "@rType_Name", SqlDbType.VarChar, 80, dr.rType_Name);

			// The connection is opened only when it is not already open, so the caller's
			// connection and transaction stay in use.
			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();

			sqlCmd.ExecuteNonQuery();
		}

		/// <summary>
		/// This overload always uses optimistic concurrency by passing true.
		/// </summary>
		internal static void Update(
			DSFileHandler.CFileAttribute dr,
			System.Data.SqlClient.SqlConnection sqlConn,
			System.Data.SqlClient.SqlTransaction tx
		)
		{
				Update(dr, sqlConn, tx, true);
		}

		/// <summary>
		/// Updates the fields of the table in the data source with the data in the
		/// passed in data record.
		/// </summary>
		/// <param name="dr">Data container with the record to be updated.</param>
		/// <param name="sqlConn">Database connection to use for update.</param>
		/// <param name="tx">Transaction to use for update.</param>
		/// <param name="useOptimisticConcurrencyControl">Whether to use optimistic locking concurrency control approach.</param>
		internal static void Update(
			DSFileHandler.CFileAttribute dr,
			System.Data.SqlClient.SqlConnection sqlConn,
			System.Data.SqlClient.SqlTransaction tx,
			bool useOptimisticConcurrencyControl
		)
		{
			BxAssert.ArgNotNull(sqlConn, "sqlConn");
			BxAssert.ArgNotNull(dr, "data row");

			SqlCommand sqlCmd = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
			sqlCmd.CommandText = "FileHandler_SPXBMUpdC_FileAttribute";

			SqlParameter p = null;
			bool anyParameterHasChanged = false;

			// The key and record identifier are always sent so the procedure can find the row,
			// whether or not a field changed.
			p = DataObjectUtility.AddParameter(sqlCmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			p = DataObjectUtility.AddParameter(sqlCmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			// The Original timestamp makes the update depend on the row being unchanged since it
			// was read; with control off, MaximumTimeStamp is sent instead.
			if (useOptimisticConcurrencyControl)
				p = DataObjectUtility.AddTimeStampParameter(sqlCmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				p = DataObjectUtility.AddParameter(sqlCmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);


			// Only fields whose values changed are added; each non-null result sets the flag that
			// decides whether the command runs.
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mRepresentationValue", "@UPD_mRepresentationValue", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mRepresentationValue"]) != null) anyParameterHasChanged = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@rFile", "@UPD_rFile", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rFile"]) != null) anyParameterHasChanged = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@rType_Name", "@UPD_rType_Name", SqlDbType.VarChar, 80, dr, dr.Table.Columns["rType_Name"]) != null) anyParameterHasChanged = true;

			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();

			// With no changed field the procedure is never called, so no concurrency conflict can
			// surface from this call.
			if (anyParameterHasChanged)
				sqlCmd.ExecuteNonQuery();
		}

		///<summary>
		/// Deletes the given instance of CFileAttribute from the data source.
		///</summary>
		///<param name="dr">Data container holding the Original ID to be deleted from the data source.</param>
		///<param name="C_UID">Record identifier.</param>
		///<param name="sqlConn">Database connection to use in delete.</param>
		///<param name="tx">Transaction to use in delete.</param>
		internal static void Delete(
			DSFileHandler.CFileAttribute dr,
			string C_UID,
			System.Data.SqlClient.SqlConnection sqlConn,
			System.Data.SqlClient.SqlTransaction tx
		)
		{
				// This overload always uses optimistic concurrency by passing true.
				Delete(dr, C_UID, sqlConn, tx, true);
		}

		///<summary>
		/// Deletes the given instance of CFileAttribute from the data source.
		///</summary>
		///<param name="dr">Data container holding the Original ID to be deleted from the data source.</param>
		///<param name="C_UID">Record identifier.</param>
		///<param name="sqlConn">Database connection to use in delete.</param>
		///<param name="tx">Transaction to use in delete.</param>
		/// <param name="useOptimisticConcurrencyControl">Whether to use optimistic locking concurrency control approach.</param>
		internal static void Delete(
			DSFileHandler.CFileAttribute dr,
			string C_UID,
			System.Data.SqlClient.SqlConnection sqlConn,
			System.Data.SqlClient.SqlTransaction tx,
			bool useOptimisticConcurrencyControl
		)
		{
			BxAssert.ArgNotNull(sqlConn, "sqlConn");
			BxAssert.ArgNotNull(dr, "data row");

			SqlCommand sqlCmd = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
			sqlCmd.CommandText = "FileHandler_SPXBMDelC_FileAttribute";

			SqlParameter p = null;

			// The Original version is used so that rows already marked deleted can still supply
			// their key.
			p = DataObjectUtility.AddParameter(sqlCmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);
			p = DataObjectUtility.AddParameter(sqlCmd, "@C_UID", SqlDbType.VarChar, 100, C_UID);
			// The Original timestamp limits the delete to the row as it was loaded;
			// MaximumTimeStamp replaces it when control is off.
			if (useOptimisticConcurrencyControl)
				p = DataObjectUtility.AddTimeStampParameter(sqlCmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				p = DataObjectUtility.AddParameter(sqlCmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);


			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();

			sqlCmd.ExecuteNonQuery();
		}
		public CFileAttributeDO()
		{
		}
	}
}
