/*
 * Forwards every write operation, registration, deletion and the two settings, to the IDataContext
 * given at construction, with no checks of its own; the obsolete auto-update setter does nothing.
 */
using System;

namespace GALDALOR.ApplicationVersionManager.Core
{
    /// <summary>
    /// Provide an convenient interface to manage the local application version.
    /// </summary>
    public class AppVersionWriter
    {
        private readonly IDataContext _dataContext;

        public AppVersionWriter(IDataContext dataContext)
        {
            _dataContext = dataContext;
        }

        public void RegisterApplication(Application application)
        {
            _dataContext.RegisterAppVersion(application);
        }

        public void DeleteApplication(Application application)
        {
            _dataContext.DeleteApplication(application);
        }

        /// <summary>
        /// The service's registry sync calls this first and then registers each merged application
        /// again, so anything not re-registered afterwards is lost.
        /// </summary>
        public void DeleteAllApplications()
        {
            _dataContext.DeleteAllApplications();
        }

        /// <param name="autoUpdate">Has no effect</param>
        [Obsolete("This method is deprecated, please use SetAutoSetLatestAsDefaultSetting instead.")]
        public void SetAutoUpdateSetting(bool autoUpdate)
        {
        }

        /// <summary>
        /// Read back through AppVersionSearcher, which shares this same data context when both are
        /// built by AppVersionService.
        /// </summary>
        public void SetAutoSetLatestAsDefaultSetting(bool autoSetLatestAsDefault)
        {
            _dataContext.SetAutoSetLatestAsDefaultSetting(autoSetLatestAsDefault);
        }

        public void SetAutoUpdateFromRegistrySetting(bool autoUpdateFromRegistry)
        {
            _dataContext.SetAutoUpdateFromRegistrySetting(autoUpdateFromRegistry);
        }
    }
}
