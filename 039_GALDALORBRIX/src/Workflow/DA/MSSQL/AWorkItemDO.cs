using System;
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Workflow;
using GALDALOR.BRIX.Workflow.DA.MSSQL;

	/// <summary>
	/// Class:  	AWorkItem
	/// Generated from DBRoot AWorkItem
	/// Description: Business Object
	/// </summary>
																																																																														
namespace GALDALOR.BRIX.Workflow.DA.MSSQL {
	/// <summary>
	/// Data access for work item rows. Every method builds a stored procedure call on the caller's
	/// connection and transaction, so commit, rollback and disposal stay with the caller.
	/// </summary>
	internal class AWorkItemDO
	{
		/// <summary>
		/// Inserts the provided data row into a new row in the database,
		/// using the supplied connection and supplied Transaction
		/// Use this method only if you intend to handle all database access
		/// Custom Code that would need to be invoked before or after the
		/// custom Code for the database access.   Otherwise use the no-arg 
		/// version of this method.
		/// </summary>
		/// <param name = "dr">data row to insert.</param>
		/// <param name = "conn">connection to use in calling the stored proc.</param>
		/// <param name = "tx">transaction to use in calling the stored proc.</param>
		internal static void Insert( DSWorkflow.AWorkItem dr, SqlConnection conn, SqlTransaction tx)
        {
			//
			// Assert that we have a connection
			//
			BxAssert.ArgNotNull( conn, "connection" );
			//
			// Assert that we got called with a data row
			//
			BxAssert.ArgNotNull( dr, "data row" );

			// The command is tied to the caller's transaction so this insert commits or rolls back
			// together with the caller's other writes.
			SqlCommand sqlCmd = DataObjectUtility.CreateCommand( conn, tx, CommandType.StoredProcedure );
			sqlCmd.CommandText = "WF_SPXBMInsA_WorkItem";
			SqlParameter sp = null;
			// The row's C_OID is passed in as well as read back. Changing the direction or the
			// type breaks the contract with the insert procedure.
			sp =  DataObjectUtility.AddParameter( sqlCmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID );
			sp.Direction = ParameterDirection.InputOutput;
			SqlParameter spOid = sp;
			// The sizes given here (100, 1024) must match the procedure's parameter declarations,
			// or longer values may be cut off or rejected.
			sp =  DataObjectUtility.AddParameter( sqlCmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID );
			sp =  DataObjectUtility.AddParameter( sqlCmd, "@mDescription", SqlDbType.NVarChar, 1024, dr.mDescription );
			// rWorkList and rActivity are passed as uniqueidentifier values, the same type as
			// C_OID.
			sp =  DataObjectUtility.AddParameter( sqlCmd, "@rWorkList", SqlDbType.UniqueIdentifier, 0, dr.rWorkList );
			sp =  DataObjectUtility.AddParameter( sqlCmd, "@rActivity", SqlDbType.UniqueIdentifier, 0, dr.rActivity );
			// The connection is opened only if it is closed, so a connection the caller already
			// opened, or one carrying the transaction, is reused.
			if ( conn.State != ConnectionState.Open )
				conn.Open();
			sqlCmd.ExecuteNonQuery();
			dr["C_OID"] = spOid.Value;
		}

		/// <summary>
		/// updates the provided data row in the database,
		/// using the supplied connection and supplied Transaction
		/// Use this method only if you intend to handle all database access
		/// Custom Code that would need to be invoked before or after the
		/// custom Code for the database access.   Otherwise use the no-arg 
		/// version of this method.
		/// This version does use optimistic Concurrency Control
		/// </summary>
		/// <param name = "dr">data row to update.</param>
		/// <param name = "conn">connection to use in calling the stored proc.</param>
		/// <param name = "tx">transaction to use in calling the stored proc.</param>
		internal static void Update( DSWorkflow.AWorkItem dr, SqlConnection conn, SqlTransaction tx)
		{
			// The short overload always turns on the timestamp check, so a concurrent change is
			// never silently overwritten through this path.
			Update ( dr, conn, tx, true );
		}

