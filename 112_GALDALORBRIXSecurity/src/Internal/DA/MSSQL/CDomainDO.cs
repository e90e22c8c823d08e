using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using GALDALOR.BRIX.Security;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
/// <summary>
/// This object <c>CDomain</c> is used to link database table [Security]] to a .Net dataset<br/>.
///<p><em>History:</em><br/>
///Generated on Wednesday, July 04, 2007 <br/>
///</p>
/// </summary>
    class CDomainDO
    {
        /// <summary>
        /// Insert a row to [Security]] using the Database Connection provided
        /// </summary>
        /// <param name="dr">A <c>DSSecurity.CDomain</c> object to insert into the database</param>
        /// <param name="conn">Database connection for which to perform the insert operation</param>
        /// <param name="tx">Database transaction in which to perform the insert operation</param>   
        internal static void Insert(DSSecurity.CDomain dr, SqlConnection conn, SqlTransaction tx)
        {
            // Validate parameter
            BSAssert.ArgNotNull(conn, "connection");
            // Both checks run before the command is built.
            BSAssert.ArgNotNull(dr, "data row");
            // Initialize the insert command
            SqlCommand InsertCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            // Configure the command
            InsertCommand.CommandText = "Security_SPXBMInsC_Domain";
            // param is kept so the key's direction can be set right after it is added.
            System.Data.SqlClient.SqlParameter param = null;
            // Configure the parameters

            param = DataObjectUtility.AddParameter(InsertCommand,"@C_OID",System.Data.SqlDbType.UniqueIdentifier,0,dr.C_OID);
            // InputOutput lets the procedure return the key in the parameter; nothing here copies
            // it into the row.
            param.Direction = System.Data.ParameterDirection.InputOutput;
            // The user id is sent as NVarChar(100), as in update and delete.
            param = DataObjectUtility.AddParameter(InsertCommand,"@C_UID",System.Data.SqlDbType.NVarChar,100,dr.C_UID);
            // Text sizes: name 255, alias 20, description 1024, Windows name 20.
            param = DataObjectUtility.AddParameter(InsertCommand,"@mName",System.Data.SqlDbType.NVarChar,255,dr.mName);
            // The alias here is 20 characters, matching mAlias elsewhere in this layer.
            param = DataObjectUtility.AddParameter(InsertCommand,"@mAlias",System.Data.SqlDbType.NVarChar,20,dr.mAlias);
            // The description is sent as NVarChar(1024).
            param = DataObjectUtility.AddParameter(InsertCommand,"@mDescription",System.Data.SqlDbType.NVarChar,1024,dr.mDescription);
            // mWindowsName is limited to 20 characters, matching the alias size.
            param = DataObjectUtility.AddParameter(InsertCommand,"@mWindowsName",System.Data.SqlDbType.NVarChar,20,dr.mWindowsName);
            // mSystem is a Bit flag, so it is sent with size 0.
            param = DataObjectUtility.AddParameter(InsertCommand,"@mSystem",System.Data.SqlDbType.Bit,0,dr.mSystem);
      

            // Open connection if needed
            if (conn.State != ConnectionState.Open)
                conn.Open();
            // Execute the insert
            InsertCommand.ExecuteNonQuery();
        } // End insert with connection and transaction
        /// <summary>
        /// Update a row to [Security]] using the Database Connection provided
        /// </summary>
        /// <param name="dr">A <c>DSSecurity.CDomain</c> object to update</param>
        /// <param name="conn">Database connection for which to perform the update operation</param>
        /// <param name="tx">Database transaction in which to perform the update operation</param>  
        internal static void Update(DSSecurity.CDomain dr, SqlConnection conn, SqlTransaction tx)
        {
            // Call the update by using optimistic concurrency
            Update(dr, conn, tx, true);
        } // End update with connection and transaction
        /// <summary>
        /// Update a row in [Security]] using the Database Connection provided<br/>
        /// Which update will this procedure do?  Will this update an atomic interval?  That is the question!<br/>
        /// The following parameters will be compared between the original and the current version:<br/>
        /// C_TSTAMP - This is our optimistic concurrency piece
        /// </summary>
        /// <param name="dr">A <c>DSSecurity.CDomain</c> object to update</param>
        /// <param name="conn">Database connection for which to perform the update operation</param>
        /// <param name="tx">Database transaction in which to perform the update operation</param>  
        /// <param name="useOptimisticConcurrencyControl">use optimistic concurrency control?</param>          
        internal static void Update(DSSecurity.CDomain dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            // Validate parameter
            BSAssert.ArgNotNull(conn, "conn");
            // Validation comes first so the timestamp lookup never sees a null row.
            BSAssert.ArgNotNull(dr, "data row");
            // Initialize the command
            SqlCommand UpdateCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            // Configure the command
            UpdateCommand.CommandText = "Security_SPXBMUpdC_Domain";
            // param receives each added parameter but is never read afterwards.
            System.Data.SqlClient.SqlParameter param = null;
            // Stays false unless a field parameter below is added; with no change the update is
            // not sent.
            bool commandNeedsExecution = false;
            // Update the parameters

            param = DataObjectUtility.AddParameter(UpdateCommand,"@C_OID",System.Data.SqlDbType.UniqueIdentifier,0,dr.C_OID);
            // The key and user id are always sent.
            param = DataObjectUtility.AddParameter(UpdateCommand,"@C_UID",System.Data.SqlDbType.NVarChar,100,dr.C_UID);
            // With the check on, the Original timestamp is sent; with it off,
            // DataObjectUtility.MaximumTimeStamp is sent instead.
            if (useOptimisticConcurrencyControl)
                param = DataObjectUtility.AddTimeStampParameter(UpdateCommand,"@C_TSTAMP",System.Data.SqlDbType.Timestamp,8,dr,dr.Table.Columns["C_TSTAMP"], System.Data.DataRowVersion.Original);
            else
                param = DataObjectUtility.AddParameter(UpdateCommand,"@C_TSTAMP",System.Data.SqlDbType.Timestamp,8,DataObjectUtility.MaximumTimeStamp);
            // A non-null result marks the command for execution; the order of these calls is the
            // order the parameters are added.
            if (DataObjectUtility.AddUpdateParameter(UpdateCommand,"@mName","@UPD_mName",System.Data.SqlDbType.NVarChar,255, dr,dr.Table.Columns["mName"]) != null) commandNeedsExecution = true;
            if (DataObjectUtility.AddUpdateParameter(UpdateCommand,"@mAlias","@UPD_mAlias",System.Data.SqlDbType.NVarChar,20, dr,dr.Table.Columns["mAlias"]) != null) commandNeedsExecution = true;
            if (DataObjectUtility.AddUpdateParameter(UpdateCommand,"@mDescription","@UPD_mDescription",System.Data.SqlDbType.NVarChar,1024, dr,dr.Table.Columns["mDescription"]) != null) commandNeedsExecution = true;
            if (DataObjectUtility.AddUpdateParameter(UpdateCommand,"@mWindowsName","@UPD_mWindowsName",System.Data.SqlDbType.NVarChar,20, dr,dr.Table.Columns["mWindowsName"]) != null) commandNeedsExecution = true;
            // mSystem goes through the same change test, so changing only this flag still sends
            // the update.
            if (DataObjectUtility.AddUpdateParameter(UpdateCommand,"@mSystem","@UPD_mSystem",System.Data.SqlDbType.Bit,0, dr,dr.Table.Columns["mSystem"]) != null) commandNeedsExecution = true;
      

            // Open connection if needed
            if (conn.State != ConnectionState.Open)
                conn.Open();
            // Execute the command
            if (commandNeedsExecution)
                UpdateCommand.ExecuteNonQuery();
        } // End Update with connection and transaction
        /// <summary>
        /// Delete a row in [Security]] using the Database Connection provided<br/>
        /// Note: No Delete by identity function exists for this table.
        /// </summary>
        /// <param name="dr">A <c>DSSecurity.CDomain</c> object that represents what we would like to delete</param>
        /// <param name="C_UID">Precondition check for last modified user id, set via business logic layer</param>
        /// <param name="conn">Database connection for which to perform the delete operation</param>
        /// <param name="tx">Database transaction in which to perform the delete operation</param>  

        internal static void Delete(DSSecurity.CDomain dr,string C_UID, SqlConnection conn, SqlTransaction tx)
        {
            // Call the delete by using optimistic concurrency
            Delete(dr, C_UID,conn, tx, true);
        }
        /// <summary>
        /// Delete a row in [Security]] using the Database Connection provided<br/>
        /// Note: No Delete by identity function exists for this table.
        /// </summary>
        /// <param name="dr">A <c>DSSecurity.CDomain</c> object that represents what we would like to delete</param>
        /// <param name="C_UID">Precondition check for last modified user id, set via business logic layer</param>
        /// <param name="conn">Database connection for which to perform the delete operation</param>
        /// <param name="tx">Database transaction in which to perform the delete operation</param>  
        /// <param name="useOptimisticConcurrencyControl">use optimistic concurrency control?</param>          
        internal static void Delete(DSSecurity.CDomain dr,string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            // Validate parameter
            BSAssert.ArgNotNull(conn, "conn");
            // Validation runs before the Original-version reads below.
            BSAssert.ArgNotNull(dr, "data row");
            // Initialize the command
            SqlCommand DeleteCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            // Configure the command
            DeleteCommand.CommandText = "Security_SPXBMDelC_Domain";
            // param receives each added parameter but is never read.
            System.Data.SqlClient.SqlParameter param = null;
            // Configure the parameters

            param = DataObjectUtility.AddParameter(DeleteCommand,"@C_OID",System.Data.SqlDbType.UniqueIdentifier,0,dr["C_OID",DataRowVersion.Original]);
            // C_UID comes from the caller, not from the row.
            param = DataObjectUtility.AddParameter(DeleteCommand,"@C_UID",System.Data.SqlDbType.NVarChar,100,C_UID);
            // The Original timestamp ties the delete to the row as it was read.
            if (useOptimisticConcurrencyControl)
                param = DataObjectUtility.AddTimeStampParameter(DeleteCommand,"@C_TSTAMP",System.Data.SqlDbType.Timestamp,8,dr,dr.Table.Columns["C_TSTAMP"], System.Data.DataRowVersion.Original);
            else
                param = DataObjectUtility.AddParameter(DeleteCommand,"@C_TSTAMP",System.Data.SqlDbType.Timestamp,8,DataObjectUtility.MaximumTimeStamp);

            // Open connection if needed
            if (conn.State != ConnectionState.Open)
                conn.Open();
            // Execute the delete
            DeleteCommand.ExecuteNonQuery();
        }
    }
} // end namespace
