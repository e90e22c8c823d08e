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
mRequired
mUseFilters
rCategory
rDomain
rFilter
rGroup
rOrgUnit
*/
#endregion

using System;
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
	/// <summary>
	/// Saves data-access scheme rows to SQL Server through insert, update and delete stored
	/// procedures. Each procedure runs on a caller-owned connection and transaction. Insert sends
	/// every column, and the three optional references rOrgUnit, rGroup and rCategory are tested
	/// for DBNull first. Update and Delete default to optimistic concurrency, which sends the row's
	/// original C_TSTAMP; with it off, DataObjectUtility.MaximumTimeStamp is sent. Update executes
	/// only if at least one of its seven AddUpdateParameter calls returns a parameter.
	/// </summary>
	internal class CDataAccessSchemeDO
	{
		/// <summary>
		/// rDomain and rFilter are read without a DBNull check, so they must be set on the row. The
		/// typed accessors throw on a null cell.
		/// </summary>
		internal static void Insert(DSSecurity.CDataAccessScheme dr, SqlConnection conn, SqlTransaction tx)
		{
			BSAssert.ArgNotNull(conn, "connection");
			BSAssert.ArgNotNull(dr, "data row");
			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMInsC_DataAccessScheme";
			SqlParameter p = null;
			p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			// InputOutput lets the procedure send a value back through @C_OID.
			p.Direction = ParameterDirection.InputOutput;
			p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.NVarChar, 100, dr.C_UID);
			// The two flags go as Bit with size 0.
			p = DataObjectUtility.AddParameter(cmd, "@mUseFilters", SqlDbType.Bit, 0, dr.mUseFilters);
			p = DataObjectUtility.AddParameter(cmd, "@mRequired", SqlDbType.Bit, 0, dr.mRequired);
			p = DataObjectUtility.AddParameter(cmd, "@rDomain", SqlDbType.UniqueIdentifier, 0, dr.rDomain);
			p = DataObjectUtility.AddParameter(cmd, "@rFilter", SqlDbType.UniqueIdentifier, 0, dr.rFilter);
			// Each of the three optional references is checked with its Is...Null method before
			// the typed property is read, and null is passed for an empty cell. For example, a
			// scheme with only rGroup set sends null for rOrgUnit and rCategory.
			if (dr.IsrOrgUnitNull())
				p = DataObjectUtility.AddParameter(cmd, "@rOrgUnit", SqlDbType.UniqueIdentifier, 0, null);
			else
				p = DataObjectUtility.AddParameter(cmd, "@rOrgUnit", SqlDbType.UniqueIdentifier, 0, dr.rOrgUnit);
			if (dr.IsrGroupNull())
				p = DataObjectUtility.AddParameter(cmd, "@rGroup", SqlDbType.UniqueIdentifier, 0, null);
			else
				p = DataObjectUtility.AddParameter(cmd, "@rGroup", SqlDbType.UniqueIdentifier, 0, dr.rGroup);
			if (dr.IsrCategoryNull())
				p = DataObjectUtility.AddParameter(cmd, "@rCategory", SqlDbType.UniqueIdentifier, 0, null);
			else
				p = DataObjectUtility.AddParameter(cmd, "@rCategory", SqlDbType.UniqueIdentifier, 0, dr.rCategory);
			
			// The connection is opened only if needed and stays open for the caller to close.
			if (conn.State != ConnectionState.Open)
				conn.Open();
			cmd.ExecuteNonQuery();
		}
		
		/// <summary>
		/// Turns optimistic concurrency on by default.
		/// </summary>
		internal static void Update(DSSecurity.CDataAccessScheme dr, SqlConnection conn, SqlTransaction tx)
		{
			Update(dr, conn, tx, true);
		}
		
		internal static void Update(DSSecurity.CDataAccessScheme dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");
			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMUpdC_DataAccessScheme";
			SqlParameter p = null;
			bool needUpdate = false;
			p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.NVarChar, 100, dr.C_UID);
			// With the flag on, the Original-version C_TSTAMP is sent, that is, the value as last
			// loaded or accepted. With it off, the fixed MaximumTimeStamp is sent.
			if (useOptimisticConcurrencyControl)
				p = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", 
				                                            SqlDbType.Timestamp, 8, 
				                                            dr, 
				                                            dr.Table.Columns["C_TSTAMP"], 
				                                            DataRowVersion.Original);
			else
				p = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
			// A non-null return from any of these seven calls sets needUpdate. Null returns never
			// reset it.
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mUseFilters", "@UPD_mUseFilters", 
			                                         SqlDbType.Bit, 0, 
			                                         dr, 
			                                         dr.Table.Columns["mUseFilters"]) != null) needUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mRequired", "@UPD_mRequired", 
			                                         SqlDbType.Bit, 0, 
			                                         dr, 
			                                         dr.Table.Columns["mRequired"]) != null) needUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@rDomain", "@UPD_rDomain", 
			                                         SqlDbType.UniqueIdentifier, 0, 
			                                         dr, 
			                                         dr.Table.Columns["rDomain"]) != null) needUpdate = true;
			// rOrgUnit is added before rFilter, which is a different order from Insert. SqlClient
			// binds stored-procedure parameters by name, so the order does not change which value
			// each one receives.
			if (DataObjectUtility.AddUpdateParameter(cmd, "@rOrgUnit", "@UPD_rOrgUnit", 
			                                         SqlDbType.UniqueIdentifier, 0, 
			                                         dr, 
			                                         dr.Table.Columns["rOrgUnit"]) != null) needUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@rFilter", "@UPD_rFilter", 
			                                         SqlDbType.UniqueIdentifier, 0, 
			                                         dr, 
			                                         dr.Table.Columns["rFilter"]) != null) needUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@rGroup", "@UPD_rGroup", 
			                                         SqlDbType.UniqueIdentifier, 0, 
			                                         dr, 
			                                         dr.Table.Columns["rGroup"]) != null) needUpdate = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@rCategory", "@UPD_rCategory", 
			                                         SqlDbType.UniqueIdentifier, 0, 
			                                         dr, 
			                                         dr.Table.Columns["rCategory"]) != null) needUpdate = true;
			
			// The connection is opened before needUpdate is checked, so it is left open even when
			// nothing is sent.
			if (conn.State != ConnectionState.Open)
				conn.Open();
			if (needUpdate)
				cmd.ExecuteNonQuery();
		}
		
		/// <summary>
		/// C_UID comes from the caller because a deleted row's current values cannot be read.
		/// </summary>
		internal static void Delete(DSSecurity.CDataAccessScheme dr, String C_UID, SqlConnection conn, SqlTransaction tx)
		{
			Delete(dr, C_UID, conn, tx, true);
		}
		
		internal static void Delete(DSSecurity.CDataAccessScheme dr, String C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");
			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMDelC_DataAccessScheme";
			SqlParameter p = null;
			// The key is read from the Original version, the only one a row marked deleted still
			// has.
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
