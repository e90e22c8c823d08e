using Oracle.DataAccess.Client;
using System.Data;
using System;
using System.Security;

namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{
    /// <summary>
    /// Writes C_Group rows through stored procedures. Every call runs on the caller's connection
    /// and transaction, opens the connection if it is closed, and leaves it open afterwards.
    /// </summary>
    internal class CGroupDO
    {
        /// <summary>
        /// Inserts one group row. p_C_OID is in-out, so the procedure can return the identifier it
        /// stores, and the caller reads it back from the parameter.
        /// </summary>
        internal static void Insert(DSSecurity.CGroup dr,
                             OracleConnection conn, OracleTransaction tx)
        {
            BSAssert.ArgNotNull(conn, "connection");
            BSAssert.ArgNotNull(dr, "data row");

            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(
                    conn,
                    tx,
                    CommandType.StoredProcedure);
            // The procedure name is fixed by the database schema, and every parameter name below
            // must match a parameter of that procedure.
            cmd.CommandText = "Security_SPXBMInsC_Group";

            OracleParameter p = null;
            p = DataObjectUtilityOracle.AddParameter(
                cmd,
                "p_C_OID",
                OracleDbType.Raw,
                16,
                dr.C_OID);
            // Set after AddParameter returns, because the helper creates the parameter with its
            // default direction. Without InputOutput, any value the procedure writes back to
            // p_C_OID is discarded.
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
            p = DataObjectUtilityOracle.AddParameter(
                cmd,
                "p_mDomainAlias",
                OracleDbType.NVarchar2,
                20,
                dr.mDomainAlias);
            p = DataObjectUtilityOracle.AddParameter(
                cmd,
                "p_mOuAlias",
                OracleDbType.NVarchar2,
                20,
                dr.mOuAlias);
            p = DataObjectUtilityOracle.AddParameter(
                cmd,
                "p_mAlias",
                OracleDbType.NVarchar2,
                20,
                dr.mAlias);
            p = DataObjectUtilityOracle.AddParameter(
                cmd,
                "p_mResponsible",
                OracleDbType.NVarchar2,
                255,
                dr.mResponsible);
            // The flag columns are sent as one-digit decimals, so each value is expected to be 0
            // or 1.
            p = DataObjectUtilityOracle.AddParameter(
                cmd,
                "p_mAdministrator",
                OracleDbType.Decimal,
                1,
                dr.mAdministrator);
            p = DataObjectUtilityOracle.AddParameter(
                cmd,
                "p_mInheritRoles",
                OracleDbType.Decimal,
                1,
                dr.mInheritRoles);
            p = DataObjectUtilityOracle.AddParameter(
                cmd,
                "p_mActive",
                OracleDbType.Decimal,
                1,
                dr.mActive);
            p = DataObjectUtilityOracle.AddParameter(
                cmd,
                "p_rInOU",
                OracleDbType.Raw,
                16,
                dr.rInOU);
			// The connection may be passed in closed. Opening it here lets the helper be used
			// without a prior Open, and the connection is not closed again afterwards.
			if(conn.State != ConnectionState.Open)
				conn.Open();
			// ODP.NET binds parameters by position unless BindByName is true. Named binding is
			// needed here because the order in which parameters were added is not tied to the
			// order of the procedure's parameters.
			cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			// Dispose is not reached if ExecuteNonQuery throws.
			cmd.Dispose();
        }

        /// <summary>
        /// Uses the timestamp check by default.
        /// </summary>
        internal static void Update(DSSecurity.CGroup dr,
                             OracleConnection conn, 
                             OracleTransaction tx)
        {
            Update(dr, conn, tx, true);
        }

        /// <summary>
        /// Sends every column with a separate modified indicator (p_UPD_*), so the procedure can
        /// change only the columns that changed. With useOptimisticConcurrencyControl the row's
        /// original timestamp is sent; otherwise MaximumTimeStamp is sent in its place.
        /// </summary>
        internal static void Update(DSSecurity.CGroup dr,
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
            cmd.CommandText = "Security_SPXBMUpdC_Group";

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
            // The Original row version is the timestamp as it was read from the database. The
            // procedure can compare it with the stored value to detect that another session
            // changed the row in between.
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
			// AddUpdateParameter returns non-null only for a column the helper treats as modified.
			// dirty records whether at least one column did.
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
				"p_mDomainAlias",			/* the oraclecommand param name for a new value */
				"p_UPD_mDomainAlias",		/* the oraclecommand param name for modified indicator */
				OracleDbType.NVarchar2,
				20,
				dr, 
				dr.Table.Columns[@"mDomainAlias"]) != null)
				dirty = true;
            
			if (DataObjectUtilityOracle.AddUpdateParameter( 
				cmd,					/* the oraclecommand to add the param to */ 
				"p_mOuAlias",			/* the oraclecommand param name for a new value */
				"p_UPD_mOuAlias",		/* the oraclecommand param name for modified indicator */
				OracleDbType.NVarchar2,
				20,
				dr, 
				dr.Table.Columns[@"mOuAlias"]) != null)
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
            
			if (DataObjectUtilityOracle.AddUpdateParameter( 
				cmd,					/* the oraclecommand to add the param to */ 
				"p_mResponsible",			/* the oraclecommand param name for a new value */
				"p_UPD_mResponsible",		/* the oraclecommand param name for modified indicator */
				OracleDbType.NVarchar2,
				255,
				dr, 
				dr.Table.Columns[@"mResponsible"]) != null)
				dirty = true;
            
			if (DataObjectUtilityOracle.AddUpdateParameter( 
				cmd,					/* the oraclecommand to add the param to */ 
				"p_mAdministrator",			/* the oraclecommand param name for a new value */
				"p_UPD_mAdministrator",		/* the oraclecommand param name for modified indicator */
				OracleDbType.Decimal,
				1,
				dr, 
				dr.Table.Columns[@"mAdministrator"]) != null)
				dirty = true;
            
			if (DataObjectUtilityOracle.AddUpdateParameter( 
				cmd,					/* the oraclecommand to add the param to */ 
				"p_mInheritRoles",			/* the oraclecommand param name for a new value */
				"p_UPD_mInheritRoles",		/* the oraclecommand param name for modified indicator */
				OracleDbType.Decimal,
				1,
				dr, 
				dr.Table.Columns[@"mInheritRoles"]) != null)
				dirty = true;
            
			if (DataObjectUtilityOracle.AddUpdateParameter( 
				cmd,					/* the oraclecommand to add the param to */ 
				"p_mActive",			/* the oraclecommand param name for a new value */
				"p_UPD_mActive",		/* the oraclecommand param name for modified indicator */
				OracleDbType.Decimal,
				1,
				dr, 
				dr.Table.Columns[@"mActive"]) != null)
				dirty = true;
            
			if (DataObjectUtilityOracle.AddUpdateParameter( 
				cmd,					/* the oraclecommand to add the param to */ 
				"p_rInOU",			/* the oraclecommand param name for a new value */
				"p_UPD_rInOU",		/* the oraclecommand param name for modified indicator */
				OracleDbType.Raw,
				16,
				dr, 
				dr.Table.Columns[@"rInOU"]) != null)
				dirty = true;
            
			if(conn.State != ConnectionState.Open)
				conn.Open();

			// BindByName is set only when at least one column was modified.
			if (dirty)
                cmd.BindByName = true;
            
			cmd.ExecuteNonQuery();
			cmd.Dispose();
        }

        
        /// <summary>
        /// Uses the timestamp check by default. C_UID is passed separately instead of being taken
        /// from the row.
        /// </summary>
        internal static void Delete(DSSecurity.CGroup dr,
        	String C_UID,
                             OracleConnection conn, 
                             OracleTransaction tx)
        {
            Delete(dr, C_UID, conn, tx,true);
        }

        
        /// <summary>
        /// Key values come from the Original row version, so this also works on a row already
        /// marked Deleted, where current values cannot be read.
        /// </summary>
        internal static void Delete(DSSecurity.CGroup dr,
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
            cmd.CommandText = "Security_SPXBMDelC_Group";

            OracleParameter p = null;

            // Reading the current version of a deleted DataRow throws, so the Original version
            // must be used here.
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
            // Uses the same timestamp rule as Update: either the original C_TSTAMP, or
            // MaximumTimeStamp when the check is turned off.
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
