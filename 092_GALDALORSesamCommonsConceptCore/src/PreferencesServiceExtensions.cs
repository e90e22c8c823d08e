/*
 * Resolves a per-user folder for a preference key: a stored string preference is returned
 * unchanged, otherwise a folder named by the default folder name is placed under the program's
 * folder inside the personal folder and created on disk if missing.
 */
using System;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System.IO;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public static class PreferencesServiceExtensions
    {
        public static string GetUserFolder(this IPreferencesService preferencesService, PreferenceKeys preferenceKey, string programName,
            string defaultFolder)
        {
            // A stored value is returned as is, without checking that the folder exists or
            // creating it.
            string preferedDefault = preferencesService.Get<string>(preferenceKey, null);

            if (preferedDefault == null)
            {
                string parentFolder =
                                                Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                parentFolder = Path.Combine(parentFolder, programName);

                preferedDefault = Path.Combine(parentFolder,defaultFolder);

                if (!Directory.Exists(preferedDefault))
                {
                    Directory.CreateDirectory(preferedDefault);
                }
            }

            return preferedDefault;
        }
    }
}
