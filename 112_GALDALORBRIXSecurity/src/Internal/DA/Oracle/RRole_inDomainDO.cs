/*
 * Writes rows of the DSSecurity.RRole_inDomain table to Oracle through stored procedures, with one
 * static method each for insert, update and delete. Each method checks its connection and row
 * arguments and builds a stored-procedure command on the caller's connection and transaction. It
 * then adds the two key columns as Raw parameters of size 16, opens the connection if it is not
 * open, runs the command and disposes it. The connection is not closed here, so the caller owns it
 * and its transaction.
 */
using System;
using System.Data;
using GALDALOR.BRIX.Security;
using GALDALOR.BRIX.Security.Internal;
using GALDALOR.BRIX.Security.Internal.DA;
using GALDALOR.BRIX.Security.Internal.DA.Oracle;
namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{
	internal class RRole_inDomainDO 
	{
		/// <summary>
		/// Inserts the row's current rRole and rInDomain values as a new pair.
		/// </summary>
		internal static void Insert(DSSecurity.RRole_inDomain dr, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx)
		{
			BSAssert.ArgNotNull(conn,"connection");
			BSAssert.ArgNotNull(dr,"data row");

			global::Oracle.DataAccess.Client.OracleCommand oraCmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			oraCmd.CommandText = "Security_SPXBMInsR_Role_inDomain";
			global::Oracle.DataAccess.Client.OracleParameter sqlParam = null;

			sqlParam = DataObjectUtilityOracle.AddParameter(oraCmd, "p_rRole",global::Oracle.DataAccess.Client.OracleDbType.Raw,16, dr.rRole);
			sqlParam = DataObjectUtilityOracle.AddParameter(oraCmd, "p_rInDomain",global::Oracle.DataAccess.Client.OracleDbType.Raw,16, dr.rInDomain);

			if(conn.State != ConnectionState.Open)
				conn.Open(); 
			// BindByName makes ODP.NET match parameters to procedure arguments by name instead of
			// by the order they were added.
			oraCmd.BindByName = true;

			oraCmd.ExecuteNonQuery();
			oraCmd.Dispose();
		}

		/// <summary>
		/// Shorter overload that passes true for the concurrency flag.
		/// </summary>
		internal static void Update(DSSecurity.RRole_inDomain dr, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx)
		{
			Update(dr, conn, tx, true);
		}
		
		/// <summary>
		/// Passes the original key values, to find the stored pair, and the current values, which
		/// replace it.
		/// </summary>
		internal static void Update(DSSecurity.RRole_inDomain dr, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BSAssert.ArgNotNull(conn,"conn");
			BSAssert.ArgNotNull(dr,"data row");

			global::Oracle.DataAccess.Client.OracleCommand oraCmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			oraCmd.CommandText = "Security_SPXBMUpdR_Role_inDomain";
			global::Oracle.DataAccess.Client.OracleParameter sqlParam=null;

			bool bindingChanged = false;
			Guid newValue = System.Guid.Empty;
			// Reading DataRowVersion.Original throws if the row has no original version, for
			// example a row added and not yet accepted.
			newValue = (System.Guid)dr[dr.Table.Columns["rRole"],DataRowVersion.Original];
			sqlParam = DataObjectUtilityOracle.AddParameter(oraCmd, "p_Old_rRole",global::Oracle.DataAccess.Client.OracleDbType.Raw,16, newValue);
			newValue = (System.Guid)dr[dr.Table.Columns["rInDomain"],DataRowVersion.Original];
			sqlParam = DataObjectUtilityOracle.AddParameter(oraCmd, "p_Old_rInDomain",global::Oracle.DataAccess.Client.OracleDbType.Raw,16, newValue);

			sqlParam = DataObjectUtilityOracle.AddParameter(oraCmd, "p_New_rRole",global::Oracle.DataAccess.Client.OracleDbType.Raw,16, dr.rRole);
			if(newValue != dr.rRole)
				bindingChanged = true;
			sqlParam = DataObjectUtilityOracle.AddParameter(oraCmd, "p_New_rInDomain",global::Oracle.DataAccess.Client.OracleDbType.Raw,16, dr.rInDomain);
			if(newValue != dr.rInDomain)
				bindingChanged = true;

			if(conn.State != ConnectionState.Open)
				conn.Open(); 

			// When bindingChanged stays false, parameters bind by position, so the order
			// Old_rRole, Old_rInDomain, New_rRole, New_rInDomain must match the procedure's
			// argument list.
			if(bindingChanged) oraCmd.BindByName = true;
			oraCmd.ExecuteNonQuery();
			oraCmd.Dispose();
		}

		/// <summary>
		/// Shorter overload that passes true for the concurrency flag.
		/// </summary>
		internal static void Delete(DSSecurity.RRole_inDomain dr, string C_UID, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx)
		{
			Delete(dr, C_UID, conn, tx, true);
		}
		
		/// <summary>
		/// Finds the pair by its original key values, so it also works on a row already marked
		/// Deleted, whose current values cannot be read.
		/// </summary>
		internal static void Delete(DSSecurity.RRole_inDomain dr, string C_UID, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BSAssert.ArgNotNull(conn,"conn");
			BSAssert.ArgNotNull(dr,"data row");

			global::Oracle.DataAccess.Client.OracleCommand oraCmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			oraCmd.CommandText = "Security_SPXBMDelR_Role_inDomain";
			global::Oracle.DataAccess.Client.OracleParameter sqlParam = null;

			sqlParam = DataObjectUtilityOracle.AddParameter(oraCmd, "p_rRole",global::Oracle.DataAccess.Client.OracleDbType.Raw,16, dr["rRole",DataRowVersion.Original]);
			sqlParam = DataObjectUtilityOracle.AddParameter(oraCmd, "p_rInDomain",global::Oracle.DataAccess.Client.OracleDbType.Raw,16, dr["rInDomain",DataRowVersion.Original]);

			if(conn.State != ConnectionState.Open)
				conn.Open(); 
			oraCmd.BindByName = true;

			oraCmd.ExecuteNonQuery();
			oraCmd.Dispose();
		}
	}
}
