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
mActive
mAlias
mDescription
mFilterType
mFunctionBody
mFunctionName
mName
mSqlFunctionBody
mSqlFunctionName
rDomain
*/
#endregion

using System;
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
	/// <summary>
	/// Saves data-access filter rows to SQL Server through insert, update and delete stored
	/// procedures. Each procedure runs on a caller-supplied connection and transaction. Every
	/// method builds its command with DataObjectUtility, opens the connection only if it is not
	/// open, and executes. Update and Delete default to optimistic concurrency, which sends the
	/// row's original C_TSTAMP; otherwise DataObjectUtility.MaximumTimeStamp is sent. Update runs
	/// its procedure only when at least one of its ten AddUpdateParameter calls returns a
	/// parameter. Delete identifies the row by the Original value of C_OID.
	/// </summary>
	internal class CDataAccessFilterDO
	{
		/// <summary>
		/// All twelve parameters come from the row's current values. None of the columns is checked
		/// for DBNull first, so each typed property must hold a value when Insert runs, or the
		/// typed accessor throws.
		/// </summary>
		internal static void Insert(DSSecurity.CDataAccessFilter dr, SqlConnection conn, SqlTransaction tx)
		{
			BSAssert.ArgNotNull(conn, "connection");
			BSAssert.ArgNotNull(dr, "data row");
			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMInsC_DataAccessFilter";
			SqlParameter p = null;
			p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			// InputOutput lets the procedure return a value through @C_OID, which starts as the
			// row's current C_OID.
			p.Direction = ParameterDirection.InputOutput;
			p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.NVarChar, 100, dr.C_UID);
			// NVarChar sizes range from 20 characters for mAlias to 1024 for mDescription, while
			// the name columns use 255.
			p = DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 20, dr.mAlias);
			p = DataObjectUtility.AddParameter(cmd, "@mName", SqlDbType.NVarChar, 255, dr.mName);
			p = DataObjectUtility.AddParameter(cmd, "@mFilterType", SqlDbType.Int, 0, dr.mFilterType);
			p = DataObjectUtility.AddParameter(cmd, "@mDescription", SqlDbType.NVarChar, 1024, dr.mDescription);
			p = DataObjectUtility.AddParameter(cmd, "@mSqlFunctionName", SqlDbType.NVarChar, 255, dr.mSqlFunctionName);
			p = DataObjectUtility.AddParameter(cmd, "@mFunctionName", SqlDbType.NVarChar, 255, dr.mFunctionName);
			// Both function bodies go as SqlDbType.Text with size 0, unlike the sized NVarChar
			// columns, so no length is fixed for them here.
			p = DataObjectUtility.AddParameter(cmd, "@mSqlFunctionBody", SqlDbType.Text, 0, dr.mSqlFunctionBody);
			p = DataObjectUtility.AddParameter(cmd, "@mFunctionBody", SqlDbType.Text, 0, dr.mFunctionBody);
			// mActive is sent as Bit and rDomain as UniqueIdentifier, both with size 0 as
			// fixed-size types.
			p = DataObjectUtility.AddParameter(cmd, "@mActive", SqlDbType.Bit, 0, dr.mActive);
			p = DataObjectUtility.AddParameter(cmd, "@rDomain", SqlDbType.UniqueIdentifier, 0, dr.rDomain);
			
			if (conn.State != ConnectionState.Open)
				conn.Open();
			cmd.ExecuteNonQuery();
		}
		
		/// <summary>
		/// Turns optimistic concurrency on by default, so the row's original timestamp is what the
		/// procedure receives.
		/// </summary>
		internal static void Update(DSSecurity.CDataAccessFilter dr, SqlConnection conn, SqlTransaction tx)
		{
			Update(dr, conn, tx, true);
		}
		
		internal static void Update(DSSecurity.CDataAccessFilter dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");
			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMUpdC_DataAccessFilter";
			SqlParameter p = null;
			bool needUpdate = false;
			p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.NVarChar, 100, dr.C_UID);
			// With the flag on, C_TSTAMP is taken from the Original row version, the value as last
			// loaded or accepted. With it off, the fixed MaximumTimeStamp value is sent instead.
			if (useOptimisticConcurrencyControl)
				p = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", 
				                                            SqlDbType.Timestamp, 8, 
				                                            dr, 
				                                            dr.Table.Columns["C_TSTAMP"], 
				                                            DataRowVersion.Original);
			else
				p = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
			// Each column gets both an "@m" name and an "@UPD_" name. Any single non-null return
			// sets needUpdate, and later null returns never clear it. For example, if only mActive
			// returns a parameter, the procedure still runs.
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mAlias", "@UPD_mAlias", 
			                                         SqlDbType.NVarChar, 20, 
			                                         dr, 
			                                         dr.Table.Columns["mAlias"]) != null) needUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mName", "@UPD_mName", 
			                                         SqlDbType.NVarChar, 255, 
			                                         dr, 
			                                         dr.Table.Columns["mName"]) != null) needUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mFilterType", "@UPD_mFilterType", 
			                                         SqlDbType.Int, 0, 
			                                         dr, 
			                                         dr.Table.Columns["mFilterType"]) != null) needUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mDescription", "@UPD_mDescription", 
			                                         SqlDbType.NVarChar, 1024, 
			                                         dr, 
			                                         dr.Table.Columns["mDescription"]) != null) needUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mSqlFunctionName", "@UPD_mSqlFunctionName", 
			                                         SqlDbType.NVarChar, 255, 
			                                         dr, 
			                                         dr.Table.Columns["mSqlFunctionName"]) != null) needUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mFunctionName", "@UPD_mFunctionName", 
			                                         SqlDbType.NVarChar, 255, 
			                                         dr, 
			                                         dr.Table.Columns["mFunctionName"]) != null) needUpdate = true;
			// The Text body columns use size 0 here, matching Insert.
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mSqlFunctionBody", "@UPD_mSqlFunctionBody", 
			                                         SqlDbType.Text, 0, 
			                                         dr, 
			                                         dr.Table.Columns["mSqlFunctionBody"]) != null) needUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mFunctionBody", "@UPD_mFunctionBody", 
			                                         SqlDbType.Text, 0, 
			                                         dr, 
			                                         dr.Table.Columns["mFunctionBody"]) != null) needUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mActive", "@UPD_mActive", 
			                                         SqlDbType.Bit, 0, 
			                                         dr, 
			                                         dr.Table.Columns["mActive"]) != null) needUpdate = true;
			// rDomain is the last of the ten columns checked. If all ten calls return null, the
			// command is built but never executed.
			if (DataObjectUtility.AddUpdateParameter(cmd, "@rDomain", "@UPD_rDomain", 
			                                         SqlDbType.UniqueIdentifier, 0, 
			                                         dr, 
			                                         dr.Table.Columns["rDomain"]) != null) needUpdate = true;
			
			// The connection is opened before needUpdate is tested, so it ends open whether or not
			// the procedure runs. Closing it is left to the caller.
			if (conn.State != ConnectionState.Open)
				conn.Open();
			if (needUpdate)
				cmd.ExecuteNonQuery();
		}
		
		/// <summary>
		/// The caller supplies C_UID because a row marked deleted no longer exposes its current
		/// values.
		/// </summary>
		internal static void Delete(DSSecurity.CDataAccessFilter dr, String C_UID, SqlConnection conn, SqlTransaction tx)
		{
			Delete(dr, C_UID, conn, tx, true);
		}
		
		internal static void Delete(DSSecurity.CDataAccessFilter dr, String C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");
			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMDelC_DataAccessFilter";
			SqlParameter p = null;
			// Only the Original version of a row marked deleted can be read, so the key is taken
			// from there.
			p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);
			p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.NVarChar, 100, C_UID);
			// The same timestamp rule as Update applies.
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
