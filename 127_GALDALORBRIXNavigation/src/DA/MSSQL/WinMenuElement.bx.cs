/*
 * Writes one menu element row from the typed navigation dataset to SQL Server through three stored
 * procedures, for insert, update and delete. Each method checks its connection and row and builds
 * a stored-procedure command through DataObjectUtility, bound to the caller's connection and
 * transaction. It then adds one parameter per column, opens the connection only if it is not
 * already open, and executes the command. Update and Delete have short overloads that turn
 * optimistic concurrency on. Nothing here closes the connection or commits the transaction, so the
 * caller owns both.
 */
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Navigation.DS;

namespace GALDALOR.BRIX.Navigation.DA.MSSQL
{
	/// <summary>
	/// Has only static methods and no fields, so each call depends only on its arguments.
	/// </summary>
	internal class CWinMenuElementDO
	{
		/// <summary>
		/// Sends every column of dr to the insert procedure, including the key, so the row must be
		/// filled in before the call.
		/// </summary>
		internal static void Insert(DSNavigation.CMenuElement dr, SqlConnection conn, SqlTransaction tx)
		{
			BxAssert.ArgNotNull(conn, "connection");
			BxAssert.ArgNotNull(dr, "data row");
			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Nav_SPXBMInsC_WinMenuElement";
			SqlParameter p = null;
			// @C_OID is InputOutput, so the procedure may write a value into the parameter, but
			// this method never reads p.Value back.
			p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			p.Direction = ParameterDirection.InputOutput;
			// The size argument is the declared parameter length, such as 100 here or 4095 for
			// mConfig. Zero is passed for fixed-size types such as Int and UniqueIdentifier.
			p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			p = DataObjectUtility.AddParameter(cmd, "@mCLRType", SqlDbType.VarChar, 255, dr.mCLRType);
			p = DataObjectUtility.AddParameter(cmd, "@mConfig", SqlDbType.VarChar, 4095, dr.mConfig);
			p = DataObjectUtility.AddParameter(cmd, "@mIconKey", SqlDbType.VarChar, 255, dr.mIconKey);
			p = DataObjectUtility.AddParameter(cmd, "@mOfflineAction", SqlDbType.Int, 0, dr.mOfflineAction);
			p = DataObjectUtility.AddParameter(cmd, "@mToolType", SqlDbType.Int, 0, dr.mToolType);
			p = DataObjectUtility.AddParameter(cmd, "@mAlias", SqlDbType.VarChar, 62, dr.mAlias);
			p = DataObjectUtility.AddParameter(cmd, "@mHelpUrl", SqlDbType.VarChar, 255, dr.mHelpUrl);
			p = DataObjectUtility.AddParameter(cmd, "@mMenuAlias", SqlDbType.VarChar, 20, dr.mMenuAlias);
			p = DataObjectUtility.AddParameter(cmd, "@mName", SqlDbType.NVarChar, 60, dr.mName);
			p = DataObjectUtility.AddParameter(cmd, "@mNoAccessAction", SqlDbType.Int, 0, dr.mNoAccessAction);
			p = DataObjectUtility.AddParameter(cmd, "@mOrder", SqlDbType.Int, 0, dr.mOrder);
			p = DataObjectUtility.AddParameter(cmd, "@mServiceAlias", SqlDbType.VarChar, 255, dr.mServiceAlias);
			p = DataObjectUtility.AddParameter(cmd, "@mState", SqlDbType.Int, 0, dr.mState);
			p = DataObjectUtility.AddParameter(cmd, "@mToolTip", SqlDbType.NVarChar, 255, dr.mToolTip);
			p = DataObjectUtility.AddParameter(cmd, "@rMenu", SqlDbType.UniqueIdentifier, 0, dr.rMenu);
			// rParent and rTool are tested with their Is...Null methods first, because reading a
			// typed-dataset property whose column holds DBNull throws StrongTypingException. The
			// other columns are read directly, so a DBNull in any of them throws while the
			// parameters are being built.
			if (dr.IsrParentNull())
			{
				p = DataObjectUtility.AddParameter(cmd, "@rParent", SqlDbType.UniqueIdentifier, 0, null);
			}
			else
			{
				p = DataObjectUtility.AddParameter(cmd, "@rParent", SqlDbType.UniqueIdentifier, 0, dr.rParent);
			}
			if (dr.IsrToolNull())
			{
				p = DataObjectUtility.AddParameter(cmd, "@rTool", SqlDbType.UniqueIdentifier, 0, null);
			}
			else
			{
				p = DataObjectUtility.AddParameter(cmd, "@rTool", SqlDbType.UniqueIdentifier, 0, dr.rTool);
			}
			// The connection is opened only when closed, so a connection the caller already opened
			// for its transaction is reused as is.
			if (conn.State != System.Data.ConnectionState.Open)
			{
				conn.Open();
			}
			cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Same as the full overload with optimistic concurrency turned on.
		/// </summary>
		internal static void Update(DSNavigation.CMenuElement dr, SqlConnection conn, SqlTransaction tx)
		{
			Update(dr, conn, tx, true);
		}

		/// <summary>
		/// Binds the key, the UID and a timestamp, then one value/flag parameter pair per data
		/// column. It executes only when at least one pair was added.
		/// </summary>
		internal static void Update(DSNavigation.CMenuElement dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");
			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Nav_SPXBMUpdC_WinMenuElement";
			SqlParameter p = null;
			bool atLeastOneColumnUpdated = false;
			// Unlike Insert, C_OID is plain input here.
			p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
			p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
			// With concurrency on, the timestamp comes from the row's Original version, the value
			// as loaded before any edits. With it off, DataObjectUtility.MaximumTimeStamp is sent
			// instead.
			if (useOptimisticConcurrencyControl == true)
			{
				p = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			}
			else
			{
				p = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
			}
			// Each call names a value parameter and a matching @UPD_ parameter for the same
			// column. A non-null return sets atLeastOneColumnUpdated. Key, UID and timestamp are
			// not part of this list.
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mCLRType", "@UPD_mCLRType", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mCLRType"]) != null) atLeastOneColumnUpdated = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mConfig", "@UPD_mConfig", SqlDbType.VarChar, 4095, dr, dr.Table.Columns["mConfig"]) != null) atLeastOneColumnUpdated = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mIconKey", "@UPD_mIconKey", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mIconKey"]) != null) atLeastOneColumnUpdated = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mOfflineAction", "@UPD_mOfflineAction", SqlDbType.Int, 0, dr, dr.Table.Columns["mOfflineAction"]) != null) atLeastOneColumnUpdated = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mToolType", "@UPD_mToolType", SqlDbType.Int, 0, dr, dr.Table.Columns["mToolType"]) != null) atLeastOneColumnUpdated = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mAlias", "@UPD_mAlias", SqlDbType.VarChar, 62, dr, dr.Table.Columns["mAlias"]) != null) atLeastOneColumnUpdated = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mHelpUrl", "@UPD_mHelpUrl", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mHelpUrl"]) != null) atLeastOneColumnUpdated = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mMenuAlias", "@UPD_mMenuAlias", SqlDbType.VarChar, 20, dr, dr.Table.Columns["mMenuAlias"]) != null) atLeastOneColumnUpdated = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mName", "@UPD_mName", SqlDbType.NVarChar, 60, dr, dr.Table.Columns["mName"]) != null) atLeastOneColumnUpdated = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mNoAccessAction", "@UPD_mNoAccessAction", SqlDbType.Int, 0, dr, dr.Table.Columns["mNoAccessAction"]) != null) atLeastOneColumnUpdated = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mOrder", "@UPD_mOrder", SqlDbType.Int, 0, dr, dr.Table.Columns["mOrder"]) != null) atLeastOneColumnUpdated = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mServiceAlias", "@UPD_mServiceAlias", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mServiceAlias"]) != null) atLeastOneColumnUpdated = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mState", "@UPD_mState", SqlDbType.Int, 0, dr, dr.Table.Columns["mState"]) != null) atLeastOneColumnUpdated = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@mToolTip", "@UPD_mToolTip", SqlDbType.NVarChar, 255, dr, dr.Table.Columns["mToolTip"]) != null) atLeastOneColumnUpdated = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@rParent", "@UPD_rParent", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rParent"]) != null) atLeastOneColumnUpdated = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@rTool", "@UPD_rTool", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rTool"]) != null) atLeastOneColumnUpdated = true;
			if (DataObjectUtility.AddUpdateParameter(cmd, "@rMenu", "@UPD_rMenu", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rMenu"]) != null) atLeastOneColumnUpdated = true;
			// The connection is opened before the flag is checked, so it is left open even when
			// nothing is executed.
			if (conn.State != System.Data.ConnectionState.Open)
			{
				conn.Open();
			}
			// If every AddUpdateParameter call returned null, the procedure is never called, so no
			// timestamp comparison reaches the database.
			if (atLeastOneColumnUpdated == true)
			{
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Same as the full overload with optimistic concurrency turned on.
		/// </summary>
		internal static void Delete(DSNavigation.CMenuElement dr, string C_UID, SqlConnection conn, SqlTransaction tx)
		{
			Delete(dr, C_UID, conn, tx, true);
		}

		/// <summary>
		/// The UID comes from the C_UID argument, not from the row.
		/// </summary>
		internal static void Delete(DSNavigation.CMenuElement dr, string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");
			SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "Nav_SPXBMDelC_WinMenuElement";
			SqlParameter p = null;
			// The key is read from the Original version because a row marked Deleted has no
			// Current version. Reading dr.C_OID on such a row throws
			// DeletedRowInaccessibleException.
			p = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);
			p = DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.VarChar, 100, C_UID);
			if (useOptimisticConcurrencyControl == true)
			{
				// Same timestamp choice as in Update, again taken from the Original version so it
				// works on a deleted row.
				p = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
			}
			else
			{
				p = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
			}
			if (conn.State != System.Data.ConnectionState.Open)
			{
				conn.Open();
			}
			cmd.ExecuteNonQuery();
		}
	}
}
