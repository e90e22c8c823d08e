#region AUDIT 1.4.1
/*
C_OID
C_UID
C_CRE_BY
C_ENV
C_M_BY
C_TSTAMP
C_UKEY
C_VER
C_VKEY
C_WS
mApplication
mAuditedObject
mGuid1
mGuid2
mObjectName
mOperation
mValue
*/
#endregion

using System;
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
	/// <summary>
	/// Saves audit-log rows to SQL Server through insert, update and delete stored procedures. Each
	/// method takes a typed audit-log row, a caller-owned connection and a transaction. It builds a
	/// stored-procedure command with DataObjectUtility, opens the connection if needed and runs the
	/// command. The short Update and Delete overloads switch optimistic concurrency on, which sends
	/// the row's original C_TSTAMP; with it off, DataObjectUtility.MaximumTimeStamp is sent
	/// instead. Update adds its columns through AddUpdateParameter and skips execution when none of
	/// those calls returns a parameter.
	/// </summary>
	internal class CAuditLogDO
	{
		/// <summary>
		/// Every audit column is sent from the row's current values. NVarChar columns carry sizes
		/// of 100, 260, 4000 and 200 characters, and the fixed-size Int and UniqueIdentifier
		/// columns are given size 0.
		/// </summary>
		internal static void Insert(DSSecurity.CAuditLog dr, SqlConnection conn, SqlTransaction tx)
		{
			BSAssert.ArgNotNull(conn, "connection");
			BSAssert.ArgNotNull(dr, "data row");
			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMInsC_AuditLog";
			SqlParameter p = null;
			p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			// InputOutput lets the procedure hand a value back through @C_OID, but the parameter
			// still starts with the row's current C_OID.
			p.Direction = ParameterDirection.InputOutput;
			p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.NVarChar, 100, dr.C_UID);
			p = DataObjectUtility.AddParameter(cmd, "@mOperation", SqlDbType.Int, 0, dr.mOperation);
			p = DataObjectUtility.AddParameter(cmd, "@mAuditedObject", SqlDbType.Int, 0, dr.mAuditedObject);
			p = DataObjectUtility.AddParameter(cmd, "@mObjectName", SqlDbType.NVarChar, 260, dr.mObjectName);
			p = DataObjectUtility.AddParameter(cmd, "@mGuid1", SqlDbType.UniqueIdentifier, 0, dr.mGuid1);
			p = DataObjectUtility.AddParameter(cmd, "@mValue", SqlDbType.NVarChar, 4000, dr.mValue);
			p = DataObjectUtility.AddParameter(cmd, "@mApplication", SqlDbType.NVarChar, 200, dr.mApplication);
			// mGuid2 is the only column tested for DBNull here, because reading a typed row
			// property over a null cell throws StrongTypingException. A null value is passed in
			// its place.
			if (dr.IsmGuid2Null())
				p = DataObjectUtility.AddParameter(cmd, "@mGuid2", SqlDbType.UniqueIdentifier, 0, null);
			else
				p = DataObjectUtility.AddParameter(cmd, "@mGuid2", SqlDbType.UniqueIdentifier, 0, dr.mGuid2);
			
			// The connection is opened only when it is not already open and is left open
			// afterwards, so closing it stays with the caller.
			if (conn.State != ConnectionState.Open)
				conn.Open();
			cmd.ExecuteNonQuery();
		}
		
		/// <summary>
		/// Turns optimistic concurrency on, so the row's original timestamp goes to the procedure.
		/// </summary>
		internal static void Update(DSSecurity.CAuditLog dr, SqlConnection conn, SqlTransaction tx)
		{
			Update(dr, conn, tx, true);
		}
		
		internal static void Update(DSSecurity.CAuditLog dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");
			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMUpdC_AuditLog";
			SqlParameter p = null;
			bool needUpdate = false;
			p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.NVarChar, 100, dr.C_UID);
			// With the flag on, C_TSTAMP comes from the row's Original version, which is the value
			// as last loaded or accepted, not any later edit. With the flag off, the fixed
			// MaximumTimeStamp value replaces it.
			if (useOptimisticConcurrencyControl)
				p = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", 
				                                            SqlDbType.Timestamp, 8, 
				                                            dr, 
				                                            dr.Table.Columns["C_TSTAMP"], 
				                                            DataRowVersion.Original);
			else
				p = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
			// Each column gets two named parameters, and a non-null return counts as a reason to
			// run the command. For example, if only the mValue call returns a parameter,
			// needUpdate first turns true at the sixth of these seven checks.
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mOperation", "@UPD_mOperation", 
			                                         SqlDbType.Int, 0, 
			                                         dr, 
			                                         dr.Table.Columns["mOperation"]) != null) needUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mAuditedObject", "@UPD_mAuditedObject", 
			                                         SqlDbType.Int, 0, 
			                                         dr, 
			                                         dr.Table.Columns["mAuditedObject"]) != null) needUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mObjectName", "@UPD_mObjectName", 
			                                         SqlDbType.NVarChar, 260, 
			                                         dr, 
			                                         dr.Table.Columns["mObjectName"]) != null) needUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mGuid1", "@UPD_mGuid1", 
			                                         SqlDbType.UniqueIdentifier, 0, 
			                                         dr, 
			                                         dr.Table.Columns["mGuid1"]) != null) needUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mGuid2", "@UPD_mGuid2", 
			                                         SqlDbType.UniqueIdentifier, 0, 
			                                         dr, 
			                                         dr.Table.Columns["mGuid2"]) != null) needUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mValue", "@UPD_mValue", 
			                                         SqlDbType.NVarChar, 4000, 
			                                         dr, 
			                                         dr.Table.Columns["mValue"]) != null) needUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mApplication", "@UPD_mApplication", 
			                                         SqlDbType.NVarChar, 200, 
			                                         dr, 
			                                         dr.Table.Columns["mApplication"]) != null) needUpdate = true;
			
			// The connection is opened even when needUpdate is false. A call with no changed
			// columns therefore still leaves the connection open but sends nothing to the server.
			if (conn.State != ConnectionState.Open)
				conn.Open();
			if (needUpdate)
				cmd.ExecuteNonQuery();
		}
		
		/// <summary>
		/// C_UID is passed in separately rather than read from the row, whose current values cannot
		/// be read once it is marked deleted.
		/// </summary>
		internal static void Delete(DSSecurity.CAuditLog dr, String C_UID, SqlConnection conn, SqlTransaction tx)
		{
			Delete(dr, C_UID, conn, tx, true);
		}
		
		internal static void Delete(DSSecurity.CAuditLog dr, String C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");
			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMDelC_AuditLog";
			SqlParameter p = null;
			// The key comes from the Original version because a row marked deleted has no Current
			// version to read.
			p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);
			p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.NVarChar, 100, C_UID);
			if (useOptimisticConcurrencyControl)
				p = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", 
				                                            SqlDbType.Timestamp, 8, 
				                                            dr, 
				                                            dr.Table.Columns["C_TSTAMP"], 
				                                            DataRowVersion.Original);
			else
				p = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
			
			if (conn.State != ConnectionState.Open)
				conn.Open();
			cmd.ExecuteNonQuery();
		}
	}
}
