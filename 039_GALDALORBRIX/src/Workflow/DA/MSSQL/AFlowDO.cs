/*
 * Writes workflow flow rows, each linking a predecessor to a successor with a dependency type and
 * start and finish flags, to SQL Server through three stored procedures: insert, update and
 * delete. Each method checks its arguments, builds a stored-procedure command on the caller's
 * connection and transaction through DataObjectUtility, and fills typed parameters from the row.
 * It then opens the connection if it is closed and runs the command. The Update and Delete
 * overloads without a flag use optimistic concurrency. The caller owns the connection and
 * transaction; none of these methods closes the connection.
 */
namespace GALDALOR.BRIX.Workflow.DA.MSSQL
{
	using System;
	using System.Data;
	using System.Data.SqlClient;

	using GALDALOR.BRIX.Basis;
	using GALDALOR.BRIX.Security;
	using GALDALOR.BRIX.Workflow;
	using DSWorkflow = GALDALOR.BRIX.Workflow.DSWorkflow;

	internal class AFlowDO
	{
		internal static void Insert(DSWorkflow.AFlow dr, SqlConnection conn, SqlTransaction tx)
		{
			BxAssert.ArgNotNull(conn, "connection");
			BxAssert.ArgNotNull(dr, "data row");
			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "WF_SPXBMInsA_Flow";
				
			SqlParameter prm = null;

			// C_OID is the only parameter declared InputOutput, so the procedure can write a value
			// back into it after execution.
			prm = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			prm.Direction = ParameterDirection.InputOutput;

			prm = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			prm = DataObjectUtility.AddParameter(cmd, "@mDescription", SqlDbType.NVarChar, 2047, dr.mDescription);
			prm = DataObjectUtility.AddParameter(cmd, "@mDependencyType", SqlDbType.Int, 0, dr.mDependencyType);
			prm = DataObjectUtility.AddParameter(cmd, "@mDefaultSucessor", SqlDbType.Bit, 0, dr.mDefaultSucessor);
			prm = DataObjectUtility.AddParameter(cmd, "@mSuccessorCanStart", SqlDbType.Bit, 0, dr.mSuccessorCanStart);
			prm = DataObjectUtility.AddParameter(cmd, "@mSuccessorCanFinish", SqlDbType.Bit, 0, dr.mSuccessorCanFinish);
			prm = DataObjectUtility.AddParameter(cmd, "@mLastChangedTime", SqlDbType.DateTime, 0, dr.mLastChangedTime);
			prm = DataObjectUtility.AddParameter(cmd, "@rPredecessor", SqlDbType.UniqueIdentifier, 0, dr.rPredecessor);
			prm = DataObjectUtility.AddParameter(cmd, "@rSuccessor", SqlDbType.UniqueIdentifier, 0, dr.rSuccessor);

			// The connection is opened only when it is not already open, so a caller that opened
			// it for its transaction keeps using that same connection.
			if (conn.State != ConnectionState.Open) conn.Open();
			cmd.ExecuteNonQuery();
		}

		internal static void Update(DSWorkflow.AFlow dr, SqlConnection conn, SqlTransaction tx)
		{
			// Defaults to optimistic concurrency by passing true.
			Update(dr, conn, tx, true);
		}
		internal static void Update(DSWorkflow.AFlow dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");
			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "WF_SPXBMUpdA_Flow";
	
			SqlParameter prm = null;
			bool bDataChanged = false;

			prm = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			prm = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			
			// With concurrency on, the row's original timestamp is sent so the procedure can
			// compare it with the stored one. With it off, MaximumTimeStamp is sent instead.
			if (useOptimisticConcurrencyControl)
				prm = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				prm = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
			
			// Each column goes through AddUpdateParameter, and any non-null result marks the row
			// as changed. C_OID, C_UID and the timestamp are always added but never count as a
			// change.
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mDescription", "@UPD_mDescription", SqlDbType.NVarChar, 2047, dr, dr.Table.Columns["mDescription"]) != null)
				bDataChanged = true;
			
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mDependencyType", "@UPD_mDependencyType", SqlDbType.Int, 0, dr, dr.Table.Columns["mDependencyType"]) != null)
				bDataChanged = true;
			
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mDefaultSucessor", "@UPD_mDefaultSucessor", SqlDbType.Bit, 0, dr, dr.Table.Columns["mDefaultSucessor"]) != null)
				bDataChanged = true;
			
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mSuccessorCanStart", "@UPD_mSuccessorCanStart", SqlDbType.Bit, 0, dr, dr.Table.Columns["mSuccessorCanStart"]) != null)
				bDataChanged = true;
			
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mSuccessorCanFinish", "@UPD_mSuccessorCanFinish", SqlDbType.Bit, 0, dr, dr.Table.Columns["mSuccessorCanFinish"]) != null)
				bDataChanged = true;
			
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mLastChangedTime", "@UPD_mLastChangedTime", SqlDbType.DateTime, 0, dr, dr.Table.Columns["mLastChangedTime"]) != null)
				bDataChanged = true;
			
			if (DataObjectUtility.AddUpdateParameter(cmd, "@rPredecessor", "@UPD_rPredecessor", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rPredecessor"]) != null)
				bDataChanged = true;
			
			if (DataObjectUtility.AddUpdateParameter(cmd, "@rSuccessor", "@UPD_rSuccessor", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rSuccessor"]) != null)
				bDataChanged = true;
			

			if (conn.State != ConnectionState.Open) conn.Open();
			// If no column reported a change, the connection is still opened but the command is
			// not run, so an unchanged row causes no database call.
			if (bDataChanged) cmd.ExecuteNonQuery();
		}


		internal static void Delete(DSWorkflow.AFlow dr, string C_UID, SqlConnection conn, SqlTransaction tx)
		{
			// Defaults to optimistic concurrency by passing true.
			Delete(dr, C_UID, conn, tx, true);
		}
		internal static void Delete(DSWorkflow.AFlow dr, string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");
			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "WF_SPXBMDelA_Flow";
	
			SqlParameter prm = null;

			// The key is read from the Original version because a DataRow marked deleted cannot be
			// read through its Current version.
			prm = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);
			// C_UID comes from the argument, not from the row.
			prm = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, C_UID);
			
			// The timestamp is chosen the same way as in Update: the row's original timestamp when
			// concurrency is on, otherwise MaximumTimeStamp.
			if (useOptimisticConcurrencyControl)
				prm = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				prm = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
			

			if (conn.State != ConnectionState.Open) conn.Open();
			cmd.ExecuteNonQuery();
		}


	}
	 
}
