using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using GALDALOR.BRIX.Security;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
/// <summary>
/// This object <c>CDataItem</c> is used to link database table [Security]] to a .Net dataset<br/>.
///<p><em>History:</em><br/>
///Generated on Wednesday, July 04, 2007 <br/>
///</p>
/// </summary>
    class CDataItemDO
    {
        /// <summary>
        /// Insert a row to [Security]] using the Database Connection provided
        /// </summary>
        /// <param name="dr">A <c>DSSecurity.CDataItem</c> object to insert into the database</param>
        /// <param name="conn">Database connection for which to perform the insert operation</param>
        /// <param name="tx">Database transaction in which to perform the insert operation</param>   
        internal static void Insert(DSSecurity.CDataItem dr, SqlConnection conn, SqlTransaction tx)
        {
            // Validate parameter
            BSAssert.ArgNotNull(conn, "connection");
            // Both checks run before the command is built, so a null row fails here.
            BSAssert.ArgNotNull(dr, "data row");
            // Initialize the insert command
            SqlCommand InsertCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            // Configure the command
            InsertCommand.CommandText = "Security_SPXBMInsC_DataItem";
            // param is kept so the key parameter's direction can be set right after it is added.
            System.Data.SqlClient.SqlParameter param = null;
            // Configure the parameters

            param = DataObjectUtility.AddParameter(InsertCommand,"@C_OID",System.Data.SqlDbType.UniqueIdentifier,0,dr.C_OID);
            // InputOutput allows the procedure to return the key in this parameter; this method
            // does not read it back.
            param.Direction = System.Data.ParameterDirection.InputOutput;
            // The user id is sent as NVarChar(100), the same size used for it in the update and
            // delete methods.
            param = DataObjectUtility.AddParameter(InsertCommand,"@C_UID",System.Data.SqlDbType.NVarChar,100,dr.C_UID);
            // mConceptId is sent as VarChar, not NVarChar, unlike the other text fields here.
            param = DataObjectUtility.AddParameter(InsertCommand,"@mConceptId",System.Data.SqlDbType.VarChar,255,dr.mConceptId);
            // mConceptName is sent as NVarChar(255).
            param = DataObjectUtility.AddParameter(InsertCommand,"@mConceptName",System.Data.SqlDbType.NVarChar,255,dr.mConceptName);
            // rDomain is a UniqueIdentifier reference, sent with size 0 like the key.
            param = DataObjectUtility.AddParameter(InsertCommand,"@rDomain",System.Data.SqlDbType.UniqueIdentifier,0,dr.rDomain);
      

            // Open connection if needed
            if (conn.State != ConnectionState.Open)
                conn.Open();
            // Execute the insert
            InsertCommand.ExecuteNonQuery();
        } // End insert with connection and transaction
        /// <summary>
        /// Update a row to [Security]] using the Database Connection provided
        /// </summary>
        /// <param name="dr">A <c>DSSecurity.CDataItem</c> object to update</param>
        /// <param name="conn">Database connection for which to perform the update operation</param>
        /// <param name="tx">Database transaction in which to perform the update operation</param>  
        internal static void Update(DSSecurity.CDataItem dr, SqlConnection conn, SqlTransaction tx)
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
        /// <param name="dr">A <c>DSSecurity.CDataItem</c> object to update</param>
        /// <param name="conn">Database connection for which to perform the update operation</param>
        /// <param name="tx">Database transaction in which to perform the update operation</param>  
        /// <param name="useOptimisticConcurrencyControl">use optimistic concurrency control?</param>          
        internal static void Update(DSSecurity.CDataItem dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            // Validate parameter
            BSAssert.ArgNotNull(conn, "conn");
            // Validation comes first so the timestamp lookup never sees a null row.
            BSAssert.ArgNotNull(dr, "data row");
            // Initialize the command
            SqlCommand UpdateCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            // Configure the command
            UpdateCommand.CommandText = "Security_SPXBMUpdC_DataItem";
            // param receives each added parameter but is never read afterwards.
            System.Data.SqlClient.SqlParameter param = null;
            // Stays false unless a field parameter below is added, and then the update is skipped.
            bool commandNeedsExecution = false;
            // Update the parameters

            param = DataObjectUtility.AddParameter(UpdateCommand,"@C_OID",System.Data.SqlDbType.UniqueIdentifier,0,dr.C_OID);
            // The key and user id are sent on every update regardless of which fields changed.
            param = DataObjectUtility.AddParameter(UpdateCommand,"@C_UID",System.Data.SqlDbType.NVarChar,100,dr.C_UID);
            // With the check on, the Original timestamp is sent so the update matches only the row
            // version that was read; otherwise DataObjectUtility.MaximumTimeStamp is sent.
            if (useOptimisticConcurrencyControl)
                param = DataObjectUtility.AddTimeStampParameter(UpdateCommand,"@C_TSTAMP",System.Data.SqlDbType.Timestamp,8,dr,dr.Table.Columns["C_TSTAMP"], System.Data.DataRowVersion.Original);
            else
                param = DataObjectUtility.AddParameter(UpdateCommand,"@C_TSTAMP",System.Data.SqlDbType.Timestamp,8,DataObjectUtility.MaximumTimeStamp);
            // A non-null result from AddUpdateParameter counts as a change; each field also gets
            // an @UPD_ flag name alongside its value.
            if (DataObjectUtility.AddUpdateParameter(UpdateCommand,"@mConceptId","@UPD_mConceptId",System.Data.SqlDbType.VarChar,255, dr,dr.Table.Columns["mConceptId"]) != null) commandNeedsExecution = true;
            if (DataObjectUtility.AddUpdateParameter(UpdateCommand,"@mConceptName","@UPD_mConceptName",System.Data.SqlDbType.NVarChar,255, dr,dr.Table.Columns["mConceptName"]) != null) commandNeedsExecution = true;
            // rDomain goes through the same change test as the text fields, so moving an item to
            // another domain alone triggers the update.
            if (DataObjectUtility.AddUpdateParameter(UpdateCommand,"@rDomain","@UPD_rDomain",System.Data.SqlDbType.UniqueIdentifier,0, dr,dr.Table.Columns["rDomain"]) != null) commandNeedsExecution = true;
      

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
        /// <param name="dr">A <c>DSSecurity.CDataItem</c> object that represents what we would like to delete</param>
        /// <param name="C_UID">Precondition check for last modified user id, set via business logic layer</param>
        /// <param name="conn">Database connection for which to perform the delete operation</param>
        /// <param name="tx">Database transaction in which to perform the delete operation</param>  

        internal static void Delete(DSSecurity.CDataItem dr,string C_UID, SqlConnection conn, SqlTransaction tx)
        {
            // Call the delete by using optimistic concurrency
            Delete(dr, C_UID,conn, tx, true);
        }
        /// <summary>
        /// Delete a row in [Security]] using the Database Connection provided<br/>
        /// Note: No Delete by identity function exists for this table.
        /// </summary>
        /// <param name="dr">A <c>DSSecurity.CDataItem</c> object that represents what we would like to delete</param>
        /// <param name="C_UID">Precondition check for last modified user id, set via business logic layer</param>
        /// <param name="conn">Database connection for which to perform the delete operation</param>
        /// <param name="tx">Database transaction in which to perform the delete operation</param>  
        /// <param name="useOptimisticConcurrencyControl">use optimistic concurrency control?</param>          
        internal static void Delete(DSSecurity.CDataItem dr,string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            // Validate parameter
            BSAssert.ArgNotNull(conn, "conn");
            // Validation runs before the Original-version reads below.
            BSAssert.ArgNotNull(dr, "data row");
            // Initialize the command
            SqlCommand DeleteCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            // Configure the command
            DeleteCommand.CommandText = "Security_SPXBMDelC_DataItem";
            // param receives each added parameter but is never read.
            System.Data.SqlClient.SqlParameter param = null;
            // Configure the parameters

            param = DataObjectUtility.AddParameter(DeleteCommand,"@C_OID",System.Data.SqlDbType.UniqueIdentifier,0,dr["C_OID",DataRowVersion.Original]);
            // C_UID comes from the caller rather than the row.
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
