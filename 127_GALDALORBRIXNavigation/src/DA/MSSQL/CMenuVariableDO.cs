/*
 * Writes single CMenuVariable rows to SQL Server through three stored procedures: one each for
 * insert, update and delete. Each method checks its arguments, builds a stored-procedure command
 * on the caller's connection and transaction through DataObjectUtility, and binds row values as
 * parameters. It then opens the connection only if it is not already open, and executes the
 * command. The caller owns the connection and transaction; nothing here commits, rolls back or
 * closes them. The Update and Delete overloads without a flag use optimistic concurrency and send
 * the row's original C_TSTAMP; with the flag off they send DataObjectUtility.MaximumTimeStamp
 * instead.
 */
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Navigation.DS;

namespace GALDALOR.BRIX.Navigation.DA.MSSQL
{
	internal class CMenuVariableDO
	{
		/// <summary>
		/// Sends every column of an added row to the insert procedure, so the row must hold its
		/// final values, including C_UID, before this call.
		/// </summary>
		static internal void Insert(DSNavigation.CMenuVariable dr, System.Data.SqlClient.SqlConnection conn, System.Data.SqlClient.SqlTransaction tx)
		{
			
			BxAssert.ArgNotNull( conn, "connection");
			BxAssert.ArgNotNull( dr, "data row");
			SqlCommand cmd = DataObjectUtility.CreateCommand( conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Nav_SPXBMInsC_MenuVariable";
			
			SqlParameter param = null;
			param = DataObjectUtility.AddParameter( cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID );
			// The key is bound as InputOutput so the procedure can write to it, but this method
			// does not copy any returned value back into the row.
			param.Direction = ParameterDirection.InputOutput;
			param = DataObjectUtility.AddParameter( cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID );
			param = DataObjectUtility.AddParameter( cmd, "@mAlias", SqlDbType.VarChar, 41, dr.mAlias );
			param = DataObjectUtility.AddParameter( cmd, "@mDescription", SqlDbType.NVarChar, 255, dr.mDescription );
			param = DataObjectUtility.AddParameter( cmd, "@mName", SqlDbType.NVarChar, 40, dr.mName );
			param = DataObjectUtility.AddParameter( cmd, "@mValue", SqlDbType.VarChar, 255, dr.mValue );
			param = DataObjectUtility.AddParameter( cmd, "@rGroup", SqlDbType.UniqueIdentifier, 0, dr.rGroup );
			// IsrToolNull is checked first so the typed rTool accessor is read only when the
			// column holds a value; otherwise an explicit null is bound.
			if( dr.IsrToolNull() )
				param = DataObjectUtility.AddParameter( cmd, "@rTool", SqlDbType.UniqueIdentifier, 0, null );
			else
				param = DataObjectUtility.AddParameter( cmd, "@rTool", SqlDbType.UniqueIdentifier, 0, dr.rTool );
			
			// Opens the connection only when it is not open, so an already open connection under
			// the caller's transaction is reused unchanged.
			if( conn.State != ConnectionState.Open )
				conn.Open();
			cmd.ExecuteNonQuery();
		}

		static internal void Update(DSNavigation.CMenuVariable dr, System.Data.SqlClient.SqlConnection conn, System.Data.SqlClient.SqlTransaction tx)
		{
			Update( dr, conn, tx, true );
		}

		static internal void Update(DSNavigation.CMenuVariable dr, System.Data.SqlClient.SqlConnection conn, System.Data.SqlClient.SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull( conn, "conn" );
			BxAssert.ArgNotNull( dr, "data row" );
			SqlCommand cmd = DataObjectUtility.CreateCommand( conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Nav_SPXBMUpdC_MenuVariable";
			
			SqlParameter param = null;
			bool hasUpdateableColumns = false;
			param = DataObjectUtility.AddParameter( cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID );
			param = DataObjectUtility.AddParameter( cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID );
			// With concurrency control, the timestamp comes from the row's Original version, the
			// value it had when loaded.
			if( useOptimisticConcurrencyControl )
				param = DataObjectUtility.AddTimeStampParameter( cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original );
			else 
				param = DataObjectUtility.AddParameter( cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp );
			// Each column is bound through a value name and an @UPD_ name. Only a non-null return
			// from AddUpdateParameter marks the command as having something to update.
			if( DataObjectUtility.AddUpdateParameter( cmd, "@mAlias", "@UPD_mAlias", SqlDbType.VarChar, 41, dr, dr.Table.Columns["mAlias"]) != null )
				hasUpdateableColumns = true;
			if( DataObjectUtility.AddUpdateParameter( cmd, "@mDescription", "@UPD_mDescription", SqlDbType.NVarChar, 255, dr, dr.Table.Columns["mDescription"]) != null )
				hasUpdateableColumns = true;
			if( DataObjectUtility.AddUpdateParameter( cmd, "@mName", "@UPD_mName", SqlDbType.NVarChar, 40, dr, dr.Table.Columns["mName"]) != null )
				hasUpdateableColumns = true;
			if( DataObjectUtility.AddUpdateParameter( cmd, "@mValue", "@UPD_mValue", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mValue"]) != null )
				hasUpdateableColumns = true;
			if( DataObjectUtility.AddUpdateParameter( cmd, "@rTool", "@UPD_rTool", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rTool"]) != null )
				hasUpdateableColumns = true;
			if( DataObjectUtility.AddUpdateParameter( cmd, "@rGroup", "@UPD_rGroup", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rGroup"]) != null )
				hasUpdateableColumns = true;
			
			// The connection is opened even when no column qualified and the command is then
			// skipped.
			if( conn.State != ConnectionState.Open )
				conn.Open();
			if( hasUpdateableColumns )
				cmd.ExecuteNonQuery();
		}

		static internal void Delete(DSNavigation.CMenuVariable dr, string C_UID, System.Data.SqlClient.SqlConnection conn, System.Data.SqlClient.SqlTransaction tx)
		{
			Delete( dr, C_UID, conn, tx, true );
		}

		static internal void Delete(DSNavigation.CMenuVariable dr, string C_UID, System.Data.SqlClient.SqlConnection conn, System.Data.SqlClient.SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull( conn, "conn" );
			BxAssert.ArgNotNull( dr, "data row" );
			SqlCommand cmd = DataObjectUtility.CreateCommand( conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Nav_SPXBMDelC_MenuVariable";
			
			SqlParameter param = null;
			// The key is read from the Original version because a deleted DataRow has no current
			// values to read. C_UID comes from the caller rather than from the row.
			param = DataObjectUtility.AddParameter( cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original] );
			param = DataObjectUtility.AddParameter( cmd, "@C_UID", SqlDbType.VarChar, 100, C_UID );
			if( useOptimisticConcurrencyControl )
				param = DataObjectUtility.AddTimeStampParameter( cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original );
			else 
				param = DataObjectUtility.AddParameter( cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp );
			
			if( conn.State != ConnectionState.Open )
				conn.Open();
			cmd.ExecuteNonQuery();
		}
	}
}
