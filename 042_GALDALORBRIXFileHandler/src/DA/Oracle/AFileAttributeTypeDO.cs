#pragma warning disable CS0108, CS1591
namespace GALDALOR.BRIX.FileHandler.DA.Oracle {
using System.Data;
using System.Data.OracleClient;
using GALDALOR.BRIX.Basis;

/// <summary>
/// Class with functionality for managing persistence in Oracle for ATypeCategory objects.
/// <para>This class is intended to encapsulate detailed functionality around 
/// persistence. Thus, this class is intended for internal usage by the 
/// ATypeCategory class and potentially related handler classes only.</para>
/// </summary>
internal class AFileAttributeTypeDO  {
    
    /// <summary>
    /// Inserts a ATypeCategory object into the Oracle database. 
    /// <para>The database connection is idle when the method returns.</para>
    /// </summary>
    internal static void Insert(
            DSFileHandler.ATypeCategory dr,
            OracleConnection conn,
            OracleTransaction tx) {
        BxAssert.ArgNotNull(conn, "connection");
        BxAssert.ArgNotNull(dr,   "data row");
        
        // The command joins the caller's transaction.
        OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(
                conn, 
                tx, 
                CommandType.StoredProcedure);
        cmd.CommandText  = "FH_PCB_FileAttributeType.InsA_FileAttributeType";

        OracleParameter prm = null;
        // The row type is ATypeCategory but the package is FileAttributeType, so the column names
        // of both must stay the same.
        prm = DataObjectUtilityOracle.AddParameter(cmd, 
                "p_C_UID", 
                OracleType.VarChar, 
                100, 
                dr.C_UID);
        prm = DataObjectUtilityOracle.AddParameter(cmd, 
                "p_mName", 
                OracleType.VarChar, 
                80, 
                dr.mName);
        prm = DataObjectUtilityOracle.AddParameter(cmd, 
                "p_mDescription", 
                OracleType.VarChar, 
                1000, 
                dr.mDescription);

        // The connection is opened if needed and not closed here.
        if (conn.State != ConnectionState.Open)
            conn.Open();
        cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Updates a ATypeCategory object in the Oracle database. 
    /// <para>The database connection is idle when the method returns.</para>
    /// </summary>
    internal static void Update(
            DSFileHandler.ATypeCategory dr,
            OracleConnection conn,
            OracleTransaction tx) {
        // The short overload always checks the timestamp.
        Update(dr, conn, tx, true);
    }

    /// <summary>
    /// Updates a ATypeCategory object in the Oracle database. 
    /// <para>The database connection is idle when the method returns.</para>
    /// </summary> 
    internal static void Update(
            DSFileHandler.ATypeCategory dr,
            OracleConnection conn,
            OracleTransaction tx,
            bool useOptimisticConcurrencyControl) {
        BxAssert.ArgNotNull(conn, "conn");
        BxAssert.ArgNotNull(dr,   "data row");
        
        OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(
                conn, 
                tx, 
                CommandType.StoredProcedure);
        cmd.CommandText  = "FH_PCB_FileAttributeType.UpdA_FileAttributeType";

        OracleParameter prm = null;
        bool doUpdate = false;
        prm = DataObjectUtilityOracle.AddParameter(cmd, 
                "p_C_UID", 
                OracleType.VarChar, 
                100,
                dr.C_UID);
        // mName goes as plain input from the Original version, so the row is found by the name
        // it was read with; only the description can take part in the update.
        prm = DataObjectUtilityOracle.AddParameter(cmd, 
                "p_mName", 
                OracleType.VarChar, 
                80,
                dr["mName", DataRowVersion.Original]);
        // The original timestamp is sent as 8-byte RAW; with the check off, the maximum timestamp
        // is sent.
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
        // A changed description is the only thing that makes the update run.
        prm = DataObjectUtilityOracle.AddUpdateParameter(cmd, 
                "p_mDescription", 
                "p_UPD_mDescription", 
                OracleType.VarChar, 
                1000, 
                dr,
                dr.Table.Columns["mDescription"]);
        if (prm != null) doUpdate = true;

        if (conn.State != ConnectionState.Open)
            conn.Open();
        // With an unchanged description no call is made, and the connection stays open.
        if (doUpdate)
            cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Deletes a ATypeCategory object from the Oracle. 
    /// <para>The database connection is idle when the method returns.</para>
    /// </summary>
    internal static void Delete(
            DSFileHandler.ATypeCategory dr,
            string C_UID,
            OracleConnection conn,
            OracleTransaction tx) {
        // Deletes through this overload always check the timestamp.
        Delete(dr, C_UID, conn, tx, true);
    }

    /// <summary>
    /// Deletes a ATypeCategory object from the Oracle. 
    /// <para>The database connection is idle when the method returns.</para>
    /// </summary>
    internal static void Delete(
            DSFileHandler.ATypeCategory dr,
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
        cmd.CommandText  = "FH_PCB_FileAttributeType.DelA_FileAttributeType";

        OracleParameter prm = null;
        prm = DataObjectUtilityOracle.AddParameter(cmd, 
                "p_C_UID", 
                OracleType.VarChar, 
                100,
                C_UID);
        // The original name is read since a deleted row has only its original values.
        prm = DataObjectUtilityOracle.AddParameter(cmd, 
                "p_mName", 
                OracleType.VarChar, 
                80,
                dr["mName", DataRowVersion.Original]);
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

        // The connection is opened if needed and left open for the caller.
        if (conn.State != ConnectionState.Open)
            conn.Open();
        cmd.ExecuteNonQuery();
    }

}
}
