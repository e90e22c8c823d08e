using DSSecurity = GALDALOR.BRIX.Security.Internal.DSSecurity;
using GALDALOR.BRIX.Security.Internal;
using System;
using System.Data;
using System.Data.Common;
using Oracle.DataAccess.Client;





namespace GALDALOR.BRIX.Security.Internal.DA.Oracle
{
     /// <summary>
     /// Implements methods to retrieve data from and update to a Oracle 
     /// database by calling stored procedures
     /// </summary>
	internal class CUserDO
	{



		// ~ Methods ..........................................................

		/// <summary>
		/// Inserts a Oracle stored procedure
		/// </summary>
		/// <param name="dr">GALDALOR.BRIX.Security.Internal.DS.Security.CUser: The DataRow to insert the data from</param>
		/// <param name="conn">OracleConnection: The Database connection have a look at <see cref="GALDALOR.BRIX.Security.BRIXOracleHelper"/> to get a correct connection</param>
		/// <param name="tx">OracleTransaction: The Database transaction</param>
	    
	    
		internal static void Insert(DSSecurity.CUser dr, OracleConnection conn, OracleTransaction tx)
		{

			// check args
			BSAssert.ArgNotNull(conn, "connection");
			BSAssert.ArgNotNull(dr, "data row");


			
			// The transaction passed here is not attached to the command by CreateCommand, so the
			// command runs on the connection alone.
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMInsC_User";
			
            //
            // Create the parameters and bind to the fields of the Data Row
            //
			OracleParameter parm = null;
            // InputOutput lets the procedure write back the object id it keeps, so C_OID may hold
            // a different value after the call.
            parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, dr.C_OID);
			parm.Direction = ParameterDirection.InputOutput;
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mFirstName", OracleDbType.Varchar2, 64, dr.mFirstName);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mLastName", OracleDbType.Varchar2, 64, dr.mLastName);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mDescription", OracleDbType.Varchar2, 1024, dr.mDescription);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mDomainAlias", OracleDbType.Varchar2, 20, dr.mDomainAlias);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mOuAlias", OracleDbType.Varchar2, 20, dr.mOuAlias);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mSignature", OracleDbType.Varchar2, 20, dr.mSignature);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mPassword", OracleDbType.Varchar2, 255, dr.mPassword);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mExternalSource", OracleDbType.Varchar2, 1024, dr.mExternalSource);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mExternalId", OracleDbType.Varchar2, 64, dr.mExternalId);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mEMail", OracleDbType.Varchar2, 255, dr.mEMail);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mActive", OracleDbType.Int32, 1, dr.mActive);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mSystem", OracleDbType.Int32, 1, dr.mSystem);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mIsLockedOut", OracleDbType.Int32, 1, dr.mIsLockedOut);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mCreated", OracleDbType.Date, 0, dr.mCreated);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mLastLoginDate", OracleDbType.Date, 0, dr.mLastLoginDate);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mLastPasswordChangeDate", OracleDbType.Date, 0, dr.mLastPasswordChangeDate);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mPasswordExpires", OracleDbType.Date, 0, dr.mPasswordExpires);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mMustChangePassword", OracleDbType.Int32, 1, dr.mMustChangePassword);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mPasswordNeverExpires", OracleDbType.Int32, 1, dr.mPasswordNeverExpires);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mVisibility", OracleDbType.Double, 0, dr.mVisibility);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mPasswordQuestion", OracleDbType.Varchar2, 255, dr.mPasswordQuestion);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mPasswordAnswer", OracleDbType.Varchar2, 255, dr.mPasswordAnswer);
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_rInOU", OracleDbType.Raw, 16, dr.rInOU);
			// A null mExpires is sent as a typed Date parameter with no value, so that reading the
			// column on a null row does not throw.
			if (dr.IsmExpiresNull())
				parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mExpires", OracleDbType.Date, 0, null);
			else
				parm = DataObjectUtilityOracle.AddParameter(cmd, "p_mExpires", OracleDbType.Date, 0, dr.mExpires);
			
			
			
			

			// Open the connection
			if (conn.State != ConnectionState.Open)
				conn.Open();

			// Bind the parameters by name
			cmd.BindByName = true;

			// Exec the command
			cmd.ExecuteNonQuery();
            // Dispose is skipped when ExecuteNonQuery throws, because no try/finally wraps the
            // call.
            cmd.Dispose();
            
		}// end of Insert method


		/// <summary>
		/// Always uses optimistic concurrency, so a row whose stored timestamp has changed since it
		/// was read does not update.
		/// </summary>
		internal static void Update(DSSecurity.CUser dr, OracleConnection conn, OracleTransaction tx)
		{
			Update(dr, conn, tx, true);
		}// end of Update method


		/// <summary>
		/// Updates a Oracle stored procedure
		/// </summary>
		/// <param name="dr">GALDALOR.BRIX.Security.Internal.DS.Security.CUser: The DataRow to insert the data from</param>
		/// <param name="tx">OracleTransaction: The Database transaction</param>
		/// <param name="conn">OracleConnection: The Database connection have a look at <see cref="GALDALOR.BRIX.Security.BRIXOracleHelper"/> to get a correct connection</param>
		/// <param name="useOptimisticConcurrencyControl">bool: If true the update will fail when the timestamp is different from the value in the database, otherwise it will always update</param>
		
		
		
		internal static void Update(DSSecurity.CUser dr, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{

			// check the argument list
			BSAssert.ArgNotNull(conn, "conn");
			// The row must be in state Modified, or the first AddUpdateParameter call fails its
			// assertion.
			BSAssert.ArgNotNull(dr, "data row");
			
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMUpdC_User";
				
			//
			// create the parameters
			//
				
			// p_oid 
			OracleParameter parm = null;
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, dr.C_OID);
		
			// p_C_UID
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, dr.C_UID);
		
			// p_tstamp
			if (useOptimisticConcurrencyControl)
				parm = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
			// Stays false only if every AddUpdateParameter returns null, and the overload used
			// here never does, so upd is always true.
			bool upd = false;

			// This overload adds the value and its p_UPD_ flag for every column, changed or not,
			// so all fields are rewritten with current values.
			if(DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mFirstName", "p_UPD_mFirstName", OracleDbType.Varchar2, 64, dr, dr.Table.Columns["mFirstName"]) != null)
				upd = true;
			if(DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mLastName", "p_UPD_mLastName", OracleDbType.Varchar2, 64, dr, dr.Table.Columns["mLastName"]) != null)
				upd = true;
			if(DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mDescription", "p_UPD_mDescription", OracleDbType.Varchar2, 1024, dr, dr.Table.Columns["mDescription"]) != null)
				upd = true;
			if(DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mDomainAlias", "p_UPD_mDomainAlias", OracleDbType.Varchar2, 20, dr, dr.Table.Columns["mDomainAlias"]) != null)
				upd = true;
			if(DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mOuAlias", "p_UPD_mOuAlias", OracleDbType.Varchar2, 20, dr, dr.Table.Columns["mOuAlias"]) != null)
				upd = true;
			if(DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mSignature", "p_UPD_mSignature", OracleDbType.Varchar2, 20, dr, dr.Table.Columns["mSignature"]) != null)
				upd = true;
			if(DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mPassword", "p_UPD_mPassword", OracleDbType.Varchar2, 255, dr, dr.Table.Columns["mPassword"]) != null)
				upd = true;
			if(DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mExternalSource", "p_UPD_mExternalSource", OracleDbType.Varchar2, 1024, dr, dr.Table.Columns["mExternalSource"]) != null)
				upd = true;
			if(DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mExternalId", "p_UPD_mExternalId", OracleDbType.Varchar2, 64, dr, dr.Table.Columns["mExternalId"]) != null)
				upd = true;
			if(DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mEMail", "p_UPD_mEMail", OracleDbType.Varchar2, 255, dr, dr.Table.Columns["mEMail"]) != null)
				upd = true;
			if(DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mActive", "p_UPD_mActive", OracleDbType.Int32, 1, dr, dr.Table.Columns["mActive"]) != null)
				upd = true;
			if(DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mSystem", "p_UPD_mSystem", OracleDbType.Int32, 1, dr, dr.Table.Columns["mSystem"]) != null)
				upd = true;
			if(DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mIsLockedOut", "p_UPD_mIsLockedOut", OracleDbType.Int32, 1, dr, dr.Table.Columns["mIsLockedOut"]) != null)
				upd = true;
			if(DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mCreated", "p_UPD_mCreated", OracleDbType.Date, 0, dr, dr.Table.Columns["mCreated"]) != null)
				upd = true;
			if(DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mLastLoginDate", "p_UPD_mLastLoginDate", OracleDbType.Date, 0, dr, dr.Table.Columns["mLastLoginDate"]) != null)
				upd = true;
			if(DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mLastPasswordChangeDate", "p_UPD_mLastPasswordChangeDate", OracleDbType.Date, 0, dr, dr.Table.Columns["mLastPasswordChangeDate"]) != null)
				upd = true;
			if(DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mPasswordExpires", "p_UPD_mPasswordExpires", OracleDbType.Date, 0, dr, dr.Table.Columns["mPasswordExpires"]) != null)
				upd = true;
			if(DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mMustChangePassword", "p_UPD_mMustChangePassword", OracleDbType.Int32, 1, dr, dr.Table.Columns["mMustChangePassword"]) != null)
				upd = true;
			if(DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mPasswordNeverExpires", "p_UPD_mPasswordNeverExpires", OracleDbType.Int32, 1, dr, dr.Table.Columns["mPasswordNeverExpires"]) != null)
				upd = true;
			if(DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mVisibility", "p_UPD_mVisibility", OracleDbType.Double, 0, dr, dr.Table.Columns["mVisibility"]) != null)
				upd = true;
			if(DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mPasswordQuestion", "p_UPD_mPasswordQuestion", OracleDbType.Varchar2, 255, dr, dr.Table.Columns["mPasswordQuestion"]) != null)
				upd = true;
			if(DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mPasswordAnswer", "p_UPD_mPasswordAnswer", OracleDbType.Varchar2, 255, dr, dr.Table.Columns["mPasswordAnswer"]) != null)
				upd = true;
			if(DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mExpires", "p_UPD_mExpires", OracleDbType.Date, 0, dr, dr.Table.Columns["mExpires"]) != null)
				upd = true;
			// Each AddUpdateParameter call adds two parameters, value and flag, so the parameter
			// count is twice the column count plus the fixed ones.
			if(DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_rInOU", "p_UPD_rInOU", OracleDbType.Raw, 16, dr, dr.Table.Columns["rInOU"]) != null)
				upd = true;

			// Open the database connection
			if (conn.State != ConnectionState.Open)
				conn.Open();

			// Set BindByName to true
			if(upd)
				cmd.BindByName = true;

			// The flag parameters are not in a fixed position, so this call depends on BindByName
			// having been set above.
			cmd.ExecuteNonQuery();
			cmd.Dispose();

		} // end of Update method

		
		
		internal static void Delete(DSSecurity.CUser dr, String C_UID, OracleConnection conn, OracleTransaction tx)
		{
			// Always uses optimistic concurrency.
			Delete(dr, C_UID, conn, tx, true);
		}


		/// <summary>
		/// deletes a Oracle stored procedure
		/// </summary>
		/// <param name="dr">GALDALOR.BRIX.Security.Internal.DS.Security.CUser: cannot be null The DataRow to insert the data from</param>
		/// <param name="C_UID">String: Distinguished Name</param>
		/// <param name="conn">OracleConnection: cannot be null The Database connection have a look at <see cref="GALDALOR.BRIX.Security.BRIXOracleHelper"/> to get a correct connection</param>
		/// <param name="tx">OracleTransaction: The Database transaction</param>
		/// <param name="useOptimisticConcurrencyControl">bool: If true the update will fail when the timestamp is different from the value in the database, otherwise it will always update</param>
		
		internal static void Delete(DSSecurity.CUser dr, String C_UID, OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{

			// check the argument list
			BSAssert.ArgNotNull(conn, "conn");
			BSAssert.ArgNotNull(dr, "data row");
            	
			OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Security_SPXBMDelC_User";

			// create and add the parameters
			OracleParameter parm = null;
			// The original C_OID is read, so the key still matches when the row has been deleted
			// or its id changed locally.
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleDbType.Raw, 16, dr["C_OID", DataRowVersion.Original]);
			// C_UID comes from the argument and not from the row, so it can be used after the row
			// is marked Deleted.
			parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleDbType.Varchar2, 100, C_UID);
			if (useOptimisticConcurrencyControl)
				parm = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			else
				parm = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleDbType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);

			// Open the database connection
			if (conn.State != ConnectionState.Open)
				conn.Open();

			cmd.BindByName = true;
			cmd.ExecuteNonQuery();
			cmd.Dispose();

		} // end of Delete method


	}// end of class
	
}// end of namespace
