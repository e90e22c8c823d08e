using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using GALDALOR.BRIX.Security;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
/// <summary>
/// This object <c>RDataDomain_categories</c> is used to link database table [Security]] to a .Net dataset<br/>.
///<p><em>History:</em><br/>
///Generated on Wednesday, July 04, 2007 <br/>
///</p>
/// </summary>
    class RDataDomain_categoriesDO
    {
        /// <summary>
        /// Insert a row to [Security]] using the Database Connection provided
        /// </summary>
        /// <param name="dr">A <c>DSSecurity.RDataDomain_categories</c> object to insert into the database</param>
        /// <param name="conn">Database connection for which to perform the insert operation</param>
        /// <param name="tx">Database transaction in which to perform the insert operation</param>   
        internal static void Insert(DSSecurity.RDataDomain_categories dr, SqlConnection conn, SqlTransaction tx)
        {
            // Validate parameter
            BSAssert.ArgNotNull(conn, "connection");
            // Both checks run before the command is built, so a null row fails here.
            BSAssert.ArgNotNull(dr, "data row");
            // Initialize the insert command
            SqlCommand InsertCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            // Configure the command
            InsertCommand.CommandText = "Security_SPXBMInsR_DataDomain_categories";
            // param receives each added parameter but is never read.
            System.Data.SqlClient.SqlParameter param = null;
            // Configure the parameters

            param = DataObjectUtility.AddParameter(InsertCommand,"@rDomains",System.Data.SqlDbType.UniqueIdentifier,0,dr.rDomains);
            // The link row holds only the two keys; there is no user id or timestamp for this
            // table.
            param = DataObjectUtility.AddParameter(InsertCommand,"@rCategories",System.Data.SqlDbType.UniqueIdentifier,0,dr.rCategories);
      

            // Open connection if needed
            if (conn.State != ConnectionState.Open)
                conn.Open();
            // Execute the insert
            InsertCommand.ExecuteNonQuery();
        } // End insert with connection and transaction
        /// <summary>
        /// Update a row to [Security]] using the Database Connection provided
        /// </summary>
        /// <param name="dr">A <c>DSSecurity.RDataDomain_categories</c> object to update</param>
        /// <param name="conn">Database connection for which to perform the update operation</param>
        /// <param name="tx">Database transaction in which to perform the update operation</param>  
        internal static void Update(DSSecurity.RDataDomain_categories dr, SqlConnection conn, SqlTransaction tx)
        {
            // Call the update by using optimistic concurrency
            Update(dr, conn, tx, true);
        } // End update with connection and transaction
        /// <summary>
        /// Update a row in [Security]] using the Database Connection provided<br/>
        /// Which update will this procedure do?  Will this update an atomic interval?  That is the question!<br/>
        /// This update command will update on all changed parameters. This procedure <br/>
        /// has no primary key parameters and is thus atomic<br/>
        /// <list type="number"><listheader>The following parameters will be compared between the original and the current version:<br/></listheader>
        /// <item>rDomains</item>
        /// <item>rCategories</item>
        /// </list>
        /// </summary>
        /// <param name="dr">A <c>DSSecurity.RDataDomain_categories</c> object to update</param>
        /// <param name="conn">Database connection for which to perform the update operation</param>
        /// <param name="tx">Database transaction in which to perform the update operation</param>  
        /// <param name="useOptimisticConcurrencyControl">use optimistic concurrency control?</param>          
        internal static void Update(DSSecurity.RDataDomain_categories dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            // Validate parameter
            BSAssert.ArgNotNull(conn, "conn");
            // Validation comes before the Original-version reads below, which need a row that has
            // an Original version.
            BSAssert.ArgNotNull(dr, "data row");
            // Initialize the command
            SqlCommand UpdateCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            // Configure the command
            UpdateCommand.CommandText = "Security_SPXBMUpdR_DataDomain_categories";
            // param receives each added parameter but is never read.
            System.Data.SqlClient.SqlParameter param = null;
            // Stays false unless one of the comparisons below finds a difference, and then no
            // statement is sent.
            bool commandNeedsExecution = false;
            //add the primary keys to the parameters provided
            // Update the parameters, no primary keys after you finish updating the new set
         
            System.Guid origVal = System.Guid.Empty;
            // Reading DataRowVersion.Original requires that the row has an original version; a
            // newly added row that was never accepted has none.
            origVal = (System.Guid)dr[dr.Table.Columns["rDomains"],DataRowVersion.Original];
         
            // The Old_ values identify the existing link, because both keys may themselves be
            // changing.
            param = DataObjectUtility.AddParameter(UpdateCommand,"@Old_rDomains",System.Data.SqlDbType.UniqueIdentifier,0,origVal);
            // origVal is reused: from here on it holds the original rCategories value, not
            // rDomains.
            origVal = (System.Guid)dr[dr.Table.Columns["rCategories"],DataRowVersion.Original];
         
            // Both Old_ parameters are added before the New_ ones, and each is taken from the
            // Original version.
            param = DataObjectUtility.AddParameter(UpdateCommand,"@Old_rCategories",System.Data.SqlDbType.UniqueIdentifier,0,origVal);

            // New parameters to update with
            param = DataObjectUtility.AddParameter(UpdateCommand,"@New_rDomains",System.Data.SqlDbType.UniqueIdentifier,0,dr.rDomains);
            // This compares against whatever origVal holds at this point, which is the value read
            // on the previous line for rCategories.
            if (origVal != dr.rDomains)  commandNeedsExecution = true;
            // The New_ values are the current row values that replace the old key pair.
            param = DataObjectUtility.AddParameter(UpdateCommand,"@New_rCategories",System.Data.SqlDbType.UniqueIdentifier,0,dr.rCategories);
            // A difference in either comparison is enough to send the update.
            if (origVal != dr.rCategories)  commandNeedsExecution = true;
      

            // Open connection if needed
            if (conn.State != ConnectionState.Open)
                conn.Open();
            // Execute the command
            if (commandNeedsExecution)
                UpdateCommand.ExecuteNonQuery();
        } // End Update with connection and transaction
        /// <summary>
        /// Delete by all primary key(s) in [Security]] using the Database Connection provided
        /// </summary>
        /// <param name="dr">A <c>DSSecurity.RDataDomain_categories</c> object that represents what we would like to delete</param>
        /// <param name="C_UID">Precondition check for last modified user id, set via business logic layer</param>
        /// <param name="conn">Database connection for which to perform the delete operation</param>
        /// <param name="tx">Database transaction in which to perform the delete operation</param>  

        internal static void Delete(DSSecurity.RDataDomain_categories dr,string C_UID, SqlConnection conn, SqlTransaction tx)
        {
            // Call the delete by using optimistic concurrency
            Delete(dr, C_UID,conn, tx, true);
        }
        /// <summary>
        /// Delete by all primary key(s) in [Security]] using the Database Connection provided<br/>
        /// All primary keys are in the original version<br/>
        /// <list type="number"><listheader>Which parameters are we deleting by:<br/></listheader>
        /// <item>rDomains</item>
        /// <item>rCategories</item>
        /// </list>
        /// </summary>
        /// <param name="dr">A <c>DSSecurity.RDataDomain_categories</c> object that represents what we would like to delete</param>
        /// <param name="C_UID">Precondition check for last modified user id, set via business logic layer</param>
        /// <param name="conn">Database connection for which to perform the delete operation</param>
        /// <param name="tx">Database transaction in which to perform the delete operation</param>  
        /// <param name="useOptimisticConcurrencyControl">use optimistic concurrency control?</param>          
        internal static void Delete(DSSecurity.RDataDomain_categories dr,string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            // Validate parameter
            BSAssert.ArgNotNull(conn, "conn");
            // Validation runs before the Original-version reads below.
            BSAssert.ArgNotNull(dr, "data row");
            // Initialize the command
            SqlCommand DeleteCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
            // Configure the command
            DeleteCommand.CommandText = "Security_SPXBMDelR_DataDomain_categories";
            // param receives each added parameter but is never read.
            System.Data.SqlClient.SqlParameter param = null;
            // Configure the parameters

            param = DataObjectUtility.AddParameter(DeleteCommand,"@rDomains",System.Data.SqlDbType.UniqueIdentifier,0,dr["rDomains",DataRowVersion.Original]);
            // The C_UID argument and the concurrency flag are accepted but not sent for this
            // table; the delete uses only the two keys.
            param = DataObjectUtility.AddParameter(DeleteCommand,"@rCategories",System.Data.SqlDbType.UniqueIdentifier,0,dr["rCategories",DataRowVersion.Original]);
      

            // Open connection if needed
            if (conn.State != ConnectionState.Open)
                conn.Open();
            // Execute the delete
            DeleteCommand.ExecuteNonQuery();
        }
    }
} // end namespace
