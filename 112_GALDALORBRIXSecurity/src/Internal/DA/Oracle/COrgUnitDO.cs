/*
 * Writes organisational unit rows from the typed DSSecurity.COrgUnit table to Oracle, with one
 * stored procedure each for insert, update and delete. Each method follows the same steps. It
 * checks its arguments with BSAssert and builds a stored-procedure command through
 * DataObjectUtilityOracle on the caller's connection and transaction. It then binds parameters by
 * name, opens the connection if it is not open, and executes the command. The short Update and
 * Delete overloads forward to the full ones. No method commits or rolls back, so that is left to
 * whoever owns the transaction passed in.
 */
using System;
using System.Data;
using Oracle.DataAccess.Client;
using GALDALOR.BRIX.Security;
using GALDALOR.BRIX.Security.Internal;

namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{
  /// <summary>
  /// All members are static and keep no state between calls, so one connection and transaction can
  /// be shared across several calls within one unit of work.
  /// </summary>
  internal class COrgUnitDO
  {

    /// <summary>
    /// Sends every column from the row's current values and reads nothing from its Original
    /// version, which makes it usable for rows in the Added state. BSAssert rejects a null
    /// connection or row, while tx is not checked here.
    /// </summary>
    internal static void Insert(DSSecurity.COrgUnit dr, OracleConnection conn, OracleTransaction tx)
    {
      #region Check Preconditions

      BSAssert.ArgNotNull(conn, "connection");
      BSAssert.ArgNotNull(dr, "data row");

      #endregion
      #region Declarations

      OracleCommand comm = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
      comm.CommandText = "Security_SPXBMInsC_OrgUnit";
      OracleParameter parm = null;

      #endregion

      #region Parameters

      // Raw with size 16 holds the 16 bytes of a Guid. The parameter is InputOutput so the
      // procedure may write a value back into it, but this method does not copy anything back into
      // the row.
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_C_OID", OracleDbType.Raw, 16, dr.C_OID);
      parm.Direction = ParameterDirection.InputOutput;
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_C_UID", OracleDbType.NVarchar2, 100, dr.C_UID);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_mName", OracleDbType.NVarchar2, 255, dr.mName);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_mDescription", OracleDbType.NVarchar2, 1024, dr.mDescription);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_mDomainAlias", OracleDbType.NVarchar2, 20, dr.mDomainAlias);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_mAlias", OracleDbType.NVarchar2, 20, dr.mAlias);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_mExternalSource", OracleDbType.NVarchar2, 1024, dr.mExternalSource);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_mExternalId", OracleDbType.NVarchar2, 64, dr.mExternalId);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_mCreated", OracleDbType.Date, 0, dr.mCreated);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_mActive", OracleDbType.Decimal, 1, dr.mActive);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_mCountry", OracleDbType.NVarchar2, 64, dr.mCountry);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_mRegion", OracleDbType.NVarchar2, 64, dr.mRegion);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_mStation", OracleDbType.NVarchar2, 64, dr.mStation);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_mDomain", OracleDbType.NVarchar2, 32, dr.mDomain);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_mVisibility", OracleDbType.Int32, 0, dr.mVisibility);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_rInDomain", OracleDbType.Raw, 16, dr.rInDomain);

      #endregion

      // Opens the connection only when it is not already Open, so a caller's open connection and
      // the transaction on it are reused. Nothing here closes it again, so the caller keeps owning
      // the connection.
      if(conn.State != ConnectionState.Open) conn.Open();
      // ODP.NET binds parameters by position by default. Binding by name matches each parameter to
      // the procedure argument of the same name, so the order of the AddParameter calls above does
      // not have to follow the procedure's signature.
      comm.BindByName = true;
      comm.ExecuteNonQuery();
      comm.Dispose();
    }

    internal static void Update(DSSecurity.COrgUnit dr, OracleConnection conn, OracleTransaction tx)
    {
      // Do Update with Optimistic Concurrency On by Default
      Update(dr, conn, tx, true);
    }

    /// <summary>
    /// Takes the key C_OID and C_UID from the row's current values. Each editable column is handed
    /// to AddUpdateParameter as the row and its DataColumn rather than a value, together with a
    /// value name and a p_UPD_ companion name.
    /// </summary>
    internal static void Update(DSSecurity.COrgUnit dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
    {
      #region Check Preconditions

      BSAssert.ArgNotNull(conn, "conn");
      BSAssert.ArgNotNull(dr, "data row");

      #endregion
      #region Declarations

      OracleCommand comm = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
      comm.CommandText = "Security_SPXBMUpdC_OrgUnit";
      OracleParameter parm = null;

      bool doUpdate = false;

      #endregion

      #region Parameters

      parm = DataObjectUtilityOracle.AddParameter(comm, "p_C_OID", OracleDbType.Raw, 16, dr.C_OID);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_C_UID", OracleDbType.NVarchar2, 100, dr.C_UID);
      // With concurrency control the timestamp comes from the row's Original version, the value as
      // of the last AcceptChanges, not any edited one. Without it, the fixed
      // DataObjectUtilityOracle.MaximumTimeStamp is sent in its place. Raw with size 8 is eight
      // bytes.
      if (useOptimisticConcurrencyControl) parm = DataObjectUtilityOracle.AddTimeStampParameter(comm, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
      else parm = DataObjectUtilityOracle.AddParameter(comm, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
      // Each AddUpdateParameter call returns either null or a parameter, and any non-null result
      // sets doUpdate. Once set, doUpdate stays true. For example, if only the mName call returns
      // a parameter, doUpdate is true after this line, and the later null results leave it true.
      if (DataObjectUtilityOracle.AddUpdateParameter(comm, "p_mName", "p_UPD_mName", OracleDbType.NVarchar2, 255, dr, dr.Table.Columns["mName"]) != null) doUpdate = true;
      if (DataObjectUtilityOracle.AddUpdateParameter(comm, "p_mDescription", "p_UPD_mDescription", OracleDbType.NVarchar2, 1024, dr, dr.Table.Columns["mDescription"]) != null) doUpdate = true;
      if (DataObjectUtilityOracle.AddUpdateParameter(comm, "p_mDomainAlias", "p_UPD_mDomainAlias", OracleDbType.NVarchar2, 20, dr, dr.Table.Columns["mDomainAlias"]) != null) doUpdate = true;
      if (DataObjectUtilityOracle.AddUpdateParameter(comm, "p_mAlias", "p_UPD_mAlias", OracleDbType.NVarchar2, 20, dr, dr.Table.Columns["mAlias"]) != null) doUpdate = true;
      if (DataObjectUtilityOracle.AddUpdateParameter(comm, "p_mExternalSource", "p_UPD_mExternalSource", OracleDbType.NVarchar2, 1024, dr, dr.Table.Columns["mExternalSource"]) != null) doUpdate = true;
      if (DataObjectUtilityOracle.AddUpdateParameter(comm, "p_mExternalId", "p_UPD_mExternalId", OracleDbType.NVarchar2, 64, dr, dr.Table.Columns["mExternalId"]) != null) doUpdate = true;
      if (DataObjectUtilityOracle.AddUpdateParameter(comm, "p_mCreated", "p_UPD_mCreated", OracleDbType.Date, 0, dr, dr.Table.Columns["mCreated"]) != null) doUpdate = true;
      if (DataObjectUtilityOracle.AddUpdateParameter(comm, "p_mActive", "p_UPD_mActive", OracleDbType.Decimal, 1, dr, dr.Table.Columns["mActive"]) != null) doUpdate = true;
      if (DataObjectUtilityOracle.AddUpdateParameter(comm, "p_mCountry", "p_UPD_mCountry", OracleDbType.NVarchar2, 64, dr, dr.Table.Columns["mCountry"]) != null) doUpdate = true;
      if (DataObjectUtilityOracle.AddUpdateParameter(comm, "p_mRegion", "p_UPD_mRegion", OracleDbType.NVarchar2, 64, dr, dr.Table.Columns["mRegion"]) != null) doUpdate = true;
      if (DataObjectUtilityOracle.AddUpdateParameter(comm, "p_mStation", "p_UPD_mStation", OracleDbType.NVarchar2, 64, dr, dr.Table.Columns["mStation"]) != null) doUpdate = true;
      if (DataObjectUtilityOracle.AddUpdateParameter(comm, "p_mDomain", "p_UPD_mDomain", OracleDbType.NVarchar2, 32, dr, dr.Table.Columns["mDomain"]) != null) doUpdate = true;
      if (DataObjectUtilityOracle.AddUpdateParameter(comm, "p_mVisibility", "p_UPD_mVisibility", OracleDbType.Int32, 0, dr, dr.Table.Columns["mVisibility"]) != null) doUpdate = true;
      if (DataObjectUtilityOracle.AddUpdateParameter(comm, "p_rInDomain", "p_UPD_rInDomain", OracleDbType.Raw, 16, dr, dr.Table.Columns["rInDomain"]) != null) doUpdate = true;

      #endregion

      if(conn.State != ConnectionState.Open) conn.Open();
      if(doUpdate) comm.BindByName = true;
      comm.ExecuteNonQuery();
      comm.Dispose();
    }

    internal static void Delete(DSSecurity.COrgUnit dr, string C_UID, OracleConnection conn, OracleTransaction tx)
    {
      // Do Delete with Optimistic Concurrency On by Default
      Delete(dr, C_UID, conn, tx, true);
    }

    /// <summary>
    /// Identifies the record by the row's Original C_OID and timestamp, so it works on rows already
    /// marked Deleted. Such rows have only an Original version, and reading dr.C_OID or another
    /// typed property would throw DeletedRowInaccessibleException. For the same reason C_UID
    /// arrives as a separate argument instead of being read from the row.
    /// </summary>
    internal static void Delete(DSSecurity.COrgUnit dr, string C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
    {
      #region Check Preconditions

      BSAssert.ArgNotNull(conn, "conn");
      BSAssert.ArgNotNull(dr, "data row");
      #endregion
      #region Declarations

      OracleCommand comm = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
      comm.CommandText = "Security_SPXBMDelC_OrgUnit";
      OracleParameter parm = null;

      #endregion

      #region Parameters

      parm = DataObjectUtilityOracle.AddParameter(comm, "p_C_OID", OracleDbType.Raw, 16, dr["C_OID", DataRowVersion.Original]);
      parm = DataObjectUtilityOracle.AddParameter(comm, "p_C_UID", OracleDbType.NVarchar2, 100, C_UID);
      // The timestamp is chosen as in Update: the Original C_TSTAMP with concurrency control,
      // MaximumTimeStamp without it.
      if (useOptimisticConcurrencyControl) parm = DataObjectUtilityOracle.AddTimeStampParameter(comm, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
      else parm = DataObjectUtilityOracle.AddParameter(comm, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);

      #endregion

      #region Do Delete


      // Opens the connection here only if needed, after all parameters are built, and leaves it
      // open for the caller.
      if(conn.State != ConnectionState.Open) conn.Open();
      comm.BindByName = true;
      comm.ExecuteNonQuery();
      comm.Dispose();
      #endregion
    }
  }
}
