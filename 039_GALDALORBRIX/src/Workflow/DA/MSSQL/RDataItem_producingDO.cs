/*
 * Maintains link rows in the using/producing relation, where each row is just the pair of Guids
 * rUsing and rProducing and that pair is also the row's key. Insert sends the current pair. Update
 * sends both the original and the current pair and calls its procedure only if either value
 * differs. Delete sends the original pair. As in the other data-object classes, the connection is
 * opened on demand and left open, and the caller's transaction is never ended here.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;
using DS = GALDALOR.BRIX.Workflow.DSWorkflow;

namespace GALDALOR.BRIX.Workflow.DA.MSSQL
{
    internal class RDataItem_producingDO
    {

        internal static void Insert(
               DS.RDataItem_producing dr,
                        SqlConnection conn,
                        SqlTransaction tx
                        )
        { 

            BxAssert.ArgNotNull(conn, "connection");
            BxAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            
            cmd.CommandText = "WF_SPXBMInsR_DataItem_producing";

            SqlParameter par = null;

			// The pair itself is the row's identity; no key is read back after the insert.
			par = DataObjectUtility.AddParameter(cmd, "@rUsing", SqlDbType.UniqueIdentifier, 0, dr.rUsing);        
			par = DataObjectUtility.AddParameter(cmd, "@rProducing", SqlDbType.UniqueIdentifier, 0, dr.rProducing);
            if (conn.State != ConnectionState.Open) 
                conn.Open();
            
            cmd.ExecuteNonQuery();
        
        }


        internal static void Update(
               DS.RDataItem_producing dr,
                        SqlConnection conn,
                        SqlTransaction tx
                        )
        {
            Update(dr, conn, tx, true);
        }

        /// <summary>
        /// Because the key is the data, Update can move a link from one pair to another. The old
        /// pair locates the row and the new pair replaces it.
        /// </summary>
        internal static void Update(
               DS.RDataItem_producing dr,
                        SqlConnection conn,
                        SqlTransaction tx,
                        bool useOptimisticConcurrencyControl
                        )
        { 

            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            
            cmd.CommandText = "WF_SPXBMUpdR_DataItem_producing";

            SqlParameter par = null;

			bool updateOccurred = false;

			// oldKeyValue first holds the original rUsing and is then reused for the original
			// rProducing; oldUsingValue keeps the first value for the rUsing comparison.
			Guid oldKeyValue = Guid.Empty;

			// The row needs an Original version holding a Guid. A newly added, never-accepted row
			// throws VersionNotFoundException, and a DBNull value fails the unboxing cast with
			// InvalidCastException.
			oldKeyValue = (Guid)dr[dr.Table.Columns["rUsing"], DataRowVersion.Original];
			par = DataObjectUtility.AddParameter(cmd, "@Old_rUsing", SqlDbType.UniqueIdentifier, 0, oldKeyValue);
			Guid oldUsingValue = oldKeyValue;
			oldKeyValue = (Guid)dr[dr.Table.Columns["rProducing"], DataRowVersion.Original];
			par = DataObjectUtility.AddParameter(cmd, "@Old_rProducing", SqlDbType.UniqueIdentifier, 0, oldKeyValue);
			par = DataObjectUtility.AddParameter(cmd, "@New_rUsing", SqlDbType.UniqueIdentifier, 0, dr.rUsing);  
			if (oldUsingValue != dr.rUsing)
				updateOccurred = true;
			par = DataObjectUtility.AddParameter(cmd, "@New_rProducing", SqlDbType.UniqueIdentifier, 0, dr.rProducing);

			// At this point oldKeyValue is the original rProducing. Example: with original (A,B)
			// and current (A,C), rUsing matches but rProducing differs, so the procedure runs with
			// Old (A,B) and New (A,C).
			if (oldKeyValue != dr.rProducing)
				updateOccurred = true;

                // The connection is opened even when neither Guid changed and nothing executes.
                if (conn.State != ConnectionState.Open) 
                    conn.Open();

                if (updateOccurred)
                    cmd.ExecuteNonQuery();
        
        }

        internal static void Delete(
                        DS.RDataItem_producing dr,
                        string C_UID,
						SqlConnection conn, 
                        SqlTransaction tx
                        )
        {
            Delete(dr, C_UID, conn, tx, true);
        }

        internal static void Delete(
                        DS.RDataItem_producing dr,
                        string C_UID,
						SqlConnection conn, 
                        SqlTransaction tx,
                        bool useOptimisticConcurrencyControl
                        )
        { 

            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            
            cmd.CommandText = "WF_SPXBMDelR_DataItem_producing";

            SqlParameter par = null;

			// The Original versions locate the link, since a row marked Deleted has no Current
			// values to read.
			par = DataObjectUtility.AddParameter(cmd, "@rUsing", SqlDbType.UniqueIdentifier, 0, dr["rUsing",DataRowVersion.Original]);
			par = DataObjectUtility.AddParameter(cmd, "@rProducing", SqlDbType.UniqueIdentifier, 0, dr["rProducing",DataRowVersion.Original]);
            if (conn.State != ConnectionState.Open) 
                conn.Open();

            // Runs on every call, whether or not the pair still exists in the database.
            cmd.ExecuteNonQuery();
        
        }
    }
}
