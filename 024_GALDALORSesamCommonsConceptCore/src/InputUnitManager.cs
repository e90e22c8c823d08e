/*
 * Finds input unit files (*.iux) in up to three folders, in this order: the InputUnits folder
 * beside the executable, a user folder and a shared folder, both taken from preferences.
 * GetAllInputUnitFiles lists the files in whichever of those folders exist.
 * GetDefaultInputUnitFile picks the "Metric (m, kg)" file from that list. The class keeps no state
 * of its own beyond the two injected services.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Handles input units.
    /// </summary>
    public class InputUnitManager : IInputUnitManager
    {
        private readonly IPreferencesService preferencesService;
        private readonly IApplicationConstants applicationConstants;

        /// <summary>
        /// Initializes a new instance of the <see cref="InputUnitManager"/> class.
        /// </summary>
        /// <param name="preferencesService">The preferences service.</param>
        /// <param name="applicationConstants">The application constants.</param>
        public InputUnitManager(IPreferencesService preferencesService, IApplicationConstants applicationConstants)
        {
            this.preferencesService = preferencesService;
            this.applicationConstants = applicationConstants;
        }

        /// <summary>
        /// Gets the default input unit file.
        /// </summary>
        /// <returns>The file.</returns>
        public string GetDefaultInputUnitFile()
        {
            // Takes the first match in folder order, so a standard-folder copy wins over user or
            // shared copies of the same name. The name comparison is ordinal and case-sensitive,
            // and the result is null when no file matches.
            return GetAllInputUnitFiles().FirstOrDefault(file =>
            {
                var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(file);
                return fileNameWithoutExtension != null && fileNameWithoutExtension.Equals("Metric (m, kg)");
            });
        }

        /// <summary>
        /// Gets all input unit files.
        /// </summary>
        /// <returns>The files.</returns>
        public IEnumerable<string> GetAllInputUnitFiles()
        {
            var allInputUnitFiles = new List<string>();
            // Missing folders are filtered out first, so Directory.GetFiles is never called on a
            // path that does not exist. Only each folder's top level is searched, and results are
            // appended in folder order without de-duplication.
            GetInputUnitFolders().Where(Directory.Exists).ForEach(folder =>
            {
                allInputUnitFiles.AddRange(Directory.GetFiles(folder, "*.iux")
                    .Where(x => x != null));
            });
            return allInputUnitFiles;
        }

        /// <summary>
        /// This is a lazy iterator, so the preferences are read again each time the sequence is
        /// enumerated.
        /// </summary>
        private IEnumerable<string> GetInputUnitFolders()
        {
            // The standard folder is included unless the preference is explicitly false.
            if (preferencesService.Get(PreferenceKeys.ShowStandardInputUnits, true))
            {
                var path = ApplicationUtilities.GetExecutableDirectory();
                yield return Path.Combine(path, "InputUnits");
            }

            var userFolder = preferencesService.GetUserFolder(PreferenceKeys.UserInputUnitsFolder, applicationConstants.UserFolder, "InputUnits");
            // A null or empty user folder is skipped; the shared folder below is handled the same
            // way.
            if (!string.IsNullOrEmpty(userFolder))
            {
                yield return userFolder;
            }

            var sharedFolder = preferencesService.Get<string>(PreferenceKeys.SharedInputUnitsFolder);
            if (!string.IsNullOrEmpty(sharedFolder))
            {
                yield return sharedFolder;
            }
        }
    }
}
