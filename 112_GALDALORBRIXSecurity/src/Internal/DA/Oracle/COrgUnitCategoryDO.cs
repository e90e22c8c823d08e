/*
 * Inserts, updates and deletes COrgUnitCategory rows by calling one Oracle stored procedure per
 * operation. The rows carry name, description and alias, plus the C_OID, C_UID and C_TSTAMP
 * bookkeeping columns. Every method follows the same sequence: build a stored-procedure command on
 * the caller's connection and transaction, add parameters, open the connection if it is closed,
 * execute, then dispose. The connection is not closed here, and commit or rollback is left to
 * whoever owns tx.
 */
using Oracle.DataAccess.Client;
using System.Data;
using System;
using System.Security;

namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{
    internal class COrgUnitCategoryDO
    {
        internal static void Insert(DSSecurity.COrgUnitCategory dr,
                             OracleConnection conn, OracleTransaction tx)
        {
            BSAssert.ArgNotNull(conn, "connection");
            BSAssert.ArgNotNull(dr, "data row");

            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(
                    conn,
                    tx,
                    CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMInsC_OrgUnitCate";

            OracleParameter p = null;
            p = DataObjectUtilityOracle.AddParameter(
                cmd,
                "p_C_OID",
                OracleDbType.Raw,
                16,
                dr.C_OID);
            // InputOutput on C_OID lets the insert procedure write a value back into this
            // parameter; it is the only parameter given that direction.
            p.Direction = System.Data.ParameterDirection.InputOutput;

            p = DataObjectUtilityOracle.AddParameter(
                cmd,
                "p_C_UID",
                OracleDbType.NVarchar2,
                100,
                dr.C_UID);
            p = DataObjectUtilityOracle.AddParameter(
                cmd,
                "p_mName",
                OracleDbType.NVarchar2,
                255,
                dr.mName);
            p = DataObjectUtilityOracle.AddParameter(
                cmd,
                "p_mDescription",
                OracleDbType.NVarchar2,
                1024,
                dr.mDescription);
            // The sizes 255, 1024 and 20 passed here are the parameter sizes given to Oracle.
            // Update repeats the same sizes for the same columns, so a column widened in one place
            // must be widened in both.
            p = DataObjectUtilityOracle.AddParameter(
                cmd,
                "p_mAlias",
                OracleDbType.NVarchar2,
                20,
                dr.mAlias);
			if(conn.State != ConnectionState.Open)
				conn.Open();
			// Binding by name means the procedure's parameter names must match these strings
			// exactly, but their order need not match.
			cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
        }

        internal static void Update(DSSecurity.COrgUnitCategory dr,
                             OracleConnection conn, 
                             OracleTransaction tx)
        {
            // Forwards with optimistic concurrency turned on.
            Update(dr, conn, tx, true);
        }

        internal static void Update(DSSecurity.COrgUnitCategory dr,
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
            cmd.CommandText = "Security_SPXBMUpdC_OrgUnitCate";

            OracleParameter p = null;
			Boolean dirty = false;
			
            // C_OID and C_UID are always sent with plain AddParameter and their current values,
            // not through AddUpdateParameter, so they are part of every update whether or not they
            // changed.
            p = DataObjectUtilityOracle.AddParameter(
                cmd,
                "p_C_OID",
                OracleDbType.Raw,
                16,
                dr.C_OID);
            p = DataObjectUtilityOracle.AddParameter(
                cmd,
                "p_C_UID",
                OracleDbType.NVarchar2,
                100,
                dr.C_UID);
            // The timestamp is read from the Original row version, so edits made to C_TSTAMP after
            // loading are not what gets sent. When the flag is false, the constant
            // MaximumTimeStamp is sent under the same parameter name.
            if(useOptimisticConcurrencyControl)
				p = DataObjectUtilityOracle.AddTimeStampParameter(
					cmd,
					"p_C_TSTAMP",
					OracleDbType.Raw,
					8,
					dr,
					dr.Table.Columns[@"C_TSTAMP"],
					System.Data.DataRowVersion.Original);
			else
				p = DataObjectUtilityOracle.AddParameter(
					cmd,
					"p_C_TSTAMP",
					OracleDbType.Raw,
					8,
					DataObjectUtilityOracle.MaximumTimeStamp);
			// dirty is only ever set to true and never reset, so one non-null return among the
			// three AddUpdateParameter calls is enough to make it true.
			if (DataObjectUtilityOracle.AddUpdateParameter( 
				cmd,					/* the oraclecommand to add the param to */ 
				"p_mName",			/* the oraclecommand param name for a new value */
				"p_UPD_mName",		/* the oraclecommand param name for modified indicator */
				OracleDbType.NVarchar2,
				255,
				dr, 
				dr.Table.Columns[@"mName"]) != null)
				dirty = true;
            
			if (DataObjectUtilityOracle.AddUpdateParameter( 
				cmd,					/* the oraclecommand to add the param to */ 
				"p_mDescription",			/* the oraclecommand param name for a new value */
				"p_UPD_mDescription",		/* the oraclecommand param name for modified indicator */
				OracleDbType.NVarchar2,
				1024,
				dr, 
				dr.Table.Columns[@"mDescription"]) != null)
				dirty = true;
            
			if (DataObjectUtilityOracle.AddUpdateParameter( 
				cmd,					/* the oraclecommand to add the param to */ 
				"p_mAlias",			/* the oraclecommand param name for a new value */
				"p_UPD_mAlias",		/* the oraclecommand param name for modified indicator */
				OracleDbType.NVarchar2,
				20,
				dr, 
				dr.Table.Columns[@"mAlias"]) != null)
				dirty = true;
            
			if(conn.State != ConnectionState.Open)
				conn.Open();

			// When none of the three calls returned non-null, BindByName stays at its default of
			// false and the parameters bind by position.
			if (dirty)
                cmd.BindByName = true;
            
			cmd.ExecuteNonQuery();
			cmd.Dispose();
        }

        
        internal static void Delete(DSSecurity.COrgUnitCategory dr,
        	String C_UID,
                             OracleConnection conn, 
                             OracleTransaction tx)
        {
            Delete(dr, C_UID, conn, tx,true);
        }

        
        /// <summary>
        /// The C_UID argument supplied by the caller, not the row's own C_UID column, is what gets
        /// sent.
        /// </summary>
        internal static void Delete(DSSecurity.COrgUnitCategory dr,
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
            cmd.CommandText = "Security_SPXBMDelC_OrgUnitCate";

            OracleParameter p = null;

            // The Original version is used because a row marked Deleted no longer exposes current
            // values, and reading them would throw.
            p = DataObjectUtilityOracle.AddParameter(
            	cmd,
            	"p_C_OID",
            	OracleDbType.Raw,
            	16,
            	dr["C_OID", System.Data.DataRowVersion.Original]);
            p = DataObjectUtilityOracle.AddParameter(
            	cmd,
            	"p_C_UID",
            	OracleDbType.NVarchar2,
				100,
            	C_UID);
            if(useOptimisticConcurrencyControl)
				p = DataObjectUtilityOracle.AddTimeStampParameter(
					cmd,
					"p_C_TSTAMP",
					OracleDbType.Raw,
					8,
					dr,
					dr.Table.Columns[@"C_TSTAMP"],
					System.Data.DataRowVersion.Original);
			else
				p = DataObjectUtilityOracle.AddParameter(
					cmd,
					"p_C_TSTAMP",
					OracleDbType.Raw,
					8,
					DataObjectUtilityOracle.MaximumTimeStamp);
			if(conn.State != ConnectionState.Open)
				conn.Open();
			cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
        }
    }
}
