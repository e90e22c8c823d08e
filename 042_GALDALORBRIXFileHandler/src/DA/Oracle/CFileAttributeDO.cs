/*
 * Writes CFileAttribute rows to Oracle through stored procedures in the FH_PCB_FileAttribute
 * package. Each of Insert, Update and Delete checks its arguments, builds a stored-procedure
 * command on the caller's connection and transaction, binds the parameters and executes. The short
 * Update and Delete overloads forward with optimistic concurrency control switched on. Update
 * sends the changeable columns through AddUpdateParameter and runs the procedure only if at least
 * one of those calls returned a parameter.
 */
#pragma warning disable CS0108, CS1591
namespace GALDALOR.BRIX.FileHandler.DA.Oracle {
using System.Data;
using System.Data.OracleClient;
using GALDALOR.BRIX.Basis;

/// <summary>
/// Class with functionality for managing persistence in Oracle for CFileAttribute objects.
/// <para>This class is intended to encapsulate detailed functionality around 
/// persistence. Thus, this class is intended for internal usage by the 
/// CFileAttribute class and potentially related handler classes only.</para>
/// </summary>
internal class CFileAttributeDO  {
    
    /// <summary>
    /// Inserts a CFileAttribute object into the Oracle database. 
    /// <para>The database connection is idle when the method returns.</para>
    /// </summary>
    internal static void Insert(
            DSFileHandler.CFileAttribute dr,
            OracleConnection conn,
            OracleTransaction tx) {
        // Only the connection and the row are checked; the transaction is passed on unchecked.
        BxAssert.ArgNotNull(conn, "connection");
        BxAssert.ArgNotNull(dr,   "data row");
        
        OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(
                conn, 
                tx, 
                CommandType.StoredProcedure);
        cmd.CommandText  = "FH_PCB_FileAttribute.InsC_FileAttribute";

        OracleParameter prm = null;
        prm = DataObjectUtilityOracle.AddParameter(cmd, 
                "p_C_OID", 
                OracleType.Raw, 
                16, 
                dr.C_OID);
        // The direction has to be set here because prm is reassigned to the next parameter on the
        // following line. InputOutput lets the procedure write a value back into p_C_OID, but this
        // method does not read it after execution.
        prm.Direction = ParameterDirection.InputOutput;
        prm = DataObjectUtilityOracle.AddParameter(cmd, 
                "p_C_UID", 
                OracleType.VarChar, 
                100, 
                dr.C_UID);
        prm = DataObjectUtilityOracle.AddParameter(cmd, 
                "p_mRepresentationValue", 
                OracleType.VarChar, 
                255, 
                dr.mRepresentationValue);
        // p_rFile is bound with the same Raw type and 16-byte size as p_C_OID.
        prm = DataObjectUtilityOracle.AddParameter(cmd, 
                "p_rFile", 
                OracleType.Raw, 
                16, 
                dr.rFile);
        prm = DataObjectUtilityOracle.AddParameter(cmd, 
                "p_rType_Name", 
                OracleType.VarChar, 
                80, 
                dr.rType_Name);

        // The connection is opened only if it is not already open, so a connection the caller
        // opened, together with its transaction, is used as it is.
        if (conn.State != ConnectionState.Open)
            conn.Open();
        cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Updates a CFileAttribute object in the Oracle database. 
    /// <para>The database connection is idle when the method returns.</para>
    /// </summary>
    internal static void Update(
            DSFileHandler.CFileAttribute dr,
            OracleConnection conn,
            OracleTransaction tx) {
        // This overload always turns optimistic concurrency control on.
        Update(dr, conn, tx, true);
    }

    /// <summary>
    /// Updates a CFileAttribute object in the Oracle database. 
    /// <para>The database connection is idle when the method returns.</para>
    /// </summary> 
    internal static void Update(
            DSFileHandler.CFileAttribute dr,
            OracleConnection conn,
            OracleTransaction tx,
            bool useOptimisticConcurrencyControl) {
        BxAssert.ArgNotNull(conn, "conn");
        BxAssert.ArgNotNull(dr,   "data row");
        
        OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(
                conn, 
                tx, 
                CommandType.StoredProcedure);
        cmd.CommandText  = "FH_PCB_FileAttribute.UpdC_FileAttribute";

        OracleParameter prm = null;
        bool doUpdate = false;
        // The current C_OID and C_UID are sent as plain inputs; they are not among the columns
        // that can be updated.
        prm = DataObjectUtilityOracle.AddParameter(cmd, 
                "p_C_OID", 
                OracleType.Raw, 
                16,
                dr.C_OID);
        prm = DataObjectUtilityOracle.AddParameter(cmd, 
                "p_C_UID", 
                OracleType.VarChar, 
                100,
                dr.C_UID);
        // With concurrency control on, the C_TSTAMP value from the row's Original version, the one
        // read from the database, is sent. With it off, the fixed
        // DataObjectUtilityOracle.MaximumTimeStamp is sent in its place.
        if (useOptimisticConcurrencyControl) 
            prm = DataObjectUtilityOracle.AddTimeStampParameter(cmd, 
                   "p_C_TSTAMP", 
                   OracleType.Raw, 
                   8, 
                   dr,
                   dr.Table.Columns["C_TSTAMP"],
                   DataRowVersion.Original);
        else 
            prm = DataObjectUtilityOracle.AddParameter(cmd,
                   "p_C_TSTAMP",
                   OracleType.Raw,
                   8,
                   DataObjectUtilityOracle.MaximumTimeStamp);
        // Each changeable column gets a value name and a p_UPD_ name. A non-null result from
        // AddUpdateParameter is the only thing that sets doUpdate.
        prm = DataObjectUtilityOracle.AddUpdateParameter(cmd, 
                "p_mRepresentationValue", 
                "p_UPD_mRepresentationValue", 
                OracleType.VarChar, 
                255, 
                dr,
                dr.Table.Columns["mRepresentationValue"]);
        if (prm != null) doUpdate = true;
        prm = DataObjectUtilityOracle.AddUpdateParameter(cmd, 
                "p_rFile", 
                "p_UPD_rFile", 
                OracleType.Raw, 
                16, 
                dr,
                dr.Table.Columns["rFile"]);
        if (prm != null) doUpdate = true;
        prm = DataObjectUtilityOracle.AddUpdateParameter(cmd, 
                "p_rType_Name", 
                "p_UPD_rType_Name", 
                OracleType.VarChar, 
                80, 
                dr,
                dr.Table.Columns["rType_Name"]);
        if (prm != null) doUpdate = true;

        if (conn.State != ConnectionState.Open)
            conn.Open();
        // If none of the three AddUpdateParameter calls returned a parameter, the procedure is not
        // called. The connection may still have been opened just above.
        if (doUpdate)
            cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Deletes a CFileAttribute object from the Oracle. 
    /// <para>The database connection is idle when the method returns.</para>
    /// </summary>
    internal static void Delete(
            DSFileHandler.CFileAttribute dr,
            string C_UID,
            OracleConnection conn,
            OracleTransaction tx) {
        // This overload always turns optimistic concurrency control on.
        Delete(dr, C_UID, conn, tx, true);
    }

    /// <summary>
    /// Deletes a CFileAttribute object from the Oracle. 
    /// <para>The database connection is idle when the method returns.</para>
    /// </summary>
    internal static void Delete(
            DSFileHandler.CFileAttribute dr,
            string C_UID,
            OracleConnection conn,
            OracleTransaction tx,
            bool useOptimisticConcurrencyControl) {
        BxAssert.ArgNotNull(conn, "conn");
        BxAssert.ArgNotNull(dr,   "data row");

        OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(
                conn, 
                tx, 
                CommandType.StoredProcedure);
        cmd.CommandText  = "FH_PCB_FileAttribute.DelC_FileAttribute";

        OracleParameter prm = null;
        // C_OID is read from the Original version because reading the Current version of a deleted
        // DataRow throws.
        prm = DataObjectUtilityOracle.AddParameter(cmd, 
                "p_C_OID", 
                OracleType.Raw, 
                16,
                dr["C_OID", DataRowVersion.Original]);
        // C_UID is taken from the argument, not from the row.
        prm = DataObjectUtilityOracle.AddParameter(cmd, 
                "p_C_UID", 
                OracleType.VarChar, 
                100,
                C_UID);
        if (useOptimisticConcurrencyControl) 
            prm = DataObjectUtilityOracle.AddTimeStampParameter(cmd, 
                   "p_C_TSTAMP", 
                   OracleType.Raw, 
                   8, 
                   dr,
                   dr.Table.Columns["C_TSTAMP"],
                   DataRowVersion.Original);
        else 
            prm = DataObjectUtilityOracle.AddParameter(cmd,
                   "p_C_TSTAMP",
                   OracleType.Raw,
                   8,
                   DataObjectUtilityOracle.MaximumTimeStamp);

        // The command runs no matter which concurrency branch was taken above.
        if (conn.State != ConnectionState.Open)
            conn.Open();
        cmd.ExecuteNonQuery();
    }

}
}
