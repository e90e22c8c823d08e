/*
 * Validates a proposed FE analysis name against the names and folder names of existing analyses,
 * and against characters the file system rejects for file names. NameErrorMessage keeps the reason
 * for the last failure. The existing names are collected once in the constructor, so analyses
 * added later are not seen by this instance.
 */
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Helpers
{
    public class NameAndFolderHelper
    {
        public string NameErrorMessage { get; set; }
        private readonly FEAnalyses _feAnalyses;
        private List<string> _existingFEAnalysisNames;
        private static readonly char[] _invalidCharStr = new string(Path.GetInvalidFileNameChars()).ToCharArray();

        public NameAndFolderHelper()
        {
            var pwp = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
            _feAnalyses = pwp.Children.OfType<FEAnalyses>().FirstOrDefault();
            _existingFEAnalysisNames = GetExistingNames();
            NameErrorMessage = "";
        }

        /// <summary>
        /// Names and folder names share one list, so a new name that matches either one counts as
        /// in use.
        /// </summary>
        private List<string> GetExistingNames()
        {
            var existingNames = new List<string>();
            foreach (var feAnalysis in _feAnalyses.FEAnalysesList)
            {
                existingNames.Add(feAnalysis.Name);
                existingNames.Add(feAnalysis.FolderName);
            }

            return existingNames;
        }

        public bool IsValidOSName(string name)
        {
            // A name made only of spaces counts as empty.
            if (string.IsNullOrEmpty(name) || (name.Replace(" ", "") == ""))
            {
                NameErrorMessage = "Empty name is not allowed";
                return false;

            }
            if (name.IndexOfAny(_invalidCharStr) != -1)
            {
                NameErrorMessage = "Name contains invalid characters";
                return false;
            }

            return true;
        }

        public bool IsNameInUse(string name)
        {
            if (_existingFEAnalysisNames.Contains(name))
            {
                NameErrorMessage = "Name is in use by another analysis (folder)";
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears the message, then checks whether the name is in use first. If the name is taken,
        /// the OS check is skipped, so the message describes the first failure. The lookup is
        /// case-sensitive.
        /// </summary>
        public bool IsValidAnalysisName(string name)
        {
            NameErrorMessage = "";
            return !IsNameInUse(name) && IsValidOSName(name);
        }

    }
}
