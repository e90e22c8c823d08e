#pragma warning disable CS0108, CS1591
namespace GALDALOR.BRIX.FileHandler.DA.MSSQL {
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;

/// <summary>
/// Class with functionality for managing persistence in SQL Server for Thumbnail objects.
/// <para>This class is intended to encapsulate detailed functionality around 
/// persistence. Thus, this class is intended for internal usage by the 
/// Thumbnail class and potentially related handler classes only.</para>
/// </summary>
internal class CThumbnailDO  {
    
    /// <summary>
    /// Inserts a CThumbnail object into the SQL Server database. 
    /// <para>The database connection is idle when the method returns.</para>
    /// </summary>
    internal static void Insert(
            DSFileHandler.CThumbnail dr,
            SqlConnection conn,
            SqlTransaction tx) {
        BxAssert.ArgNotNull(conn, "connection");
        BxAssert.ArgNotNull(dr,   "data row");
        
        // The command is enlisted in the caller's transaction, so nothing here commits or rolls
        // back; the caller owns both the connection and the transaction.
        SqlCommand cmd = DataObjectUtility.CreateCommand(
                conn, 
                tx, 
                CommandType.StoredProcedure);
        cmd.CommandText  = "DBO.FH_SPXBMInsC_Thumbnail";

        SqlParameter prm = null;
        prm = DataObjectUtility.AddParameter(cmd, 
                "@C_OID", 
                SqlDbType.UniqueIdentifier, 
                0, 
                dr.C_OID);
        // The procedure may write the key back, so after execution the value in this parameter can
        // differ from the row's C_OID; the row itself is not refreshed here.
        prm.Direction = ParameterDirection.InputOutput;
        prm = DataObjectUtility.AddParameter(cmd, 
                "@C_UID", 
                SqlDbType.VarChar, 
                100, 
                dr.C_UID);
        prm = DataObjectUtility.AddParameter(cmd, 
                "@mName", 
                SqlDbType.VarChar, 
                64, 
                dr.mName);
        prm = DataObjectUtility.AddParameter(cmd, 
                "@mDescription", 
                SqlDbType.VarChar, 
                255, 
                dr.mDescription);
        prm = DataObjectUtility.AddParameter(cmd, 
                "@mImage", 
                SqlDbType.Image, 
                0, 
                dr.mImage);

        // A closed connection is opened but never closed again, so the caller must close or
        // dispose it afterwards.
        if (conn.State != ConnectionState.Open)
            conn.Open();
        cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Updates a CThumbnail object in the SQL Server database. 
    /// <para>The database connection is idle when the method returns.</para>
    /// </summary>
    internal static void Update(
            DSFileHandler.CThumbnail dr,
            SqlConnection conn,
            SqlTransaction tx) {
        // The short overload always checks the original row timestamp, so a row changed in the
        // database since it was read is caught by the procedure.
        Update(dr, conn, tx, true);
    }

    /// <summary>
    /// Updates a CThumbnail object in the SQL Server database. 
    /// <para>The database connection is idle when the method returns.</para>
    /// </summary> 
    internal static void Update(
            DSFileHandler.CThumbnail dr,
            SqlConnection conn,
            SqlTransaction tx,
            bool useOptimisticConcurrencyControl) {
        BxAssert.ArgNotNull(conn, "conn");
        BxAssert.ArgNotNull(dr,   "data row");
        
        SqlCommand cmd = DataObjectUtility.CreateCommand(
                conn, 
                tx, 
                CommandType.StoredProcedure);
        cmd.CommandText  = "DBO.FH_SPXBMUpdC_Thumbnail";

        SqlParameter prm = null;
        bool doUpdate = false;
        prm = DataObjectUtility.AddParameter(cmd, 
                "@C_OID", 
                SqlDbType.UniqueIdentifier, 
                0,
                dr.C_OID);
        prm = DataObjectUtility.AddParameter(cmd, 
                "@C_UID", 
                SqlDbType.VarChar, 
                100,
                dr.C_UID);
        // With the check on, the original timestamp is sent so the procedure can reject a stale
        // row; with it off, the maximum timestamp is sent in its place.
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
        // AddUpdateParameter returns null when nothing was added for the column; any non-null
        // result marks at least one changed field.
        prm = DataObjectUtility.AddUpdateParameter(cmd, 
                "@mName", 
                "@UPD_mName", 
                SqlDbType.VarChar, 
                64, 
                dr,
                dr.Table.Columns["mName"]);
        if (prm != null) doUpdate = true;
        prm = DataObjectUtility.AddUpdateParameter(cmd, 
                "@mDescription", 
                "@UPD_mDescription", 
                SqlDbType.VarChar, 
                255, 
                dr,
                dr.Table.Columns["mDescription"]);
        if (prm != null) doUpdate = true;
        prm = DataObjectUtility.AddUpdateParameter(cmd, 
                "@mImage", 
                "@UPD_mImage", 
                SqlDbType.Image, 
                0, 
                dr,
                dr.Table.Columns["mImage"]);
        if (prm != null) doUpdate = true;

        // The connection is opened even when no update runs, so the caller must close it in either
        // case.
        if (conn.State != ConnectionState.Open)
            conn.Open();
        // With no changed field the procedure is not called at all, so the row timestamp is not
        // checked on that path.
        if (doUpdate)
            cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Deletes a CThumbnail object from the SQL Server. 
    /// <para>The database connection is idle when the method returns.</para>
    /// </summary>
    internal static void Delete(
            DSFileHandler.CThumbnail dr,
            string C_UID,
            SqlConnection conn,
            SqlTransaction tx) {
        // Deleting through this overload always applies the timestamp check.
        Delete(dr, C_UID, conn, tx, true);
    }

    /// <summary>
    /// Deletes a CThumbnail object from the SQL Server. 
    /// <para>The database connection is idle when the method returns.</para>
    /// </summary>
    internal static void Delete(
            DSFileHandler.CThumbnail dr,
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
        cmd.CommandText  = "DBO.FH_SPXBMDelC_Thumbnail";

        SqlParameter prm = null;
        // The original key version is read because a deleted row has no current version to read.
        prm = DataObjectUtility.AddParameter(cmd, 
                "@C_OID", 
                SqlDbType.UniqueIdentifier, 
                0,
                dr["C_OID", DataRowVersion.Original]);
        // The caller supplies the C_UID value here; it is not taken from the row.
        prm = DataObjectUtility.AddParameter(cmd, 
                "@C_UID", 
                SqlDbType.VarChar, 
                100,
                C_UID);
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

        // A closed connection is opened and left open.
        if (conn.State != ConnectionState.Open)
            conn.Open();
        cmd.ExecuteNonQuery();
    }

}
}
