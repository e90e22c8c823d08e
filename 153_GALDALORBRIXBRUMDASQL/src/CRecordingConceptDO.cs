/*
 * Writes single CRecordingConcept rows to SQL Server by building a stored-procedure command and
 * running it through the DOBase helpers. Each method checks its arguments, creates the command on
 * the given connection and transaction, adds parameters, opens the connection if it is closed, and
 * calls Execute last. Insert reads the row's current typed values. Update sends current values
 * through AddUpdateParameter. Delete sends only the key and timestamp from the row's original
 * version. The short Update and Delete overloads forward with optimistic concurrency switched on.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using GALDALOR.BRIX.BRUM;

namespace GALDALOR.BRIX.BRUM.DA.SQL{
	#region CRecordingConceptDO Class
	
	/// <summary>
	/// Insert/Update/Delete for RecordingKnownledge.CRecordingConcept
	/// <summary>
	internal class CRecordingConceptDO:DOBase{	
		
		/// <summary>
		/// Insert a record into RecordingKnownledge.CRecordingConcept
		/// </summary>
		internal void Insert(RecordingKnownledgeData.CRecordingConcept dr, SqlConnection sqlConn, SqlTransaction tx)
		{
			ArgNotNull(sqlConn,"connection");
			ArgNotNull(dr,"data row");
			
			// create a command object to execute the procedure
			SqlCommand cmd = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "SPXBMInsC_RecordingConcept";
			// insert the parameters
			SqlParameter _param = null;
			// @C_OID is sent in, and the InputOutput direction set on the next line also lets the
			// procedure hand a value back in it; nothing in this method reads that value back into
			// dr.
			_param = AddParameter( "@C_OID", SqlDbType.UniqueIdentifier, 200, dr.C_OID );
			_param.Direction = ParameterDirection.InputOutput;
			_param = AddParameter( "@C_UID", SqlDbType.VarChar, 100, dr.C_UID );
			_param = AddParameter( "@mName", SqlDbType.VarChar, 200, dr.mName );
			_param = AddParameter( "@mDescription", SqlDbType.VarChar, 1000, dr.mDescription );
			_param = AddParameter( "@mTypeCode", SqlDbType.Char, 1, dr.mTypeCode );
			_param = AddParameter( "@mSeverity", SqlDbType.Int, 4, dr.mSeverity );
			_param = AddParameter( "@mNC", SqlDbType.Bit, 1, dr.mNC );
			_param = AddParameter( "@mAffectsCondition", SqlDbType.Bit, 1, dr.mAffectsCondition );
			// The five columns from here on can hold DBNull, and their typed properties throw when
			// the column is null. Each Is...Null check therefore comes first and sends null in
			// that case. The columns above have no such check and are read directly.
			if( dr.IsmColorNull()) _param = AddParameter( "@mColor", SqlDbType.Char, 14, null);
			else _param = AddParameter( "@mColor", SqlDbType.Char, 14, dr.mColor );
			if( dr.IsrSupertypeNull()) _param = AddParameter( "@rSupertype", SqlDbType.UniqueIdentifier, 0, null);
			else _param = AddParameter( "@rSupertype", SqlDbType.UniqueIdentifier, 0, dr.rSupertype );
			if( dr.IsmRealLowerBoundNull()) _param = AddParameter( "@mRealLowerBound", SqlDbType.Float, 8, null);
			else _param = AddParameter( "@mRealLowerBound", SqlDbType.Float, 8, dr.mRealLowerBound );
			if( dr.IsmRealUpperBoundNull()) _param = AddParameter( "@mRealUpperBound", SqlDbType.Float, 8, null);
			else _param = AddParameter( "@mRealUpperBound", SqlDbType.Float, 8, dr.mRealUpperBound );
			if( dr.IsrPhenomenonTypeNull()) _param = AddParameter( "@rPhenomenonType", SqlDbType.UniqueIdentifier, 0, null);
			else _param = AddParameter( "@rPhenomenonType", SqlDbType.UniqueIdentifier, 0, dr.rPhenomenonType );

			// execute the command
			if (sqlConn.State != System.Data.ConnectionState.Open) sqlConn.Open();
			// Execute takes no arguments, so it runs the command the base class holds. The
			// connection is opened just before, only when needed, and is not closed here, which
			// leaves closing to the caller.
			this.Execute();
		}

		/// <summary>
		/// Update a  record into RecordingKnownledge.CRecordingConcept
		/// </summary>
		internal void Update(RecordingKnownledgeData.CRecordingConcept dr,
			SqlConnection sqlConn, SqlTransaction tx)
		{
			// Defaults to optimistic concurrency, so the row's original C_TSTAMP is sent with the
			// update.
			Update(dr, sqlConn, tx, true);
		}
/// <summary>
		/// Update a  record into RecordingKnownledge.CRecordingConcept
		/// </summary>
		internal void Update(RecordingKnownledgeData.CRecordingConcept dr,
			SqlConnection sqlConn, SqlTransaction tx , bool useOptimisticConcurrencyControl)
		{
			ArgNotNull(sqlConn,"sqlConn");
			ArgNotNull(dr,"data row");
			// create a command object to execute the procedure
			SqlCommand cmd = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "SPXBMUpdC_RecordingConcept";
			// insert the parameters
			SqlParameter _param = null;
			// The key parameters use the row's current values, unlike Delete, which reads the
			// original version.
			_param = AddParameter( "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID );
			_param = AddParameter( "@C_UID", SqlDbType.VarChar, 100, dr.C_UID );
			// With concurrency control on, the timestamp is the Original version of C_TSTAMP, the
			// value the row had at its last AcceptChanges or load. Without it, the base class's
			// MaximumTimeStamp is sent instead.
			if(useOptimisticConcurrencyControl)
				_param = AddTimeStampParameter( "@C_TSTAMP", SqlDbType.Timestamp, 8,dr, dr.Table.Columns["C_TSTAMP"],DataRowVersion.Original);
			else
				_param = AddParameter( "@C_TSTAMP", SqlDbType.Timestamp, 8, MaximumTimeStamp);
			// Every data column goes through AddUpdateParameter with two parameter names plus the
			// row and its DataColumn. Values are therefore reached through the column, and the
			// typed properties that throw on DBNull are never touched here, unlike in Insert.
			_param = AddUpdateParameter( "@mName", "@UPD_mName", SqlDbType.VarChar, 200, dr, dr.Table.Columns["mName"]);
			_param = AddUpdateParameter( "@mDescription", "@UPD_mDescription", SqlDbType.VarChar, 1000, dr, dr.Table.Columns["mDescription"]);
			_param = AddUpdateParameter( "@mSeverity", "@UPD_mSeverity", SqlDbType.Int, 4, dr, dr.Table.Columns["mSeverity"]);
			_param = AddUpdateParameter( "@mNC", "@UPD_mNC", SqlDbType.Bit, 1, dr, dr.Table.Columns["mNC"]);
			_param = AddUpdateParameter( "@mAffectsCondition", "@UPD_mAffectsCondition", SqlDbType.Bit, 1, dr, dr.Table.Columns["mAffectsCondition"]);
			_param = AddUpdateParameter( "@mColor", "@UPD_mColor", SqlDbType.Char, 14, dr, dr.Table.Columns["mColor"]);
			_param = AddUpdateParameter( "@mTypeCode", "@UPD_mTypeCode", SqlDbType.Char, 1, dr, dr.Table.Columns["mTypeCode"]);
			_param = AddUpdateParameter( "@rSupertype", "@UPD_rSupertype", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rSupertype"]);
			_param = AddUpdateParameter( "@mRealLowerBound", "@UPD_mRealLowerBound", SqlDbType.Float, 8, dr, dr.Table.Columns["mRealLowerBound"]);
			_param = AddUpdateParameter( "@mRealUpperBound", "@UPD_mRealUpperBound", SqlDbType.Float, 8, dr, dr.Table.Columns["mRealUpperBound"]);
			_param = AddUpdateParameter( "@rPhenomenonType", "@UPD_rPhenomenonType", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rPhenomenonType"]);

			// execute the command
			if (sqlConn.State != System.Data.ConnectionState.Open) sqlConn.Open();
			this.Execute();
		}
		
		/// <summary>
		/// Delete a record into RecordingKnownledge.CRecordingConcept
		/// </summary>
		internal void Delete(RecordingKnownledgeData.CRecordingConcept dr,
			SqlConnection sqlConn, SqlTransaction tx)
		{
			// Defaults to optimistic concurrency, as the short Update overload does.
			Delete(dr, sqlConn, tx, true);
		}
/// <summary>
		/// Delete a record into RecordingKnownledge.CRecordingConcept
		/// </summary>
		internal void Delete(RecordingKnownledgeData.CRecordingConcept dr, 
			SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			ArgNotNull(sqlConn,"sqlConn");
			// create a command object to execute the procedure
			ArgNotNull(dr,"data row");
			SqlCommand cmd = CreateNewCommand(sqlConn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "SPXBMDelC_RecordingConcept";
			// insert the parameters
			SqlParameter _param = null;
			// A row marked Deleted has no Current version, and reading one throws. The key and
			// timestamp are therefore taken from DataRowVersion.Original, which is what lets the
			// facade pass in rows selected with DataViewRowState.Deleted.
			_param = AddParameter( "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original] );
			_param = AddParameter( "@C_UID", SqlDbType.VarChar, 100, dr["C_UID", DataRowVersion.Original] );
			if(useOptimisticConcurrencyControl)
				_param = AddTimeStampParameter( "@C_TSTAMP", SqlDbType.Timestamp, 8,dr, dr.Table.Columns["C_TSTAMP"],DataRowVersion.Original);
			else
				_param = AddParameter( "@C_TSTAMP", SqlDbType.Timestamp, 8, MaximumTimeStamp);
			
			// execute the command
			if (sqlConn.State != System.Data.ConnectionState.Open) sqlConn.Open();
			this.Execute();
		}
	}
	#endregion CRecordingConceptDO Class
}
