using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GALDALOR.ApplicationVersionManager.Core
{
    /// <summary>
    /// Provide a convenient interface to retrieve applications info from config files.
    /// </summary>
    public class AppVersionSearcher
    {
        private const string BIN_FOLDER = "bin";

        private readonly IDataContext _dataContext;

        public AppVersionSearcher(IDataContext dataContext)
        {
            _dataContext = dataContext;
        }

        /// <summary>
        /// Returns versions in the order the data context holds them. The list is not sorted.
        /// </summary>
        public IList<string> GetApplicationVersions(string appName)
        {
            return _dataContext.GetApplicationVersions(appName);
        }

        /// <summary>
        /// Query the specified application with application name and version number.
        /// Return <code>null</code> if it doesn't exist.
        /// </summary>
        /// <param name="appName">The app Name.</param>
        /// <param name="version">The version of application.</param>
        /// <param name="platform">The platform.</param>
        /// <returns></returns>
        public Application GetApplication(string appName, string version, string platform = null)
        {
            // A null or empty version means "use the default version". In that case platform is
            // ignored.
            if (string.IsNullOrEmpty(version))
            {
                return GetDefaultApplication(appName);
            }
            return _dataContext.GetApplication(appName, version, platform);
        }

        /// <summary>
        /// Retrieve the default application instance from the app repository.
        /// Return <code>null</code> if it is not found.
        /// </summary>
        /// <param name="appName">app name</param>
        /// <returns></returns>
        public Application GetDefaultApplication(string appName)
        {
            return _dataContext.GetDefaultApplication(appName);
        }

        /// <summary>
        /// Retrieve the executable path of the specified DH product.
        /// </summary>
        /// <param name="appName">application name</param>
        /// <param name="version">version number</param>
        /// <param name="platform"></param>
        /// <param name="defaultExeName"></param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public string GetExecutablePath(string appName, string version = null, string platform = null, string defaultExeName = null)
        {
            // Same rule as GetApplication: no version means the default version, and any platform
            // is ignored.
            var app = string.IsNullOrEmpty(version) ? _dataContext.GetDefaultApplication(appName) : _dataContext.GetApplication(appName, version, platform);
            if (app == null)
            {
                throw new Exception("Can not find the application with name '" + appName + "'");
            }

            if (!string.IsNullOrEmpty(app.ExeFilePath))
            {
                // When a default exe name is given, it replaces the file name but keeps the
                // registered folder. For example, C:\App\Bin\a.exe with "b" gives
                // C:\App\Bin\b.exe.
                return string.IsNullOrEmpty(defaultExeName) ? app.ExeFilePath : Path.Combine(Path.GetDirectoryName(app.ExeFilePath), defaultExeName + ".exe");
            }

            // This is the old logic of AVM, if there is no exeFilePath in registry, we should try to find the exe file according to install dir
            if (string.IsNullOrEmpty(app.InstallDir))
            {
                throw new Exception("Can not get the executable path for '" + appName + "' because no install dir found");
            }

            if (string.IsNullOrEmpty(defaultExeName))
            {
                throw new Exception("Please provide the default exe file name");
            }
            var binPath = Path.Combine(app.InstallDir, BIN_FOLDER);
            // For example, install dir C:\App with name "tool" gives C:\App\bin\tool.exe. The
            // file's existence is not checked.
            return Path.Combine(binPath, defaultExeName + ".exe");
        }

        /// <summary>
        /// Find all available applications which is ordered by application name.
        /// </summary>
        /// <returns></returns>
        public IList<Application> FindAllApplications()
        {
            // Ordering is by name only. Versions of one application keep the data context's order.
            var allApplications = _dataContext.FindAllApplications().OrderBy(application => application.Name);
            return allApplications.ToList();
        }

        /// <returns>always return true</returns>
        [Obsolete("This method is deprecated, please use GetAutoSetLatestAsDefaultSetting instead.")]
        public bool GetAutoUpdateSetting()
        {
            return true;
        }

        /// <summary>
        /// if true, each time AVM service loads, it will check each products in the registry, and automatically set the latest
        /// version as default; if false, AVM service will do nothing when retrieving products from the registry
        /// </summary>
        /// <returns></returns>
        public bool GetAutoSetLatestAsDefaultSetting()
        {
            return _dataContext.GetAutoSetLatestAsDefaultSetting();
        }

        /// <summary>
        /// if true, each time AVM service loads, it will check if there is any new products installed in the registry,
        /// and automatically register these products into the apps.config; if false, AVM service will do nothing when retrieving products from the registry
        /// </summary>
        /// <returns></returns>
        public bool GetAutoUpdateFromRegistrySetting()
        {
            return _dataContext.GetAutoUpdateFromRegistrySetting();
        }
    }
}
