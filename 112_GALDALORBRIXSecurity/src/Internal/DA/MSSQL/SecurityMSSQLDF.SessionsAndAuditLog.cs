/*
 * Runs the SQL Server side of the security data facade. It calls stored procedures that inherit
 * data domains from organization units to groups or remove inherited ones, create and check user
 * realm sessions, and read the audit log. It also builds audit log rows that CAuditLogDO inserts.
 * Each data-access method opens a connection with OpenSQLConnection, binds the command to the
 * shared SQLTX transaction, adds parameters, executes, and calls CloseConnection in a finally
 * block, on success and on failure alike. Audit reads fill a typed DSSecurity dataset and turn
 * failures into an exception that carries the first row error. Private helpers cache SQL script
 * text, flatten a row into a length-capped attribute string, and add optional search parameters.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Security.Principal;
using GALDALOR.BRIX;

namespace GALDALOR.BRIX.Security.Internal.DA.MSSQL
{
  /// <summary>
  /// Summary description for SecurityMSSQLDF.
  /// </summary>
  public partial class SecurityMSSQLDF : DataFacadeSQLBase, ISecurityDF
  {
    /// <summary>
    /// Remove a specific or all inherited datadomain relation from category to organization unit
    /// </summary>
    public void RemoveInheritedDataDomainForCategoryFromOU(Guid domainId, string dataDomainAlias, Guid categoryId, string categoryAlias, Guid orgUnitId, string orgUnitAlias, string domainAlias)
    {
      // PrincipalName is read once, before any database work, and sent as @C_UID so the procedure
      // receives the acting principal.
      string currentUser = PrincipalName;
      using(SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
      {
        try
        {
          cmd.Connection = OpenSQLConnection();
          // Binding SQLTX lets this call join whatever transaction the facade currently holds;
          // SqlClient rejects a command whose transaction does not match one pending on its
          // connection.
          cmd.Transaction = SQLTX;

          cmd.CommandText = "Security_SPBMR_RemoveInheritedDataDomainFromCategoryFromOU";
          DataObjectUtility.AddParameter(cmd, "@C_UID",                 SqlDbType.NVarChar,          100, currentUser);
          // The removal flag is fixed at 1 for this call; the caller cannot turn it off.
          DataObjectUtility.AddParameter(cmd, "@removeDomainRelations", SqlDbType.Bit,                 0, 1);

          // Each identifier is optional: Guid.Empty or a null/empty alias leaves the parameter out
          // entirely, so the procedure uses its own declared default for it. An object may be
          // named by id, by alias, or both.
          if(domainId != Guid.Empty)
            DataObjectUtility.AddParameter(cmd,    "@C_OID_Domain",     SqlDbType.UniqueIdentifier,      0, domainId);
          if(dataDomainAlias != null && !dataDomainAlias.Equals(string.Empty))
            DataObjectUtility.AddParameter(cmd,    "@mAlias_Domain",    SqlDbType.NVarChar,             20, dataDomainAlias);
          if(categoryId != Guid.Empty)
            DataObjectUtility.AddParameter(cmd,    "@C_OID_Category",   SqlDbType.UniqueIdentifier,      0, categoryId);
          if(categoryAlias != null && !categoryAlias.Equals(string.Empty))
            DataObjectUtility.AddParameter(cmd,    "@mAlias_Category",  SqlDbType.NVarChar,             20, categoryAlias);
          if(orgUnitId != Guid.Empty)
            DataObjectUtility.AddParameter(cmd,    "@C_OID_OrgUnit",    SqlDbType.UniqueIdentifier,      0, orgUnitId);
          // @mDomainAlias is added only in this branch, together with the org unit alias, and
          // domainAlias is passed on as given, even if null or empty.
          if(orgUnitAlias != null && !orgUnitAlias.Equals(string.Empty))
          {
            DataObjectUtility.AddParameter(cmd,    "@mAlias_OrgUnit",   SqlDbType.NVarChar,             20, orgUnitAlias);
            DataObjectUtility.AddParameter(cmd,    "@mDomainAlias",     SqlDbType.NVarChar, 20, domainAlias);
          }

          cmd.ExecuteNonQuery();
        }
        finally
        {
          // Runs whether ExecuteNonQuery succeeds or throws, so the connection opened above is
          // handed back on every path.
          CloseConnection();
        }
      }
    }

    /// <summary>
    /// Asks the inherit procedure to copy a data domain from an org unit to groups. As in the
    /// removal methods, each id or alias is sent only when it is set, so any combination of ids and
    /// aliases can identify the domain, org unit and group.
    /// </summary>
    public void InheritDataDomainFromOUToGroups(Guid domainId, string domainAlias, Guid orgUnitId, string orgUnitAlias, Guid groupId, string groupAlias)
    {
      string currentUser = PrincipalName;

      using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
      {
        try
        {
          cmd.Connection = OpenSQLConnection();
          // Only this command gets an explicit 60-second timeout; the other commands here keep
          // whatever timeout CreateCommand gives them.
          cmd.CommandTimeout = 60;
          cmd.Transaction = SQLTX;

          cmd.CommandText = "Security_SPBMR_InheritDataDomainFromOUToGroups";
          DataObjectUtility.AddParameter(cmd, "@C_UID", SqlDbType.NVarChar, 100, currentUser);
          if (domainId != Guid.Empty)
            DataObjectUtility.AddParameter(cmd, "@C_OID_Domain", SqlDbType.UniqueIdentifier, 0, domainId);
          // string.IsNullOrEmpty is the same test as the explicit null and string.Empty checks in
          // the neighbouring methods.
          if (!string.IsNullOrEmpty(domainAlias))
            DataObjectUtility.AddParameter(cmd, "@mAlias_Domain", SqlDbType.NVarChar, 20, domainAlias);
          if (orgUnitId != Guid.Empty)
            DataObjectUtility.AddParameter(cmd, "@C_OID_OrgUnit", SqlDbType.UniqueIdentifier, 0, orgUnitId);
          if (!string.IsNullOrEmpty(orgUnitAlias))
            DataObjectUtility.AddParameter(cmd, "@mAlias_OrgUnit", SqlDbType.NVarChar, 20, orgUnitAlias);
          if (groupId != Guid.Empty)
            DataObjectUtility.AddParameter(cmd, "@C_OID_Group", SqlDbType.UniqueIdentifier, 0, groupId);
          if (!string.IsNullOrEmpty(groupAlias))
            DataObjectUtility.AddParameter(cmd, "@mAlias_Group", SqlDbType.NVarChar, 20, groupAlias);

          cmd.ExecuteNonQuery();
        }
        finally
        {
          CloseConnection();
        }
      }
    }

    /// <summary>
    /// Remove a specific or all inherited datadomain relations from OU to groups
    /// </summary>
    public void RemoveInheritedDataDomainForOUFromGroups(Guid domainId, string dataDomainAlias, Guid orgUnitId, string orgUnitAlias, string domainAlias)
    {
      string currentUser = PrincipalName;
      using(SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
      {
        try
        {
          cmd.Connection = OpenSQLConnection();
          cmd.Transaction = SQLTX;

          cmd.CommandText = "Security_SPBMR_RemoveInheritedDataDomainFromOUFromGroups";
          // Parameter order differs from the category variant, but with
          // CommandType.StoredProcedure SqlClient binds parameters by name, so order does not
          // matter.
          DataObjectUtility.AddParameter(cmd, "@removeDomainRelations", SqlDbType.Bit,                 0, 1);
          DataObjectUtility.AddParameter(cmd, "@C_UID",                 SqlDbType.NVarChar,          100, currentUser);
          if(domainId != Guid.Empty)
            DataObjectUtility.AddParameter(cmd,    "@C_OID_Domain",     SqlDbType.UniqueIdentifier,      0, domainId);
          if(dataDomainAlias != null && !dataDomainAlias.Equals(string.Empty))
            DataObjectUtility.AddParameter(cmd,    "@mAlias_Domain",    SqlDbType.NVarChar,             20, dataDomainAlias);
          if(orgUnitId != Guid.Empty)
            DataObjectUtility.AddParameter(cmd,    "@C_OID_OrgUnit",    SqlDbType.UniqueIdentifier,      0, orgUnitId);
          // As in the category variant, the domain alias goes with the org unit alias and is only
          // sent when that alias is given.
          if(orgUnitAlias != null && !orgUnitAlias.Equals(string.Empty))
          {
            DataObjectUtility.AddParameter(cmd,    "@mAlias_OrgUnit",   SqlDbType.NVarChar,             20, orgUnitAlias);
            DataObjectUtility.AddParameter(cmd,    "@mDomainAlias",     SqlDbType.NVarChar, 20, domainAlias);
          }

          cmd.ExecuteNonQuery();
        }
        finally
        {
          CloseConnection();
        }
      }
    }

    /// <summary>
    /// Create a realm session for a user database key.
    /// </summary>
    /// <param name="userId">Identity of the user</param>
    /// <param name="provider">The authentication provider</param>
    /// <returns>The Session ID</returns>
    public Guid CreateSessionForUser(string userId, AuthProviderEnum provider, string providerUserId )
    {
      // Assigned only inside the try; if any step throws, the exception propagates and the return
      // below is never reached.
      Guid sessionId;

      using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
      {
        try
        {
          cmd.Connection = OpenSQLConnection();
          cmd.Transaction = SQLTX;

          // A null provider user id is replaced by an empty string, so the procedure receives an
          // empty string rather than a missing value.
          string realProviderUserId = providerUserId;
          cmd.CommandText = "Security_SPBMR_CreateSessionForUser";
          DataObjectUtility.AddParameter(cmd, "@mUserId",SqlDbType.NVarChar,255, userId);
          // The provider enum is bound as an Int parameter.
          DataObjectUtility.AddParameter(cmd, "@mProvider", SqlDbType.Int, 0, provider);
          if (realProviderUserId == null)
            realProviderUserId = String.Empty;
          DataObjectUtility.AddParameter(cmd, "@mProviderUserId", SqlDbType.NVarChar, 36, realProviderUserId);
          // @C_OID is an output parameter, created with no value; the procedure writes the new
          // session id into it.
          SqlParameter outpm = DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, null);
          outpm.Direction = ParameterDirection.Output;
          cmd.ExecuteNonQuery();

          // If the procedure leaves @C_OID unset, Value is DBNull and this cast throws
          // InvalidCastException.
          sessionId = (Guid)outpm.Value;
        }
        finally
        {
          CloseConnection();
        }
      }
      return sessionId;
    }

    /// <summary>
    /// Create a realm session for a user database key.
    /// </summary>
    /// <param name="userId">Identity of the user</param>
    /// <param name="provider">The authentication provider</param> 
    /// <param name="sessionId">The predefined Session ID. May be used if session is to created at another system and has to be transferred.</param>
    public void CreateFixedSessionForUser(string userId, AuthProviderEnum provider, string providerUserId, Guid sessionId)
    {
     // Unlike CreateSessionForUser, the session id comes from the caller and goes in as an input
     // @C_OID; nothing is read back.
     using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
      {
        try
        {
          cmd.Connection = OpenSQLConnection();
          cmd.Transaction = SQLTX;

          string realProviderUserId = providerUserId;
          cmd.CommandText = "Security_SPBMR_CreateFixedSessionForUser";
          DataObjectUtility.AddParameter(cmd, "@mUserId", SqlDbType.NVarChar, 255, userId);
          DataObjectUtility.AddParameter(cmd, "@mProvider", SqlDbType.Int, 0, provider);
          DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, sessionId);
          // Same null-to-empty rule for the provider user id as in CreateSessionForUser.
          if (realProviderUserId == null)
            realProviderUserId = String.Empty;
          DataObjectUtility.AddParameter(cmd, "@mProviderUserId", SqlDbType.NVarChar, 36, realProviderUserId);         

          cmd.ExecuteNonQuery();
        }
        finally
        {
          CloseConnection();
        }
      }
    }

    /// <summary>
    /// Used to chekc the expiry time of a user session.
    /// </summary>
    public DateTime GetSessionExpiryTime(Guid sessionId)
    {
      // Only an initial value: on any failure the method throws rather than returning MinValue.
      DateTime expires = DateTime.MinValue;

      using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
      {
        try
        {
          cmd.Connection = OpenSQLConnection();
          cmd.Transaction = SQLTX;

          cmd.CommandText = "Security_SPBMR_GetSessionTimeOut";
          DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, sessionId);
          // @mExpires is an output parameter that the procedure fills with the session's expiry
          // time.
          SqlParameter expirespm = DataObjectUtility.AddParameter(cmd, "@mExpires", SqlDbType.DateTime, 0, null);
          expirespm.Direction = ParameterDirection.Output;
          cmd.ExecuteNonQuery();

          // An unknown session that leaves @mExpires as DBNull makes this cast throw.
          expires = (DateTime)expirespm.Value;
        }
        finally
        {
          CloseConnection();
        }
      }
      return expires;
    }

    /// <summary>
    /// Verifies a user realm session.
    /// </summary>
    /// <param name="sessionId">The session guid to verify</param>
    /// <returns>The IdentityName in upper case</returns>
    public string CheckSession(Guid sessionId)
    {
      string normUserId = string.Empty;

      using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
      {
        try
        {
          cmd.Connection = OpenSQLConnection();
          cmd.Transaction = SQLTX;

          cmd.CommandText = "Security_SPBMR_CheckUserSession";
          DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, sessionId);
          // A variable-length output parameter needs a nonzero Size in SqlClient; a user id longer
          // than 255 characters would come back truncated.
          SqlParameter normUserIdpm = DataObjectUtility.AddParameter(cmd, "@mUserId",SqlDbType.NVarChar, 255, null);
          normUserIdpm.Direction = ParameterDirection.Output;
          cmd.ExecuteNonQuery();

          // A DBNull result, as when the session is not found, makes this cast throw before
          // ToUpper is reached.
          normUserId = (string)normUserIdpm.Value;
        }
        finally
        {
          CloseConnection();
        }
      }
      // ToUpper uses the current culture, so "abc" comes back as "ABC"; callers comparing the
      // result should upper-case their values the same way.
      return normUserId.ToUpper();
    }

    /// <summary>
    /// Extends the expiry time of a user session.
    /// </summary>
    public void ChangeExpiryTime(Guid sessionId, int minutesToAdd)
    {
      using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
      {
        try
        {
          cmd.Connection = OpenSQLConnection();
          cmd.Transaction = SQLTX;

          cmd.CommandText = "Security_SPBMR_ChangeSessionExpiry";
          DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, sessionId);
          // minutesToAdd is passed through unchanged; how the procedure treats zero or negative
          // values is up to the procedure.
          DataObjectUtility.AddParameter(cmd, "@minutesToAdd", SqlDbType.Int, 0, minutesToAdd);
          cmd.ExecuteNonQuery();
        }
        finally
        {
          CloseConnection();
        }
      }
    }

    /// <summary>
    /// Adds new audit log entry.
    /// </summary>
    public void AddAuditLogEntry(AuditOperationEnum operation, AuditedObjectEnum auditedObject, string objectName, Guid guid1, Guid guid2, string value, string application)
    {
      try
      {
        // The connection and transaction are fetched first so the insert below runs on the same
        // connection and inside SQLTX.
        SqlConnection  SQLConn = OpenSQLConnection();
        SqlTransaction SQLTx   = SQLTX;

        // A fresh DSSecurity supplies the typed CAuditLog schema. NewRow returns a detached row
        // that is never added to the table; it only carries the values to CAuditLogDO.Insert.
        DSSecurity ds = new DSSecurity();
        DSSecurity.CAuditLog drCAuditLog = (DSSecurity.CAuditLog)ds.CAuditLogTable.NewRow();
        // BeginEdit and EndEdit bracket all the assignments as one edit of the row.
        drCAuditLog.BeginEdit();
        // Every entry gets a newly generated key.
        drCAuditLog.C_OID             = Guid.NewGuid();
        // This variant records the current principal; the object-level variants below take the
        // user from the audited row or from a parameter.
        drCAuditLog.C_UID             = PrincipalName;
        drCAuditLog.mOperation        = (int)operation;
        drCAuditLog.mAuditedObject    = (int)auditedObject;
        drCAuditLog.mObjectName       = objectName;
        drCAuditLog.mGuid1            = guid1;
        drCAuditLog.mGuid2            = guid2;
        drCAuditLog.mValue            = value;
        drCAuditLog.mApplication      = application;
        drCAuditLog.EndEdit();
        CAuditLogDO.Insert(drCAuditLog, SQLConn, SQLTx);
      }
      finally
      {
        CloseConnection();
      }
    }

    /// <summary>
    /// Logs an update. All logged values come from targetDr; dr supplies only the DSSecurity
    /// dataset that holds the CAuditLog table. dr's table must sit inside a DSSecurity, or the cast
    /// or the table access throws.
    /// </summary>
    public void AddAuditLogEntryForUpdateObject(DataRow targetDr, DataRow dr)
    {
      try
      {
        SqlConnection  SQLConn = OpenSQLConnection();
        SqlTransaction SQLTx   = SQLTX;      
        DSSecurity ds = (DSSecurity)dr.Table.DataSet;

        DSSecurity.CAuditLog drCAuditLog = (DSSecurity.CAuditLog)ds.CAuditLogTable.NewRow();
        drCAuditLog.BeginEdit();
        drCAuditLog.C_OID             = Guid.NewGuid();
        drCAuditLog.mOperation        = (int)AuditOperationEnum.Update;
        drCAuditLog.mAuditedObject    = (int)AuditedObjectEnum.CTable;
        drCAuditLog.mObjectName       = targetDr.Table.TableName;
        // targetDr must have C_OID and C_UID columns; a DBNull in either makes its cast throw
        // before anything is inserted.
        drCAuditLog.mGuid1            = (Guid)targetDr["C_OID"];
        drCAuditLog.C_UID             = (string)targetDr["C_UID"];
        drCAuditLog.mApplication      = "";
        // The value is the row's "column: value" listing, capped below 4000 characters by
        // ListAttributes.
        drCAuditLog.mValue            = ListAttributes(targetDr, 4000);
        drCAuditLog.EndEdit();
        CAuditLogDO.Insert(drCAuditLog, SQLConn, SQLTx);
      }
      finally
      {
        CloseConnection();
      }
    }

    /// <summary>
    /// Logs creation of one object row, using the row's own C_UID as the user and its C_OID as
    /// mGuid1; the row's table must belong to a DSSecurity dataset.
    /// </summary>
    public void AddAuditLogEntryForCreateObject(DataRow dr)
    {
      try
      {
        SqlConnection  SQLConn = OpenSQLConnection();
        SqlTransaction SQLTx   = SQLTX;
        DSSecurity ds = (DSSecurity)(dr.Table.DataSet);
         
        // NewCAuditLog is the typed factory, equivalent to the cast of NewRow used above, and the
        // row again stays detached.
        DSSecurity.CAuditLog drCAuditLog = ds.CAuditLogTable.NewCAuditLog();
        drCAuditLog.BeginEdit();
        drCAuditLog.C_OID             = Guid.NewGuid();
        drCAuditLog.C_UID             = (string)dr["C_UID"];
        drCAuditLog.mOperation        = (int)AuditOperationEnum.Create;
        drCAuditLog.mAuditedObject    = (int)AuditedObjectEnum.CTable;
        drCAuditLog.mObjectName       = dr.Table.TableName;
        drCAuditLog.mGuid1            = (Guid)dr["C_OID"];
        drCAuditLog.mApplication = "";
        drCAuditLog.mValue       = ListAttributes(dr, 4000);
        drCAuditLog.EndEdit();
        CAuditLogDO.Insert(drCAuditLog, SQLConn, SQLTx);
      }
      finally
      {
        CloseConnection();
      }
    }

    /// <summary>
    /// Writes one delete entry per row of dt, all attributed to userName. A single detached audit
    /// row is refilled for each source row, with a new C_OID each time, and then inserted.
    /// </summary>
    public void AddAuditLogEntryForDeleteObject(DataTable dt, string userName)
    {
      try
      {
        SqlConnection  SqlConn = OpenSQLConnection();
        SqlTransaction SqlTX   = SQLTX;

        DSSecurity ds = (DSSecurity)dt.DataSet;      
        DSSecurity.CAuditLog drCAuditLog = ds.CAuditLogTable.NewCAuditLog();

        // An empty table inserts nothing, though the connection is still opened and closed.
        foreach(DataRow dr in dt.Rows)
        {
          drCAuditLog.BeginEdit();
          drCAuditLog.C_OID             = Guid.NewGuid();
          drCAuditLog.C_UID             = userName;
          drCAuditLog.mOperation        = (int)AuditOperationEnum.Delete; 
          drCAuditLog.mAuditedObject    = (int)AuditedObjectEnum.CTable;
          drCAuditLog.mObjectName       = dt.TableName;
          // Reading dr["C_OID"] uses the row's current version, so rows in the Deleted state would
          // throw here; each row needs a non-null Guid C_OID.
          drCAuditLog.mGuid1            = (Guid)dr["C_OID"];
          drCAuditLog.mApplication      = "";
          drCAuditLog.mValue            = ListAttributes(dr, 4000);
          drCAuditLog.EndEdit();
          CAuditLogDO.Insert(drCAuditLog, SqlConn, SqlTX);
        }
      }
      finally
      {
        CloseConnection();
      }
    }

    /// <summary>
    /// Logs creation of relation rows. Each row's first two columns must hold the Guids of the two
    /// related objects, which go into mGuid1 and mGuid2; no attribute text is stored.
    /// </summary>
    public void AddAuditLogEntryForCreateRelation(DataTable dt, string userName)
    {
      try
      {
        SqlConnection  SQLConn = OpenSQLConnection();
        SqlTransaction SQLTx   = SQLTX;

        DSSecurity ds = (DSSecurity)dt.DataSet;
        DSSecurity.CAuditLog drCAuditLog = ds.CAuditLogTable.NewCAuditLog();

        foreach(DataRow dr in dt.Rows)
        {
          drCAuditLog.BeginEdit();
          drCAuditLog.C_OID             = Guid.NewGuid();
          drCAuditLog.C_UID             = userName;
          drCAuditLog.mOperation        = (int)AuditOperationEnum.Create;
          drCAuditLog.mAuditedObject    = (int)AuditedObjectEnum.RTable;
          drCAuditLog.mObjectName       = dr.Table.TableName;
          // Columns are read by position, not name, so column order in dt decides which id lands
          // in mGuid1 and which in mGuid2.
          drCAuditLog.mGuid1            = (Guid)dr[0];
          drCAuditLog.mGuid2            = (Guid)dr[1];
          drCAuditLog.mValue            = "";
          drCAuditLog.mApplication = "";
          drCAuditLog.EndEdit();
          CAuditLogDO.Insert(drCAuditLog, SQLConn, SQLTx);
        }
      }
      finally
      {
        CloseConnection();
      }
    }

    /// <summary>
    /// Same as the create-relation logging but with the Delete operation; the same positional rule
    /// applies to the first two columns.
    /// </summary>
    public void AddAuditLogEntryForDeleteRelation(DataTable dt, string userName)
    {
      try
      {
        SqlConnection  SQLConn = OpenSQLConnection();
        SqlTransaction SQLTx   = SQLTX;

        DSSecurity ds = (DSSecurity)dt.DataSet;
        DSSecurity.CAuditLog drCAuditLog = ds.CAuditLogTable.NewCAuditLog();

        foreach(DataRow dr in dt.Rows)
        {
          drCAuditLog.BeginEdit();
          drCAuditLog.C_OID             = Guid.NewGuid();
          drCAuditLog.C_UID             = userName;
          drCAuditLog.mOperation        = (int)AuditOperationEnum.Delete;
          drCAuditLog.mAuditedObject    = (int)AuditedObjectEnum.RTable;
          drCAuditLog.mObjectName       = dr.Table.TableName;
          drCAuditLog.mGuid1            = (Guid)dr[0];
          drCAuditLog.mGuid2            = (Guid)dr[1];
          drCAuditLog.mValue            = "";
          drCAuditLog.mApplication = "";
          drCAuditLog.EndEdit();
          CAuditLogDO.Insert(drCAuditLog, SQLConn, SQLTx);
        }
      }
      finally
      {
        CloseConnection();
      }
    }

    /// <summary>
    /// Queries audit log
    /// </summary>
    /// <param name="TstampGT">Query				rows with Timestamp greater than the Timestamp specified [optional]</param>
    /// <param name="logTimeGT">Query				rows with logTime greater than logTime specified [optional]</param>
    /// <param name="operationEqual">Query				rows with operation equal operation specified [optional]</param>
    /// <param name="auditedObjectEqual">Query				rows with auditedObject equal auditedObject specified [optional]</param>
    /// <param name="objectNameLike">Query				rows with objectName containing the search string [optional]</param>
    /// <param name="guid1Equal">Query				rows with guid1 equal guid1 specified [optional]</param>
    /// <param name="guid2Equal">Query				rows with guid2 equal guid2 specified [optional]</param>
    /// <param name="valueLike">Query				rows with value containing the search string [optional]</param>
    /// <param name="applicationLike">Query				rows with application containing the search string [optional]</param>
    /// <param name="andCondition">Query<br></br>true = the result will be AND'ed. false = the result will be OR'ed.<br></br>Example:<br></br>GetAuditLogEntries(null, null, (int) AuditOperationEnum.Update, -1, null, Guid.Empty, Guid.Empty, &quot;Part&quot;, false);</param>
    public DSSecurity GetAuditLogEntries(byte[] TstampGT, DateTime logTimeGT, int operationEqual, int auditedObjectEqual, string objectNameLike, Guid guid1Equal, Guid guid2Equal, string valueLike, string applicationLike, bool andCondition)
    {
      // Created before the try so the catch block can inspect it for row errors after a failed
      // fill.
      DSSecurity ds = new DSSecurity();

      using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
      {
        try
        {
          cmd.Connection = OpenSQLConnection();
          cmd.Transaction = SQLTX;

          // The adapter reuses the prepared command as its select command; the connection is
          // already open, so Fill runs on it and inside SQLTX.
          SqlDataAdapter da = new SqlDataAdapter();
          cmd.CommandText = "Security_SPBMR_GetAuditLogEntries";
          da.SelectCommand = cmd;

          // The optional filter arguments are turned into parameters by AddAuditLogQueryParams.
          AddAuditLogQueryParams(cmd, TstampGT, logTimeGT, operationEqual, auditedObjectEqual, objectNameLike, guid1Equal, guid2Equal, valueLike, applicationLike);
          DataObjectUtility.AddParameter(cmd, "@includeRows", SqlDbType.Bit, 0, true);
          DataObjectUtility.AddParameter(cmd, "@andCondition", SqlDbType.Bit, 0, andCondition);

          // Fill names the first result set "ResultSet"; this mapping redirects it into the typed
          // CAuditLog table.
          da.TableMappings.Add("ResultSet","CAuditLog");

          // A result column missing from the CAuditLog schema makes Fill throw instead of adding
          // that column.
          da.MissingSchemaAction = MissingSchemaAction.Error;
          // Constraints are off while rows load and switched back on afterwards. Turning them on
          // checks every row and throws ConstraintException with RowError set on offending rows,
          // which the catch block reports.
          ds.EnforceConstraints = false;
          da.Fill(ds, "ResultSet");
          ds.EnforceConstraints = true;
        }
        catch(Exception e)
        {
          string message  = e.Message;
          // The first row with a non-empty RowError adds its table name and error text to the
          // message, for example ", In table CAuditLog: ..." after the exception text.
          DataRow[] rows = DSFUtility.GetRowsWithErrors(ds);
          if (rows.Length >= 0)
          {
            foreach(DataRow dr in rows)
            {
              if (dr.RowError.Length > 0)
              {
                message += ", In table " + dr.Table.TableName + ": " + dr.RowError;
                break;
              }
            }
          }
          // Logs the combined message, then throws a plain Exception carrying it, so callers see
          // that message rather than the original exception type.
          BSLog.LogError("SecurityMSSQLDF." + MethodInfo.GetCurrentMethod().Name, message, PrincipalName, traceSwitch, false);
          throw new Exception(message);
        }
        finally
        {
          CloseConnection();
        }
      }
      return ds;
    }

    public DSSecurity GetNewestAuditLogEntry(AuditOperationEnum operation)
    {
      DSSecurity ds = new DSSecurity();

      using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
      {
        try
        {
          cmd.Connection = OpenSQLConnection();
          cmd.Transaction = SQLTX;

          SqlDataAdapter da = new SqlDataAdapter();
          cmd.CommandText = "Security_SPBMR_GetNewestAuditLogEntry";
          da.SelectCommand = cmd;

          // AuditOperationEnum.All leaves @mOperation out, so the procedure applies no operation
          // filter.
          if(operation != AuditOperationEnum.All)
            DataObjectUtility.AddParameter(cmd, "@mOperation", SqlDbType.Int, 0, operation);

          da.TableMappings.Add("ResultSet","CAuditLog");
          da.MissingSchemaAction = MissingSchemaAction.Error;
          ds.EnforceConstraints = false;
          da.Fill(ds, "ResultSet");
          ds.EnforceConstraints = true;
        }
        catch(Exception e)
        {
          string message  = e.Message;
          DataRow[] rows = DSFUtility.GetRowsWithErrors(ds);
          if (rows.Length >= 0)
          {
            foreach(DataRow dr in rows)
            {
              if (dr.RowError.Length > 0)
              {
                message += ", In table " + dr.Table.TableName + ": " + dr.RowError;
                break;
              }
            }
          }
          BSLog.LogError("SecurityMSSQLDF." + MethodInfo.GetCurrentMethod().Name, message, PrincipalName, traceSwitch, false);
          throw new Exception(message);
        }
        finally
        {
          CloseConnection();
        }
      }
      return ds;
    }

    public DSSecurity GetAuditLogEntry(Guid OID)
    {
      DSSecurity ds = new DSSecurity();

      using (SqlCommand cmd = DataObjectUtility.CreateCommand(null, null, CommandType.StoredProcedure))
      {
        try
        {
          cmd.Connection = OpenSQLConnection();
          cmd.Transaction = SQLTX;

          SqlDataAdapter da = new SqlDataAdapter();
          cmd.CommandText = "Security_SPBMR_GetAuditLogEntry";
          da.SelectCommand = cmd;

          // Guid.Empty leaves @C_OID out, and the procedure runs with its own default for it.
          if(OID != Guid.Empty)
            DataObjectUtility.AddParameter(cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, OID);

          da.TableMappings.Add("ResultSet","CAuditLog");
          da.MissingSchemaAction = MissingSchemaAction.Error;
          ds.EnforceConstraints = false;
          da.Fill(ds, "ResultSet");
          ds.EnforceConstraints = true;
        }
        catch(Exception e)
        {
          string message  = e.Message;
          DataRow[] rows = DSFUtility.GetRowsWithErrors(ds);
          if (rows.Length >= 0)
          {
            foreach(DataRow dr in rows)
            {
              if (dr.RowError.Length > 0)
              {
                message += ", In table " + dr.Table.TableName + ": " + dr.RowError;
                break;
              }
            }
          }
          BSLog.LogError("SecurityMSSQLDF." + MethodInfo.GetCurrentMethod().Name, message, PrincipalName, traceSwitch, false);
          throw new Exception(message);
        }
        finally
        {
          CloseConnection();
        }
      }
      return ds;
    }

    /// <summary>
    /// Returns a script's text, reading each file name only once and then serving it from
    /// _cachedScripts. Later edits to the file are not picked up by this instance.
    /// </summary>
    private string ReadScriptFile(string fileName)
    {
      if(!_cachedScripts.ContainsKey(fileName))
      {
        // The script folder is looked up lazily from app settings and defaults to an empty string.
        // In that case Path.Combine("", "GetServicesForItemsAll.txt") yields the bare name,
        // resolved against the current directory.
        if(_scriptPath == null)
          _scriptPath = BSContext.GetStringValueFromAppSettings("GALDALOR.BRIX.Security.ScriptPath", string.Empty);

        string returnValue;

        string fullPath = Path.Combine(_scriptPath, fileName);
        // A file on disk takes precedence over the embedded resource of the same name.
        if(File.Exists(fullPath))
        {
          StreamReader reader = new StreamReader(fullPath);
          returnValue = reader.ReadToEnd();
          reader.Close();
        }
        else
        {
          Assembly assembly = Assembly.GetExecutingAssembly();
          // The resource name is the fixed prefix plus the file name, for example
          // "GALDALOR.BRIX.Security.DAL.MSSQL.GetServicesForItemsAll.txt".
          Stream stream = assembly.GetManifestResourceStream("GALDALOR.BRIX.Security.DAL.MSSQL." + fileName);

          StreamReader reader = new StreamReader(stream);
          returnValue = reader.ReadToEnd();
          reader.Close();
        }

        _cachedScripts.Add(fileName, returnValue);
      }

      return _cachedScripts[fileName];
    }

    /// <summary>
    /// Each of these four wrappers returns the cached text of one fixed script file through
    /// ReadScriptFile.
    /// </summary>
    private string GetServicesForItemsFilter()
    {
      return ReadScriptFile("GetServicesForItemsFilter.txt");
    }

    private string GetServicesForItemsAll()
    {
      return ReadScriptFile("GetServicesForItemsAll.txt");
    }

    private string GetServicesForItemsBodyStart()
    {
      return ReadScriptFile("GetServicesForItemsBodyStart.txt");
    }

    private string GetServicesForItemsBodyEnd()
    {
      return ReadScriptFile("GetServicesForItemsBodyEnd.txt");
    }

    /// <summary>
    /// Builds "Name: value" pieces in column order, each ending with the ¤ separator; DBNull prints
    /// as an empty value. A piece is skipped when its length plus the text so far reaches maxLength
    /// or more, but later shorter pieces can still fit. With maxLength 20 and 12 characters so far,
    /// a 10-character piece gives 22 and is skipped, while a later 7-character piece gives 19 and
    /// is kept.
    /// </summary>
    private static string ListAttributes(DataRow dr, int maxLength)
    {
      string returnValue = "";

      foreach(DataColumn col in dr.Table.Columns)
      {
        string temp = col.ColumnName + ": " + dr[col.Ordinal].ToString();
        if (col.Ordinal < dr.Table.Columns.Count)
          temp = temp + "¤";
        if(temp.Length + returnValue.Length < maxLength)
          returnValue = returnValue + temp;
      }

      return returnValue;
    }

    /// <summary>
    /// Adds one parameter per non-null filter. An empty string is still sent, unlike the Guid.Empty
    /// and empty-alias checks in the methods above. Only null means the filter is absent.
    /// </summary>
    private static void AddOrgUnitQueryParams(SqlCommand cmd, string aliasLike, string nameLike, string descriptionLike, string stationLike, string regionLike, string countryLike, string domainLike, string externalSourceLike, string externalIdLike, string categoryAlias, string roleAlias, string serviceAlias, string signatureLike)
    {
      if(aliasLike         != null) DataObjectUtility.AddParameter(cmd, "@mAlias",               SqlDbType.NVarChar,        20, aliasLike);
      if(nameLike          != null) DataObjectUtility.AddParameter(cmd, "@mName",                SqlDbType.NVarChar,       255, nameLike);
      if(descriptionLike   != null) DataObjectUtility.AddParameter(cmd, "@mDescription",         SqlDbType.NVarChar,      1024, descriptionLike);
      if(stationLike       != null) DataObjectUtility.AddParameter(cmd, "@mStation",             SqlDbType.NVarChar,        64, stationLike);
      if(regionLike        != null) DataObjectUtility.AddParameter(cmd, "@mRegion",              SqlDbType.NVarChar,        64, regionLike);
      if(countryLike       != null) DataObjectUtility.AddParameter(cmd, "@mCountry",             SqlDbType.NVarChar,        64, countryLike);
      if(domainLike        != null) DataObjectUtility.AddParameter(cmd, "@mDomain",              SqlDbType.NVarChar,        32, domainLike);
      if(externalSourceLike  != null) DataObjectUtility.AddParameter(cmd, "@mExternalSource",     SqlDbType.NVarChar,      1024, externalSourceLike);
      if(externalIdLike  != null) DataObjectUtility.AddParameter(cmd, "@mExternalId",     SqlDbType.NVarChar,        64, externalIdLike);
      if(signatureLike     != null) DataObjectUtility.AddParameter(cmd, "@mSignature",           SqlDbType.NVarChar,        20, signatureLike);
      if(categoryAlias     != null) DataObjectUtility.AddParameter(cmd, "@mAlias_CAT",           SqlDbType.NVarChar,        20, categoryAlias);
      if(roleAlias         != null) DataObjectUtility.AddParameter(cmd, "@mAlias_ROL",           SqlDbType.NVarChar,        20, roleAlias);
      if (serviceAlias      != null) DataObjectUtility.AddParameter(cmd, "@mAlias_SRV",           SqlDbType.NVarChar,        20, serviceAlias);
    }

    /// <summary>
    /// Same null-only rule as the org unit filters, covering user columns; the sizes passed here
    /// become the parameter lengths.
    /// </summary>
    private static void AddUserQueryParams(SqlCommand cmd, string signatureLike, string lastNameLike, string firstNameLike, string descriptionLike, string emailLike, string externalSourceLike, string externalIdLike)
    {
      if(signatureLike != null) DataObjectUtility.AddParameter(cmd, "@mSignature",         SqlDbType.NVarChar,        20, signatureLike);
      if(lastNameLike  != null) DataObjectUtility.AddParameter(cmd, "@mLastName",          SqlDbType.NVarChar,        64, lastNameLike);
      if(firstNameLike != null) DataObjectUtility.AddParameter(cmd, "@mFirstName",         SqlDbType.NVarChar,        64, firstNameLike);
      if(descriptionLike != null) DataObjectUtility.AddParameter(cmd, "@mDescription",     SqlDbType.NVarChar,      1024, descriptionLike);
      if(emailLike     != null) DataObjectUtility.AddParameter(cmd, "@mEMail",             SqlDbType.NVarChar,       255, emailLike);
      if(externalSourceLike != null) DataObjectUtility.AddParameter(cmd, "@mExternalSource",     SqlDbType.NVarChar,      1024, externalSourceLike);
      if(externalIdLike  != null) DataObjectUtility.AddParameter(cmd, "@mExternalId",     SqlDbType.NVarChar,        64, externalIdLike);
    }

    /// <summary>
    /// Combines org unit and role alias filters with the user filters, and adds each one only when
    /// it is non-null.
    /// </summary>
    private static void AddUserOfOUAndRoleQueryParams(SqlCommand cmd, string OUAliasLike, string OUStationLike, string roleAliasLike, string signatureLike, string lastNameLike, string firstNameLike, string descriptionLike, string emailLike, string externalSourceLike, string externalIdLike)
    {
      if(OUAliasLike   != null) DataObjectUtility.AddParameter(cmd, "@mOUAlias",            SqlDbType.NVarChar,        20, OUAliasLike);
      if(OUStationLike != null) DataObjectUtility.AddParameter(cmd, "@mOUStation",          SqlDbType.NVarChar,        64, OUStationLike);
      if(roleAliasLike != null) DataObjectUtility.AddParameter(cmd, "@mRoleAlias",          SqlDbType.NVarChar,        20, roleAliasLike);
      if(signatureLike != null) DataObjectUtility.AddParameter(cmd, "@mSignature",          SqlDbType.NVarChar,        20, signatureLike);
      if(lastNameLike  != null) DataObjectUtility.AddParameter(cmd, "@mLastName",           SqlDbType.NVarChar,        64, lastNameLike);
      if(firstNameLike != null) DataObjectUtility.AddParameter(cmd, "@mFirstName",          SqlDbType.NVarChar,        64, firstNameLike);
      if(descriptionLike != null) DataObjectUtility.AddParameter(cmd, "@mDescription",      SqlDbType.NVarChar,      1024, descriptionLike);
      if(emailLike     != null) DataObjectUtility.AddParameter(cmd, "@mEMail",              SqlDbType.NVarChar,       255, emailLike);
      if(externalSourceLike != null) DataObjectUtility.AddParameter(cmd, "@mExternalSource",     SqlDbType.NVarChar,      1024, externalSourceLike);
      if(externalIdLike  != null) DataObjectUtility.AddParameter(cmd, "@mExternalId",     SqlDbType.NVarChar,        64, externalIdLike);
    }
  }
}
