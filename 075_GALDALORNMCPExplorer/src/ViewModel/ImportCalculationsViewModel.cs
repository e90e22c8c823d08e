/*
 * Finds calculation files in a chosen folder and imports the ones the user selects as new
 * calculations under a tree object. Setting CalculationsFolder clears the found files and the tool
 * names, then walks the folder with a FileVisitor that calls back into Process for each file. It
 * then resets ToolFilter, which rebuilds the visible CalculationFiles from the private _files
 * list. Process keeps only XML files whose Project/ProjectInfo holds all five fields. Import saves
 * each selected file through an AddEditCalculationViewModel under a name not yet in
 * _existingNames, and raises ImportCompleted once at the end.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Xml;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Explorer.ViewModel.ProjectsAndCalculations.Tree;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Win;

namespace GALDALOR.NMCP.Explorer.ViewModel
{
    /// <summary>
    /// What an import has refreshed when it completes.
    /// </summary>
    public enum ProjectObjectRefreshCompleted { Calculations }

    /// <summary>
    /// Signature of ImportCompleted; the second argument tells listeners what to refresh, and
    /// Import always passes Calculations.
    /// </summary>
    internal delegate void ImportCompletedHandler(object sender, ProjectObjectRefreshCompleted refreshCompletedEventType);

    /// <summary>
    /// The import dialog: the Nauticus calculation files of a folder (those whose ProjectInfo names the program, reference,
    /// responsible, date and project), and the import of the chosen ones into the node as new calculations of their tools,
    /// started from the file; a name the node already has gets a number.
    /// </summary>
    internal class ImportCalculationsViewModel : NotifyPropertyChangedBase, IFileProcessor
    {
        /// <summary>
        /// Tree object the imported calculations are saved under; it is null when the TreeNode
        /// constructor receives a null node, because that constructor passes parent?.TreeObject.
        /// </summary>
        private readonly ITreeObject _parent;
        /// <summary>
        /// Names already in use. Import reads this list to avoid clashes and adds each name it
        /// saves, so later files in the same import avoid those too. The caller sees the added
        /// names, because the list passed in is the one written to.
        /// </summary>
        private readonly IList<string> _existingNames;
        private string _calculationsFolder;
        /// <summary>
        /// Every file found in the current folder, whatever the tool filter; CalculationFiles holds
        /// the filtered subset of it.
        /// </summary>
        private readonly List<NMCPCalculation> _files = new List<NMCPCalculation>();
        /// <summary>
        /// Starts at AllTools so the first scan lists every file.
        /// </summary>
        private string _toolFilter = AllTools;

        /// <summary>
        /// The tool filter's first item, which lists the files of every tool.
        /// </summary>
        public const string AllTools = "All";

        /// <summary>
        /// Passes null on as the parent when the node itself is null.
        /// </summary>
        public ImportCalculationsViewModel(TreeNode parent, IList<string> existingCalculationNames) : this(parent?.TreeObject, existingCalculationNames)
        {
        }

        public ImportCalculationsViewModel(ITreeObject parent, IList<string> existingCalculationNames)
        {
            _parent = parent;
            _existingNames = existingCalculationNames;
            // An empty folder-picker result keeps the current folder. Any other result is assigned
            // to CalculationsFolder, which rescans even when the same folder is picked again,
            // because the setter does not compare values.
            BrowseCommand = new DelegateCommand(() => CalculationsFolder = Services.Util.SelectFolder(CalculationsFolder) is var folder && folder != "" ? folder : CalculationsFolder);
            // Enabled only when a selection with at least one file exists; with a null selection
            // the lifted comparison is false.
            ImportCommand = new DelegateCommand(Import, () => SelectedCalculationFiles?.Count > 0);
        }

        public event ImportCompletedHandler ImportCompleted;

        public ICommand BrowseCommand { get; }

        public ICommand ImportCommand { get; }

        public ObservableCollection<NMCPCalculation> CalculationFiles { get; } = new ObservableCollection<NMCPCalculation>();

        /// <summary>
        /// Set by the view. Import iterates it directly, so it must be non-null when Import runs,
        /// which the command's CanExecute ensures.
        /// </summary>
        public List<NMCPCalculation> SelectedCalculationFiles { get; set; }

        /// <summary>
        /// The tools of the files found, after <see cref="AllTools"/>.
        /// </summary>
        public ObservableCollection<string> ToolNames { get; } = new ObservableCollection<string> { AllTools };

        /// <summary>
        /// The tool whose files are listed.
        /// </summary>
        public string ToolFilter
        {
            get => _toolFilter;
            set
            {
                // Every set rebuilds the list, even when the value is unchanged; a tool name not
                // found in _files leaves the list empty.
                _toolFilter = value;
                OnPropertyChanged(nameof(ToolFilter), false);
                CalculationFiles.Clear();
                // The match is exact and case-sensitive, unlike the case-insensitive tool lookup
                // in Import.
                foreach (var file in _files.Where(f => _toolFilter == AllTools || f.ToolName == _toolFilter))
                    CalculationFiles.Add(file);
            }
        }

        public string CalculationsFolder
        {
            get => _calculationsFolder;
            set
            {
                _calculationsFolder = value;
                OnPropertyChanged(nameof(CalculationsFolder), false);
                _files.Clear();
                // Removes every tool after index 0, so tools from the previous folder disappear
                // while the AllTools entry stays first.
                while (ToolNames.Count > 1)
                    ToolNames.RemoveAt(1);
                // A missing or null folder leaves both lists empty; Directory.Exists returns false
                // for null.
                if (Directory.Exists(value))
                    new FileVisitor(value, this, false).Run();
                // Resetting the filter after the scan is what fills CalculationFiles; without it
                // the view would keep showing the previous folder's files.
                ToolFilter = AllTools;
            }
        }

        void IFileProcessor.Process(string fileName)
        {
            // ToLower lets .XML and .Xml through as well.
            if (Path.GetExtension(fileName).ToLower() != ".xml")
                return;
            var doc = new XmlDocument();
            try
            {
                doc.Load(fileName);
            }
            catch (XmlException)
            {
                // Malformed XML is skipped silently; only XmlException is caught here.
                return;
            }
            // Returns the text of the named ProjectInfo child, or null when that element is
            // missing.
            string Info(string name) => doc.SelectSingleNode("Project/ProjectInfo/" + name)?.InnerText;
            // The order fixes the indices used below: 0 program, which is also the tool name, 1
            // reference, 2 person, 3 date, 4 project name.
            var info = new[] { "CalculationProgram", "ProjectReference", "RespPerson", "Date", "ProjectName" }.Select(Info).ToArray();
            // A file missing any of the five elements is ignored; an element that is present but
            // empty yields "" and still counts.
            if (info.All(text => text != null))
            {
                _files.Add(new NMCPCalculation(fileName, info[4], info[1], info[0], info[2], info[3]));
                // Each tool is added once, in the order its first file is met.
                if (!ToolNames.Contains(info[0]))
                    ToolNames.Add(info[0]);
            }
        }

        public void Import()
        {
            // The tool list is read once per import, not once per file.
            var tools = ServiceContainer.Current.GetObject<ICalculationToolLibrary>().ToolsFromNauticus.Cast<ICalculationTool>().ToList();
            foreach (var file in SelectedCalculationFiles)
            {
                var name = Path.GetFileNameWithoutExtension(file.File);
                // Numbering starts at 2 and always rebuilds from the bare file name: with "report"
                // and "report (2)" taken, the loop ends at "report (3)".
                for (var i = 2; _existingNames.Contains(name); i++)
                    name = Path.GetFileNameWithoutExtension(file.File) + " (" + i + ")";
                // Each file goes through the same save path as a manually added calculation.
                // OpenAfterAdding is off so that an import of many files opens none. SelectedTool
                // is null when no tool's ActivateIdentifier matches the program name.
                var calculation = new AddEditCalculationViewModel(_parent, null)
                {
                    CalculationName = name,
                    ProductName = file.Project,
                    SelectedTool = tools.FirstOrDefault(t => string.Equals(t.ActivateIdentifier, file.ToolName, System.StringComparison.OrdinalIgnoreCase)),
                    CalculationFile = file.File,
                    OpenAfterAdding = false
                }.Save();
                // Only a saved calculation takes its name; when Save returns null, the name stays
                // free for later files.
                if (calculation != null)
                    _existingNames.Add(name);
            }
            // Raised once after all files, including when some saves returned null.
            ImportCompleted?.Invoke(this, ProjectObjectRefreshCompleted.Calculations);
        }
    }
}
