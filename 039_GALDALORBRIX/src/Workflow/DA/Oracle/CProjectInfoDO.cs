using System;
using System.Data;
using GALDALOR.BRIX.Basis;
using Oracle.DataAccess.Client;
 
namespace GALDALOR.BRIX.Workflow.DA.Oracle
{ 
   /// <summary>
   /// Data access class for the persistence of DSWorkflow.CProjectInfo.
   /// </summary>
   internal class CProjectInfoDO
   { 
      /// <summary>
      /// Inserts a row in table dbo.CProjectInfo.
      /// If the DataRow is specified, then the auto-incremented column values are transferred to the DataRow.
      /// </summary>
      /// <param name="dr">Data row. Must not be null.</param>
      /// <param name="conn">Open oracle connection needed by the command. Must not be null.</param>
      /// <param name="tx">Transaction to be used.</param>
      internal static void Insert(DSWorkflow.CProjectInfo dr, OracleConnection conn, OracleTransaction tx)
      {
         // checking arguments
         BxAssert.ArgNotNull(conn, "connection");
         BxAssert.ArgNotNull(dr, "data row");
         
         // Create the command for the database insert operation.
         OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
         // Unless the helper turns on name binding, ODP.NET binds parameters by position. The
         // AddParameter calls below must then follow the order of the stored procedure's
         // parameters, not just use the right names.
         cmd.CommandText  = "WF_PCB_ProjectInfo.InsC_ProjectInfo";
         // The fields that are always present are passed straight from the typed row. The nullable
         // fields further down are checked with their IsXxxNull method first, because reading a
         // typed DataRow property whose value is DBNull throws. For those fields a null value is
         // passed instead.
         OracleParameter param = null;

         // column: p_C_OID, data type: VARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID);
         // The OID is input-output, so the procedure can write a value back into this parameter.
         // Nothing in this method copies it back into the DataRow.
         param.Direction = ParameterDirection.InputOutput;

         // column: p_C_UID, data type: VARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);

         // column: p_mId, data type: NVARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mId", OracleDbType.NVarchar2, 80, dr.mId);

         // column: p_mName, data type: NVARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mName", OracleDbType.NVarchar2, 127, dr.mName);

         // column: p_mResponsibleId, data type: NVARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mResponsibleId", OracleDbType.NVarchar2, 20, dr.mResponsibleId);

         // column: p_mResponsibleName, data type: NVARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mResponsibleName", OracleDbType.NVarchar2, 130, dr.mResponsibleName);

         // column: p_mResponsibleUnitId, data type: NVARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mResponsibleUnitId", OracleDbType.NVarchar2, 20, dr.mResponsibleUnitId);

         // column: p_mResponsibleUnitName, data type: NVARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mResponsibleUnitName", OracleDbType.NVarchar2, 255, dr.mResponsibleUnitName);

         // column: p_mExecutionState, data type: NUMBER
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mExecutionState", OracleDbType.Int32, 0, dr.mExecutionState);

         // column: p_mRootActivityOID, data type: VARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mRootActivityOID", OracleDbType.Varchar2, 36, dr.mRootActivityOID);

         // column: p_mTargetName, data type: NVARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mTargetName", OracleDbType.NVarchar2, 127, dr.mTargetName);

         // column: p_mTargetId, data type: NVARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mTargetId", OracleDbType.NVarchar2, 80, dr.mTargetId);

         // column: p_mTargetOID, data type: VARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mTargetOID", OracleDbType.Varchar2, 36, dr.mTargetOID);

         // column: p_mExternalOID, data type: VARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mExternalOID", OracleDbType.Varchar2, 36, dr.mExternalOID);

         // column: p_mOrderId, data type: NVARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mOrderId", OracleDbType.NVarchar2, 80, dr.mOrderId);

         // column: p_mCustomerName, data type: NVARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mCustomerName", OracleDbType.NVarchar2, 127, dr.mCustomerName);

         // column: p_mCustomerId, data type: NVARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mCustomerId", OracleDbType.NVarchar2, 127, dr.mCustomerId);

         // column: p_mLocation, data type: NVARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mLocation", OracleDbType.NVarchar2, 255, dr.mLocation);

         // column: p_mDescription, data type: NCLOB
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mDescription", OracleDbType.NClob, 0, dr.mDescription);

         // column: p_mNote, data type: NCLOB
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mNote", OracleDbType.NClob, 0, dr.mNote);

         // column: p_mStatus, data type: NVARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mStatus", OracleDbType.NVarchar2, 255, dr.mStatus);

         // column: p_mTemplateServiceId, data type: NVARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mTemplateServiceId", OracleDbType.NVarchar2, 127, dr.mTemplateServiceId);

         // column: p_mBehaviourCLRType, data type: VARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mBehaviourCLRType", OracleDbType.Varchar2, 255, dr.mBehaviourCLRType);

         // column: p_mClientBehaviourCLRType, data type: VARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mClientBehaviourCLRType", OracleDbType.Varchar2, 255, dr.mClientBehaviourCLRType);

         // column: p_mViewerCLRType, data type: VARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mViewerCLRType", OracleDbType.Varchar2, 255, dr.mViewerCLRType);

         // column: p_mViewerConfig, data type: NVARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mViewerConfig", OracleDbType.NVarchar2, 1024, dr.mViewerConfig);

         // column: p_mTemplateName, data type: NVARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mTemplateName", OracleDbType.NVarchar2, 127, dr.mTemplateName);

         // column: p_mTemplateVersion, data type: VARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mTemplateVersion", OracleDbType.Varchar2, 20, dr.mTemplateVersion);

         // column: p_mTemplateActive, data type: NUMBER
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mTemplateActive", OracleDbType.Decimal, 1, dr.mTemplateActive);

         // column: p_mTemplateCategory, data type: NVARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mTemplateCategory", OracleDbType.NVarchar2, 200, dr.mTemplateCategory);

         // column: p_mIcon, data type: VARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mIcon", OracleDbType.Varchar2, 255, dr.mIcon);

         // column: p_mOfflineIcon, data type: VARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mOfflineIcon", OracleDbType.Varchar2, 255, dr.mOfflineIcon);

         // column: p_mIsTemplate, data type: NUMBER
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mIsTemplate", OracleDbType.Decimal, 1, dr.mIsTemplate);

         // column: p_mCreatedDate, data type: DATE
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mCreatedDate", OracleDbType.Date, 0, dr.mCreatedDate);

         // column: p_mOnHold, data type: NUMBER
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mOnHold", OracleDbType.Decimal, 1, dr.mOnHold);

         // column: p_mOnHoldNote, data type: NCLOB
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mOnHoldNote", OracleDbType.NClob, 0, dr.mOnHoldNote);

         // column: p_mSentFromId, data type: NVARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mSentFromId", OracleDbType.NVarchar2, 20, dr.mSentFromId);

         // column: p_mSentFromName, data type: NVARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_mSentFromName", OracleDbType.NVarchar2, 130, dr.mSentFromName);

         // column: p_mOfflineId, data type: VARCHAR2
         if (dr.IsmOfflineIdNull()) param = DataObjectUtilityOracle.AddParameter(cmd, "p_mOfflineId", OracleDbType.Varchar2, 36, null);
         else param = DataObjectUtilityOracle.AddParameter(cmd, "p_mOfflineId", OracleDbType.Varchar2, 36, dr.mOfflineId);

         // column: p_mStartDate, data type: DATE
         if (dr.IsmStartDateNull()) param = DataObjectUtilityOracle.AddParameter(cmd, "p_mStartDate", OracleDbType.Date, 0, null);
         else param = DataObjectUtilityOracle.AddParameter(cmd, "p_mStartDate", OracleDbType.Date, 0, dr.mStartDate);

         // column: p_mCompletionDate, data type: DATE
         if (dr.IsmCompletionDateNull()) param = DataObjectUtilityOracle.AddParameter(cmd, "p_mCompletionDate", OracleDbType.Date, 0, null);
         else param = DataObjectUtilityOracle.AddParameter(cmd, "p_mCompletionDate", OracleDbType.Date, 0, dr.mCompletionDate);

         // column: p_mVerificationDate, data type: DATE
         if (dr.IsmVerificationDateNull()) param = DataObjectUtilityOracle.AddParameter(cmd, "p_mVerificationDate", OracleDbType.Date, 0, null);
         else param = DataObjectUtilityOracle.AddParameter(cmd, "p_mVerificationDate", OracleDbType.Date, 0, dr.mVerificationDate);

         // column: p_mSentDate, data type: DATE
         if (dr.IsmSentDateNull()) param = DataObjectUtilityOracle.AddParameter(cmd, "p_mSentDate", OracleDbType.Date, 0, null);
         else param = DataObjectUtilityOracle.AddParameter(cmd, "p_mSentDate", OracleDbType.Date, 0, dr.mSentDate);

         // The connection is opened only when it is not already open, and it is left open
         // afterwards. The caller owns it and has to close it, even when this call had to open it.
         if (conn.State != ConnectionState.Open) conn.Open();
         // Every column is sent on insert, whatever the row state. NCLOB and DATE parameters get
         // size 0 because they are not length-bounded. A string longer than its declared size, for
         // example 81 characters for p_mId at 80, is refused by the provider or the procedure
         // rather than saved.
         cmd.ExecuteNonQuery();
         // The command is disposed only after ExecuteNonQuery returns normally.
         cmd.Dispose();
      }

