using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.FileHandler.DA
{
	/// <summary>
	/// DataObject class for table: FileAttributeType.
	/// </summary>
	internal class AFileAttributeTypeDO
	{
		///<summary>
		/// Inserts the given instance of ATypeCategory into the data source.
		///</summary>
		///<param name="dr">Data container to be sent to the data source.</param>
		///<param name="sqlConn">Database connection to use for insert. </param>
		///<param name="tx">Transaction to use for insert.</param>
		internal static void Insert(
			DSFileHandler.ATypeCategory dr,
			System.Data.SqlClient.SqlConnection sqlConn,
			System.Data.SqlClient.SqlTransaction tx
		)
		{
			// Both arguments are checked first, so null input never reaches the database.
			BxAssert.ArgNotNull(sqlConn, "connection");
			BxAssert.ArgNotNull(dr, "data row");

			SqlCommand sqlCmd = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
			sqlCmd.CommandText = "FileHandler_SPXBMInsA_FileAttributeType";

			SqlParameter p = null;

			// This table has no C_OID; rows are sent by record identifier and mName, with no
			// output key.
			p = DataObjectUtility.AddParameter(sqlCmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			p = DataObjectUtility.AddParameter(sqlCmd, "@mName", SqlDbType.VarChar, 80, dr.mName);
			p = DataObjectUtility.AddParameter(sqlCmd, "@mDescription", SqlDbType.VarChar, 1000, dr.mDescription);

			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();

			sqlCmd.ExecuteNonQuery();
		}

		/// <summary>
		/// This overload always uses optimistic concurrency by passing true.
		/// </summary>
		internal static void Update(
			DSFileHandler.ATypeCategory dr,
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
			DSFileHandler.ATypeCategory dr,
			System.Data.SqlClient.SqlConnection sqlConn,
			System.Data.SqlClient.SqlTransaction tx,
			bool useOptimisticConcurrencyControl
		)
		{
			BxAssert.ArgNotNull(sqlConn, "sqlConn");
			BxAssert.ArgNotNull(dr, "data row");

			SqlCommand sqlCmd = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
			sqlCmd.CommandText = "FileHandler_SPXBMUpdA_FileAttributeType";

			SqlParameter p = null;
			bool anyParameterHasChanged = false;

			p = DataObjectUtility.AddParameter(sqlCmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			// mName is sent as a plain Original value with the record identifier rather than as a
			// changed field, so the row is found by the name it was read with and this method never
			// updates it; only mDescription can change.
			p = DataObjectUtility.AddParameter(sqlCmd, "@mName", SqlDbType.VarChar, 80, dr["mName", DataRowVersion.Original]);
			// The Original timestamp ties the update to the row as it was loaded; with control
			// off, MaximumTimeStamp is sent instead.
			if (useOptimisticConcurrencyControl)
				p = DataObjectUtility.AddTimeStampParameter(sqlCmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				p = DataObjectUtility.AddParameter(sqlCmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);


			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mDescription", "@UPD_mDescription", SqlDbType.VarChar, 1000, dr, dr.Table.Columns["mDescription"]) != null) anyParameterHasChanged = true;

			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();

			// If mDescription is unchanged, nothing is executed.
			if (anyParameterHasChanged)
				sqlCmd.ExecuteNonQuery();
		}

		///<summary>
		/// Deletes the given instance of ATypeCategory from the data source.
		///</summary>
		///<param name="dr">Data container holding the Original ID to be deleted from the data source.</param>
		///<param name="C_UID">Record identifier.</param>
		///<param name="sqlConn">Database connection to use in delete.</param>
		///<param name="tx">Transaction to use in delete.</param>
		internal static void Delete(
			DSFileHandler.ATypeCategory dr,
			string C_UID,
			System.Data.SqlClient.SqlConnection sqlConn,
			System.Data.SqlClient.SqlTransaction tx
		)
		{
				// This overload always uses optimistic concurrency by passing true.
				Delete(dr, C_UID, sqlConn, tx, true);
		}

		///<summary>
		/// Deletes the given instance of ATypeCategory from the data source.
		///</summary>
		///<param name="dr">Data container holding the Original ID to be deleted from the data source.</param>
		///<param name="C_UID">Record identifier.</param>
		///<param name="sqlConn">Database connection to use in delete.</param>
		///<param name="tx">Transaction to use in delete.</param>
		/// <param name="useOptimisticConcurrencyControl">Whether to use optimistic locking concurrency control approach.</param>
		internal static void Delete(
			DSFileHandler.ATypeCategory dr,
			string C_UID,
			System.Data.SqlClient.SqlConnection sqlConn,
			System.Data.SqlClient.SqlTransaction tx,
			bool useOptimisticConcurrencyControl
		)
		{
			BxAssert.ArgNotNull(sqlConn, "sqlConn");
			BxAssert.ArgNotNull(dr, "data row");

			SqlCommand sqlCmd = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
			sqlCmd.CommandText = "FileHandler_SPXBMDelA_FileAttributeType";

			SqlParameter p = null;

			p = DataObjectUtility.AddParameter(sqlCmd, "@C_UID", SqlDbType.VarChar, 100, C_UID);
			// mName is read from the Original version, because the current version of a DataRow
			// marked deleted cannot be read.
			p = DataObjectUtility.AddParameter(sqlCmd, "@mName", SqlDbType.VarChar, 80, dr["mName", DataRowVersion.Original]);
			// The Original timestamp limits the delete to the row as it was loaded; with control
			// off, MaximumTimeStamp is sent instead.
			if (useOptimisticConcurrencyControl)
				p = DataObjectUtility.AddTimeStampParameter(sqlCmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				p = DataObjectUtility.AddParameter(sqlCmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);


			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();

			sqlCmd.ExecuteNonQuery();
		}
		public AFileAttributeTypeDO()
		{
		}
	}
}
