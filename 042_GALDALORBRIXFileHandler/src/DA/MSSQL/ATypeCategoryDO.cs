#pragma warning disable CS0108, CS1591
namespace GALDALOR.BRIX.FileHandler.DA.MSSQL {
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;

/// <summary>
/// Class with functionality for managing persistence in SQL Server for ATypeCategory objects.
/// <para>This class is intended to encapsulate detailed functionality around 
/// persistence. Thus, this class is intended for internal usage by the 
/// ATypeCategory class and potentially related handler classes only.</para>
/// </summary>
internal class ATypeCategoryDO  {
    
    /// <summary>
    /// Inserts a ATypeCategory object into the SQL Server database. 
    /// <para>The database connection is idle when the method returns.</para>
    /// </summary>
    internal static void Insert(
            DSFileHandler.ATypeCategory dr,
            SqlConnection conn,
            SqlTransaction tx) {
        BxAssert.ArgNotNull(conn, "connection");
        BxAssert.ArgNotNull(dr,   "data row");
        
        // The command joins the caller's transaction; commit and rollback belong to the caller.
        SqlCommand cmd = DataObjectUtility.CreateCommand(
                conn, 
                tx, 
                CommandType.StoredProcedure);
        cmd.CommandText  = "DBO.FH_SPXBMInsA_TypeCategory";

        SqlParameter prm = null;
        // No key is returned on insert for this type, so the caller keeps the row's values as they
        // are.
        prm = DataObjectUtility.AddParameter(cmd, 
                "@C_UID", 
                SqlDbType.VarChar, 
                100, 
                dr.C_UID);
        prm = DataObjectUtility.AddParameter(cmd, 
                "@mName", 
                SqlDbType.VarChar, 
                80, 
                dr.mName);
        prm = DataObjectUtility.AddParameter(cmd, 
                "@mDescription", 
                SqlDbType.VarChar, 
                1000, 
                dr.mDescription);

        // The connection is opened if needed and left open for the caller to close.
        if (conn.State != ConnectionState.Open)
            conn.Open();
        cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Updates a ATypeCategory object in the SQL Server database. 
    /// <para>The database connection is idle when the method returns.</para>
    /// </summary>
    internal static void Update(
            DSFileHandler.ATypeCategory dr,
            SqlConnection conn,
            SqlTransaction tx) {
        // The short overload always sends the original timestamp for the concurrency check.
        Update(dr, conn, tx, true);
    }

    /// <summary>
    /// Updates a ATypeCategory object in the SQL Server database. 
    /// <para>The database connection is idle when the method returns.</para>
    /// </summary> 
    internal static void Update(
            DSFileHandler.ATypeCategory dr,
            SqlConnection conn,
            SqlTransaction tx,
            bool useOptimisticConcurrencyControl) {
        BxAssert.ArgNotNull(conn, "conn");
        BxAssert.ArgNotNull(dr,   "data row");
        
        SqlCommand cmd = DataObjectUtility.CreateCommand(
                conn, 
                tx, 
                CommandType.StoredProcedure);
        cmd.CommandText  = "DBO.FH_SPXBMUpdA_TypeCategory";

        SqlParameter prm = null;
        bool doUpdate = false;
        prm = DataObjectUtility.AddParameter(cmd, 
                "@C_UID", 
                SqlDbType.VarChar, 
                100,
                dr.C_UID);
        // mName is always sent as plain input together with C_UID, from the Original version so
        // the row is found by the name it was read with; it is never a changeable field in this
        // update.
        prm = DataObjectUtility.AddParameter(cmd, 
                "@mName", 
                SqlDbType.VarChar, 
                80,
                dr["mName", DataRowVersion.Original]);
        // If the check is off, the maximum timestamp is sent so that no stored value is rejected.
        if (useOptimisticConcurrencyControl) 
            prm = DataObjectUtility.AddTimeStampParameter(cmd, 
                   "@C_TSTAMP", 
                   SqlDbType.Timestamp, 
                   8, 
                   dr,
                   dr.Table.Columns["C_TSTAMP"],
                   DataRowVersion.Original);
        else 
            prm = DataObjectUtility.AddParameter(cmd,
                   "@C_TSTAMP",
                   SqlDbType.Timestamp,
                   8,
                   DataObjectUtility.MaximumTimeStamp);
        // Description is the only field that can trigger the update; a null result means it has
        // not changed.
        prm = DataObjectUtility.AddUpdateParameter(cmd, 
                "@mDescription", 
                "@UPD_mDescription", 
                SqlDbType.VarChar, 
                1000, 
                dr,
                dr.Table.Columns["mDescription"]);
        if (prm != null) doUpdate = true;

        if (conn.State != ConnectionState.Open)
            conn.Open();
        // The procedure runs only when the description has changed, so an unchanged row leaves the
        // stored timestamp as it was.
        if (doUpdate)
            cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Deletes a ATypeCategory object from the SQL Server. 
    /// <para>The database connection is idle when the method returns.</para>
    /// </summary>
    internal static void Delete(
            DSFileHandler.ATypeCategory dr,
            string C_UID,
            SqlConnection conn,
            SqlTransaction tx) {
        Delete(dr, C_UID, conn, tx, true);
    }

    /// <summary>
    /// Deletes a ATypeCategory object from the SQL Server. 
    /// <para>The database connection is idle when the method returns.</para>
    /// </summary>
    internal static void Delete(
            DSFileHandler.ATypeCategory dr,
            string C_UID,
            SqlConnection conn,
            SqlTransaction tx,
            bool useOptimisticConcurrencyControl) {
        BxAssert.ArgNotNull(conn, "conn");
        BxAssert.ArgNotNull(dr,   "data row");

        SqlCommand cmd = DataObjectUtility.CreateCommand(
                conn, 
                tx, 
                CommandType.StoredProcedure);
        cmd.CommandText  = "DBO.FH_SPXBMDelA_TypeCategory";

        SqlParameter prm = null;
        prm = DataObjectUtility.AddParameter(cmd, 
                "@C_UID", 
                SqlDbType.VarChar, 
                100,
                C_UID);
        // The original name is read because a deleted row keeps only its original version.
        prm = DataObjectUtility.AddParameter(cmd, 
                "@mName", 
                SqlDbType.VarChar, 
                80,
                dr["mName", DataRowVersion.Original]);
        if (useOptimisticConcurrencyControl) 
            prm = DataObjectUtility.AddTimeStampParameter(cmd, 
                   "@C_TSTAMP", 
                   SqlDbType.Timestamp, 
                   8, 
                   dr,
                   dr.Table.Columns["C_TSTAMP"],
                   DataRowVersion.Original);
        else 
            prm = DataObjectUtility.AddParameter(cmd,
                   "@C_TSTAMP",
                   SqlDbType.Timestamp,
                   8,
                   DataObjectUtility.MaximumTimeStamp);

        // The connection is opened if needed and is not closed afterwards.
        if (conn.State != ConnectionState.Open)
            conn.Open();
        cmd.ExecuteNonQuery();
    }

}
}
