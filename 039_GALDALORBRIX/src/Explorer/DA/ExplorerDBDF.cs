/*
 * Reads rows from nine Explorer tables into DataTables the caller supplies, with one pair of
 * public methods per table. Each short overload calls the long one with an empty filter and schema
 * creation turned off. The long overload builds a fixed column list and appends the caller's
 * filter text after " where " exactly as given. It runs the statement on the connection from
 * OpenSQLConnection, enlisted in SQLTX, fills the table through a SqlDataAdapter, and always ends
 * by calling CloseConnection. No state is kept between calls beyond what the base class holds.
 */
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using GALDALOR.BRIX.Basis;
using Tracing = GALDALOR.BRIX.Explorer.DA.Tracing;

namespace GALDALOR.BRIX.Explorer.DA
{
	/// <summary>
	/// Holds no fields of its own. Every select calls OpenSQLConnection at its start and
	/// CloseConnection in its finally block, so the methods need no particular calling order.
	/// </summary>
	public class ExplorerDBDF : DataFacadeSQLBase
	{

		/// <summary>
		/// The connection string is only handed to the base class.
		/// </summary>
		public ExplorerDBDF(string connectionString): base(connectionString) {}

		/// <summary>
		/// Reads every row of Explorer_VXBMC_Profile into dt, so dt must already have each selected
		/// column, because schema creation is off.
		/// </summary>
		public void Explorer_VXBMC_Profile_Select(DataTable dt)
		{
			// Passing "" here means no filter, because the long overload appends a where clause
			// for any value other than "".
			Explorer_VXBMC_Profile_Select(dt, "", false);
		}
	
		/// <summary>
		/// whereClause becomes raw SQL text: for example "mActive = 1" gives "select ... from
		/// Explorer_VXBMC_Profile where mActive = 1". When createSchema is true, columns that dt
		/// lacks are added to it; when false, any selected column missing from dt makes Fill throw.
		/// </summary>
		public void Explorer_VXBMC_Profile_Select(DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				// The check sits inside the try, so the finally still calls CloseConnection when
				// dt is null and nothing was opened.
				BxAssert.ArgNotNull(dt, "datatable");

				StringBuilder sql = new System.Text.StringBuilder();
				// The adapter matches result columns to dt's columns by name, so the order listed
				// here need not follow dt's column order.
				sql.Append("select "                       );
				sql.Append("mName")                        ;
				sql.Append(",mVersion")                    ;
				sql.Append(",mActive")                     ;
				sql.Append(",mGroup")                      ;
				sql.Append(",mServiceId")                  ;
				sql.Append(",mHelpUrl")                    ;
				// C_OID, C_UID and C_TSTAMP end every entity select in this class; the two-column
				// link tables read below have none of them.
				sql.Append(",C_OID")                       ;
				sql.Append(",C_UID")                       ;
				sql.Append(",C_TSTAMP")                    ;
				sql.Append(" from Explorer_VXBMC_Profile");

				// Only the exact empty string skips the filter; any other text goes into the
				// statement unchanged.
				if (whereClause != "")
					sql.Append(" where " + whereClause);
        
				// The command starts without text or connection; both are set below, before the
				// adapter runs it.
				SqlCommand cm = DataObjectUtility.CreateCommand(null, null, CommandType.Text);
				cm.Connection = OpenSQLConnection();
				// SqlClient refuses to execute a command on a connection with a pending local
				// transaction unless the command carries that transaction, so the select is
				// enlisted in SQLTX. This also lets it see rows written earlier in that
				// transaction.
				cm.Transaction = SQLTX;

				cm.CommandText = sql.ToString();
				SqlDataAdapter sqlDA          = new SqlDataAdapter();
				sqlDA.SelectCommand           = cm;
		
				// Add suits an empty, untyped table. Error keeps dt's existing schema
				// authoritative and turns a mismatch into an exception.
				if (createSchema)
					sqlDA.MissingSchemaAction = MissingSchemaAction.Add;
				else
					sqlDA.MissingSchemaAction = MissingSchemaAction.Error;

				// If dt has a primary key, rows with a matching key are refreshed in place.
				// Otherwise each call appends, so filling the same table twice without clearing it
				// doubles its rows.
				sqlDA.Fill(dt);
				cm.Dispose();
			}
			finally
			{
				// Reached whether the select succeeds or throws.
				this.CloseConnection();
			}	
		}  
  
