/*
 * Chooses the database back end from the app setting "Data Source Type" and creates the matching
 * data access class by reflection. The public Plugin calls read the DataSource property, which
 * settles the back end once per process. They then hand that back end's config key, assembly name
 * and class name to the private loader, which builds the instance. The public method finally calls
 * Initialize with the connection string. Static fields hold the back end, the optional assembly
 * path and a flag, so the configuration is not read again after a successful read. The syncRoot
 * lock guards both configuration reads.
 */
using System;
using System.Configuration;
using System.Reflection;
using System.Threading;
using log4net;

namespace GALDALOR.BRIX.BRUM.DA
{
    public class DataAccessPlugin
    {
        private static object syncRoot = new object();
        /// <summary>
        /// Undefined means not yet resolved; the getter keeps looping until some other value is
        /// stored here.
        /// </summary>
        private static DataSource datasource = DataSource.Undefined;
        private static string dataAccessAssemblyPath = null;
        /// <summary>
        /// Set after the first locked attempt to read the assembly path, whether or not a path was
        /// found; it stays false when the lock was not obtained, so a later call tries again.
        /// </summary>
        private static bool triedToLoad = false;
        private static ILog log;

        /// <summary>
        /// Creates the logger on first use.
        /// </summary>
        private static ILog Log
        {
            get
            {
                if (log == null)
                {
                    log = log4net.LogManager.GetLogger(typeof(DataAccessPlugin));
                }

                return log;
            }
        }

        public static DataSource DataSource
        {
            get
            {
                // Each pass waits up to 20 ms for the lock; a thread that cannot get it loops and
                // checks again, and returns once another thread has stored a value.
                while (datasource == DataSource.Undefined)
                {
                    if (Monitor.TryEnter(syncRoot, 20))
                    {
                        try
                        {
                            // Checked again inside the lock because another thread may have set
                            // the value while this one waited.
                            if (datasource == DataSource.Undefined)
                            {
                                AppSettingsReader objAppsettings = new AppSettingsReader();
                                object type = null;
                                try
                                {
                                    // A missing key makes AppSettingsReader throw
                                    // InvalidOperationException, which here selects the SQL Server
                                    // default; a present value must match an enum name such as
                                    // "Oracle", or Enum.Parse throws.
                                    type = objAppsettings.GetValue("Data Source Type", System.Type.GetType("System.String"));
                                }
                                catch (InvalidOperationException)
                                {
                                    type = null;
                                }
                                if (type == null)
                                    datasource = DataSource.SQLServer;
                                else
                                    datasource = (DataSource) Enum.Parse(typeof(DataSource), type.ToString());

                                // A setting that explicitly names Undefined is rejected here
                                // rather than stored.
                                if (datasource == DataSource.Undefined)
                                    throw new NotSupportedException("Not supported datasource");
                            }
                        }
                        finally
                        {
                            Monitor.Exit(syncRoot);
                        }
                    }
                }
                return datasource;
            }
        }

        public DataAccessPlugin()
        {
        }

        /// <summary>
        /// Assembly loader n dynamic invoker. assumes no connection string configured in the connectionStrings section
        /// </summary>
        /// <returns>and instance of an IDataAccess type object specific for each data source.</returns>
        public static IDataAccess Plugin()
        {
            return Plugin(string.Empty);
        }

        /// <summary>
        /// Assembly loader n dynamic invoker.
        /// </summary>
        /// <returns>and instance of an IDataAccess type object specific for each data source.</returns>
        public static IDataAccess Plugin(string connectionstring)
        {
            IDataAccess plugin = null;
            // Each back end maps to its own config key, assembly name and full class name, so a
            // new back end needs its own case here.
            switch (DataSource)
            {
                case DataSource.SQLServer:
                    plugin = Plugin("SQL Server Data Access Assembly",
                                     "GALDALOR.BRIX.BRUM.DataAccess.SQL",
                                     "GALDALOR.BRIX.BRUM.DA.SQL.SQLServerDataAccess");
                    break;
                case DataSource.Oracle:
                    plugin = Plugin("Oracle Data Access Assembly",
                                     "GALDALOR.BRIX.BRUM.DataAccess.Oracle",
                                     "GALDALOR.BRIX.BRUM.DA.Oracle.OracleDataAccess");
                    break;
                default:
                    throw new ConfigurationErrorsException("Not a defined Data Source Type");
            }
            // Runs on every call, so each caller gets a fresh instance set up with its own
            // connection string, or an empty one from the parameterless overload.
            plugin.Initialize(connectionstring);
            return plugin;
        }

        /// <summary>
        /// Load the dataaccess assembly for use.
        /// </summary>
        private static IDataAccess Plugin(string assemblyNameConfigKey, string dataAccessAssemblyName, string className)
        {
            AppSettingsReader objAppsettingsReader = new AppSettingsReader();
            if (triedToLoad == false)
            {
                // If the lock is not free within 50 ms, the path is not read on this call and the
                // assembly is loaded by name alone.
                if (Monitor.TryEnter(syncRoot, 50))
                {
                    //only a single thread will access the lock at a time. We need to ensure the assembly is loaded correctly
                    try
                    {
                        // Whichever back end loads first supplies the path, and later calls reuse
                        // it without reading the config again.
                        dataAccessAssemblyPath = (string)objAppsettingsReader.GetValue(assemblyNameConfigKey, System.Type.GetType("System.String"));
                        //if nothing was found in the configuration file then load the one in the bin directory
                    }
                    catch (InvalidOperationException)
                    {
                        dataAccessAssemblyPath = null;
                    }
                    finally
                    {
                        triedToLoad = true;
                        Monitor.Exit(syncRoot);
                    }
                }
                else
                    Log.Warn("Unable to obtain lock");
            }
            AssemblyName dllname = new AssemblyName(dataAccessAssemblyName);
            Assembly assembly = null;
            // With a configured path, CodeBase points Assembly.Load at that file; otherwise the
            // assembly is located by name through normal probing.
            if (!string.IsNullOrEmpty(dataAccessAssemblyPath))
                dllname.CodeBase = dataAccessAssemblyPath;

            assembly = Assembly.Load(dllname);

            // Passing true makes GetType throw when the class is absent from the assembly.
            Type test = assembly.GetType(className, true);
            if (test == null)
                Log.Fatal("DataAccessAssembly does not implement IDataAccess");
            
            // The class needs a public parameterless constructor; the as cast yields null if the
            // type does not implement IDataAccess.
            IDataAccess testinstance = Activator.CreateInstance(test) as IDataAccess;
            return testinstance;
        }
    }
}
