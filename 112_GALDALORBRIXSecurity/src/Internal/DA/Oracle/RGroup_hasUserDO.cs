/*
 * Persists RGroup_hasUser link rows through Oracle stored procedures for insert, update and
 * delete. Each link is identified by the pair of GUIDs rMemberOf and rHasUser rather than by an
 * OID. Update sends both the original pair and the new pair, so a link can be moved to different
 * endpoints, and Delete locates the row by its original pair. Neither Insert parameter is
 * InputOutput, and no method here sends a timestamp.
 */
using Oracle.DataAccess.Client;
using System.Data;
using System;
using System.Security;

namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{
    internal class RGroup_hasUserDO
    {
        internal static void Insert(DSSecurity.RGroup_hasUser dr,
                             OracleConnection conn, OracleTransaction tx)
        {
            BSAssert.ArgNotNull(conn, "connection");
            BSAssert.ArgNotNull(dr, "data row");

            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(
                    conn,
                    tx,
                    CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMInsR_Group_hasUs";

            OracleParameter p = null;
            // Insert sends only the two link columns; the pair itself is what the row consists of.
            p = DataObjectUtilityOracle.AddParameter(
                cmd,
                "p_rMemberOf",
                OracleDbType.Raw,
                16,
                dr.rMemberOf);
            p = DataObjectUtilityOracle.AddParameter(
                cmd,
                "p_rHasUser",
                OracleDbType.Raw,
                16,
                dr.rHasUser);
			if(conn.State != ConnectionState.Open)
				conn.Open();
			cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
        }

        internal static void Update(DSSecurity.RGroup_hasUser dr,
                             OracleConnection conn, 
                             OracleTransaction tx)
        {
            Update(dr, conn, tx, true);
        }

        internal static void Update(DSSecurity.RGroup_hasUser dr,
                             OracleConnection conn, 
                             OracleTransaction tx,
                             Boolean useOptimisticConcurrencyControl)
        {
            BSAssert.ArgNotNull(conn, "conn");
            BSAssert.ArgNotNull(dr, "data row");

            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(
                conn,
                tx,
                CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMUpdR_Group_hasUs";

            OracleParameter p = null;
			Boolean dirty = false;
			
			Guid OldId = Guid.Empty;

			// Reading the Original version throws for a row that has none, such as a newly added
			// row, and the cast to Guid throws if the original value is DBNull. OldId is reused
			// for the second key column below.
			OldId = (Guid)dr[dr.Table.Columns[@"rMemberOf"], System.Data.DataRowVersion.Original];
            p = DataObjectUtilityOracle.AddParameter(
                cmd,
                "p_Old_rMemberOf",
                OracleDbType.Raw,
                16,
                OldId);

			OldId = (Guid)dr[dr.Table.Columns[@"rHasUser"], System.Data.DataRowVersion.Original];
            p = DataObjectUtilityOracle.AddParameter(
                cmd,
                "p_Old_rHasUser",
                OracleDbType.Raw,
                16,
                OldId);
			
			// The New pair comes from the row's current values, so an unchanged row sends
			// identical Old and New pairs.
			p = DataObjectUtilityOracle.AddParameter(
				cmd,
				"p_New_rMemberOf",
				OracleDbType.Raw,
				16,
            	dr.rMemberOf);
			if (OldId != dr.rMemberOf)
                dirty = true;
			
			p = DataObjectUtilityOracle.AddParameter(
				cmd,
				"p_New_rHasUser",
				OracleDbType.Raw,
				16,
            	dr.rHasUser);
			if (OldId != dr.rHasUser)
                dirty = true;
			// The connection is opened only if it is not already open, and it stays open after
			// this method returns.
			if(conn.State != ConnectionState.Open)
				conn.Open();

			// BindByName is set only when dirty is true; otherwise the four parameters bind by
			// position, in the order Old rMemberOf, Old rHasUser, New rMemberOf, New rHasUser.
			if (dirty)
                cmd.BindByName = true;
            
			cmd.ExecuteNonQuery();
			cmd.Dispose();
        }

        
        internal static void Delete(DSSecurity.RGroup_hasUser dr,
        	String C_UID,
                             OracleConnection conn, 
                             OracleTransaction tx)
        {
            Delete(dr, C_UID, conn, tx,true);
        }

        
        internal static void Delete(DSSecurity.RGroup_hasUser dr,
        	String C_UID,
                             OracleConnection conn, 
                             OracleTransaction tx,
                             Boolean useOptimisticConcurrencyControl)
        {
            BSAssert.ArgNotNull(conn, "conn");
            BSAssert.ArgNotNull(dr, "data row");

            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(
                conn,
                tx,
                CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMDelR_Group_hasUs";

            OracleParameter p = null;

            // Both key values come from the Original version, which stays readable after the row
            // is marked Deleted, and together they identify the link to remove.
            p = DataObjectUtilityOracle.AddParameter(
            	cmd,
            	"p_rMemberOf",
            	OracleDbType.Raw,
            	16,
            	dr["rMemberOf", System.Data.DataRowVersion.Original]);
            p = DataObjectUtilityOracle.AddParameter(
            	cmd,
            	"p_rHasUser",
            	OracleDbType.Raw,
            	16,
            	dr["rHasUser", System.Data.DataRowVersion.Original]);
			if(conn.State != ConnectionState.Open)
				conn.Open();
			cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
        }
    }
}
