/*
 * Writes CMenuElement rows to Oracle through the Nav_PCB_WinMenuElement procedures, with the same
 * insert, update and delete flow as the web variant. The column set differs: it carries mCLRType,
 * mConfig, mIconKey, mOfflineAction and mToolType instead of the URL and resource key columns.
 * Each method asserts the connection and row, builds a stored-procedure command on the caller's
 * connection and transaction, binds parameters by name and executes. Update runs only when at
 * least one column parameter was added. The four-argument Update and Delete overloads enable
 * optimistic concurrency by default.
 */
using System;
using System.Data;using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Navigation.DS;using GALDALOR.BRIX.Navigation.DA.Oracle;
namespace GALDALOR.BRIX.Navigation.DA.Oracle {
/// <summary>
/// Stateless; every method works only on the row, connection and transaction passed in.
/// </summary>
internal class CWinMenuElementDO {
			/// <summary>
			/// Sends every column of the row to InsC_WinMenuElement regardless of which ones were
			/// changed.
			/// </summary>
			internal static void Insert( GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuElement dr, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx ){
				BxAssert.ArgNotNull( conn, "connection" );
				BxAssert.ArgNotNull( dr, "data row" );

				global::Oracle.DataAccess.Client.OracleCommand cmd 		=	DataObjectUtilityOracle.CreateCommand( conn, tx, CommandType.StoredProcedure );
				cmd.CommandText 									= "Nav_PCB_WinMenuElement.InsC_WinMenuElement";
				global::Oracle.DataAccess.Client.OracleParameter param		=	null;

				// Bound InputOutput, so the procedure can return a value through p_C_OID; it is
				// not read back in this method.
				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_C_OID", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 36, dr.C_OID );
				param.Direction = ParameterDirection.InputOutput;

				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_C_UID", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 100, dr.C_UID );


				// Read through the typed property, so the column must not hold DBNull here; the
				// same applies to all columns except rParent and rTool.
				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mCLRType", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 255, dr.mCLRType );


				// mConfig is the widest parameter in this class, at 4095 characters; all other
				// text values are 255 or less.
				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mConfig", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 4095, dr.mConfig );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mIconKey", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 255, dr.mIconKey );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mOfflineAction", global::Oracle.DataAccess.Client.OracleDbType.Int32, 0, dr.mOfflineAction );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mToolType", global::Oracle.DataAccess.Client.OracleDbType.Int32, 0, dr.mToolType );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mAlias", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 62, dr.mAlias );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mHelpUrl", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 255, dr.mHelpUrl );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mMenuAlias", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 20, dr.mMenuAlias );


				// mName and mToolTip are bound as NVarchar2; the other text columns use Varchar2.
				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mName", global::Oracle.DataAccess.Client.OracleDbType.NVarchar2, 60, dr.mName );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mNoAccessAction", global::Oracle.DataAccess.Client.OracleDbType.Int32, 0, dr.mNoAccessAction );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mOrder", global::Oracle.DataAccess.Client.OracleDbType.Int32, 0, dr.mOrder );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mServiceAlias", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 255, dr.mServiceAlias );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mState", global::Oracle.DataAccess.Client.OracleDbType.Int32, 0, dr.mState );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mToolTip", global::Oracle.DataAccess.Client.OracleDbType.NVarchar2, 255, dr.mToolTip );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_rMenu", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 36, dr.rMenu );

				// IsrParentNull is checked before the typed property is read, since that property
				// throws on DBNull; an empty parent reference is bound as null.
				if( dr.IsrParentNull() )
					param 										= DataObjectUtilityOracle.AddParameter( cmd, "p_rParent", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 36, null );
				else
					param 										= DataObjectUtilityOracle.AddParameter( cmd, "p_rParent", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 36, dr.rParent );

				// The tool reference gets the same treatment: null when unset, otherwise the row's
				// rTool value.
				if( dr.IsrToolNull() )
					param 										= DataObjectUtilityOracle.AddParameter( cmd, "p_rTool", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 36, null );
				else
					param 										= DataObjectUtilityOracle.AddParameter( cmd, "p_rTool", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 36, dr.rTool );

				// Opens the connection only if it is not already open; closing it is left to the
				// caller.
				if( conn.State != ConnectionState.Open )
					conn.Open();
				// The number of affected rows is not checked.
				cmd.ExecuteNonQuery();
			}

			/// <summary>
			/// Forwards to the full overload with optimistic concurrency enabled.
			/// </summary>
			internal static void Update( GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuElement dr, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx ){
				Update( dr, conn, tx, true );
			}


			
			/// <summary>
			/// Calls UpdC_WinMenuElement with the key, the timestamp and a value/p_UPD_ parameter
			/// pair for each column that AddUpdateParameter accepts, then executes only if at least
			/// one was added.
			/// </summary>
			internal static void Update( GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuElement dr, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx, bool useOptimisticConcurrencyControl ){
				BxAssert.ArgNotNull( conn, "conn" );
				BxAssert.ArgNotNull( dr, "data row" );

				global::Oracle.DataAccess.Client.OracleCommand cmd 		=	DataObjectUtilityOracle.CreateCommand( conn, tx, CommandType.StoredProcedure );
				cmd.CommandText 									= "Nav_PCB_WinMenuElement.UpdC_WinMenuElement";
				global::Oracle.DataAccess.Client.OracleParameter param		=	null;
				// Becomes true as soon as one of the 17 column calls returns a parameter.
				bool hasColumns										=	false;

				// Uses the current key value; Delete reads the Original version instead.
				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_C_OID", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 36, dr.C_OID );

				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_C_UID", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 100, dr.C_UID );

				// With concurrency control, the Original C_TSTAMP is bound, taken from the value
				// as loaded and not from local edits. Otherwise the fixed
				// DataObjectUtilityOracle.MaximumTimeStamp takes its place.
				if( useOptimisticConcurrencyControl )
					param 										= DataObjectUtilityOracle.AddTimeStampParameter( cmd, "p_C_TSTAMP", global::Oracle.DataAccess.Client.OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original );
				else
					param										= DataObjectUtilityOracle.AddParameter( cmd, "p_C_TSTAMP", global::Oracle.DataAccess.Client.OracleDbType.Raw, 8,  DataObjectUtilityOracle.MaximumTimeStamp );


				// A null return means this column contributes no parameter and does not set
				// hasColumns.
				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mCLRType", "p_UPD_mCLRType", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 255, dr, dr.Table.Columns["mCLRType"] ) != null )
					hasColumns = true;

				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mConfig", "p_UPD_mConfig", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 4095, dr, dr.Table.Columns["mConfig"] ) != null )
					hasColumns = true;

				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mIconKey", "p_UPD_mIconKey", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 255, dr, dr.Table.Columns["mIconKey"] ) != null )
					hasColumns = true;

				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mOfflineAction", "p_UPD_mOfflineAction", global::Oracle.DataAccess.Client.OracleDbType.Int32, 0, dr, dr.Table.Columns["mOfflineAction"] ) != null )
					hasColumns = true;

				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mToolType", "p_UPD_mToolType", global::Oracle.DataAccess.Client.OracleDbType.Int32, 0, dr, dr.Table.Columns["mToolType"] ) != null )
					hasColumns = true;

				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mAlias", "p_UPD_mAlias", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 62, dr, dr.Table.Columns["mAlias"] ) != null )
					hasColumns = true;

				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mHelpUrl", "p_UPD_mHelpUrl", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 255, dr, dr.Table.Columns["mHelpUrl"] ) != null )
					hasColumns = true;

				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mMenuAlias", "p_UPD_mMenuAlias", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 20, dr, dr.Table.Columns["mMenuAlias"] ) != null )
					hasColumns = true;

				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mName", "p_UPD_mName", global::Oracle.DataAccess.Client.OracleDbType.NVarchar2, 60, dr, dr.Table.Columns["mName"] ) != null )
					hasColumns = true;

				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mNoAccessAction", "p_UPD_mNoAccessAction", global::Oracle.DataAccess.Client.OracleDbType.Int32, 0, dr, dr.Table.Columns["mNoAccessAction"] ) != null )
					hasColumns = true;

				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mOrder", "p_UPD_mOrder", global::Oracle.DataAccess.Client.OracleDbType.Int32, 0, dr, dr.Table.Columns["mOrder"] ) != null )
					hasColumns = true;

				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mServiceAlias", "p_UPD_mServiceAlias", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 255, dr, dr.Table.Columns["mServiceAlias"] ) != null )
					hasColumns = true;

				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mState", "p_UPD_mState", global::Oracle.DataAccess.Client.OracleDbType.Int32, 0, dr, dr.Table.Columns["mState"] ) != null )
					hasColumns = true;

				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mToolTip", "p_UPD_mToolTip", global::Oracle.DataAccess.Client.OracleDbType.NVarchar2, 255, dr, dr.Table.Columns["mToolTip"] ) != null )
					hasColumns = true;

				// The references pass through AddUpdateParameter directly, with none of the DBNull
				// checks Insert performs.
				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_rParent", "p_UPD_rParent", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 36, dr, dr.Table.Columns["rParent"] ) != null )
					hasColumns = true;

				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_rTool", "p_UPD_rTool", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 36, dr, dr.Table.Columns["rTool"] ) != null )
					hasColumns = true;

				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_rMenu", "p_UPD_rMenu", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 36, dr, dr.Table.Columns["rMenu"] ) != null )
					hasColumns = true;

				// Runs before the hasColumns test, so the connection is opened even when nothing
				// is executed.
				if( conn.State != ConnectionState.Open )
					conn.Open();
				// For example, if all 17 column calls return null, the procedure is not called and
				// the method returns without touching the database.
				if( hasColumns )
					cmd.ExecuteNonQuery();
			}

			/// <summary>
			/// Forwards to the full overload with optimistic concurrency enabled.
			/// </summary>
			internal static void Delete( GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuElement dr, string C_UID, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx ){
				Delete( dr, C_UID, conn, tx, true );
			}
			
			
			/// <summary>
			/// Deletes through DelC_WinMenuElement using only the key, the C_UID argument and the
			/// timestamp.
			/// </summary>
			internal static void Delete( GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuElement dr, string C_UID, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx, bool useOptimisticConcurrencyControl ){
				BxAssert.ArgNotNull( conn, "conn" );
				BxAssert.ArgNotNull( dr, "data row" );

				global::Oracle.DataAccess.Client.OracleCommand cmd 		=	DataObjectUtilityOracle.CreateCommand( conn, tx, CommandType.StoredProcedure );
				cmd.CommandText 									= "Nav_PCB_WinMenuElement.DelC_WinMenuElement";
				global::Oracle.DataAccess.Client.OracleParameter param		=	null;

				// Reads the key from the Original version, because the current values of a row
				// marked Deleted cannot be accessed.
				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_C_OID", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 36, dr["C_OID", DataRowVersion.Original] );

				// C_UID is supplied by the caller rather than read from the row.
				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_C_UID", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 100, C_UID );

				// Chooses the timestamp the same way Update does.
				if( useOptimisticConcurrencyControl )
					param 										= DataObjectUtilityOracle.AddTimeStampParameter( cmd, "p_C_TSTAMP", global::Oracle.DataAccess.Client.OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original );
				else
					param										= DataObjectUtilityOracle.AddParameter( cmd, "p_C_TSTAMP", global::Oracle.DataAccess.Client.OracleDbType.Raw, 8,  DataObjectUtilityOracle.MaximumTimeStamp );

				// Opens the connection only when needed and leaves it open.
				if( conn.State != ConnectionState.Open )
					conn.Open();
				// Exceptions from the procedure propagate to the caller, which decides what
				// happens to the transaction.
				cmd.ExecuteNonQuery();
			}
}
}
