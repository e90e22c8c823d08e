using System;
using System.Linq;

namespace GALDALOR.ApplicationVersionManager.Core
{
    /// <summary>
    /// Provide services for AppVersionManager.
    /// </summary>
    public class AppVersionService
    {
        private IRegistryReader _registryReader;

        public AppVersionService(IDataContext dataContext)
        {
            AppVersionWriter = new AppVersionWriter(dataContext);
            AppVersionSearcher = new AppVersionSearcher(dataContext);
            _registryReader = new RegistryReader();
            // Runs during construction, so building the service may already rewrite the stored
            // catalogue.
            Initialize();
        }

        public AppVersionWriter AppVersionWriter { get; private set; }

        public AppVersionSearcher AppVersionSearcher { get; private set; }

        public IRegistryReader RegistryReader
        {
            get { return _registryReader; }
            set
            {
                _registryReader = value;
                // Assigning a new reader re-syncs at once, but only if the auto-update setting
                // allows it.
                Reload();
            }
        }

        public void Reload(bool alwaysUpdateFromRegistry = false)
        {
            Initialize(alwaysUpdateFromRegistry);
        }

        private void Initialize(bool alwaysUpdateFromRegistry = false) // internal method, since this method won't update if autoUpdateFromRegistry is false
        {
            try
            {
                if (alwaysUpdateFromRegistry || AppVersionSearcher.GetAutoUpdateFromRegistrySetting()) // if user choose to always re-sync with registry
                {
                    // get applications from registry
                    var retrievedApps = RegistryReader.RetrieveApplications().ToList();

                    // get old applications
                    var oldApplications = AppVersionSearcher.FindAllApplications().ToList();
                    retrievedApps.ForEach(app =>
                    {   // PLease be aware that in the .Net 3.5, 'oldApplications.Find()' must be used instead of 'oldApplications.IndexOf()'
                        // This relies on Application equality to match the same product and
                        // version between the registry and storage, so that the user's default
                        // choice is carried over.
                        int index = oldApplications.IndexOf(app);
                        if (index != -1)
                        {
                            app.IsDefault = oldApplications[index].IsDefault;
                        }
                    });

                    // According to the execution sequence, there will no 'virtual' applications in the old registered applications

                    // load new applications
                    oldApplications.RemoveAll(app => app.PersistenceType == PersistenceType.Temp);
                    // Old entries that also came back from the registry end up in the list twice.
                    // Registering them again replaces the duplicate only if RegisterAppVersion
                    // removes equal entries first.
                    oldApplications.AddRange(retrievedApps);
                    oldApplications.Sort();

                    // if autoSetLatestAsDefault is true, then each time when AVM service loads, it will check each products in the registry, 
                    // and automatically set the latest version as default
                    if (AppVersionSearcher.GetAutoSetLatestAsDefaultSetting())
                    {
                        oldApplications.ForEach(application => application.IsDefault = false);
                        var groups = from app in oldApplications
                                     group app by app.Name;
                        foreach (var group in groups)
                        {
                            // This relies on Application's sort order putting the newest version
                            // of each name first.
                            var app = group.First();    // Since the oldApplications is sorted, the first one is the expected one
                            app.IsDefault = true;
                        }
                    }

                    // Storage is cleared and rebuilt from the list. An exception part-way through
                    // leaves it partly written, and the catch only logs it.
                    AppVersionWriter.DeleteAllApplications();
                    oldApplications.ForEach(application => AppVersionWriter.RegisterApplication(application));
                }
                else if (AppVersionSearcher.GetAutoSetLatestAsDefaultSetting())
                {
                    var oldApplications = AppVersionSearcher.FindAllApplications().ToList();
                    oldApplications.ForEach(application => application.IsDefault = false);
                    oldApplications.Sort();
                    var groups = from app in oldApplications
                                 group app by app.Name;
                    foreach (var group in groups)
                    {
                        var app = group.First();    // Since the oldApplications is sorted, the first one is the expected one
                        app.IsDefault = true;
                    }

                    oldApplications.ForEach(application => AppVersionWriter.RegisterApplication(application));
                }
            }
            catch (Exception ex)
            {
                AppVersionLogger.LogError(ex.Message);
            }
        }
    }

    /// <summary>
    /// Implement some util methods for <code>AppVersionService</code>.
    /// </summary>
    public class AppVersionServiceLocator
    {
        private static AppVersionService _appVersionService = new AppVersionService(new XmlDataContext());   // default service.

        public static AppVersionService Default
        {
            get { return _appVersionService; }
            set { _appVersionService = value; }
        }
    }
}
