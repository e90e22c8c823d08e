using System.Data;
using GALDALOR.BRIX.BRUM.DA;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.BRUM.DA.SQL
{
	/// <summary>
	/// CPartyTypeDO represents a party type and handles all serialization
	/// related to saving a party type in the database.
	/// </summary>
	internal class CPartyTypeDO : DOBase
	{
		/// <summary>
		/// Takes a row in a CPartyType datatable and creates it as a party type in
		/// the database.
		/// </summary>
		// std::param:		connection				SqlConnection
		// std::param:		data row				OrganisationKnownledgeData.CPartyType
		internal void Insert(OrganisationKnownledgeData.CPartyType dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			// Both null checks run before any command is created, so nothing is sent to the
			// database for null input.
			ArgNotNull(sqlConn, "connection");
			ArgNotNull(dr, "data row");

			/***********************************************
			* Stored procedure to create a new party type
			* in the database:
			* SPXBMInsC_PartyType (
			*				@C_OID				uniqueidentifier
			*			  , @C_UID				varchar(100)
			*			  , @mName				varchar(80)
			*			  , @rSuper				uniqueidentifier
			*			  )
			*
			************************************************/

			SqlCommand cmdInsert = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
			// Define sp
			cmdInsert.CommandText = "SPXBMInsC_PartyType";

			SqlParameter paramTemp = null;
			// Add all parameters
			paramTemp = AddParameter("@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			// C_OID is InputOutput, so the procedure can return an identifier in this parameter.
			paramTemp.Direction = ParameterDirection.InputOutput;
			paramTemp = AddParameter("@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			paramTemp = AddParameter("@mName", SqlDbType.VarChar, 80, dr.mName);

			// rSuper is null for nonextending party types.
			if (dr.IsrSuperNull())
				paramTemp = AddParameter("@rSuper", SqlDbType.UniqueIdentifier, 16, null);
			else paramTemp = AddParameter("@rSuper", SqlDbType.UniqueIdentifier, 16, dr.rSuper);

			// Execute stored procedure
			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();
			// This runs the command that CreateNewCommand built. The cmdInsert local is used only
			// to set the procedure name on it.
			Execute();
		}

		/// <summary>
		/// Updates a party type based on a row in the dataset, checking timestamps.
		/// </summary>
		// std::param:		connection				SqlConnection
		// std::param:		data row				OrganisationKnownledgeData.CPartyType
		internal void Update(OrganisationKnownledgeData.CPartyType dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			// By default the update compares the original timestamp, so the procedure can detect a
			// row changed by someone else.
			Update(dr, sqlConn, tx, true);
		}
		/// <summary>
		/// Updates a party type based on a row in a dataset.  May or may not check timestamps
		/// depending on parameter selection.
		/// </summary>
		// std::param:		connection				SqlConnection
		// std::param:		data row				OrganisationKnownledgeData.CPartyType
		internal void Update(OrganisationKnownledgeData.CPartyType dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			ArgNotNull(sqlConn, "sqlConn");
			ArgNotNull(dr, "data row");

			/***********************************************
			* Stored procedure to update a party type in the database:
			* SPXBMUpdC_PartyType (
			*				@C_OID				uniqueidentifier
			*			  , @C_UID				varchar(100)
			*			  , @C_TSTAMP			timestamp
			*			  , @mName				varchar(80) = null
			*			  , @rSuper				uniqueidentifier = null
			* )
			************************************************/

			SqlCommand cmdInsert = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
			// Define sp
			cmdInsert.CommandText = "SPXBMUpdC_PartyType";
			SqlParameter paramTemp = null;
			// Add all parameters
			paramTemp = AddParameter("@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			// The identity is taken from the current row version.
			paramTemp = AddParameter("@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			// Depending on wether we're using optim. conc. or not, the timestamp will
			// either be the original value or a wildcard.
			if (useOptimisticConcurrencyControl)
				paramTemp = AddTimeStampParameter("@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else paramTemp = AddParameter("@C_TSTAMP", SqlDbType.Timestamp, 8, MaximumTimeStamp);
			// Each updatable column is passed together with an @UPD_ flag parameter for the
			// procedure.
			paramTemp = AddUpdateParameter("@mName", "@UPD_mName", SqlDbType.VarChar, 80, dr, dr.Table.Columns["mName"]);
			paramTemp = AddUpdateParameter("@rSuper", "@UPD_rSuper", SqlDbType.UniqueIdentifier, 16, dr, dr.Table.Columns["rSuper"]);


			// Execute Stored Procedure
			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();
			Execute();
		}

		/// <summary>
		/// Deletes a party type based on a row in the dataset (compares timestamps).
		/// </summary>
		// std::param:		connection				SqlConnection
		// std::param:		data row				OrganisationKnownledgeData.CPartyType
		internal void Delete(OrganisationKnownledgeData.CPartyType dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			// By default the delete compares timestamps.
			Delete(dr, sqlConn, tx, true);
		}
		/// <summary>
		/// Deletes a party type based on a row in a dataset (option to compare timestamps).
		/// </summary>
		// std::param:		connection				SqlConnection
		// std::param:		data row				OrganisationKnownledgeData.CPartyType
		internal void Delete(OrganisationKnownledgeData.CPartyType dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			ArgNotNull(sqlConn, "sqlConn");
			ArgNotNull(dr, "data row");

			/***********************************************
			* Stored procedure to delete a party type from the database:
			* SPXBMDelC_PartyType (
			*				@C_OID				uniqueidentifier
			*			  , @C_UID				varchar(100)
			*			  , @C_TSTAMP			timestamp			 
			* )
			************************************************/

			SqlCommand cmdInsert = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
			// Define sp
			cmdInsert.CommandText = "SPXBMDelC_PartyType";


			SqlParameter paramTemp = null;
			// Add all parameters
			paramTemp = AddParameter("@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);
			paramTemp = AddParameter("@C_UID", SqlDbType.VarChar, 100, dr["C_UID", DataRowVersion.Original]);
			// In case of optimistic concurrency control, use timestamp as in original row.
			// Otherwise, use wildcard so that delete occurs no matter which timestamp it has.
			if (useOptimisticConcurrencyControl)
				paramTemp = AddTimeStampParameter("@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else paramTemp = AddParameter("@C_TSTAMP", SqlDbType.Timestamp, 8, MaximumTimeStamp);


			// Execute Stored procedure.
			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();
			Execute();
		}
	}
}
