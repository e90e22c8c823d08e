/*
 * Lists the folders that hold model templates and finds template files in them. GetTemplateFolders
 * yields, in priority order, the executable's Templates folder, the user, shared and workspace
 * folders from preferences, and one folder per enabled template package. GetAllTemplates searches
 * those folders recursively. GetTemplateFilePath looks only at each folder's top level and returns
 * the first match. GetDefaultTemplate and GetEmptyTemplate resolve the names "Default" and "Empty"
 * through that lookup.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Handles model templates.
    /// </summary>
    public class TemplateManager : ITemplateManager
    {
        private readonly IPreferencesService preferencesService;
        private readonly IApplicationConstants applicationConstants;
        private readonly IApplicationPreferences applicationPreferences;
        private readonly IPackageManager packageManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateManager"/> class.
        /// </summary>
        /// <param name="preferencesService">The preferences service.</param>
        /// <param name="applicationConstants">The application constants.</param>
        /// <param name="applicationPreferences">The application preferences.</param>
        /// <param name="packageManager">The package manager.</param>
        public TemplateManager(IPreferencesService preferencesService, IApplicationConstants applicationConstants, IApplicationPreferences applicationPreferences, IPackageManager packageManager)
        {
            this.preferencesService = preferencesService;
            this.applicationConstants = applicationConstants;
            this.applicationPreferences = applicationPreferences;
            this.packageManager = packageManager;
        }

        /// <summary>
        /// Gets the template folders.
        /// </summary>
        /// <returns>The folders.</returns>
        public IEnumerable<string> GetTemplateFolders()
        {
            var executableFolder = ApplicationUtilities.GetExecutableDirectory();
            // The executable folder is always yielded first, even if it does not exist. Consumers
            // skip folders that are missing.
            yield return Path.Combine(executableFolder, "Templates");

            var userFolder = preferencesService.GetUserFolder(PreferenceKeys.UserTemplatesFolder, applicationConstants.UserFolder, "Templates");
            if (!string.IsNullOrEmpty(userFolder))
            {
                yield return userFolder;
            }

            var sharedFolder = preferencesService.Get<string>(PreferenceKeys.SharedTemplatesFolder);
            if (!string.IsNullOrEmpty(sharedFolder))
            {
                yield return sharedFolder;
            }

            // The workspace folder is searched too. Because GetAllTemplates recurses, template
            // files in any of its subfolders are listed.
            var workspaceFolder = preferencesService.Get<string>(PreferenceKeys.WorkspaceFolder);
            if (!string.IsNullOrEmpty(workspaceFolder))
            {
                yield return workspaceFolder;
            }

            // Only enabled package entries are used, and each contributes at most one folder.
            foreach (var package in applicationPreferences.Templates.Where(ts => ts.IsEnabled))
            {
                var packageFolder = packageManager.GetPackageFolder(package.Id, package.Version);
                // Support multiple framework versions
                foreach (var cfm in applicationConstants.SupportedFrameworkMonikers)
                {
                    var packageTemplatesFolder = $"{packageFolder}\\content\\templates\\{cfm}";
                    if (!Directory.Exists(packageTemplatesFolder)) continue;
                    yield return packageTemplatesFolder;
                    break;
                }
            }
        }

        /// <summary>
        /// Gets the default template.
        /// </summary>
        /// <returns>The template file.</returns>
        public string GetDefaultTemplate()
        {
            // A non-null preference is returned as-is, without checking that the file exists. An
            // empty string is returned too.
            var defaultTemplate = preferencesService.Get<string>(PreferenceKeys.DefaultTemplate);
            if (defaultTemplate != null)
            {
                return defaultTemplate;
            }
            return GetTemplateFilePath("Default");
        }

        /// <summary>
        /// Gets all templates.
        /// </summary>
        /// <returns>All available templates.</returns>
        public IEnumerable<string> GetAllTemplates()
        {
            var allTemplates = new List<string>();
            GetTemplateFolders().Where(Directory.Exists).ForEach(folder =>
            {
                // Unlike GetTemplateFilePath, this search covers all subdirectories. The pattern
                // is "*" followed by the template extension.
                allTemplates.AddRange(Directory.GetFiles(folder, "*" + applicationConstants.TemplateExtension, SearchOption.AllDirectories).Where(x => x != null));
            });
            return allTemplates;
        }

        /// <summary>
        /// Gets an empty template.
        /// </summary>
        /// <returns>The template file.</returns>
        public string GetEmptyTemplate()
        {
            return GetTemplateFilePath("Empty");
        }

        /// <summary>
        /// Gets the template file path.
        /// </summary>
        /// <param name="templateName">Name of the template.</param>
        /// <returns>The file path.</returns>
        public string GetTemplateFilePath(string templateName)
        {
            // Enumerating GetTemplateFolders again re-reads the preferences and re-probes the
            // package folders on every call.
            foreach (var folder in GetTemplateFolders())
            {
                var directoryInfo = new DirectoryInfo(folder);
                if (!directoryInfo.Exists)
                {
                    continue;
                }

                // The match is on the exact file name (template name plus extension) and ignores
                // case. So "default" finds Default with any casing of the extension.
                var fileInfo = directoryInfo.EnumerateFiles().FirstOrDefault(f => f.Name.Equals(templateName + applicationConstants.TemplateExtension, System.StringComparison.OrdinalIgnoreCase));
                if (fileInfo != null)
                {
                    return fileInfo.FullName;
                }
            }
            // Returns an empty string, not null, when no folder holds the file. GetDefaultTemplate
            // and GetEmptyTemplate pass this value straight through.
            return string.Empty;
        }
    }
}
