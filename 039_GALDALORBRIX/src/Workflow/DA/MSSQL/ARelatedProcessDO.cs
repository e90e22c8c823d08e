using System;

using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.XPath;
using Oracle.DataAccess.Client;

namespace GALDALOR.BRIX.Workflow.DA.MSSQL
{
	/// <summary>
	/// Data Object implementation class for ARelatedProcess.
	/// </summary>
	/// <remarks>This is a generated class, generated from BXO_BFC_MSSQL.xslt.
	///		None of the methods are virtual.  If you wish to add custom business logic to derived
	///		classes, the reccommended approach is to copy these classes to the project directory
	///		and make the necessary modifications.</remarks>
	internal class ARelatedProcessDO
	{
		#region InsertMethod
		/// <summary>
		/// Data Access method for inserting a single data row into the database.
		/// </summary>
		/// <param name="dr">The <see cref="DSWorkflow.ARelatedProcess"/> instance to insert into the database.</param>
		/// <param name="conn">The <see cref="Connection"/> to use for the database operation.</param>
		/// <param name="tx">The <see cref="Transaction"/> to use for the database operation.</param>
		internal static void Insert(DSWorkflow.ARelatedProcess dr, SqlConnection conn, SqlTransaction tx)
		{
			// Both checks run before a command is built, so a missing connection or row fails here
			// rather than inside ADO.NET when the command executes.
			GALDALOR.BRIX.Basis.BxAssert.ArgNotNull(conn, "connection");
			GALDALOR.BRIX.Basis.BxAssert.ArgNotNull(dr, "data row");
			// The command is bound to the caller's transaction, so this insert commits or rolls
			// back with the rest of the caller's work.
			SqlCommand cmd = GALDALOR.BRIX.Basis.DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "WF_SPXBMInsA_RelatedProcess";
			// Add input parameters to the command.
			SqlParameter param = null;
			// The row's own key is sent in, so the caller must fill C_OID before calling; the
			// parameter is the only place a key chosen by the procedure could come back.
			param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			// Set direction to InputOutput, in case any create action is overridden.
			param.Direction = ParameterDirection.InputOutput;
			// C_UID travels with every call so the procedure knows which user is making the
			// change; values past 100 characters do not fit the declared size.
			param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			// Parameter names and sizes must match the procedure's declaration exactly; renaming a
			// column on one side alone breaks the call at run time.
			param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@mCreatedTime", SqlDbType.DateTime, 0, dr.mCreatedTime);
			param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@mCreatedByName", SqlDbType.NVarChar, 130, dr.mCreatedByName);
			param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@mCreatedById", SqlDbType.NVarChar, 20, dr.mCreatedById);
			param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@mType", SqlDbType.NVarChar, 255, dr.mType);
			param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@rRelatedParent", SqlDbType.UniqueIdentifier, 0, dr.rRelatedParent);
			param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@rRelatedChild", SqlDbType.UniqueIdentifier, 0, dr.rRelatedChild);
			// The connection is opened only when it is not already open, and it is never closed
			// here, so the caller keeps ownership of its lifetime.
			if (conn.State != ConnectionState.Open) conn.Open();
			cmd.ExecuteNonQuery();
		}
		#endregion

