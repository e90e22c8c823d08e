/*
 * Sends one image row's insert, update or delete to SQL Server through stored procedures. Each
 * method checks its arguments, creates a stored-procedure command on the given connection and
 * transaction, and adds the row's columns through base-class helpers. It then opens the connection
 * if needed and calls Execute, which takes no arguments and so runs the command those helpers
 * built. The Update and Delete overloads without a flag turn optimistic concurrency on.
 */
using System;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using GALDALOR.BRIX.BRUM;
using GALDALOR.BRIX.BRUM.DA;


namespace GALDALOR.BRIX.BRUM.DA.SQL
{
	internal class CImageDO : DOBase
	{
		#region Internal Methods

		internal void Insert (ImageData.CImage dr, SqlConnection sqlConn, SqlTransaction tx) {
			ArgNotNull (sqlConn, "connection");
			ArgNotNull (dr, "data row");
			SqlCommand cmd = CreateNewCommand (sqlConn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "SPXBMInsC_Image";
			SqlParameter p = null;
			#region Parameter Addition Code
			p = this.AddParameter ("@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			// InputOutput lets the stored procedure send a value back in @C_OID.
			p.Direction = ParameterDirection.InputOutput;
			p = this.AddParameter ("@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			p = this.AddParameter ("@mImage", SqlDbType.Image, 0, dr.mImage);
			p = this.AddParameter ("@mPath", SqlDbType.VarChar, 400, dr.mPath);
			p = this.AddParameter ("@mFilename", SqlDbType.VarChar, 400, dr.mFilename);
			p = this.AddParameter ("@mFileextension", SqlDbType.VarChar, 80, dr.mFileextension);
			p = this.AddParameter ("@mCreatedOn", SqlDbType.DateTime, 0, dr.mCreatedOn);
			p = this.AddParameter ("@mReference", SqlDbType.UniqueIdentifier, 0, dr.mReference);
			p = this.AddParameter ("@mDescription", SqlDbType.VarChar, 80, dr.mDescription);
			p = this.AddParameter ("@mTypeCode", SqlDbType.Char, 1, dr.mTypeCode);
			
			#endregion
			// Open is called only when the connection is not already open, because opening an open
			// SqlConnection throws; a connection used with tx is normally open already.
			if (sqlConn.State != ConnectionState.Open)
			sqlConn.Open ();
			this.Execute ();
		}internal void Update(ImageData.CImage dr, SqlConnection sqlConn, SqlTransaction tx) 		{
			// Passing true means a changed stored timestamp can make the update fail rather than
			// overwrite.
			Update(dr, sqlConn, tx, true);
		}

		internal void Update (ImageData.CImage dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl) {
			ArgNotNull (sqlConn, "sqlConn");
			ArgNotNull (dr, "data row");
			SqlCommand cmd = CreateNewCommand (sqlConn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "SPXBMUpdC_Image";
			SqlParameter p = null;
			#region Parameter Addition Code
			p = this.AddParameter ("@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			p = this.AddParameter ("@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			// The timestamp comes from the row's Original version, the value read from the
			// database, so the procedure can compare it with the stored one; without concurrency
			// control the fixed MaximumTimeStamp is sent instead.
			if (useOptimisticConcurrencyControl)
			p = this.AddTimeStampParameter ("@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns ["C_TSTAMP"], DataRowVersion.Original);
			else
			p = this.AddParameter ("@C_TSTAMP", SqlDbType.Timestamp, 8, MaximumTimeStamp);
			// Each column gets a value parameter and a paired @UPD_ parameter, both built from the
			// row and its column; mTypeCode, sent on insert, has no update parameter here.
			p = this.AddUpdateParameter ("@mImage", "@UPD_mImage", SqlDbType.Image, 0, dr, dr.Table.Columns ["mImage"]);
			p = this.AddUpdateParameter ("@mPath", "@UPD_mPath", SqlDbType.VarChar, 400, dr, dr.Table.Columns ["mPath"]);
			p = this.AddUpdateParameter ("@mFilename", "@UPD_mFilename", SqlDbType.VarChar, 400, dr, dr.Table.Columns ["mFilename"]);
			p = this.AddUpdateParameter ("@mFileextension", "@UPD_mFileextension", SqlDbType.VarChar, 80, dr, dr.Table.Columns ["mFileextension"]);
			p = this.AddUpdateParameter ("@mCreatedOn", "@UPD_mCreatedOn", SqlDbType.DateTime, 0, dr, dr.Table.Columns ["mCreatedOn"]);
			p = this.AddUpdateParameter ("@mReference", "@UPD_mReference", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns ["mReference"]);
			p = this.AddUpdateParameter ("@mDescription", "@UPD_mDescription", SqlDbType.VarChar, 80, dr, dr.Table.Columns ["mDescription"]);
			
			#endregion
			if (sqlConn.State != ConnectionState.Open)
			sqlConn.Open ();
			this.Execute ();
		}internal void Delete(ImageData.CImage dr, SqlConnection sqlConn, SqlTransaction tx) 		{
			// Like Update, this overload defaults to optimistic concurrency.
			Delete(dr, sqlConn, tx, true);
		}

		internal void Delete (ImageData.CImage dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl) {
			ArgNotNull (sqlConn, "sqlConn");
			ArgNotNull (dr, "data row");
			SqlCommand cmd = CreateNewCommand (sqlConn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "SPXBMDelC_Image";
			SqlParameter p = null;
			#region Delete Parameter Addition Code
			// The Original version is read because a deleted DataRow has no Current version, and
			// reading it by default would throw.
			p = this.AddParameter ("@C_OID", SqlDbType.UniqueIdentifier, 0, dr ["C_OID", DataRowVersion.Original]);
			p = this.AddParameter ("@C_UID", SqlDbType.VarChar, 100, dr ["C_UID", DataRowVersion.Original]);
			if (useOptimisticConcurrencyControl)
			p = this.AddTimeStampParameter ("@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns ["C_TSTAMP"], DataRowVersion.Original);
			else
			p = this.AddParameter ("@C_TSTAMP", SqlDbType.Timestamp, 8, MaximumTimeStamp);
			
			#endregion Delete Parameter Addition Code
			if (sqlConn.State != ConnectionState.Open)
			sqlConn.Open ();
			this.Execute ();
		}
		#endregion
	}
}
