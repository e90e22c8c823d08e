/*
 * Loads navigation data from SQL Server into a DSNavigation dataset and writes a dataset's pending
 * changes back through the per-table DO classes. CommitChanges stamps the user name on changed
 * rows and takes a connection and transaction from the base class. It then applies inserts, then
 * updates, then deletes, with deletes in the exact reverse of the insert table order, and closes
 * the connection in a finally block. Menu elements form a tree through rParent, so their inserts
 * and deletes go through the recursive SaveMenuElementRow, which orders parents and children. The
 * loaders map stored-procedure result sets onto named tables and turn fill failures into a logged
 * ApplicationException; DeleteMenuGroup chains a load, a delete and a commit.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Reflection;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Navigation.DS;

namespace GALDALOR.BRIX.Navigation.DA.MSSQL
{
	internal class NavigationMSSQLDF : DataFacadeSQLBase, INavigationDF
	{
		#region Class Members

		//Declares our TraceSwitch
		private System.Diagnostics.TraceSwitch traceSwitch = new TraceSwitch("GALDALOR.BRIX.Navigation", "GALDALOR.BRIX.Navigation assembly");
		#endregion

		#region Constructors and Destructors

		public NavigationMSSQLDF( string connectionString ) : base( connectionString )
		{
		}
				#endregion

		#region CommitChanges


		/// <summary>
		/// No commit or rollback is issued in this method. Every statement runs in the transaction
		/// from SQLTX, and an exception from any DO call propagates after the connection is closed.
		/// </summary>
		public void CommitChanges( DSNavigation ds )
		{
			#region Data validation
			// A null dataset returns before any connection is opened.
			if( ds == null )
				return;

			#endregion

			//transaction related variables
			string C_UID = this.UserInfo.UserName;

			// Stamps the user name on changed rows before any DO call, because Insert and Update
			// send C_UID from the row while Delete receives it as an argument.
			DataObjectUtility.SetC_UIDOnChangedRows( ds, C_UID );

			SqlConnection conn = this.OpenSQLConnection();
			SqlTransaction tx = this.SQLTX;
			try
			{
				DSNavigation.CMenuGroupDataTable cMenuGroupTable = ds.CMenuGroupTable;
				DSNavigation.CMenuDataTable cMenuTable = ds.CMenuTable;
				DSNavigation.CToolDataTable cToolTable = ds.CToolTable;
				DSNavigation.CToolParameterDataTable cToolParameterTable = ds.CToolParameterTable;
				DSNavigation.CMenuVariableDataTable cMenuVariableTable = ds.CMenuVariableTable;
				DSNavigation.CMenuElementDataTable cMenuElementTable = ds.CMenuElementTable;
				DSNavigation.CMenuParameterDataTable cMenuParameterTable = ds.CMenuParameterTable;

				DataRow dr;
				DSNavigation.CMenuElement cMenuElementRow;

				#region Apply Inserts

				// Select returns an array of the rows in the given state, so each loop works on a
				// fixed list; these inserts do not accept the rows' changes.
				foreach( DataRow cMenuGroupRowC in cMenuGroupTable.Select("", "", DataViewRowState.Added )) 
					CMenuGroupDO.Insert( (DSNavigation.CMenuGroup)cMenuGroupRowC, conn, tx );

				foreach( DataRow cMenuRowC in cMenuTable.Select("", "", DataViewRowState.Added )) 
					CMenuDO.Insert( (DSNavigation.CMenu)cMenuRowC, conn, tx );

				foreach( DataRow cToolRowC in cToolTable.Select("", "", DataViewRowState.Added )) 
					CToolDO.Insert( (DSNavigation.CTool)cToolRowC, conn, tx );

				foreach( DataRow cToolParameterRowC in cToolParameterTable.Select("", "", DataViewRowState.Added )) 
					CToolParameterDO.Insert( (DSNavigation.CToolParameter)cToolParameterRowC, conn, tx );

				foreach( DataRow cMenuVariableRowC in cMenuVariableTable.Select("", "", DataViewRowState.Added )) 
					CMenuVariableDO.Insert( (DSNavigation.CMenuVariable)cMenuVariableRowC, conn, tx );

				// Menu elements are not walked with Select: SaveMenuElementRow may also insert a
				// row's added parent and accepts each inserted row. The loop therefore asks again,
				// after each call, for a row still in Added state. Example: new child C sits
				// before new parent P; the first pass picks C, the recursion inserts P then C, and
				// the next lookup finds nothing.
				dr = DataObjectUtility.GetFirstRowInRowState( cMenuElementTable.Rows, DataRowState.Added );
				while( dr != null )
				{
					SaveMenuElementRow( (DSNavigation.CMenuElement)dr, DataRowState.Added, C_UID, conn, tx, ds );
					dr = DataObjectUtility.GetFirstRowInRowState( cMenuElementTable.Rows, DataRowState.Added );
				}

				foreach( DataRow cMenuParameterRoC in cMenuParameterTable.Select("", "", DataViewRowState.Added )) 
					CMenuParameterDO.Insert( (DSNavigation.CMenuParameter)cMenuParameterRoC, conn, tx );

				#endregion


				#region Apply Updates

				foreach( DataRow cMenuGroupRow1C in cMenuGroupTable.Select("", "", DataViewRowState.ModifiedCurrent )) 
					CMenuGroupDO.Update( (DSNavigation.CMenuGroup)cMenuGroupRow1C, conn, tx );

				foreach( DataRow cMenuRow1C in cMenuTable.Select("", "", DataViewRowState.ModifiedCurrent )) 
					CMenuDO.Update( (DSNavigation.CMenu)cMenuRow1C, conn, tx );

				foreach( DataRow cToolRow1C in cToolTable.Select("", "", DataViewRowState.ModifiedCurrent )) 
					CToolDO.Update( (DSNavigation.CTool)cToolRow1C, conn, tx );

				foreach( DataRow cToolParameterRow1C in cToolParameterTable.Select("", "", DataViewRowState.ModifiedCurrent )) 
					CToolParameterDO.Update( (DSNavigation.CToolParameter)cToolParameterRow1C, conn, tx );

				foreach( DataRow cMenuVariableRow1C in cMenuVariableTable.Select("", "", DataViewRowState.ModifiedCurrent )) 
					CMenuVariableDO.Update( (DSNavigation.CMenuVariable)cMenuVariableRow1C, conn, tx );

				// Update dispatches on C_TYPE; any value other than the two known types aborts the
				// commit with ArgumentOutOfRangeException.
				foreach( DataRow cMenuElementRow1C in cMenuElementTable.Select("", "", DataViewRowState.ModifiedCurrent )) 
				{
					cMenuElementRow = (DSNavigation.CMenuElement)cMenuElementRow1C;
					if( cMenuElementRow.C_TYPE == "WebMenuElement" )
						CWebMenuElementDO.Update( cMenuElementRow, conn, tx );
					else if( cMenuElementRow.C_TYPE == "WinMenuElement" )
						CWinMenuElementDO.Update( cMenuElementRow, conn, tx );
					else
						throw new ArgumentOutOfRangeException( "dr.C_TYPE", cMenuElementRow.C_TYPE, "Must be 'WebMenuElement' or 'WinMenuElement'" );
				}

				foreach( DataRow cMenuParameterRoH in cMenuParameterTable.Select("", "", DataViewRowState.ModifiedCurrent )) 
					CMenuParameterDO.Update( (DSNavigation.CMenuParameter)cMenuParameterRoH, conn, tx );

				#endregion


				#region Apply Deletes
				
				foreach( DataRow cMenuParameterRow2C in cMenuParameterTable.Select("", "", DataViewRowState.Deleted )) 
					CMenuParameterDO.Delete( (DSNavigation.CMenuParameter)cMenuParameterRow2C, C_UID, conn, tx );
				
				// Deleted menu elements go through the recursion so that deleted children are
				// removed before their parent.
				dr = DataObjectUtility.GetFirstRowInRowState( cMenuElementTable.Rows, DataRowState.Deleted );
				while( dr != null )
				{
					SaveMenuElementRow( (DSNavigation.CMenuElement)dr, DataRowState.Deleted, C_UID, conn, tx, ds );
					dr = DataObjectUtility.GetFirstRowInRowState( cMenuElementTable.Rows, DataRowState.Deleted );
				}
				
				foreach( DataRow cMenuElementRow3C in cMenuElementTable.Select("", "", DataViewRowState.Deleted )) 
				{
					cMenuElementRow = (DSNavigation.CMenuElement)cMenuElementRow3C;
					if( cMenuElementRow.C_TYPE == "WebMenuElement" )
						CWebMenuElementDO.Delete( cMenuElementRow, C_UID, conn, tx );
					else if ( cMenuElementRow.C_TYPE == "WinMenuElement" )
						CWinMenuElementDO.Delete( cMenuElementRow, C_UID, conn, tx );
					else
						throw new ArgumentOutOfRangeException( "dr.C_TYPE", cMenuElementRow.C_TYPE, "Must be 'WebMenuElement' or 'WinMenuElement'" );
				}
				foreach( DataRow cMenuVariableRow3C in cMenuVariableTable.Select("", "", DataViewRowState.Deleted )) 
					CMenuVariableDO.Delete( (DSNavigation.CMenuVariable)cMenuVariableRow3C, C_UID, conn, tx );
				
				foreach( DataRow cToolParameterRow3C in cToolParameterTable.Select("", "", DataViewRowState.Deleted )) 
					CToolParameterDO.Delete( (DSNavigation.CToolParameter)cToolParameterRow3C, C_UID, conn, tx );
				
				foreach( DataRow cToolRow3C in cToolTable.Select("", "", DataViewRowState.Deleted )) 
					CToolDO.Delete( (DSNavigation.CTool)cToolRow3C, C_UID, conn, tx );
				
				foreach( DataRow cMenuRow3C in cMenuTable.Select("", "", DataViewRowState.Deleted )) 
					CMenuDO.Delete( (DSNavigation.CMenu)cMenuRow3C, C_UID, conn, tx );
				
				foreach( DataRow cMenuGroupRow3C in cMenuGroupTable.Select("", "", DataViewRowState.Deleted )) 
					CMenuGroupDO.Delete( (DSNavigation.CMenuGroup)cMenuGroupRow3C, C_UID, conn, tx );
				
				#endregion
			}
			finally
			{
				// Closes the connection even when a DO call throws.
				this.CloseConnection();
			}
		}

												
		/// <summary>
		/// Saves one menu element in parent/child order. For inserts, the added parent is saved
		/// first. For deletes, deleted children are removed first. Each saved row is accepted,
		/// which takes it out of the Added or Deleted state the callers search for.
		/// </summary>
		private void SaveMenuElementRow( DSNavigation.CMenuElement dr, DataRowState rowState, string C_UID, SqlConnection conn, SqlTransaction tx, DSNavigation ds )
		{
			BxAssert.ArgNotNull( dr, "dr" );
			if( rowState == DataRowState.Added )
			{
				// Checks IsrParentNull before following rCParent, and recurses only when the
				// parent is itself still Added. A parent shared by two new children is therefore
				// inserted once: after the first child's recursion accepts it, the second child
				// sees it as Unchanged.
				if( ! dr.IsrParentNull() && dr.rCParent.RowState == rowState  )
					SaveMenuElementRow( dr.rCParent, rowState, C_UID, conn, tx, ds );
				if( dr.C_TYPE == "WebMenuElement" )
					CWebMenuElementDO.Insert( dr, conn, tx );
				else if( dr.C_TYPE == "WinMenuElement" )
					CWinMenuElementDO.Insert( dr, conn, tx );
				else
					throw new ArgumentOutOfRangeException( "dr.C_TYPE", dr.C_TYPE, "Must be 'WebMenuElement' or 'WinMenuElement'" );
				dr.AcceptChanges();
			}
			else if( rowState == DataRowState.Deleted )
			{
				// Finds a deleted row whose rParent equals this row's original C_OID and deletes
				// it first. Accepting a deleted row removes it from the table, so the repeated
				// search moves on until no deleted child remains.
				DataRow deletedChildRow = DataObjectUtility.GetRowReferencingMe( (System.Guid)dr["C_OID", DataRowVersion.Original], "rParent", ds.CMenuElementTable.Rows, DataRowState.Deleted );
				
				while( deletedChildRow != null )
				{

					SaveMenuElementRow( (DSNavigation.CMenuElement)deletedChildRow, rowState, C_UID, conn, tx, ds );
					deletedChildRow = DataObjectUtility.GetRowReferencingMe( (System.Guid)dr["C_OID", DataRowVersion.Original], "rParent", ds.CMenuElementTable.Rows, DataRowState.Deleted );
				}
				
				// C_TYPE is read from the Original version because the row is deleted.
				string type = (string)dr["C_TYPE", DataRowVersion.Original];
				if( type == "WebMenuElement" )
					CWebMenuElementDO.Delete( dr, C_UID, conn, tx );
				else if( type == "WinMenuElement" )
					CWinMenuElementDO.Delete( dr, C_UID, conn, tx );
				else
					throw new ArgumentOutOfRangeException( "dr.C_TYPE", type, "Must be 'WebMenuElement' or 'WinMenuElement'" );
				dr.AcceptChanges();
			}
		}

		#endregion

		public void CommitImport( DSNavigation ds )
		{
			//transaction related variables
			string C_UID = this.UserInfo.UserName;

			DataObjectUtility.SetC_UIDOnChangedRows( ds, C_UID );

			SqlConnection conn = this.OpenSQLConnection();
			SqlTransaction tx = this.SQLTX;
			try
			{
				if( ds != null )
				{
				}
			}
			finally
			{
				this.CloseConnection();
			}
		}

		/// <summary>
		/// Returns menu groups whose alias contains the given text. Null or empty text becomes "%";
		/// otherwise "main" becomes "%main%". An alias of up to 20 characters plus the two
		/// wildcards fits the 22-character parameter.
		/// </summary>
		public DSNavigation GetMenuGroups( string menuGroupAlias )
		{
			SqlCommand cmd = DataObjectUtility.CreateCommand( null, null, CommandType.StoredProcedure);
			cmd.Connection = this.OpenSQLConnection();
			cmd.Transaction = this.SQLTX;

			DSNavigation ds = new DSNavigation();
			SqlDataAdapter da = new SqlDataAdapter();
			cmd.CommandText = "Nav_SPVMR_GetMenuGroups";

			da.SelectCommand = cmd;

			if( menuGroupAlias == null || menuGroupAlias.Length == 0 )
				menuGroupAlias = "%";
			else
				menuGroupAlias = string.Format( "%{0}%", menuGroupAlias );
			DataObjectUtility.AddParameter( cmd, "@mAlias", SqlDbType.VarChar, 22, menuGroupAlias );

			// Add table mappings
			da.TableMappings.Add( "ResultSet", "CMenuGroup" );

			try
			{
				try
				{
					// MissingSchemaAction.Error makes Fill fail on any column or table absent from
					// the DSNavigation schema. Constraints are off during the fill and turned back
					// on afterwards, which checks all loaded rows at once and throws if any
					// violate them.
					da.MissingSchemaAction = MissingSchemaAction.Error;
					ds.EnforceConstraints = false;
					da.Fill( ds, "ResultSet" );
					ds.EnforceConstraints = true;
				}
				catch( Exception e )
				{
					string errorMsg = e.Message;

					DataRow[] rowsInError = DSFUtility.GetRowsWithErrors( ds );
					if( rowsInError.Length >= 0 )
					{
						// Only the first row carrying a RowError text is appended, giving
						// "message, In table CMenu: row error".
						foreach( DataRow dr in rowsInError )
							if( dr.RowError.Length > 0 )
							{
								errorMsg = errorMsg + ", In table " + dr.Table.TableName + ": " + dr.RowError;
								break;
							}
					}

					BxLog.LogError( "NavigationMSSQLDF." + MethodInfo.GetCurrentMethod().Name, errorMsg, this.UserInfo.UserName, this.traceSwitch, false );
					throw new ApplicationException( errorMsg );
				}
			}
			finally
			{
				this.CloseConnection();
			}

			return ds;
		}
		

		/// <summary>
		/// Guid.Empty with a null alias returns an empty dataset without touching the database.
		/// When both are given, the OID wins, and the alias is passed as is, with no wildcards.
		/// </summary>
		public DSNavigation GetMenuGroup( Guid menuGroupOID, string menuGroupAlias )
		{
			if( menuGroupOID == Guid.Empty && menuGroupAlias == null )
				return new DSNavigation();

			SqlCommand cmd = DataObjectUtility.CreateCommand( null, null, CommandType.StoredProcedure);
			cmd.Connection = this.OpenSQLConnection();
			cmd.Transaction = this.SQLTX;

			DSNavigation ds = new DSNavigation();
			SqlDataAdapter da = new SqlDataAdapter();
			int counter = 0;
			cmd.CommandText = "Nav_SPVMR_GetMenuGroup";

			da.SelectCommand = cmd;

			if( menuGroupOID != Guid.Empty )
				DataObjectUtility.AddParameter( cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, menuGroupOID );
			else if ( menuGroupAlias != null )
				DataObjectUtility.AddParameter( cmd, "@mAlias", SqlDbType.VarChar, 20, menuGroupAlias );

			// Add table mappings
			da.TableMappings.Add( "ResultSet", "CMenuGroup" );
			// With source table "ResultSet", Fill names further result sets ResultSet1, ResultSet2
			// and so on. The seven mappings therefore bind the procedure's result sets in this
			// exact order to CMenuGroup, CTool, CToolParameter, CMenuVariable, CMenu, CMenuElement
			// and CMenuParameter.
			counter++;
			da.TableMappings.Add( "ResultSet" + counter.ToString(), "CTool" );
			counter++;
			da.TableMappings.Add( "ResultSet" + counter.ToString(), "CToolParameter" );
			counter++;
			da.TableMappings.Add( "ResultSet" + counter.ToString(), "CMenuVariable" );
			counter++;
			da.TableMappings.Add( "ResultSet" + counter.ToString(), "CMenu" );
			counter++;
			da.TableMappings.Add( "ResultSet" + counter.ToString(), "CMenuElement" );
			counter++;
			da.TableMappings.Add( "ResultSet" + counter.ToString(), "CMenuParameter" );

			try
			{
				try
				{
					da.MissingSchemaAction = MissingSchemaAction.Error;
					ds.EnforceConstraints = false;
					da.Fill( ds, "ResultSet" );
					ds.EnforceConstraints = true;
				}
				catch( Exception e )
				{
					string errorMsg = e.Message;

					DataRow[] rowsInError = DSFUtility.GetRowsWithErrors( ds );
					if( rowsInError.Length >= 0 )
					{
						foreach( DataRow dr in rowsInError )
							if( dr.RowError.Length > 0 )
							{
								errorMsg = errorMsg + ", In table " + dr.Table.TableName + ": " + dr.RowError;
								break;
							}
					}

					BxLog.LogError( "NavigationMSSQLDF." + MethodInfo.GetCurrentMethod().Name, errorMsg, this.UserInfo.UserName, this.traceSwitch, false );
					throw new ApplicationException( errorMsg );
				}
			}
			finally
			{
				this.CloseConnection();
			}
			
			return ds;
		}

		/// <summary>
		/// Requires exactly one group for the alias. A null alias makes GetMenuGroup return an
		/// empty dataset, so it ends in the "Could not load" exception. After MenuGroupDSF.Delete,
		/// CommitChanges writes the dataset's pending changes.
		/// </summary>
		public void DeleteMenuGroup( string menuGroupAlias )
		{
			DSNavigation ds = GetMenuGroup( Guid.Empty, menuGroupAlias );
			if( ds.CMenuGroupTable.Count == 0 )
				throw new ApplicationException( string.Format( "Could not load the menu group with alias {0}.", menuGroupAlias ) );
			else if( ds.CMenuGroupTable.Count > 1 )
				throw new ApplicationException( string.Format( "More than one menu group matched the alias {0}.", menuGroupAlias  ) );
			MenuGroupDSF.Delete( ds.CMenuGroupTable[0] );
			CommitChanges( ds );
		}
	}
}
