/*
 * Writes menu element rows from the typed CMenuElement DataRow to an Oracle database through the
 * stored procedures of the Nav_PCB_WebMenuElement package, with one static method each for insert,
 * update and delete. Every method checks its arguments, builds a stored-procedure command with
 * DataObjectUtilityOracle.CreateCommand on the caller's connection and transaction, binds the
 * row's values as named parameters, opens the connection if needed and executes. The short Update
 * and Delete overloads forward with optimistic concurrency switched on. The class keeps no state,
 * so the connection and transaction are the only things the calls share.
 */
using System;
using System.Data;using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Navigation.DS;using GALDALOR.BRIX.Navigation.DA.Oracle;
namespace GALDALOR.BRIX.Navigation.DA.Oracle {
/// <summary>
/// Static helpers only; the caller owns the connection and transaction and decides whether the
/// transaction is committed or rolled back.
/// </summary>
internal class CWebMenuElementDO {
			/// <summary>
			/// Sends the whole row to InsC_WebMenuElement: the key, the C_UID value and every menu
			/// element column, whether or not it was changed.
			/// </summary>
			internal static void Insert( GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuElement dr, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx ){
				// Only the connection and the row are asserted; the transaction is passed to
				// CreateCommand as given.
				BxAssert.ArgNotNull( conn, "connection" );
				BxAssert.ArgNotNull( dr, "data row" );

				global::Oracle.DataAccess.Client.OracleCommand cmd 		=	DataObjectUtilityOracle.CreateCommand( conn, tx, CommandType.StoredProcedure );
				cmd.CommandText 									= "Nav_PCB_WebMenuElement.InsC_WebMenuElement";
				global::Oracle.DataAccess.Client.OracleParameter param		=	null;

				// The key is bound InputOutput, so the stored procedure can pass a value back
				// through p_C_OID; this method does not read it after execution.
				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_C_OID", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 36, dr.C_OID );
				param.Direction = ParameterDirection.InputOutput;

				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_C_UID", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 100, dr.C_UID );


				// Most columns are read straight through the row's typed properties; only rParent
				// and rTool are checked for DBNull first.
				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mIconUrl", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 255, dr.mIconUrl );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mInfoUrl", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 255, dr.mInfoUrl );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mProvider", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 40, dr.mProvider );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mTarget", global::Oracle.DataAccess.Client.OracleDbType.Int32, 0, dr.mTarget );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mTargetUrl", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 255, dr.mTargetUrl );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mUrl", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 255, dr.mUrl );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mExplicitResourceKeys", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 50, dr.mExplicitResourceKeys );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mImplicitResourceKey", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 20, dr.mImplicitResourceKey );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mAlias", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 62, dr.mAlias );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mHelpUrl", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 255, dr.mHelpUrl );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mMenuAlias", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 20, dr.mMenuAlias );


				// mName and mToolTip are the only text values bound as NVarchar2; every other text
				// column goes as Varchar2.
				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mName", global::Oracle.DataAccess.Client.OracleDbType.NVarchar2, 60, dr.mName );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mNoAccessAction", global::Oracle.DataAccess.Client.OracleDbType.Int32, 0, dr.mNoAccessAction );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mOrder", global::Oracle.DataAccess.Client.OracleDbType.Int32, 0, dr.mOrder );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mServiceAlias", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 255, dr.mServiceAlias );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mState", global::Oracle.DataAccess.Client.OracleDbType.Int32, 0, dr.mState );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_mToolTip", global::Oracle.DataAccess.Client.OracleDbType.NVarchar2, 255, dr.mToolTip );


				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_rMenu", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 36, dr.rMenu );

				// A typed DataRow property throws when its column holds DBNull, so IsrParentNull
				// is checked first and an explicit null is bound when the parent reference is
				// empty.
				if( dr.IsrParentNull() )
					param 										= DataObjectUtilityOracle.AddParameter( cmd, "p_rParent", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 36, null );
				else
					param 										= DataObjectUtilityOracle.AddParameter( cmd, "p_rParent", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 36, dr.rParent );

				// Same null handling as the parent reference: an unset tool reference is bound as
				// null rather than read through the typed property.
				if( dr.IsrToolNull() )
					param 										= DataObjectUtilityOracle.AddParameter( cmd, "p_rTool", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 36, null );
				else
					param 										= DataObjectUtilityOracle.AddParameter( cmd, "p_rTool", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 36, dr.rTool );

				// The connection is opened only when it is not already open, and it is never
				// closed here, so its lifetime stays with the caller.
				if( conn.State != ConnectionState.Open )
					conn.Open();
				// The affected-row count returned by ExecuteNonQuery is discarded.
				cmd.ExecuteNonQuery();
			}

			/// <summary>
			/// Convenience overload that always turns optimistic concurrency on.
			/// </summary>
			internal static void Update( GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuElement dr, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx ){
				Update( dr, conn, tx, true );
			}


			
			/// <summary>
			/// Calls UpdC_WebMenuElement with the key, the timestamp and one parameter pair per
			/// column, running the procedure only when at least one column pair was actually added.
			/// </summary>
			internal static void Update( GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuElement dr, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx, bool useOptimisticConcurrencyControl ){
				BxAssert.ArgNotNull( conn, "conn" );
				BxAssert.ArgNotNull( dr, "data row" );

				global::Oracle.DataAccess.Client.OracleCommand cmd 		=	DataObjectUtilityOracle.CreateCommand( conn, tx, CommandType.StoredProcedure );
				cmd.CommandText 									= "Nav_PCB_WebMenuElement.UpdC_WebMenuElement";
				global::Oracle.DataAccess.Client.OracleParameter param		=	null;
				// Set by any AddUpdateParameter call that returns a parameter, and decides later
				// whether the procedure runs at all.
				bool hasColumns										=	false;

				// The key is taken from the current row version here, while Delete uses the
				// Original version.
				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_C_OID", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 36, dr.C_OID );

				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_C_UID", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 100, dr.C_UID );

				// With concurrency control, the Original version of C_TSTAMP is bound, meaning the
				// value as last loaded or accepted, not any local edit. Without it,
				// DataObjectUtilityOracle.MaximumTimeStamp is bound in place of the row's stamp.
				if( useOptimisticConcurrencyControl )
					param 										= DataObjectUtilityOracle.AddTimeStampParameter( cmd, "p_C_TSTAMP", global::Oracle.DataAccess.Client.OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original );
				else
					param										= DataObjectUtilityOracle.AddParameter( cmd, "p_C_TSTAMP", global::Oracle.DataAccess.Client.OracleDbType.Raw, 8,  DataObjectUtilityOracle.MaximumTimeStamp );


				// Each column gets two parameter names, a value name and a p_UPD_ name. A non-null
				// return counts that column as part of the update; a null return leaves hasColumns
				// unchanged.
				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mIconUrl", "p_UPD_mIconUrl", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 255, dr, dr.Table.Columns["mIconUrl"] ) != null )
					hasColumns = true;

				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mInfoUrl", "p_UPD_mInfoUrl", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 255, dr, dr.Table.Columns["mInfoUrl"] ) != null )
					hasColumns = true;

				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mProvider", "p_UPD_mProvider", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 40, dr, dr.Table.Columns["mProvider"] ) != null )
					hasColumns = true;

				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mTarget", "p_UPD_mTarget", global::Oracle.DataAccess.Client.OracleDbType.Int32, 0, dr, dr.Table.Columns["mTarget"] ) != null )
					hasColumns = true;

				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mTargetUrl", "p_UPD_mTargetUrl", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 255, dr, dr.Table.Columns["mTargetUrl"] ) != null )
					hasColumns = true;

				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mUrl", "p_UPD_mUrl", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 255, dr, dr.Table.Columns["mUrl"] ) != null )
					hasColumns = true;

				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mExplicitResourceKeys", "p_UPD_mExplicitResourceKeys", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 50, dr, dr.Table.Columns["mExplicitResourceKeys"] ) != null )
					hasColumns = true;

				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_mImplicitResourceKey", "p_UPD_mImplicitResourceKey", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 20, dr, dr.Table.Columns["mImplicitResourceKey"] ) != null )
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

				// rParent and rTool go through AddUpdateParameter like every other column, with
				// none of the null checks Insert uses.
				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_rParent", "p_UPD_rParent", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 36, dr, dr.Table.Columns["rParent"] ) != null )
					hasColumns = true;

				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_rTool", "p_UPD_rTool", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 36, dr, dr.Table.Columns["rTool"] ) != null )
					hasColumns = true;

				// This is the last of the 20 column calls; if all 20 return null, hasColumns stays
				// false.
				if( DataObjectUtilityOracle.AddUpdateParameter( cmd, "p_rMenu", "p_UPD_rMenu", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 36, dr, dr.Table.Columns["rMenu"] ) != null )
					hasColumns = true;

				// The connection is opened even when no column is added and nothing is executed
				// afterwards.
				if( conn.State != ConnectionState.Open )
					conn.Open();
				// When no column produced a parameter the procedure is skipped entirely, so for
				// such a row no round trip to the database happens.
				if( hasColumns )
					cmd.ExecuteNonQuery();
			}

			/// <summary>
			/// Convenience overload that always turns optimistic concurrency on.
			/// </summary>
			internal static void Delete( GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuElement dr, string C_UID, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx ){
				Delete( dr, C_UID, conn, tx, true );
			}
			
			
			/// <summary>
			/// Calls DelC_WebMenuElement with the key, the caller-supplied C_UID and a timestamp;
			/// no column values are sent.
			/// </summary>
			internal static void Delete( GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuElement dr, string C_UID, global::Oracle.DataAccess.Client.OracleConnection conn, global::Oracle.DataAccess.Client.OracleTransaction tx, bool useOptimisticConcurrencyControl ){
				BxAssert.ArgNotNull( conn, "conn" );
				BxAssert.ArgNotNull( dr, "data row" );

				global::Oracle.DataAccess.Client.OracleCommand cmd 		=	DataObjectUtilityOracle.CreateCommand( conn, tx, CommandType.StoredProcedure );
				cmd.CommandText 									= "Nav_PCB_WebMenuElement.DelC_WebMenuElement";
				global::Oracle.DataAccess.Client.OracleParameter param		=	null;

				// A row marked Deleted throws when its current values are read, so the key comes
				// from the Original version.
				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_C_OID", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 36, dr["C_OID", DataRowVersion.Original] );

				// C_UID comes from the argument, not from the row.
				param 											= DataObjectUtilityOracle.AddParameter( cmd, "p_C_UID", global::Oracle.DataAccess.Client.OracleDbType.Varchar2, 100, C_UID );

				// Same timestamp choice as Update: the Original C_TSTAMP with concurrency control,
				// DataObjectUtilityOracle.MaximumTimeStamp without it.
				if( useOptimisticConcurrencyControl )
					param 										= DataObjectUtilityOracle.AddTimeStampParameter( cmd, "p_C_TSTAMP", global::Oracle.DataAccess.Client.OracleDbType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original );
				else
					param										= DataObjectUtilityOracle.AddParameter( cmd, "p_C_TSTAMP", global::Oracle.DataAccess.Client.OracleDbType.Raw, 8,  DataObjectUtilityOracle.MaximumTimeStamp );

				// As in Insert, the connection is opened only if needed and is left open
				// afterwards.
				if( conn.State != ConnectionState.Open )
					conn.Open();
				// Runs the delete; any error raised by the procedure surfaces as an exception from
				// this call.
				cmd.ExecuteNonQuery();
			}
}
}
