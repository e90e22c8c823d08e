/*
 * Persists one typed project-info row to SQL Server through three stored procedures: one for
 * insert, one for update and one for delete. Each method checks its arguments, builds a
 * stored-procedure command on the caller's connection and transaction through DataObjectUtility,
 * binds the row's columns as parameters, opens the connection if needed and executes. Update and
 * Delete each have a short overload that turns optimistic concurrency on, sending the row's
 * original timestamp. Their long overloads let the caller send a maximum timestamp instead. No
 * method closes the connection or commits the transaction, so both stay with the caller.
 */
namespace GALDALOR.BRIX.Workflow.DA.MSSQL {
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using GALDALOR.BRIX.Basis;

	/// <summary>
	/// Holds no state; every member is static and works only on the row, connection and transaction
	/// passed in.
	/// </summary>
	internal class CProjectInfoDO {

		#region " Public Methods "

		// WF_SPXBMInsC_ProjectInfo
		internal static void Insert(DSWorkflow.CProjectInfo dr
			, SqlConnection conn
			, SqlTransaction tx) {

			// Only the connection and the row are checked; the transaction goes to CreateCommand
			// as given.
			BxAssert.ArgNotNull(conn, "connection");
			BxAssert.ArgNotNull(dr, "data row");

			// The command is bound to the supplied transaction, so the insert takes part in
			// whatever unit of work the caller has open.
			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);

			cmd.CommandText = "WF_SPXBMInsC_ProjectInfo";

			SqlParameter p = null;

			// The object id is the only parameter marked input-output, so the procedure can write
			// a value back into it. That value stays on the command's parameter; this method does
			// not copy it into the row.
			p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			p.Direction = ParameterDirection.InputOutput;

			// Each call passes the parameter name, the SQL type, a size and the row value. String
			// columns pass their length, for example 80 for mId. Fixed-width types such as Int,
			// Bit, UniqueIdentifier and DateTime pass 0.
			p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			p = DataObjectUtility.AddParameter(cmd, "@mId", SqlDbType.NVarChar, 80, dr.mId);
			p = DataObjectUtility.AddParameter(cmd, "@mName", SqlDbType.NVarChar, 127, dr.mName);
			p = DataObjectUtility.AddParameter(cmd, "@mResponsibleId", SqlDbType.NVarChar, 20, dr.mResponsibleId);
			p = DataObjectUtility.AddParameter(cmd, "@mResponsibleName", SqlDbType.NVarChar, 130, dr.mResponsibleName);
			p = DataObjectUtility.AddParameter(cmd, "@mResponsibleUnitId", SqlDbType.NVarChar, 20, dr.mResponsibleUnitId);
			p = DataObjectUtility.AddParameter(cmd, "@mResponsibleUnitName", SqlDbType.NVarChar, 255, dr.mResponsibleUnitName);
			p = DataObjectUtility.AddParameter(cmd, "@mExecutionState", SqlDbType.Int, 0, dr.mExecutionState);
			p = DataObjectUtility.AddParameter(cmd, "@mRootActivityOID", SqlDbType.UniqueIdentifier, 0, dr.mRootActivityOID);
			p = DataObjectUtility.AddParameter(cmd, "@mTargetName", SqlDbType.NVarChar, 127, dr.mTargetName);
			p = DataObjectUtility.AddParameter(cmd, "@mTargetId", SqlDbType.NVarChar, 80, dr.mTargetId);
			p = DataObjectUtility.AddParameter(cmd, "@mTargetOID", SqlDbType.UniqueIdentifier, 0, dr.mTargetOID);
            p = DataObjectUtility.AddParameter(cmd, "@mExternalOID", SqlDbType.UniqueIdentifier, 0, dr.mExternalOID);
			p = DataObjectUtility.AddParameter(cmd, "@mOrderId", SqlDbType.NVarChar, 80, dr.mOrderId);

