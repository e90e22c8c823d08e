/*
 * Base for extension loaders; it supplies the folders to search. GetFolders yields the entry
 * assembly's folder, or the executing assembly's folder when there is no entry assembly. It then
 * yields the "Extensions" folder beside it and all its subfolders, when that folder exists. Last
 * come a per-user folder under local application data and all its subfolders; this folder is named
 * from company, product and the assembly's major.minor version and is created if missing.
 * Subclasses implement Compose and Get.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace GALDALOR.Sesam.Commons.ApplicationCore {

    public abstract class ExtensionService: IExtensionService {

        private const string ExtensionsFolderName = "Extensions";
        private readonly IApplicationConstants applicationConstants;

        protected ExtensionService(IApplicationConstants applicationConstants) {
            this.applicationConstants = applicationConstants;
        }

        public abstract void Compose();

        public abstract IEnumerable<T> Get<T>() where T : IExtension;

        protected IEnumerable<string> GetFolders() {
            string localAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            Assembly currentAssembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();

            string currentAssemblyFolder = Path.GetDirectoryName(currentAssembly.Location) ?? string.Empty;
            string baseExtensionFolder = Path.Combine(currentAssemblyFolder, ExtensionsFolderName);

            string productFolder = applicationConstants.ProductFolderName;
            string companyFolder = applicationConstants.CompanyFolderName;

            Version entryAssemblyVersion = currentAssembly.GetName().Version;

            string modelExtensionFolder = Path.Combine(localAppDataPath,
                                                       String.Format("{0}\\{1}\\{2}.{3}\\{4}", companyFolder,
                                                                     productFolder, entryAssemblyVersion.Major,
                                                                     entryAssemblyVersion.Minor,
                                                                     ExtensionsFolderName));
            // GetFolders is an iterator, so this directory is created only when enumeration
            // starts, not when the method is called.
            if (!Directory.Exists(modelExtensionFolder)) {
                Directory.CreateDirectory(modelExtensionFolder);
            }

            yield return currentAssemblyFolder;

            if (Directory.Exists(baseExtensionFolder)) {
                foreach (string folder in GetDirectoriesIn(baseExtensionFolder)) {
                    yield return folder;
                }
            }

            foreach (string folder in GetDirectoriesIn(modelExtensionFolder)) {
                yield return folder;
            }
        }

        static IEnumerable<string> GetDirectoriesIn(string path) {
            yield return path;

            // Goes through all nested levels; the root folder itself was yielded first.
            foreach (string folder in Directory.GetDirectories(path, "*.*", SearchOption.AllDirectories)) {
                yield return folder;
            }
        }
    }
}
