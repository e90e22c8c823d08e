using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.Model
{
    /// <summary>
    /// The check analyses of a workspace: one item per workspace, holding a
    /// <see cref="SingleAnalysis"/> for each analysis added. The analysis files lie in the
    /// RuleCheckAnalyses folder of the workspace; the item's own file lists them.
    /// </summary>
    public class RuleCheckAnalyses : CompositeConcept, IConceptCategory
    {
        public const string CategoryName = "RuleCheckAnalyses";
        private const string Icon = "pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/TableBrowser32.png";

        private SingleAnalysis _selectedAnalysis;
        private bool _hasChanged;

        public RuleCheckAnalyses()
        {
            Name = "Rule check analyses";
        }

        public RuleCheckAnalyses(CompositeConcept parent, string name) : base(parent, name)
        {
            Name = "Rule check analyses";
        }

        /// <summary>The analyses added, in the order they were added.</summary>
        public IEnumerable<SingleAnalysis> Analyses => Children.OfType<SingleAnalysis>();

        /// <summary>The analysis shown in the properties panel.</summary>
        [XmlIgnore]
        public SingleAnalysis SelectedAnalysis
        {
            get { return _selectedAnalysis; }
            set
            {
                _selectedAnalysis = value;
                RaisePropertyChanged("SelectedAnalysis");
            }
        }

        /// <summary>
        /// The folder of the analysis files in the current workspace, or null without a
        /// workspace.
        /// </summary>
        [XmlIgnore]
        public string Folder
        {
            get
            {
                var workspace = ServiceContainer.Current?.Resolve<IWorkspaceService>()?.CurrentWorkspace as PluginWorkspace;
                // The workspace folder is WorkspaceRoot\RelativePath, as WorkspaceService takes it
                // for the temporary RuleCheckAnalyses\TempModel folder.
                return workspace == null ? null : Path.Combine(workspace.WorkspaceRoot ?? "", workspace.RelativePath ?? "", RelativePath);
            }
        }

        /// <summary>
        /// The check analyses of the current workspace, or null when it has none (or there is no
        /// workspace).
        /// </summary>
        public static RuleCheckAnalyses GetCurrentInstance()
        {
            var workspace = ServiceContainer.Current?.Resolve<IWorkspaceService>()?.CurrentWorkspace;
            return workspace?.Items.OfType<RuleCheckAnalyses>().FirstOrDefault();
        }

        /// <summary>
        /// Adds an analysis made from the given one of the list, with its file name made unique
        /// in the folder. The file itself is made by the caller.
        /// </summary>
        internal SingleAnalysis Add(Analysis template)
        {
            var name = UniqueName(template.Name);
            var analysis = new SingleAnalysis(this, ScriptableNameOf(name))
            {
                Name = name,
                Template = template.Clone()
            };
            analysis.FileName = name + template.FileExtension;
            _hasChanged = true;
            return analysis;
        }

        /// <summary>Removes the analysis and its file.</summary>
        internal void Remove(SingleAnalysis analysis)
        {
            var path = analysis.FullPath;
            Children.Remove(analysis);
            if (SelectedAnalysis == analysis)
            {
                SelectedAnalysis = null;
            }
            if (path != null && File.Exists(path))
            {
                File.Delete(path);
            }
            _hasChanged = true;
        }

        private string UniqueName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                name = "Analysis";
            }
            var folder = Folder;
            string candidate = name;
            for (int number = 2; IsTaken(candidate, folder); number++)
            {
                candidate = name + " " + number;
            }
            return candidate;
        }

        private bool IsTaken(string name, string folder) =>
            Analyses.Any(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase))
            || (folder != null && Directory.Exists(folder) && Directory.EnumerateFiles(folder, name + ".*").Any());

        private static string ScriptableNameOf(string name)
        {
            var chars = name.Select(c => char.IsLetterOrDigit(c) ? c : '_').ToArray();
            var scriptable = new string(chars);
            return char.IsDigit(scriptable[0]) ? "_" + scriptable : scriptable;
        }

        #region IConceptCategory / IWorkspaceItem

        public Guid NpsId { get; set; }

        public string Name { get; set; }

        string IWorkspaceItem.ScriptableName
        {
            get { return ScriptableName; }
            set { ScriptableName = value; }
        }

        public string ImageUri { get; set; } = Icon;

        public string Category => CategoryName;

        public string RelativePath => CategoryName;

        public StorageLevel StorageLevel { get; set; }

        public string FileName { get; set; }

        public IModelFacade ModelFacade => null;

        public IEnumerable<PanelViewModeEnum> SupportedModes => new[] { PanelViewModeEnum.Default };

        public PanelViewModeEnum DefaultMode => PanelViewModeEnum.Default;

        public bool IsModeSupported(PanelViewModeEnum mode) => SupportedModes.Contains(mode);

        [XmlIgnore]
        public DateTime LastTimeActivated { get; set; }

        [XmlIgnore]
        public bool IsSupportingLateLoading { get; set; }

        void IWorkspaceItem.Initialize()
        {
        }

        public bool HasChanged() => _hasChanged;

        public void GetBrowserView(IBrowserNode parentNode)
        {
            parentNode.Name = Name;
            parentNode.ImageUri = ImageUri;
            parentNode.IsExpanded = true;
            foreach (var analysis in Analyses.ToList())
            {
                parentNode.Children.Add(new BrowserNode
                {
                    Name = analysis.Name,
                    Object = analysis,
                    WorkspaceItem = this,
                    ImageUri = ImageUri,
                    ToolTip = analysis.Description
                });
            }
        }

        /// <summary>Writes the list of analyses (the files themselves stay in the folder).</summary>
        public void Save(Stream stream)
        {
            new XmlSerializer(typeof(List<SingleAnalysisEntry>), new XmlRootAttribute(CategoryName))
                .Serialize(stream, Analyses.Select(a => a.ToEntry()).ToList());
            _hasChanged = false;
        }

        /// <summary>Reads the list of analyses written by <see cref="Save"/>.</summary>
        public void Open(Stream stream)
        {
            var entries = (List<SingleAnalysisEntry>)new XmlSerializer(typeof(List<SingleAnalysisEntry>), new XmlRootAttribute(CategoryName))
                .Deserialize(stream);
            ClearChildren();
            foreach (var entry in entries)
            {
                var analysis = new SingleAnalysis(this, ScriptableNameOf(entry.Name ?? "Analysis"))
                {
                    Name = entry.Name,
                    Template = entry.Template,
                    Arguments = entry.Arguments
                };
                analysis.FileName = entry.FileName;
            }
            _hasChanged = false;
        }

        #endregion
    }
}
