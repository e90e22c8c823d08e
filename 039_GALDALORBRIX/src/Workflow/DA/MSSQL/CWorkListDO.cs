using System;
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Workflow;
using GALDALOR.BRIX.Workflow.DA.MSSQL;

	/// <summary>
	/// Class:  	CWorkList
	/// Generated from DBRoot CWorkList
	/// Description: Business Object
	/// </summary>
namespace GALDALOR.BRIX.Workflow.DA.MSSQL {
	/// <summary>
	/// Data access for work list rows, built the same way as for work items: stored procedure calls
	/// on the caller's connection and transaction.
	/// </summary>
	internal class CWorkListDO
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
		internal static void Insert( DSWorkflow.CWorkList dr, SqlConnection conn, SqlTransaction tx)
        {
			//
			// Assert that we have a connection
			//
			BxAssert.ArgNotNull( conn, "connection" );
			//
			// Assert that we got called with a data row
			//
			BxAssert.ArgNotNull( dr, "data row" );

			// The insert is bound to the caller's transaction so it is committed or rolled back
			// with the rest of the caller's work.
			SqlCommand sqlCmd = DataObjectUtility.CreateCommand( conn, tx, CommandType.StoredProcedure );
			sqlCmd.CommandText = "WF_SPXBMInsC_WorkList";
			SqlParameter sp = null;
			// C_OID goes in and comes back out of the insert procedure. Its direction must stay in
			// step with the procedure.
			sp =  DataObjectUtility.AddParameter( sqlCmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID );
			sp.Direction = ParameterDirection.InputOutput;
			SqlParameter spOid = sp;
			sp =  DataObjectUtility.AddParameter( sqlCmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID );
			// The lengths 130 and 20 must match the procedure's declarations for mResponsibleName
			// and mResponsibleId.
			sp =  DataObjectUtility.AddParameter( sqlCmd, "@mResponsibleName", SqlDbType.NVarChar, 130, dr.mResponsibleName );
			sp =  DataObjectUtility.AddParameter( sqlCmd, "@mResponsibleId", SqlDbType.NVarChar, 20, dr.mResponsibleId );
			// An already open connection is left as it is. A closed one is opened here.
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
		internal static void Update( DSWorkflow.CWorkList dr, SqlConnection conn, SqlTransaction tx)
		{
			// This overload always uses the timestamp check.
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
		internal static void Update( DSWorkflow.CWorkList dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			//
			// Assert that we have a connection
			//
			BxAssert.ArgNotNull( conn, "conn" );
			//
			// Assert that we got called with a data row
			//
			BxAssert.ArgNotNull( dr, "data row" );

			// The update is sent on the caller's transaction, as in the other methods.
			SqlCommand sqlCmd = DataObjectUtility.CreateCommand( conn, tx, CommandType.StoredProcedure);
			sqlCmd.CommandText = "WF_SPXBMUpdC_WorkList";
			SqlParameter sp = null;
			// The procedure runs only if one of the two responsible fields sets this flag.
			bool bNeedToFireProc = false;
			// The key fields are always sent so the procedure can locate the row.
			sp =  DataObjectUtility.AddParameter( sqlCmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			sp =  DataObjectUtility.AddParameter( sqlCmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			// The original timestamp is sent when the check is on, so a row changed by someone
			// else since the fill is caught. Otherwise MaximumTimeStamp is sent.
			if (useOptimisticConcurrencyControl)
				sp =  DataObjectUtility.AddTimeStampParameter( sqlCmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns[ "C_TSTAMP"], DataRowVersion.Original);
			else
				sp =  DataObjectUtility.AddParameter( sqlCmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
			// A non-null result means an update parameter pair was added for this column, which
			// sets the fire flag.
			if ( DataObjectUtility.AddUpdateParameter( sqlCmd, "@mResponsibleName", "@UPD_mResponsibleName", SqlDbType.NVarChar, 130, dr, dr.Table.Columns[ "mResponsibleName"]) != null )
				bNeedToFireProc = true;
			// If neither this column nor the previous one adds a parameter, the update is skipped
			// entirely.
			if ( DataObjectUtility.AddUpdateParameter( sqlCmd, "@mResponsibleId", "@UPD_mResponsibleId", SqlDbType.NVarChar, 20, dr, dr.Table.Columns[ "mResponsibleId"]) != null )
				bNeedToFireProc = true;
			// The connection is opened even if the update is skipped below.
			if ( conn.State != ConnectionState.Open )
				conn.Open();
			// No call is made for an unchanged row, so an unchanged row never triggers a timestamp
			// conflict.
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
		internal static void Delete( DSWorkflow.CWorkList dr, string C_UID, SqlConnection conn, SqlTransaction tx)
		{
			// This overload always uses the timestamp check.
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
		internal static void Delete( DSWorkflow.CWorkList dr, string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			//
			// Assert that we have a connection
			//
			BxAssert.ArgNotNull( conn, "conn" );
			//
			// Assert that we got called with a data row
			//
			BxAssert.ArgNotNull( dr, "data row" );

			// The delete joins the caller's transaction.
			SqlCommand sqlCmd = DataObjectUtility.CreateCommand( conn, tx, CommandType.StoredProcedure);
			sqlCmd.CommandText = "WF_SPXBMDelC_WorkList";
			SqlParameter sp = null;
			// The Original version is used because a row marked deleted in the DataSet has only
			// that version available.
			sp =  DataObjectUtility.AddParameter( sqlCmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original] );
			sp =  DataObjectUtility.AddParameter( sqlCmd, "@C_UID", SqlDbType.VarChar, 100, C_UID );
			// The same timestamp rule as in Update applies here.
			if (useOptimisticConcurrencyControl)
				sp =  DataObjectUtility.AddTimeStampParameter( sqlCmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns[ "C_TSTAMP"], DataRowVersion.Original);
			else
				sp =  DataObjectUtility.AddParameter( sqlCmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
			// The connection is opened only if it is not already open.
			if ( conn.State != ConnectionState.Open )
				conn.Open();
			sqlCmd.ExecuteNonQuery();
		}
	} // End of CWorkListDO  Class definition
} // End of namespace
