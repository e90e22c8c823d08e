/*
 * Writes one profile tool row from the typed Explorer data set through insert, update and delete
 * stored procedures. Each method binds the row's columns, among them the rProfile link and the
 * optional rAssociatedProperty link, as parameters on a command that runs on the caller's
 * connection and transaction. It opens the connection if it is not open and leaves it open
 * afterwards. Update sends a command only when at least one tracked column changed. Delete
 * identifies the row by its original key and, unless the caller turns it off, by its original
 * timestamp.
 */
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;
namespace GALDALOR.BRIX.Explorer.DA
{
    internal class CProfileToolDO
    {
       /// <summary>
       /// Each column except rAssociatedProperty is read through its typed property, so it must not
       /// be DBNull, or the generated accessor throws before the command runs.
       /// </summary>
       internal static void Insert (ExplorerDataSet.CProfileTool dr, System.Data.SqlClient.SqlConnection sqlConn, SqlTransaction tx) {
			BxAssert.ArgNotNull(sqlConn, "connection");
			BxAssert.ArgNotNull(dr, "data row");
           SqlCommand sqlCmd = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
           sqlCmd.CommandText = "Explorer_SPXBMInsC_ProfileTool";
           SqlParameter param = null;
           param = DataObjectUtility.AddParameter(sqlCmd, "@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			// Marked InputOutput so the stored procedure may also write to @C_OID.
			param.Direction = System.Data.ParameterDirection.InputOutput;
           param = DataObjectUtility.AddParameter(sqlCmd, "@C_UID", System.Data.SqlDbType.VarChar, 100, dr.C_UID);
           param = DataObjectUtility.AddParameter(sqlCmd, "@mName", System.Data.SqlDbType.VarChar, 127, dr.mName);
           param = DataObjectUtility.AddParameter(sqlCmd, "@mIcon", System.Data.SqlDbType.VarChar, 255, dr.mIcon);
           param = DataObjectUtility.AddParameter(sqlCmd, "@mCLRType", System.Data.SqlDbType.VarChar, 255, dr.mCLRType);
           param = DataObjectUtility.AddParameter(sqlCmd, "@mConfig", System.Data.SqlDbType.VarChar, 4095, dr.mConfig);
           param = DataObjectUtility.AddParameter(sqlCmd, "@mOrder", System.Data.SqlDbType.Int, 0, dr.mOrder);
           param = DataObjectUtility.AddParameter(sqlCmd, "@mServiceId", System.Data.SqlDbType.VarChar, 127, dr.mServiceId);
           param = DataObjectUtility.AddParameter(sqlCmd, "@mReadOnly", System.Data.SqlDbType.Bit, 0, dr.mReadOnly);
           param = DataObjectUtility.AddParameter(sqlCmd, "@mDisabledWhenOffline", System.Data.SqlDbType.Bit, 0, dr.mDisabledWhenOffline);
           param = DataObjectUtility.AddParameter(sqlCmd, "@mUnavailableWhenOffline", System.Data.SqlDbType.Bit, 0, dr.mUnavailableWhenOffline);
           param = DataObjectUtility.AddParameter(sqlCmd, "@mHelpUrl", System.Data.SqlDbType.VarChar, 2047, dr.mHelpUrl);
           param = DataObjectUtility.AddParameter(sqlCmd, "@rProfile", System.Data.SqlDbType.UniqueIdentifier, 0, dr.rProfile);
           // The typed rAssociatedProperty accessor throws when the column is DBNull, so the null
           // check comes first and a plain null is passed instead.
           if (dr.IsrAssociatedPropertyNull())
               param = DataObjectUtility.AddParameter(sqlCmd, "@rAssociatedProperty", System.Data.SqlDbType.UniqueIdentifier, 0, null);
           else
               param = DataObjectUtility.AddParameter(sqlCmd, "@rAssociatedProperty", System.Data.SqlDbType.UniqueIdentifier, 0, dr.rAssociatedProperty);
           // Opens only a connection that is not open and never closes it, so the caller keeps
           // ownership of the connection and of any transaction on it.
           if (sqlConn.State != ConnectionState.Open)
           	sqlConn.Open();
           sqlCmd.ExecuteNonQuery();
        } // End of CProfileTool_Insert

        /// <summary>
        /// Defaults to optimistic concurrency, so the row's original timestamp is sent.
        /// </summary>
        internal static void Update (ExplorerDataSet.CProfileTool dr, System.Data.SqlClient.SqlConnection sqlConn, SqlTransaction tx) {
        	Update(dr, sqlConn, tx, true);
        } // End of CProfileTool_Update

        internal static void Update (ExplorerDataSet.CProfileTool dr, System.Data.SqlClient.SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl) {
			BxAssert.ArgNotNull(sqlConn, "sqlConn");
			BxAssert.ArgNotNull(dr, "data row");
           SqlCommand sqlCmd = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
           sqlCmd.CommandText = "Explorer_SPXBMUpdC_ProfileTool";
           SqlParameter param = null;
           bool foundDirtyColumn = false;
           param = DataObjectUtility.AddParameter(sqlCmd, "@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, dr.C_OID);
           param = DataObjectUtility.AddParameter(sqlCmd, "@C_UID", System.Data.SqlDbType.VarChar, 100, dr.C_UID);
           // With concurrency on, the timestamp comes from the Original row version, not from any
           // current edit. Otherwise DataObjectUtility.MaximumTimeStamp is sent instead.
           if (useOptimisticConcurrencyControl)
           	param = DataObjectUtility.AddTimeStampParameter(sqlCmd, "@C_TSTAMP", System.Data.SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], System.Data.DataRowVersion.Original);
           else
           	param = DataObjectUtility.AddParameter(sqlCmd, "@C_TSTAMP", System.Data.SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mName", "@UPD_mName", System.Data.SqlDbType.VarChar, 127, dr, dr.Table.Columns["mName"]) != null)
				foundDirtyColumn = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mIcon", "@UPD_mIcon", System.Data.SqlDbType.VarChar, 255, dr, dr.Table.Columns["mIcon"]) != null)
				foundDirtyColumn = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mCLRType", "@UPD_mCLRType", System.Data.SqlDbType.VarChar, 255, dr, dr.Table.Columns["mCLRType"]) != null)
				foundDirtyColumn = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mConfig", "@UPD_mConfig", System.Data.SqlDbType.VarChar, 4095, dr, dr.Table.Columns["mConfig"]) != null)
				foundDirtyColumn = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mOrder", "@UPD_mOrder", System.Data.SqlDbType.Int, 0, dr, dr.Table.Columns["mOrder"]) != null)
				foundDirtyColumn = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mServiceId", "@UPD_mServiceId", System.Data.SqlDbType.VarChar, 127, dr, dr.Table.Columns["mServiceId"]) != null)
				foundDirtyColumn = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mReadOnly", "@UPD_mReadOnly", System.Data.SqlDbType.Bit, 0, dr, dr.Table.Columns["mReadOnly"]) != null)
				foundDirtyColumn = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mDisabledWhenOffline", "@UPD_mDisabledWhenOffline", System.Data.SqlDbType.Bit, 0, dr, dr.Table.Columns["mDisabledWhenOffline"]) != null)
				foundDirtyColumn = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mUnavailableWhenOffline", "@UPD_mUnavailableWhenOffline", System.Data.SqlDbType.Bit, 0, dr, dr.Table.Columns["mUnavailableWhenOffline"]) != null)
				foundDirtyColumn = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@mHelpUrl", "@UPD_mHelpUrl", System.Data.SqlDbType.VarChar, 2047, dr, dr.Table.Columns["mHelpUrl"]) != null)
				foundDirtyColumn = true;
			// The link columns go through the DataColumn rather than through typed properties, so
			// a DBNull in rAssociatedProperty does not make an accessor throw here.
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@rProfile", "@UPD_rProfile", System.Data.SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rProfile"]) != null)
				foundDirtyColumn = true;
			if (DataObjectUtility.AddUpdateParameter(sqlCmd, "@rAssociatedProperty", "@UPD_rAssociatedProperty", System.Data.SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rAssociatedProperty"]) != null)
				foundDirtyColumn = true;
           // The connection is opened before the change check, so even an unchanged row leaves a
           // closed connection open.
           if (sqlConn.State != ConnectionState.Open)
           	sqlConn.Open();
           // Example: if only mOrder changed from 2 to 3, only that call returns non-null and the
           // procedure runs. If no column changed, nothing is executed.
           if (foundDirtyColumn)
           	sqlCmd.ExecuteNonQuery();
		} // End of CProfileTool_Update
       /// <summary>
       /// Defaults to optimistic concurrency, sending the row's original timestamp.
       /// </summary>
       internal static void Delete(ExplorerDataSet.CProfileTool dr, string C_UID, System.Data.SqlClient.SqlConnection sqlConn, SqlTransaction tx) {
       	Delete(dr, C_UID, sqlConn, tx, true);
       } // End of CProfileTool_Delete
       internal static void Delete(ExplorerDataSet.CProfileTool dr, string C_UID, System.Data.SqlClient.SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl) {
			BxAssert.ArgNotNull(sqlConn, "sqlConn");
			BxAssert.ArgNotNull(dr, "data row");
           SqlCommand sqlCmd = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
           sqlCmd.CommandText = "Explorer_SPXBMDelC_ProfileTool";
           SqlParameter param = null;
           // A deleted row's Current values cannot be read in ADO.NET, so @C_OID comes from the
           // Original version. @C_UID comes from the argument.
           param = DataObjectUtility.AddParameter(sqlCmd, "@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, dr["C_OID", System.Data.DataRowVersion.Original]);
           param = DataObjectUtility.AddParameter(sqlCmd, "@C_UID", System.Data.SqlDbType.VarChar, 100, C_UID);
           if (useOptimisticConcurrencyControl)
           	param = DataObjectUtility.AddTimeStampParameter(sqlCmd, "@C_TSTAMP", System.Data.SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], System.Data.DataRowVersion.Original);
           else
           	param = DataObjectUtility.AddParameter(sqlCmd, "@C_TSTAMP", System.Data.SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
           // Opens the connection only if it is not open and leaves it open for the caller.
           if (sqlConn.State != ConnectionState.Open)
           	sqlConn.Open();
           sqlCmd.ExecuteNonQuery();
		} // End of CProfileTool_Delete

    } // End of CProfileToolDO Class Definition
} // End of namespace GALDALOR.BRIX.Explorer.DA
