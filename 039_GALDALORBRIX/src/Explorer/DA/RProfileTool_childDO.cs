/*
 * Writes one parent–child link between profile tools, a row identified only by its rParent and
 * rChild GUIDs, through insert, update and delete stored procedures. Update sends both the
 * original and the current pair, because changing either GUID changes the key itself. Delete
 * identifies the link by its original pair.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;
namespace GALDALOR.BRIX.Explorer.DA
{
    internal class RProfileTool_childDO
    {
       /// <summary>
       /// The link has no generated key, so both GUIDs are plain input parameters, read through
       /// typed properties that must not be DBNull.
       /// </summary>
       internal static void Insert (ExplorerDataSet.RProfileTool_child dr, System.Data.SqlClient.SqlConnection sqlConn, SqlTransaction tx) {
			BxAssert.ArgNotNull(sqlConn, "connection");
			BxAssert.ArgNotNull(dr, "data row");
           SqlCommand sqlCmd = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
           sqlCmd.CommandText = "Explorer_SPXBMInsR_ProfileTool_child";
           SqlParameter param = null;
           param = DataObjectUtility.AddParameter(sqlCmd, "@rParent", System.Data.SqlDbType.UniqueIdentifier, 0, dr.rParent);
           param = DataObjectUtility.AddParameter(sqlCmd, "@rChild", System.Data.SqlDbType.UniqueIdentifier, 0, dr.rChild);
           if (sqlConn.State != ConnectionState.Open)
           	sqlConn.Open();
           sqlCmd.ExecuteNonQuery();
        } // End of RProfileTool_child_Insert

        internal static void Update (ExplorerDataSet.RProfileTool_child dr, System.Data.SqlClient.SqlConnection sqlConn, SqlTransaction tx) {
        	Update(dr, sqlConn, tx, true);
        } // End of RProfileTool_child_Update

        /// <summary>
        /// Detects changes by comparing the original and current GUIDs directly.
        /// </summary>
        internal static void Update (ExplorerDataSet.RProfileTool_child dr, System.Data.SqlClient.SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl) {
			BxAssert.ArgNotNull(sqlConn, "sqlConn");
			BxAssert.ArgNotNull(dr, "data row");
           SqlCommand sqlCmd = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
           sqlCmd.CommandText = "Explorer_SPXBMUpdR_ProfileTool_child";
           SqlParameter param = null;
           bool foundDirtyColumn = false;
           System.Guid val = System.Guid.Empty;
           // Casting the Original value to Guid throws if that version holds DBNull.
           val = (System.Guid)dr[dr.Table.Columns["rParent"], System.Data.DataRowVersion.Original];
           param = DataObjectUtility.AddParameter(sqlCmd, "@Old_rParent", System.Data.SqlDbType.UniqueIdentifier, 0, val);
           // val is reused for rChild on the next line, so the original parent is kept in
           // oldParent for the comparison below.
           System.Guid oldParent = val;
           val = (System.Guid)dr[dr.Table.Columns["rChild"], System.Data.DataRowVersion.Original];
           param = DataObjectUtility.AddParameter(sqlCmd, "@Old_rChild", System.Data.SqlDbType.UniqueIdentifier, 0, val);
           param = DataObjectUtility.AddParameter(sqlCmd, "@New_rParent", System.Data.SqlDbType.UniqueIdentifier, 0, dr.rParent);
			if (oldParent != dr.rParent)
           		foundDirtyColumn = true;
           param = DataObjectUtility.AddParameter(sqlCmd, "@New_rChild", System.Data.SqlDbType.UniqueIdentifier, 0, dr.rChild);
			// Example: original (A, B) and current (A, C) give a parent match and a child
			// mismatch, so the procedure runs with Old A, B and New A, C.
			if (val != dr.rChild)
           		foundDirtyColumn = true;
           if (sqlConn.State != ConnectionState.Open)
           	sqlConn.Open();
           // If neither GUID changed, the connection is still opened but no command runs.
           if (foundDirtyColumn)
           	sqlCmd.ExecuteNonQuery();
		} // End of RProfileTool_child_Update
       internal static void Delete(ExplorerDataSet.RProfileTool_child dr, string C_UID, System.Data.SqlClient.SqlConnection sqlConn, SqlTransaction tx) {
       	Delete(dr, C_UID, sqlConn, tx, true);
       } // End of RProfileTool_child_Delete
       internal static void Delete(ExplorerDataSet.RProfileTool_child dr, string C_UID, System.Data.SqlClient.SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl) {
			BxAssert.ArgNotNull(sqlConn, "sqlConn");
			BxAssert.ArgNotNull(dr, "data row");
           SqlCommand sqlCmd = DataObjectUtility.CreateCommand(sqlConn, tx, CommandType.StoredProcedure);
           sqlCmd.CommandText = "Explorer_SPXBMDelR_ProfileTool_child";
           SqlParameter param = null;
           // Both GUIDs come from the Original version, which ADO.NET still allows reading on a
           // deleted row. No timestamp is sent, so only the pair identifies the link.
           param = DataObjectUtility.AddParameter(sqlCmd, "@rParent", System.Data.SqlDbType.UniqueIdentifier, 0, dr["rParent", System.Data.DataRowVersion.Original]);
           param = DataObjectUtility.AddParameter(sqlCmd, "@rChild", System.Data.SqlDbType.UniqueIdentifier, 0, dr["rChild", System.Data.DataRowVersion.Original]);
           if (sqlConn.State != ConnectionState.Open)
           	sqlConn.Open();
           sqlCmd.ExecuteNonQuery();
		} // End of RProfileTool_child_Delete
    } // End of RProfileTool_childDO Class Definition
} // End of namespace GALDALOR.BRIX.Explorer.DA
