using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.Security;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
	/// <summary>
	/// Same pattern as the other data objects: insert, update, and delete through Security_SPXBM
	/// stored procedures, with update and delete checking the row timestamp unless told not to.
	/// </summary>
	class CGroupDO
	{
		/// <summary>
		/// Insert a row to [Group]] using the Database Connection provided
		/// </summary>
		/// <param name="dr">A <c>DSSecurity.CGroup</c> object to insert into the database</param>
		/// <param name="conn">Database connection for which to perform the insert operation</param>
		/// <param name="tx">Database transaction in which to perform the insert operation</param>   
		internal static void Insert(DSSecurity.CGroup dr, SqlConnection conn, SqlTransaction tx)
		{
			// Validate parameter
			BSAssert.ArgNotNull(conn, "connection");
			// Both checks run before the command is built.
			BSAssert.ArgNotNull(dr, "data row");
			// Initialize the insert command
			SqlCommand InsertCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			// Configure the command
			InsertCommand.CommandText = "Security_SPXBMInsC_Group";
			// param is kept so the key's direction can be set right after it is added.
			SqlParameter param = null;
			// Configure the parameters

			param = DataObjectUtility.AddParameter(InsertCommand,"@C_OID",SqlDbType.UniqueIdentifier,0,dr.C_OID);
			// InputOutput allows the procedure to return the key in this parameter.
			param.Direction = ParameterDirection.InputOutput;
			// The user id is sent as NVarChar(100).
			param = DataObjectUtility.AddParameter(InsertCommand,"@C_UID",SqlDbType.NVarChar,100,dr.C_UID);
			// The name is sent as NVarChar(255).
			param = DataObjectUtility.AddParameter(InsertCommand,"@mName",SqlDbType.NVarChar,255,dr.mName);
			// The description is sent as NVarChar(1024).
			param = DataObjectUtility.AddParameter(InsertCommand,"@mDescription",SqlDbType.NVarChar,1024,dr.mDescription);
			// mDomainAlias and mOuAlias use the same 20-character size as mAlias.
			param = DataObjectUtility.AddParameter(InsertCommand,"@mDomainAlias",SqlDbType.NVarChar,20,dr.mDomainAlias);
			param = DataObjectUtility.AddParameter(InsertCommand,"@mOuAlias",SqlDbType.NVarChar,20,dr.mOuAlias);
			// mAlias is sent as NVarChar(20).
			param = DataObjectUtility.AddParameter(InsertCommand,"@mAlias",SqlDbType.NVarChar,20,dr.mAlias);
			// mResponsible is sent as NVarChar(255).
			param = DataObjectUtility.AddParameter(InsertCommand,"@mResponsible",SqlDbType.NVarChar,255,dr.mResponsible);
			// The three flags mAdministrator, mInheritRoles and mActive are Bit values with size
			// 0.
			param = DataObjectUtility.AddParameter(InsertCommand,"@mAdministrator",SqlDbType.Bit,0,dr.mAdministrator);
			param = DataObjectUtility.AddParameter(InsertCommand,"@mInheritRoles",SqlDbType.Bit,0,dr.mInheritRoles);
			param = DataObjectUtility.AddParameter(InsertCommand,"@mActive",SqlDbType.Bit,0,dr.mActive);
			// rInOU is a UniqueIdentifier reference.
			param = DataObjectUtility.AddParameter(InsertCommand,"@rInOU",SqlDbType.UniqueIdentifier,0,dr.rInOU);
      

			// Open connection if needed
			if (conn.State != ConnectionState.Open)
				conn.Open();
			// Execute the insert
			InsertCommand.ExecuteNonQuery();
		} // End insert with connection and transaction

		/// <summary>
		/// Update a row to [Group]] using the Database Connection provided
		/// </summary>
		/// <param name="dr">A <c>DSSecurity.CGroup</c> object to update</param>
		/// <param name="conn">Database connection for which to perform the update operation</param>
		/// <param name="tx">Database transaction in which to perform the update operation</param>  
		internal static void Update(DSSecurity.CGroup dr, SqlConnection conn, SqlTransaction tx)
		{
			// Call the update by using optimistic concurrency
			Update(dr, conn, tx, true);
		} // End update with connection and transaction

		/// <summary>
		/// Update a row in [Group]] using the Database Connection provided<br/>
		/// Which update will this procedure do?  Will this update an atomic interval?  That is the question!<br/>
		/// The following parameters will be compared between the original and the current version:<br/>
		/// C_TSTAMP - This is our optimistic concurrency piece
		/// </summary>
		/// <param name="dr">A <c>DSSecurity.CGroup</c> object to update</param>
		/// <param name="conn">Database connection for which to perform the update operation</param>
		/// <param name="tx">Database transaction in which to perform the update operation</param>  
		/// <param name="useOptimisticConcurrencyControl">use optimistic concurrency control?</param>          
		internal static void Update(DSSecurity.CGroup dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			// Validate parameter
			BSAssert.ArgNotNull(conn, "conn");
			// Validation comes first so the timestamp lookup never sees a null row.
			BSAssert.ArgNotNull(dr, "data row");
			// Initialize the command
			SqlCommand UpdateCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			// Configure the command
			UpdateCommand.CommandText = "Security_SPXBMUpdC_Group";
			// param receives each added parameter but is never read afterwards.
			SqlParameter param = null;
			// Stays false unless a field parameter below is added, and then the update is skipped.
			bool commandNeedsExecution = false;
			// Update the parameters

			param = DataObjectUtility.AddParameter(UpdateCommand,"@C_OID",SqlDbType.UniqueIdentifier,0,dr.C_OID);
			// The key and user id are sent on every update.
			param = DataObjectUtility.AddParameter(UpdateCommand,"@C_UID",SqlDbType.NVarChar,100,dr.C_UID);
			// With the check on, the Original timestamp is sent; with it off,
			// DataObjectUtility.MaximumTimeStamp is sent.
			if (useOptimisticConcurrencyControl)
				param = DataObjectUtility.AddTimeStampParameter(UpdateCommand,"@C_TSTAMP",SqlDbType.Timestamp,8,dr,dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				param = DataObjectUtility.AddParameter(UpdateCommand,"@C_TSTAMP",SqlDbType.Timestamp,8,DataObjectUtility.MaximumTimeStamp);
			// Each field uses a value name plus an @UPD_ flag name; a non-null result marks a
			// change.
			if (DataObjectUtility.AddUpdateParameter(UpdateCommand,"@mName","@UPD_mName",SqlDbType.NVarChar,255, dr,dr.Table.Columns["mName"]) != null) commandNeedsExecution = true;
			if (DataObjectUtility.AddUpdateParameter(UpdateCommand,"@mDescription","@UPD_mDescription",SqlDbType.NVarChar,1024, dr,dr.Table.Columns["mDescription"]) != null) commandNeedsExecution = true;
			if (DataObjectUtility.AddUpdateParameter(UpdateCommand,"@mDomainAlias","@UPD_mDomainAlias",SqlDbType.NVarChar,20, dr,dr.Table.Columns["mDomainAlias"]) != null) commandNeedsExecution = true;
			if (DataObjectUtility.AddUpdateParameter(UpdateCommand,"@mOuAlias","@UPD_mOuAlias",SqlDbType.NVarChar,20, dr,dr.Table.Columns["mOuAlias"]) != null) commandNeedsExecution = true;
			if (DataObjectUtility.AddUpdateParameter(UpdateCommand,"@mAlias","@UPD_mAlias",SqlDbType.NVarChar,20, dr,dr.Table.Columns["mAlias"]) != null) commandNeedsExecution = true;
			if (DataObjectUtility.AddUpdateParameter(UpdateCommand,"@mResponsible","@UPD_mResponsible",SqlDbType.NVarChar,255, dr,dr.Table.Columns["mResponsible"]) != null) commandNeedsExecution = true;
			// The flag fields go through the same test, so changing only a flag still sends the
			// update.
			if (DataObjectUtility.AddUpdateParameter(UpdateCommand,"@mAdministrator","@UPD_mAdministrator",SqlDbType.Bit,0, dr,dr.Table.Columns["mAdministrator"]) != null) commandNeedsExecution = true;
			if (DataObjectUtility.AddUpdateParameter(UpdateCommand,"@mInheritRoles","@UPD_mInheritRoles",SqlDbType.Bit,0, dr,dr.Table.Columns["mInheritRoles"]) != null) commandNeedsExecution = true;
			if (DataObjectUtility.AddUpdateParameter(UpdateCommand,"@mActive","@UPD_mActive",SqlDbType.Bit,0, dr,dr.Table.Columns["mActive"]) != null) commandNeedsExecution = true;
			// Changing only rInOU is enough to send the update.
			if (DataObjectUtility.AddUpdateParameter(UpdateCommand,"@rInOU","@UPD_rInOU",SqlDbType.UniqueIdentifier,0, dr,dr.Table.Columns["rInOU"]) != null) commandNeedsExecution = true;
      

			// Open connection if needed
			if (conn.State != ConnectionState.Open)
				conn.Open();
			// Execute the command
			if (commandNeedsExecution)
				UpdateCommand.ExecuteNonQuery();
		} // End Update with connection and transaction

		/// <summary>
		/// Delete a row in [Group]] using the Database Connection provided<br/>
		/// Note: No Delete by identity function exists for this table.
		/// </summary>
		/// <param name="dr">A <c>DSSecurity.CGroup</c> object that represents what we would like to delete</param>
		/// <param name="C_UID">Precondition check for last modified user id, set via business logic layer</param>
		/// <param name="conn">Database connection for which to perform the delete operation</param>
		/// <param name="tx">Database transaction in which to perform the delete operation</param>  

		internal static void Delete(DSSecurity.CGroup dr,string C_UID, SqlConnection conn, SqlTransaction tx)
		{
			// Call the delete by using optimistic concurrency
			Delete(dr, C_UID,conn, tx, true);
		}

		/// <summary>
		/// Delete a row in [Group]] using the Database Connection provided<br/>
		/// Note: No Delete by identity function exists for this table.
		/// </summary>
		/// <param name="dr">A <c>DSSecurity.CGroup</c> object that represents what we would like to delete</param>
		/// <param name="C_UID">Precondition check for last modified user id, set via business logic layer</param>
		/// <param name="conn">Database connection for which to perform the delete operation</param>
		/// <param name="tx">Database transaction in which to perform the delete operation</param>  
		/// <param name="useOptimisticConcurrencyControl">use optimistic concurrency control?</param>          
		internal static void Delete(DSSecurity.CGroup dr,string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			// Validate parameter
			BSAssert.ArgNotNull(conn, "conn");
			// Validation runs before the Original-version reads below.
			BSAssert.ArgNotNull(dr, "data row");
			// Initialize the command
			SqlCommand DeleteCommand = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			// Configure the command
			DeleteCommand.CommandText = "Security_SPXBMDelC_Group";
			// param receives each added parameter but is never read.
			SqlParameter param = null;
			// Configure the parameters

			param = DataObjectUtility.AddParameter(DeleteCommand,"@C_OID",SqlDbType.UniqueIdentifier,0,dr["C_OID",DataRowVersion.Original]);
			// C_UID comes from the caller, not from the row.
			param = DataObjectUtility.AddParameter(DeleteCommand,"@C_UID",SqlDbType.NVarChar,100,C_UID);
			// The Original timestamp ties the delete to the row as it was read; otherwise
			// DataObjectUtility.MaximumTimeStamp is sent.
			if (useOptimisticConcurrencyControl)
				param = DataObjectUtility.AddTimeStampParameter(DeleteCommand,"@C_TSTAMP",SqlDbType.Timestamp,8,dr,dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				param = DataObjectUtility.AddParameter(DeleteCommand,"@C_TSTAMP",SqlDbType.Timestamp,8,DataObjectUtility.MaximumTimeStamp);

			// Open connection if needed
			if (conn.State != ConnectionState.Open)
				conn.Open();
			// Execute the delete
			DeleteCommand.ExecuteNonQuery();
		}
	}
} // end namespace
