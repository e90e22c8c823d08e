/*
 * Maps recording rows to stored-procedure parameters and deletes single recordings. The doAdd
 * override fills the base class's command with one parameter per column, each bound to a source
 * column of the same name, so values come from a row's columns rather than being set here. Delete
 * instead builds its own stored-procedure command from a row's Original key and timestamp, opens
 * the connection if needed and runs it through Execute. Execute takes no arguments, so it depends
 * on the command and parameters the base class set up just before.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.BRUM;
using GALDALOR.BRIX.BRUM.DA.SQL;

namespace GALDALOR.BRIX.BRUM.DA.SQL
{
    internal class CRecordingDO : DOBase
    {
        #region Support methods

        ///<summary>
        /// Sets the parameters required by the stored procs
        ///</summary>
        internal override void doAdd()
        {
            // command here is the base class member, since doAdd declares no local of that name;
            // each parameter's last argument names the source column it is bound to.
            command.Parameters.Add(new SqlParameter("@C_OID", SqlDbType.UniqueIdentifier, 16, "C_OID"));
            command.Parameters.Add(new SqlParameter("@C_UID", SqlDbType.VarChar, 100, "C_UID"));
            command.Parameters.Add(new SqlParameter("@mName", SqlDbType.VarChar, 80, "mName"));
            // For Bit, Int, DateTime, Float and UniqueIdentifier the size argument has no effect
            // because these types have a fixed length; only the string, binary and Xml sizes
            // matter.
            command.Parameters.Add(new SqlParameter("@mIsMeasurement", SqlDbType.Bit, 0, "mIsMeasurement"));
            command.Parameters.Add(new SqlParameter("@mIsPresence", SqlDbType.Bit, 0, "mIsPresence"));
            command.Parameters.Add(new SqlParameter("@mIsAbsence", SqlDbType.Bit, 0, "mIsAbsence"));
            command.Parameters.Add(new SqlParameter("@mIsQualitativeRecording", SqlDbType.Bit, 0, "mIsQualitativeRecording"));
            command.Parameters.Add(new SqlParameter("@mIsHypothesis", SqlDbType.Bit, 0, "mIsHypothesis"));
            command.Parameters.Add(new SqlParameter("@mIsActiveRecording", SqlDbType.Bit, 0, "mIsActiveRecording"));
            command.Parameters.Add(new SqlParameter("@mIsProjection", SqlDbType.Bit, 0, "mIsProjection"));
            command.Parameters.Add(new SqlParameter("@mIsAssociatedRecording", SqlDbType.Bit, 0, "mIsAssociatedRecording"));
            command.Parameters.Add(new SqlParameter("@mIsRejected", SqlDbType.Bit, 0, "mIsRejected"));
            command.Parameters.Add(new SqlParameter("@mIsNonConformity", SqlDbType.Bit, 0, "mIsNonConformity"));
            command.Parameters.Add(new SqlParameter("@mIsPrimary", SqlDbType.Bit, 1, "mIsPrimary"));
            command.Parameters.Add(new SqlParameter("@mValidityEndedOn", SqlDbType.DateTime, 0, "mValidityEndedOn"));
            // Image is given no size, so the blob's length is not fixed here, unlike mItems below,
            // which is sized at 4000 bytes.
            command.Parameters.Add(new SqlParameter("@mBlobValue", SqlDbType.Image, 0, "mBlobValue"));
            command.Parameters.Add(new SqlParameter("@mDateValue", SqlDbType.DateTime, 0, "mDateValue"));
            command.Parameters.Add(new SqlParameter("@mIntValue", SqlDbType.Int, 0, "mIntValue"));
            command.Parameters.Add(new SqlParameter("@mRealValue", SqlDbType.Float, 0, "mRealValue"));
            // On string parameters the size caps the length sent: up to 4000 characters here, 8
            // for the measurement data type, 400 and 50 for the two location names.
            command.Parameters.Add(new SqlParameter("@mStringValue", SqlDbType.NVarChar, 4000, "mStringValue"));
            command.Parameters.Add(new SqlParameter("@mMeasurementDataType", SqlDbType.VarChar, 8, "mMeasurementDataType"));
            command.Parameters.Add(new SqlParameter("@mRecordedOn", SqlDbType.DateTime, 0, "mRecordedOn"));
            command.Parameters.Add(new SqlParameter("@mPmodRef", SqlDbType.VarChar, 80, "mPmodRef"));
            command.Parameters.Add(new SqlParameter("@rItem", SqlDbType.UniqueIdentifier, 0, "rItem"));
            command.Parameters.Add(new SqlParameter("@rRejected", SqlDbType.UniqueIdentifier, 0, "rRejected"));
            command.Parameters.Add(new SqlParameter("@rRejection", SqlDbType.UniqueIdentifier, 0, "rRejection"));
            command.Parameters.Add(new SqlParameter("@rTask", SqlDbType.UniqueIdentifier, 0, "rTask"));
            command.Parameters.Add(new SqlParameter("@rFollowUp", SqlDbType.UniqueIdentifier, 0, "rFollowUp"));
            command.Parameters.Add(new SqlParameter("@rRecordedBy", SqlDbType.UniqueIdentifier, 0, "rRecordedBy"));
            command.Parameters.Add(new SqlParameter("@rReplaced", SqlDbType.UniqueIdentifier, 0, "rReplaced"));
            command.Parameters.Add(new SqlParameter("@rReplacement", SqlDbType.UniqueIdentifier, 0, "rReplacement"));
            command.Parameters.Add(new SqlParameter("@rPhenomenonType", SqlDbType.UniqueIdentifier, 0, "rPhenomenonType"));
            command.Parameters.Add(new SqlParameter("@rRecordingConcept", SqlDbType.UniqueIdentifier, 0, "rRecordingConcept"));
            command.Parameters.Add(new SqlParameter("@rAssociativeFunction", SqlDbType.UniqueIdentifier, 0, "rAssociativeFunction"));
            command.Parameters.Add(new SqlParameter("@rProtocol", SqlDbType.UniqueIdentifier, 0, "rProtocol"));
            command.Parameters.Add(new SqlParameter("@mLocationName1", SqlDbType.VarChar, 400, "mLocationName1"));
            command.Parameters.Add(new SqlParameter("@mLocationName2", SqlDbType.VarChar, 50, "mLocationName2"));
            command.Parameters.Add(new SqlParameter("@mGeometry", SqlDbType.Char, 1, "mGeometry"));
            command.Parameters.Add(new SqlParameter("@rX1", SqlDbType.UniqueIdentifier, 16, "rX1"));
            command.Parameters.Add(new SqlParameter("@rX2", SqlDbType.UniqueIdentifier, 16, "rX2"));
            command.Parameters.Add(new SqlParameter("@rY1", SqlDbType.UniqueIdentifier, 16, "rY1"));
            command.Parameters.Add(new SqlParameter("@rY2", SqlDbType.UniqueIdentifier, 16, "rY2"));
            command.Parameters.Add(new SqlParameter("@rZ1", SqlDbType.UniqueIdentifier, 16, "rZ1"));
            command.Parameters.Add(new SqlParameter("@rZ2", SqlDbType.UniqueIdentifier, 16, "rZ2"));
            command.Parameters.Add(new SqlParameter("@mHasAttachment", SqlDbType.Bit, 16, "mHasAttachment"));
            command.Parameters.Add(new SqlParameter("@mItem_TypeCode", SqlDbType.Char, 1, "mItem_TypeCode"));
            command.Parameters.Add(new SqlParameter("@mItems", SqlDbType.VarBinary, 4000, "mItems"));
            // Size -1 gives the Xml parameter unlimited length, so the whole properties document
            // can be passed.
            command.Parameters.Add(new SqlParameter("@mProperties", SqlDbType.Xml, -1, "mProperties"));
            command.Parameters.Add(new SqlParameter("@mPossibleSeverity", SqlDbType.Int, 4, "mPossibleSeverity"));
            command.Parameters.Add(new SqlParameter("@mAvailableSeverity", SqlDbType.Int, 4, "mAvailableSeverity"));
		}

        #endregion

        #region CRUD methods

        internal void Delete(RecordingData.CRecording dr, SqlConnection sqlConn, SqlTransaction tx )
        {
            // The three-argument form turns concurrency checking on.
            Delete(dr, sqlConn, tx, true);
        }

        internal void Delete(RecordingData.CRecording dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            ArgNotNull(sqlConn, "sqlConn");
            ArgNotNull(dr, "data row");
            // This local command hides the base class member of the same name, while the
            // AddParameter and Execute calls that follow take no command argument.
            SqlCommand command = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
            command.CommandText = "SPXBMDelC_Recording";
            SqlParameter parameter = null;
            
			// The row is already deleted when this runs, so key values come from its Original
			// version; reading Current would throw.
			parameter = AddParameter("@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);
			parameter = AddParameter("@C_UID", SqlDbType.VarChar, 100, dr["C_UID", DataRowVersion.Original]);
			// With checking on, the timestamp the row was loaded with goes to the procedure; with
			// it off, DOBase.MaximumTimeStamp is sent instead, so the row's own stamp plays no
			// part.
			if (useOptimisticConcurrencyControl) parameter = AddTimeStampParameter( "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else parameter = AddParameter("@C_TSTAMP", SqlDbType.Timestamp, 8, DOBase.MaximumTimeStamp);
            // Opened only if closed; closing is left to the caller.
            if (sqlConn.State != ConnectionState.Open ) sqlConn.Open();
            
            Execute();            
        }

        #endregion
    }
}
