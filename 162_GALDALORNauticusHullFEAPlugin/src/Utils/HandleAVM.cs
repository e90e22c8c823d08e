/*
 * Static helpers over the default application version service. They list the registered
 * applications, pick one by name (preferring a single default entry), and derive that
 * application's executable path or version. Version comparison wraps the two strings in temporary
 * Application objects so the library's CompareOnVersion can be reused.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.ApplicationVersionManager.Core;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Utils
{
    public class HandleAVM
    {
        public static void ReloadDefaultApps()
        {
            AppVersionServiceLocator.Default.Reload(true);
        }

        public static IList<Application> GetAllApplications()
        {
            return AppVersionServiceLocator.Default.AppVersionSearcher.FindAllApplications();
        }
        
        /// <summary>
        /// Returns an empty string when no application matches. When ExeFilePath is empty, the path
        /// is built from InstallDir, which must already end in a separator because none is
        /// inserted; for example, an application named Tool gives InstallDir + bin\Tool.exe.
        /// </summary>
        public static string GetExecutableName(string applicationName)
        {
            string exeName = string.Empty;
            Application application = GetApplicationByName(applicationName);
            if (application != null)
            {
                exeName = application.ExeFilePath;
                if(exeName.Length == 0)
                {
                    if (application.Name == "GeniE")
                    {
                        exeName = application.InstallDir + @"Program\" + application.Name + @"R.exe";
                    }
                    else 
                    {
                        exeName = application.InstallDir + @"bin\" + application.Name + @".exe";
                    }

                }
            }
            return exeName;
        }
        
        public static string GetExecutableVersion(string applicationName)
        {
            string exeVersionNo = string.Empty;
            Application application = GetApplicationByName(applicationName);
            if (application != null)
            {
                return application.VersionNumber;
            }
            return exeVersionNo;
        }

        private static Application GetApplicationByName(string applicationName)
        {
            // If exactly one of the matches is a default, it wins. With no defaults or several
            // defaults, the first match is returned, and null is returned if the name matches
            // nothing.
            List<Application> allPossibleApplications = GetAllApplications().Where(app => app.Name == applicationName).ToList();
            List<Application> allDefaultApplications = allPossibleApplications.Where(app => app.IsDefault).ToList();
            if (allDefaultApplications.Count == 1)
            {
                return allDefaultApplications.First();
            }
            else
            {
                return allPossibleApplications.FirstOrDefault();
            }
        }
        
        public static bool IsVersionLaterOrEqual(string refVersionNo, string currentVersionNo)
        {
            Application refApp = new Application();
            Application currentApp = new Application();
            refApp.VersionNumber = refVersionNo;
            currentApp.VersionNumber = currentVersionNo;

            int result = Application.CompareOnVersion(refApp, currentApp);
            // Only comparison results 0 and 1 count as later or equal; any other result, such as
            // -1, gives false.
            if (result ==0 || result == 1)
            {
                return true;
            }

            return false;

        }
    }
}
