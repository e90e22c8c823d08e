using System;

using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.XPath;
using Oracle.DataAccess.Client;

namespace GALDALOR.BRIX.Workflow.DA.MSSQL
{
	/// <summary>
	/// Data Object implementation class for CRole.
	/// </summary>
	/// <remarks>This is a generated class, generated from BXO_BFC_MSSQL.xslt.
	///		None of the methods are virtual.  If you wish to add custom business logic to derived
	///		classes, the reccommended approach is to copy these classes to the project directory
	///		and make the necessary modifications.</remarks>
	internal class CRoleDO
	{
		#region InsertMethod
		/// <summary>
		/// Data Access method for inserting a single data row into the database.
		/// </summary>
		/// <param name="dr">The <see cref="DSWorkflow.CRole"/> instance to insert into the database.</param>
		/// <param name="conn">The <see cref="Connection"/> to use for the database operation.</param>
		/// <param name="tx">The <see cref="Transaction"/> to use for the database operation.</param>
		internal static void Insert(DSWorkflow.CRole dr, SqlConnection conn, SqlTransaction tx)
		{
			// Both checks run before a command is built, so a missing connection or row fails at
			// once.
			GALDALOR.BRIX.Basis.BxAssert.ArgNotNull(conn, "connection");
			GALDALOR.BRIX.Basis.BxAssert.ArgNotNull(dr, "data row");
			// The command is bound to the caller's transaction, so a role insert stays in step
			// with related work.
			SqlCommand cmd = GALDALOR.BRIX.Basis.DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "WF_SPXBMInsC_Role";
			// Add input parameters to the command.
			SqlParameter param = null;
			// The caller must fill C_OID before calling; the parameter is the only place a key
			// chosen by the procedure could come back.
			param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			// Set direction to InputOutput, in case any create action is overridden.
			param.Direction = ParameterDirection.InputOutput;
			param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@mName", SqlDbType.NVarChar, 127, dr.mName);
			param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@mDescription", SqlDbType.NVarChar, 2047, dr.mDescription);
			// mResponsibleName and mResponsibleId have the same sizes, 130 and 20, as the creator
			// fields on related-process rows.
			param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@mResponsibleName", SqlDbType.NVarChar, 130, dr.mResponsibleName);
			param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@mResponsibleId", SqlDbType.NVarChar, 20, dr.mResponsibleId);
			// mInitialiseOnCreate is sent as Bit, so the row's value must be a boolean or DBNull.
			param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@mInitialiseOnCreate", SqlDbType.Bit, 0, dr.mInitialiseOnCreate);
			// rProjectInfo is the link to the owning row and is sent as a Guid like the key.
			param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@rProjectInfo", SqlDbType.UniqueIdentifier, 0, dr.rProjectInfo);
			if (conn.State != ConnectionState.Open) conn.Open();
			cmd.ExecuteNonQuery();
		}
		#endregion

