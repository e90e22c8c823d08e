/*
 * Maps CTask columns to SQL parameters and deletes CTask rows from PlanningData through
 * SPXBMDelC_Task. doAdd fills the command field with one parameter per task column. The first
 * fifty-one are built directly as SqlParameter objects tied to source columns of the same name,
 * and the last twelve go through AddParameter with bare names. Delete reads the key, C_UID and
 * timestamp from the row's Original version, opens the connection if needed and runs Execute. Its
 * three-argument overload turns optimistic concurrency on.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.BRUM.DA.SQL;
using static GALDALOR.BRIX.BRUM.DA.PlanningData;

namespace GALDALOR.BRIX.BRUM.DA.SQL {
    internal class CTaskDO : DOBase {

     /// <summary>
     /// The list starts with the key columns C_OID and C_UID. Each SqlParameter names its source
     /// column, so ADO.NET fills the value from the row column with that name.
     /// </summary>
     internal override void doAdd() {

        command.Parameters.Add(new SqlParameter("@C_OID", System.Data.SqlDbType.UniqueIdentifier, 16, "C_OID"));
        command.Parameters.Add(new SqlParameter("@C_UID", System.Data.SqlDbType.VarChar, 100, "C_UID"));
        // The varchar sizes here are character limits: 400 for the name, 2000 for the description
        // and the proposed comment, and 1000 for the other two comments.
        command.Parameters.Add(new SqlParameter("@mName", System.Data.SqlDbType.VarChar, 400, "mName"));
        command.Parameters.Add(new SqlParameter("@mDescription", System.Data.SqlDbType.VarChar, 2000, "mDescription"));
        command.Parameters.Add(new SqlParameter("@mNumber", System.Data.SqlDbType.VarChar, 80, "mNumber"));
        command.Parameters.Add(new SqlParameter("@mProposedComment", System.Data.SqlDbType.VarChar, 2000, "mProposedComment"));
        command.Parameters.Add(new SqlParameter("@mImplementedComment", System.Data.SqlDbType.VarChar, 1000, "mImplementedComment"));
        command.Parameters.Add(new SqlParameter("@mImplementedAt", System.Data.SqlDbType.VarChar, 80, "mImplementedAt"));
        command.Parameters.Add(new SqlParameter("@mCompletedComment", System.Data.SqlDbType.VarChar, 1000, "mCompletedComment"));
        // For bit, int, float and datetime parameters the size argument is ignored, so the 0 here
        // has the same effect as the 1, 4 or 8 used further down.
        command.Parameters.Add(new SqlParameter("@mIsPlan", System.Data.SqlDbType.Bit, 0, "mIsPlan"));
        command.Parameters.Add(new SqlParameter("@mIsProposed", System.Data.SqlDbType.Bit, 0, "mIsProposed"));
        command.Parameters.Add(new SqlParameter("@mIsImplemented", System.Data.SqlDbType.Bit, 0, "mIsImplemented"));
        command.Parameters.Add(new SqlParameter("@mIsCompleted", System.Data.SqlDbType.Bit, 0, "mIsCompleted"));
        command.Parameters.Add(new SqlParameter("@mStartTimeWindow", System.Data.SqlDbType.DateTime, 0, "mStartTimeWindow"));
        command.Parameters.Add(new SqlParameter("@mEndTimeWindow", System.Data.SqlDbType.DateTime, 0, "mEndTimeWindow"));
        // Cost amounts and percentages are float, the SQL Server type that .NET reads as double.
        command.Parameters.Add(new SqlParameter("@mProposedCostAmount", System.Data.SqlDbType.Float, 0, "mProposedCostAmount"));
        command.Parameters.Add(new SqlParameter("@mImplementedCostAmount", System.Data.SqlDbType.Float, 0, "mImplementedCostAmount"));
        command.Parameters.Add(new SqlParameter("@mCompletedCostAmount", System.Data.SqlDbType.Float, 0, "mCompletedCostAmount"));
        command.Parameters.Add(new SqlParameter("@mPercentageComplete", System.Data.SqlDbType.Float, 0, "mPercentageComplete"));
        command.Parameters.Add(new SqlParameter("@mNChildren", System.Data.SqlDbType.Int, 0, "mNChildren"));
        // mPath is binary data of up to 400 bytes, with mLevel beside it as a plain int.
        command.Parameters.Add(new SqlParameter("@mPath", System.Data.SqlDbType.VarBinary, 400, "mPath"));
        command.Parameters.Add(new SqlParameter("@mLevel", System.Data.SqlDbType.Int, 0, "mLevel"));
        command.Parameters.Add(new SqlParameter("@mPmodRef", System.Data.SqlDbType.VarChar, 80, "mPmodRef"));
        command.Parameters.Add(new SqlParameter("@mProposedOn", System.Data.SqlDbType.DateTime, 0, "mProposedOn"));
        command.Parameters.Add(new SqlParameter("@mImplementedOn", System.Data.SqlDbType.DateTime, 0, "mImplementedOn"));
        command.Parameters.Add(new SqlParameter("@mCompletedOn", System.Data.SqlDbType.DateTime, 0, "mCompletedOn"));
        command.Parameters.Add(new SqlParameter("@mAbandonedOn", System.Data.SqlDbType.DateTime, 0, "mAbandonedOn"));
        command.Parameters.Add(new SqlParameter("@mEstimatedImplementedOn", System.Data.SqlDbType.DateTime, 0, "mEstimatedImplementedOn"));
        command.Parameters.Add(new SqlParameter("@mEstimatedCompletedOn", System.Data.SqlDbType.DateTime, 0, "mEstimatedCompletedOn"));
        command.Parameters.Add(new SqlParameter("@rParent", System.Data.SqlDbType.UniqueIdentifier, 0, "rParent"));
        command.Parameters.Add(new SqlParameter("@rProtocol", System.Data.SqlDbType.UniqueIdentifier, 0, "rProtocol"));
        // rCompletedBy, rImplementedBy, rProposedBy, rItem and, further down,
        // rProposedImplementedBy are each paired with a one-character _TypeCode parameter.
        command.Parameters.Add(new SqlParameter("@rCompletedBy", System.Data.SqlDbType.UniqueIdentifier, 0, "rCompletedBy"));
        command.Parameters.Add(new SqlParameter("@mCompletedBy_TypeCode", System.Data.SqlDbType.Char, 1, "mCompletedBy_TypeCode"));
        command.Parameters.Add(new SqlParameter("@rImplementedBy", System.Data.SqlDbType.UniqueIdentifier, 0, "rImplementedBy"));
        command.Parameters.Add(new SqlParameter("@mImplementedBy_TypeCode", System.Data.SqlDbType.Char, 1, "mImplementedBy_TypeCode"));
        command.Parameters.Add(new SqlParameter("@rProposedBy", System.Data.SqlDbType.UniqueIdentifier, 0, "rProposedBy"));
        command.Parameters.Add(new SqlParameter("@mProposedBy_TypeCode", System.Data.SqlDbType.Char, 1, "mProposedBy_TypeCode"));
        command.Parameters.Add(new SqlParameter("@rCurrency", System.Data.SqlDbType.UniqueIdentifier, 0, "rCurrency"));
        command.Parameters.Add(new SqlParameter("@rItem", System.Data.SqlDbType.UniqueIdentifier, 0, "rItem"));
        command.Parameters.Add(new SqlParameter("@mItem_TypeCode", System.Data.SqlDbType.Char, 1, "mItem_TypeCode"));
        command.Parameters.Add(new SqlParameter("@mRelativeStartTime", System.Data.SqlDbType.Int, 4, "mRelativeStartTime"));
        command.Parameters.Add(new SqlParameter("@mRelativeEndTime", System.Data.SqlDbType.Int, 4, "mRelativeEndTime"));
        command.Parameters.Add(new SqlParameter("@mAggregateable", System.Data.SqlDbType.Bit, 1, "mAggregateable"));
        command.Parameters.Add(new SqlParameter("@mInconsistent", System.Data.SqlDbType.Bit, 1, "mInconsistent"));
        command.Parameters.Add(new SqlParameter("@mProposedByName", System.Data.SqlDbType.VarChar, 161, "mProposedByName"));
        command.Parameters.Add(new SqlParameter("@mPriority", System.Data.SqlDbType.VarChar, 20, "mPriority"));
        command.Parameters.Add(new SqlParameter("@mProposedManhoursBottomUp", System.Data.SqlDbType.Float, 8, "mProposedManhoursBottomUp"));
        command.Parameters.Add(new SqlParameter("@mProposedManhoursTopDown", System.Data.SqlDbType.Float, 8, "mProposedManhoursTopDown"));
        command.Parameters.Add(new SqlParameter("@mImplementedManhoursBottomUp", System.Data.SqlDbType.Float, 8, "mImplementedManhoursBottomUp"));
        command.Parameters.Add(new SqlParameter("@mImplementedManhoursTopDown", System.Data.SqlDbType.Float, 8, "mImplementedManhoursTopDown"));
        command.Parameters.Add(new SqlParameter("@mPercentageCompleteBottomUp", System.Data.SqlDbType.Float, 8, "mPercentageCompleteBottomUp"));
        // From here on, parameters are added through AddParameter with names that lack the @
        // prefix and with no source-column argument. How they are named and mapped is left to that
        // DOBase helper.
        this.AddParameter("mEstimatedRemainingManhoursBottomUp", System.Data.SqlDbType.Float, 8);
        this.AddParameter("mEstimatedRemainingManhoursTopDown", System.Data.SqlDbType.Float, 8);
        // mProperties is sent as the SQL xml type.
        this.AddParameter("mProperties", System.Data.SqlDbType.Xml, 0);
        this.AddParameter("mHasAttachment", System.Data.SqlDbType.Bit, 1);
        this.AddParameter("mHasAccountability", System.Data.SqlDbType.Bit, 1);
        this.AddParameter("rProposedImplementedBy", System.Data.SqlDbType.UniqueIdentifier, 16);
        this.AddParameter("mProposedImplementedBy_TypeCode", System.Data.SqlDbType.Char, 1);
        this.AddParameter("mExternalReference", System.Data.SqlDbType.VarChar, 100);
        this.AddParameter("mIsAccepted", System.Data.SqlDbType.Bit, 1);
        this.AddParameter("mIsApplicable", System.Data.SqlDbType.Bit, 1);
        // These two window dates are datetime, like mStartTimeWindow and mEndTimeWindow above.
        this.AddParameter("mEarliestEndTimeWindowBottomUp", System.Data.SqlDbType.DateTime, 8);
        this.AddParameter("mLatestEndTimeWindowBottomUp", System.Data.SqlDbType.DateTime, 8);
    }

            /// <summary>
            /// Forwards with optimistic concurrency turned on.
            /// </summary>
            internal void Delete(CTask dr, SqlConnection sqlConn, SqlTransaction tx) {

                Delete(dr, sqlConn, tx, true);

            }

            /// <summary>
            /// Deletes one task through SPXBMDelC_Task. Only the key, C_UID and the timestamp are
            /// sent, and no data columns.
            /// </summary>
            internal void Delete(CTask dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl) {

                ArgNotNull(sqlConn, "sqlConn");
                ArgNotNull(dr, "data row");

                SqlCommand dc = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
                dc.CommandText = "SPXBMDelC_Task";

                SqlParameter p = null;

                // Key values are read from the Original version because a row marked Deleted
                // throws if its Current version is read.
                p = AddParameter("@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, dr["C_OID",DataRowVersion.Original]);

                p = AddParameter("@C_UID", System.Data.SqlDbType.VarChar, 100, dr["C_UID",DataRowVersion.Original]);

                // With concurrency control on, the stamp loaded with the row is sent. With it off,
                // MaximumTimeStamp replaces it.
                if (useOptimisticConcurrencyControl) {
                    p = AddTimeStampParameter("@C_TSTAMP", System.Data.SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
                 }
                else {
                    p = AddParameter("@C_TSTAMP", System.Data.SqlDbType.Timestamp, 8, MaximumTimeStamp);
                }

                // The connection is opened only if it is not already open, and this method does
                // not close it.
                if (sqlConn.State != ConnectionState.Open)
                {
                    sqlConn.Open();
                }
                Execute();
            }


    }
}
