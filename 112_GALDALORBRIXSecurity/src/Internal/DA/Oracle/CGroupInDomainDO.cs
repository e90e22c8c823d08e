/*
 * Writes CGroupInDomain rows to Oracle through three stored procedures, one each for insert,
 * update and delete. The caller supplies the connection and an optional transaction. Each method
 * builds a stored-procedure command with DataObjectUtilityOracle, adds parameters from the row,
 * opens the connection if it is not already open, executes, and disposes the command, leaving the
 * connection open. Update and Delete overloads without a flag forward with optimistic concurrency
 * on, which sends the row's original C_TSTAMP instead of DataObjectUtilityOracle.MaximumTimeStamp.
 */
using Oracle.DataAccess.Client;
using System.Data;
using System;
using System.Security;

namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{
    internal class CGroupInDomainDO
    {
        internal static void Insert(DSSecurity.CGroupInDomain dr,
                             OracleConnection conn, OracleTransaction tx)
        {
            BSAssert.ArgNotNull(conn, "connection");
            BSAssert.ArgNotNull(dr, "data row");

            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(
                    conn,
                    tx,
                    CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMInsC_GroupInDoma";

            OracleParameter p = null;
            p = DataObjectUtilityOracle.AddParameter(
                cmd,
                "p_C_OID",
                OracleDbType.Raw,
                16,
                dr.C_OID);
            // C_OID is the only parameter here switched to InputOutput, so the stored procedure
            // can hand a value back through it; the other parameters keep whatever direction
            // AddParameter assigns.
            p.Direction = System.Data.ParameterDirection.InputOutput;

            p = DataObjectUtilityOracle.AddParameter(
                cmd,
                "p_C_UID",
                OracleDbType.NVarchar2,
                100,
                dr.C_UID);
            p = DataObjectUtilityOracle.AddParameter(
                cmd,
                "p_mInheritsAccess",
                OracleDbType.Decimal,
                1,
                dr.mInheritsAccess);
            p = DataObjectUtilityOracle.AddParameter(
                cmd,
                "p_rInDomain",
                OracleDbType.Raw,
                16,
                dr.rInDomain);
            p = DataObjectUtilityOracle.AddParameter(
                cmd,
                "p_rGroup",
                OracleDbType.Raw,
                16,
                dr.rGroup);
			// The connection is opened only if needed and is not closed afterwards, so a caller
			// passing a closed connection gets it back open.
			if(conn.State != ConnectionState.Open)
				conn.Open();
			// Parameters are matched to the procedure by name, so the order in which they were
			// added does not matter.
			cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();
        }

        internal static void Update(DSSecurity.CGroupInDomain dr,
                             OracleConnection conn, 
                             OracleTransaction tx)
        {
            // Defaults to optimistic concurrency; to send DataObjectUtilityOracle.MaximumTimeStamp
            // in place of the row's timestamp, call the four-argument overload with false.
            Update(dr, conn, tx, true);
        }

        internal static void Update(DSSecurity.CGroupInDomain dr,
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
            cmd.CommandText = "Security_SPXBMUpdC_GroupInDoma";

            OracleParameter p = null;
			Boolean dirty = false;
			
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
            // With the flag on, the timestamp comes from the row's Original version, the value as
            // loaded rather than any later edit. With it off, the fixed MaximumTimeStamp value is
            // sent. Both branches use the same parameter name, so the procedure receives
            // p_C_TSTAMP either way.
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
			// Each mutable column goes through AddUpdateParameter; a non-null return for any of
			// the three sets dirty, and dirty is used only to decide BindByName below.
			if (DataObjectUtilityOracle.AddUpdateParameter( 
				cmd,					/* the oraclecommand to add the param to */ 
				"p_mInheritsAccess",			/* the oraclecommand param name for a new value */
				"p_UPD_mInheritsAccess",		/* the oraclecommand param name for modified indicator */
				OracleDbType.Decimal,
				1,
				dr, 
				dr.Table.Columns[@"mInheritsAccess"]) != null)
				dirty = true;
            
			if (DataObjectUtilityOracle.AddUpdateParameter( 
				cmd,					/* the oraclecommand to add the param to */ 
				"p_rInDomain",			/* the oraclecommand param name for a new value */
				"p_UPD_rInDomain",		/* the oraclecommand param name for modified indicator */
				OracleDbType.Raw,
				16,
				dr, 
				dr.Table.Columns[@"rInDomain"]) != null)
				dirty = true;
            
			if (DataObjectUtilityOracle.AddUpdateParameter( 
				cmd,					/* the oraclecommand to add the param to */ 
				"p_rGroup",			/* the oraclecommand param name for a new value */
				"p_UPD_rGroup",		/* the oraclecommand param name for modified indicator */
				OracleDbType.Raw,
				16,
				dr, 
				dr.Table.Columns[@"rGroup"]) != null)
				dirty = true;
            
			if(conn.State != ConnectionState.Open)
				conn.Open();

			// BindByName is set only when dirty is true; otherwise the command keeps ODP.NET's
			// default positional binding, and parameters are matched by the order in which they
			// were added.
			if (dirty)
                cmd.BindByName = true;
            
			cmd.ExecuteNonQuery();
			cmd.Dispose();
        }

        
        internal static void Delete(DSSecurity.CGroupInDomain dr,
        	String C_UID,
                             OracleConnection conn, 
                             OracleTransaction tx)
        {
            Delete(dr, C_UID, conn, tx,true);
        }

        
        internal static void Delete(DSSecurity.CGroupInDomain dr,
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
            cmd.CommandText = "Security_SPXBMDelC_GroupInDoma";

            OracleParameter p = null;

            // The key comes from the Original version because a row already marked Deleted in its
            // DataTable throws when its current values are read. The UID, by contrast, comes from
            // the C_UID argument rather than from the row.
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
