/*
 * Creates and seeds the SQLite schema from embedded SQL scripts, and offers static helpers over
 * that database: cached employee and department lookups, project list filtering, key/value
 * settings kept in the Misc table, connection-string parsing and a file-based accessibility check.
 * TryConnect ties these together: when the database file is missing or under 100 bytes, it runs
 * both scripts in one transaction through ObjectFactory. Every non-query sent through
 * SqliteDataAccess bumps a counter that VacuumHandler persists. VacuumHandler raises a warning
 * event once that counter passes a configured limit, and it can run VACUUM on a background thread
 * to reset it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALDALOR.NMCP.WorkflowManager.Models;
using System.Data.SQLite;
using System.Windows;
using GALDALOR.NMCP.WorkflowManager.Sqlite.Properties;
using GALDALOR.NMCP.Common.Core;
using System.IO;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    public static class ObjectFactory
    {
        /// <summary>
        /// Returns true only when both scripts ran and the transaction committed. Any exception
        /// inside is turned into false.
        /// </summary>
        public static bool Initialize(string connectionString)
        {
            return ValidateDatabase(connectionString);
        }

        private static bool ValidateDatabase(string connectionString)
        {
            // BeginTransaction opens its own connection from the given string, or from the app
            // setting when the string is blank. Both scripts share that connection, so a failure
            // in the seed script also undoes the schema script.
            using (var transaction = SqliteDataAccess.BeginTransaction(connectionString))
            {
                try
                {
                    InitDatabase(transaction.Connection);
                    InitData(transaction.Connection);

                    transaction.Commit();
                    return true;
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    return false;
                }
            }
        }

        private static void InitDatabase(SQLiteConnection connection)
        {
            ExecuteEmbeddedSql(new System.Uri("pack://application:,,,/GALDALOR.NMCP.WorkflowManager.Sqlite;component/SQL/CreateDatabase.sql"), connection);
        }

        private static void InitData(SQLiteConnection connection)
        {
            ExecuteEmbeddedSql(new System.Uri("pack://application:,,,/GALDALOR.NMCP.WorkflowManager.Sqlite;component/SQL/InitData.sql"), connection);
        }

        private static void ExecuteEmbeddedSql(System.Uri uri, SQLiteConnection connection)
        {
            // Loads the script as a WPF pack resource compiled into this assembly. When no stream
            // comes back, nothing runs and no error is raised, so Initialize can still return
            // true.
            var streamInfo = Application.GetResourceStream(uri);
            if (streamInfo != null)
            {
                string text = new StreamReader(streamInfo.Stream).ReadToEnd();

                // The whole script text goes to one ExecuteNoQuery call on the transaction's
                // connection. That call leaves the connection open and ticks the vacuum counter
                // once.
                SqliteDataAccess.ExecuteNoQuery(text, connection);
            }
        }
    }

	public static class Utility
	{
		private static IEmployee logonUser = null;
		private static Dictionary<string, DepartmentInfo> departmentInfos;
		private static List<IEmployee> _allEmployees;

		/// <summary>
		/// On first read this builds an Employee from the Windows user name and saves it through
		/// SaveEmployee. Later reads return the cached instance without touching the database.
		/// </summary>
		public static IEmployee LogonUser
		{
			get
			{
				Employee employee = null;
				if (logonUser == null)
				{
					employee = new Employee(Environment.UserName);
					employee.SaveEmployee();
				}
				
				return logonUser ?? (logonUser = employee);
			}
		}

		public static Dictionary<string, GALDALOR.NMCP.WorkflowManager.Models.DepartmentInfo> DepartmentInfos
		{
			get
			{
				// Built once from Department.GetAllDepartments and cached for the life of the
				// process, so departments added later are not seen until a restart.
				if (departmentInfos == null)
				{
					var departments = Department.GetAllDepartments();

					departmentInfos = new Dictionary<string, DepartmentInfo>();

					foreach (var d in departments)
					{
						departmentInfos.Add(d.Key, new DepartmentInfo(d.Value.ShortName, d.Value.LongName));
					}
				}

				return departmentInfos;
			}
		}

		/// <summary>
		/// Returns non-historical employees ordered by Signature with an ordinal comparison, so
		/// case matters. For example, "Bob" sorts before "alice" because uppercase letters have
		/// lower code points.
		/// </summary>
		public static List<IEmployee> Employees()
		{
			var employees = Employees(false);

			employees.Sort((IEmployee x, IEmployee y) =>
			{
				return string.Compare(x.Signature, y.Signature, StringComparison.Ordinal);
			});

			return employees;
		}

		/// <summary>
		/// Reads every Employee row on each call, with no caching. Passing true keeps every row,
		/// historical or not, while false drops rows whose Employee reports IsHistorical. A missing
		/// Signature becomes an empty string rather than being skipped.
		/// </summary>
		public static List<IEmployee> Employees(bool showHistoricalOnly)
		{
			var employees = new List<IEmployee>();
			using (var table = SqliteDataAccess.ExecuteTable("SELECT * FROM Employee;", null))
			{
				foreach (DataRow row in table.Rows)
				{
					var e = new Employee(SqliteDataAccess.ReadData(row["Signature"], string.Empty));

					if (showHistoricalOnly || !e.IsHistorical)
					{
						employees.Add(e);
					}
				}
			}
			return employees;
		}

		/// <summary>
		/// Caches every employee with a non-empty signature, historical ones included. The list is
		/// filled on first access and never refreshed, so employees saved afterwards are not found
		/// by GetEmployeeBySignature.
		/// </summary>
		internal static List<IEmployee> AllEmployees
		{
			get
			{
				if (_allEmployees == null)
				{
					_allEmployees = new List<IEmployee>();
					using (var table = SqliteDataAccess.ExecuteTable("SELECT * FROM Employee;", null))
					{
						foreach (DataRow row in table.Rows)
						{
							string sig = SqliteDataAccess.ReadData<string>(row["Signature"], string.Empty);
							if (!string.IsNullOrEmpty(sig))
							{
								var e = new Employee(sig);
								_allEmployees.Add(e);
							}
						}
					}
				}
				return _allEmployees;
			}
		}

		/// <summary>
		/// Null or empty input returns null. Otherwise this returns the first cached employee whose
		/// signature matches ignoring case, so "abc" finds "ABC".
		/// </summary>
		internal static IEmployee GetEmployeeBySignature(string signature)
		{
			if (string.IsNullOrEmpty(signature))
				return null;
			return AllEmployees.FirstOrDefault(e => string.Equals(e.Signature, signature, StringComparison.OrdinalIgnoreCase));
		}

		public static ILightProjectsProxy FindAllProjectsProxy()
		{
			return ProjectObject.GetAllProjects();
		}

		public static ILightProjectsProxy AddProject(ILightProjectsProxy proxies, ILightProjectProxy proxy)
		{
			return ProjectObject.AddProject(proxies as Projects, proxy);
		}

		public static ILightProjectsProxy UpdateProject(ILightProjectsProxy proxies, ILightProjectProxy proxy)
		{
			return ProjectObject.AddProject(proxies as Projects, proxy);
		}

		public static ILightProjectsProxy DeleteProject(ILightProjectsProxy proxies, ILightProjectProxy proxy)
		{
			return ProjectObject.DeleteProject(proxies as Projects, proxy);
		}

		/// <summary>
		/// A project is kept only when all four filters pass. Each filter passes when it is blank,
		/// equals "All" in any case, or appears as a case-insensitive substring of its field. For
		/// example, statusFilter "act" keeps both "Active" and "Inactive".
		/// </summary>
		public static ILightProjectsProxy FilterProjects(ILightProjectsProxy projects, string nameFilter, string responsibleFilter, string unitFilter, string statusFilter)
		{
			var filteredProjects = new Projects();

			foreach (var project in projects)
			{
				if (string.IsNullOrWhiteSpace(nameFilter) || nameFilter.Equals("All", StringComparison.OrdinalIgnoreCase) || project.ProjectName.IndexOf(nameFilter, StringComparison.OrdinalIgnoreCase) >= 0)
				{
					if (string.IsNullOrWhiteSpace(responsibleFilter) || responsibleFilter.Equals("All", StringComparison.OrdinalIgnoreCase) || project.Responsible.IndexOf(responsibleFilter, StringComparison.OrdinalIgnoreCase) >= 0)
					{
						if (string.IsNullOrWhiteSpace(unitFilter) || unitFilter.Equals("All", StringComparison.OrdinalIgnoreCase) || project.Department.IndexOf(unitFilter, StringComparison.OrdinalIgnoreCase) >= 0)
						{
							if (string.IsNullOrWhiteSpace(statusFilter) || statusFilter.Equals("All", StringComparison.OrdinalIgnoreCase) || project.Status.IndexOf(statusFilter, StringComparison.OrdinalIgnoreCase) >= 0)
							{
								filteredProjects.Add(project);
							}
						}
					}
				}
			}
			return filteredProjects;
		}

		/// <summary>
		/// Settings live as Key/Value rows in the Misc table. A missing Manufacturer row makes
		/// ExecuteScalar return null, which is returned here as an empty string.
		/// </summary>
		public static string GetCompanyName()
		{
			var parameters = new Dictionary<string, object>() { { "@Key", "Manufacturer" } };
			var result = SqliteDataAccess.ExecuteScalar<string>("SELECT Value AS Value FROM Misc WHERE Key = @Key", null, parameters);

			return result ?? string.Empty;
		}

		/// <summary>
		/// This setter and the others below only update an existing row. If the key is absent, no
		/// row changes and the value is not stored.
		/// </summary>
		public static void SetCompanyName(string companyName)
		{
			var parameters = new Dictionary<string, object>() { { "@Key", "Manufacturer" }, { "@Value", companyName } };
			SqliteDataAccess.ExecuteNoQuery("UPDATE Misc SET Value = @Value WHERE Key = @Key", null, parameters);
		}

		/// <summary>
		/// The stored Value text passes through ExecuteScalar's decimal-separator normalization
		/// before it is converted to double.
		/// </summary>
		public static double GetMaximumDrawingSize()
		{
			var parameters = new Dictionary<string, object>() { { "@Key", "MaxDrawingSize" } };
			return SqliteDataAccess.ExecuteScalar<double>("SELECT Value AS Value FROM Misc WHERE Key = @Key", null, parameters);
		}

		/// <summary>
		/// Put the functions specifically designed to get the DenyWarn property
		/// </summary>
		/// <returns>
		/// </returns>
		public static int GetDenyWarn()
		{
			var parameters = new Dictionary<string, object>() { { "@Key", "DenyWarn" } };
			return SqliteDataAccess.ExecuteScalar<int>("SELECT Value AS Value FROM Misc WHERE Key = @Key", null, parameters);
		}

		public static double GetMaximumAttachmentSize()
		{
			var parameters = new Dictionary<string, object>() { { "@Key", "MaxAttachmentSize" } };
			return SqliteDataAccess.ExecuteScalar<double>("SELECT Value AS Value FROM Misc WHERE Key = @Key", null, parameters);
		}

		public static void SetMaximumAttachmentSize(double val)
		{
			var parameters = new Dictionary<string, object>() { { "@Key", "MaxAttachmentSize" }, { "@Value", val } };
			SqliteDataAccess.ExecuteNoQuery("UPDATE Misc SET Value = @Value WHERE Key = @Key", null, parameters);
		}

		public static void SetMaximumDrawingSize(double val)
		{
			var parameters = new Dictionary<string, object>() { { "@Key", "MaxDrawingSize" }, { "@Value", val } };
			SqliteDataAccess.ExecuteNoQuery("UPDATE Misc SET Value = @Value WHERE Key = @Key", null, parameters);
		}

		public static void SetDenyWarn(int val)
		{
			var parameters = new Dictionary<string, object>() { { "@Key", "DenyWarn" }, { "@Value", val } };
			SqliteDataAccess.ExecuteNoQuery("UPDATE Misc SET Value = @Value WHERE Key = @Key", null, parameters);
		}

		/// <summary>
		/// Unlike GetCompanyName, a missing row returns null here.
		/// </summary>
		public static string GetDatabaseVersion()
		{
			var parameters = new Dictionary<string, object>() { { "@Key", "DatabaseVersion" } };
			var result = SqliteDataAccess.ExecuteScalar<string>("SELECT Value AS Value FROM Misc WHERE Key = @Key", null, parameters);
			return result;
		}

		#region Check whether db can be accessed
		/// <summary>
		/// Check spcified or configured SqliteConnectionString to verify whether the database exists in corresponding path.
		/// </summary>
		/// <param name="sqliteCS">
		/// Connection string.
		/// </param>
		/// <returns>
		/// True: exsit.
		/// </returns>
		public static bool IsDatabaseAccessible(string sqliteCS = null)
		{
			// Only the file on disk is inspected and no connection is opened. Any exception while
			// resolving or inspecting the path yields false.
			try
			{
				string sqliteDbFile = GetSqliteDatabaseFile(sqliteCS);
				if (string.IsNullOrEmpty(sqliteDbFile) || !File.Exists(sqliteDbFile))
				{
					return false;
				}

				// Validate database integrity by checking for a minimum file size
				var info = new FileInfo(sqliteDbFile);
				if (info.Length < 100) // File is too small to be a valid database
				{
					return false;
				}

				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Check spcified or configured SqliteConnectionString to verify whether the database exists in corresponding path,
		/// create the database if it doesn't exist.
		/// </summary>
		/// <param name="connectionString">
		/// Connection string.
		/// </param>
		/// <returns>
		/// True: exist or create succeed.
		/// </returns>
		public static bool TryConnect(string connectionString)
		{
			try
			{
				// We should check whether database is accessible or not.
				if (IsDatabaseAccessible(connectionString))
				{
					return true;
				}
				// A file under 100 bytes counts as missing, so the creation scripts run against
				// it; they commit together or not at all.
				return ObjectFactory.Initialize(connectionString);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Get sqlite database file according to connection string.
		/// </summary>
		/// <param name="connectionString">
		/// Database connection string.
		/// </param>
		/// <returns>
		/// Database file.
		/// </returns>
		public static string GetSqliteDatabaseFile(string connectionString)
		{
			var db = string.Empty;
			// Only a null argument falls back to the SqliteConnectionString setting. An empty
			// string returns empty without consulting configuration.
			var cs = connectionString ?? ConfigurationHelper.GetAppSettingFromMachineryConfig("SqliteConnectionString");
			if (string.IsNullOrEmpty(cs))
			{
				return string.Empty;
			}

			// The connection string is split on ';' and then on the first '=', so a value may
			// contain '='. The key is matched without regard to case but with no trimming, so "
			// Data Source" does not match.
			var arr = cs.Split(';');
			foreach (var a in arr)
			{
				// For "Data Source=app.db;Version=3", the first piece splits into "Data Source"
				// and "app.db", and "app.db" is returned. A string with no data source key returns
				// empty.
				var info = a.Split(new[] { '=' }, 2);
				if (info.Length == 2)
				{
					var property = info[0];
					var value = info[1];
					if (string.Compare(property, "data source", true) == 0)
					{
						db = value;
						break;
					}
				}
			}

			return db;
		}
		#endregion
		
		#region Work Flow Manager Excitation Library
		/// <summary>
		/// Returns a new instance on every call. Any other enum value returns null, so callers must
		/// check the result.
		/// </summary>
		public static IExcitationLibrary GenerateExcitationLibrary(ExcitationLibraryType type)
		{
			switch (type)
			{
				case ExcitationLibraryType.EngineExcitation:
					return new EngineExcitationLibrary();
				case ExcitationLibraryType.MANMassElastic:
					return new MANMassElasticLibrary();
				case ExcitationLibraryType.CrankShaft:
					return new CrankShaftLibrary();
				default:
					return null;
			}
		}
		#endregion
	}

    /// <summary>
    /// Keeps a process-wide count of write commands in application Settings and compares it with
    /// VacuumLimit to tell subscribers whether a VACUUM is due. A limit of zero or below turns the
    /// warning off.
    /// </summary>
    public class VacuumHandler
    {
        private int _count;

        public event VacuumWarningEventHandler WarningEvent;

        public event VacuumResetEventHandler ResetEvent;

        private int vacuumlimit;

        /// <summary>
        /// Reading or setting the limit checks it against the counter and raises WarningEvent. The
        /// event carries true only when the limit is positive and the counter exceeds it: limit 500
        /// with counter 501 gives true, while counter 500 gives false. Because the getter raises
        /// the event too, the checks in Count and ResetMyself can invoke handlers more than once
        /// per call.
        /// </summary>
        public int VacuumLimit
        {
            get
            {
                if (WarningEvent != null)
                {
                    if (vacuumlimit > 0 && Counter > vacuumlimit)
                    {
                        WarningEvent?.Invoke(true);
                    }
                    else
                    {
                        WarningEvent?.Invoke(false);
                    }
                }

                return vacuumlimit;
            }
            set
            {
                vacuumlimit = value;
                if (WarningEvent != null)
                {
                    if (vacuumlimit > 0 && Counter > vacuumlimit)
                    {
                        WarningEvent?.Invoke(true);
                    }
                    else
                    {
                        WarningEvent?.Invoke(false);
                    }
                }
            }
        }

        public void ResetMyself()
        {
            Counter = 0;

            // With the counter just set to zero, this check can only come out false, so
            // subscribers are told no vacuum is needed.
            if (VacuumLimit > 0 && Counter > VacuumLimit)
            {
                WarningEvent?.Invoke(true);
            }
            else
            {
                WarningEvent?.Invoke(false);
            }
        }

        private VacuumHandler()
        {
            _count = 0;
        }

        private static VacuumHandler _vacuumHandler;

        public static VacuumHandler Singleton
        {
            get
            {
                // Created lazily on first access. The private constructor keeps this the only
                // instance.
                return _vacuumHandler ?? (_vacuumHandler = new VacuumHandler());
            }
        }

        /// <summary>
        /// SqliteDataAccess calls this after each non-query that reports zero or more affected
        /// rows.
        /// </summary>
        public void Count()
        {
            Counter++;

            if (VacuumLimit > 0 && Counter > VacuumLimit)
            {
                WarningEvent?.Invoke(true);
            }
            else
            {
                WarningEvent?.Invoke(false);
            }
        }

        public void PerformVacuum()
        {
            // VACUUM runs on a BackgroundWorker thread. RunWorkerCompleted then calls
            // VacuumCompleted, which raises ResetEvent.
            var bw = new System.ComponentModel.BackgroundWorker();
            bw.DoWork += DoVacuum;
            bw.RunWorkerCompleted += VacuumCompleted;
            bw.RunWorkerAsync();
        }

        private void DoVacuum(object sender, System.ComponentModel.DoWorkEventArgs args)
        {
            // This VACUUM goes through ExecuteNoQuery, which itself increments the counter. The
            // assignment after it brings the counter back to zero.
            SqliteDataAccess.ExecuteNoQuery("VACUUM;", null);
            Counter = 0;
        }

        private void VacuumCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs args)
        {
            ResetEvent();
        }

        private void DummyWarning(bool warn) 
        { 
        }

        void DummyReset()
        {
            Counter = 0;
        }

        /// <summary>
        /// Backed by Settings.Default.VacuumCounter and reloaded on every read, so values saved
        /// elsewhere are picked up. If Settings cannot be read, the last known value in _count is
        /// returned. A failed save is ignored, and _count stays unchanged when the Settings
        /// assignment itself throws.
        /// </summary>
        int Counter
        {
            get
            {
                try
                {
                    Settings.Default.Reload();
                    _count = Settings.Default.VacuumCounter;
                    return _count;
                }
                catch
                {
                    return _count;
                }
            }

            set
            {
                try
                {
                    Settings.Default.VacuumCounter = value;
                    _count = value;
                    Settings.Default.Save();
                }
                catch
                {
                }
            }
        }
    }

    /// <summary>
    /// Contravariant in T, so a parser for a base type can stand in for a derived one. Deserialize
    /// takes an existing object plus the content and returns a bool rather than a new instance.
    /// </summary>
    public interface IXmlParser<in T>
    {
        string Serialize(T obj);

        bool Deserialize(T obj, string content);
    }
}