		/// <summary>
		/// Reads all Explorer_VXBMC_ResourceTool rows into dt, using dt's existing columns.
		/// </summary>
		public void Explorer_VXBMC_ResourceTool_Select(DataTable dt)
		{
			Explorer_VXBMC_ResourceTool_Select(dt, "", false);
		}
	
		public void Explorer_VXBMC_ResourceTool_Select(DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");

				StringBuilder sql = new System.Text.StringBuilder();
				sql.Append("select "                       );
				sql.Append("mName")                        ;
				sql.Append(",mIcon")                       ;
				sql.Append(",mCLRType")                    ;
				sql.Append(",mConfig")                     ;				
				sql.Append(",mOrder")                      ;
				sql.Append(",mServiceId")                  ;
				sql.Append(",mType")                       ;
				sql.Append(",mReadOnly")                   ;
				sql.Append(",mDisabledWhenOffline")        ;
				sql.Append(",mUnavailableWhenOffline")     ;
				sql.Append(",mHelpUrl")                    ;
				// rProfileTool is also a column of Explorer_VXBMR_ResourceTool_profileTool, which
				// the next pair of methods reads.
				sql.Append(",rProfileTool")                ;
				sql.Append(",C_OID")                       ;
				sql.Append(",C_UID")                       ;
				sql.Append(",C_TSTAMP")                    ;
				sql.Append(" from Explorer_VXBMC_ResourceTool");

				if (whereClause != "")
					sql.Append(" where " + whereClause);
        
				SqlCommand cm = DataObjectUtility.CreateCommand(null, null, CommandType.Text);
				cm.Connection = OpenSQLConnection();
				cm.Transaction = SQLTX;

				cm.CommandText = sql.ToString();
				SqlDataAdapter sqlDA          = new SqlDataAdapter();
				sqlDA.SelectCommand           = cm;
		
				if (createSchema)
					sqlDA.MissingSchemaAction = MissingSchemaAction.Add;
				else
					sqlDA.MissingSchemaAction = MissingSchemaAction.Error;

				sqlDA.Fill(dt);
				cm.Dispose();
			}
			finally
			{
				this.CloseConnection();
			}	
		}  

		/// <summary>
		/// Reads the link table that pairs rResourceTool with rProfileTool; dt needs only those two
		/// columns.
		/// </summary>
		public void Explorer_VXBMR_ResourceTool_profileTool_Select(DataTable dt)
		{
			Explorer_VXBMR_ResourceTool_profileTool_Select(dt, "", false);
		}
	
		public void Explorer_VXBMR_ResourceTool_profileTool_Select(DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");

				StringBuilder sql = new System.Text.StringBuilder();
				sql.Append("select "                       );
				sql.Append("rResourceTool")                ;
				sql.Append(",rProfileTool")                ;
				sql.Append(" from Explorer_VXBMR_ResourceTool_profileTool");

				if (whereClause != "")
					sql.Append(" where " + whereClause);
        
				SqlCommand cm = DataObjectUtility.CreateCommand(null, null, CommandType.Text);
				cm.Connection = OpenSQLConnection();
				cm.Transaction = SQLTX;

				cm.CommandText = sql.ToString();
				SqlDataAdapter sqlDA          = new SqlDataAdapter();
				sqlDA.SelectCommand           = cm;
		
				if (createSchema)
					sqlDA.MissingSchemaAction = MissingSchemaAction.Add;
				else
					sqlDA.MissingSchemaAction = MissingSchemaAction.Error;

				// A link table filled into a dt without a primary key gains another copy of every
				// matching row on each call.
				sqlDA.Fill(dt);
				cm.Dispose();
			}
			finally
			{
				this.CloseConnection();
			}	
		}  

		/// <summary>
		/// Reads Explorer_VXBMC_ProfileTool, whose rows carry both rProfile and
		/// rAssociatedProperty.
		/// </summary>
		public void Explorer_VXBMC_ProfileTool_Select(DataTable dt)
		{
			Explorer_VXBMC_ProfileTool_Select(dt, "", false);
		}
	
		public void Explorer_VXBMC_ProfileTool_Select(DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");

				StringBuilder sql = new System.Text.StringBuilder();
				sql.Append("select "                       );
				sql.Append("mName")                        ;
				sql.Append(",mIcon")                       ;
				sql.Append(",mCLRType")                    ;
				sql.Append(",mConfig")                     ;
				sql.Append(",mOrder")                      ;
				sql.Append(",mServiceId")                  ;
				sql.Append(",mReadOnly")                   ;
				sql.Append(",mDisabledWhenOffline")        ;
				sql.Append(",mUnavailableWhenOffline")     ;
				sql.Append(",mHelpUrl")                    ;
				// rProfile and rAssociatedProperty are also the columns of the link tables read by
				// the next two method pairs.
				sql.Append(",rProfile")                    ;
				sql.Append(",rAssociatedProperty")         ;
				sql.Append(",C_OID")                       ;
				sql.Append(",C_UID")                       ;
				sql.Append(",C_TSTAMP")                    ;
				sql.Append(" from Explorer_VXBMC_ProfileTool");

				if (whereClause != "")
					sql.Append(" where " + whereClause);
        
				SqlCommand cm = DataObjectUtility.CreateCommand(null, null, CommandType.Text);
				cm.Connection = OpenSQLConnection();
				cm.Transaction = SQLTX;

				cm.CommandText = sql.ToString();
				SqlDataAdapter sqlDA          = new SqlDataAdapter();
				sqlDA.SelectCommand           = cm;
		
				if (createSchema)
					sqlDA.MissingSchemaAction = MissingSchemaAction.Add;
				else
					sqlDA.MissingSchemaAction = MissingSchemaAction.Error;

				sqlDA.Fill(dt);
				cm.Dispose();
			}
			finally
			{
				this.CloseConnection();
			}	
		}  

		/// <summary>
		/// Reads link rows pairing rProfileTool with rProfile.
		/// </summary>
		public void Explorer_VXBMR_ProfileTool_profile_Select(DataTable dt)
		{
			Explorer_VXBMR_ProfileTool_profile_Select(dt, "", false);
		}
	
		public void Explorer_VXBMR_ProfileTool_profile_Select(DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");

				StringBuilder sql = new System.Text.StringBuilder();
				sql.Append("select "                       );
				sql.Append("rProfileTool")                 ;
				sql.Append(",rProfile")                    ;
				sql.Append(" from Explorer_VXBMR_ProfileTool_profile");

				if (whereClause != "")
					sql.Append(" where " + whereClause);
        
				SqlCommand cm = DataObjectUtility.CreateCommand(null, null, CommandType.Text);
				cm.Connection = OpenSQLConnection();
				cm.Transaction = SQLTX;

				cm.CommandText = sql.ToString();
				SqlDataAdapter sqlDA          = new SqlDataAdapter();
				sqlDA.SelectCommand           = cm;
		
				if (createSchema)
					sqlDA.MissingSchemaAction = MissingSchemaAction.Add;
				else
					sqlDA.MissingSchemaAction = MissingSchemaAction.Error;

				sqlDA.Fill(dt);
				cm.Dispose();
			}
			finally
			{
				this.CloseConnection();
			}	
		}  

		/// <summary>
		/// Reads link rows pairing rProfileTool with rAssociatedProperty.
		/// </summary>
		public void Explorer_VXBMR_ProfileTool_associatedProperty_Select(DataTable dt)
		{
			Explorer_VXBMR_ProfileTool_associatedProperty_Select(dt, "", false);
		}
	
		public void Explorer_VXBMR_ProfileTool_associatedProperty_Select(DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");

				StringBuilder sql = new System.Text.StringBuilder();
				sql.Append("select "                       );
				sql.Append("rProfileTool")                 ;
				sql.Append(",rAssociatedProperty")         ;
				sql.Append(" from Explorer_VXBMR_ProfileTool_associatedProperty");

				if (whereClause != "")
					sql.Append(" where " + whereClause);
        
				SqlCommand cm = DataObjectUtility.CreateCommand(null, null, CommandType.Text);
				cm.Connection = OpenSQLConnection();
				cm.Transaction = SQLTX;

				cm.CommandText = sql.ToString();
				SqlDataAdapter sqlDA          = new SqlDataAdapter();
				sqlDA.SelectCommand           = cm;
		
				if (createSchema)
					sqlDA.MissingSchemaAction = MissingSchemaAction.Add;
				else
					sqlDA.MissingSchemaAction = MissingSchemaAction.Error;

				sqlDA.Fill(dt);
				cm.Dispose();
			}
			finally
			{
				this.CloseConnection();
			}	
		}  

		/// <summary>
		/// Reads Explorer_VXBMC_Property rows, including mHistoryLength, the searcher columns and
		/// rProfile.
		/// </summary>
		public void Explorer_VXBMC_Property_Select(DataTable dt)
		{
			Explorer_VXBMC_Property_Select(dt, "", false);
		}
	
		public void Explorer_VXBMC_Property_Select(DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");

				StringBuilder sql = new System.Text.StringBuilder();
				sql.Append("select "                       );
				sql.Append("mKey")                         ;
				sql.Append(",mType")                       ;
				sql.Append(",mHistoryLength")              ;
				sql.Append(",mSearcherCLRType")            ;
				sql.Append(",mSearcherConfig")             ;
				sql.Append(",rProfile")                    ;
				sql.Append(",C_OID")                       ;
				sql.Append(",C_UID")                       ;
				sql.Append(",C_TSTAMP")                    ;
				sql.Append(" from Explorer_VXBMC_Property");

				if (whereClause != "")
					sql.Append(" where " + whereClause);
        
				SqlCommand cm = DataObjectUtility.CreateCommand(null, null, CommandType.Text);
				cm.Connection = OpenSQLConnection();
				cm.Transaction = SQLTX;

				cm.CommandText = sql.ToString();
				SqlDataAdapter sqlDA          = new SqlDataAdapter();
				sqlDA.SelectCommand           = cm;
		
				if (createSchema)
					sqlDA.MissingSchemaAction = MissingSchemaAction.Add;
				else
					sqlDA.MissingSchemaAction = MissingSchemaAction.Error;

				sqlDA.Fill(dt);
				cm.Dispose();
			}
			finally
			{
				this.CloseConnection();
			}	
		}  

		/// <summary>
		/// Reads link rows pairing rProperty with rProfile.
		/// </summary>
		public void Explorer_VXBMR_Property_profile_Select(DataTable dt)
		{
			Explorer_VXBMR_Property_profile_Select(dt, "", false);
		}
	
		public void Explorer_VXBMR_Property_profile_Select(DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");

				StringBuilder sql = new System.Text.StringBuilder();
				sql.Append("select "                       );
				sql.Append("rProperty")                    ;
				sql.Append(",rProfile")                    ;
				sql.Append(" from Explorer_VXBMR_Property_profile");

				if (whereClause != "")
					sql.Append(" where " + whereClause);
        
				SqlCommand cm = DataObjectUtility.CreateCommand(null, null, CommandType.Text);
				cm.Connection = OpenSQLConnection();
				cm.Transaction = SQLTX;

				cm.CommandText = sql.ToString();
				SqlDataAdapter sqlDA          = new SqlDataAdapter();
				sqlDA.SelectCommand           = cm;
		
				if (createSchema)
					sqlDA.MissingSchemaAction = MissingSchemaAction.Add;
				else
					sqlDA.MissingSchemaAction = MissingSchemaAction.Error;

				sqlDA.Fill(dt);
				cm.Dispose();
			}
			finally
			{
				this.CloseConnection();
			}	
		}  

		/// <summary>
		/// Reads link rows that hold an rParent and an rChild column instead of two table-named
		/// references.
		/// </summary>
		public void Explorer_VXBMR_ProfileTool_child_Select(DataTable dt)
		{
			Explorer_VXBMR_ProfileTool_child_Select(dt, "", false);
		}
	
		public void Explorer_VXBMR_ProfileTool_child_Select(DataTable dt, string whereClause, bool createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");

				StringBuilder sql = new System.Text.StringBuilder();
				sql.Append("select "                       );
				sql.Append("rParent")                      ;
				sql.Append(",rChild")                      ;
				sql.Append(" from Explorer_VXBMR_ProfileTool_child");

				if (whereClause != "")
					sql.Append(" where " + whereClause);
        
				SqlCommand cm = DataObjectUtility.CreateCommand(null, null, CommandType.Text);
				cm.Connection = OpenSQLConnection();
				cm.Transaction = SQLTX;

				cm.CommandText = sql.ToString();
				SqlDataAdapter sqlDA          = new SqlDataAdapter();
				sqlDA.SelectCommand           = cm;
		
				if (createSchema)
					sqlDA.MissingSchemaAction = MissingSchemaAction.Add;
				else
					sqlDA.MissingSchemaAction = MissingSchemaAction.Error;

				sqlDA.Fill(dt);
				cm.Dispose();
			}
			finally
			{
				this.CloseConnection();
			}	
		}  

		/// <summary>
		/// Has the FillErrorEventHandler signature and always throws. If attached to an adapter's
		/// FillError event, any row error during Fill therefore ends the fill with this exception.
		/// </summary>
		public void MDAFillErrorHandler(object o, FillErrorEventArgs e)
		{
			throw new System.Exception("...debugging MDAFillErrorHandler...");
		}
	}
}
