using System;
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM.DA.SQL
{
	/// <summary>
	/// RPartyType_reportsDO represents a reporting obligation between party types.
	/// </summary>
	internal class RPartyType_reportsDO:DOBase
	{

		/// <summary>
		/// Creates a reporting link between two party types. The pair rResponsibles and rReports
		/// acts as the key, and there is no timestamp.
		/// </summary>
		internal void Insert(AccountabilityKnownledgeData.RPartyType_reports dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			ArgNotNull (sqlConn, "connection");
			ArgNotNull (dr, "data row");
			/***********************************************
			* Stored procedure to insert a reporting obligation in the database:
			* SPXBMInsR_PartyType_reports (
			*				@rResponsibles			uniqueidentifier
			*			  , @rReports				uniqueidentifier
			)
			************************************************/

			SqlCommand cmdInsert = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
			// Define sp
			cmdInsert.CommandText = "SPXBMInsR_PartyType_reports";

			// Add all parameters
			SqlParameter paramTemp = null;
			paramTemp = AddParameter("@rResponsibles", SqlDbType.UniqueIdentifier, 0, dr.rResponsibles);
			paramTemp = AddParameter("@rReports", SqlDbType.UniqueIdentifier, 0, dr.rReports);

			// Stored procedure executed
			if (sqlConn.State != ConnectionState.Open)
				{sqlConn.Open();}
			Execute();
		}
		internal void Update(AccountabilityKnownledgeData.RPartyType_reports dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			// The concurrency flag is passed on but not used.
			Update(dr, sqlConn, tx, true);
		}

		internal void Update(AccountabilityKnownledgeData.RPartyType_reports dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			ArgNotNull (sqlConn, "sqlConn");
			ArgNotNull (dr, "data row");
			/********
			* Stored procedure that updates a reporting obligation in the database:
			* SPXBMUpdR_PartyType_reports (
			*				@Old_rResponsibles		uniqueidentifier
			*			  , @Old_rReports			uniqueidentifier
			*			  , @New_rResponsibles		uniqueidentifier
			*			  , @New_rReports			uniqueidentifier
			)
			***********/
			SqlCommand cmdInsert = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
			// Define sp
			cmdInsert.CommandText = "SPXBMUpdR_PartyType_reports";


			SqlParameter paramTemp = null;
			// Add all parameters
			Guid guidTemp = Guid.Empty;
			// Old values:
			guidTemp = ((Guid)(dr[dr.Table.Columns["rResponsibles"], DataRowVersion.Original]));
			paramTemp = AddParameter("@Old_rResponsibles", SqlDbType.UniqueIdentifier, 0, guidTemp);
			guidTemp = ((Guid)(dr[dr.Table.Columns["rReports"], DataRowVersion.Original]));
			paramTemp = AddParameter("@Old_rReports", SqlDbType.UniqueIdentifier, 0, guidTemp);
			// New values
			paramTemp = AddParameter("@New_rResponsibles", SqlDbType.UniqueIdentifier, 0, dr.rResponsibles);
			paramTemp = AddParameter("@New_rReports", SqlDbType.UniqueIdentifier, 0, dr.rReports);

			// Stored procedure is executed:
			if (sqlConn.State != ConnectionState.Open)
				{sqlConn.Open();}
			Execute();
		}

		internal void Delete(AccountabilityKnownledgeData.RPartyType_reports dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			// The concurrency flag has no effect for this table.
			Delete(dr, sqlConn, tx, true);
		}
		internal void Delete(AccountabilityKnownledgeData.RPartyType_reports dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			ArgNotNull (sqlConn, "sqlConn");
			ArgNotNull (dr, "data row");
			/**************************************************
			* Stored proc. that deletes a reporting obligation from the database:
			* SPXBMDelR_PartyType_reports (
			*				@rResponsibles			uniqueidentifier
			*			  , @rReports				uniqueidentifier
			)
			**************************************************/
			SqlCommand cmdInsert = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
			cmdInsert.CommandText = "SPXBMDelR_PartyType_reports";

			SqlParameter paramTemp = null;
			// Timestamps are ignored; the original values
			// of rResponsibles/rReports columns are used to delete.
			paramTemp = AddParameter("@rResponsibles", SqlDbType.UniqueIdentifier, 0, dr["rResponsibles", DataRowVersion.Original]);
			paramTemp = AddParameter("@rReports", SqlDbType.UniqueIdentifier, 0, dr["rReports", DataRowVersion.Original]);
			// Stored proc. is executed directly:
			if (sqlConn.State != ConnectionState.Open)
				{sqlConn.Open();}
			Execute();
		}
	}
}
