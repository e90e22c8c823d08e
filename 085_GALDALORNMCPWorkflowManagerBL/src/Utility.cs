/*
 * Routes the workflow manager's data and settings calls to either the Sqlite or the
 * EntityFramework back end, chosen by ObjectContainer.CurrentMode or by a mode passed in. Most
 * methods first return a fixed fallback when OfflineService.IsOffline is true, then switch on the
 * mode and forward to the matching back-end class. Modes with no case of their own get null, an
 * empty value, zero or -1, or fall to whichever back end the default branch names, and that choice
 * differs from method to method. One static field caches the employee list for Employees and
 * AdminUsers. Connection-string parsing, connection checks, a byte-size formatter and a process
 * restart sit alongside.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;

namespace GALDALOR.NMCP.WorkflowManager.BL
{
    public static class Utility
    {

        /// <summary>
        /// Dialog text for an unexpected model exception; it names the Continue and Exit choices
        /// that ExceptionActionDescription explains, so the two must change together. Both fields
        /// are public and writable, so any caller can replace the text.
        /// </summary>
        public static string ExceptionMessage = "An exception occurred due to unexpected operations with your model." + System.Environment.NewLine
                                                + "We recommend choosing 'Continue' to close this dialogue, save your model, and review the changes or restart the application.";
        public static string ExceptionActionDescription = "Continue: close this dialogue and return to the application. This provides a chance to save your data." 
                                                          + System.Environment.NewLine + System.Environment.NewLine
                                                          + "Exit: immediately close the application without saving your latest operations.";

        #region Fields
        /// <summary>
        /// Filled by Employees(). It is not tied to a mode, so after CurrentMode changes it still
        /// holds the previous back end's list until a call passes refresh: true.
        /// </summary>
        private static List<IEmployee> _employees;

        #endregion

        #region Methods
        /// <summary>
        /// Statistics come only from the EntityFramework back end; in Sqlite or NoConnection mode
        /// the result is null, so callers must check for it.
        /// </summary>
        public static DatabaseStatistics GetDatabaseStatistics()
        {
            switch (ObjectContainer.CurrentMode)
            {
                case ConnectionMode.EntityFramework:
                {
                    return EntityFramework.Utility.GetDatabaseStatistics();
                }
            }
            return null;
        }

        /// <summary>
        /// Only Sqlite supplies department data; other modes get a new empty dictionary on every
        /// read, so anything added to it is not kept.
        /// </summary>
        public static Dictionary<string, DepartmentInfo> DepartmentInfos
        {
            get
            {
                switch (ObjectContainer.CurrentMode)
                {
                    case ConnectionMode.Sqlite:
                    {
                        return Sqlite.Utility.DepartmentInfos;
                    }
                }
                return new Dictionary<string, DepartmentInfo>();
            }
        }

        public static IEmployee LogonUser
        {
            get
            {
                // Offline takes precedence over the mode: no back end is queried and the result is
                // null, as it also is for NoConnection.
                if (OfflineService.IsOffline)
                {
                    return null;
                }
                switch (ObjectContainer.CurrentMode)
                {
                    case ConnectionMode.Sqlite:
                    {
                        return Sqlite.Utility.LogonUser;
                    }
                    case ConnectionMode.EntityFramework:
                    {
                        return EntityFramework.Utility.LogonUser;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Resolved from the service container on each read, so it returns what was registered for
        /// the mode at bootstrap; GetSavingService instead builds a new instance for whatever mode
        /// it is given.
        /// </summary>
        public static IBackgroundSaving BackgroundSaving
        {
            get { return ServiceContainer.Current.GetObject<IBackgroundSaving>(); }
        }

        /// <summary>
        /// Any mode other than EntityFramework, NoConnection included, gets the Sqlite saver.
        /// </summary>
        public static IBackgroundSaving GetSavingService(ConnectionMode connectionMode)
        {
            switch (connectionMode)
            {
                case ConnectionMode.EntityFramework:
                    return new EntityFramework.BackgroundSaving();
                default:
                    return new Sqlite.BackgroundSaving();
            }
        }

        /// <summary>
        /// Sqlite checks that its database can be reached, while EntityFramework reads its own
        /// flag; other modes report false.
        /// </summary>
        public static bool IsDatabaseExisted(ConnectionMode connectionMode)
        {
            switch (connectionMode)
            {
                case ConnectionMode.Sqlite:
                {
                    return Sqlite.Utility.IsDatabaseAccessible();
                }
                case ConnectionMode.EntityFramework:
                {
                    return EntityFramework.Utility.IsDatabaseExisted;
                }
            }
            return false;
        }

        /// <summary>
        /// Only EntityFramework can look up a function by ID; every other mode returns null without
        /// a lookup.
        /// </summary>
        public static IMachineryFunction GetMachineryFunction(ConnectionMode mode, Guid funcID)
        {
            switch (mode)
            {
                case ConnectionMode.EntityFramework:
                    var funcService = new EntityFramework.Services.MachineryFunctionServices(null);
                    return funcService.FindFunction(funcID);
                default:
                    return null;
            }
        }

        public static ILightProjectsProxy FindAllProjectsProxy()
        {
            return FindAllProjectsProxy(ObjectContainer.CurrentMode);
        }

        /// <summary>
        /// Sqlite gets its own list; every other mode, NoConnection included, falls to the
        /// EntityFramework project set, which FilterProjects expects in those modes.
        /// </summary>
        public static ILightProjectsProxy FindAllProjectsProxy(ConnectionMode mode)
        {
            switch (mode)
            {
                case ConnectionMode.Sqlite:
                    return Sqlite.Utility.FindAllProjectsProxy();
                default:
                    return EntityFramework.ProjectsEntity.GetAllProjects();
            }
        }

        /// <summary>
        /// Returns a new, unsaved project object; every mode but Sqlite gets the EntityFramework
        /// type.
        /// </summary>
        public static ILightProject CreateProject(ConnectionMode mode)
        {
            switch (mode)
            {
                case ConnectionMode.Sqlite:
                    return new Sqlite.ProjectObject();
                default:
                    return new EntityFramework.LightProjectEntity();
            }
        }

        /// <summary>
        /// The Sqlite proxy is built from both the project ID and the scope, the EntityFramework
        /// proxy from the ID alone, so scope has no effect outside Sqlite mode.
        /// </summary>
        public static ILightProjectProxy CreateProjectProxy(ConnectionMode mode, Guid projId, IScope scope)
        {
            switch (mode)
            {
                case ConnectionMode.Sqlite:
                    return new Sqlite.ProjectObject(projId, scope);
                default:
                    return new EntityFramework.LightProjectProxyEntity(projId);
            }
        }
        public static void ResetContent()
        {
        }

        /// <summary>
        /// Returns the database file from a Sqlite connection string, or an empty string when the
        /// string is blank or has no data source. Because ParseConnectionString lowercases keys,
        /// 'Data Source' matches. Example: 'Data Source=db\app.sqlite;Version=3' yields
        /// db\app.sqlite; that is relative, so with the executable in C:\App the result is
        /// C:\App\db\app.sqlite. A rooted path is returned unchanged.
        /// </summary>
        public static string GetSqliteDb(string connectionString)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                return string.Empty;
            }
            var connectionStringDict = ParseConnectionString(connectionString);
            var dbFileName = connectionStringDict.ContainsKey("data source") ? connectionStringDict["data source"] : string.Empty;
            if (!string.IsNullOrWhiteSpace(dbFileName) && !Path.IsPathRooted(dbFileName))
            {
                // Relative paths resolve against the running executable's folder, not the working
                // directory, so the same file is found wherever the process was started from.
                var dir = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
                if (!string.IsNullOrWhiteSpace(dir))
                    dbFileName = Path.Combine(dir, dbFileName);
            }

            return dbFileName;
        }

        /// <summary>
        /// Try connect to SQL server
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns>true: success, false: failed</returns>
        public static bool CanConnectToServer(ConnectionString connectionString)
        {
            // In Sqlite mode this returns true without opening anything; only EntityFramework
            // actually tries the connection. The string overload below does test Sqlite.
            var mode = ObjectContainer.CurrentMode;
            switch (mode)
            {
                case ConnectionMode.EntityFramework:
                    return EntityFramework.Utility.TryConnect(connectionString);
                case ConnectionMode.NoConnection:
                    return false;
                case ConnectionMode.Sqlite:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Unlike the ConnectionString overload, this one really tries a Sqlite connection;
        /// NoConnection and any other mode give false.
        /// </summary>
        public static bool CanConnectToServer(string connectionString)
        {
            if (ObjectContainer.CurrentMode == ConnectionMode.EntityFramework)
                return EntityFramework.Utility.TryConnect(connectionString);

            return ObjectContainer.CurrentMode == ConnectionMode.Sqlite
                   && Sqlite.Utility.TryConnect(connectionString);
        }

        /// <summary>
        /// Outside Sqlite mode the list is cast to EntityFramework.ProjectsEntity, so it must come
        /// from FindAllProjectsProxy in the same mode; any other implementation throws
        /// InvalidCastException.
        /// </summary>
        public static ILightProjectsProxy FilterProjects(ILightProjectsProxy projectList, string nameFilter, string responsibleFilter,
            string unitFilter, string statusFilter)
        {
            switch (ObjectContainer.CurrentMode)
            {
                case ConnectionMode.Sqlite:
                    return Sqlite.Utility.FilterProjects(projectList, nameFilter, responsibleFilter, unitFilter, statusFilter);
                default:
                    {
                        var filteredList = EntityFramework.Utility.FilterProjects((EntityFramework.ProjectsEntity)projectList, nameFilter, 
                            responsibleFilter, unitFilter, statusFilter);
                        return filteredList;
                    }
            }
        }

        /// <summary>
        /// Every mode but EntityFramework, NoConnection included, gets a new Sqlite library on each
        /// call.
        /// </summary>
        public static IDesignCodeLibrary GetCodeLibrary(ConnectionMode mode)
        {
            switch (mode)
            {
                case ConnectionMode.EntityFramework:
                    return new EntityFramework.DesignCodeLibrary();
                default:
                    return new Sqlite.DesignCodeLibrary();
            }
        }

        /// <summary>
        /// Offline gives an empty name, while NoConnection falls to the EntityFramework lookup.
        /// </summary>
        public static string GetCompanyName()
        {
            if (OfflineService.IsOffline)
            {
                return "";
            }
            switch (ObjectContainer.CurrentMode)
            {
                case ConnectionMode.Sqlite:
                    return Sqlite.Utility.GetCompanyName();
                default:
                    return EntityFramework.Utility.GetCompanyName();
            }
        }

        /// <summary>
        /// Reloads when asked, when nothing is cached, or when the cached list is empty, so an
        /// empty result is fetched again on every call. The cached list itself is returned, so a
        /// caller that changes it changes the cache.
        /// </summary>
        public static List<IEmployee> Employees(bool refresh = false)
        {
            if ((refresh || _employees == null) || (_employees.Count==0))
            {
                switch (ObjectContainer.CurrentMode)
                {
                    case ConnectionMode.Sqlite:
                        _employees = Sqlite.Utility.Employees();
                        break;
                    case ConnectionMode.EntityFramework:
                        _employees = EntityFramework.Utility.Employees();
                        break;
                    default:
                        _employees = new List<IEmployee>();
                        break;
                }


            }
            return _employees;
        }
        
        /// <summary>
        /// Builds a new list on each read from the cached employees, keeping anyone with IsOrgAdmin
        /// or IsToolAdmin set; it does not force a refresh.
        /// </summary>
        public static List<IEmployee> AdminUsers=>
            Employees().Where(emp => emp.IsOrgAdmin || emp.IsToolAdmin).ToList();

        /// <summary>
        /// When offline or in NoConnection mode the name is dropped without error.
        /// </summary>
        public static void SetCompanyName(string companyName)
        {
            if (OfflineService.IsOffline)
            {
                return;
            }
            switch (ObjectContainer.CurrentMode)
            {
                case ConnectionMode.Sqlite:
                    Sqlite.Utility.SetCompanyName(companyName);
                    break;
                case ConnectionMode.EntityFramework:
                    EntityFramework.Utility.SetCompanyName(companyName);
                    break;
            }
        }
        public static void Validate(string connection)
        {
            Validate(ObjectContainer.CurrentMode, connection);
        }

        /// <summary>
        /// Message of the InvalidOperationException thrown by Validate when an EntityFramework
        /// connection test fails.
        /// </summary>
        private static string EF_CONNECTFAILURE = "Cannot detect the SQL Server database. \nPossible reasons: SQL Server system or database does not exist, or you don't have permission to access to the database.";

        /// <summary>
        /// Sqlite mode initialises the Sqlite object factory with the connection, EntityFramework
        /// mode only tests it and throws on failure, and other modes do nothing. Success is
        /// signalled by returning, so callers catch InvalidOperationException for the
        /// EntityFramework failure.
        /// </summary>
        public static void Validate(ConnectionMode mode, string connection)
        {
            switch (mode)
            {
                case ConnectionMode.Sqlite:
                    {
                        Sqlite.ObjectFactory.Initialize(connection);
                    }
                    break;
            }
            if (mode == ConnectionMode.EntityFramework)
            {
                if (!EntityFramework.Utility.TryConnect(connection))
                {
                    throw new InvalidOperationException(EF_CONNECTFAILURE);
                }
            }
        }

        /// <summary>
        /// Returns null when offline; otherwise a new library on each call, Sqlite for every mode
        /// but EntityFramework.
        /// </summary>
        public static ICalculationToolLibrary GetCalculationToolLibrary(ConnectionMode mode)
        {
            if (OfflineService.IsOffline)
            {
                return null;
            }
            switch (mode)
            {
                case ConnectionMode.EntityFramework:
                    return new EntityFramework.CalculationToolLibrary();
                default:
                    return new Sqlite.CalculationToolLibrary();
            }
        }

        /// <summary>
        /// -1 means no count is available (offline or no back end), so callers must not treat it as
        /// a number of employees.
        /// </summary>
        public static int GetEmployeeNumbers()
        {
            if (OfflineService.IsOffline)
            {
                return -1;
            }
            switch (ObjectContainer.CurrentMode)
            {
                case ConnectionMode.Sqlite:
                    return Sqlite.Employee.CountEmployees();
                case ConnectionMode.EntityFramework:
                    return EntityFramework.EmployeeEntity.CountEmployees();
                default:
                    return -1;
            }
        }

        public static void BeforeClosingCalculationForm()
        {
        }

        /// <summary>
        /// 0.0 is the fallback when offline or without a back end; SetMaximumDrawingSize stores
        /// nothing in those same cases.
        /// </summary>
        public static double GetMaximumDrawingSize()
        {
            if (OfflineService.IsOffline)
            {
                return 0.0;
            }
            switch (ObjectContainer.CurrentMode)
            {
                case ConnectionMode.Sqlite:
                    return Sqlite.Utility.GetMaximumDrawingSize();
                case ConnectionMode.EntityFramework:
                    return EntityFramework.Utility.GetMaximumDrawingSize();
                default:
                    return 0.0;
            }
        }

        /// <summary>
        /// Reads the DenyWarn setting from the back end; offline and NoConnection both give 0.
        /// </summary>
        public static int GetDenyWarn()
        {
            if (OfflineService.IsOffline)
            {
                return 0;
            }
            switch (ObjectContainer.CurrentMode)
            {
                case ConnectionMode.Sqlite:
                    return Sqlite.Utility.GetDenyWarn();
                case ConnectionMode.EntityFramework:
                    return EntityFramework.Utility.GetDenyWarn();
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Uses the same offline and no-back-end fallback of 0.0 as GetMaximumDrawingSize.
        /// </summary>
        public static double GetMaximumAttachmentSize()
        {
            if (OfflineService.IsOffline)
            {
                return 0.0;
            }
            switch (ObjectContainer.CurrentMode)
            {
                case ConnectionMode.Sqlite:
                    return Sqlite.Utility.GetMaximumAttachmentSize();
                case ConnectionMode.EntityFramework:
                    return EntityFramework.Utility.GetMaximumAttachmentSize();
                default:
                    return 0.0;
            }
        }

        /// <summary>
        /// Writes are dropped while offline or in NoConnection mode, so a value set then is never
        /// stored.
        /// </summary>
        public static void SetMaximumAttachmentSize(double val)
        {
            if (OfflineService.IsOffline)
            {
                return;
            }
            switch (ObjectContainer.CurrentMode)
            {
                case ConnectionMode.Sqlite:
                    Sqlite.Utility.SetMaximumAttachmentSize(val);
                    break;
                case ConnectionMode.EntityFramework:
                    EntityFramework.Utility.SetMaximumAttachmentSize(val);
                    break;
            }
        }
        public static void SetMaximumDrawingSize(double val)
        {
            if (OfflineService.IsOffline)
            {
                return;
            }
            switch (ObjectContainer.CurrentMode)
            {
                case ConnectionMode.Sqlite:
                    Sqlite.Utility.SetMaximumDrawingSize(val);
                    break;
                case ConnectionMode.EntityFramework:
                    EntityFramework.Utility.SetMaximumDrawingSize(val);
                    break;
            }
        }

        /// <summary>
        /// Follows the same rule as the other setters: writes made offline or in NoConnection mode
        /// are lost.
        /// </summary>
        public static void SetDenyWarn(int val)
        {
            if (OfflineService.IsOffline)
            {
                return;
            }
            switch (ObjectContainer.CurrentMode)
            {
                case ConnectionMode.Sqlite:
                    Sqlite.Utility.SetDenyWarn(val);
                    break;
                case ConnectionMode.EntityFramework:
                    EntityFramework.Utility.SetDenyWarn(val);
                    break;
            }
        }

        /// <summary>
        /// Only EntityFramework reports a version; Sqlite and NoConnection give an empty string.
        /// </summary>
        public static string GetDatabaseVersion()
        {
            switch (ObjectContainer.CurrentMode)
            {
                case ConnectionMode.EntityFramework:
                    return EntityFramework.Utility.GetDatabaseVersion();
                default:
                    return string.Empty;
            }
        }

        public static BindingList<IPart> LoadParts()
        {
            switch (ObjectContainer.CurrentMode)
            {
                case ConnectionMode.Sqlite:
                    {
                        return new BindingList<IPart>();
                    }
                case ConnectionMode.EntityFramework:
                    {
                        return new BindingList<IPart>();
                    }
                default:
                    return new BindingList<IPart>();
            }
        }

        /// <summary>
        /// Saves the logon user of the given mode through SaveEmployee.
        /// </summary>
        public static void InitUser(ConnectionMode mode)
        {
            var user = GetLogonUser(mode);
            user.SaveEmployee();
        }
        private static IEmployee GetLogonUser(ConnectionMode mode)
        {
            switch (mode)
            {
                case ConnectionMode.EntityFramework:
                    return EntityFramework.Utility.LogonUser;
                default:
                    var sqlLiteUser = Sqlite.Utility.LogonUser;
                    // Falls back to a new Sqlite employee named after Environment.UserName, so
                    // InitUser has a user to save in every mode but EntityFramework even before
                    // one is stored.
                    return sqlLiteUser ?? new Sqlite.Employee(Environment.UserName);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Empty parts, such as one left by a trailing ';', are skipped; a non-empty part with no
        /// '=' makes pair[1] throw IndexOutOfRangeException. A repeated key makes ToDictionary
        /// throw ArgumentException. Only the first '=' splits a part, so a value may contain '='.
        /// </summary>
        private static IDictionary<string, string> ParseConnectionString(string connectionString)
        {
            // Keys are trimmed and lowercased so lookups such as GetSqliteDb's 'data source'
            // ignore case and spacing; values are trimmed but keep their case.
            return connectionString
                .Split(';')
                .Where(part => !string.IsNullOrWhiteSpace(part))
                .Select(part => part.Trim().Split(new[] { '=' }, 2))
                .ToDictionary(pair => pair[0].ToLower().Trim(), pair => pair[1].Trim());
        }

        /// <summary>
        /// Dispatches on CurrentMode, not on the string, so a Sqlite string tested in
        /// EntityFramework mode goes to the EntityFramework check.
        /// </summary>
        public static bool TryConnect(string connectionString)
        {
            switch (ObjectContainer.CurrentMode)
            {
                case ConnectionMode.Sqlite:
                    {
                        return Sqlite.Utility.TryConnect(connectionString);
                    }
                case ConnectionMode.EntityFramework:
                    {
                        return EntityFramework.Utility.TryConnect(connectionString);
                    }
            }
            return false;
        }

        /// <summary>
        /// Divides by 1024 until the value drops below 1024 and names the unit reached; 'N' uses
        /// the current culture's decimals and group separator. Example: 1536 is not below 1024,
        /// becomes 1.5 and gives '1.50 kB'; 5 × 1024⁴ passes all four units and gives '5.00 TB'.
        /// Negative sizes stay in bytes.
        /// </summary>
        public static string GetSizeString(double size)
        {
            string[] sizes = { "bytes", "kB", "MB", "GB" };
            foreach (var unit in sizes)
            {
                if (size < 1024)
                {
                    return size.ToString("N") + " " + unit;
                }
                size /= 1024;
            }
            return size.ToString("N") + " TB";
        }

        public static bool IsCaldeLioUser
        {
            // Compares the current user's Windows domain with a fixed name, ignoring case.
            get { return Environment.UserDomainName.Equals("CALDELIO", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// https://stackoverflow.com/questions/283833/restart-my-wpf-application/284713#284713 
        /// </summary>
        public static void Restart()
        {
            string[] args = Environment.GetCommandLineArgs();

            // The first element is the executable path, so it is blanked and only the remaining
            // arguments are passed to the new process.
            args[0] = "";
            for (int i = 1; i < args.Length; i++)
            {
                // Arguments containing a space are wrapped in quotes so they survive being joined
                // into one string; for example C:\My Files\m.dat is passed as "C:\My Files\m.dat".
                if (args[i].IndexOf(' ') >= 0)
                {
                    args[i] = "\"" + args[i] + "\"";
                }
            }
            try
            {
                // Windows are hidden before the new process starts so two copies are not shown at
                // once; Environment.Exit(0) then ends this process, and on any exception the
                // method returns without exiting.
                foreach (var win in Application.Current.Windows)
                    ((Window)win).Hide();
                // Trim removes the leading space left by the blanked first argument.
                System.Diagnostics.Process.Start(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName, String.Join(" ", args).Trim());
                Environment.Exit(0);
            }
            catch
            {

            }
        }



        #endregion


    }
}
