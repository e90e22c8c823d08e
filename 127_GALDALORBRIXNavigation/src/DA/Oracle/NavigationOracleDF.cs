/*
 * Oracle data facade for the navigation data source, built on DataFacadeOracleBase, which supplies
 * opening, the transaction and closing of the connection. Both commit methods put the current user
 * name on the changed rows, open a connection, take the base class transaction, and close the
 * connection in a finally block, so it is closed even when an exception escapes.
 */
#region Using Directives
using System;
using global::Oracle.DataAccess.Client;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Navigation.DS;
#endregion

namespace GALDALOR.BRIX.Navigation.DA.Oracle
{
	/// <summary>
	/// Provides operations on the Navigation Data Source.
	/// </summary>
    internal class NavigationOracleDF : DataFacadeOracleBase, INavigationDF
    {
        #region constructors

        /// <summary>
        /// The connection string is passed unchanged to the base constructor.
        /// </summary>
        public NavigationOracleDF (string connectionString) : base (connectionString) 
        {
        }

        #endregion constructors
        #region writer interface methods

		public void CommitChanges( DSNavigation ds) {
			string uid = UserInfo.UserName;
			// The user name is put into C_UID on changed rows before any connection is opened.
			DataObjectUtility.SetC_UIDOnChangedRows ( ds, uid );
			OracleConnection conn = OpenOracleConnection();
			OracleTransaction tx = OracleTX;
			try 
			{
				if ( ds != null ) 
				{
				}
			}
			finally 
			{
				// Runs through the base class whether the try block finishes or throws.
				CloseConnection();
			}
 		}

		public void CommitImport( DSNavigation ds) 
		{
			string uid = UserInfo.UserName;
			// As in CommitChanges, rows get the current user name before the connection opens.
			DataObjectUtility.SetC_UIDOnChangedRows( ds, uid );
			OracleConnection conn = OpenOracleConnection();
			OracleTransaction tx = OracleTX;
			try 
			{
				if ( ds != null ) 
				{
				}
			}
			finally 
			{
				CloseConnection();
			}
		}
		
		#endregion writer interface methods
		#region reader interface methods


		public DSNavigation GetMenuGroups( string menuGroupAlias ) 
		{
			throw new NotImplementedException("GetMenuGroups is not implemented.");
		}

		public DSNavigation GetMenuGroup( Guid menuGroupOID, string menuGroupAlias ) 
		{
			throw new NotImplementedException("GetMenuGroup is not implemented.");
		}


		public void DeleteMenuGroup( string menuGroupAlias ) 
		{
			throw new NotImplementedException("DeleteMenuGroup is not implemented.");
		}

		#endregion reader interface methods
    }
}
