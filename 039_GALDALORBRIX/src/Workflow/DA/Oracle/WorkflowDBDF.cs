/*
 * Reads rows from a fixed set of WF_ Oracle sources into DataTables that the caller supplies. Each
 * source has two methods. The one-argument form calls the three-argument form with an empty filter
 * and schema creation off. The three-argument form builds a fixed select list, may append the
 * caller's condition after "where", and runs the query through an OracleDataAdapter on a
 * connection from OpenOracleConnection. It fills the table and always ends in a finally block that
 * calls CloseConnection. The class declares no fields, so no method here relies on an earlier
 * call.
 */
using System;
using GALDALOR.BRIX.Basis;
using System.Data;
using Oracle.DataAccess.Client;
using System.Text;

namespace GALDALOR.BRIX.Workflow.DA.Oracle
{
	/// <summary>
	/// All connection handling goes through the base-class calls OpenOracleConnection and
	/// CloseConnection. Every public method is one self-contained read into the given table.
	/// </summary>
	public class WorkflowDBDF : DataFacadeOracleBase
	{
		/// <summary>
		/// Only forwards the connection string to the base class; this class does nothing else when
		/// it is constructed.
		/// </summary>
		public WorkflowDBDF (string connectionString)
			: base (connectionString)
		{
		}
		/// <summary>
		/// Reads every row of WF_VBC_Activity into dt with no filter and schema creation off. So dt
		/// must already define every selected column, or Fill throws.
		/// </summary>
		public void WF_VBC_Activity_Select(DataTable dt)
		{
			WF_VBC_Activity_Select(dt, "", false);
		}

		/// <summary>
		/// Builds "select mAlias,...,C_TSTAMP from WF_VBC_Activity" with 42 columns and fills dt
		/// from it. whereClause is raw Oracle condition text placed after " where ". For example,
		/// "C_OID = 42" yields "... from WF_VBC_Activity where C_OID = 42". createSchema picks
		/// whether Fill may add columns that dt lacks.
		/// </summary>
		public void WF_VBC_Activity_Select(DataTable dt, String whereClause, Boolean createSchema)
		{
			try
			{
				// The check is inside try, so a null dt still reaches the finally and
				// CloseConnection, even though no connection was requested in this call.
				BxAssert.ArgNotNull(dt, "datatable");				
				StringBuilder sb = new StringBuilder();
				// The first column has no leading comma and each later one starts with one. Adding
				// or removing a column must keep that pattern, or the generated SQL no longer
				// parses.
				sb.Append("select ");
				sb.Append("mAlias");
				sb.Append(",mName");
				sb.Append(",mComment");
				sb.Append(",mLongName");
				sb.Append(",mStatus");
				sb.Append(",mIcon");
				sb.Append(",mOrder");
				sb.Append(",mIsMandatory");
				sb.Append(",mEnforceExclExec");
				sb.Append(",mCanReExecute");
				sb.Append(",mCanAutoComplete");
				sb.Append(",mCanHaveWorkItem");
				sb.Append(",mCLRType");
				sb.Append(",mConfig");
				sb.Append(",mHelpCLRType");
				sb.Append(",mWebTool");
				sb.Append(",mWebConfig");
				sb.Append(",mWebHelpTool");
				sb.Append(",mPreConditionCLRType");
				sb.Append(",mPreConditionConfig");
				sb.Append(",mPostConditionCLRType");
				sb.Append(",mPostConditionConfig");
				sb.Append(",mInTransitionType");
				sb.Append(",mOutTransitionType");
				sb.Append(",mOutTransitionRule");
				sb.Append(",mExecuteAccessServiceId");
				sb.Append(",mRootOID");
				sb.Append(",mOfflineId");
				sb.Append(",mExecutionState");
				sb.Append(",mResponsibleName");
				sb.Append(",mResponsibleUnitName");
				sb.Append(",mResponsibleUnitId");
				sb.Append(",mResponsibleId");
				sb.Append(",mDueDate");
				sb.Append(",mLastCompletedTime");
				sb.Append(",mUnavNoAccess");
				sb.Append(",mUnavOffline");
				sb.Append(",rProjectInfo");
				sb.Append(",rDefaultRole");
				sb.Append(",C_OID");
				sb.Append(",C_UID");
				sb.Append(",C_TSTAMP");
				// The leading space keeps the last column name from running into "from".
				sb.Append(" from WF_VBC_Activity");

				// Only the exact empty string skips the where part and reads all rows. Text made
				// only of spaces still gets " where " added before it.
				if (whereClause != "")
					sb.Append(" where " + whereClause);

				// Both leading arguments are null; the connection and command text are set on the
				// next two lines instead.
				OracleCommand selectCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.Text);
				// Data adapters close only connections they opened themselves. If the connection
				// comes back already open, Fill leaves it open, and closing falls to
				// CloseConnection in finally.
				selectCommand.Connection = OpenOracleConnection();
				selectCommand.CommandText = sb.ToString();
				OracleDataAdapter adapter = new OracleDataAdapter();
				adapter.SelectCommand = selectCommand;

				// Add lets Fill create any returned column that dt lacks, so an empty table can be
				// filled from scratch. Error makes Fill throw InvalidOperationException when a
				// returned column is missing, which holds a prepared table to its schema.
				if (createSchema)
					adapter.MissingSchemaAction = MissingSchemaAction.Add;
				else
					adapter.MissingSchemaAction = MissingSchemaAction.Error;

				// Fill adds to the rows already in dt rather than clearing them. If dt has a
				// primary key, a returned row with a matching key overwrites the existing row.
				// Without a key, calling twice gives duplicate rows.
				adapter.Fill(dt);

				selectCommand.Dispose();
			}
			finally
			{
				// Runs after success and after an exception from the check, the command setup or
				// Fill alike, so every call ends with CloseConnection.
				CloseConnection();
			}
		}
		/// <summary>
		/// Same defaults as the other one-argument forms: the whole source is read, and dt must
		/// already hold both columns.
		/// </summary>
		public void WF_VBR_ProjectInfo_activity_Select(DataTable dt)
		{
			WF_VBR_ProjectInfo_activity_Select(dt, "", false);
		}