            p = DataObjectUtility.AddParameter(cmd, "@mCustomerName", SqlDbType.NVarChar, 127, dr.mCustomerName);
			p = DataObjectUtility.AddParameter(cmd, "@mCustomerId", SqlDbType.NVarChar, 127, dr.mCustomerId);
			p = DataObjectUtility.AddParameter(cmd, "@mLocation", SqlDbType.NVarChar, 255, dr.mLocation);
			// NText columns also pass size 0, as the fixed-width types do.
			p = DataObjectUtility.AddParameter(cmd, "@mDescription", SqlDbType.NText, 0, dr.mDescription);
			p = DataObjectUtility.AddParameter(cmd, "@mNote", SqlDbType.NText, 0, dr.mNote);
			p = DataObjectUtility.AddParameter(cmd, "@mStatus", SqlDbType.NVarChar, 255, dr.mStatus);
			p = DataObjectUtility.AddParameter(cmd, "@mTemplateServiceId", SqlDbType.NVarChar, 127, dr.mTemplateServiceId);
			p = DataObjectUtility.AddParameter(cmd, "@mBehaviourCLRType", SqlDbType.VarChar, 255, dr.mBehaviourCLRType);
			p = DataObjectUtility.AddParameter(cmd, "@mClientBehaviourCLRType", SqlDbType.VarChar, 255, dr.mClientBehaviourCLRType);
			p = DataObjectUtility.AddParameter(cmd, "@mViewerCLRType", SqlDbType.VarChar, 255, dr.mViewerCLRType);
			p = DataObjectUtility.AddParameter(cmd, "@mViewerConfig", SqlDbType.NVarChar, 1024, dr.mViewerConfig);
			p = DataObjectUtility.AddParameter(cmd, "@mTemplateName", SqlDbType.NVarChar, 127, dr.mTemplateName);
			p = DataObjectUtility.AddParameter(cmd, "@mTemplateVersion", SqlDbType.VarChar, 20, dr.mTemplateVersion);
			p = DataObjectUtility.AddParameter(cmd, "@mTemplateActive", SqlDbType.Bit, 0, dr.mTemplateActive);
			p = DataObjectUtility.AddParameter(cmd, "@mTemplateCategory", SqlDbType.NVarChar, 200, dr.mTemplateCategory);
			p = DataObjectUtility.AddParameter(cmd, "@mIcon", SqlDbType.VarChar, 255, dr.mIcon);
			p = DataObjectUtility.AddParameter(cmd, "@mOfflineIcon", SqlDbType.VarChar, 255, dr.mOfflineIcon);
			p = DataObjectUtility.AddParameter(cmd, "@mIsTemplate", SqlDbType.Bit, 0, dr.mIsTemplate);
			p = DataObjectUtility.AddParameter(cmd, "@mCreatedDate", SqlDbType.DateTime, 0, dr.mCreatedDate);
			p = DataObjectUtility.AddParameter(cmd, "@mOnHold", SqlDbType.Bit, 0, dr.mOnHold);
			p = DataObjectUtility.AddParameter(cmd, "@mOnHoldNote", SqlDbType.NText, 0, dr.mOnHoldNote);
			p = DataObjectUtility.AddParameter(cmd, "@mSentFromId", SqlDbType.NVarChar, 20, dr.mSentFromId);
			p = DataObjectUtility.AddParameter(cmd, "@mSentFromName", SqlDbType.NVarChar, 130, dr.mSentFromName);

			// A typed DataRow property throws when it is read while its column holds DBNull. So
			// each of these five nullable columns is first tested with its IsXxxNull method, and
			// null is bound without reading the property. For example, a row with no start date
			// yet takes the first branch for mStartDate.
			if (dr.IsmOfflineIdNull())
				p = DataObjectUtility.AddParameter(cmd, "@mOfflineId", SqlDbType.UniqueIdentifier, 0, null);
			else
				p = DataObjectUtility.AddParameter(cmd, "@mOfflineId", SqlDbType.UniqueIdentifier, 0, dr.mOfflineId);

			if (dr.IsmStartDateNull())
				p = DataObjectUtility.AddParameter(cmd, "@mStartDate", SqlDbType.DateTime, 0, null);
			else
				p = DataObjectUtility.AddParameter(cmd, "@mStartDate", SqlDbType.DateTime, 0, dr.mStartDate);

			if (dr.IsmCompletionDateNull())
				p = DataObjectUtility.AddParameter(cmd, "@mCompletionDate", SqlDbType.DateTime, 0, null);
			else
				p = DataObjectUtility.AddParameter(cmd, "@mCompletionDate", SqlDbType.DateTime, 0, dr.mCompletionDate);

			if (dr.IsmVerificationDateNull())
				p = DataObjectUtility.AddParameter(cmd, "@mVerificationDate", SqlDbType.DateTime, 0, null);
			else
				p = DataObjectUtility.AddParameter(cmd, "@mVerificationDate", SqlDbType.DateTime, 0, dr.mVerificationDate);

			if (dr.IsmSentDateNull())
				p = DataObjectUtility.AddParameter(cmd, "@mSentDate", SqlDbType.DateTime, 0, null);
			else
				p = DataObjectUtility.AddParameter(cmd, "@mSentDate", SqlDbType.DateTime, 0, dr.mSentDate);

			// An already open connection is reused. A closed one is opened here and left open
			// after the call, so closing it is the caller's job.
			if (conn.State != ConnectionState.Open) 
				conn.Open();

