/*
 * Implements IDataContext over one in-process list and two flags, both true by default, so nothing
 * survives the process.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace GALDALOR.ApplicationVersionManager.Core
{
    /// <summary>
    /// Keeps the application versions and settings in memory only.
    /// </summary>
    public class MemoryDataContext : IDataContext
    {
        private readonly IList<Application> _applications = new List<Application>();
        
        private bool _autoSetLatestAsDefault = true;
        
        private bool _autoUpdateFromRegistry = true;

        #region IVersionStorage Members

        public IList<string> GetApplicationVersions(string appName)
        {
            // Name matching here and in the lookups below is exact and case-sensitive.
            return _applications.Where(sAppModel => sAppModel.Name == appName).Select(sAppModel => sAppModel.VersionNumber).ToList();
        }

        public Application GetApplication(string appName, string version, string platform = null)
        {
            // Platform is compared with ==, so a null platform matches only entries whose Platform
            // is null; Single throws if more than one entry matches all three values.
            var result = _applications.Where(sAppModel => sAppModel.Name == appName && sAppModel.VersionNumber == version && sAppModel.Platform == platform);
            return result.Any() ? result.Single() : null;
        }

        public void RegisterAppVersion(Application application)
        {
            // An entry equal under Application's Equals is removed first, so re-registering
            // replaces it and moves it to the end instead of adding a duplicate.
            if (_applications.Contains(application))
            {
                _applications.Remove(application);
            }
            _applications.Add(application);
        }

        public IList<Application> FindAllApplications()
        {
            // Returns the stored list itself, so callers that change it change the context;
            // AppVersionSearcher copies it into a new sorted list.
            return _applications;
        }

        public void DeleteApplication(Application application)
        {
            _applications.Remove(application);
        }

        public void DeleteAllApplications()
        {
            _applications.Clear();
        }

        public Application GetDefaultApplication(string appName)
        {
            // If several entries for a name are marked default, the earliest registered one wins;
            // null when none is.
            var query = FindAllApplications().Where(a => a.Name == appName && a.IsDefault);
            return query.Any() ? query.First() : null;
        }

        public bool GetAutoSetLatestAsDefaultSetting()
        {
            return _autoSetLatestAsDefault;
        }

        public void SetAutoSetLatestAsDefaultSetting(bool isAutoSetLatestAsDefault)
        {   
            _autoSetLatestAsDefault = isAutoSetLatestAsDefault;
        }


        public bool GetAutoUpdateFromRegistrySetting()
        {
            return _autoUpdateFromRegistry;
        }

        public void SetAutoUpdateFromRegistrySetting(bool isAutoUpdateFromRegistry)
        {
            _autoUpdateFromRegistry = isAutoUpdateFromRegistry;
        }
        #endregion
    }
}
