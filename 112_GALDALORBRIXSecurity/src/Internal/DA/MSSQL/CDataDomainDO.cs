using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using GALDALOR.BRIX.Security;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
/// <summary>
/// This object <c>CDataDomain</c> is used to link database table [Security]] to a .Net dataset<br/>.
///<p><em>History:</em><br/>
///Generated on Wednesday, July 04, 2007 <br/>
///</p>
/// </summary>
    class CDataDomainDO
    {
        /// <summary>
        /// Insert a row to [Security]] using the Database Connection provided
        /// </summary>
        /// <param name="dr">A <c>DSSecurity.CDataDomain</c> object to insert into the database</param>
        /// <param name="conn">Database connection for which to perform the insert operation</param>
        /// <param name="tx">Database transaction in which to perform the insert operation</param>   
        internal static void Insert(DSSecurity.CDataDomain dr, SqlConnection conn, SqlTransaction tx)
        {
            // Validate parameter
            BSAssert.ArgNotNull(conn, "connection");
            // Both arguments are checked before any command is built, so a null row fails here
            // rather than partway through adding parameters.
            BSAssert.ArgNotNull(dr, "data row");
            // Initialize the insert command
            SqlCommand InsertCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            // Configure the command
            InsertCommand.CommandText = "Security_SPXBMInsC_DataDomain";
            // param holds only the last parameter added; it is kept so the key parameter's
            // direction can be set right after it is created.
            System.Data.SqlClient.SqlParameter param = null;
            // Configure the parameters

            param = DataObjectUtility.AddParameter(InsertCommand,"@C_OID",System.Data.SqlDbType.UniqueIdentifier,0,dr.C_OID);
            // InputOutput lets the stored procedure write the key back into the parameter after
            // the insert; nothing here copies it back into the row.
            param.Direction = System.Data.ParameterDirection.InputOutput;
            // The sizes given here (100, 20, 255, 1024) are the NVarChar lengths sent for each
            // field; Bit and UniqueIdentifier take size 0.
            param = DataObjectUtility.AddParameter(InsertCommand,"@C_UID",System.Data.SqlDbType.NVarChar,100,dr.C_UID);
            param = DataObjectUtility.AddParameter(InsertCommand,"@mAlias",System.Data.SqlDbType.NVarChar,20,dr.mAlias);
            param = DataObjectUtility.AddParameter(InsertCommand,"@mName",System.Data.SqlDbType.NVarChar,255,dr.mName);
            param = DataObjectUtility.AddParameter(InsertCommand,"@mDescription",System.Data.SqlDbType.NVarChar,1024,dr.mDescription);
            param = DataObjectUtility.AddParameter(InsertCommand,"@mConceptName",System.Data.SqlDbType.NVarChar,255,dr.mConceptName);
            param = DataObjectUtility.AddParameter(InsertCommand,"@mConceptLocation",System.Data.SqlDbType.NVarChar,1024,dr.mConceptLocation);
            // Parameter names must match the stored procedure's parameter names, since it is
            // called as a stored procedure.
            param = DataObjectUtility.AddParameter(InsertCommand,"@mActive",System.Data.SqlDbType.Bit,0,dr.mActive);
      

            // Open connection if needed
            if (conn.State != ConnectionState.Open)
                conn.Open();
            // Execute the insert
            InsertCommand.ExecuteNonQuery();
        } // End insert with connection and transaction
        /// <summary>
        /// Update a row to [Security]] using the Database Connection provided
        /// </summary>
        /// <param name="dr">A <c>DSSecurity.CDataDomain</c> object to update</param>
        /// <param name="conn">Database connection for which to perform the update operation</param>
        /// <param name="tx">Database transaction in which to perform the update operation</param>  
        internal static void Update(DSSecurity.CDataDomain dr, SqlConnection conn, SqlTransaction tx)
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
        /// <param name="dr">A <c>DSSecurity.CDataDomain</c> object to update</param>
        /// <param name="conn">Database connection for which to perform the update operation</param>
        /// <param name="tx">Database transaction in which to perform the update operation</param>  
        /// <param name="useOptimisticConcurrencyControl">use optimistic concurrency control?</param>          
        internal static void Update(DSSecurity.CDataDomain dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            // Validate parameter
            BSAssert.ArgNotNull(conn, "conn");
            // The parameterless overload always passes true, so callers get the timestamp check
            // unless they choose this overload with false.
            BSAssert.ArgNotNull(dr, "data row");
            // Initialize the command
            SqlCommand UpdateCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            // Configure the command
            UpdateCommand.CommandText = "Security_SPXBMUpdC_DataDomain";
            // param is assigned throughout but never read after the parameters are added.
            System.Data.SqlClient.SqlParameter param = null;
            // Stays false unless at least one field parameter below is added, and then the update
            // is not sent at all.
            bool commandNeedsExecution = false;
            // Update the parameters

            param = DataObjectUtility.AddParameter(UpdateCommand,"@C_OID",System.Data.SqlDbType.UniqueIdentifier,0,dr.C_OID);
            // The key and the user id are always sent, whether or not any field changed.
            param = DataObjectUtility.AddParameter(UpdateCommand,"@C_UID",System.Data.SqlDbType.NVarChar,100,dr.C_UID);
            // With the check on, the Original timestamp version is sent, so the row is matched
            // against the timestamp it had when it was read, not any later value.
            if (useOptimisticConcurrencyControl)
                param = DataObjectUtility.AddTimeStampParameter(UpdateCommand,"@C_TSTAMP",System.Data.SqlDbType.Timestamp,8,dr,dr.Table.Columns["C_TSTAMP"], System.Data.DataRowVersion.Original);
            else
                param = DataObjectUtility.AddParameter(UpdateCommand,"@C_TSTAMP",System.Data.SqlDbType.Timestamp,8,DataObjectUtility.MaximumTimeStamp);
            // Each field goes through AddUpdateParameter with a value name and an @UPD_ flag name;
            // a non-null result counts as a change and marks the command for execution.
            if (DataObjectUtility.AddUpdateParameter(UpdateCommand,"@mAlias","@UPD_mAlias",System.Data.SqlDbType.NVarChar,20, dr,dr.Table.Columns["mAlias"]) != null) commandNeedsExecution = true;
            if (DataObjectUtility.AddUpdateParameter(UpdateCommand,"@mName","@UPD_mName",System.Data.SqlDbType.NVarChar,255, dr,dr.Table.Columns["mName"]) != null) commandNeedsExecution = true;
            if (DataObjectUtility.AddUpdateParameter(UpdateCommand,"@mDescription","@UPD_mDescription",System.Data.SqlDbType.NVarChar,1024, dr,dr.Table.Columns["mDescription"]) != null) commandNeedsExecution = true;
            if (DataObjectUtility.AddUpdateParameter(UpdateCommand,"@mConceptName","@UPD_mConceptName",System.Data.SqlDbType.NVarChar,255, dr,dr.Table.Columns["mConceptName"]) != null) commandNeedsExecution = true;
            if (DataObjectUtility.AddUpdateParameter(UpdateCommand,"@mConceptLocation","@UPD_mConceptLocation",System.Data.SqlDbType.NVarChar,1024, dr,dr.Table.Columns["mConceptLocation"]) != null) commandNeedsExecution = true;
            // If no field call returned non-null, the connection is still opened below but no
            // statement is executed.
            if (DataObjectUtility.AddUpdateParameter(UpdateCommand,"@mActive","@UPD_mActive",System.Data.SqlDbType.Bit,0, dr,dr.Table.Columns["mActive"]) != null) commandNeedsExecution = true;
      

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
        /// <param name="dr">A <c>DSSecurity.CDataDomain</c> object that represents what we would like to delete</param>
        /// <param name="C_UID">Precondition check for last modified user id, set via business logic layer</param>
        /// <param name="conn">Database connection for which to perform the delete operation</param>
        /// <param name="tx">Database transaction in which to perform the delete operation</param>  

        internal static void Delete(DSSecurity.CDataDomain dr,string C_UID, SqlConnection conn, SqlTransaction tx)
        {
            // Call the delete by using optimistic concurrency
            Delete(dr, C_UID,conn, tx, true);
        }
        /// <summary>
        /// Delete a row in [Security]] using the Database Connection provided<br/>
        /// Note: No Delete by identity function exists for this table.
        /// </summary>
        /// <param name="dr">A <c>DSSecurity.CDataDomain</c> object that represents what we would like to delete</param>
        /// <param name="C_UID">Precondition check for last modified user id, set via business logic layer</param>
        /// <param name="conn">Database connection for which to perform the delete operation</param>
        /// <param name="tx">Database transaction in which to perform the delete operation</param>  
        /// <param name="useOptimisticConcurrencyControl">use optimistic concurrency control?</param>          
        internal static void Delete(DSSecurity.CDataDomain dr,string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            // Validate parameter
            BSAssert.ArgNotNull(conn, "conn");
            // Validation comes first so a null row never reaches the Original-version lookups
            // below.
            BSAssert.ArgNotNull(dr, "data row");
            // Initialize the command
            SqlCommand DeleteCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            // Configure the command
            DeleteCommand.CommandText = "Security_SPXBMDelC_DataDomain";
            // param is kept only to receive each added parameter and is not read afterwards.
            System.Data.SqlClient.SqlParameter param = null;
            // Configure the parameters

            param = DataObjectUtility.AddParameter(DeleteCommand,"@C_OID",System.Data.SqlDbType.UniqueIdentifier,0,dr["C_OID",DataRowVersion.Original]);
            // The user id comes from the caller, not from the row, so it reflects who is deleting
            // rather than who last saved the row.
            param = DataObjectUtility.AddParameter(DeleteCommand,"@C_UID",System.Data.SqlDbType.NVarChar,100,C_UID);
            // The timestamp is taken from the Original version, so the delete is tied to the row
            // as it was read; without the check, DataObjectUtility.MaximumTimeStamp is sent in its
            // place.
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