			// The affected-row count is discarded; only exceptions from the procedure reach the
			// caller.
			cmd.ExecuteNonQuery();
		}

		// WF_SPXBMUpdC_ProjectInfo
		internal static void Update(DSWorkflow.CProjectInfo dr
			, SqlConnection conn
			, SqlTransaction tx) {
			// Defaults to optimistic concurrency, so callers of this overload always get the
			// timestamp sent from the row.
			Update(dr, conn, tx, true);
		}

		internal static void Update(DSWorkflow.CProjectInfo dr
			, SqlConnection conn
			, SqlTransaction tx
			, bool useOptimisticConcurrencyControl) {

			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");

			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);

			cmd.CommandText = "WF_SPXBMUpdC_ProjectInfo";

			SqlParameter p = null;
			// Starts false and becomes true once any AddUpdateParameter call below returns a
			// parameter. It is never reset, and it alone decides whether the command runs.
			bool firstUpdateCol = false;

			// The key pair is always bound, whatever the row's changes, unlike the data columns
			// below.
			p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);

			// The timestamp is read from the row's Original version, the value as last accepted,
			// not from any value held after later edits. SQL Server timestamps are 8 bytes, hence
			// the size. Without concurrency control, MaximumTimeStamp is sent in its place.
			if (useOptimisticConcurrencyControl)
				p = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				p = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8,	DataObjectUtility.MaximumTimeStamp);

			// Each line binds one column looked up in the row's own table schema. The helper's
			// result is only tested against null, and any non-null result marks that there is
			// something to send. Columns are listed in the same order as the insert's.
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mId", "@UPD_mId", SqlDbType.NVarChar, 80, dr, dr.Table.Columns["mId"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mName", "@UPD_mName", SqlDbType.NVarChar, 127, dr, dr.Table.Columns["mName"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mResponsibleId", "@UPD_mResponsibleId", SqlDbType.NVarChar, 20, dr, dr.Table.Columns["mResponsibleId"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mResponsibleName", "@UPD_mResponsibleName", SqlDbType.NVarChar, 130,  dr, dr.Table.Columns["mResponsibleName"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mResponsibleUnitId", "@UPD_mResponsibleUnitId", SqlDbType.NVarChar, 20, dr, dr.Table.Columns["mResponsibleUnitId"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mResponsibleUnitName", "@UPD_mResponsibleUnitName", SqlDbType.NVarChar, 255, dr, dr.Table.Columns["mResponsibleUnitName"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mExecutionState", "@UPD_mExecutionState", SqlDbType.Int, 0, dr, dr.Table.Columns["mExecutionState"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mRootActivityOID", "@UPD_mRootActivityOID", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["mRootActivityOID"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mTargetName", "@UPD_mTargetName", SqlDbType.NVarChar, 127, dr, dr.Table.Columns["mTargetName"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mTargetId", "@UPD_mTargetId", SqlDbType.NVarChar, 80, dr, dr.Table.Columns["mTargetId"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mTargetOID", "@UPD_mTargetOID", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["mTargetOID"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mExternalOID", "@UPD_mExternalOID", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["mExternalOID"]) != null) firstUpdateCol = true;
            if (DataObjectUtility.AddUpdateParameter(cmd, "@mOrderId", "@UPD_mOrderId", SqlDbType.NVarChar, 80, dr, dr.Table.Columns["mOrderId"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mCustomerName", "@UPD_mCustomerName", SqlDbType.NVarChar, 127, dr, dr.Table.Columns["mCustomerName"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mCustomerId", "@UPD_mCustomerId", SqlDbType.NVarChar, 127, dr, dr.Table.Columns["mCustomerId"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mLocation", "@UPD_mLocation", SqlDbType.NVarChar, 255, dr, dr.Table.Columns["mLocation"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mDescription", "@UPD_mDescription", SqlDbType.NText, 0, dr, dr.Table.Columns["mDescription"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mNote", "@UPD_mNote", SqlDbType.NText, 0, dr, dr.Table.Columns["mNote"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mStatus", "@UPD_mStatus", SqlDbType.NVarChar, 255, dr, dr.Table.Columns["mStatus"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mTemplateServiceId", "@UPD_mTemplateServiceId", SqlDbType.NVarChar, 127, dr, dr.Table.Columns["mTemplateServiceId"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mBehaviourCLRType", "@UPD_mBehaviourCLRType", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mBehaviourCLRType"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mClientBehaviourCLRType", "@UPD_mClientBehaviourCLRType", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mClientBehaviourCLRType"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mViewerCLRType", "@UPD_mViewerCLRType", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mViewerCLRType"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mViewerConfig", "@UPD_mViewerConfig", SqlDbType.NVarChar, 1024, dr, dr.Table.Columns["mViewerConfig"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mTemplateName", "@UPD_mTemplateName", SqlDbType.NVarChar, 127, dr, dr.Table.Columns["mTemplateName"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mTemplateVersion", "@UPD_mTemplateVersion", SqlDbType.VarChar, 20, dr, dr.Table.Columns["mTemplateVersion"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mTemplateActive", "@UPD_mTemplateActive", SqlDbType.Bit, 0, dr, dr.Table.Columns["mTemplateActive"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mTemplateCategory", "@UPD_mTemplateCategory", SqlDbType.NVarChar, 200, dr, dr.Table.Columns["mTemplateCategory"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mIcon", "@UPD_mIcon", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mIcon"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mOfflineIcon", "@UPD_mOfflineIcon", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mOfflineIcon"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mIsTemplate", "@UPD_mIsTemplate", SqlDbType.Bit, 0, dr, dr.Table.Columns["mIsTemplate"]) != null) firstUpdateCol = true;
			// mOfflineId goes through the same helper as the other columns here. So its null
			// handling is whatever AddUpdateParameter does with the row's value, not the
			// IsmOfflineIdNull test used by Insert.
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mOfflineId", "@UPD_mOfflineId", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["mOfflineId"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mCreatedDate", "@UPD_mCreatedDate", SqlDbType.DateTime, 0, dr, dr.Table.Columns["mCreatedDate"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mStartDate", "@UPD_mStartDate", SqlDbType.DateTime, 0, dr, dr.Table.Columns["mStartDate"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mCompletionDate", "@UPD_mCompletionDate", SqlDbType.DateTime, 0, dr, dr.Table.Columns["mCompletionDate"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mVerificationDate", "@UPD_mVerificationDate", SqlDbType.DateTime, 0, dr, dr.Table.Columns["mVerificationDate"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mOnHold", "@UPD_mOnHold", SqlDbType.Bit, 0, dr, dr.Table.Columns["mOnHold"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mOnHoldNote", "@UPD_mOnHoldNote", SqlDbType.NText, 0, dr, dr.Table.Columns["mOnHoldNote"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mSentDate", "@UPD_mSentDate", SqlDbType.DateTime, 0, dr, dr.Table.Columns["mSentDate"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mSentFromId", "@UPD_mSentFromId", SqlDbType.NVarChar, 20, dr, dr.Table.Columns["mSentFromId"]) != null) firstUpdateCol = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mSentFromName", "@UPD_mSentFromName", SqlDbType.NVarChar, 130, dr, dr.Table.Columns["mSentFromName"]) != null) firstUpdateCol = true;

			// The connection is opened before the firstUpdateCol test. A call with nothing to send
			// therefore still leaves a previously closed connection open.
			if (conn.State != ConnectionState.Open) 
				conn.Open();

			// If no column produced a parameter, the procedure is not run and the method returns
			// without sending anything to the database.
			if (firstUpdateCol)
				cmd.ExecuteNonQuery();
		}

		// WF_SPXBMDelC_ProjectInfo
		internal static void Delete(DSWorkflow.CProjectInfo dr
			, string C_UID
			, SqlConnection conn
			, SqlTransaction tx) {
			// Defaults to optimistic concurrency, as the short Update overload does.
			Delete(dr, C_UID, conn, tx, true);
		}

		/// <summary>
		/// Binds only the key and the concurrency timestamp, with no data columns. The key comes
		/// from the row's Original version, and C_UID comes from the argument.
		/// </summary>
		internal static void Delete(DSWorkflow.CProjectInfo dr
			, string C_UID
			, SqlConnection conn
			, SqlTransaction tx
			, bool useOptimisticConcurrencyControl) {

			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");

			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);

			cmd.CommandText = "WF_SPXBMDelC_ProjectInfo";

			SqlParameter p = null;

			// Reading the Original version still works after the row has been marked Deleted, when
			// reading its current values would throw. So this method can be given a row either
			// before or after Delete() was called on it.
			p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);
			// C_UID comes from the caller's argument, not from the row, so the value sent can
			// differ from the row's own C_UID.
			p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, C_UID);

			// The same timestamp choice as in Update: the original row timestamp, or
			// MaximumTimeStamp when the check is turned off.
			if (useOptimisticConcurrencyControl)
				p = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				p = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8,	DataObjectUtility.MaximumTimeStamp);

			// As in the other methods, a connection opened here stays open afterwards.
			if (conn.State != ConnectionState.Open) 
				conn.Open();

			// The affected-row count is discarded, so the caller learns of a failure only through
			// an exception.
			cmd.ExecuteNonQuery();
		}

		#endregion
	}
}
