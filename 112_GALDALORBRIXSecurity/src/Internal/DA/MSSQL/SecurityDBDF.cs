/*
 * Reads rows from a fixed set of security tables into DataTables that the caller supplies, with
 * one pair of public methods per table. The short overload of each pair passes an empty filter and
 * createSchema false to the full overload. The full overload builds a select with a hard-coded
 * column list and appends the caller's predicate after " where " when one is given. It then binds
 * the command to the connection from OpenSQLConnection and to the transaction in SQLTX, both
 * supplied by the base class, and fills the table through a SqlDataAdapter. CloseConnection runs
 * in a finally block, so every call ends with it whether Fill succeeds or throws.
 */
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Text;
using System.Security;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
	/// <summary>
	/// Every method requests its connection anew and hands it to CloseConnection before returning.
	/// A caller that needs several tables therefore makes one call per table, and the base class's
	/// SQLTX value is the only thing that consecutive calls share.
	/// </summary>
	public class SecurityDBDF : DataFacadeSQLBase
	{
		/// <summary>
		/// The connection string goes straight to DataFacadeSQLBase; this class keeps no fields of
		/// its own.
		/// </summary>
		public SecurityDBDF( string connectionString ) : base( connectionString ) {}



		/// <summary>
		/// Reads every row of Security_VXBMC_Group with createSchema false, so dt must already
		/// define all thirteen selected columns by name or Fill throws.
		/// </summary>
		public void Security_VXBMC_Group_Select(DataTable dt)
		{		
			Security_VXBMC_Group_Select( dt, "" ,false );
		}

		/// <summary>
		/// Example: whereClause "mActive = 1" with createSchema true gives the text "select
		/// mName,mDescription,...,C_TSTAMP from Security_VXBMC_Group where mActive = 1", and any of
		/// the thirteen columns that dt lacks are added before rows are loaded.
		/// </summary>
		public void Security_VXBMC_Group_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				// The table is checked before any SQL is built or a connection requested; because
				// the check sits inside try, CloseConnection still runs in finally if it fails.
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				// The trailing space separates the keyword from the first column. Each later
				// column carries its own leading comma, so a new column must be appended as
				// ",name" to keep the list valid.
				sSelect.Append("select ");

				sSelect.Append("mName");
				sSelect.Append(",mDescription");
				sSelect.Append(",mDomainAlias");
				sSelect.Append(",mOuAlias");
				sSelect.Append(",mAlias");
				sSelect.Append(",mResponsible");
				sSelect.Append(",mAdministrator");
				sSelect.Append(",mInheritRoles");
				sSelect.Append(",mActive");
				sSelect.Append(",rInOU");
				sSelect.Append(",C_OID");
				sSelect.Append(",C_UID");
				sSelect.Append(",C_TSTAMP");


				// The leading space keeps the last column name from running into "from".
				sSelect.Append(" from Security_VXBMC_Group");

				// Only the exact empty string skips the filter. The clause is appended as-is, so
				// it must be a complete predicate without the word "where", written against this
				// table's column names. A null clause is not equal to "", so the text ends in "
				// where " with nothing after it and the server rejects it.
				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				// CommandType.Text is needed because CommandText holds an ad hoc statement rather
				// than a procedure name.
				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				// SqlClient requires a command to carry the connection's pending local
				// transaction. Assigning SQLTX here lets the read run inside that transaction and
				// see its uncommitted changes.
				selectCMD.Transaction = this.SQLTX;

				// The text is set only after the where clause is appended, so ToString captures
				// the finished statement.
				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				// Add lets Fill create any selected column that dt lacks, naming it and typing it
				// from the result set. Error makes Fill throw InvalidOperationException as soon as
				// a selected column has no match in dt.
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				// Fill appends to the rows already in dt rather than replacing them. If dt has a
				// primary key, rows with a matching key are updated instead. An empty result adds
				// no rows.
				da.Fill( dt );

				// This releases the command only; the connection is left to CloseConnection in the
				// finally block.
				selectCMD.Dispose();
			}
			finally
			{
				// Runs on every exit, including when ArgNotNull, OpenSQLConnection or Fill throws.
				CloseConnection();
			}
		}


		/// <summary>
		/// Default read of Security_VXBMR_OrgUnit_hasGroup: no filter and createSchema false, so dt
		/// must already have both rHasGroup and rInOU.
		/// </summary>
		public void Security_VXBMR_OrgUnit_hasGroup_Select(DataTable dt)
		{		
			Security_VXBMR_OrgUnit_hasGroup_Select( dt, "" ,false );
		}

		/// <summary>
		/// Example: whereClause "rInOU is not null" gives "select rHasGroup,rInOU from
		/// Security_VXBMR_OrgUnit_hasGroup where rInOU is not null". Unlike the VXBMC reads, no
		/// C_OID, C_UID or C_TSTAMP columns are selected.
		/// </summary>
		public void Security_VXBMR_OrgUnit_hasGroup_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("rHasGroup");
				sSelect.Append(",rInOU");


				sSelect.Append(" from Security_VXBMR_OrgUnit_hasGroup");

				// Whitespace-only text is not equal to "", so it still counts as a filter and
				// yields a statement with an empty predicate that the server rejects.
				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				// Each returned pair becomes one new row in dt. Duplicate pairs in the table come
				// back as duplicate rows unless a primary key on dt merges them.
				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Default overload for Security_VXBMC_DataAccessScheme; dt must already hold all ten of
		/// its columns.
		/// </summary>
		public void Security_VXBMC_DataAccessScheme_Select(DataTable dt)
		{		
			Security_VXBMC_DataAccessScheme_Select( dt, "" ,false );
		}

		/// <summary>
		/// Selects the two m-columns, the five r-columns and the three C_ columns of
		/// Security_VXBMC_DataAccessScheme; the whereClause may test any of them.
		/// </summary>
		public void Security_VXBMC_DataAccessScheme_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("mUseFilters");
				sSelect.Append(",mRequired");
				sSelect.Append(",rDomain");
				sSelect.Append(",rOrgUnit");
				sSelect.Append(",rFilter");
				sSelect.Append(",rGroup");
				sSelect.Append(",rCategory");
				sSelect.Append(",C_OID");
				sSelect.Append(",C_UID");
				sSelect.Append(",C_TSTAMP");


				sSelect.Append(" from Security_VXBMC_DataAccessScheme");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				// this.SQLTX is read at call time, so each read uses whatever transaction the base
				// class holds at that moment, not one captured when the object was built.
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				// Passing createSchema true is how an empty DataTable is loaded; under Error the
				// first unmatched column stops the fill.
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Unfiltered, schema-strict read of Security_VXBMR_DataDomain_accessSchemes.
		/// </summary>
		public void Security_VXBMR_DataDomain_accessSchemes_Select(DataTable dt)
		{		
			Security_VXBMR_DataDomain_accessSchemes_Select( dt, "" ,false );
		}

		/// <summary>
		/// Example: with createSchema true on a new DataTable, Fill adds rAccessSchemes and then
		/// rDomain, in result-set order, before any rows.
		/// </summary>
		public void Security_VXBMR_DataDomain_accessSchemes_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("rAccessSchemes");
				sSelect.Append(",rDomain");


				sSelect.Append(" from Security_VXBMR_DataDomain_accessSchemes");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				// Rows from an earlier call stay in dt. Calling this twice on the same table
				// without clearing it doubles the rows when dt has no primary key.
				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Unfiltered read of Security_VXBMR_OrgUnit_accessScheme into a table that already has
		/// both of its columns.
		/// </summary>
		public void Security_VXBMR_OrgUnit_accessScheme_Select(DataTable dt)
		{		
			Security_VXBMR_OrgUnit_accessScheme_Select( dt, "" ,false );
		}

		/// <summary>
		/// Selects rAccessScheme and rOrgUnit; the statement has no join, so the clause can name
		/// only these or other columns of this one table.
		/// </summary>
		public void Security_VXBMR_OrgUnit_accessScheme_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("rAccessScheme");
				sSelect.Append(",rOrgUnit");


				sSelect.Append(" from Security_VXBMR_OrgUnit_accessScheme");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				// The connection is requested per call and handed to CloseConnection in finally,
				// so this method keeps no connection reference after it returns.
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Schema-strict, unfiltered read of Security_VXBMR_DataAccessFilter_accessScheme.
		/// </summary>
		public void Security_VXBMR_DataAccessFilter_accessScheme_Select(DataTable dt)
		{		
			Security_VXBMR_DataAccessFilter_accessScheme_Select( dt, "" ,false );
		}

		/// <summary>
		/// Selects rAccessScheme and rFilter. Under createSchema false, dt must contain both names;
		/// any extra columns in dt take their default value in the new rows.
		/// </summary>
		public void Security_VXBMR_DataAccessFilter_accessScheme_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("rAccessScheme");
				sSelect.Append(",rFilter");


				sSelect.Append(" from Security_VXBMR_DataAccessFilter_accessScheme");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		public void Security_VXBMR_Group_accessScheme_Select(DataTable dt)
		{		
			Security_VXBMR_Group_accessScheme_Select( dt, "" ,false );
		}

		/// <summary>
		/// Example: whereClause "rGroup is null" gives "select rAccessScheme,rGroup from
		/// Security_VXBMR_Group_accessScheme where rGroup is null".
		/// </summary>
		public void Security_VXBMR_Group_accessScheme_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("rAccessScheme");
				sSelect.Append(",rGroup");


				sSelect.Append(" from Security_VXBMR_Group_accessScheme");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				// The row count that Fill returns is not used, so a caller learns how many rows
				// arrived only by comparing dt.Rows.Count before and after the call.
				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Default read of Security_VXBMR_OrgUnitCategory_accessScheme with no filter and no schema
		/// changes to dt.
		/// </summary>
		public void Security_VXBMR_OrgUnitCategory_accessScheme_Select(DataTable dt)
		{		
			Security_VXBMR_OrgUnitCategory_accessScheme_Select( dt, "" ,false );
		}

		/// <summary>
		/// Selects rAccessScheme and rCategory, so it has the same shape as the other accessScheme
		/// link reads except for the second column.
		/// </summary>
		public void Security_VXBMR_OrgUnitCategory_accessScheme_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("rAccessScheme");
				sSelect.Append(",rCategory");


				sSelect.Append(" from Security_VXBMR_OrgUnitCategory_accessScheme");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Reads all of Security_VXBMC_OrgUnit into a table that already defines its seventeen
		/// columns.
		/// </summary>
		public void Security_VXBMC_OrgUnit_Select(DataTable dt)
		{		
			Security_VXBMC_OrgUnit_Select( dt, "" ,false );
		}

		/// <summary>
		/// Selects thirteen m-columns, rInDomain and the three C_ columns. Under createSchema
		/// false, a dt missing any one of them, such as mVisibility, makes Fill throw.
		/// </summary>
		public void Security_VXBMC_OrgUnit_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("mName");
				sSelect.Append(",mDescription");
				sSelect.Append(",mDomainAlias");
				sSelect.Append(",mAlias");
				sSelect.Append(",mExternalSource");
				sSelect.Append(",mExternalId");
				sSelect.Append(",mCreated");
				sSelect.Append(",mActive");
				sSelect.Append(",mCountry");
				sSelect.Append(",mRegion");
				sSelect.Append(",mStation");
				sSelect.Append(",mDomain");
				sSelect.Append(",mVisibility");
				sSelect.Append(",rInDomain");
				sSelect.Append(",C_OID");
				sSelect.Append(",C_UID");
				sSelect.Append(",C_TSTAMP");


				sSelect.Append(" from Security_VXBMC_OrgUnit");

				// Column names in the clause refer only to Security_VXBMC_OrgUnit, because the
				// statement has no joins or table aliases.
				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				// Under Add, new columns get the .NET types that the server reports for the result
				// set, not types chosen by this code.
				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Unfiltered, schema-strict read of Security_VXBMR_OrgUnit_inDomain.
		/// </summary>
		public void Security_VXBMR_OrgUnit_inDomain_Select(DataTable dt)
		{		
			Security_VXBMR_OrgUnit_inDomain_Select( dt, "" ,false );
		}

		/// <summary>
		/// Selects rOrgUnits and rInDomain from the link table; each row returned becomes one row
		/// in dt.
		/// </summary>
		public void Security_VXBMR_OrgUnit_inDomain_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("rOrgUnits");
				sSelect.Append(",rInDomain");


				sSelect.Append(" from Security_VXBMR_OrgUnit_inDomain");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Default read of Security_VXBMC_Role; dt must already define all seven selected columns.
		/// </summary>
		public void Security_VXBMC_Role_Select(DataTable dt)
		{		
			Security_VXBMC_Role_Select( dt, "" ,false );
		}

		/// <summary>
		/// Reads mName, mDescription, mAlias, mSystem and the three C_ columns. String literals in
		/// whereClause must be quoted by the caller, e.g. "mAlias = 'x'", because the clause
		/// reaches the server exactly as given.
		/// </summary>
		public void Security_VXBMC_Role_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("mName");
				sSelect.Append(",mDescription");
				sSelect.Append(",mAlias");
				sSelect.Append(",mSystem");
				sSelect.Append(",C_OID");
				sSelect.Append(",C_UID");
				sSelect.Append(",C_TSTAMP");


				sSelect.Append(" from Security_VXBMC_Role");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				// With createSchema false and a dt holding only some of these seven names, Fill
				// fails on the first missing one and no rows are added.
				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Default read of Security_VXBMC_Service with no filter.
		/// </summary>
		public void Security_VXBMC_Service_Select(DataTable dt)
		{		
			Security_VXBMC_Service_Select( dt, "" ,false );
		}

		/// <summary>
		/// Same shape as the Role read plus mApplication, eight columns in all.
		/// </summary>
		public void Security_VXBMC_Service_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("mName");
				sSelect.Append(",mDescription");
				sSelect.Append(",mAlias");
				sSelect.Append(",mSystem");
				sSelect.Append(",mApplication");
				sSelect.Append(",C_OID");
				sSelect.Append(",C_UID");
				sSelect.Append(",C_TSTAMP");


				sSelect.Append(" from Security_VXBMC_Service");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				// The transaction assignment comes before CommandText is set; neither step depends
				// on the other, and both must be done before Fill executes the command.
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Reads every row of Security_VXBMC_User; dt must already define all twenty-seven selected
		/// columns.
		/// </summary>
		public void Security_VXBMC_User_Select(DataTable dt)
		{		
			Security_VXBMC_User_Select( dt, "" ,false );
		}

		/// <summary>
		/// The widest read in this class, at twenty-seven columns. Whatever mPassword,
		/// mPasswordQuestion and mPasswordAnswer hold is copied into dt along with the rest of the
		/// row.
		/// </summary>
		public void Security_VXBMC_User_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("mFirstName");
				sSelect.Append(",mLastName");
				sSelect.Append(",mDescription");
				sSelect.Append(",mDomainAlias");
				sSelect.Append(",mOuAlias");
				sSelect.Append(",mSignature");
				sSelect.Append(",mPassword");
				sSelect.Append(",mExternalSource");
				sSelect.Append(",mExternalId");
				sSelect.Append(",mEMail");
				sSelect.Append(",mActive");
				sSelect.Append(",mSystem");
				sSelect.Append(",mIsLockedOut");
				sSelect.Append(",mCreated");
				sSelect.Append(",mLastLoginDate");
				sSelect.Append(",mLastPasswordChangeDate");
				sSelect.Append(",mPasswordExpires");
				sSelect.Append(",mMustChangePassword");
				sSelect.Append(",mPasswordNeverExpires");
				sSelect.Append(",mVisibility");
				sSelect.Append(",mPasswordQuestion");
				sSelect.Append(",mPasswordAnswer");
				sSelect.Append(",mExpires");
				// rInOU is the only r-column of this table and the only one that links it to
				// another table in this read.
				sSelect.Append(",rInOU");
				sSelect.Append(",C_OID");
				sSelect.Append(",C_UID");
				sSelect.Append(",C_TSTAMP");


				sSelect.Append(" from Security_VXBMC_User");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				// Under createSchema false, adding a name to the list above means every typed
				// table passed in must gain that column too, or this call starts to throw.
				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Unfiltered read of Security_VXBMR_OrgUnit_hasUser.
		/// </summary>
		public void Security_VXBMR_OrgUnit_hasUser_Select(DataTable dt)
		{		
			Security_VXBMR_OrgUnit_hasUser_Select( dt, "" ,false );
		}

		/// <summary>
		/// Selects rHasUser and rInOU, the same shape as the hasGroup read at the top of this
		/// class, with rHasUser in place of rHasGroup.
		/// </summary>
		public void Security_VXBMR_OrgUnit_hasUser_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("rHasUser");
				sSelect.Append(",rInOU");


				sSelect.Append(" from Security_VXBMR_OrgUnit_hasUser");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Default read of all rows of Security_VXBMC_Session, whatever their mExpires value.
		/// </summary>
		public void Security_VXBMC_Session_Select(DataTable dt)
		{		
			Security_VXBMC_Session_Select( dt, "" ,false );
		}

		/// <summary>
		/// Reads mUserId, mProvider, mProviderUserId, mCreated, mExpires and the C_ columns. Any
		/// test against expiry has to be written into whereClause by the caller, because this code
		/// adds no condition of its own.
		/// </summary>
		public void Security_VXBMC_Session_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("mUserId");
				sSelect.Append(",mProvider");
				sSelect.Append(",mProviderUserId");
				sSelect.Append(",mCreated");
				sSelect.Append(",mExpires");
				sSelect.Append(",C_OID");
				sSelect.Append(",C_UID");
				sSelect.Append(",C_TSTAMP");


				sSelect.Append(" from Security_VXBMC_Session");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Unfiltered read of Security_VXBMC_AuditLog into a table that already has its eleven
		/// columns.
		/// </summary>
		public void Security_VXBMC_AuditLog_Select(DataTable dt)
		{		
			Security_VXBMC_AuditLog_Select( dt, "" ,false );
		}

		/// <summary>
		/// With no whereClause, every row of the table is loaded into memory at once. The statement
		/// has no order by, so this code does not define the order of rows in dt.
		/// </summary>
		public void Security_VXBMC_AuditLog_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("mLogTime");
				sSelect.Append(",mOperation");
				sSelect.Append(",mAuditedObject");
				sSelect.Append(",mObjectName");
				sSelect.Append(",mGuid1");
				sSelect.Append(",mGuid2");
				sSelect.Append(",mValue");
				sSelect.Append(",mApplication");
				sSelect.Append(",C_OID");
				sSelect.Append(",C_UID");
				sSelect.Append(",C_TSTAMP");


				sSelect.Append(" from Security_VXBMC_AuditLog");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				// Under Error, a dt holding mGuid1 but not mGuid2, for example, makes Fill throw
				// rather than skip the missing column.
				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Default read of Security_VXBMC_OrgUnitCategory.
		/// </summary>
		public void Security_VXBMC_OrgUnitCategory_Select(DataTable dt)
		{		
			Security_VXBMC_OrgUnitCategory_Select( dt, "" ,false );
		}

		/// <summary>
		/// The smallest VXBMC read: mName, mDescription, mAlias and the three C_ columns.
		/// </summary>
		public void Security_VXBMC_OrgUnitCategory_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("mName");
				sSelect.Append(",mDescription");
				sSelect.Append(",mAlias");
				sSelect.Append(",C_OID");
				sSelect.Append(",C_UID");
				sSelect.Append(",C_TSTAMP");


				sSelect.Append(" from Security_VXBMC_OrgUnitCategory");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Default read of Security_VXBMC_DataDomain; dt must already hold its nine columns.
		/// </summary>
		public void Security_VXBMC_DataDomain_Select(DataTable dt)
		{		
			Security_VXBMC_DataDomain_Select( dt, "" ,false );
		}

		/// <summary>
		/// The list starts with mAlias rather than mName. Order matters only under Add, where it
		/// sets the order of new columns, since Fill matches existing columns by name.
		/// </summary>
		public void Security_VXBMC_DataDomain_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("mAlias");
				sSelect.Append(",mName");
				sSelect.Append(",mDescription");
				sSelect.Append(",mConceptName");
				sSelect.Append(",mConceptLocation");
				sSelect.Append(",mActive");
				sSelect.Append(",C_OID");
				sSelect.Append(",C_UID");
				sSelect.Append(",C_TSTAMP");


				sSelect.Append(" from Security_VXBMC_DataDomain");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Default read of Security_VXBMC_DataAccessFilter.
		/// </summary>
		public void Security_VXBMC_DataAccessFilter_Select(DataTable dt)
		{		
			Security_VXBMC_DataAccessFilter_Select( dt, "" ,false );
		}

		/// <summary>
		/// Reads thirteen columns, including mSqlFunctionName, mFunctionName, mSqlFunctionBody and
		/// mFunctionBody. rDomain is the table's single r-column.
		/// </summary>
		public void Security_VXBMC_DataAccessFilter_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("mAlias");
				sSelect.Append(",mName");
				sSelect.Append(",mFilterType");
				sSelect.Append(",mDescription");
				sSelect.Append(",mSqlFunctionName");
				sSelect.Append(",mFunctionName");
				sSelect.Append(",mSqlFunctionBody");
				sSelect.Append(",mFunctionBody");
				sSelect.Append(",mActive");
				sSelect.Append(",rDomain");
				sSelect.Append(",C_OID");
				sSelect.Append(",C_UID");
				sSelect.Append(",C_TSTAMP");


				sSelect.Append(" from Security_VXBMC_DataAccessFilter");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				// Every body column is loaded in full for each row; with no filter, that means
				// every stored body in the table.
				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Unfiltered read of Security_VXBMR_DataAccessFilter_domain.
		/// </summary>
		public void Security_VXBMR_DataAccessFilter_domain_Select(DataTable dt)
		{		
			Security_VXBMR_DataAccessFilter_domain_Select( dt, "" ,false );
		}

		/// <summary>
		/// Selects rFilters and rDomain.
		/// </summary>
		public void Security_VXBMR_DataAccessFilter_domain_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("rFilters");
				sSelect.Append(",rDomain");


				sSelect.Append(" from Security_VXBMR_DataAccessFilter_domain");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Default read of Security_VXBMC_DataItem.
		/// </summary>
		public void Security_VXBMC_DataItem_Select(DataTable dt)
		{		
			Security_VXBMC_DataItem_Select( dt, "" ,false );
		}

		/// <summary>
		/// Reads mConceptId, mConceptName, rDomain and the three C_ columns, six in all.
		/// </summary>
		public void Security_VXBMC_DataItem_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("mConceptId");
				sSelect.Append(",mConceptName");
				sSelect.Append(",rDomain");
				sSelect.Append(",C_OID");
				sSelect.Append(",C_UID");
				sSelect.Append(",C_TSTAMP");


				sSelect.Append(" from Security_VXBMC_DataItem");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Unfiltered read of Security_VXBMR_DataItem_domain.
		/// </summary>
		public void Security_VXBMR_DataItem_domain_Select(DataTable dt)
		{		
			Security_VXBMR_DataItem_domain_Select( dt, "" ,false );
		}

		/// <summary>
		/// Selects rItems and rDomain.
		/// </summary>
		public void Security_VXBMR_DataItem_domain_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("rItems");
				sSelect.Append(",rDomain");


				sSelect.Append(" from Security_VXBMR_DataItem_domain");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Default read of every row of Security_VXBMC_Password.
		/// </summary>
		public void Security_VXBMC_Password_Select(DataTable dt)
		{		
			Security_VXBMC_Password_Select( dt, "" ,false );
		}

		/// <summary>
		/// Reads mPassword, mExpiryDate, rUser and the C_ columns. The rows for one user come from
		/// a clause on rUser that the caller writes.
		/// </summary>
		public void Security_VXBMC_Password_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("mPassword");
				sSelect.Append(",mExpiryDate");
				sSelect.Append(",rUser");
				sSelect.Append(",C_OID");
				sSelect.Append(",C_UID");
				sSelect.Append(",C_TSTAMP");


				sSelect.Append(" from Security_VXBMC_Password");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Unfiltered read of Security_VXBMR_User_oldPasswords.
		/// </summary>
		public void Security_VXBMR_User_oldPasswords_Select(DataTable dt)
		{		
			Security_VXBMR_User_oldPasswords_Select( dt, "" ,false );
		}

		/// <summary>
		/// Selects rOldPasswords and rUser.
		/// </summary>
		public void Security_VXBMR_User_oldPasswords_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("rOldPasswords");
				sSelect.Append(",rUser");


				sSelect.Append(" from Security_VXBMR_User_oldPasswords");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Default read of Security_VXBMC_GroupInDomain.
		/// </summary>
		public void Security_VXBMC_GroupInDomain_Select(DataTable dt)
		{		
			Security_VXBMC_GroupInDomain_Select( dt, "" ,false );
		}

		/// <summary>
		/// Reads mInheritsAccess, rInDomain, rGroup and the three C_ columns.
		/// </summary>
		public void Security_VXBMC_GroupInDomain_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("mInheritsAccess");
				sSelect.Append(",rInDomain");
				sSelect.Append(",rGroup");
				sSelect.Append(",C_OID");
				sSelect.Append(",C_UID");
				sSelect.Append(",C_TSTAMP");


				sSelect.Append(" from Security_VXBMC_GroupInDomain");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Unfiltered read of Security_VXBMR_DataDomain_group.
		/// </summary>
		public void Security_VXBMR_DataDomain_group_Select(DataTable dt)
		{		
			Security_VXBMR_DataDomain_group_Select( dt, "" ,false );
		}

		/// <summary>
		/// Selects rGroup and then rInDomain.
		/// </summary>
		public void Security_VXBMR_DataDomain_group_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("rGroup");
				sSelect.Append(",rInDomain");


				sSelect.Append(" from Security_VXBMR_DataDomain_group");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Unfiltered read of Security_VXBMR_GroupInDomain_group.
		/// </summary>
		public void Security_VXBMR_GroupInDomain_group_Select(DataTable dt)
		{		
			Security_VXBMR_GroupInDomain_group_Select( dt, "" ,false );
		}

		/// <summary>
		/// Selects rInDomain before rGroup, the reverse of the DataDomain_group read. Under Add, a
		/// fresh dt therefore gets its columns in the opposite order.
		/// </summary>
		public void Security_VXBMR_GroupInDomain_group_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("rInDomain");
				sSelect.Append(",rGroup");


				sSelect.Append(" from Security_VXBMR_GroupInDomain_group");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Default read of Security_VXBMC_Domain.
		/// </summary>
		public void Security_VXBMC_Domain_Select(DataTable dt)
		{		
			Security_VXBMC_Domain_Select( dt, "" ,false );
		}

		/// <summary>
		/// Reads mName, mAlias, mDescription, mWindowsName, mSystem and the C_ columns, eight in
		/// all.
		/// </summary>
		public void Security_VXBMC_Domain_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("mName");
				sSelect.Append(",mAlias");
				sSelect.Append(",mDescription");
				sSelect.Append(",mWindowsName");
				sSelect.Append(",mSystem");
				sSelect.Append(",C_OID");
				sSelect.Append(",C_UID");
				sSelect.Append(",C_TSTAMP");


				sSelect.Append(" from Security_VXBMC_Domain");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Unfiltered read of Security_VXBMR_Service_hasRole.
		/// </summary>
		public void Security_VXBMR_Service_hasRole_Select(DataTable dt)
		{		
			Security_VXBMR_Service_hasRole_Select( dt, "" ,false );
		}

		/// <summary>
		/// Selects rHasService and rHasRole.
		/// </summary>
		public void Security_VXBMR_Service_hasRole_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("rHasService");
				sSelect.Append(",rHasRole");


				sSelect.Append(" from Security_VXBMR_Service_hasRole");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Unfiltered read of Security_VXBMR_Role_forGroup.
		/// </summary>
		public void Security_VXBMR_Role_forGroup_Select(DataTable dt)
		{		
			Security_VXBMR_Role_forGroup_Select( dt, "" ,false );
		}

		/// <summary>
		/// Selects rHasRole and rForGroup.
		/// </summary>
		public void Security_VXBMR_Role_forGroup_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("rHasRole");
				sSelect.Append(",rForGroup");


				sSelect.Append(" from Security_VXBMR_Role_forGroup");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Unfiltered read of Security_VXBMR_Group_hasUser.
		/// </summary>
		public void Security_VXBMR_Group_hasUser_Select(DataTable dt)
		{		
			Security_VXBMR_Group_hasUser_Select( dt, "" ,false );
		}

		/// <summary>
		/// Selects rMemberOf and rHasUser; the first column is named rMemberOf, not rGroup, so a
		/// clause on this table must use that name.
		/// </summary>
		public void Security_VXBMR_Group_hasUser_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("rMemberOf");
				sSelect.Append(",rHasUser");


				sSelect.Append(" from Security_VXBMR_Group_hasUser");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Unfiltered read of Security_VXBMR_Role_assignedToOU.
		/// </summary>
		public void Security_VXBMR_Role_assignedToOU_Select(DataTable dt)
		{		
			Security_VXBMR_Role_assignedToOU_Select( dt, "" ,false );
		}

		/// <summary>
		/// Selects rHasAccessToRole and rAssignedToOU.
		/// </summary>
		public void Security_VXBMR_Role_assignedToOU_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("rHasAccessToRole");
				sSelect.Append(",rAssignedToOU");


				sSelect.Append(" from Security_VXBMR_Role_assignedToOU");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Unfiltered read of Security_VXBMR_Role_inCategory.
		/// </summary>
		public void Security_VXBMR_Role_inCategory_Select(DataTable dt)
		{		
			Security_VXBMR_Role_inCategory_Select( dt, "" ,false );
		}

		/// <summary>
		/// Selects rRoles and rInCategory.
		/// </summary>
		public void Security_VXBMR_Role_inCategory_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("rRoles");
				sSelect.Append(",rInCategory");


				sSelect.Append(" from Security_VXBMR_Role_inCategory");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Unfiltered read of Security_VXBMR_OrgUnit_domains.
		/// </summary>
		public void Security_VXBMR_OrgUnit_domains_Select(DataTable dt)
		{		
			Security_VXBMR_OrgUnit_domains_Select( dt, "" ,false );
		}

		/// <summary>
		/// Selects rOrgUnits and rDomains, so it shares the name rOrgUnits with the
		/// OrgUnit_inDomain read but has a different second column.
		/// </summary>
		public void Security_VXBMR_OrgUnit_domains_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("rOrgUnits");
				sSelect.Append(",rDomains");


				sSelect.Append(" from Security_VXBMR_OrgUnit_domains");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Unfiltered read of Security_VXBMR_DataDomain_categories.
		/// </summary>
		public void Security_VXBMR_DataDomain_categories_Select(DataTable dt)
		{		
			Security_VXBMR_DataDomain_categories_Select( dt, "" ,false );
		}

		/// <summary>
		/// Selects rDomains and rCategories.
		/// </summary>
		public void Security_VXBMR_DataDomain_categories_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("rDomains");
				sSelect.Append(",rCategories");


				sSelect.Append(" from Security_VXBMR_DataDomain_categories");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Unfiltered read of Security_VXBMR_DataAccessScheme_items.
		/// </summary>
		public void Security_VXBMR_DataAccessScheme_items_Select(DataTable dt)
		{		
			Security_VXBMR_DataAccessScheme_items_Select( dt, "" ,false );
		}

		/// <summary>
		/// Selects rSchemes and rItems.
		/// </summary>
		public void Security_VXBMR_DataAccessScheme_items_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("rSchemes");
				sSelect.Append(",rItems");


				sSelect.Append(" from Security_VXBMR_DataAccessScheme_items");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Unfiltered read of Security_VXBMR_OrgUnitCategory_assignedToOU.
		/// </summary>
		public void Security_VXBMR_OrgUnitCategory_assignedToOU_Select(DataTable dt)
		{		
			Security_VXBMR_OrgUnitCategory_assignedToOU_Select( dt, "" ,false );
		}

		/// <summary>
		/// Selects rCategories and rAssignedToOU.
		/// </summary>
		public void Security_VXBMR_OrgUnitCategory_assignedToOU_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("rCategories");
				sSelect.Append(",rAssignedToOU");


				sSelect.Append(" from Security_VXBMR_OrgUnitCategory_assignedToOU");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Unfiltered read of Security_VXBMR_Role_accessScheme.
		/// </summary>
		public void Security_VXBMR_Role_accessScheme_Select(DataTable dt)
		{		
			Security_VXBMR_Role_accessScheme_Select( dt, "" ,false );
		}

		/// <summary>
		/// Selects rRole before rAccessScheme, the reverse of the other accessScheme link reads,
		/// which list rAccessScheme first.
		/// </summary>
		public void Security_VXBMR_Role_accessScheme_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("rRole");
				sSelect.Append(",rAccessScheme");


				sSelect.Append(" from Security_VXBMR_Role_accessScheme");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}


		/// <summary>
		/// Unfiltered read of Security_VXBMR_Role_inDomain.
		/// </summary>
		public void Security_VXBMR_Role_inDomain_Select(DataTable dt)
		{		
			Security_VXBMR_Role_inDomain_Select( dt, "" ,false );
		}

		/// <summary>
		/// Example: whereClause "rRole is not null" gives "select rRole,rInDomain from
		/// Security_VXBMR_Role_inDomain where rRole is not null".
		/// </summary>
		public void Security_VXBMR_Role_inDomain_Select(DataTable dt, string whereClause, bool createSchema )
		{
			try
			{
				BSAssert.ArgNotNull( dt, "datatable" );

				StringBuilder sSelect;
				sSelect = new StringBuilder();
				sSelect.Append("select ");

				sSelect.Append("rRole");
				sSelect.Append(",rInDomain");


				sSelect.Append(" from Security_VXBMR_Role_inDomain");

				if ( whereClause != "" )
					sSelect.Append(" where " +  whereClause );

				SqlCommand selectCMD = DataObjectUtility.CreateCommand( null,null ,CommandType.Text);
				selectCMD.Connection = OpenSQLConnection();
				selectCMD.Transaction = this.SQLTX;

				selectCMD.CommandText = sSelect.ToString();


				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = selectCMD;
				
				if ( createSchema )
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				// As in every read here, rows are appended to dt. A caller that wants only this
				// result must clear dt first.
				da.Fill( dt );

				selectCMD.Dispose();
			}
			finally
			{
				// The final CloseConnection follows the same rule as the rest of the class: it
				// runs after the command is disposed on success, or directly after a failure.
				CloseConnection();
			}
		}


	}
}
