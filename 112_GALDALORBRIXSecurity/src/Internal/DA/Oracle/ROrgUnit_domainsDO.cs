/*
 * Maintains link rows of DSSecurity.ROrgUnit_domains, where each row is keyed only by the 16-byte
 * values rOrgUnits and rDomains. It uses one stored procedure each for insert, update and delete.
 * Every method checks its arguments with BSAssert and creates a stored-procedure command on the
 * connection and transaction it is given. It then sets name binding, opens the connection when it
 * is not open, and runs the command.
 */
using System;
using System.Data;
using Oracle.DataAccess.Client;
using GALDALOR.BRIX.Security;
using GALDALOR.BRIX.Security.Internal;

namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{
  /// <summary>
  /// Holds no fields, so every call depends only on its arguments.
  /// </summary>
  internal class ROrgUnit_domainsDO
  {

    /// <summary>
    /// Sends both references from the row's current values. The composite pair is the whole key, so
    /// no OID or timestamp is involved.
    /// </summary>
    internal static void Insert(DSSecurity.ROrgUnit_domains dr, OracleConnection conn, OracleTransaction tx)
    {
      #region Check Preconditions

      BSAssert.ArgNotNull(conn, "connection");
      BSAssert.ArgNotNull(dr, "data row");

      #endregion
      #region Declarations

      OracleCommand comm = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
      comm.CommandText = "Security_SPXBMInsR_OrgUnit_dom";
      OracleParameter parm = null;

      #endregion
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_rOrgUnits", OracleDbType.Raw, 16, dr.rOrgUnits);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_rDomains", OracleDbType.Raw, 16, dr.rDomains);

      if(conn.State != ConnectionState.Open) conn.Open();
      comm.BindByName = true;
      comm.ExecuteNonQuery();
      comm.Dispose();
    }

    internal static void Update(DSSecurity.ROrgUnit_domains dr, OracleConnection conn, OracleTransaction tx)
    {
      // Do Update with Optimistic Concurrency On by Default
      Update(dr, conn, tx, true);
    }

    /// <summary>
    /// Passes the old pair, read from the Original version, as p_Old_rOrgUnits and p_Old_rDomains,
    /// and the current pair as p_New_rOrgUnits and p_New_rDomains.
    /// </summary>
    internal static void Update(DSSecurity.ROrgUnit_domains dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
    {
      #region Check Preconditions

      BSAssert.ArgNotNull(conn, "conn");
      BSAssert.ArgNotNull(dr, "data row");

      #endregion
      #region Declarations

      OracleCommand comm = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
      comm.CommandText = "Security_SPXBMUpdR_OrgUnit_dom";
      OracleParameter parm = null;

      bool doUpdate = false;
      Guid oldID = Guid.Empty;

      #endregion

      #region Parameters

      // The Original version exists only for rows that were loaded or accepted. For an Added row
      // this read throws VersionNotFoundException, and a DBNull value makes the Guid cast fail.
      oldID = (Guid)dr["rOrgUnits", DataRowVersion.Original];
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_Old_rOrgUnits", OracleDbType.Raw, 16, oldID);
      oldID = (Guid)dr["rDomains", DataRowVersion.Original];
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_Old_rDomains", OracleDbType.Raw, 16, oldID);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_New_rOrgUnits", OracleDbType.Raw, 16, dr.rOrgUnits);
      if (oldID != dr.rOrgUnits) doUpdate = true;
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_New_rDomains", OracleDbType.Raw, 16, dr.rDomains);
      if (oldID != dr.rDomains) doUpdate = true;

      #endregion

      if(conn.State != ConnectionState.Open) conn.Open();
      if(doUpdate) comm.BindByName = true;
      comm.ExecuteNonQuery();
      comm.Dispose();
    }

    internal static void Delete(DSSecurity.ROrgUnit_domains dr, string C_UID, OracleConnection conn, OracleTransaction tx)
    {
      // Do Delete with Optimistic Concurrency On by Default
      Delete(dr, C_UID, conn, tx, true);
    }

    /// <summary>
    /// Takes both key values from the Original version, so an edited row is deleted by its former
    /// pair, and a row already marked Deleted, which has only that version, can still be read.
    /// </summary>
    internal static void Delete(DSSecurity.ROrgUnit_domains dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
    {
      #region Check Preconditions

      BSAssert.ArgNotNull(conn, "conn");
      BSAssert.ArgNotNull(dr, "data row");
      #endregion
      #region Declarations

      OracleCommand comm = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
      comm.CommandText = "Security_SPXBMDelR_OrgUnit_dom";
      OracleParameter parm = null;

      #endregion

      #region Parameters

      parm = DataObjectUtilityOracle.AddParameter(comm, "p_rOrgUnits", OracleDbType.Raw, 16, dr["rOrgUnits", DataRowVersion.Original]);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_rDomains", OracleDbType.Raw, 16, dr["rDomains", DataRowVersion.Original]);

      #endregion

      #region Do Delete


      // An already open connection is reused as it is, and it is left open after the command is
      // disposed.
      if(conn.State != ConnectionState.Open) conn.Open();
      comm.BindByName = true;
      comm.ExecuteNonQuery();
      comm.Dispose();
      #endregion
    }
  }
}