      /// <summary>
      /// Updates the database row for the DataRow, which must contain the original primary key value and may contain modified non-key values. 
      /// Uses optimistic concurrency control by default.
      /// </summary>
      /// <param name="dr">The DataRow. Must not be null.</param>
      /// <param name="conn">Open oracle connection needed by the command. Must not be null.</param>
      /// <param name="tx">Transaction to be used.</param>
      internal static void Update(DSWorkflow.CProjectInfo dr, OracleConnection conn, OracleTransaction tx)
      {
         // This overload always checks the row version. Use the five-argument overload to skip
         // that check.
         Update(dr, conn, tx, true);
      }

      /// <summary>
      /// Updates the database row for the DataRow, which must contain the original primary key value and may contain modified non-key values.
      /// </summary>
      /// <param name="dr">The DataRow. Must not be null.</param>
      /// <param name="conn">Open oracle connection needed by the command. Must not be null.</param>
      /// <param name="tx">Transaction to be used.</param>
      /// <param name="useOptimisticConcurrencyControl">If set to false, optimistic concurrency will not be used, that is, the TM_TIMESTAMP will not be part of the WHERE clause 
      /// and the database TIMESTAMP column will not be updated. The default is true.</param>
      internal static void Update(DSWorkflow.CProjectInfo dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
      {
         // The connection is checked before the row, so when both are null the error names the
         // connection.
         BxAssert.ArgNotNull(conn, "conn");
         BxAssert.ArgNotNull(dr, "data row");

         // This flag stays false unless at least one AddUpdateParameter call returns a parameter.
         // A non-null return means that column's value differs between the Original and Current
         // versions of the row.
         bool changeFlag = false;      // this flag is set to true if there is at least one change in the parameters.
         // The key and user parameters are added for every call. Each changed column also brings a
         // paired p_UPD_ flag, so the procedure updates only the columns flagged here. Unchanged
         // columns keep their database values even if another session changed them.
         OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
         // The row version (C_TSTAMP) is always read from DataRowVersion.Original. Comparing it
         // with the current row version is what detects a write by someone else since the row was
         // loaded. When the check is turned off, MaximumTimeStamp is sent in its place, so the
         // procedure receives a fixed value instead of the row's version.
         cmd.CommandText = "WF_PCB_ProjectInfo.UpdC_ProjectInfo";
         // Every column except the key, user and version columns is offered as an update
         // parameter. A new column must be added both here and in the procedure's signature, in
         // the same position.
         OracleParameter param = null;
         
         // column: p_C_OID, data type: VARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr.C_OID);

         // column: p_C_UID, data type: VARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);

         // column: p_C_TSTAMP of type: RAW(8) 
         if (useOptimisticConcurrencyControl) param = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8,
            dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
         else param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);

         // column: p_UPD_mId, parameter: p_mId, data type: NVARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mId", "p_UPD_mId", OracleDbType.NVarchar2, 80, dr, dr.Table.Columns["mId"]) != null) changeFlag = true;

         // column: p_UPD_mName, parameter: p_mName, data type: NVARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mName", "p_UPD_mName", OracleDbType.NVarchar2, 127, dr, dr.Table.Columns["mName"]) != null) changeFlag = true;

         // column: p_UPD_mResponsibleId, parameter: p_mResponsibleId, data type: NVARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mResponsibleId", "p_UPD_mResponsibleId", OracleDbType.NVarchar2, 20, dr, dr.Table.Columns["mResponsibleId"]) != null) changeFlag = true;

         // column: p_UPD_mResponsibleName, parameter: p_mResponsibleName, data type: NVARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mResponsibleName", "p_UPD_mResponsibleName", OracleDbType.NVarchar2, 130, dr, dr.Table.Columns["mResponsibleName"]) != null) changeFlag = true;

         // column: p_UPD_mResponsibleUnitId, parameter: p_mResponsibleUnitId, data type: NVARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mResponsibleUnitId", "p_UPD_mResponsibleUnitId", OracleDbType.NVarchar2, 20, dr, dr.Table.Columns["mResponsibleUnitId"]) != null) changeFlag = true;

         // column: p_UPD_mResponsibleUnitName, parameter: p_mResponsibleUnitName, data type: NVARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mResponsibleUnitName", "p_UPD_mResponsibleUnitName", OracleDbType.NVarchar2, 255, dr, dr.Table.Columns["mResponsibleUnitName"]) != null) changeFlag = true;

         // column: p_UPD_mExecutionState, parameter: p_mExecutionState, data type: NUMBER
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mExecutionState", "p_UPD_mExecutionState", OracleDbType.Int32, 0, dr, dr.Table.Columns["mExecutionState"]) != null) changeFlag = true;

         // column: p_UPD_mRootActivityOID, parameter: p_mRootActivityOID, data type: VARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mRootActivityOID", "p_UPD_mRootActivityOID", OracleDbType.Varchar2, 36, dr, dr.Table.Columns["mRootActivityOID"]) != null) changeFlag = true;

         // column: p_UPD_mTargetName, parameter: p_mTargetName, data type: NVARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mTargetName", "p_UPD_mTargetName", OracleDbType.NVarchar2, 127, dr, dr.Table.Columns["mTargetName"]) != null) changeFlag = true;

         // column: p_UPD_mTargetId, parameter: p_mTargetId, data type: NVARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mTargetId", "p_UPD_mTargetId", OracleDbType.NVarchar2, 80, dr, dr.Table.Columns["mTargetId"]) != null) changeFlag = true;

         // column: p_UPD_mTargetOID, parameter: p_mTargetOID, data type: VARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mTargetOID", "p_UPD_mTargetOID", OracleDbType.Varchar2, 36, dr, dr.Table.Columns["mTargetOID"]) != null) changeFlag = true;

         // column: p_UPD_mExternalOID, parameter: p_mExternalOID, data type: VARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mExternalOID", "p_UPD_mExternalOID", OracleDbType.Varchar2, 36, dr, dr.Table.Columns["mExternalOID"]) != null) changeFlag = true;

         // column: p_UPD_mOrderId, parameter: p_mOrderId, data type: NVARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mOrderId", "p_UPD_mOrderId", OracleDbType.NVarchar2, 80, dr, dr.Table.Columns["mOrderId"]) != null) changeFlag = true;

         // column: p_UPD_mCustomerName, parameter: p_mCustomerName, data type: NVARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mCustomerName", "p_UPD_mCustomerName", OracleDbType.NVarchar2, 127, dr, dr.Table.Columns["mCustomerName"]) != null) changeFlag = true;

         // column: p_UPD_mCustomerId, parameter: p_mCustomerId, data type: NVARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mCustomerId", "p_UPD_mCustomerId", OracleDbType.NVarchar2, 127, dr, dr.Table.Columns["mCustomerId"]) != null) changeFlag = true;

         // column: p_UPD_mLocation, parameter: p_mLocation, data type: NVARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mLocation", "p_UPD_mLocation", OracleDbType.NVarchar2, 255, dr, dr.Table.Columns["mLocation"]) != null) changeFlag = true;

         // column: p_UPD_mDescription, parameter: p_mDescription, data type: NCLOB
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mDescription", "p_UPD_mDescription", OracleDbType.NClob, 0, dr, dr.Table.Columns["mDescription"]) != null) changeFlag = true;

         // column: p_UPD_mNote, parameter: p_mNote, data type: NCLOB
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mNote", "p_UPD_mNote", OracleDbType.NClob, 0, dr, dr.Table.Columns["mNote"]) != null) changeFlag = true;

         // column: p_UPD_mStatus, parameter: p_mStatus, data type: NVARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mStatus", "p_UPD_mStatus", OracleDbType.NVarchar2, 255, dr, dr.Table.Columns["mStatus"]) != null) changeFlag = true;

         // column: p_UPD_mTemplateServiceId, parameter: p_mTemplateServiceId, data type: NVARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mTemplateServiceId", "p_UPD_mTemplateServiceId", OracleDbType.NVarchar2, 127, dr, dr.Table.Columns["mTemplateServiceId"]) != null) changeFlag = true;

         // column: p_UPD_mBehaviourCLRType, parameter: p_mBehaviourCLRType, data type: VARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mBehaviourCLRType", "p_UPD_mBehaviourCLRType", OracleDbType.Varchar2, 255, dr, dr.Table.Columns["mBehaviourCLRType"]) != null) changeFlag = true;

         // column: p_UPD_mClientBehaviourCLRType, parameter: p_mClientBehaviourCLRType, data type: VARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mClientBehaviourCLRType", "p_UPD_mClientBehaviourCLRType", OracleDbType.Varchar2, 255, dr, dr.Table.Columns["mClientBehaviourCLRType"]) != null) changeFlag = true;

         // column: p_UPD_mViewerCLRType, parameter: p_mViewerCLRType, data type: VARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mViewerCLRType", "p_UPD_mViewerCLRType", OracleDbType.Varchar2, 255, dr, dr.Table.Columns["mViewerCLRType"]) != null) changeFlag = true;

         // column: p_UPD_mViewerConfig, parameter: p_mViewerConfig, data type: NVARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mViewerConfig", "p_UPD_mViewerConfig", OracleDbType.NVarchar2, 1024, dr, dr.Table.Columns["mViewerConfig"]) != null) changeFlag = true;

         // column: p_UPD_mTemplateName, parameter: p_mTemplateName, data type: NVARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mTemplateName", "p_UPD_mTemplateName", OracleDbType.NVarchar2, 127, dr, dr.Table.Columns["mTemplateName"]) != null) changeFlag = true;

         // column: p_UPD_mTemplateVersion, parameter: p_mTemplateVersion, data type: VARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mTemplateVersion", "p_UPD_mTemplateVersion", OracleDbType.Varchar2, 20, dr, dr.Table.Columns["mTemplateVersion"]) != null) changeFlag = true;

         // column: p_UPD_mTemplateActive, parameter: p_mTemplateActive, data type: NUMBER
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mTemplateActive", "p_UPD_mTemplateActive", OracleDbType.Decimal, 1, dr, dr.Table.Columns["mTemplateActive"]) != null) changeFlag = true;

         // column: p_UPD_mTemplateCategory, parameter: p_mTemplateCategory, data type: NVARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mTemplateCategory", "p_UPD_mTemplateCategory", OracleDbType.NVarchar2, 200, dr, dr.Table.Columns["mTemplateCategory"]) != null) changeFlag = true;

         // column: p_UPD_mIcon, parameter: p_mIcon, data type: VARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mIcon", "p_UPD_mIcon", OracleDbType.Varchar2, 255, dr, dr.Table.Columns["mIcon"]) != null) changeFlag = true;

         // column: p_UPD_mOfflineIcon, parameter: p_mOfflineIcon, data type: VARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mOfflineIcon", "p_UPD_mOfflineIcon", OracleDbType.Varchar2, 255, dr, dr.Table.Columns["mOfflineIcon"]) != null) changeFlag = true;

         // column: p_UPD_mIsTemplate, parameter: p_mIsTemplate, data type: NUMBER
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mIsTemplate", "p_UPD_mIsTemplate", OracleDbType.Decimal, 1, dr, dr.Table.Columns["mIsTemplate"]) != null) changeFlag = true;

         // column: p_UPD_mOfflineId, parameter: p_mOfflineId, data type: VARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mOfflineId", "p_UPD_mOfflineId", OracleDbType.Varchar2, 36, dr, dr.Table.Columns["mOfflineId"]) != null) changeFlag = true;

         // column: p_UPD_mCreatedDate, parameter: p_mCreatedDate, data type: DATE
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mCreatedDate", "p_UPD_mCreatedDate", OracleDbType.Date, 0, dr, dr.Table.Columns["mCreatedDate"]) != null) changeFlag = true;

         // column: p_UPD_mStartDate, parameter: p_mStartDate, data type: DATE
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mStartDate", "p_UPD_mStartDate", OracleDbType.Date, 0, dr, dr.Table.Columns["mStartDate"]) != null) changeFlag = true;

         // column: p_UPD_mCompletionDate, parameter: p_mCompletionDate, data type: DATE
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mCompletionDate", "p_UPD_mCompletionDate", OracleDbType.Date, 0, dr, dr.Table.Columns["mCompletionDate"]) != null) changeFlag = true;

         // column: p_UPD_mVerificationDate, parameter: p_mVerificationDate, data type: DATE
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mVerificationDate", "p_UPD_mVerificationDate", OracleDbType.Date, 0, dr, dr.Table.Columns["mVerificationDate"]) != null) changeFlag = true;

         // column: p_UPD_mOnHold, parameter: p_mOnHold, data type: NUMBER
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mOnHold", "p_UPD_mOnHold", OracleDbType.Decimal, 1, dr, dr.Table.Columns["mOnHold"]) != null) changeFlag = true;

         // column: p_UPD_mOnHoldNote, parameter: p_mOnHoldNote, data type: NCLOB
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mOnHoldNote", "p_UPD_mOnHoldNote", OracleDbType.NClob, 0, dr, dr.Table.Columns["mOnHoldNote"]) != null) changeFlag = true;

         // column: p_UPD_mSentDate, parameter: p_mSentDate, data type: DATE
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mSentDate", "p_UPD_mSentDate", OracleDbType.Date, 0, dr, dr.Table.Columns["mSentDate"]) != null) changeFlag = true;

         // column: p_UPD_mSentFromId, parameter: p_mSentFromId, data type: NVARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mSentFromId", "p_UPD_mSentFromId", OracleDbType.NVarchar2, 20, dr, dr.Table.Columns["mSentFromId"]) != null) changeFlag = true;

         // column: p_UPD_mSentFromName, parameter: p_mSentFromName, data type: NVARCHAR2
         if (DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mSentFromName", "p_UPD_mSentFromName", OracleDbType.NVarchar2, 130, dr, dr.Table.Columns["mSentFromName"]) != null) changeFlag = true;

         try
         {
            // The connection is opened even when nothing changed and no statement runs.
            if (conn.State != ConnectionState.Open) conn.Open();
            // When no column changed, the procedure is never called. In that case no version check
            // happens and no conflict can be reported, even if the database row was changed or
            // deleted by someone else.
            if (changeFlag) cmd.ExecuteNonQuery();
         }
         finally
         {
            cmd.Dispose();
         }
      }
      
      /// <summary>
      /// Deletes a database row for thee specified DataRow and user.
      /// Uses optimistic concurrency control by default.
      /// </summary>
      /// <param name="dr">DataRow. Must not be null.</param>
      /// <param name="C_UID">User id. Must not be null.</param>
      /// <param name="conn">Connection. Must not be null.</param>
      /// <param name="tx">Transaction to be used.</param>
      internal static void Delete(DSWorkflow.CProjectInfo dr, string C_UID, OracleConnection conn, OracleTransaction tx)
      { 
         // This overload always sends the row's original version, so the delete is guarded unless
         // the caller explicitly opts out.
         Delete (dr, C_UID, conn, tx, true);
      }
      
      /// <summary>
      /// Deletes a database row for thee specified DataRow and user.
      /// </summary>
      /// <param name="dr">DataRow. Must not be null.</param>
      /// <param name="C_UID">User id. Must not be null.</param>
      /// <param name="conn">Connection. Must not be null.</param>
      /// <param name="tx">Transaction to be used.</param>
      /// <param name="useOptimisticConcurrencyControl">If set to false, the TM_TIMESTAMP will not 
      /// be used and the database TIMESTAMP column will not be decorated. The default is true.</param>
      internal static void Delete(DSWorkflow.CProjectInfo dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
      {
         // The connection is checked before the row, in the same order as in Update.
         BxAssert.ArgNotNull(conn, "conn");
         BxAssert.ArgNotNull(dr, "data row");
         
         // Delete sends only the key, the user and the version, never the other columns.
         OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
         // Whether a mismatched version makes the procedure fail or simply delete nothing is
         // decided inside the procedure, not here.
         cmd.CommandText  = "WF_PCB_ProjectInfo.DelC_ProjectInfo";
         // The key is read from DataRowVersion.Original. A row already marked Deleted in the
         // DataSet throws on reading its current values, so the original version is the one still
         // readable. The user id comes from the argument, not from the row's C_UID column, so the
         // two can differ.
         OracleParameter param = null;
         
         // column: p_C_OID, data type: VARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Varchar2, 36, dr["C_OID", DataRowVersion.Original]);

         // column: p_C_UID, data type: VARCHAR2
         param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, C_UID);

         // column: p_C_TSTAMP of type: RAW(8) 
         if (useOptimisticConcurrencyControl) param = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8,
            dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
         else param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);

         // As in Insert, the caller keeps ownership of the connection and closes it.
         if (conn.State != ConnectionState.Open) conn.Open();
         // The procedure runs whether or not the DataRow has been marked Deleted. This method
         // never changes the row's state.
         cmd.ExecuteNonQuery();
         // The command is disposed only when execution succeeds.
         cmd.Dispose();
      }
   }
}
