/*
 * Reads rows from a fixed set of security views into DataTables supplied by the caller, over an
 * Oracle connection, with one pair of public methods per view. Every pair works the same way. The
 * one-argument overload forwards an empty filter and false. The three-argument overload builds a
 * select with a hard-coded column list, appends the caller's where text when it is not empty, and
 * runs it through an OracleDataAdapter. Each call takes its connection from the base class and
 * calls CloseConnection in a finally block, so no call depends on another having run first. The
 * createSchema flag decides, per call, whether result columns missing from the table are added or
 * raise an error.
 */
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Text;
using GALDALOR.BRIX.Security.Internal;
using Oracle.DataAccess.Client; 



namespace GALDALOR.BRIX.Security.Internal.DA.Oracle 
{
	/// <summary>
	/// Reads the security tables and views into data tables.
	/// </summary>
	public class SecurityDBDF : GALDALOR.BRIX.Security.Internal.DataFacadeOracleBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public SecurityDBDF(string connectionString) : base(connectionString)
		{
			
		}

		#region "DataFacade Calls"


		#region "Security_VXBMC_Group"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_Group_Select(DataTable dt)
		{
			// The empty string means no where clause is appended. False selects
			// MissingSchemaAction.Error, so dt must already hold a column for every name in the
			// select list below, or Fill throws.
			Security_VXBMC_Group_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_Group_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			// The try also covers the null check and the connection request, so CloseConnection in
			// the finally runs even when the method fails before any command exists.
			try
			{
				// A null table is rejected before any SQL text is built or a connection is
				// requested.
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Thirteen columns are listed by hand. With createSchema false, each one must
				// exist in dt. With createSchema true, the missing ones are added to dt in this
				// order.
				query.Append("select ");
				query.Append("mName" );
				query.Append(",mDescription" );
				query.Append(",mDomainAlias" );
				query.Append(",mOuAlias" );
				query.Append(",mAlias" );
				query.Append(",mResponsible" );
				query.Append(",mAdministrator" );
				query.Append(",mInheritRoles" );
				query.Append(",mActive" );
				query.Append(",rInOU" );
				query.Append(",C_OID" );
				query.Append(",C_UID" );
				// The last column has no trailing separator, and the from text brings its own
				// leading space, so the pieces join as ",C_TSTAMP from Security_VXBMC_Group".
				query.Append(",C_TSTAMP");
				
				
				query.Append(" from Security_VXBMC_Group");
				// Only the exact empty string skips the filter; any other text, including blanks,
				// is appended verbatim. Example: "mActive = 1" gives "select mName,...,C_TSTAMP
				// from Security_VXBMC_Group where mActive = 1". A null whereClause is not equal to
				// "", so " where " is still appended with nothing after it.
				if(whereClause != "")
					query.Append(" where " + whereClause);

				// The command starts with no connection and no text; both are set below.
				// CommandType.Text makes the built string run as a plain SQL statement.
				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				// The connection comes from the base class. It is released by CloseConnection in
				// the finally block, not by disposing the command.
				__cmd.Connection = OpenOracleConnection();
				// With BindByName set, the provider matches parameters by name rather than by
				// position. No parameters are added to the command in this method.
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				// Add lets Fill create any result column that dt lacks. Error makes Fill throw as
				// soon as a result column has no match in dt.
				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				// Fill appends the result rows to what dt already holds and does not clear it
				// first. Calling twice on the same table therefore duplicates rows, unless dt has
				// a primary key, in which case rows with matching keys are refreshed.
				da.Fill(dt);

				// By this point the rows are in dt, which keeps its data after the command is
				// gone.
				__cmd.Dispose();
			}
			finally
			{
				// Runs on success and on any exception from the null check, the connection request
				// or Fill, so every call ends by calling CloseConnection.
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMR_OrgUnit_hasGroup"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_OrgUnit_hasGroup_Select(DataTable dt)
		{
			// Unfiltered read under MissingSchemaAction.Error: dt needs rHasGroup and rInOU before
			// this call.
			Security_VXBMR_OrgUnit_hasGroup_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_OrgUnit_hasGroup_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Only two reference columns are read, and there is no C_OID, C_UID or C_TSTAMP as
				// in the VXBMC selects. A table built for Security_VXBMC_Group has rInOU but lacks
				// rHasGroup, so Fill throws on it when createSchema is false.
				query.Append("select ");
				query.Append("rHasGroup" );
				query.Append(",rInOU" );

				
				query.Append(" from Security_VXBMR_OrgUnit_hasGroup");
				// Example: whereClause "rInOU = 7" yields "select rHasGroup,rInOU from
				// Security_VXBMR_OrgUnit_hasGroup where rInOU = 7".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				// Columns already in dt but absent from this select stay at their default value in
				// every new row; they do not cause an error.
				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMC_DataAccessScheme"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_DataAccessScheme_Select(DataTable dt)
		{
			// Forwards with no filter and a strict schema, so dt must already carry all ten
			// selected columns.
			Security_VXBMC_DataAccessScheme_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_DataAccessScheme_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Ten columns: two m-prefixed values, the five references rDomain, rOrgUnit,
				// rFilter, rGroup and rCategory, and the C_OID, C_UID and C_TSTAMP trio shared
				// with every VXBMC select in this class.
				query.Append("select ");
				query.Append("mUseFilters" );
				query.Append(",mRequired" );
				query.Append(",rDomain" );
				query.Append(",rOrgUnit" );
				query.Append(",rFilter" );
				query.Append(",rGroup" );
				query.Append(",rCategory" );
				query.Append(",C_OID" );
				query.Append(",C_UID" );
				query.Append(",C_TSTAMP");
				
				
				query.Append(" from Security_VXBMC_DataAccessScheme");
				// For example, "rDomain = 3 and mRequired = 1" is appended as one where clause.
				// Combining conditions is left to the caller's text, because the method adds only
				// the single keyword.
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				// With createSchema true, an empty DataTable ends up with exactly these ten
				// columns, in the order they are listed above.
				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMR_DataDomain_accessSchemes"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_DataDomain_accessSchemes_Select(DataTable dt)
		{
			// Strict-schema read without a filter; dt needs rAccessSchemes and rDomain.
			Security_VXBMR_DataDomain_accessSchemes_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_DataDomain_accessSchemes_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// The first column is plural here, rAccessSchemes, while the four accessScheme
				// views below use rAccessScheme. A table prepared for one of them therefore lacks
				// this name.
				query.Append("select ");
				query.Append("rAccessSchemes" );
				query.Append(",rDomain" );

				
				query.Append(" from Security_VXBMR_DataDomain_accessSchemes");
				// Example: "rDomain = 12" gives "select rAccessSchemes,rDomain from
				// Security_VXBMR_DataDomain_accessSchemes where rDomain = 12".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				// The connection is closed here whether the rows arrived or Fill threw.
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMR_OrgUnit_accessScheme"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_OrgUnit_accessScheme_Select(DataTable dt)
		{
			// Calls the full overload with "" and false: no where clause, and Fill throws if dt
			// lacks rAccessScheme or rOrgUnit.
			Security_VXBMR_OrgUnit_accessScheme_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_OrgUnit_accessScheme_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// This view shares rAccessScheme with the DataAccessFilter, Group and
				// OrgUnitCategory accessScheme views; only the second column differs.
				query.Append("select ");
				query.Append("rAccessScheme" );
				query.Append(",rOrgUnit" );

				
				query.Append(" from Security_VXBMR_OrgUnit_accessScheme");
				// Example: "rAccessScheme = 4" gives "select rAccessScheme,rOrgUnit from
				// Security_VXBMR_OrgUnit_accessScheme where rAccessScheme = 4".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				// Fill appends and Add only extends the schema. Filling one table from this view
				// and then from Security_VXBMR_Group_accessScheme with createSchema true leaves
				// columns rAccessScheme, rOrgUnit and rGroup. In that table, rows from the first
				// call have no rGroup value and rows from the second have no rOrgUnit value.
				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMR_DataAccessFilter_accessScheme"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_DataAccessFilter_accessScheme_Select(DataTable dt)
		{
			// Unfiltered strict read; dt must contain rAccessScheme and rFilter.
			Security_VXBMR_DataAccessFilter_accessScheme_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_DataAccessFilter_accessScheme_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Two columns, ending in rFilter. The same name also appears in the
				// Security_VXBMC_DataAccessScheme select, so a table shaped for that view already
				// satisfies this one.
				query.Append("select ");
				query.Append("rAccessScheme" );
				query.Append(",rFilter" );

				
				query.Append(" from Security_VXBMR_DataAccessFilter_accessScheme");
				// Example: "rFilter = 9" gives "select rAccessScheme,rFilter from
				// Security_VXBMR_DataAccessFilter_accessScheme where rFilter = 9".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				// Matching is by column name, so dt may hold the two columns in either order.
				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMR_Group_accessScheme"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_Group_accessScheme_Select(DataTable dt)
		{
			// Strict read with no filter; dt needs rAccessScheme and rGroup.
			Security_VXBMR_Group_accessScheme_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_Group_accessScheme_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// The pair read is rAccessScheme and rGroup. The rGroup name also appears in
				// Security_VXBMC_DataAccessScheme, Security_VXBMC_GroupInDomain and the two group
				// link views.
				query.Append("select ");
				query.Append("rAccessScheme" );
				query.Append(",rGroup" );

				
				query.Append(" from Security_VXBMR_Group_accessScheme");
				// Example: "rGroup = 2" gives "select rAccessScheme,rGroup from
				// Security_VXBMR_Group_accessScheme where rGroup = 2".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				// Runs after Fill even when Fill throws for a missing rGroup column.
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMR_OrgUnitCategory_accessScheme"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_OrgUnitCategory_accessScheme_Select(DataTable dt)
		{
			// No filter and MissingSchemaAction.Error; dt must provide rAccessScheme and
			// rCategory.
			Security_VXBMR_OrgUnitCategory_accessScheme_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_OrgUnitCategory_accessScheme_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Last of the four accessScheme link selects; its second column is rCategory, as
				// in Security_VXBMC_DataAccessScheme.
				query.Append("select ");
				query.Append("rAccessScheme" );
				query.Append(",rCategory" );

				
				query.Append(" from Security_VXBMR_OrgUnitCategory_accessScheme");
				// Example: "rCategory = 1" gives "select rAccessScheme,rCategory from
				// Security_VXBMR_OrgUnitCategory_accessScheme where rCategory = 1".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMC_OrgUnit"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_OrgUnit_Select(DataTable dt)
		{
			// Strict unfiltered read of all seventeen columns listed below.
			Security_VXBMC_OrgUnit_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_OrgUnit_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Seventeen columns. The domain appears twice, as the value mDomain and the
				// reference rInDomain, and both must exist in dt when createSchema is false.
				query.Append("select ");
				query.Append("mName" );
				query.Append(",mDescription" );
				query.Append(",mDomainAlias" );
				query.Append(",mAlias" );
				query.Append(",mExternalSource" );
				query.Append(",mExternalId" );
				query.Append(",mCreated" );
				query.Append(",mActive" );
				query.Append(",mCountry" );
				query.Append(",mRegion" );
				query.Append(",mStation" );
				query.Append(",mDomain" );
				query.Append(",mVisibility" );
				query.Append(",rInDomain" );
				query.Append(",C_OID" );
				query.Append(",C_UID" );
				query.Append(",C_TSTAMP");
				
				
				query.Append(" from Security_VXBMC_OrgUnit");
				// Example: "mActive = 1 and mCountry = 'X'" gives "... from Security_VXBMC_OrgUnit
				// where mActive = 1 and mCountry = 'X'". Quoting literals is up to the caller,
				// since the text is not altered.
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				// Add is the easy way to obtain a table with all seventeen columns. Error requires
				// a table prepared with every one of them beforehand.
				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMR_OrgUnit_inDomain"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_OrgUnit_inDomain_Select(DataTable dt)
		{
			// Unfiltered strict read; dt needs rOrgUnits and rInDomain.
			Security_VXBMR_OrgUnit_inDomain_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_OrgUnit_inDomain_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Two columns. rInDomain also appears in Security_VXBMC_OrgUnit, so rows from this
				// view and from that one can sit in a table with both schemas merged when
				// createSchema is true.
				query.Append("select ");
				query.Append("rOrgUnits" );
				query.Append(",rInDomain" );

				
				query.Append(" from Security_VXBMR_OrgUnit_inDomain");
				// Example: "rInDomain = 5" gives "select rOrgUnits,rInDomain from
				// Security_VXBMR_OrgUnit_inDomain where rInDomain = 5".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMC_Role"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_Role_Select(DataTable dt)
		{
			// Forwards "" and false; dt must already contain the seven columns below.
			Security_VXBMC_Role_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_Role_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Seven columns: mName, mDescription, mAlias and mSystem, followed by the C_OID,
				// C_UID and C_TSTAMP trio.
				query.Append("select ");
				query.Append("mName" );
				query.Append(",mDescription" );
				query.Append(",mAlias" );
				query.Append(",mSystem" );
				query.Append(",C_OID" );
				query.Append(",C_UID" );
				query.Append(",C_TSTAMP");
				
				
				query.Append(" from Security_VXBMC_Role");
				// Example: "mSystem = 0" gives "select
				// mName,mDescription,mAlias,mSystem,C_OID,C_UID,C_TSTAMP from Security_VXBMC_Role
				// where mSystem = 0".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				// Rows are added to those already in dt. To get only the current result, the
				// caller clears dt beforehand.
				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMC_Service"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_Service_Select(DataTable dt)
		{
			// Strict read without a filter over the eight Service columns.
			Security_VXBMC_Service_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_Service_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Same leading four columns as the Role select plus mApplication, so a Role-shaped
				// table lacks mApplication and Fill throws under MissingSchemaAction.Error.
				query.Append("select ");
				query.Append("mName" );
				query.Append(",mDescription" );
				query.Append(",mAlias" );
				query.Append(",mSystem" );
				query.Append(",mApplication" );
				query.Append(",C_OID" );
				query.Append(",C_UID" );
				query.Append(",C_TSTAMP");
				
				
				query.Append(" from Security_VXBMC_Service");
				// Example: "mApplication = 'A'" gives "... from Security_VXBMC_Service where
				// mApplication = 'A'".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				// Closes the connection obtained on the next-to-last step, on every exit path.
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMC_User"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_User_Select(DataTable dt)
		{
			// Strict read with no filter; dt must define all twenty-seven selected columns.
			Security_VXBMC_User_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_User_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Twenty-seven columns, the widest list in this class, running from mFirstName
				// through mExpires and then rInOU and the C_ trio. There is no mName column here,
				// unlike the Group, OrgUnit and Role selects.
				query.Append("select ");
				query.Append("mFirstName" );
				query.Append(",mLastName" );
				query.Append(",mDescription" );
				query.Append(",mDomainAlias" );
				query.Append(",mOuAlias" );
				query.Append(",mSignature" );
				query.Append(",mPassword" );
				query.Append(",mExternalSource" );
				query.Append(",mExternalId" );
				query.Append(",mEMail" );
				query.Append(",mActive" );
				query.Append(",mSystem" );
				query.Append(",mIsLockedOut" );
				query.Append(",mCreated" );
				query.Append(",mLastLoginDate" );
				query.Append(",mLastPasswordChangeDate" );
				query.Append(",mPasswordExpires" );
				query.Append(",mMustChangePassword" );
				query.Append(",mPasswordNeverExpires" );
				query.Append(",mVisibility" );
				query.Append(",mPasswordQuestion" );
				query.Append(",mPasswordAnswer" );
				query.Append(",mExpires" );
				query.Append(",rInOU" );
				query.Append(",C_OID" );
				query.Append(",C_UID" );
				query.Append(",C_TSTAMP");
				
				
				query.Append(" from Security_VXBMC_User");
				// Example: "mIsLockedOut = 1" gives "... from Security_VXBMC_User where
				// mIsLockedOut = 1". All twenty-seven columns are still read for each matching
				// row.
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				// With createSchema true on an empty table, Fill creates all twenty-seven columns.
				// With false, any one missing name stops Fill with an exception and the finally
				// still runs.
				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMR_OrgUnit_hasUser"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_OrgUnit_hasUser_Select(DataTable dt)
		{
			// No filter, strict schema; dt needs rHasUser and rInOU.
			Security_VXBMR_OrgUnit_hasUser_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_OrgUnit_hasUser_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Two columns, rHasUser and rInOU. rHasUser also appears in
				// Security_VXBMR_Group_hasUser, paired there with rMemberOf instead of rInOU.
				query.Append("select ");
				query.Append("rHasUser" );
				query.Append(",rInOU" );

				
				query.Append(" from Security_VXBMR_OrgUnit_hasUser");
				// Example: "rHasUser = 42" gives "select rHasUser,rInOU from
				// Security_VXBMR_OrgUnit_hasUser where rHasUser = 42".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMC_Session"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_Session_Select(DataTable dt)
		{
			// Unfiltered strict read of the eight Session columns.
			Security_VXBMC_Session_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_Session_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Eight columns: mUserId, mProvider, mProviderUserId, mCreated and mExpires, then
				// the C_ trio. mCreated and mExpires share their names with columns of the User
				// select.
				query.Append("select ");
				query.Append("mUserId" );
				query.Append(",mProvider" );
				query.Append(",mProviderUserId" );
				query.Append(",mCreated" );
				query.Append(",mExpires" );
				query.Append(",C_OID" );
				query.Append(",C_UID" );
				query.Append(",C_TSTAMP");
				
				
				query.Append(" from Security_VXBMC_Session");
				// Example: "mUserId = 10" gives "... from Security_VXBMC_Session where mUserId =
				// 10".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				// Fill converts each Oracle value to the type of the matching dt column. A column
				// created through Add takes its type from the result set.
				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMC_AuditLog"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_AuditLog_Select(DataTable dt)
		{
			// No filter and a strict schema; dt needs the eleven AuditLog columns.
			Security_VXBMC_AuditLog_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_AuditLog_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Eleven columns, starting with mLogTime and mOperation and including the two guid
				// columns mGuid1 and mGuid2.
				query.Append("select ");
				query.Append("mLogTime" );
				query.Append(",mOperation" );
				query.Append(",mAuditedObject" );
				query.Append(",mObjectName" );
				query.Append(",mGuid1" );
				query.Append(",mGuid2" );
				query.Append(",mValue" );
				query.Append(",mApplication" );
				query.Append(",C_OID" );
				query.Append(",C_UID" );
				query.Append(",C_TSTAMP");
				
				
				query.Append(" from Security_VXBMC_AuditLog");
				// No order by is built, so rows reach dt in the order the database returns them
				// unless the caller's text ends with one. Example: "mOperation = 'X' order by
				// mLogTime" is appended after where as written.
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				// The whole matching result is loaded into dt in one call; no row limit is applied
				// here.
				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMC_OrgUnitCategory"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_OrgUnitCategory_Select(DataTable dt)
		{
			// Strict read without a filter; dt needs the six columns below.
			Security_VXBMC_OrgUnitCategory_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_OrgUnitCategory_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Six columns: mName, mDescription and mAlias plus the C_ trio. This is the
				// narrowest VXBMC select in this class, tied with DataItem and Password.
				query.Append("select ");
				query.Append("mName" );
				query.Append(",mDescription" );
				query.Append(",mAlias" );
				query.Append(",C_OID" );
				query.Append(",C_UID" );
				query.Append(",C_TSTAMP");
				
				
				query.Append(" from Security_VXBMC_OrgUnitCategory");
				// Example: "mAlias = 'C1'" gives "select
				// mName,mDescription,mAlias,C_OID,C_UID,C_TSTAMP from
				// Security_VXBMC_OrgUnitCategory where mAlias = 'C1'".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMC_DataDomain"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_DataDomain_Select(DataTable dt)
		{
			// Unfiltered strict read of nine columns.
			Security_VXBMC_DataDomain_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_DataDomain_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// The list begins with mAlias rather than mName. The order only affects column
				// order when Add creates columns, because matching to an existing dt is by name.
				query.Append("select ");
				query.Append("mAlias" );
				query.Append(",mName" );
				query.Append(",mDescription" );
				query.Append(",mConceptName" );
				query.Append(",mConceptLocation" );
				query.Append(",mActive" );
				query.Append(",C_OID" );
				query.Append(",C_UID" );
				query.Append(",C_TSTAMP");
				
				
				query.Append(" from Security_VXBMC_DataDomain");
				// Example: "mActive = 1" gives "... from Security_VXBMC_DataDomain where mActive =
				// 1".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				// CloseConnection runs here whether or not Fill succeeded.
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMC_DataAccessFilter"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_DataAccessFilter_Select(DataTable dt)
		{
			// Forwards "" and false; all thirteen columns below must already be in dt.
			Security_VXBMC_DataAccessFilter_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_DataAccessFilter_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Thirteen columns. The name/body pairs mSqlFunctionName/mFunctionName and
				// mSqlFunctionBody/mFunctionBody are separate columns and must each exist in dt
				// under MissingSchemaAction.Error.
				query.Append("select ");
				query.Append("mAlias" );
				query.Append(",mName" );
				query.Append(",mFilterType" );
				query.Append(",mDescription" );
				query.Append(",mSqlFunctionName" );
				query.Append(",mFunctionName" );
				query.Append(",mSqlFunctionBody" );
				query.Append(",mFunctionBody" );
				query.Append(",mActive" );
				query.Append(",rDomain" );
				query.Append(",C_OID" );
				query.Append(",C_UID" );
				query.Append(",C_TSTAMP");
				
				
				query.Append(" from Security_VXBMC_DataAccessFilter");
				// Example: "rDomain = 3 and mActive = 1" gives "... from
				// Security_VXBMC_DataAccessFilter where rDomain = 3 and mActive = 1".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				// The body columns are read in full, the same as any other column; no column is
				// excluded or shortened here.
				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMR_DataAccessFilter_domain"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_DataAccessFilter_domain_Select(DataTable dt)
		{
			// Strict unfiltered read; dt needs rFilters and rDomain.
			Security_VXBMR_DataAccessFilter_domain_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_DataAccessFilter_domain_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Two columns. rFilters is plural, whereas the accessScheme link and
				// Security_VXBMC_DataAccessScheme use rFilter, so those tables do not match this
				// one.
				query.Append("select ");
				query.Append("rFilters" );
				query.Append(",rDomain" );

				
				query.Append(" from Security_VXBMR_DataAccessFilter_domain");
				// Example: "rDomain = 3" gives "select rFilters,rDomain from
				// Security_VXBMR_DataAccessFilter_domain where rDomain = 3".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMC_DataItem"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_DataItem_Select(DataTable dt)
		{
			// No filter and MissingSchemaAction.Error; dt needs the six DataItem columns.
			Security_VXBMC_DataItem_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_DataItem_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Six columns. mConceptName also appears in Security_VXBMC_DataDomain, while
				// mConceptId is unique to this select.
				query.Append("select ");
				query.Append("mConceptId" );
				query.Append(",mConceptName" );
				query.Append(",rDomain" );
				query.Append(",C_OID" );
				query.Append(",C_UID" );
				query.Append(",C_TSTAMP");
				
				
				query.Append(" from Security_VXBMC_DataItem");
				// Example: "mConceptId = 100" gives "select
				// mConceptId,mConceptName,rDomain,C_OID,C_UID,C_TSTAMP from
				// Security_VXBMC_DataItem where mConceptId = 100".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMR_DataItem_domain"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_DataItem_domain_Select(DataTable dt)
		{
			// Strict read without a filter; dt needs rItems and rDomain.
			Security_VXBMR_DataItem_domain_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_DataItem_domain_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Two columns. rItems also appears in the Security_VXBMR_DataAccessScheme_items
				// select, paired there with rSchemes.
				query.Append("select ");
				query.Append("rItems" );
				query.Append(",rDomain" );

				
				query.Append(" from Security_VXBMR_DataItem_domain");
				// Example: "rDomain = 8" gives "select rItems,rDomain from
				// Security_VXBMR_DataItem_domain where rDomain = 8".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMC_Password"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_Password_Select(DataTable dt)
		{
			// Unfiltered strict read of six columns.
			Security_VXBMC_Password_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_Password_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Six columns: mPassword, mExpiryDate and rUser, then the C_ trio. Every matching
				// row is read with all of them.
				query.Append("select ");
				query.Append("mPassword" );
				query.Append(",mExpiryDate" );
				query.Append(",rUser" );
				query.Append(",C_OID" );
				query.Append(",C_UID" );
				query.Append(",C_TSTAMP");
				
				
				query.Append(" from Security_VXBMC_Password");
				// Example: "rUser = 42" gives "select
				// mPassword,mExpiryDate,rUser,C_OID,C_UID,C_TSTAMP from Security_VXBMC_Password
				// where rUser = 42".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMR_User_oldPasswords"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_User_oldPasswords_Select(DataTable dt)
		{
			// No filter, strict schema; dt needs rOldPasswords and rUser.
			Security_VXBMR_User_oldPasswords_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_User_oldPasswords_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Two columns. rUser is shared with the Password select, so with createSchema true
				// one table can collect rows from both views.
				query.Append("select ");
				query.Append("rOldPasswords" );
				query.Append(",rUser" );

				
				query.Append(" from Security_VXBMR_User_oldPasswords");
				// Example: "rUser = 42" gives "select rOldPasswords,rUser from
				// Security_VXBMR_User_oldPasswords where rUser = 42".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMC_GroupInDomain"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_GroupInDomain_Select(DataTable dt)
		{
			// Strict read with no filter; dt must define the six columns below.
			Security_VXBMC_GroupInDomain_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_GroupInDomain_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Six columns. This VXBMC select carries two references, rInDomain and rGroup,
				// alongside mInheritsAccess and the C_ trio.
				query.Append("select ");
				query.Append("mInheritsAccess" );
				query.Append(",rInDomain" );
				query.Append(",rGroup" );
				query.Append(",C_OID" );
				query.Append(",C_UID" );
				query.Append(",C_TSTAMP");
				
				
				query.Append(" from Security_VXBMC_GroupInDomain");
				// Example: "rGroup = 2" gives "... from Security_VXBMC_GroupInDomain where rGroup
				// = 2".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMR_DataDomain_group"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_DataDomain_group_Select(DataTable dt)
		{
			// Unfiltered strict read; dt needs rGroup and rInDomain.
			Security_VXBMR_DataDomain_group_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_DataDomain_group_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// The order here is rGroup then rInDomain, the reverse of
				// Security_VXBMR_GroupInDomain_group. Because columns match by name, one table
				// with both names can be filled from either view.
				query.Append("select ");
				query.Append("rGroup" );
				query.Append(",rInDomain" );

				
				query.Append(" from Security_VXBMR_DataDomain_group");
				// Example: "rInDomain = 5" gives "select rGroup,rInDomain from
				// Security_VXBMR_DataDomain_group where rInDomain = 5".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMR_GroupInDomain_group"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_GroupInDomain_group_Select(DataTable dt)
		{
			// No filter and MissingSchemaAction.Error; dt needs rInDomain and rGroup.
			Security_VXBMR_GroupInDomain_group_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_GroupInDomain_group_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Same two names as the DataDomain_group select in the opposite order. When Add
				// creates the columns, rInDomain comes first.
				query.Append("select ");
				query.Append("rInDomain" );
				query.Append(",rGroup" );

				
				query.Append(" from Security_VXBMR_GroupInDomain_group");
				// Example: "rGroup = 2" gives "select rInDomain,rGroup from
				// Security_VXBMR_GroupInDomain_group where rGroup = 2".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMC_Domain"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_Domain_Select(DataTable dt)
		{
			// Strict unfiltered read of eight columns.
			Security_VXBMC_Domain_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMC_Domain_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Eight columns, including mWindowsName, which no other select here reads, and
				// mSystem, which is shared with the Role, Service and User selects.
				query.Append("select ");
				query.Append("mName" );
				query.Append(",mAlias" );
				query.Append(",mDescription" );
				query.Append(",mWindowsName" );
				query.Append(",mSystem" );
				query.Append(",C_OID" );
				query.Append(",C_UID" );
				query.Append(",C_TSTAMP");
				
				
				query.Append(" from Security_VXBMC_Domain");
				// Example: "mSystem = 1" gives "... from Security_VXBMC_Domain where mSystem = 1".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMR_Service_hasRole"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_Service_hasRole_Select(DataTable dt)
		{
			// No filter, strict schema; dt needs rHasService and rHasRole.
			Security_VXBMR_Service_hasRole_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_Service_hasRole_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Two columns. rHasRole also appears in the Role_forGroup select, so their tables
				// share that column name.
				query.Append("select ");
				query.Append("rHasService" );
				query.Append(",rHasRole" );

				
				query.Append(" from Security_VXBMR_Service_hasRole");
				// Example: "rHasRole = 6" gives "select rHasService,rHasRole from
				// Security_VXBMR_Service_hasRole where rHasRole = 6".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMR_Role_forGroup"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_Role_forGroup_Select(DataTable dt)
		{
			// Unfiltered strict read; dt needs rHasRole and rForGroup.
			Security_VXBMR_Role_forGroup_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_Role_forGroup_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Two columns, rHasRole and rForGroup. rForGroup is unique to this select.
				query.Append("select ");
				query.Append("rHasRole" );
				query.Append(",rForGroup" );

				
				query.Append(" from Security_VXBMR_Role_forGroup");
				// Example: "rForGroup = 2" gives "select rHasRole,rForGroup from
				// Security_VXBMR_Role_forGroup where rForGroup = 2".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMR_Group_hasUser"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_Group_hasUser_Select(DataTable dt)
		{
			// No filter and MissingSchemaAction.Error; dt needs rMemberOf and rHasUser.
			Security_VXBMR_Group_hasUser_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_Group_hasUser_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Two columns, rMemberOf and rHasUser. rHasUser is shared with
				// Security_VXBMR_OrgUnit_hasUser.
				query.Append("select ");
				query.Append("rMemberOf" );
				query.Append(",rHasUser" );

				
				query.Append(" from Security_VXBMR_Group_hasUser");
				// Example: "rMemberOf = 2" gives "select rMemberOf,rHasUser from
				// Security_VXBMR_Group_hasUser where rMemberOf = 2".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMR_Role_assignedToOU"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_Role_assignedToOU_Select(DataTable dt)
		{
			// Strict read without a filter; dt needs rHasAccessToRole and rAssignedToOU.
			Security_VXBMR_Role_assignedToOU_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_Role_assignedToOU_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Two columns. rAssignedToOU is also read by the OrgUnitCategory_assignedToOU
				// select.
				query.Append("select ");
				query.Append("rHasAccessToRole" );
				query.Append(",rAssignedToOU" );

				
				query.Append(" from Security_VXBMR_Role_assignedToOU");
				// Example: "rAssignedToOU = 7" gives "select rHasAccessToRole,rAssignedToOU from
				// Security_VXBMR_Role_assignedToOU where rAssignedToOU = 7".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMR_Role_inCategory"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_Role_inCategory_Select(DataTable dt)
		{
			// Unfiltered strict read; dt needs rRoles and rInCategory.
			Security_VXBMR_Role_inCategory_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_Role_inCategory_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Two columns, both named only in this select.
				query.Append("select ");
				query.Append("rRoles" );
				query.Append(",rInCategory" );

				
				query.Append(" from Security_VXBMR_Role_inCategory");
				// Example: "rInCategory = 1" gives "select rRoles,rInCategory from
				// Security_VXBMR_Role_inCategory where rInCategory = 1".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMR_OrgUnit_domains"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_OrgUnit_domains_Select(DataTable dt)
		{
			// No filter, strict schema; dt needs rOrgUnits and rDomains.
			Security_VXBMR_OrgUnit_domains_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_OrgUnit_domains_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Two columns. rOrgUnits also appears in OrgUnit_inDomain, but there it is paired
				// with rInDomain, not rDomains.
				query.Append("select ");
				query.Append("rOrgUnits" );
				query.Append(",rDomains" );

				
				query.Append(" from Security_VXBMR_OrgUnit_domains");
				// Example: "rDomains = 3" gives "select rOrgUnits,rDomains from
				// Security_VXBMR_OrgUnit_domains where rDomains = 3".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMR_DataDomain_categories"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_DataDomain_categories_Select(DataTable dt)
		{
			// Strict unfiltered read; dt needs rDomains and rCategories.
			Security_VXBMR_DataDomain_categories_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_DataDomain_categories_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Two columns. rDomains matches the OrgUnit_domains select, and rCategories
				// matches the OrgUnitCategory_assignedToOU select.
				query.Append("select ");
				query.Append("rDomains" );
				query.Append(",rCategories" );

				
				query.Append(" from Security_VXBMR_DataDomain_categories");
				// Example: "rCategories = 1" gives "select rDomains,rCategories from
				// Security_VXBMR_DataDomain_categories where rCategories = 1".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMR_DataAccessScheme_items"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_DataAccessScheme_items_Select(DataTable dt)
		{
			// No filter and MissingSchemaAction.Error; dt needs rSchemes and rItems.
			Security_VXBMR_DataAccessScheme_items_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_DataAccessScheme_items_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Two columns. rItems is shared with the DataItem_domain select, while rSchemes
				// appears only here.
				query.Append("select ");
				query.Append("rSchemes" );
				query.Append(",rItems" );

				
				query.Append(" from Security_VXBMR_DataAccessScheme_items");
				// Example: "rSchemes = 4" gives "select rSchemes,rItems from
				// Security_VXBMR_DataAccessScheme_items where rSchemes = 4".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMR_OrgUnitCategory_assignedToOU"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_OrgUnitCategory_assignedToOU_Select(DataTable dt)
		{
			// Unfiltered strict read; dt needs rCategories and rAssignedToOU.
			Security_VXBMR_OrgUnitCategory_assignedToOU_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_OrgUnitCategory_assignedToOU_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Two columns, each shared with another link select: rCategories with
				// DataDomain_categories and rAssignedToOU with Role_assignedToOU.
				query.Append("select ");
				query.Append("rCategories" );
				query.Append(",rAssignedToOU" );

				
				query.Append(" from Security_VXBMR_OrgUnitCategory_assignedToOU");
				// Example: "rAssignedToOU = 7" gives "select rCategories,rAssignedToOU from
				// Security_VXBMR_OrgUnitCategory_assignedToOU where rAssignedToOU = 7".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMR_Role_accessScheme"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_Role_accessScheme_Select(DataTable dt)
		{
			// No filter, strict schema; dt needs rRole and rAccessScheme.
			Security_VXBMR_Role_accessScheme_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_Role_accessScheme_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Here rRole comes first and rAccessScheme second, the reverse of the other
				// accessScheme link selects. This matters only for the order of columns created by
				// Add.
				query.Append("select ");
				query.Append("rRole" );
				query.Append(",rAccessScheme" );

				
				query.Append(" from Security_VXBMR_Role_accessScheme");
				// Example: "rRole = 6" gives "select rRole,rAccessScheme from
				// Security_VXBMR_Role_accessScheme where rRole = 6".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}

		#endregion



		#region "Security_VXBMR_Role_inDomain"

		
		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_Role_inDomain_Select(DataTable dt)
		{
			// Strict read without a filter; dt needs rRole and rInDomain.
			Security_VXBMR_Role_inDomain_Select(dt, "", false);
		}

		/// <summary>
		/// Fills a datatable with the values of a table or view
		/// </summary>
		public void Security_VXBMR_Role_inDomain_Select(System.Data.DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BSAssert.ArgNotNull(dt, "datatable");

				StringBuilder query;
				query = new StringBuilder();
				// Two columns. rRole matches the Role_accessScheme select, and rInDomain matches
				// the OrgUnit, GroupInDomain and domain link selects.
				query.Append("select ");
				query.Append("rRole" );
				query.Append(",rInDomain" );

				
				query.Append(" from Security_VXBMR_Role_inDomain");
				// Example: "rInDomain = 5" gives "select rRole,rInDomain from
				// Security_VXBMR_Role_inDomain where rInDomain = 5".
				if(whereClause != "")
					query.Append(" where " + whereClause);

				OracleCommand __cmd = DataObjectUtilityOracle.CreateCommand(null,null,System.Data.CommandType.Text);
				__cmd.Connection = OpenOracleConnection();
				__cmd.BindByName = true;
				__cmd.CommandText = query.ToString();

				OracleDataAdapter da = new OracleDataAdapter();
				da.SelectCommand = __cmd;

				if(createSchema)
					da.MissingSchemaAction = MissingSchemaAction.Add;
				else
					da.MissingSchemaAction = MissingSchemaAction.Error;

				// As in every method here, Fill appends to dt and throws on an unmatched column
				// unless createSchema was true.
				da.Fill(dt);

				__cmd.Dispose();
			}
			finally
			{
				// Last CloseConnection in the class; like the others, it runs on every exit from
				// the method.
				CloseConnection();
			}
		}

		#endregion


		#endregion

	}
}