		/// <summary>
		/// Selects only rActivity and rProjectInfo from WF_VBR_ProjectInfo_activity. Two-column
		/// sources like this one don't select C_OID, C_UID or C_TSTAMP. Any extra columns in dt get
		/// their default value in the filled rows.
		/// </summary>
		public void WF_VBR_ProjectInfo_activity_Select(DataTable dt, String whereClause, Boolean createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");				
				StringBuilder sb = new StringBuilder();
				sb.Append("select ");
				sb.Append("rActivity");
				sb.Append(",rProjectInfo");
				sb.Append(" from WF_VBR_ProjectInfo_activity");

				if (whereClause != "")
					sb.Append(" where " + whereClause);

				OracleCommand selectCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.Text);
				selectCommand.Connection = OpenOracleConnection();
				selectCommand.CommandText = sb.ToString();
				OracleDataAdapter adapter = new OracleDataAdapter();
				adapter.SelectCommand = selectCommand;

				if (createSchema)
					adapter.MissingSchemaAction = MissingSchemaAction.Add;
				else
					adapter.MissingSchemaAction = MissingSchemaAction.Error;

				adapter.Fill(dt);

				selectCommand.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}
		/// <summary>
		/// Unfiltered read of WF_VBR_Role_activity into a table that already has rActivity and
		/// rDefaultRole.
		/// </summary>
		public void WF_VBR_Role_activity_Select(DataTable dt)
		{
			WF_VBR_Role_activity_Select(dt, "", false);
		}

		/// <summary>
		/// Reads the column pair rActivity and rDefaultRole. rDefaultRole is also in the
		/// WF_VBC_Activity select list, so a DataTable used for both reads shares that column name.
		/// </summary>
		public void WF_VBR_Role_activity_Select(DataTable dt, String whereClause, Boolean createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");				
				StringBuilder sb = new StringBuilder();
				sb.Append("select ");
				sb.Append("rActivity");
				sb.Append(",rDefaultRole");
				sb.Append(" from WF_VBR_Role_activity");

				if (whereClause != "")
					sb.Append(" where " + whereClause);

				OracleCommand selectCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.Text);
				selectCommand.Connection = OpenOracleConnection();
				selectCommand.CommandText = sb.ToString();
				OracleDataAdapter adapter = new OracleDataAdapter();
				adapter.SelectCommand = selectCommand;

				if (createSchema)
					adapter.MissingSchemaAction = MissingSchemaAction.Add;
				else
					adapter.MissingSchemaAction = MissingSchemaAction.Error;

				adapter.Fill(dt);

				selectCommand.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}
		/// <summary>
		/// Unfiltered read of WF_VBA_Flow; dt must already carry all eleven selected columns.
		/// </summary>
		public void WF_VBA_Flow_Select(DataTable dt)
		{
			WF_VBA_Flow_Select(dt, "", false);
		}

		/// <summary>
		/// Selects eleven columns from WF_VBA_Flow, ending with rPredecessor, rSuccessor and the
		/// C_OID, C_UID, C_TSTAMP trio. The column is named mDefaultSucessor exactly as written
		/// here. A table prepared for Error mode must use that same spelling, or Fill throws.
		/// </summary>
		public void WF_VBA_Flow_Select(DataTable dt, String whereClause, Boolean createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");				
				StringBuilder sb = new StringBuilder();
				sb.Append("select ");
				sb.Append("mDescription");
				sb.Append(",mDependencyType");
				sb.Append(",mDefaultSucessor");
				sb.Append(",mSuccessorCanStart");
				sb.Append(",mSuccessorCanFinish");
				sb.Append(",mLastChangedTime");
				sb.Append(",rPredecessor");
				sb.Append(",rSuccessor");
				sb.Append(",C_OID");
				sb.Append(",C_UID");
				sb.Append(",C_TSTAMP");
				sb.Append(" from WF_VBA_Flow");

				if (whereClause != "")
					sb.Append(" where " + whereClause);

				OracleCommand selectCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.Text);
				selectCommand.Connection = OpenOracleConnection();
				selectCommand.CommandText = sb.ToString();
				OracleDataAdapter adapter = new OracleDataAdapter();
				adapter.SelectCommand = selectCommand;

				if (createSchema)
					adapter.MissingSchemaAction = MissingSchemaAction.Add;
				else
					adapter.MissingSchemaAction = MissingSchemaAction.Error;

				adapter.Fill(dt);

				selectCommand.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}
		/// <summary>
		/// Delegates with "" and false, so no where part is built and dt's columns are not
		/// extended.
		/// </summary>
		public void WF_VBC_DataItem_Select(DataTable dt)
		{
			WF_VBC_DataItem_Select(dt, "", false);
		}

		/// <summary>
		/// Selects thirteen columns from WF_VBC_DataItem. For example, WF_VBC_DataItem_Select(dt,
		/// "rActivity = 7", true) sends "select mName,...,C_TSTAMP from WF_VBC_DataItem where
		/// rActivity = 7" and can fill an empty dt, creating all thirteen columns.
		/// </summary>
		public void WF_VBC_DataItem_Select(DataTable dt, String whereClause, Boolean createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");				
				StringBuilder sb = new StringBuilder();
				sb.Append("select ");
				sb.Append("mName");
				sb.Append(",mDescription");
				sb.Append(",mUsageType");
				sb.Append(",mVisibleToChildren");
				sb.Append(",mRequiredIn");
				sb.Append(",mRequiredOut");
				sb.Append(",mType");
				sb.Append(",mValue");
				sb.Append(",mDisplayValue");
				sb.Append(",rActivity");
				sb.Append(",C_OID");
				sb.Append(",C_UID");
				sb.Append(",C_TSTAMP");
				sb.Append(" from WF_VBC_DataItem");

				if (whereClause != "")
					sb.Append(" where " + whereClause);

				OracleCommand selectCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.Text);
				selectCommand.Connection = OpenOracleConnection();
				selectCommand.CommandText = sb.ToString();
				OracleDataAdapter adapter = new OracleDataAdapter();
				adapter.SelectCommand = selectCommand;

				if (createSchema)
					adapter.MissingSchemaAction = MissingSchemaAction.Add;
				else
					adapter.MissingSchemaAction = MissingSchemaAction.Error;

				adapter.Fill(dt);

				selectCommand.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}
		/// <summary>
		/// Unfiltered read of WF_VBR_DataItem_activity into a table that already defines rDataItem
		/// and rActivity.
		/// </summary>
		public void WF_VBR_DataItem_activity_Select(DataTable dt)
		{
			WF_VBR_DataItem_activity_Select(dt, "", false);
		}

		/// <summary>
		/// Reads the pair rDataItem and rActivity. A condition passed in whereClause can use only
		/// these two names, plus whatever else the source has, not the columns of WF_VBC_DataItem.
		/// </summary>
		public void WF_VBR_DataItem_activity_Select(DataTable dt, String whereClause, Boolean createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");				
				StringBuilder sb = new StringBuilder();
				sb.Append("select ");
				sb.Append("rDataItem");
				sb.Append(",rActivity");
				sb.Append(" from WF_VBR_DataItem_activity");

				if (whereClause != "")
					sb.Append(" where " + whereClause);

				OracleCommand selectCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.Text);
				selectCommand.Connection = OpenOracleConnection();
				selectCommand.CommandText = sb.ToString();
				OracleDataAdapter adapter = new OracleDataAdapter();
				adapter.SelectCommand = selectCommand;

				if (createSchema)
					adapter.MissingSchemaAction = MissingSchemaAction.Add;
				else
					adapter.MissingSchemaAction = MissingSchemaAction.Error;

				adapter.Fill(dt);

				selectCommand.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}
		/// <summary>
		/// Reads all of WF_VBC_AuditLogEntry. Calling it again on the same dt appends another copy
		/// of the rows unless dt has a primary key.
		/// </summary>
		public void WF_VBC_AuditLogEntry_Select(DataTable dt)
		{
			WF_VBC_AuditLogEntry_Select(dt, "", false);
		}

		/// <summary>
		/// Selects thirteen columns from WF_VBC_AuditLogEntry, from mDBRegistrationDate through
		/// rRoot and rActivity to the C_ trio. The order of Append calls sets the order of the
		/// select list, not the order of the columns already in dt.
		/// </summary>
		public void WF_VBC_AuditLogEntry_Select(DataTable dt, String whereClause, Boolean createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");				
				StringBuilder sb = new StringBuilder();
				sb.Append("select ");
				sb.Append("mDBRegistrationDate");
				sb.Append(",mActivityAlias");
				sb.Append(",mActivityName");
				sb.Append(",mLoggedByName");
				sb.Append(",mLoggedById");
				sb.Append(",mOperation");
				sb.Append(",mExecutionState");
				sb.Append(",mDescription");
				sb.Append(",rRoot");
				sb.Append(",rActivity");
				sb.Append(",C_OID");
				sb.Append(",C_UID");
				sb.Append(",C_TSTAMP");
				sb.Append(" from WF_VBC_AuditLogEntry");

				if (whereClause != "")
					sb.Append(" where " + whereClause);

				OracleCommand selectCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.Text);
				selectCommand.Connection = OpenOracleConnection();
				selectCommand.CommandText = sb.ToString();
				OracleDataAdapter adapter = new OracleDataAdapter();
				adapter.SelectCommand = selectCommand;

				if (createSchema)
					adapter.MissingSchemaAction = MissingSchemaAction.Add;
				else
					adapter.MissingSchemaAction = MissingSchemaAction.Error;

				adapter.Fill(dt);

				selectCommand.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}
		/// <summary>
		/// Unfiltered read of WF_VBR_RootTarget_event with schema creation off.
		/// </summary>
		public void WF_VBR_RootTarget_event_Select(DataTable dt)
		{
			WF_VBR_RootTarget_event_Select(dt, "", false);
		}

		/// <summary>
		/// Reads only rEvent and rRoot. With createSchema true and an empty dt, the table ends up
		/// with exactly these two columns.
		/// </summary>
		public void WF_VBR_RootTarget_event_Select(DataTable dt, String whereClause, Boolean createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");				
				StringBuilder sb = new StringBuilder();
				sb.Append("select ");
				sb.Append("rEvent");
				sb.Append(",rRoot");
				sb.Append(" from WF_VBR_RootTarget_event");

				if (whereClause != "")
					sb.Append(" where " + whereClause);

				OracleCommand selectCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.Text);
				selectCommand.Connection = OpenOracleConnection();
				selectCommand.CommandText = sb.ToString();
				OracleDataAdapter adapter = new OracleDataAdapter();
				adapter.SelectCommand = selectCommand;

				if (createSchema)
					adapter.MissingSchemaAction = MissingSchemaAction.Add;
				else
					adapter.MissingSchemaAction = MissingSchemaAction.Error;

				adapter.Fill(dt);

				selectCommand.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}
		/// <summary>
		/// Delegates with an empty filter, so every row of WF_VBR_AuditLogEntry_activity is read
		/// into dt.
		/// </summary>
		public void WF_VBR_AuditLogEntry_activity_Select(DataTable dt)
		{
			WF_VBR_AuditLogEntry_activity_Select(dt, "", false);
		}

		/// <summary>
		/// Selects rActivityEvent and rActivity. The first name differs from the rEvent column read
		/// from WF_VBR_RootTarget_event, so tables prepared for these two reads are not
		/// interchangeable.
		/// </summary>
		public void WF_VBR_AuditLogEntry_activity_Select(DataTable dt, String whereClause, Boolean createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");				
				StringBuilder sb = new StringBuilder();
				sb.Append("select ");
				sb.Append("rActivityEvent");
				sb.Append(",rActivity");
				sb.Append(" from WF_VBR_AuditLogEntry_activity");

				if (whereClause != "")
					sb.Append(" where " + whereClause);

				OracleCommand selectCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.Text);
				selectCommand.Connection = OpenOracleConnection();
				selectCommand.CommandText = sb.ToString();
				OracleDataAdapter adapter = new OracleDataAdapter();
				adapter.SelectCommand = selectCommand;

				if (createSchema)
					adapter.MissingSchemaAction = MissingSchemaAction.Add;
				else
					adapter.MissingSchemaAction = MissingSchemaAction.Error;

				adapter.Fill(dt);

				selectCommand.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}
		/// <summary>
		/// Unfiltered read of WF_VBC_WorkList; dt needs all five selected columns in advance.
		/// </summary>
		public void WF_VBC_WorkList_Select(DataTable dt)
		{
			WF_VBC_WorkList_Select(dt, "", false);
		}

		/// <summary>
		/// The smallest select that includes the C_ trio: mResponsibleName, mResponsibleId, C_OID,
		/// C_UID and C_TSTAMP. With createSchema false, a table built for a wider read still works,
		/// and its extra columns take their defaults.
		/// </summary>
		public void WF_VBC_WorkList_Select(DataTable dt, String whereClause, Boolean createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");				
				StringBuilder sb = new StringBuilder();
				sb.Append("select ");
				sb.Append("mResponsibleName");
				sb.Append(",mResponsibleId");
				sb.Append(",C_OID");
				sb.Append(",C_UID");
				sb.Append(",C_TSTAMP");
				sb.Append(" from WF_VBC_WorkList");

				if (whereClause != "")
					sb.Append(" where " + whereClause);

				OracleCommand selectCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.Text);
				selectCommand.Connection = OpenOracleConnection();
				selectCommand.CommandText = sb.ToString();
				OracleDataAdapter adapter = new OracleDataAdapter();
				adapter.SelectCommand = selectCommand;

				if (createSchema)
					adapter.MissingSchemaAction = MissingSchemaAction.Add;
				else
					adapter.MissingSchemaAction = MissingSchemaAction.Error;

				adapter.Fill(dt);

				selectCommand.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}
		/// <summary>
		/// Reads every WF_VBA_WorkItem row with the schema fixed by dt.
		/// </summary>
		public void WF_VBA_WorkItem_Select(DataTable dt)
		{
			WF_VBA_WorkItem_Select(dt, "", false);
		}

		/// <summary>
		/// Selects six columns: mDescription, rWorkList, rActivity and the C_ trio. A filter such
		/// as "rWorkList = 3" becomes "... from WF_VBA_WorkItem where rWorkList = 3".
		/// </summary>
		public void WF_VBA_WorkItem_Select(DataTable dt, String whereClause, Boolean createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");				
				StringBuilder sb = new StringBuilder();
				sb.Append("select ");
				sb.Append("mDescription");
				sb.Append(",rWorkList");
				sb.Append(",rActivity");
				sb.Append(",C_OID");
				sb.Append(",C_UID");
				sb.Append(",C_TSTAMP");
				sb.Append(" from WF_VBA_WorkItem");

				if (whereClause != "")
					sb.Append(" where " + whereClause);

				OracleCommand selectCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.Text);
				selectCommand.Connection = OpenOracleConnection();
				selectCommand.CommandText = sb.ToString();
				OracleDataAdapter adapter = new OracleDataAdapter();
				adapter.SelectCommand = selectCommand;

				if (createSchema)
					adapter.MissingSchemaAction = MissingSchemaAction.Add;
				else
					adapter.MissingSchemaAction = MissingSchemaAction.Error;

				adapter.Fill(dt);

				selectCommand.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}
		/// <summary>
		/// Unfiltered read of WF_VBC_ResourceTool into a table that must already have all thirteen
		/// columns.
		/// </summary>
		public void WF_VBC_ResourceTool_Select(DataTable dt)
		{
			WF_VBC_ResourceTool_Select(dt, "", false);
		}

		/// <summary>
		/// Selects thirteen columns from WF_VBC_ResourceTool, mName through mReadOnly, then
		/// rActivity and the C_ trio. Renaming one here without changing a prepared dt makes Error
		/// mode throw on the next Fill.
		/// </summary>
		public void WF_VBC_ResourceTool_Select(DataTable dt, String whereClause, Boolean createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");				
				StringBuilder sb = new StringBuilder();
				sb.Append("select ");
				sb.Append("mName");
				sb.Append(",mDescription");
				sb.Append(",mIcon");
				sb.Append(",mOrder");
				sb.Append(",mInheritable");
				sb.Append(",mType");
				sb.Append(",mCLRType");
				sb.Append(",mConfig");
				sb.Append(",mReadOnly");
				sb.Append(",rActivity");
				sb.Append(",C_OID");
				sb.Append(",C_UID");
				sb.Append(",C_TSTAMP");
				sb.Append(" from WF_VBC_ResourceTool");

				if (whereClause != "")
					sb.Append(" where " + whereClause);

				OracleCommand selectCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.Text);
				selectCommand.Connection = OpenOracleConnection();
				selectCommand.CommandText = sb.ToString();
				OracleDataAdapter adapter = new OracleDataAdapter();
				adapter.SelectCommand = selectCommand;

				if (createSchema)
					adapter.MissingSchemaAction = MissingSchemaAction.Add;
				else
					adapter.MissingSchemaAction = MissingSchemaAction.Error;

				adapter.Fill(dt);

				selectCommand.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}
		/// <summary>
		/// Delegates with "" and false: all rows, with no columns added to dt.
		/// </summary>
		public void WF_VBR_ResourceTool_activity_Select(DataTable dt)
		{
			WF_VBR_ResourceTool_activity_Select(dt, "", false);
		}

		/// <summary>
		/// Reads the pair rResourceTool and rActivity from WF_VBR_ResourceTool_activity. No C_
		/// columns are selected, so a key on C_OID can't be used to merge these rows.
		/// </summary>
		public void WF_VBR_ResourceTool_activity_Select(DataTable dt, String whereClause, Boolean createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");				
				StringBuilder sb = new StringBuilder();
				sb.Append("select ");
				sb.Append("rResourceTool");
				sb.Append(",rActivity");
				sb.Append(" from WF_VBR_ResourceTool_activity");

				if (whereClause != "")
					sb.Append(" where " + whereClause);

				OracleCommand selectCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.Text);
				selectCommand.Connection = OpenOracleConnection();
				selectCommand.CommandText = sb.ToString();
				OracleDataAdapter adapter = new OracleDataAdapter();
				adapter.SelectCommand = selectCommand;

				if (createSchema)
					adapter.MissingSchemaAction = MissingSchemaAction.Add;
				else
					adapter.MissingSchemaAction = MissingSchemaAction.Error;

				adapter.Fill(dt);

				selectCommand.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}
		/// <summary>
		/// Unfiltered read of WF_VBC_ProjectInfo; dt must already define all forty-four selected
		/// columns or Fill throws.
		/// </summary>
		public void WF_VBC_ProjectInfo_Select(DataTable dt)
		{
			WF_VBC_ProjectInfo_Select(dt, "", false);
		}

		/// <summary>
		/// The widest select in this class: forty-four columns, from mId through mSentFromName,
		/// then the C_ trio. Every added Append must begin with a comma and name a real column of
		/// WF_VBC_ProjectInfo, or Oracle rejects the statement.
		/// </summary>
		public void WF_VBC_ProjectInfo_Select(DataTable dt, String whereClause, Boolean createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");				
				StringBuilder sb = new StringBuilder();
				sb.Append("select ");
				sb.Append("mId");
				sb.Append(",mName");
				sb.Append(",mResponsibleId");
				sb.Append(",mResponsibleName");
				sb.Append(",mResponsibleUnitId");
				sb.Append(",mResponsibleUnitName");
				sb.Append(",mExecutionState");
				sb.Append(",mRootActivityOID");
				sb.Append(",mTargetName");
				sb.Append(",mTargetId");
				sb.Append(",mTargetOID");
				sb.Append(",mExternalOID");
				sb.Append(",mOrderId");
				sb.Append(",mCustomerName");
				sb.Append(",mCustomerId");
				sb.Append(",mLocation");
				sb.Append(",mDescription");
				sb.Append(",mNote");
				sb.Append(",mStatus");
				sb.Append(",mTemplateServiceId");
				sb.Append(",mBehaviourCLRType");
				sb.Append(",mClientBehaviourCLRType");
				sb.Append(",mViewerCLRType");
				sb.Append(",mViewerConfig");
				sb.Append(",mTemplateName");
				sb.Append(",mTemplateVersion");
				sb.Append(",mTemplateActive");
				sb.Append(",mTemplateCategory");
				sb.Append(",mIcon");
				sb.Append(",mOfflineIcon");
				sb.Append(",mIsTemplate");
				sb.Append(",mOfflineId");
				sb.Append(",mCreatedDate");
				sb.Append(",mStartDate");
				sb.Append(",mCompletionDate");
				sb.Append(",mVerificationDate");
				sb.Append(",mOnHold");
				sb.Append(",mOnHoldNote");
				sb.Append(",mSentDate");
				sb.Append(",mSentFromId");
				sb.Append(",mSentFromName");
				sb.Append(",C_OID");
				sb.Append(",C_UID");
				sb.Append(",C_TSTAMP");
				sb.Append(" from WF_VBC_ProjectInfo");

				if (whereClause != "")
					sb.Append(" where " + whereClause);

				OracleCommand selectCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.Text);
				selectCommand.Connection = OpenOracleConnection();
				selectCommand.CommandText = sb.ToString();
				OracleDataAdapter adapter = new OracleDataAdapter();
				adapter.SelectCommand = selectCommand;

				if (createSchema)
					adapter.MissingSchemaAction = MissingSchemaAction.Add;
				else
					adapter.MissingSchemaAction = MissingSchemaAction.Error;

				adapter.Fill(dt);

				selectCommand.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}
		/// <summary>
		/// Reads all of WF_VBC_Role with schema creation off.
		/// </summary>
		public void WF_VBC_Role_Select(DataTable dt)
		{
			WF_VBC_Role_Select(dt, "", false);
		}

		/// <summary>
		/// Selects nine columns from WF_VBC_Role, including rProjectInfo and the C_ trio. With a
		/// primary key on C_OID in dt, a repeated call refreshes the existing rows instead of
		/// adding new ones.
		/// </summary>
		public void WF_VBC_Role_Select(DataTable dt, String whereClause, Boolean createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");				
				StringBuilder sb = new StringBuilder();
				sb.Append("select ");
				sb.Append("mName");
				sb.Append(",mDescription");
				sb.Append(",mResponsibleName");
				sb.Append(",mResponsibleId");
				sb.Append(",mInitialiseOnCreate");
				sb.Append(",rProjectInfo");
				sb.Append(",C_OID");
				sb.Append(",C_UID");
				sb.Append(",C_TSTAMP");
				sb.Append(" from WF_VBC_Role");

				if (whereClause != "")
					sb.Append(" where " + whereClause);

				OracleCommand selectCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.Text);
				selectCommand.Connection = OpenOracleConnection();
				selectCommand.CommandText = sb.ToString();
				OracleDataAdapter adapter = new OracleDataAdapter();
				adapter.SelectCommand = selectCommand;

				if (createSchema)
					adapter.MissingSchemaAction = MissingSchemaAction.Add;
				else
					adapter.MissingSchemaAction = MissingSchemaAction.Error;

				adapter.Fill(dt);

				selectCommand.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}
		/// <summary>
		/// Unfiltered read of WF_VBR_Role_projectInfo; dt must already have rRole and rProjectInfo.
		/// </summary>
		public void WF_VBR_Role_projectInfo_Select(DataTable dt)
		{
			WF_VBR_Role_projectInfo_Select(dt, "", false);
		}

		/// <summary>
		/// Reads the column pair rRole and rProjectInfo. The filter text is appended unchanged, so
		/// it must be valid Oracle SQL for this source.
		/// </summary>
		public void WF_VBR_Role_projectInfo_Select(DataTable dt, String whereClause, Boolean createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");				
				StringBuilder sb = new StringBuilder();
				sb.Append("select ");
				sb.Append("rRole");
				sb.Append(",rProjectInfo");
				sb.Append(" from WF_VBR_Role_projectInfo");

				if (whereClause != "")
					sb.Append(" where " + whereClause);

				OracleCommand selectCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.Text);
				selectCommand.Connection = OpenOracleConnection();
				selectCommand.CommandText = sb.ToString();
				OracleDataAdapter adapter = new OracleDataAdapter();
				adapter.SelectCommand = selectCommand;

				if (createSchema)
					adapter.MissingSchemaAction = MissingSchemaAction.Add;
				else
					adapter.MissingSchemaAction = MissingSchemaAction.Error;

				adapter.Fill(dt);

				selectCommand.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}
		/// <summary>
		/// Delegates with an empty filter and no schema creation, so every WF_VBA_RelatedProcess
		/// row goes into the existing columns of dt.
		/// </summary>
		public void WF_VBA_RelatedProcess_Select(DataTable dt)
		{
			WF_VBA_RelatedProcess_Select(dt, "", false);
		}

		/// <summary>
		/// Selects nine columns: the created time, name and id, mType, rRelatedParent,
		/// rRelatedChild and the C_ trio. A filter may combine conditions, for example
		/// "rRelatedParent = 5 and mType = 1".
		/// </summary>
		public void WF_VBA_RelatedProcess_Select(DataTable dt, String whereClause, Boolean createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");				
				StringBuilder sb = new StringBuilder();
				sb.Append("select ");
				sb.Append("mCreatedTime");
				sb.Append(",mCreatedByName");
				sb.Append(",mCreatedById");
				sb.Append(",mType");
				sb.Append(",rRelatedParent");
				sb.Append(",rRelatedChild");
				sb.Append(",C_OID");
				sb.Append(",C_UID");
				sb.Append(",C_TSTAMP");
				sb.Append(" from WF_VBA_RelatedProcess");

				if (whereClause != "")
					sb.Append(" where " + whereClause);

				OracleCommand selectCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.Text);
				selectCommand.Connection = OpenOracleConnection();
				selectCommand.CommandText = sb.ToString();
				OracleDataAdapter adapter = new OracleDataAdapter();
				adapter.SelectCommand = selectCommand;

				if (createSchema)
					adapter.MissingSchemaAction = MissingSchemaAction.Add;
				else
					adapter.MissingSchemaAction = MissingSchemaAction.Error;

				adapter.Fill(dt);

				selectCommand.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}
		/// <summary>
		/// Unfiltered read of WF_VBR_DataItem_producing; dt needs rUsing and rProducing beforehand.
		/// </summary>
		public void WF_VBR_DataItem_producing_Select(DataTable dt)
		{
			WF_VBR_DataItem_producing_Select(dt, "", false);
		}

		/// <summary>
		/// Reads only rUsing and rProducing. This is the only select here whose column names share
		/// no part with the source name.
		/// </summary>
		public void WF_VBR_DataItem_producing_Select(DataTable dt, String whereClause, Boolean createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");				
				StringBuilder sb = new StringBuilder();
				sb.Append("select ");
				sb.Append("rUsing");
				sb.Append(",rProducing");
				sb.Append(" from WF_VBR_DataItem_producing");

				if (whereClause != "")
					sb.Append(" where " + whereClause);

				OracleCommand selectCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.Text);
				selectCommand.Connection = OpenOracleConnection();
				selectCommand.CommandText = sb.ToString();
				OracleDataAdapter adapter = new OracleDataAdapter();
				adapter.SelectCommand = selectCommand;

				if (createSchema)
					adapter.MissingSchemaAction = MissingSchemaAction.Add;
				else
					adapter.MissingSchemaAction = MissingSchemaAction.Error;

				adapter.Fill(dt);

				selectCommand.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}
		/// <summary>
		/// Delegates with "" and false, reading every row of WF_VBR_Activity_child.
		/// </summary>
		public void WF_VBR_Activity_child_Select(DataTable dt)
		{
			WF_VBR_Activity_child_Select(dt, "", false);
		}

		/// <summary>
		/// Reads the column pair rParent and rChild from WF_VBR_Activity_child. As in every method
		/// here, Fill keeps the rows already in dt and adds the returned ones after them.
		/// </summary>
		public void WF_VBR_Activity_child_Select(DataTable dt, String whereClause, Boolean createSchema)
		{
			try
			{
				BxAssert.ArgNotNull(dt, "datatable");				
				StringBuilder sb = new StringBuilder();
				sb.Append("select ");
				sb.Append("rParent");
				sb.Append(",rChild");
				sb.Append(" from WF_VBR_Activity_child");

				if (whereClause != "")
					sb.Append(" where " + whereClause);

				OracleCommand selectCommand = DataObjectUtilityOracle.CreateCommand(null, null, CommandType.Text);
				selectCommand.Connection = OpenOracleConnection();
				selectCommand.CommandText = sb.ToString();
				OracleDataAdapter adapter = new OracleDataAdapter();
				adapter.SelectCommand = selectCommand;

				if (createSchema)
					adapter.MissingSchemaAction = MissingSchemaAction.Add;
				else
					adapter.MissingSchemaAction = MissingSchemaAction.Error;

				adapter.Fill(dt);

				selectCommand.Dispose();
			}
			finally
			{
				CloseConnection();
			}
		}
	}
}
