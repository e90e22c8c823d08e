/*
 * Extension methods on the application constants that return per-user folders for templates,
 * report templates, extensions and packages, creating each directory if it is missing. Every path
 * starts from GetUserFolder, which builds LocalApplicationData\company\product\Major.Minor from
 * the running application's version. As a result, each major and minor release gets its own set of
 * folders. Callers can use a returned path right away without checking that it exists.
 */
using System;
using System.IO;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public static class WorkspaceHelper
    {
        private const string TemplateFolderName = @"Templates";
        private const string ReportTemplateFolderName = @"ReportTemplates";
        private const string ExtensionsFolderName = @"Extensions";
        /// <summary>
        /// Steps up out of the version folder, so packages sit beside the version folders under the
        /// product folder and are shared across releases rather than kept per Major.Minor.
        /// </summary>
        private const string PackagesFolderName = @"..\packages";

        public static string GetDefaultUserTemplateFolder(this IApplicationConstants applicationConstants)
        {
            string templateFolder = Path.Combine(GetUserFolder(applicationConstants), TemplateFolderName);
            if (!Directory.Exists(templateFolder))
            {
                Directory.CreateDirectory(templateFolder);
            }

            return templateFolder;
        }

        public static string GetDefaultUserReportTemplateFolder(this IApplicationConstants applicationConstants)
        {
            string templateFolder = Path.Combine(GetUserFolder(applicationConstants), ReportTemplateFolderName);
            if (!Directory.Exists(templateFolder))
            {
                Directory.CreateDirectory(templateFolder);
            }

            return templateFolder;
        }

        public static string GetDefaultUserPackagesFolder(this IApplicationConstants applicationConstants)
        {
            // GetFullPath collapses the '..' segment, so for example ...\Product\3.1\..\packages
            // becomes ...\Product\packages and the returned path has no relative parts.
            string packagesFolder = Path.GetFullPath(Path.Combine(GetUserFolder(applicationConstants), PackagesFolderName));
            if (!Directory.Exists(packagesFolder))
            {
                Directory.CreateDirectory(packagesFolder);
            }

            return packagesFolder;
        }

        public static string GetDefaultUserExtensionsFolder(this IApplicationConstants applicationConstants)
        {
            string extensionsFolder = Path.Combine(GetUserFolder(applicationConstants), ExtensionsFolderName);
            if (!Directory.Exists(extensionsFolder))
            {
                Directory.CreateDirectory(extensionsFolder);
            }

            return extensionsFolder;
        }

        private static string GetUserFolder(this IApplicationConstants applicationConstants)
        {
            var localAppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var productFolderName = applicationConstants.ProductFolderName;
            var companyFolderName = applicationConstants.CompanyFolderName;
            var applicationVersion = ApplicationUtilities.GetApplicationVersion();

            var applicationFolder = Path.Combine(localAppDataFolder, companyFolderName, productFolderName,
                $"{applicationVersion.Major}.{applicationVersion.Minor}");
            if (!Directory.Exists(applicationFolder))
            {
                Directory.CreateDirectory(applicationFolder);
            }

            return applicationFolder;
        }
    }
}