		#region UpdateMethod
		/// <summary>
		/// Data Access method for updating a single data row in the database.
		/// </summary>
		/// <param name="dr">The <see cref="DSWorkflow.CRole"/> instance to update to the database.</param>
		/// <param name="conn">The <see cref="Connection"/> to use for the database operation.</param>
		/// <param name="tx">The <see cref="Transaction"/> to use for the database operation.</param>
		/// <remarks>This version uses optimistic concurrency control.</remarks>
		internal static void Update(DSWorkflow.CRole dr, SqlConnection conn, SqlTransaction tx)
		{
			// The short overload always turns the timestamp check on.
			Update(dr, conn, tx, true);
		}
		/// <summary>
		/// Data Access method for updating a single data row in the database.
		/// </summary>
		/// <param name="dr">The <see cref="DSWorkflow.CRole"/> instance to update to the database.</param>
		/// <param name="conn">The <see cref="Connection"/> to use for the database operation.</param>
		/// <param name="tx">The <see cref="Transaction"/> to use for the database operation.</param>
		/// <param name="useOptimisticConcurrencyControl">Indicates whether to use optimistic concurrency control when updating the row,
		///		If true, the current timestamp in the database is compared with the timestamp in the <see cref="DataSet"/> row.
		///		If they are different, then a <see cref="ConcurrencyException"/> is thrown.
		///		If false, the SP does not specify a timestamp and will overwrite the row regardless of whether it has changed since the <see cref="DataSet"/> was retrieved.</param>
		internal static void Update(DSWorkflow.CRole dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			GALDALOR.BRIX.Basis.BxAssert.ArgNotNull(conn, "conn");
			GALDALOR.BRIX.Basis.BxAssert.ArgNotNull(dr, "data row");
			SqlCommand cmd = GALDALOR.BRIX.Basis.DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "WF_SPXBMUpdC_Role";
			// Add input parameters to the command.
			SqlParameter param = null;
			// Stays false unless some column produced an update parameter; when it stays false the
			// procedure is never called.
			bool hasUpdate = false;
			param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			// With the check on, the original timestamp is sent; with it off, the maximum
			// timestamp is sent in its place.
			if (useOptimisticConcurrencyControl)
				param = GALDALOR.BRIX.Basis.DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, GALDALOR.BRIX.Basis.DataObjectUtility.MaximumTimeStamp);
			// Only a non-null result from AddUpdateParameter counts as a change, and one change is
			// enough to run the procedure.
			if (GALDALOR.BRIX.Basis.DataObjectUtility.AddUpdateParameter(cmd, "@mName", "@UPD_mName", SqlDbType.NVarChar, 127, dr, dr.Table.Columns["mName"]) != null) hasUpdate = true;
			if (GALDALOR.BRIX.Basis.DataObjectUtility.AddUpdateParameter(cmd, "@mDescription", "@UPD_mDescription", SqlDbType.NVarChar, 2047, dr, dr.Table.Columns["mDescription"]) != null) hasUpdate = true;
			if (GALDALOR.BRIX.Basis.DataObjectUtility.AddUpdateParameter(cmd, "@mResponsibleName", "@UPD_mResponsibleName", SqlDbType.NVarChar, 130, dr, dr.Table.Columns["mResponsibleName"]) != null) hasUpdate = true;
			if (GALDALOR.BRIX.Basis.DataObjectUtility.AddUpdateParameter(cmd, "@mResponsibleId", "@UPD_mResponsibleId", SqlDbType.NVarChar, 20, dr, dr.Table.Columns["mResponsibleId"]) != null) hasUpdate = true;
			if (GALDALOR.BRIX.Basis.DataObjectUtility.AddUpdateParameter(cmd, "@mInitialiseOnCreate", "@UPD_mInitialiseOnCreate", SqlDbType.Bit, 0, dr, dr.Table.Columns["mInitialiseOnCreate"]) != null) hasUpdate = true;
			if (GALDALOR.BRIX.Basis.DataObjectUtility.AddUpdateParameter(cmd, "@rProjectInfo", "@UPD_rProjectInfo", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rProjectInfo"]) != null) hasUpdate = true;
			// The connection opens even when nothing changed and is left open for the caller.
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
		/// <param name="dr">The <see cref="DSWorkflow.CRole"/> instance to delete from the database.</param>
		/// <param name="conn">The <see cref="Connection"/> to use for the database operation.</param>
		/// <param name="tx">The <see cref="Transaction"/> to use for the database operation.</param>
		/// <param name="C_UID">The user which is performing the delete.</param>
		/// <remarks>This version uses optimistic concurrency control.</remarks>
		internal static void Delete(DSWorkflow.CRole dr, string C_UID, SqlConnection conn, SqlTransaction tx)
		{
			// The short overload always checks the timestamp before deleting.
			Delete(dr, C_UID, conn, tx, true);
		}
		/// <summary>
		/// Data Access method for deleting a single row from the database.
		/// </summary>
		/// <param name="dr">The <see cref="DSWorkflow.CRole"/> instance to delete from the database.</param>
		/// <param name="conn">The <see cref="Connection"/> to use for the database operation.</param>
		/// <param name="tx">The <see cref="Transaction"/> to use for the database operation.</param>
		/// <param name="C_UID">The user which is performing the delete.</param>
		/// <param name="useOptimisticConcurrencyControl">Indicates whether to use optimistic concurrency control when deleting the row.
		///		If true, the current timestamp in the database is compared with the timestamp in <see cref="DataSet"/> row.
		///		If they are different, then a <see cref="ConcurrencyException"/> is thrown
		///		If false, the SP does not specify a timestamp and will delete the row regardless of whether it has changed since the <see cref="DataSet"/> was retrieved.</param>
		internal static void Delete(DSWorkflow.CRole dr, string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			GALDALOR.BRIX.Basis.BxAssert.ArgNotNull(conn, "conn");
			GALDALOR.BRIX.Basis.BxAssert.ArgNotNull(dr, "data row");
			SqlCommand cmd = GALDALOR.BRIX.Basis.DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "WF_SPXBMDelC_Role";
			// Add input paramaters to the command, being sure to use the original value in the data row
			// for each column.  This ensures we find he row in the DB based on its original values
			// which is necessary when the SP optimistically locks the record by updating the timestamp.
			SqlParameter param = null;
			// The key comes from the original row version, so the role is deleted by the key it
			// was loaded with.
			param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);
			param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, C_UID);
			if (useOptimisticConcurrencyControl)
				param = GALDALOR.BRIX.Basis.DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				param = GALDALOR.BRIX.Basis.DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, GALDALOR.BRIX.Basis.DataObjectUtility.MaximumTimeStamp);
			// The delete always calls the procedure; there is no check for changed columns.
			if (conn.State != ConnectionState.Open) conn.Open();
			cmd.ExecuteNonQuery();
		}
		#endregion
	}
}
