using System;
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.BRUM.DA.SQL
{
	/// <summary>
	/// CPartyTypeProtocolDO represents recording responsibilities for a party type, and handles all 
	/// requests for inserts, deletes on responsibilities in the database (no updates
	/// allowed since a responsibility primary key consists of 3 columns).
	/// </summary>
	internal class CPartyTypeProtocolDO : DOBase
	{

		/// <summary>
		/// Creates a recording responsibility in the database based on a row in a
		/// RecordingKnownledgeData.R_PartyType_protocols table.
		/// </summary>
		// std::param:		sqlConnection			SqlConnection
		// std::param:		dr						RecordingKnownledgeData.R_PartyType_protocols
		internal void Insert(RecordingKnownledgeData.R_PartyType_protocols dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			/***********************************************
			* Stored procedure that inserts a record responsibility into the database:
			* SPXBMInsR_PartyType_protocols (
			*				@rResponsible			uniqueidentifier
			*			  , @rProtocol				uniqueidentifier
			*			  , @mProtocolTypeCode		char(2)
			)
			************************************************/

			ArgNotNull(sqlConn, "connection");
			// Responsibilities have no update. A changed link must be handled as a delete followed
			// by an insert.
			ArgNotNull(dr, "data row");

			SqlCommand cmdInsert = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
			// Define sp
			cmdInsert.CommandText = "SPXBMInsR_PartyType_protocols";


			SqlParameter paramTemp = null;
			// Add all parameters
			paramTemp = AddParameter("@rResponsible", SqlDbType.UniqueIdentifier, 16, dr.rResponsible);
			paramTemp = AddParameter("@rProtocol", SqlDbType.UniqueIdentifier, 16, dr.rProtocol);
			paramTemp = AddParameter("@mProtocolTypeCode", SqlDbType.Char, 2, dr.mProtocolTypeCode);

			// Execute Stored Procedure directly:
			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();
			Execute();
		}

		/// <summary>
		/// Deletes a recording responsibility based on a row in a 
		/// RecordingKnownledgeData.R_PartyType_protocols table (doesn't delete based on timestamps).
		/// </summary>
		// std::param:		sqlConnection			SqlConnection
		// std::param:		dr						RecordingKnownledgeData.R_PartyType_protocols
		internal void Delete(RecordingKnownledgeData.R_PartyType_protocols dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			// The flag is passed on, but the four-argument overload never reads it.
			Delete(dr, sqlConn, tx, true);
		}
		/// <summary>
		/// Deletes a recording responsibility based on a row in a 
		/// RecordingKnownledgeData.R_PartyType_protocols table (doesn't delete based on timestamps).
		/// </summary>
		// std::param:		sqlConnection			SqlConnection
		// std::param:		dr						RecordingKnownledgeData.R_PartyType_protocols
		internal void Delete(RecordingKnownledgeData.R_PartyType_protocols dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			/***********************************************
			* Stored procedure that deletes a record responsibility from the database:
			* SPXBMDelR_PartyType_protocols (
			*				@rResponsible			uniqueidentifier
			*			  , @rProtocol				uniqueidentifier
			)
			Since 2 responsibilities can't link to the same protocol, this should
			be enough to determine which record to delete...
			************************************************/

			ArgNotNull(sqlConn, "sqlConn");
			ArgNotNull(dr, "data row");

			SqlCommand cmdInsert = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
			// Define sp
			cmdInsert.CommandText = "SPXBMDelR_PartyType_protocols";


			SqlParameter paramTemp = null;
			// Add all parameters
			paramTemp = AddParameter("@rResponsible", SqlDbType.UniqueIdentifier, 16, dr["rResponsible", DataRowVersion.Original]);
			paramTemp = AddParameter("@rProtocol", SqlDbType.UniqueIdentifier, 16, dr["rProtocol", DataRowVersion.Original]);

			// Execute Stored Procedure directly:
			if (sqlConn.State != ConnectionState.Open)
				sqlConn.Open();
			Execute();
		}
	}
}
