/*
 * Writes one activity row of the workflow typed data set to SQL Server through three stored
 * procedures: one to insert, one to update and one to delete. Each method takes the row, a
 * connection and a transaction, and builds a stored-procedure command through DataObjectUtility.
 * It then opens the connection only if it is not already open, and never closes it. Insert sends
 * every column. Update sends the key, a timestamp and one update parameter per column, and skips
 * execution when the helper returns no parameter at all. Delete identifies the row by its original
 * key and timestamp, and the shorter overloads turn timestamp checking on.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;

using GALDALOR.BRIX.Workflow.DA;

namespace GALDALOR.BRIX.Workflow.DA.MSSQL
{
	#region CActivity

	/// <summary>
	/// Holds no state; every member is static and works only on its arguments, so calls can come in
	/// any order, and several calls are tied together only by the transaction the caller passes in.
	/// </summary>
	internal class CActivityDO
	{
		#region Insert

		/// <summary>
		/// Inserts one activity by passing each column of the current row to WF_SPXBMInsC_Activity.
		/// Both argument checks run before any command is built, and tx is handed to CreateCommand
		/// together with the connection.
		/// </summary>
		internal static void Insert(DSWorkflow.CActivity dr, SqlConnection conn, SqlTransaction tx)
		{
			BxAssert.ArgNotNull(conn, "connection");
			BxAssert.ArgNotNull(dr, "data row");

			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx , CommandType.StoredProcedure);
			cmd.CommandText = "WF_SPXBMInsC_Activity";

			SqlParameter pa	= null;

    		// The object id is declared InputOutput, so the procedure receives dr.C_OID and can
    		// also write a value back into this parameter.
    		pa = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
    		pa.Direction = System.Data.ParameterDirection.InputOutput;
    		
    		pa = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
    		pa = DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.NVarChar, 36, dr.mAlias);
    		pa = DataObjectUtility.AddParameter(cmd, "@mName", SqlDbType.NVarChar, 127, dr.mName);
    		// Sizes follow the column types: 0 for types with no set length here (NText, Int, Bit,
    		// UniqueIdentifier, DateTime), and the declared character length for VarChar and
    		// NVarChar columns, for example 36 for mAlias and 998 for the condition configs.
    		pa = DataObjectUtility.AddParameter(cmd, "@mComment", SqlDbType.NText, 0, dr.mComment);
    		pa = DataObjectUtility.AddParameter(cmd, "@mLongName", SqlDbType.NVarChar, 127, dr.mLongName);
    		pa = DataObjectUtility.AddParameter(cmd, "@mStatus", SqlDbType.NVarChar, 127, dr.mStatus);
    		pa = DataObjectUtility.AddParameter(cmd, "@mIcon", SqlDbType.VarChar, 255, dr.mIcon);
    		pa = DataObjectUtility.AddParameter(cmd, "@mOrder", SqlDbType.Int, 0, dr.mOrder);
    		pa = DataObjectUtility.AddParameter(cmd, "@mIsMandatory", SqlDbType.Bit, 0, dr.mIsMandatory);
    		pa = DataObjectUtility.AddParameter(cmd, "@mEnforceExclExec", SqlDbType.Bit, 0, dr.mEnforceExclExec);
    		pa = DataObjectUtility.AddParameter(cmd, "@mCanReExecute", SqlDbType.Bit, 0, dr.mCanReExecute);
    		pa = DataObjectUtility.AddParameter(cmd, "@mCanAutoComplete", SqlDbType.Bit, 0, dr.mCanAutoComplete);
    		pa = DataObjectUtility.AddParameter(cmd, "@mCanHaveWorkItem", SqlDbType.Bit, 0, dr.mCanHaveWorkItem);
    		pa = DataObjectUtility.AddParameter(cmd, "@mCLRType", SqlDbType.VarChar, 255, dr.mCLRType);
    		pa = DataObjectUtility.AddParameter(cmd, "@mConfig", SqlDbType.NText, 0, dr.mConfig);
    		pa = DataObjectUtility.AddParameter(cmd, "@mHelpCLRType", SqlDbType.VarChar, 255, dr.mHelpCLRType);
    		pa = DataObjectUtility.AddParameter(cmd, "@mWebTool", SqlDbType.VarChar, 255, dr.mWebTool);
    		pa = DataObjectUtility.AddParameter(cmd, "@mWebConfig", SqlDbType.NText, 0, dr.mWebConfig);
    		pa = DataObjectUtility.AddParameter(cmd, "@mWebHelpTool", SqlDbType.VarChar, 255, dr.mWebHelpTool);
    		pa = DataObjectUtility.AddParameter(cmd, "@mPreConditionCLRType", SqlDbType.VarChar, 255, dr.mPreConditionCLRType);
    		pa = DataObjectUtility.AddParameter(cmd, "@mPreConditionConfig", SqlDbType.NVarChar, 998, dr.mPreConditionConfig);
    		pa = DataObjectUtility.AddParameter(cmd, "@mPostConditionCLRType", SqlDbType.VarChar, 255, dr.mPostConditionCLRType);
    		pa = DataObjectUtility.AddParameter(cmd, "@mPostConditionConfig", SqlDbType.NVarChar, 998, dr.mPostConditionConfig);
    		pa = DataObjectUtility.AddParameter(cmd, "@mInTransitionType", SqlDbType.Int, 0, dr.mInTransitionType);
    		pa = DataObjectUtility.AddParameter(cmd, "@mOutTransitionType", SqlDbType.Int, 0, dr.mOutTransitionType);
    		pa = DataObjectUtility.AddParameter(cmd, "@mOutTransitionRule", SqlDbType.Int, 0, dr.mOutTransitionRule);
    		pa = DataObjectUtility.AddParameter(cmd, "@mExecuteAccessServiceId", SqlDbType.NVarChar, 127, dr.mExecuteAccessServiceId);
    		pa = DataObjectUtility.AddParameter(cmd, "@mExecutionState", SqlDbType.Int, 0, dr.mExecutionState);
    		pa = DataObjectUtility.AddParameter(cmd, "@mResponsibleName", SqlDbType.NVarChar, 130, dr.mResponsibleName);
    		pa = DataObjectUtility.AddParameter(cmd, "@mResponsibleUnitName", SqlDbType.NVarChar, 255, dr.mResponsibleUnitName);
    		pa = DataObjectUtility.AddParameter(cmd, "@mResponsibleUnitId", SqlDbType.NVarChar, 20, dr.mResponsibleUnitId);
    		pa = DataObjectUtility.AddParameter(cmd, "@mResponsibleId", SqlDbType.NVarChar, 20, dr.mResponsibleId);
    		pa = DataObjectUtility.AddParameter(cmd, "@mUnavNoAccess", SqlDbType.Bit, 0, dr.mUnavNoAccess);
    		pa = DataObjectUtility.AddParameter(cmd, "@mUnavOffline", SqlDbType.Bit, 0, dr.mUnavOffline);
    		pa = DataObjectUtility.AddParameter(cmd, "@rProjectInfo", SqlDbType.UniqueIdentifier, 0, dr.rProjectInfo);
    		
    		// The nullable columns are checked with their Is...Null method before their typed
    		// property is read, so a null column is sent as a null parameter value instead of
    		// being read through the property.
    		if (dr.IsmRootOIDNull())
				pa = DataObjectUtility.AddParameter(cmd, "@mRootOID", SqlDbType.UniqueIdentifier, 0, null);
			else
				pa = DataObjectUtility.AddParameter(cmd, "@mRootOID", SqlDbType.UniqueIdentifier, 0, dr.mRootOID);
    					
    		if (dr.IsmOfflineIdNull())
				pa = DataObjectUtility.AddParameter(cmd, "@mOfflineId", SqlDbType.UniqueIdentifier, 0, null);
			else
				pa = DataObjectUtility.AddParameter(cmd, "@mOfflineId", SqlDbType.UniqueIdentifier, 0, dr.mOfflineId);
    					
    		if (dr.IsmDueDateNull())
				pa = DataObjectUtility.AddParameter(cmd, "@mDueDate", SqlDbType.DateTime, 0, null);
			else
				pa = DataObjectUtility.AddParameter(cmd, "@mDueDate", SqlDbType.DateTime, 0, dr.mDueDate);
    					
    		if (dr.IsmLastCompletedTimeNull())
				pa = DataObjectUtility.AddParameter(cmd, "@mLastCompletedTime", SqlDbType.DateTime, 0, null);
			else
				pa = DataObjectUtility.AddParameter(cmd, "@mLastCompletedTime", SqlDbType.DateTime, 0, dr.mLastCompletedTime);
			
			// The default role follows the same null-check pattern as the other optional ids and
			// dates above.
			if (dr.IsrDefaultRoleNull())
				pa = DataObjectUtility.AddParameter(cmd, "@rDefaultRole", SqlDbType.UniqueIdentifier, 0, null);
			else
				pa = DataObjectUtility.AddParameter(cmd, "@rDefaultRole", SqlDbType.UniqueIdentifier, 0, dr.rDefaultRole);
				
			// Opening an already open SqlConnection throws, so Open is called only when the state
			// is not Open. The connection stays open afterwards, and closing it is left to the
			// caller.
			if (conn.State != System.Data.ConnectionState.Open)
				conn.Open();
			
			// The affected-row count is discarded, and any SqlException raised by the procedure
			// propagates to the caller, because there is no try/catch here.
			cmd.ExecuteNonQuery();		
			
		}
		
		#endregion
		
		#region Update
		
		/// <summary>
		/// Defaults to optimistic concurrency, so the row's original timestamp is sent with the
		/// update.
		/// </summary>
		internal static void Update(DSWorkflow.CActivity dr, SqlConnection conn, SqlTransaction tx)
		{
			CActivityDO.Update(dr, conn, tx, true);
		}

		internal static void Update(DSWorkflow.CActivity dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");

			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx , CommandType.StoredProcedure);
			cmd.CommandText = "WF_SPXBMUpdC_Activity";

			SqlParameter pa	= null;
			
			bool needToCallSp = false;			

			// Add old parameters
		
    		pa = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
    		// The key is taken from the row's current values here, whereas Delete reads C_OID from
    		// the original version.
    		pa = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
    		// With checking on, the timestamp comes from the Original version of C_TSTAMP, the
    		// value the row held when it was loaded or last accepted. With checking off,
    		// DataObjectUtility.MaximumTimeStamp is sent in its place. Size 8 matches SQL Server's
    		// 8-byte rowversion.
    		if (useOptimisticConcurrencyControl)
				pa = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, 
						dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				pa = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, 
						DataObjectUtility.MaximumTimeStamp);

    		// Add params for new values

    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mAlias", "@UPD_mAlias", SqlDbType.NVarChar, 36, dr, dr.Table.Columns["mAlias"]);
    		// The flag is only ever set and never reset, so a single non-null result from any of
    		// the column calls is enough to make the procedure run.
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mName", "@UPD_mName", SqlDbType.NVarChar, 127, dr, dr.Table.Columns["mName"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mComment", "@UPD_mComment", SqlDbType.NText, 0, dr, dr.Table.Columns["mComment"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mLongName", "@UPD_mLongName", SqlDbType.NVarChar, 127, dr, dr.Table.Columns["mLongName"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mStatus", "@UPD_mStatus", SqlDbType.NVarChar, 127, dr, dr.Table.Columns["mStatus"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mIcon", "@UPD_mIcon", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mIcon"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mOrder", "@UPD_mOrder", SqlDbType.Int, 0, dr, dr.Table.Columns["mOrder"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mIsMandatory", "@UPD_mIsMandatory", SqlDbType.Bit, 0, dr, dr.Table.Columns["mIsMandatory"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mEnforceExclExec", "@UPD_mEnforceExclExec", SqlDbType.Bit, 0, dr, dr.Table.Columns["mEnforceExclExec"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mCanReExecute", "@UPD_mCanReExecute", SqlDbType.Bit, 0, dr, dr.Table.Columns["mCanReExecute"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mCanAutoComplete", "@UPD_mCanAutoComplete", SqlDbType.Bit, 0, dr, dr.Table.Columns["mCanAutoComplete"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mCanHaveWorkItem", "@UPD_mCanHaveWorkItem", SqlDbType.Bit, 0, dr, dr.Table.Columns["mCanHaveWorkItem"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mCLRType", "@UPD_mCLRType", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mCLRType"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mConfig", "@UPD_mConfig", SqlDbType.NText, 0, dr, dr.Table.Columns["mConfig"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mHelpCLRType", "@UPD_mHelpCLRType", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mHelpCLRType"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mWebTool", "@UPD_mWebTool", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mWebTool"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mWebConfig", "@UPD_mWebConfig", SqlDbType.NText, 0, dr, dr.Table.Columns["mWebConfig"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mWebHelpTool", "@UPD_mWebHelpTool", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mWebHelpTool"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mPreConditionCLRType", "@UPD_mPreConditionCLRType", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mPreConditionCLRType"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mPreConditionConfig", "@UPD_mPreConditionConfig", SqlDbType.NVarChar, 998, dr, dr.Table.Columns["mPreConditionConfig"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mPostConditionCLRType", "@UPD_mPostConditionCLRType", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mPostConditionCLRType"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mPostConditionConfig", "@UPD_mPostConditionConfig", SqlDbType.NVarChar, 998, dr, dr.Table.Columns["mPostConditionConfig"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mInTransitionType", "@UPD_mInTransitionType", SqlDbType.Int, 0, dr, dr.Table.Columns["mInTransitionType"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mOutTransitionType", "@UPD_mOutTransitionType", SqlDbType.Int, 0, dr, dr.Table.Columns["mOutTransitionType"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mOutTransitionRule", "@UPD_mOutTransitionRule", SqlDbType.Int, 0, dr, dr.Table.Columns["mOutTransitionRule"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mExecuteAccessServiceId", "@UPD_mExecuteAccessServiceId", SqlDbType.NVarChar, 127, dr, dr.Table.Columns["mExecuteAccessServiceId"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		// Unlike Insert, the nullable ids and dates go through the same helper as every other
    		// column, with no Is...Null check in this method.
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mRootOID", "@UPD_mRootOID", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["mRootOID"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mOfflineId", "@UPD_mOfflineId", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["mOfflineId"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mExecutionState", "@UPD_mExecutionState", SqlDbType.Int, 0, dr, dr.Table.Columns["mExecutionState"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mResponsibleName", "@UPD_mResponsibleName", SqlDbType.NVarChar, 130, dr, dr.Table.Columns["mResponsibleName"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mResponsibleUnitName", "@UPD_mResponsibleUnitName", SqlDbType.NVarChar, 255, dr, dr.Table.Columns["mResponsibleUnitName"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mResponsibleUnitId", "@UPD_mResponsibleUnitId", SqlDbType.NVarChar, 20, dr, dr.Table.Columns["mResponsibleUnitId"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mResponsibleId", "@UPD_mResponsibleId", SqlDbType.NVarChar, 20, dr, dr.Table.Columns["mResponsibleId"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mDueDate", "@UPD_mDueDate", SqlDbType.DateTime, 0, dr, dr.Table.Columns["mDueDate"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mLastCompletedTime", "@UPD_mLastCompletedTime", SqlDbType.DateTime, 0, dr, dr.Table.Columns["mLastCompletedTime"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mUnavNoAccess", "@UPD_mUnavNoAccess", SqlDbType.Bit, 0, dr, dr.Table.Columns["mUnavNoAccess"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@mUnavOffline", "@UPD_mUnavOffline", SqlDbType.Bit, 0, dr, dr.Table.Columns["mUnavOffline"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@rProjectInfo", "@UPD_rProjectInfo", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rProjectInfo"]);
    		if (pa != null)
    			needToCallSp = true;
    					
    		// SqlClient binds stored-procedure parameters by name, so adding them in a different
    		// order than Insert does not change which value reaches which procedure parameter.
    		pa = DataObjectUtility.AddUpdateParameter(cmd, "@rDefaultRole", "@UPD_rDefaultRole", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rDefaultRole"]);
			if (pa != null)
				needToCallSp = true;

			// The connection is opened even when nothing will be executed, so a caller still sees
			// it open after a call that changed nothing.
			if (conn.State != System.Data.ConnectionState.Open)
				conn.Open();

			// When no update parameter was added, no command is sent and the timestamp is never
			// compared, so the method returns without error and without a database round trip.
			if (needToCallSp)
				cmd.ExecuteNonQuery();		
		}
		#endregion
		
		#region Delete
		
		/// <summary>
		/// Defaults to optimistic concurrency, like the two-argument Update.
		/// </summary>
		internal static void Delete(DSWorkflow.CActivity dr, string C_UID, SqlConnection conn, SqlTransaction tx)
		{
			CActivityDO.Delete(dr, C_UID, conn, tx, true);
		}
		
		/// <summary>
		/// Deletes one activity identified by its original C_OID, the caller-supplied C_UID and the
		/// C_TSTAMP chosen by the concurrency flag.
		/// </summary>
		internal static void Delete(DSWorkflow.CActivity dr, string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");

			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx , CommandType.StoredProcedure);
			cmd.CommandText = "WF_SPXBMDelC_Activity";

			SqlParameter pa	= null;
			
			// The Original version is read because a DataRow marked Deleted has no Current
			// version, and reading its current values would throw DeletedRowInaccessibleException.
			pa = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);
    		// C_UID comes from the argument, not from the row.
    		pa = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, C_UID);
    		// Uses the same timestamp choice as Update: the original row timestamp with checking
    		// on, DataObjectUtility.MaximumTimeStamp with it off.
    		if (useOptimisticConcurrencyControl)
				pa = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, 
						dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				pa = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, 
						DataObjectUtility.MaximumTimeStamp);
			
			if (conn.State != System.Data.ConnectionState.Open)
		 		conn.Open();
			
			// The procedure always runs here, and the number of rows it affected is not examined
			// by this method.
			cmd.ExecuteNonQuery();		
			
		}
		
		#endregion
	}

	#endregion
}
