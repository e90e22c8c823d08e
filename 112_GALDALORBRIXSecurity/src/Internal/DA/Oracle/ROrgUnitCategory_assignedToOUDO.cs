/*
 * Maintains link rows of DSSecurity.ROrgUnitCategory_assignedToOU, each identified solely by the
 * pair of 16-byte values rCategories and rAssignedToOU, through insert, update and delete stored
 * procedures. None of the commands carry an OID or a timestamp parameter. Each method follows the
 * same path: assert the arguments, build a command on the caller's connection and transaction,
 * bind by name, open if needed and execute.
 */
using System;
using System.Data;
using Oracle.DataAccess.Client;
using GALDALOR.BRIX.Security;
using GALDALOR.BRIX.Security.Internal;

namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{
  /// <summary>
  /// Static and stateless, like the other data objects in this namespace.
  /// </summary>
  internal class ROrgUnitCategory_assignedToOUDO
  {

    /// <summary>
    /// A link needs only its two references. There is no OID for the procedure to return, so no
    /// parameter here is InputOutput.
    /// </summary>
    internal static void Insert(DSSecurity.ROrgUnitCategory_assignedToOU dr, OracleConnection conn, OracleTransaction tx)
    {
      #region Check Preconditions

      BSAssert.ArgNotNull(conn, "connection");
      BSAssert.ArgNotNull(dr, "data row");

      #endregion
      #region Declarations

      OracleCommand comm = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
      comm.CommandText = "Security_SPXBMInsR_OrgUnitCa_9";
      OracleParameter parm = null;

      #endregion
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_rCategories", OracleDbType.Raw, 16, dr.rCategories);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_rAssignedToOU", OracleDbType.Raw, 16, dr.rAssignedToOU);

      if(conn.State != ConnectionState.Open) conn.Open();
      comm.BindByName = true;
      comm.ExecuteNonQuery();
      comm.Dispose();
    }

    internal static void Update(DSSecurity.ROrgUnitCategory_assignedToOU dr, OracleConnection conn, OracleTransaction tx)
    {
      // Do Update with Optimistic Concurrency On by Default
      Update(dr, conn, tx, true);
    }

    /// <summary>
    /// Sends the pair as it was, from the Original version, as p_Old_ parameters and the pair as it
    /// is now as p_New_ parameters, so the procedure receives both the former and the new key.
    /// </summary>
    internal static void Update(DSSecurity.ROrgUnitCategory_assignedToOU dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
    {
      #region Check Preconditions

      BSAssert.ArgNotNull(conn, "conn");
      BSAssert.ArgNotNull(dr, "data row");

      #endregion
      #region Declarations

      OracleCommand comm = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
      comm.CommandText = "Security_SPXBMUpdR_OrgUnitCa_9";
      OracleParameter parm = null;

      bool doUpdate = false;
      Guid oldID = Guid.Empty;

      #endregion

      #region Parameters

      // Reading the Original version throws VersionNotFoundException for a row that has none, such
      // as one still in the Added state. The Guid cast throws if the original value is DBNull.
      oldID = (Guid)dr["rCategories", DataRowVersion.Original];
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_Old_rCategories", OracleDbType.Raw, 16, oldID);
      oldID = (Guid)dr["rAssignedToOU", DataRowVersion.Original];
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_Old_rAssignedToOU", OracleDbType.Raw, 16, oldID);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_New_rCategories", OracleDbType.Raw, 16, dr.rCategories);
      if (oldID != dr.rCategories) doUpdate = true;
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_New_rAssignedToOU", OracleDbType.Raw, 16, dr.rAssignedToOU);
      if (oldID != dr.rAssignedToOU) doUpdate = true;

      #endregion

      if(conn.State != ConnectionState.Open) conn.Open();
      if(doUpdate) comm.BindByName = true;
      comm.ExecuteNonQuery();
      comm.Dispose();
    }

    internal static void Delete(DSSecurity.ROrgUnitCategory_assignedToOU dr, string C_UID, OracleConnection conn, OracleTransaction tx)
    {
      // Do Delete with Optimistic Concurrency On by Default
      Delete(dr, C_UID, conn, tx, true);
    }

    /// <summary>
    /// Both key values come from the Original version. This targets the link as it was before any
    /// edit and keeps a row in the Deleted state readable, since such a row has no current version.
    /// </summary>
    internal static void Delete(DSSecurity.ROrgUnitCategory_assignedToOU dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
    {
      #region Check Preconditions

      BSAssert.ArgNotNull(conn, "conn");
      BSAssert.ArgNotNull(dr, "data row");
      #endregion
      #region Declarations

      OracleCommand comm = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
      comm.CommandText = "Security_SPXBMDelR_OrgUnitCa_9";
      OracleParameter parm = null;

      #endregion

      #region Parameters

      parm = DataObjectUtilityOracle.AddParameter(comm, "p_rCategories", OracleDbType.Raw, 16, dr["rCategories", DataRowVersion.Original]);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_rAssignedToOU", OracleDbType.Raw, 16, dr["rAssignedToOU", DataRowVersion.Original]);

      #endregion

      #region Do Delete


      // Opens the connection only if it is not already Open. The caller's transaction, set on the
      // command by CreateCommand, stays in force.
      if(conn.State != ConnectionState.Open) conn.Open();
      comm.BindByName = true;
      comm.ExecuteNonQuery();
      comm.Dispose();
      #endregion
    }
  }
}