		#region UpdateMethod
		/// <summary>
		/// Data Access method for updating a single data row in the database.
		/// </summary>
		/// <param name="dr">The <see cref="DSWorkflow.ARelatedProcess"/> instance to update to the database.</param>
		/// <param name="conn">The <see cref="Connection"/> to use for the database operation.</param>
		/// <param name="tx">The <see cref="Transaction"/> to use for the database operation.</param>
		/// <remarks>This version uses optimistic concurrency control.</remarks>
		internal static void Update(DSWorkflow.ARelatedProcess dr, SqlConnection conn, SqlTransaction tx)
		{
			// The short overload always turns the timestamp check on, so a plain Update never
			// overwrites a row changed by another user.
			Update(dr, conn, tx, true);
		}
		/// <summary>
		/// Data Access method for updating a single data row in the database.
		/// </summary>
		/// <param name="dr">The <see cref="DSWorkflow.ARelatedProcess"/> instance to update to the database.</param>
		/// <param name="conn">The <see cref="Connection"/> to use for the database operation.</param>
		/// <param name="tx">The <see cref="Transaction"/> to use for the database operation.</param>
		/// <param name="useOptimisticConcurrencyControl">Indicates whether to use optimistic concurrency control when updating the row,
		///		If true, the current timestamp in the database is compared with the timestamp in the <see cref="DataSet"/> row.
		///		If they are different, then a <see cref="ConcurrencyException"/> is thrown.
		///		If false, the SP does not specify a timestamp and will overwrite the row regardless of whether it has changed since the <see cref="DataSet"/> was retrieved.</param>
		internal static void Update(DSWorkflow.ARelatedProcess dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			GALDALOR.BRIX.Basis.BxAssert.ArgNotNull(conn, "conn");
			GALDALOR.BRIX.Basis.BxAssert.ArgNotNull(dr, "data row");
			SqlCommand cmd = GALDALOR.BRIX.Basis.DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "WF_SPXBMUpdA_RelatedProcess";
			// Add input parameters to the command.
			SqlParameter param = null;
			// Stays false unless at least one column produced an update parameter; it decides
			// below whether the procedure runs at all.
			bool hasUpdate = false;
			// C_OID and C_UID are always sent because they identify the row and the user, whether
			// or not any column changed.
			param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			// With the check on, the timestamp sent is the one read with the row, not any later
			// value in the row; with it off, the maximum timestamp is sent instead of the row's
			// own.
			if (useOptimisticConcurrencyControl)
				param = GALDALOR.BRIX.Basis.DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, GALDALOR.BRIX.Basis.DataObjectUtility.MaximumTimeStamp);
			// Each column goes through AddUpdateParameter with a value name and an @UPD_ flag
			// name; only a non-null result counts as a change, and any one change is enough to run
			// the procedure.
			if (GALDALOR.BRIX.Basis.DataObjectUtility.AddUpdateParameter(cmd, "@mCreatedTime", "@UPD_mCreatedTime", SqlDbType.DateTime, 0, dr, dr.Table.Columns["mCreatedTime"]) != null) hasUpdate = true;
			if (GALDALOR.BRIX.Basis.DataObjectUtility.AddUpdateParameter(cmd, "@mCreatedByName", "@UPD_mCreatedByName", SqlDbType.NVarChar, 130, dr, dr.Table.Columns["mCreatedByName"]) != null) hasUpdate = true;
			if (GALDALOR.BRIX.Basis.DataObjectUtility.AddUpdateParameter(cmd, "@mCreatedById", "@UPD_mCreatedById", SqlDbType.NVarChar, 20, dr, dr.Table.Columns["mCreatedById"]) != null) hasUpdate = true;
			if (GALDALOR.BRIX.Basis.DataObjectUtility.AddUpdateParameter(cmd, "@mType", "@UPD_mType", SqlDbType.NVarChar, 255, dr, dr.Table.Columns["mType"]) != null) hasUpdate = true;
			if (GALDALOR.BRIX.Basis.DataObjectUtility.AddUpdateParameter(cmd, "@rRelatedParent", "@UPD_rRelatedParent", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rRelatedParent"]) != null) hasUpdate = true;
			if (GALDALOR.BRIX.Basis.DataObjectUtility.AddUpdateParameter(cmd, "@rRelatedChild", "@UPD_rRelatedChild", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rRelatedChild"]) != null) hasUpdate = true;
			// The connection opens even when nothing changed, so the caller sees the same open
			// state either way.
			if (conn.State != ConnectionState.Open) conn.Open();
			// only update if we have fields that are updated
			if (hasUpdate)
				cmd.ExecuteNonQuery();
		}
		#endregion

		#region DeleteMethod
		/// <summary>
		/// Data Access method for deleting a single row from the database.
		/// </summary>
		/// <param name="dr">The <see cref="DSWorkflow.ARelatedProcess"/> instance to delete from the database.</param>
		/// <param name="conn">The <see cref="Connection"/> to use for the database operation.</param>
		/// <param name="tx">The <see cref="Transaction"/> to use for the database operation.</param>
		/// <param name="C_UID">The user which is performing the delete.</param>
		/// <remarks>This version uses optimistic concurrency control.</remarks>
		internal static void Delete(DSWorkflow.ARelatedProcess dr, string C_UID, SqlConnection conn, SqlTransaction tx)
		{
			// The short overload always turns the timestamp check on for deletes.
			Delete(dr, C_UID, conn, tx, true);
		}
		/// <summary>
		/// Data Access method for deleting a single row from the database.
		/// </summary>
		/// <param name="dr">The <see cref="DSWorkflow.ARelatedProcess"/> instance to delete from the database.</param>
		/// <param name="conn">The <see cref="Connection"/> to use for the database operation.</param>
		/// <param name="tx">The <see cref="Transaction"/> to use for the database operation.</param>
		/// <param name="C_UID">The user which is performing the delete.</param>
		/// <param name="useOptimisticConcurrencyControl">Indicates whether to use optimistic concurrency control when deleting the row.
		///		If true, the current timestamp in the database is compared with the timestamp in <see cref="DataSet"/> row.
		///		If they are different, then a <see cref="ConcurrencyException"/> is thrown
		///		If false, the SP does not specify a timestamp and will delete the row regardless of whether it has changed since the <see cref="DataSet"/> was retrieved.</param>
		internal static void Delete(DSWorkflow.ARelatedProcess dr, string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			GALDALOR.BRIX.Basis.BxAssert.ArgNotNull(conn, "conn");
			GALDALOR.BRIX.Basis.BxAssert.ArgNotNull(dr, "data row");
			SqlCommand cmd = GALDALOR.BRIX.Basis.DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "WF_SPXBMDelA_RelatedProcess";
			// Add input paramaters to the command, being sure to use the original value in the data row
			// for each column.  This ensures we find he row in the DB based on its original values
			// which is necessary when the SP optimistically locks the record by updating the timestamp.
			SqlParameter param = null;
			// The key comes from the original row version, so a row whose key was edited in memory
			// is still deleted by the key it was loaded with.
			param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);
			// The deleting user is passed in by the caller rather than read from the row, since a
			// row marked deleted cannot be read in its current version.
			param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, C_UID);
			if (useOptimisticConcurrencyControl)
				param = GALDALOR.BRIX.Basis.DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, GALDALOR.BRIX.Basis.DataObjectUtility.MaximumTimeStamp);
			// The delete runs every time it is called; unlike Update there is no check for changed
			// columns first.
			if (conn.State != ConnectionState.Open) conn.Open();
			cmd.ExecuteNonQuery();
		}
		#endregion
	}
}
