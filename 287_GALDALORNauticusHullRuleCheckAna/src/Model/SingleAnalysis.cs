using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.Special;

namespace GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.Model
{
    /// <summary>
    /// One check analysis added to the workspace: a copy of an analysis of the list (Template)
    /// and the file made for it in the RuleCheckAnalyses folder of the workspace.
    /// </summary>
    public class SingleAnalysis : Concept
    {
        private string _fileName;
        private string _arguments;

        public SingleAnalysis()
        {
        }

        public SingleAnalysis(CompositeConcept parent, string name) : base(parent, name)
        {
            Name = name;
        }

        /// <summary>The name shown in the browser.</summary>
        public string Name { get; set; }

        /// <summary>The analysis of the list it was made from.</summary>
        public Analysis Template { get; set; }

        public AnalyseType Type => Template?.Type ?? AnalyseType.Document;

        public string Description => Template?.Description;

        public string LongDescription => Template?.LongDescription ?? string.Empty;

        /// <summary>
        /// The file of the analysis in the RuleCheckAnalyses folder (name only). Setting another
        /// name renames the file when it exists.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set
            {
                if (string.IsNullOrWhiteSpace(value) || value == _fileName)
                {
                    return;
                }
                if (value.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                {
                    throw new ArgumentException("'" + value + "' is no valid file name.");
                }
                var folder = (GetParent() as RuleCheckAnalyses)?.Folder;
                if (folder != null && _fileName != null)
                {
                    var oldPath = Path.Combine(folder, _fileName);
                    var newPath = Path.Combine(folder, value);
                    if (File.Exists(newPath))
                    {
                        throw new IOException("The file '" + value + "' exists already.");
                    }
                    if (File.Exists(oldPath))
                    {
                        File.Move(oldPath, newPath);
                    }
                }
                SetValue(ref _fileName, value, "FileName");
            }
        }

        /// <summary>The arguments given to the program that opens the analysis.</summary>
        public string Arguments
        {
            get { return _arguments; }
            set { SetValue(ref _arguments, value, "Arguments"); }
        }

        /// <summary>The full path of the analysis file, or null outside a workspace.</summary>
        [XmlIgnore]
        public string FullPath
        {
            get
            {
                var folder = (GetParent() as RuleCheckAnalyses)?.Folder;
                return folder == null || FileName == null ? null : Path.Combine(folder, FileName);
            }
        }

        /// <summary>
        /// Opens the analysis file in the program registered for it, with the arguments of the
        /// analysis. Returns false when the file is missing or the program can't be started.
        /// </summary>
        public bool Open()
        {
            var path = FullPath;
            if (path == null || !File.Exists(path))
            {
                LogService.Error("The analysis file of " + Name + " is missing.", MethodBase.GetCurrentMethod(), null, true, false);
                return false;
            }
            try
            {
                var startInfo = new ProcessStartInfo(path)
                {
                    UseShellExecute = true,
                    WorkingDirectory = Path.GetDirectoryName(path)
                };
                if (!string.IsNullOrWhiteSpace(Arguments))
                {
                    startInfo.Arguments = Arguments.Trim();
                }
                return Process.Start(startInfo) != null;
            }
            catch (Exception e)
            {
                LogService.Error("Fail to open analysis " + Name + ".", MethodBase.GetCurrentMethod(), e, true, false);
                return false;
            }
        }

        /// <summary>The stored form of the analysis.</summary>
        internal SingleAnalysisEntry ToEntry() => new SingleAnalysisEntry
        {
            Name = Name,
            FileName = FileName,
            Arguments = Arguments,
            Template = Template
        };
    }

    /// <summary>
    /// The stored form of a <see cref="SingleAnalysis"/> in the file of the RuleCheckAnalyses item.
    /// </summary>
    public class SingleAnalysisEntry
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string FileName { get; set; }
        [XmlAttribute] public string Arguments { get; set; }
        public Analysis Template { get; set; }
    }
}
