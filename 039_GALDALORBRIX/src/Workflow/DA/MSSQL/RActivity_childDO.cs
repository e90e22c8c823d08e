/*
 * Writes one parent-child link between activities, a row holding only the two ids rParent and
 * rChild, through insert, update and delete stored procedures. It uses the same command building
 * and open-if-needed connection handling as the activity writer. Update sends both original and
 * both current ids and runs only when one of them changed. Delete identifies the link by its
 * original ids.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;

using GALDALOR.BRIX.Workflow.DA;

namespace GALDALOR.BRIX.Workflow.DA.MSSQL
{
	#region RActivity_child

	internal class RActivity_childDO
	{
		#region Insert

		internal static void Insert(DSWorkflow.RActivity_child dr, SqlConnection conn, SqlTransaction tx)
		{
			BxAssert.ArgNotNull(conn, "connection");
			BxAssert.ArgNotNull(dr, "data row");

			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx , CommandType.StoredProcedure);
			cmd.CommandText = "WF_SPXBMInsR_Activity_child";

			SqlParameter pa	= null;
    			
			pa = DataObjectUtility.AddParameter(cmd, "@rParent", SqlDbType.UniqueIdentifier, 0, dr.rParent);
			pa = DataObjectUtility.AddParameter(cmd, "@rChild", SqlDbType.UniqueIdentifier, 0, dr.rChild);
			
			if (conn.State != System.Data.ConnectionState.Open)
				conn.Open();
			
			cmd.ExecuteNonQuery();		
			
		}
		
		#endregion
		
		#region Update
		
		internal static void Update(DSWorkflow.RActivity_child dr, SqlConnection conn, SqlTransaction tx)
		{
			RActivity_childDO.Update(dr, conn, tx, true);
		}

		internal static void Update(DSWorkflow.RActivity_child dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");

			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx , CommandType.StoredProcedure);
			cmd.CommandText = "WF_SPXBMUpdR_Activity_child";

			SqlParameter pa	= null;
			
			bool needToCallSp = false;			

			// Add old parameters
			Guid oldVal = Guid.Empty;

			// oldVal is reused for both columns, so the original parent is saved in oldParent
			// before oldVal is overwritten with the original child. The later comparisons
			// therefore check parent against oldParent and child against oldVal.
			oldVal = (Guid)dr[dr.Table.Columns["rParent"], DataRowVersion.Original];
			pa = DataObjectUtility.AddParameter(cmd, "@Old_rParent", SqlDbType.UniqueIdentifier, 0, oldVal);
			Guid oldParent = oldVal;
				
			oldVal = (Guid)dr[dr.Table.Columns["rChild"], DataRowVersion.Original];
			pa = DataObjectUtility.AddParameter(cmd, "@Old_rChild", SqlDbType.UniqueIdentifier, 0, oldVal);
				
    		// Add params for new values

    		pa = DataObjectUtility.AddParameter(cmd, "@New_rParent", SqlDbType.UniqueIdentifier, 0, dr.rParent);
    		// For example, original (A, B) and current (A, C): the parents are equal, but B
    		// differs from C, so the flag is set at the child check and the procedure runs.
    		if (oldParent != dr.rParent)
    			needToCallSp = true;
    						
    		pa = DataObjectUtility.AddParameter(cmd, "@New_rChild", SqlDbType.UniqueIdentifier, 0, dr.rChild);
    		if (oldVal != dr.rChild)
    			needToCallSp = true;
    						

			if (conn.State != System.Data.ConnectionState.Open)
				conn.Open();

			// When neither id changed, no command is sent, although the connection has already
			// been opened.
			if (needToCallSp)
				cmd.ExecuteNonQuery();		
		}
		#endregion
		
		#region Delete
		
		internal static void Delete(DSWorkflow.RActivity_child dr, string C_UID, SqlConnection conn, SqlTransaction tx)
		{
			RActivity_childDO.Delete(dr, C_UID, conn, tx, true);
		}
		
		internal static void Delete(DSWorkflow.RActivity_child dr, string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");

			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx , CommandType.StoredProcedure);
			cmd.CommandText = "WF_SPXBMDelR_Activity_child";

			SqlParameter pa	= null;
			
			// Both ids are read from the Original version, which stays readable after the row is
			// marked Deleted and names the link as it was stored.
			pa = DataObjectUtility.AddParameter(cmd, "@rParent", SqlDbType.UniqueIdentifier, 0, dr["rParent", DataRowVersion.Original]);
			pa = DataObjectUtility.AddParameter(cmd, "@rChild", SqlDbType.UniqueIdentifier, 0, dr["rChild", DataRowVersion.Original]);
			
			if (conn.State != System.Data.ConnectionState.Open)
		 		conn.Open();
			
			cmd.ExecuteNonQuery();		
			
		}
		
		#endregion
	}

	#endregion
}