		/// <summary>
		/// updates the provided data row in the database,
		/// using the supplied connection and supplied Transaction
		/// Use this method only if you intend to handle all database access
		/// Custom Code that would need to be invoked before or after the
		/// custom Code for the database access.   Otherwise use the no-arg 
		/// version of this method.
		/// </summary>
		/// <param name = "dr">data row to update.</param>
		/// <param name = "conn">connection to use in calling the stored proc.</param>
		/// <param name = "tx">transaction to use in calling the stored proc.</param>
		/// <param name = "useOptimisticConcurrencyControl">if true, roll back the transaction and raise an exception if another process or service has modified the database row since the DataSet was filled.</param>
		internal static void Update( DSWorkflow.AWorkItem dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			//
			// Assert that we have a connection
			//
			BxAssert.ArgNotNull( conn, "conn" );
			//
			// Assert that we got called with a data row
			//
			BxAssert.ArgNotNull( dr, "data row" );

			// The update runs on the caller's transaction, like the insert.
			SqlCommand sqlCmd = DataObjectUtility.CreateCommand( conn, tx, CommandType.StoredProcedure);
			sqlCmd.CommandText = "WF_SPXBMUpdA_WorkItem";
			SqlParameter sp = null;
			// This stays false unless at least one column below adds an update parameter. In that
			// case no procedure call is made at all.
			bool bNeedToFireProc = false;
			// C_OID and C_UID are always sent, whether or not anything changed, so the procedure
			// can find the row.
			sp =  DataObjectUtility.AddParameter( sqlCmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			sp =  DataObjectUtility.AddParameter( sqlCmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			// With the check on, the timestamp sent is the row's original version, the value read
			// when the DataSet was filled, not any value edited since.
			if (useOptimisticConcurrencyControl)
				sp =  DataObjectUtility.AddTimeStampParameter( sqlCmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns[ "C_TSTAMP"], DataRowVersion.Original);
			else
				sp =  DataObjectUtility.AddParameter( sqlCmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
			// Each column adds a value parameter and an @UPD_ flag parameter. A non-null result
			// sets the fire flag. For example, if only mDescription was edited, only that call
			// sets the flag.
			if ( DataObjectUtility.AddUpdateParameter( sqlCmd, "@mDescription", "@UPD_mDescription", SqlDbType.NVarChar, 1024, dr, dr.Table.Columns[ "mDescription"]) != null )
				bNeedToFireProc = true;
			if ( DataObjectUtility.AddUpdateParameter( sqlCmd, "@rWorkList", "@UPD_rWorkList", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns[ "rWorkList"]) != null )
				bNeedToFireProc = true;
			if ( DataObjectUtility.AddUpdateParameter( sqlCmd, "@rActivity", "@UPD_rActivity", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns[ "rActivity"]) != null )
				bNeedToFireProc = true;
			// The connection is opened before the fire flag is tested, so it can end up open even
			// when no update is sent.
			if ( conn.State != ConnectionState.Open )
				conn.Open();
			// Skipping the call when nothing changed avoids a pointless write and a timestamp
			// conflict that would otherwise be raised for no reason.
			if (bNeedToFireProc)
				sqlCmd.ExecuteNonQuery();
		}

		/// <summary>
		/// attempts to delete the provided data row in the database,
		/// using the supplied connection and supplied Transaction
		/// Use this method only if you intend to handle all database access
		/// Custom Code that would need to be invoked before or after the
		/// custom Code for the database access.   Otherwise use the no-arg 
		/// version of this method.
		/// This version does use optimistic Concurrency Control
		/// </summary>
		/// <param name = "dr">data row to delete.</param>
		/// <param name = "conn">connection to use in calling the stored proc.</param>
		/// <param name = "C_UID">C_UID of data row to delete.</param>
		/// <param name = "tx">transaction to use in calling the stored proc.</param>
		internal static void Delete( DSWorkflow.AWorkItem dr, string C_UID, SqlConnection conn, SqlTransaction tx)
		{
			// The short overload always turns on the timestamp check, the same default as Update.
			Delete ( dr, C_UID, conn, tx, true );
		}

		/// <summary>
		/// attempts to delete the provided data row in the database,
		/// using the supplied connection and supplied Transaction
		/// Use this method only if you intend to handle all database access
		/// Custom Code that would need to be invoked before or after the
		/// custom Code for the database access.   Otherwise use the no-arg 
		/// version of this method.
		/// </summary>
		/// <param name = "dr">data row to delete.</param>
		/// <param name = "conn">connection to use in calling the stored proc.</param>
		/// <param name = "C_UID">C_UID of data row to delete.</param>
		/// <param name = "tx">transaction to use in calling the stored proc.</param>
		/// <param name = "useOptimisticConcurrencyControl">if true, roll back the transaction and raise an exception if another process or service has modified the database row since the DataSet was filled.</param>
		internal static void Delete( DSWorkflow.AWorkItem dr, string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			//
			// Assert that we have a connection
			//
			BxAssert.ArgNotNull( conn, "conn" );
			//
			// Assert that we got called with a data row
			//
			BxAssert.ArgNotNull( dr, "data row" );

			// The delete runs on the caller's transaction, so it can be undone together with the
			// caller's other work.
			SqlCommand sqlCmd = DataObjectUtility.CreateCommand( conn, tx, CommandType.StoredProcedure);
			sqlCmd.CommandText = "WF_SPXBMDelA_WorkItem";
			SqlParameter sp = null;
			// The key is read from the Original version, which is still readable after the row has
			// been marked deleted in the DataSet.
			sp =  DataObjectUtility.AddParameter( sqlCmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original] );
			// C_UID comes from the argument, not from the row.
			sp =  DataObjectUtility.AddParameter( sqlCmd, "@C_UID", SqlDbType.VarChar, 100, C_UID );
			// The timestamp is chosen by the same rule as in Update: the row's original timestamp
			// when the check is on, otherwise MaximumTimeStamp.
			if (useOptimisticConcurrencyControl)
				sp =  DataObjectUtility.AddTimeStampParameter( sqlCmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns[ "C_TSTAMP"], DataRowVersion.Original);
			else
				sp =  DataObjectUtility.AddParameter( sqlCmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
			if ( conn.State != ConnectionState.Open )
				conn.Open();
			sqlCmd.ExecuteNonQuery();
		}
	} // End of AWorkItemDO  Class definition
} // End of namespace
