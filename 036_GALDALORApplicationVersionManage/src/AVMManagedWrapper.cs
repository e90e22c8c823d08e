using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;

namespace GALDALOR.ApplicationVersionManager.Core
{
    /// <summary>
    /// This wrapper aim to provide a wrapper which is more friendly to COM environment (ie. VB using 'as object' to declare a variable)
    /// The problem is that generic class can not be exposed to COM, as a result, we need to play some tricks here.
    ///
    /// COM client will be confused when a method returns a 'Application' instance whose property will be show in intellisense list, 
    /// we really don't know or remember why, so wrap it by our self (ApplicationWrapper), for more information, please refer http://ldapwiki.com/wiki/Wrapping%20Strongly%20Typed%20List%20interfaces%20for%20COM%20interop
    /// To simplify the wrapper for applications (just make it public, without some attribute decoration), we just leave the complexity for AVMManagedWrapper
    /// Exposing ApplicationWrapper to COM won't pass down anything to COM client, since IApplicationWrapper is our new way to interact with COM client, not the ApplicationWrapper
    /// </summary>


    [ClassInterface(ClassInterfaceType.None)]
    [Guid("5911F9E5-B8B3-4E82-A02B-4732D913C9BE")]
    [SuppressMessage("Sonar.Major",
        "CS4040: Implicitly capturing closure",
        Justification = "Does not know why the warning is raised, so suppress this warning")]
    public class AVMManagedWrapper : IAVMManagedWrapper
    {
        /// <summary>
        /// Every member goes through AppVersionServiceLocator.Default, so replacing Default changes
        /// what all COM clients see.
        /// </summary>
        public string[] GetApplicationVersions(string appName)
        {
            return AppVersionServiceLocator.Default.AppVersionSearcher.GetApplicationVersions(appName).ToArray();
        }

        /// <summary>
        /// The data context returns null when nothing is found, and the wrapper constructor then
        /// throws. COM clients receive an error rather than an empty object.
        /// </summary>
        public ApplicationWrapper GetApplication(string appName, string version)
        {
            var app = AppVersionServiceLocator.Default.AppVersionSearcher.GetApplication(appName, version);

            return new ApplicationWrapper(app);
        }

        public ApplicationWrapper GetDefaultApplication(string appName)
        {
            var app = AppVersionServiceLocator.Default.AppVersionSearcher.GetDefaultApplication(appName);

            return new ApplicationWrapper(app);
        }

        /// <summary>
        /// Returns one of two fixed strings, depending on bl.
        /// </summary>
        public void GetStr(bool bl, out string str)
        {
            str = bl ? "haha" : "goli";
        }

        public ApplicationWrapper[] FindAllApplications()
        {
            var apps = AppVersionServiceLocator.Default.AppVersionSearcher.FindAllApplications();
            // apps is an IList, so Count() reads its Count each time and does not re-enumerate.
            var wrappers = new ApplicationWrapper[apps.Count()];

            for (int index = 0; index < apps.Count(); index++)
            {
                wrappers[index] = new ApplicationWrapper(apps[index]);
            }

            return wrappers;
        }

        /// <summary>
        /// Retrieve the auto_setting setting.
        /// Always return <code>true</code>
        /// </summary>
        /// <returns></returns>
        [Obsolete("This method is deprecated, please use GetAutoSetLatestAsDefaultSetting instead.")]
        public bool GetAutoUpdateSetting()
        {
            return true;
        }

        /// <summary>
        /// Set whether to auto update the application configuration file.
        /// </summary>
        /// <param name="autoUpdate"></param>
        [Obsolete("This method is deprecated, please use SetAutoSetLatestAsDefaultSetting instead.")]
        public void SetAutoUpdateSetting(bool autoUpdate)
        {
            // do nothing
        }

        public bool GetAutoSetLatestAsDefaultSetting()
        {
            return AppVersionServiceLocator.Default.AppVersionSearcher.GetAutoSetLatestAsDefaultSetting();
        }

        public bool GetAutoUpdateFromRegistrySetting()
        {
            return AppVersionServiceLocator.Default.AppVersionSearcher.GetAutoUpdateFromRegistrySetting();
        }

        public void SetAutoSetLatestAsDefaultSetting(bool autoSetLatestAsDefault)
        {
            AppVersionServiceLocator.Default.AppVersionWriter.SetAutoSetLatestAsDefaultSetting(autoSetLatestAsDefault);
        }

        public void SetAutoUpdateFromRegistrySetting(bool autoUpdateFromRegistry)
        {
            AppVersionServiceLocator.Default.AppVersionWriter.SetAutoUpdateFromRegistrySetting(autoUpdateFromRegistry);
        }

        /// <summary>
        /// An entry that equals an existing one is registered in its place. No default flags are
        /// recalculated here.
        /// </summary>
        public void RegisterApplication(string name, string version, bool isDefault, string installPath, string exeFilePath, string productType)
        {
            AppVersionServiceLocator.Default.AppVersionWriter.RegisterApplication(new Application
                                                                                      {
                                                                                          Name = name, VersionNumber = version, IsDefault = isDefault, InstallDir = installPath, ExeFilePath = exeFilePath, ProductType = productType
                                                                                      });
        }

        /// <summary>
        /// Only name and version are set, so deletion depends on equality matching those two
        /// fields.
        /// </summary>
        public void DeleteApplication(string name, string version)
        {
            AppVersionServiceLocator.Default.AppVersionWriter.DeleteApplication(new Application
                                                                                    {Name = name, VersionNumber = version});
        }
    }
}
