/*
 * Writes single conversion ratio rows to SQL Server through three stored procedures, one each for
 * insert, update and delete. Every method checks its arguments, builds a stored-procedure command
 * on the given connection and transaction, adds one parameter per column, opens the connection if
 * needed and calls Execute. Execute takes no arguments, so it relies on what the base class keeps
 * from CreateNewCommand and the AddParameter calls, and those calls must come first. The
 * connection is opened here but never closed, so the caller owns its lifetime.
 */
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.BRUM;
using GALDALOR.BRIX.BRUM.DA.SQL;

namespace GALDALOR.BRIX.BRUM.DA.SQL
{
    internal class CConversionRatioDO : DOBase
    {
        #region CRUD methods

        internal void Insert(RecordingKnownledgeData.CConversionRatio dr, SqlConnection sqlConn, SqlTransaction tx)
        {
            ArgNotNull(sqlConn, "connection");
            ArgNotNull(dr, "data row");
            SqlCommand command = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
            command.CommandText = "SPXBMInsC_ConversionRatio";
            SqlParameter parameter = null;
            
            parameter = AddParameter("@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
            // InputOutput sends the row's current key in and lets the procedure hand a value for
            // @C_OID back after Execute.
            parameter.Direction = ParameterDirection.InputOutput;
			parameter = AddParameter("@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			parameter = AddParameter("@mNumber", SqlDbType.Float, 0, dr.mNumber);
			parameter = AddParameter("@rToUnit", SqlDbType.UniqueIdentifier, 0, dr.rToUnit);
			parameter = AddParameter("@rFromUnit", SqlDbType.UniqueIdentifier, 0, dr.rFromUnit);
            // Opened only when not already open, so a connection the caller opened for the
            // transaction is reused as it is.
            if (sqlConn.State != ConnectionState.Open ) sqlConn.Open();
            
            Execute();       
        }

        internal void Update(RecordingKnownledgeData.CConversionRatio dr, SqlConnection sqlConn, SqlTransaction tx )
        {
            // Defaults to optimistic concurrency, so the update is checked against the row's
            // original timestamp.
            Update(dr, sqlConn, tx, true);
        }

        internal void Update(RecordingKnownledgeData.CConversionRatio dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            ArgNotNull(sqlConn, "sqlConn");
            ArgNotNull(dr, "data row");
            SqlCommand command = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
            command.CommandText = "SPXBMUpdC_ConversionRatio";
            SqlParameter parameter = null;
            
			parameter = AddParameter("@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			parameter = AddParameter("@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			// With checking on, the stamp the row was read with (its Original C_TSTAMP) is sent;
			// with it off, DOBase.MaximumTimeStamp goes in its place, so the row's stamp plays no
			// part.
			if (useOptimisticConcurrencyControl) parameter = AddTimeStampParameter( "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else parameter = AddParameter("@C_TSTAMP", SqlDbType.Timestamp, 8, DOBase.MaximumTimeStamp);
			// Each column is passed with a value name, an @UPD_ name and the DataColumn itself, so
			// the row and column, not a plain value, decide what both parameters carry.
			parameter = AddUpdateParameter("@mNumber", "@UPD_mNumber", SqlDbType.Float, 0, dr, dr.Table.Columns["mNumber"]);
			parameter = AddUpdateParameter("@rToUnit", "@UPD_rToUnit", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rToUnit"]);
			parameter = AddUpdateParameter("@rFromUnit", "@UPD_rFromUnit", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rFromUnit"]);
            if (sqlConn.State != ConnectionState.Open ) sqlConn.Open();
            
            Execute();            
        }

        internal void Delete(RecordingKnownledgeData.CConversionRatio dr, SqlConnection sqlConn, SqlTransaction tx )
        {
            Delete(dr, sqlConn, tx, true);
        }

        internal void Delete(RecordingKnownledgeData.CConversionRatio dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            ArgNotNull(sqlConn, "sqlConn");
            ArgNotNull(dr, "data row");
            SqlCommand command = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
            command.CommandText = "SPXBMDelC_ConversionRatio";
            SqlParameter parameter = null;
            
			// A deleted row has no Current version and reading it throws, so the key comes from
			// the Original version.
			parameter = AddParameter("@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);
			parameter = AddParameter("@C_UID", SqlDbType.VarChar, 100, dr["C_UID", DataRowVersion.Original]);
			if (useOptimisticConcurrencyControl) parameter = AddTimeStampParameter( "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else parameter = AddParameter("@C_TSTAMP", SqlDbType.Timestamp, 8, DOBase.MaximumTimeStamp);
            if (sqlConn.State != ConnectionState.Open ) sqlConn.Open();
            
            Execute();            
        }

        #endregion
    }
}
