/*
 * Administers SQL Server databases and the local SQL Server Windows services. Database operations
 * open a connection built from the caller's connection string through masterDbCS, so the target
 * database can be backed up, restored or dropped without being the connection's current database.
 * Statements place the database identifier through QuoteName and pass file paths and names as
 * parameters. A restore runs in this order: FileList reads the backup's file list, any users of an
 * existing database are disconnected through an optional stored procedure, then one RESTORE moves
 * each file into the chosen folder. The service helpers read or start MSSQLSERVER,
 * MSSQL$SQLEXPRESS or MSSQL$<instance> and swallow errors, leaving callers to check the status.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.ServiceProcess;


namespace GALDALOR.BRIX.Basis
{
    public static class SQLServerUtilities
    {
        /// <summary>
        /// Wraps an identifier in square brackets and doubles any closing bracket, so it cannot end
        /// the identifier early. A name that is already bracketed is unwrapped first, so it is not
        /// quoted twice. Examples: "Sales" becomes "[Sales]", "a]b" becomes "[a]]b]", "[a]]b]"
        /// stays "[a]]b]", and null becomes "[]".
        /// </summary>
        private static string QuoteName(string name)
        {
            if (name == null)
                name = string.Empty;
            if (name.Length >= 2 && name[0] == '[' && name[name.Length - 1] == ']')
                name = name.Substring(1, name.Length - 2).Replace("]]", "]");
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
		/// !!Conenction string must have DB name!!
		/// Using Sql server backup file - File must be on server, path local to server.
        /// 
        /// what may cause exceptions:
        /// Wrong DB name in connection string
        /// no file access rights for the OS part accessing the database server - if DBServer on 
        /// other machine the local account may not apply...
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="backupFile"></param>
        public static void BackupDB(string connectionString, string backupFile)
        {
            BxAssert.ArgStringLength(connectionString, 10, "Error in connection string");
            BxAssert.ArgStringLength(backupFile, 4, "Error in parameter: backupFile");

            ConnectionString cs = new ConnectionString(connectionString);

            // The database name comes from the connection string, but the command runs on the
            // master connection.
            string csMaster = cs.masterDbCS();

            SqlConnection sqlconn = new SqlConnection(csMaster);
            sqlconn.Open();

            SqlCommand sqlCmd = DataObjectUtility.CreateCommand(sqlconn, null, CommandType.Text);
            // 300 seconds instead of the 30-second SqlCommand default, because backups of large
            // databases take longer.
            sqlCmd.CommandTimeout = 300;

            try
            {
                // BACKUP takes no parameter for the database name, so it is quoted into the text;
                // the file path, which is resolved on the server machine, goes in as a parameter.
                sqlCmd.CommandText = "BACKUP DATABASE " + QuoteName(cs.DataBaseName) + " TO DISK = @backupFile";
                sqlCmd.Parameters.AddWithValue("@backupFile", (object)backupFile ?? DBNull.Value);
                if (sqlconn.State != ConnectionState.Open) sqlconn.Open();
                int i = sqlCmd.ExecuteNonQuery();
            }
            finally
            {
                sqlconn.Close();
            }
        }

        /// <summary>
        /// what may cause exceptions:
        /// Wrong DB name in connection string
        /// no file access rights for the OS part accessing the database server - if DBServer on 
        /// other machine the local account may not apply...
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="backupFile"></param>
        public static void RestoreDB(string connectionString, string backupFile, string folderForDB)
        {
            BxAssert.ArgStringLength(connectionString, 10, "Error in parameter: connectionString");
            BxAssert.ArgStringLength(backupFile, 4, "Error in parameter: backupFile");
            BxAssert.ArgStringLength(folderForDB, 4, "Error in parameter: folderForDB");

            // Parses the connection string to get both the master connection and the name of the
            // database to restore into.
            ConnectionString cs = new ConnectionString();
            cs.ParseConnectionString(connectionString);
            string csMaster = cs.masterDbCS();
            string dBName = cs.DataBaseName;

            SqlConnection sqlConn = new SqlConnection(csMaster);
            sqlConn.Open();
            try
            {
                // The file list is read first, so a missing or unreadable backup file fails before
                // any user is disconnected.
                DataSet fileListDS = FileList(backupFile, sqlConn);

                // Users are disconnected only when the database already exists; KillDbUsers2
                // swallows its own errors, so the restore is still tried if this step fails.
                if (DatabaseExists(sqlConn, cs.DataBaseName))
                    KillDbUsers2(sqlConn, cs.DataBaseName);

                Restore(fileListDS, dBName, folderForDB, backupFile, sqlConn);
            }
            finally
            {
                sqlConn.Close();
            }
        }

        private static void Restore(DataSet fileListDS, string dBName, string dBFolder, string backupFile, SqlConnection sqlConn)
        {
            string moveToPath;
            string dBNameBrackets = QuoteName(dBName);

            SqlCommand sqlCmd = DataObjectUtility.CreateCommand(sqlConn, null, CommandType.Text);

            sqlCmd.CommandText = "RESTORE DATABASE " + dBNameBrackets + " FROM DISK = @backupFile WITH REPLACE,";
            sqlCmd.Parameters.AddWithValue("@backupFile", (object)backupFile ?? DBNull.Value);

            int i = 0;
            foreach (DataRow r in fileListDS.Tables["FileList"].Rows)
            {
                i++;

                // Move <dBName> data file to dBFolder
                moveToPath = System.IO.Path.Combine(dBFolder, dBName + System.IO.Path.GetExtension((string)r["PhysicalName"]));
                // The counter starts at 1 and gives each MOVE clause its own pair of parameter
                // names.
                sqlCmd.CommandText = sqlCmd.CommandText + " MOVE @logicalName" + i + " TO @moveToPath" + i;
                sqlCmd.Parameters.AddWithValue("@logicalName" + i, r["LogicalName"]);
                sqlCmd.Parameters.AddWithValue("@moveToPath" + i, moveToPath);

                // Adds a comma between clauses but none after the last row.
                if (i < fileListDS.Tables["FileList"].Rows.Count)
                    sqlCmd.CommandText = sqlCmd.CommandText + ",";

            }

            if (sqlConn.State != ConnectionState.Open) sqlConn.Open();
            sqlCmd.CommandTimeout = 300;
            int succes = sqlCmd.ExecuteNonQuery();
        }

        /// <summary>
        /// RESTORE FILELISTONLY returns one row per database file in the backup, without restoring
        /// anything. Restore relies on the LogicalName and PhysicalName columns of the resulting
        /// "FileList" table.
        /// </summary>
        private static DataSet FileList(string backupFile, SqlConnection sqlConn)
        {
            SqlCommand sqlCmd = DataObjectUtility.CreateCommand(sqlConn, null, CommandType.Text);
            sqlCmd.CommandText = "RESTORE FILELISTONLY FROM DISK = @backupFile";
            sqlCmd.Parameters.AddWithValue("@backupFile", (object)backupFile ?? DBNull.Value);

            if (sqlConn.State != ConnectionState.Open) sqlConn.Open();
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = sqlCmd;

            DataSet ds = new DataSet("FileList");
            da.Fill(ds, "FileList");

            return ds;
        }

        /// <summary>
        /// Opens its own master connection, built from the given connection string, just to
        /// delegate to KillDbUsers2.
        /// </summary>
        private static void KillDbUsers(string connectionString)
        {
            ConnectionString cs = new ConnectionString(connectionString);
            SqlConnection sqlConn = new SqlConnection(cs.masterDbCS());

            sqlConn.Open();
            KillDbUsers2(sqlConn, cs.DataBaseName);
            sqlConn.Close();
        }

        /// <summary>
        /// Runs master.dbo.SP_BxKillUsers only if that procedure exists on the server. Every
        /// exception is swallowed, so database operations go ahead even when users cannot be
        /// disconnected.
        /// </summary>
        private static void KillDbUsers2(SqlConnection sqlConn, string databaseName)
        {
            string spName = "master.dbo.SP_BxKillUsers";
            try
            {
                if (StoredProcedureExists(sqlConn, spName))
                {
                    SqlCommand sqlCmd = DataObjectUtility.CreateCommand(sqlConn, null, CommandType.StoredProcedure);
                    sqlCmd.CommandText = spName;

                    SqlParameter param;
                    param = new SqlParameter("@databaseName", SqlDbType.VarChar);
                    param.Direction = ParameterDirection.Input;
                    param.Value = databaseName;
                    sqlCmd.Parameters.Add(param);

                    if (sqlConn.State != ConnectionState.Open)
                        sqlConn.Open();
                    int ret = sqlCmd.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                // We can not kill it ? - whatever reason, allow it
            }
        }

        /// <summary>
        /// Returns true when sysobjects holds a procedure with that name. A null name is sent as
        /// SQL NULL, for which object_id returns NULL, so no row matches and the result is false.
        /// </summary>
        public static bool StoredProcedureExists(SqlConnection sqlConn, string storedProcedureName)
        {
            // Check in  "OBJECTPROPERTY" - see http://www.sqlteam.com/item.asp?ItemID=1176
            SqlCommand sqlCmd = DataObjectUtility.CreateCommand(sqlConn, null, CommandType.Text);
            sqlCmd.CommandText = @"select 'a' from dbo.sysobjects where id = object_id(@storedProcedureName) and OBJECTPROPERTY(id, N'IsProcedure') = 1";
            sqlCmd.Parameters.AddWithValue("@storedProcedureName", (object)storedProcedureName ?? DBNull.Value);

            if (sqlConn.State != ConnectionState.Open)
                sqlConn.Open();
            // The reader is closed before returning, so the same connection can run the next
            // command.
            SqlDataReader reader = sqlCmd.ExecuteReader();

            bool foundIt = reader.HasRows;

            reader.Close();

            return foundIt;
        }

        /// <summary>
        /// Returns true when sysdatabases has a row with that exact name; a null name is sent as an
        /// empty string.
        /// </summary>
        public static bool DatabaseExists(SqlConnection sqlConn, string databaseName)
        {
            SqlCommand sqlCmd = DataObjectUtility.CreateCommand(sqlConn, null, CommandType.Text);
            sqlCmd.CommandText = "select 'a' from sysdatabases where name = @databaseName";
            sqlCmd.Parameters.AddWithValue("@databaseName", (object)databaseName ?? string.Empty);

            if (sqlConn.State != ConnectionState.Open)
                sqlConn.Open();
            SqlDataReader reader = sqlCmd.ExecuteReader();

            bool foundIt = reader.HasRows;

            reader.Close();

            return foundIt;
        }

        /// <summary>
        /// Always looks up the master database's file, not the database named in the connection
        /// string.
        /// </summary>
        public static string GetDatabaseFilePath(string connectionString)
        {
            return GetDatabaseFilePath(connectionString, "master");
        }

        /// <summary>
        /// Returns the filename of the last row read, or null when no database by that name exists.
        /// </summary>
        private static String GetDatabaseFilePath(String connectionString, String dBName)
        {
            ConnectionString cs = new ConnectionString(connectionString);

            string sql = "SELECT s.filename FROM sysdatabases s where s.name = @dBName";
            String filePath = null;

            SqlConnection connection = new SqlConnection(cs.masterDbCS());
            SqlCommand cmd = new SqlCommand(sql, connection);
            cmd.Parameters.AddWithValue("@dBName", (object)dBName ?? string.Empty);

            connection.Open();
            try
            {
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    filePath = reader.GetString(0);
                }
                reader.Close();
            }
            finally
            { connection.Close(); }
            return filePath;
        }

        /// <summary>
        /// Checks the services MSSQLSERVER and MSSQL$SQLEXPRESS.
        /// </summary>
        /// <returns>true if SQL Server is running</returns>
        public static bool SqlServerIsRunning()
        {
            // Starting from Stopped means that a missing service, or a status read that throws and
            // is caught, counts as not running.
            ServiceControllerStatus status = ServiceControllerStatus.Stopped;
            ServiceController service;
            // MSSQLSERVER	The name of the service("Mssqlserver" does NOT work!)

            try { service = new ServiceController("MSSQLSERVER"); status = service.Status; }
            catch { }
            // The Express instance is checked only when the default instance is not running.
            if (status != ServiceControllerStatus.Running)
            {
                try { service = new ServiceController("MSSQL$SQLEXPRESS"); status = service.Status; }
                catch { }
                // Let caller do exception...
            }
            return (status == ServiceControllerStatus.Running);
        }

        /// <summary>
        /// A named instance maps to the service "MSSQL$" plus the name, for example "DEV" becomes
        /// "MSSQL$DEV". A null or empty name falls back to the default checks.
        /// </summary>
        public static bool SqlServerIsRunning(string instanceName)
        {
            if (string.IsNullOrEmpty(instanceName))
                return SqlServerIsRunning();

            ServiceControllerStatus status = ServiceControllerStatus.Stopped;
            try { ServiceController service = new ServiceController("MSSQL$" + instanceName); status = service.Status; }
            catch { }
            return (status == ServiceControllerStatus.Running);
        }

        /// <summary>
        /// Starts the service MSSQLSERVER or, failing that, MSSQL$SQLEXPRESS.
        /// Needs rights to start services.
        /// </summary>
        private static void SqlServerStart()
        {
            // Tries to start the default instance and waits up to 60 seconds for it to run. If
            // that throws, for example when the wait times out, status keeps its last value and
            // the Express instance is tried next. Nothing is returned or thrown, so callers must
            // confirm the result with SqlServerIsRunning.
            ServiceControllerStatus status = ServiceControllerStatus.Stopped;
            ServiceController service;
            // MSSQLSERVER	The name of the service("Mssqlserver" does NOT work!)

            try
            {
                service = new ServiceController("MSSQLSERVER"); status = service.Status;
                if (!status.Equals(ServiceControllerStatus.Running))
                {
                    service.Start();
                    service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(60));
                    status = service.Status;
                }
            }
            catch { }
            if (status != ServiceControllerStatus.Running)
            {
                try
                {
                    service = new ServiceController("MSSQL$SQLEXPRESS");
                    status = service.Status;
                    if (status != ServiceControllerStatus.Running)
                    {
                        service.Start();
                        service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(60));
                        status = service.Status;
                    }
                }
                catch { }
            }
            // Any other service will falls through..
            // Let caller do exception...
        }

        /// <summary>
        /// For a named instance this starts only MSSQL$&lt;instanceName&gt;, with no fallback to
        /// another service; errors are swallowed as well.
        /// </summary>
        public static void SqlServerStart(string instanceName)
        {
            if (string.IsNullOrEmpty(instanceName))
                SqlServerStart();
            else
            {
                ServiceControllerStatus status = ServiceControllerStatus.Stopped;
                try
                {
                    ServiceController service = new ServiceController("MSSQL$" + instanceName);
                    status = service.Status;
                    if (status != ServiceControllerStatus.Running)
                    {
                        service.Start();
                        service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(60));
                        status = service.Status;
                    }
                }
                catch { }
                // Any other service will falls through..
                // Let caller do exception...
            }
        }

        /// <summary>
        /// Drops the database.
        /// </summary>
        /// <param name="connectionString">of another database than the target</param>
        /// <param name="dBName"></param>
        public static void DropDatabase(string connectionString, string dBName)
        {
            // Runs on the master connection, because a database cannot be dropped while it is the
            // connection's current database.
            ConnectionString cs = new ConnectionString(connectionString);

            SqlConnection sqlConn = new SqlConnection(cs.masterDbCS());
            sqlConn.Open();

            string dBNameBrackets = QuoteName(dBName);

            // Obtain exclusive access and also kill users:
            string sql = "ALTER DATABASE " + dBNameBrackets + " SET SINGLE_USER WITH ROLLBACK IMMEDIATE";
            // ROLLBACK IMMEDIATE rolls back open transactions and disconnects other sessions, so
            // the second ALTER and the DROP can get exclusive access.
            SqlCommand sqlCmd0 = new SqlCommand(sql, sqlConn);

            sql = "ALTER DATABASE " + dBNameBrackets + " SET SINGLE_USER";
            SqlCommand sqlCmd1 = new SqlCommand(sql, sqlConn);

            sql = "DROP DATABASE " + dBNameBrackets;
            SqlCommand sqlCmd2 = new SqlCommand(sql, sqlConn);

            // The kill procedure runs before the ALTER statements, and any failure in it is
            // ignored.
            KillDbUsers2(sqlConn, dBNameBrackets);

            try
            {
                int ret = sqlCmd0.ExecuteNonQuery();
                ret = sqlCmd1.ExecuteNonQuery();
            }
            finally
            {
            }

            try
            {
                // The DROP runs only if both ALTER statements succeeded, because an exception from
                // either one leaves the method before this point.
                int ret = sqlCmd2.ExecuteNonQuery();
            }
            finally
            {
                // The connection is closed in this finally block, so it is released whether the
                // DROP succeeds or fails.
                sqlConn.Close();
            }
        }
    }
}
