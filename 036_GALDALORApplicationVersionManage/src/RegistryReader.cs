/*
 * Lists installed applications under HKLM\Software\GALDALOR, first in the 32-bit registry view and
 * then, on a 64-bit OS, in the 64-bit view. Each entry is tagged "32" or "64" for the view it came
 * from. RetrieveApplications opens each view and passes the key to GetApplications.
 * GetApplications walks application-name subkeys, then version subkeys, and builds one Application
 * per version from its values. It also adds an entry for each listed component whose executable
 * exists under the install directory. AppNameHelper supplies categories, component lists and a
 * fallback exe path, and problems are logged through AppVersionLogger rather than thrown.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace GALDALOR.ApplicationVersionManager.Core
{
    /// <summary>
    /// Lists installed GALDALOR applications from HKLM\Software\GALDALOR, laid out as application
    /// name, then version number, then value names.
    /// </summary>
    public class RegistryReader : IRegistryReader
    {
        /// <summary>
        /// Path relative to the LocalMachine hive; the same path is opened in both registry views,
        /// so an application registered in both appears twice with different Platform values.
        /// </summary>
        private const string GaldalorKey = @"Software\GALDALOR";
        /// <summary>
        /// Value names read from each version key; a version is listed when at least one of
        /// InstallDir and ExeFilePath is present.
        /// </summary>
        private const string InstallDir = "InstallDir";
        private const string ExeFilePath = "ExeFilePath";
        private const string ProductType = "ProductType";
        private const string UserManualPath = "UserManualPath";

        public IEnumerable<Application> RetrieveApplications()
        {
            var ret = new List<Application>();

            // The 32-bit view is requested explicitly, so these entries are read the same way
            // whatever the bitness of the running process.
            var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            // OpenSubKey returns null when the key is absent, and GetApplications turns that into
            // an empty list.
            var subKey = baseKey.OpenSubKey(GaldalorKey);
            ret.AddRange(GetApplications(subKey, "32"));

            // A 32-bit OS has only the 32-bit view, so the second pass is skipped there.
            if (Environment.Is64BitOperatingSystem)
            {
                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                subKey = baseKey.OpenSubKey(GaldalorKey);
                ret.AddRange(GetApplications(subKey, "64"));
            }

            // All 32-bit entries come before all 64-bit entries in the returned list.
            return ret;
        }

        private static IEnumerable<Application> GetApplications(RegistryKey galdalorKey, string platform)
        {
            var ret = new List<Application>();
            if (galdalorKey == null)
            {
                return ret;
            }

            var appNames = galdalorKey.GetSubKeyNames();
            foreach (var name in appNames)
            {
                var nameKey = galdalorKey.OpenSubKey(name);
                // A name listed by GetSubKeyNames that cannot be opened is skipped instead of
                // failing the whole scan.
                if (nameKey == null) 
                    continue;

                var versionNumbers = nameKey.GetSubKeyNames();
                foreach (var number in versionNumbers)
                {
                    var versionKey = nameKey.OpenSubKey(number);
                    if (versionKey == null) 
                        continue;

                    string installDir = (string) versionKey.GetValue(InstallDir);
                    string exeFilePath = (string) versionKey.GetValue(ExeFilePath);
                    // A version with neither value is logged and dropped; with only one missing it
                    // is still listed, with that field possibly null.
                    if (installDir == null && exeFilePath == null)
                    {
                        AppVersionLogger.LogError(string.Format("The application {0} {1} does not follow GALDALOR installation standard.", name, number));
                        continue;
                    }
                    if (installDir == null)
                    {
                        AppVersionLogger.LogError("Can not find the key: InstallDir under " + versionKey);
                    }
                    if (exeFilePath == null)
                    {
                        AppVersionLogger.LogError("Can not find the key: ExeFilePath under " + versionKey);
                        // installDir cannot be null here, because the both-null case already
                        // continued above.
                        exeFilePath = AppNameHelper.TryResolveExeFilePath(name, installDir);
                    }
                    var productType = (string) versionKey.GetValue(ProductType);
                    if (string.IsNullOrWhiteSpace(productType))
                        productType = "V";
                    var userManualPath = (string) versionKey.GetValue(UserManualPath);
                    var category = AppNameHelper.GetCategoryName(name);
                    
                    // Every entry built here starts with Temp persistence, is not default, and has
                    // an empty help file and icon URI.
                    var app = new Application {
                        Name = name, VersionNumber = number, InstallDir = installDir, ExeFilePath = exeFilePath, UserManualPath =userManualPath, 
                        ProductType = productType, Platform = platform, PersistenceType = PersistenceType.Temp, Category = category, IsDefault = false, 
                        HelpFile=string.Empty, IconUri=string.Empty
                    };
  
                    ret.Add(app);

                    // installDir may still be null when only ExeFilePath was found, so components
                    // are looked for only when the directory exists on disk.
                    if(AppNameHelper.HasComponents(name) && installDir != null && System.IO.Directory.Exists(installDir))
                    {
                        // read component
                        var components = AppNameHelper.GetComponents(name);
                        foreach (var componentInfo in components)
                        {
                            // check if the component exists
                            var componentExeFile = System.IO.Path.GetFullPath(System.IO.Path.Combine(installDir, componentInfo.SuggestedRelativePath));
                            if (System.IO.File.Exists(componentExeFile))
                            {
                                // A component copies version, install dir, manual, product type
                                // and platform from its parent, uses category "Component", and is
                                // added right after the parent.
                                var componentApp = new Application
                                {
                                    Name = componentInfo.Name,
                                    VersionNumber = number,
                                    InstallDir = installDir,
                                    ExeFilePath = componentExeFile,
                                    UserManualPath = userManualPath,
                                    ProductType = productType,
                                    Platform = platform,
                                    PersistenceType = PersistenceType.Temp,
                                    Category = "Component",
                                    IsDefault = false,
                                    HelpFile = string.Empty,
                                    IconUri = string.Empty
                                };

                                ret.Add(componentApp);
                            }
                        }
                    }
                }
            }
            return ret;
        }
    }
}
