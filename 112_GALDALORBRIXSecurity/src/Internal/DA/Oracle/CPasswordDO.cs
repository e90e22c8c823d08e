/*
 * Writes password rows of the typed DSSecurity.CPassword table to Oracle through one insert, one
 * update and one delete stored procedure. Each method asserts its arguments and builds a
 * stored-procedure command on the caller's connection and transaction. It then binds by name,
 * opens the connection only when needed, and executes. A row carries the key C_OID and C_UID, a
 * timestamp, mPassword, mExpiryDate and the 16-byte rUser value.
 */
using System.Data;
using Oracle.DataAccess.Client;
using GALDALOR.BRIX.Security;
using GALDALOR.BRIX.Security.Internal;

namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{
  internal class CPasswordDO
  {

    /// <summary>
    /// All columns are taken from the row's current values. mPassword is passed exactly as it sits
    /// in the row, since this method does not transform it, as an NVarchar2 of up to 255
    /// characters.
    /// </summary>
    internal static void Insert(DSSecurity.CPassword dr, OracleConnection conn, OracleTransaction tx)
    {
      #region Check Preconditions

      BSAssert.ArgNotNull(conn, "connection");
      BSAssert.ArgNotNull(dr, "data row");

      #endregion
      #region Declarations

      OracleCommand comm = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
      comm.CommandText = "Security_SPXBMInsC_Password";
      OracleParameter parm = null;

      #endregion

      #region Parameters

      // InputOutput lets the insert procedure write into p_C_OID. Nothing in this method reads
      // that value back into dr.
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_C_OID", OracleDbType.Raw, 16, dr.C_OID);
      parm.Direction = ParameterDirection.InputOutput;
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_C_UID", OracleDbType.NVarchar2, 100, dr.C_UID);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_mPassword", OracleDbType.NVarchar2, 255, dr.mPassword);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_mExpiryDate", OracleDbType.Date, 0, dr.mExpiryDate);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_rUser", OracleDbType.Raw, 16, dr.rUser);

      #endregion

      if(conn.State != ConnectionState.Open) conn.Open();
      // Name binding means the parameter order above need not match the procedure's declared
      // argument order.
      comm.BindByName = true;
      comm.ExecuteNonQuery();
      comm.Dispose();
    }

    internal static void Update(DSSecurity.CPassword dr, OracleConnection conn, OracleTransaction tx)
    {
      // Do Update with Optimistic Concurrency On by Default
      Update(dr, conn, tx, true);
    }

    /// <summary>
    /// Only three columns go through AddUpdateParameter: mPassword, mExpiryDate and rUser. The key
    /// and the timestamp parameter are added on every call, whatever the flag says.
    /// </summary>
    internal static void Update(DSSecurity.CPassword dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
    {
      #region Check Preconditions

      BSAssert.ArgNotNull(conn, "conn");
      BSAssert.ArgNotNull(dr, "data row");

      #endregion
      #region Declarations

      OracleCommand comm = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
      comm.CommandText = "Security_SPXBMUpdC_Password";
      OracleParameter parm = null;

      bool doUpdate = false;

      #endregion

      #region Parameters

      parm = DataObjectUtilityOracle.AddParameter(comm, "p_C_OID", OracleDbType.Raw, 16, dr.C_OID);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_C_UID", OracleDbType.NVarchar2, 100, dr.C_UID);
      // With the flag set, the Original C_TSTAMP of the row is sent. With it cleared,
      // DataObjectUtilityOracle.MaximumTimeStamp takes its place.
      if (useOptimisticConcurrencyControl) parm = DataObjectUtilityOracle.AddTimeStampParameter(comm, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
      else parm = DataObjectUtilityOracle.AddParameter(comm, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
      if (DataObjectUtilityOracle.AddUpdateParameter(comm, "p_mPassword", "p_UPD_mPassword", OracleDbType.NVarchar2, 255, dr, dr.Table.Columns["mPassword"]) != null) doUpdate = true;
      if (DataObjectUtilityOracle.AddUpdateParameter(comm, "p_mExpiryDate", "p_UPD_mExpiryDate", OracleDbType.Date, 0, dr, dr.Table.Columns["mExpiryDate"]) != null) doUpdate = true;
      if (DataObjectUtilityOracle.AddUpdateParameter(comm, "p_rUser", "p_UPD_rUser", OracleDbType.Raw, 16, dr, dr.Table.Columns["rUser"]) != null) doUpdate = true;

      #endregion

      if(conn.State != ConnectionState.Open) conn.Open();
      if(doUpdate) comm.BindByName = true;
      comm.ExecuteNonQuery();
      comm.Dispose();
    }

    internal static void Delete(DSSecurity.CPassword dr, string C_UID, OracleConnection conn, OracleTransaction tx)
    {
      // Do Delete with Optimistic Concurrency On by Default
      Delete(dr, C_UID, conn, tx, true);
    }

    /// <summary>
    /// Reads C_OID from the Original version so the call still works for a row in the Deleted
    /// state, whose current values can no longer be read. C_UID is passed in as an argument for the
    /// same reason.
    /// </summary>
    internal static void Delete(DSSecurity.CPassword dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
    {
      #region Check Preconditions

      BSAssert.ArgNotNull(conn, "conn");
      BSAssert.ArgNotNull(dr, "data row");
      #endregion
      #region Declarations

      OracleCommand comm = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
      comm.CommandText = "Security_SPXBMDelC_Password";
      OracleParameter parm = null;

      #endregion

      #region Parameters

      parm = DataObjectUtilityOracle.AddParameter(comm, "p_C_OID", OracleDbType.Raw, 16, dr["C_OID", DataRowVersion.Original]);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_C_UID", OracleDbType.NVarchar2, 100, C_UID);
      // A false useOptimisticConcurrencyControl sends MaximumTimeStamp instead of the row's
      // Original C_TSTAMP.
      if (useOptimisticConcurrencyControl) parm = DataObjectUtilityOracle.AddTimeStampParameter(comm, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
      else parm = DataObjectUtilityOracle.AddParameter(comm, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);

      #endregion

      #region Do Delete


      // The connection is opened only if it is not Open and is not closed afterwards. Only the
      // command is disposed.
      if(conn.State != ConnectionState.Open) conn.Open();
      comm.BindByName = true;
      comm.ExecuteNonQuery();
      comm.Dispose();
      #endregion
    }
  }
}
