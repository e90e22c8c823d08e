/*
 * Maps rows of a typed security DataSet onto Oracle stored procedure calls for three tables:
 * services, links between services and roles, and sessions. Each class offers static Insert,
 * Update and Delete methods that build a stored-procedure command through DataObjectUtilityOracle
 * on the caller's connection and optional transaction. Each method fills the command's parameters
 * from the row, opens the connection if it is not open, executes the command and disposes it.
 * Update and Delete each have a shorter overload that turns on optimistic concurrency, which sends
 * the row's original C_TSTAMP value. The connection is opened here but never closed, so the caller
 * owns its lifetime.
 */
namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Runtime.CompilerServices;
	using System.Xml.Serialization;
	using System.Xml.Schema; 
	
	// Data Objects for CService.
	
	internal class CServiceDO 
	{
		// Method to call the Insert Stored Procedure.
		internal static void Insert (DSSecurity.CService dr,global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx) 
		{
			// Both arguments are checked before any command is created, so these checks come ahead
			// of all database work.
			BSAssert.ArgNotNull(conn, "connection");
			BSAssert.ArgNotNull(dr, "data row");
			global::Oracle.DataAccess.Client.OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMInsC_Service";
			global::Oracle.DataAccess.Client.OracleParameter param = null;
			// p_C_OID is a 16-byte raw value and is marked InputOutput, so the procedure receives
			// the row's identifier and may also return a value in the same parameter.
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_C_OID", global::Oracle.DataAccess.Client.OracleDbType.Raw, 16, dr.C_OID);
			param.Direction = ParameterDirection.InputOutput;
			// Each text parameter carries the column's maximum length: 100 for C_UID, 128 for
			// mName, 1024 for mDescription, 20 for mAlias and 255 for mApplication.
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_C_UID", global::Oracle.DataAccess.Client.OracleDbType.NVarchar2, 100, dr.C_UID);
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_mName", global::Oracle.DataAccess.Client.OracleDbType.NVarchar2, 128, dr.mName);
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_mDescription", global::Oracle.DataAccess.Client.OracleDbType.NVarchar2, 1024, dr.mDescription);
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_mAlias", global::Oracle.DataAccess.Client.OracleDbType.NVarchar2, 20, dr.mAlias);
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_mSystem", global::Oracle.DataAccess.Client.OracleDbType.Decimal, 1, dr.mSystem);
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_mApplication", global::Oracle.DataAccess.Client.OracleDbType.NVarchar2, 255, dr.mApplication);
			// The connection is opened only when it is not already open, and it stays open
			// afterwards, so one connection can serve a series of calls within the caller's
			// transaction.
			if (conn.State != ConnectionState.Open)
				conn.Open();
			// BindByName makes the Oracle provider match parameters to the procedure's arguments
			// by name. Without it they are matched by position, in the order they were added
			// above.
			cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}
		
		// Method to call the Update Stored Procedure.
		internal static void Update (DSSecurity.CService dr, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx) 
		{
			// The short overload always turns optimistic concurrency on.
			Update (dr, conn, tx, true);
		}
		
		internal static void Update (DSSecurity.CService dr, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx, bool useOptimisticConcurrencyControl) 
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");
			global::Oracle.DataAccess.Client.OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMUpdC_Service";
			global::Oracle.DataAccess.Client.OracleParameter param = null;
			bool argChanged = false;
			// Only the key columns C_OID and C_UID are sent as plain values. The data columns are
			// added further down as value and flag pairs.
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_C_OID", global::Oracle.DataAccess.Client.OracleDbType.Raw, 16, dr.C_OID);
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_C_UID", global::Oracle.DataAccess.Client.OracleDbType.NVarchar2, 100, dr.C_UID);
			// With concurrency on, the stamp comes from the row's Original version, the value read
			// from the database before local edits. With it off,
			// DataObjectUtilityOracle.MaximumTimeStamp goes in the same p_C_TSTAMP parameter, so
			// the procedure's signature is the same in both cases.
			if (useOptimisticConcurrencyControl)
				param = DataObjectUtilityOracle.AddTimeStampParameter( cmd, "p_C_TSTAMP", global::Oracle.DataAccess.Client.OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				param = DataObjectUtilityOracle.AddParameter( cmd, "p_C_TSTAMP", global::Oracle.DataAccess.Client.OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
			// Each AddUpdateParameter call names two parameters for one column: the value, and a
			// p_UPD_ companion. If any of the five calls returns non-null, argChanged becomes
			// true. Its only use in this method is deciding whether BindByName is set below.
			if (DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mName", "p_UPD_mName", global::Oracle.DataAccess.Client.OracleDbType.NVarchar2, 128, dr, dr.Table.Columns["mName"]) != null)
				argChanged = true;
			
			if (DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mDescription", "p_UPD_mDescription", global::Oracle.DataAccess.Client.OracleDbType.NVarchar2, 1024, dr, dr.Table.Columns["mDescription"]) != null)
				argChanged = true;
			
			if (DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mAlias", "p_UPD_mAlias", global::Oracle.DataAccess.Client.OracleDbType.NVarchar2, 20, dr, dr.Table.Columns["mAlias"]) != null)
				argChanged = true;
			
			if (DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mSystem", "p_UPD_mSystem", global::Oracle.DataAccess.Client.OracleDbType.Decimal, 1, dr, dr.Table.Columns["mSystem"]) != null)
				argChanged = true;
			
			if (DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mApplication", "p_UPD_mApplication", global::Oracle.DataAccess.Client.OracleDbType.NVarchar2, 255, dr, dr.Table.Columns["mApplication"]) != null)
				argChanged = true;
			
			if (conn.State != ConnectionState.Open)
				conn.Open();
			// BindByName is set only when argChanged is true. Otherwise the command keeps the
			// provider's default binding, which matches parameters in the order they were added.
			if (argChanged)
				cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}
		
		// Method to call the Delete Stored Procedure.
		internal static void Delete (DSSecurity.CService dr, string C_UID, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx) 
		{
			// As with Update, the short overload passes true for optimistic concurrency.
			Delete (dr, C_UID, conn, tx, true);
		}
		internal static void Delete (DSSecurity.CService dr, string C_UID, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx, bool useOptimisticConcurrencyControl) 
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");
			global::Oracle.DataAccess.Client.OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMDelC_Service";
			global::Oracle.DataAccess.Client.OracleParameter param = null;
			// The key is read from the Original version because a row marked Deleted no longer
			// exposes its current values. Reading the current version of such a row throws
			// DeletedRowInaccessibleException.
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_C_OID", global::Oracle.DataAccess.Client.OracleDbType.Raw, 16, dr["C_OID", DataRowVersion.Original]);
			// C_UID is taken from the argument, not from the row, so the caller decides which
			// value the procedure receives.
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_C_UID", global::Oracle.DataAccess.Client.OracleDbType.NVarchar2, 100, C_UID);
			
			// The timestamp is chosen the same way as in Update: the original C_TSTAMP when
			// concurrency is on, MaximumTimeStamp when it is off.
			if (useOptimisticConcurrencyControl)
				param = DataObjectUtilityOracle.AddTimeStampParameter( cmd, "p_C_TSTAMP", global::Oracle.DataAccess.Client.OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				param = DataObjectUtilityOracle.AddParameter( cmd, "p_C_TSTAMP", global::Oracle.DataAccess.Client.OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
			if (conn.State != ConnectionState.Open)
				conn.Open();
			cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}
	}
	
	
	// Data Objects for RService_hasRole.
	
	internal class RService_hasRoleDO 
	{
		// Method to call the Insert Stored Procedure.
		internal static void Insert (DSSecurity.RService_hasRole dr,global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx) 
		{
			// A link row has no C_OID, C_UID or timestamp of its own. Insert sends only the two
			// 16-byte raw keys that form the link.
			BSAssert.ArgNotNull(conn, "connection");
			BSAssert.ArgNotNull(dr, "data row");
			global::Oracle.DataAccess.Client.OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMInsR_Service_has";
			global::Oracle.DataAccess.Client.OracleParameter param = null;
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_rHasService", global::Oracle.DataAccess.Client.OracleDbType.Raw, 16, dr.rHasService);
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_rHasRole", global::Oracle.DataAccess.Client.OracleDbType.Raw, 16, dr.rHasRole);
			if (conn.State != ConnectionState.Open)
				conn.Open();
			cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}
		
		// Method to call the Update Stored Procedure.
		internal static void Update (DSSecurity.RService_hasRole dr, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx) 
		{
			// The short overload passes true, matching the other classes.
			Update (dr, conn, tx, true);
		}
		
		internal static void Update (DSSecurity.RService_hasRole dr, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx, bool useOptimisticConcurrencyControl) 
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");
			global::Oracle.DataAccess.Client.OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMUpdR_Service_has";
			global::Oracle.DataAccess.Client.OracleParameter param = null;
			bool argChanged = false;
			// pre_value is reused for both keys. After the second assignment it holds the original
			// rHasRole, and the comparisons on the following lines use that value.
			Guid pre_value = Guid.Empty;
			// The original value is cast to System.Guid. If the stored original is DBNull, the
			// cast throws InvalidCastException.
			pre_value = (System.Guid) dr[dr.Table.Columns["rHasService"], DataRowVersion.Original];
			// The procedure receives the old pair and the new pair of keys. The old pair lets it
			// find the existing link even when either key was edited.
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_Old_rHasService", global::Oracle.DataAccess.Client.OracleDbType.Raw, 16, pre_value);
			pre_value = (System.Guid) dr[dr.Table.Columns["rHasRole"], DataRowVersion.Original];
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_Old_rHasRole", global::Oracle.DataAccess.Client.OracleDbType.Raw, 16, pre_value);
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_New_rHasService", global::Oracle.DataAccess.Client.OracleDbType.Raw, 16, dr.rHasService);
			if (pre_value != dr.rHasService) argChanged = true;
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_New_rHasRole", global::Oracle.DataAccess.Client.OracleDbType.Raw, 16, dr.rHasRole);
			// Example: if rHasRole changed from R1 to R2, pre_value holds R1, R1 differs from R2,
			// and argChanged becomes true.
			if (pre_value != dr.rHasRole) argChanged = true;
			if (conn.State != ConnectionState.Open)
				conn.Open();
			// As in CServiceDO.Update, name binding is turned on only when argChanged is true.
			if (argChanged)
				cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}
		
		// Method to call the Delete Stored Procedure.
		internal static void Delete (DSSecurity.RService_hasRole dr, string C_UID, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx) 
		{
			Delete (dr, C_UID, conn, tx, true);
		}
		internal static void Delete (DSSecurity.RService_hasRole dr, string C_UID, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx, bool useOptimisticConcurrencyControl) 
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");
			global::Oracle.DataAccess.Client.OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMDelR_Service_has";
			global::Oracle.DataAccess.Client.OracleParameter param = null;
			// Both keys are read from the Original version, so a row marked Deleted can still
			// supply the pair that identifies the link to remove.
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_rHasService", global::Oracle.DataAccess.Client.OracleDbType.Raw, 16, dr["rHasService", DataRowVersion.Original]);
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_rHasRole", global::Oracle.DataAccess.Client.OracleDbType.Raw, 16, dr["rHasRole", DataRowVersion.Original]);
			if (conn.State != ConnectionState.Open)
				conn.Open();
			cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}
	}
	
	
	// Data Objects for CSession.
	
	internal class CSessionDO 
	{
		// Method to call the Insert Stored Procedure.
		internal static void Insert (DSSecurity.CSession dr,global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx) 
		{
			// Session rows follow the same pattern as services: an InputOutput identifier, then
			// the data columns as input values.
			BSAssert.ArgNotNull(conn, "connection");
			BSAssert.ArgNotNull(dr, "data row");
			global::Oracle.DataAccess.Client.OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMInsC_Session";
			global::Oracle.DataAccess.Client.OracleParameter param = null;
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_C_OID", global::Oracle.DataAccess.Client.OracleDbType.Raw, 16, dr.C_OID);
			// As for services, p_C_OID is InputOutput, so the procedure can return a value in the
			// parameter that carries the row's identifier.
			param.Direction = ParameterDirection.InputOutput;
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_C_UID", global::Oracle.DataAccess.Client.OracleDbType.NVarchar2, 100, dr.C_UID);
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_mUserId", global::Oracle.DataAccess.Client.OracleDbType.NVarchar2, 255, dr.mUserId);
			// Size is given as 0 for the Int32 and Date parameters, whose width is fixed by their
			// Oracle type. The text parameters carry their maximum lengths instead: 255 for
			// mUserId and 36 for mProviderUserId.
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_mProvider", global::Oracle.DataAccess.Client.OracleDbType.Int32, 0, dr.mProvider);
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_mProviderUserId", global::Oracle.DataAccess.Client.OracleDbType.NVarchar2, 36, dr.mProviderUserId);
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_mCreated", global::Oracle.DataAccess.Client.OracleDbType.Date, 0, dr.mCreated);
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_mExpires", global::Oracle.DataAccess.Client.OracleDbType.Date, 0, dr.mExpires);
			if (conn.State != ConnectionState.Open)
				conn.Open();
			cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}
		
		// Method to call the Update Stored Procedure.
		internal static void Update (DSSecurity.CSession dr, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx) 
		{
			// The short overload turns optimistic concurrency on.
			Update (dr, conn, tx, true);
		}
		
		internal static void Update (DSSecurity.CSession dr, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx, bool useOptimisticConcurrencyControl) 
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");
			global::Oracle.DataAccess.Client.OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMUpdC_Session";
			global::Oracle.DataAccess.Client.OracleParameter param = null;
			bool argChanged = false;
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_C_OID", global::Oracle.DataAccess.Client.OracleDbType.Raw, 16, dr.C_OID);
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_C_UID", global::Oracle.DataAccess.Client.OracleDbType.NVarchar2, 100, dr.C_UID);
			// The concurrency choice matches CServiceDO.Update: either the original C_TSTAMP or
			// MaximumTimeStamp goes in p_C_TSTAMP.
			if (useOptimisticConcurrencyControl)
				param = DataObjectUtilityOracle.AddTimeStampParameter( cmd, "p_C_TSTAMP", global::Oracle.DataAccess.Client.OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				param = DataObjectUtilityOracle.AddParameter( cmd, "p_C_TSTAMP", global::Oracle.DataAccess.Client.OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
			// The five session columns use the same value and p_UPD_ pairs as the service columns.
			// Any non-null return sets argChanged.
			if (DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mUserId", "p_UPD_mUserId", global::Oracle.DataAccess.Client.OracleDbType.NVarchar2, 255, dr, dr.Table.Columns["mUserId"]) != null)
				argChanged = true;
			
			if (DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mProvider", "p_UPD_mProvider", global::Oracle.DataAccess.Client.OracleDbType.Int32, 0, dr, dr.Table.Columns["mProvider"]) != null)
				argChanged = true;
			
			if (DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mProviderUserId", "p_UPD_mProviderUserId", global::Oracle.DataAccess.Client.OracleDbType.NVarchar2, 36, dr, dr.Table.Columns["mProviderUserId"]) != null)
				argChanged = true;
			
			if (DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mCreated", "p_UPD_mCreated", global::Oracle.DataAccess.Client.OracleDbType.Date, 0, dr, dr.Table.Columns["mCreated"]) != null)
				argChanged = true;
			
			if (DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mExpires", "p_UPD_mExpires", global::Oracle.DataAccess.Client.OracleDbType.Date, 0, dr, dr.Table.Columns["mExpires"]) != null)
				argChanged = true;
			
			if (conn.State != ConnectionState.Open)
				conn.Open();
			// BindByName depends on argChanged here too, so when no call returned non-null,
			// binding is by position.
			if (argChanged)
				cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}
		
		// Method to call the Delete Stored Procedure.
		internal static void Delete (DSSecurity.CSession dr, string C_UID, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx) 
		{
			Delete (dr, C_UID, conn, tx, true);
		}
		internal static void Delete (DSSecurity.CSession dr, string C_UID, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx, bool useOptimisticConcurrencyControl) 
		{
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");
			global::Oracle.DataAccess.Client.OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Security_SPXBMDelC_Session";
			global::Oracle.DataAccess.Client.OracleParameter param = null;
			// C_OID comes from the Original version so that deleted rows, whose current values
			// can't be read, can still be addressed.
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_C_OID", global::Oracle.DataAccess.Client.OracleDbType.Raw, 16, dr["C_OID", DataRowVersion.Original]);
			param = DataObjectUtilityOracle.AddParameter( cmd, "p_C_UID", global::Oracle.DataAccess.Client.OracleDbType.NVarchar2, 100, C_UID);
			
			// The timestamp is chosen the same way as in the other Update and Delete methods,
			// using the Original version when concurrency is on.
			if (useOptimisticConcurrencyControl)
				param = DataObjectUtilityOracle.AddTimeStampParameter( cmd, "p_C_TSTAMP", global::Oracle.DataAccess.Client.OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				param = DataObjectUtilityOracle.AddParameter( cmd, "p_C_TSTAMP", global::Oracle.DataAccess.Client.OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
			// The connection is opened only if needed and left open for the caller. Name binding
			// is then set unconditionally before execution.
			if (conn.State != ConnectionState.Open)
				conn.Open();
			cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}
	}
}
