/*
 * Finds the default report template file in the user's report template folder, taking the file
 * name from preferences, and writes the template embedded in this assembly there if the file does
 * not exist yet. Copy failures are swallowed, so the returned path may name a file that is still
 * missing.
 */
using System.IO;
using System.Reflection;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class ReportTemplateUtilities
    {
        private const string DefaultReportTemplateFileName = "DefaultReportTemplate.docx";

        public static string GetDefaultReportTemplateFile(IPreferencesService preferencesService, IApplicationConstants applicationConstants)
        {
            var defaultTemplateFileName = preferencesService.Get(PreferenceKeys.DefaultReportTemplateFile, DefaultReportTemplateFileName);
            // If the preference holds a rooted path, Path.Combine returns it as is and the user
            // folder is ignored.
            var defaultTemplateFile = Path.Combine(WorkspaceHelper.GetDefaultUserReportTemplateFolder(applicationConstants), defaultTemplateFileName);

            if (!File.Exists(defaultTemplateFile))
            {
                // The embedded copy always comes from DefaultReportTemplate.docx, even when the
                // preference names another file.
                CopyDefaultTemplateFileFromEmbeddedFileToFolder(defaultTemplateFile);
            }

            return defaultTemplateFile;
        }

        private static void CopyDefaultTemplateFileFromEmbeddedFileToFolder(string defaultTemplateFile)
        {
            try
            {
                var thisAssembly = Assembly.GetExecutingAssembly();
                // The resource name is the assembly name, ".Resources." and the file name, e.g.
                // "MyAssembly.Resources.DefaultReportTemplate.docx".
                var name = thisAssembly.GetName().Name + ".Resources." + DefaultReportTemplateFileName;
                var templateStream = thisAssembly.GetManifestResourceStream(name);

                // A missing or empty resource writes nothing.
                if (templateStream == null)
                {
                    return;
                }

                if (templateStream.Length == 0)
                {
                    return;
                }

                var parentFolder = Directory.GetParent(defaultTemplateFile);
                if (!parentFolder.Exists)
                {
                    Directory.CreateDirectory(parentFolder.FullName);
                }

                using (var fileStream = File.Create(defaultTemplateFile, (int)templateStream.Length))
                {
                    var data = new byte[templateStream.Length];
                    templateStream.Read(data, 0, data.Length);
                    fileStream.Write(data, 0, data.Length);
                    fileStream.Flush();
                }
            }
            catch
            {
                //permission exceptions, i/o exceptions, and others
            }
        }
    }
}
