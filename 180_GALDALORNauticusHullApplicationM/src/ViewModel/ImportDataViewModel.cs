/*
 * Lets the user pick another workspace, or loose XML files, as an import source and choose which
 * data sections to take from it. Setting WorkingFolder scans the vessels directory and fills
 * WorkspaceCollection and Vessels. Choosing a vessel refills FilteredWorkspaceCollection, and
 * choosing a workspace sets SourcePath. Every SourcePath change resets the node tree, probes the
 * source files, enables the tree nodes (matched by HelpContext) for each file found, and records a
 * scope pair of file path and content. Submit narrows those scopes to the checked nodes before the
 * base submit. Nodes can only be enabled if the tree is already in Children when a source is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Container;
using GALDALOR.Commons.Plugin.Container.ViewModels;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Nauticus.ShipData.Plugin.Commands;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Commands;
using GALDALOR.Nauticus.Commons.PresentationCore;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel
{
    public class ImportDataViewModel : DialogViewModel
    {
        private string _workingFolder;
        private string _vessel;
        private string _selectedSourceVessel;
        private WorkspaceInfo _selectedSourceWorkspace;
        private string _sourcePath;
        /// <summary>
        /// Set to true by each Got*Xml handler once a usable file is found, and back to false by
        /// DisableAllNodes; CanSubmit returns it unchanged.
        /// </summary>
        private bool _canSubmit;

        /// <summary>
        /// Every workspace found under the working folder, across all vessels; it is cleared and
        /// rebuilt on each WorkingFolder assignment.
        /// </summary>
        public ObservableCollection<WorkspaceInfo> WorkspaceCollection { get; private set; } = new ObservableCollection<WorkspaceInfo>();
        /// <summary>
        /// The workspaces of SelectedSourceVessel, minus the workspace identified by Vessel and
        /// WorkspaceName.
        /// </summary>
        public ObservableCollection<WorkspaceInfo> FilteredWorkspaceCollection { get; private set; } = new ObservableCollection<WorkspaceInfo>();
        /// <summary>
        /// Names of vessel folders that hold at least one workspace with a matching .nhx file.
        /// </summary>
        public ObservableCollection<string> Vessels { get; private set; } = new ObservableCollection<string>();
        /// <summary>
        /// Top level of a node tree up to three levels deep; FindNode, DisableAllNodes and Submit
        /// walk no deeper than grandchildren.
        /// </summary>
        public List<ImportDataTreeNodeViewModel> Children { get; } = new List<ImportDataTreeNodeViewModel>();

        public ImportDataViewModel() : base(true)
        {
            Title = "Import data from other workspace";
            // Both commands can run while any top-level node is enabled, and they touch only
            // top-level nodes, not their children.
            CheckAllCommand = new RelayCommand(param => CheckAll(param), param => CanCheckAll(param));
            UncheckAllCommand = new RelayCommand(param => UncheckAll(param), param => CanUncheckAll(param));
            Width = 600;
            Height = 450;
            MinWidth = 350;
            MinHeight = 300;            
        }

        /// <summary>
        /// Writes the selection field directly instead of using the SelectedSourceVessel setter, so
        /// the filtered list is not refreshed and SourcePath is not cleared here.
        /// </summary>
        public string Vessel
        {
            get { return _vessel; }
            set 
            { 
                _vessel = value;
                _selectedSourceVessel = value;
                OnPropertyChanged("Vessel");
                OnPropertyChanged("SelectedSourceVessel");
            }
        }

        /// <summary>
        /// Used together with Vessel to keep the current workspace out of the list of import
        /// sources.
        /// </summary>
        public string WorkspaceName { get; set; }

        /// <summary>
        /// Each assignment rescans the disk. A null folder makes Path.Combine throw; that is caught
        /// and logged, and the filter then runs on the emptied collection.
        /// </summary>
        public string WorkingFolder
        {
            get { return _workingFolder; }
            set 
            { 
                _workingFolder = value;
                OnPropertyChanged("WorkingFolder");
                UpdateWorkspaceCollection();
            }
        }

        /// <summary>
        /// Clearing SourcePath after refiltering resets the tree through OnSourceChange, unless
        /// SourcePath was already empty.
        /// </summary>
        public string SelectedSourceVessel
        {
            get { return _selectedSourceVessel; }
            set 
            { 
                _selectedSourceVessel = value;
                OnPropertyChanged("SelectedSourceVessel");
                UpdateFilteredWorkspaceCollection();
                SourcePath = string.Empty;
            }
        }

        /// <summary>
        /// RelPath holds the path after the working-folder prefix. For example, folder "C:\W" and
        /// file "C:\W\X\V1\WS1\WS1.nhx" give RelPath "\X\V1\WS1\WS1.nhx" and SourcePath
        /// ".\X\V1\WS1\WS1.nhx", which OnNewNhxSource turns back into a full path.
        /// </summary>
        public WorkspaceInfo SelectedSourceWorkspace
        {
            get { return _selectedSourceWorkspace; }
            set
            {
                if (_selectedSourceWorkspace == value)
                    return;

                _selectedSourceWorkspace = value;
                OnPropertyChanged("SelectedSourceWorkspace");
                if (value != null)
                    SourcePath = "." + value.RelPath;
                else
                    SourcePath = string.Empty;
            }
        }

        /// <summary>
        /// May hold one path or a semicolon-separated list. The equality guard means assigning the
        /// same value again does not re-probe the files.
        /// </summary>
        public string SourcePath
        {
            get { return _sourcePath; }
            set
            {
                if (_sourcePath == value)
                    return;

                _sourcePath = value;
                OnPropertyChanged("SourcePath");
                OnSourceChange();
            }
        }

        /// <summary>
        /// A workspace is a subfolder of a vessel folder that contains a file named after that
        /// subfolder with the .nhx extension. If an exception occurs partway through, it is logged
        /// and the entries gathered so far are kept.
        /// </summary>
        private void UpdateWorkspaceCollection()
        {
            try
            {
                Vessels.Clear();
                WorkspaceCollection.Clear();

                var dirInfo = new DirectoryInfo(Path.Combine(WorkingFolder, WorkspaceService.VesselsDirectoryName));

                if (!dirInfo.Exists)
                    return;

                // Length of the working-folder prefix, stripped from each full path to form
                // RelPath.
                var WorkspaceRootSubset = WorkingFolder.Length;

                foreach (var vesselDir in dirInfo.GetDirectories())
                {
                    var InnerLoopHasVessels = false;

                    foreach (var workspaceDirInfo in vesselDir.GetDirectories())
                    {
                        var fileInfo = new FileInfo(Path.Combine(workspaceDirInfo.FullName, workspaceDirInfo.Name + ".nhx"));

                        if (fileInfo.Exists)
                        {
                            string owner = string.Empty;
                            try
                            {
                                // The owner comes from the file's access control list, translated
                                // to an account name; any failure leaves the owner empty.
                                var account = fileInfo.GetAccessControl().GetOwner(typeof(SecurityIdentifier)).Translate(typeof(NTAccount)) as NTAccount;
                                if (account != null)
                                    owner = account.Value;
                            }
                            catch { }

                            // LastAccess takes the later of the access and write times, so it is
                            // never earlier than LastModified.
                            WorkspaceCollection.Add(new WorkspaceInfo()
                            {
                                Vessel = vesselDir.Name,
                                Name = workspaceDirInfo.Name,
                                RelPath = fileInfo.FullName.Substring(WorkspaceRootSubset),
                                CreatedBy = owner,
                                LastModified = fileInfo.LastWriteTime,
                                LastAccess = fileInfo.LastAccessTime > fileInfo.LastWriteTime ? fileInfo.LastAccessTime : fileInfo.LastWriteTime
                            });
                            
                            InnerLoopHasVessels = true;
                        }
                    }

                    if (InnerLoopHasVessels)
                        Vessels.Add(vesselDir.Name);
                }
            }
            catch (Exception ex)
            {
                LogService.Error("No workspaces found.", ex, true, false);
            }

            UpdateFilteredWorkspaceCollection();
        }

        /// <summary>
        /// The vessel match ignores case, but the exclusion of the current workspace needs an
        /// exact, case-sensitive match on both vessel and name.
        /// </summary>
        private void UpdateFilteredWorkspaceCollection()
        {
            try
            {
                FilteredWorkspaceCollection.Clear();
                foreach (var info in WorkspaceCollection.Where(p => string.Compare(p.Vessel, SelectedSourceVessel, true) == 0 && !(p.Vessel == Vessel && p.Name == WorkspaceName)))
                {
                    FilteredWorkspaceCollection.Add(info);
                }
            }
            catch (Exception ex)
            {
                LogService.Error("Fail to filter workspaces.", ex, true, false);
            }
        }

        #region UncheckAllCommand
        public ICommand UncheckAllCommand { get; private set; }

        /// <summary>
        /// Same condition as CanCheckAll: true when at least one top-level node is enabled.
        /// </summary>
        private bool CanUncheckAll(object obj)
        {
            return Children.Any(p => p.IsEnabled);
        }

        /// <summary>
        /// Disabled nodes keep their checked state.
        /// </summary>
        private void UncheckAll(object obj)
        {
            foreach (var child in Children)
            {
                if (child.IsEnabled)
                    child.IsChecked = false;
            }
        }

        #endregion UncheckAllCommand

        #region CheckAllCommand
        public ICommand CheckAllCommand { get; private set; }

        private bool CanCheckAll(object obj)
        {
            return Children.Any(p => p.IsEnabled);
        }

        /// <summary>
        /// Checks only enabled top-level nodes; nested nodes are left as they are.
        /// </summary>
        private void CheckAll(object obj)
        {
            foreach (var child in Children)
            {
                if (child.IsEnabled)
                    child.IsChecked = true;
            }
        }
        #endregion CheckAllCommand

        protected override bool CanSubmit()
        {
            return _canSubmit;
        }

        /// <summary>
        /// The reset runs only when some source had been accepted, which is when _canSubmit is
        /// true. The extension of the whole string picks the branch, and each entry is then
        /// dispatched by its own extension. A list whose last entry ends with neither extension is
        /// ignored entirely: "a.nhx;b.txt" processes nothing.
        /// </summary>
        private void OnSourceChange()
        {
            if (_canSubmit)
                DisableAllNodes();

            if (string.IsNullOrWhiteSpace(_sourcePath))
                return;

            if (_sourcePath.EndsWith(".xml", StringComparison.CurrentCultureIgnoreCase))
            {
                foreach (var file in _sourcePath.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (file.EndsWith(".xml", StringComparison.CurrentCultureIgnoreCase))
                        OnNewXmlSource(file);
                    else if (file.EndsWith(".nhx", StringComparison.CurrentCultureIgnoreCase))
                        OnNewNhxSource(file);
                }               
            }
            else if (_sourcePath.EndsWith(".nhx", StringComparison.CurrentCultureIgnoreCase))
            {
                foreach (var file in _sourcePath.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (file.EndsWith(".nhx", StringComparison.CurrentCultureIgnoreCase))
                        OnNewNhxSource(file);
                    else if (file.EndsWith(".xml", StringComparison.CurrentCultureIgnoreCase))
                        OnNewXmlSource(file);
                }
            }
        }

        /// <summary>
        /// Rooted paths are used as given. Relative paths lose their leading dots and backslashes
        /// and are joined to WorkingFolder. If the .nhx file is missing, all nodes are disabled,
        /// including any enabled by earlier entries in the same list.
        /// </summary>
        private void OnNewNhxSource(string file)
        {
            try
            {
                bool shareShipData = false;
                string pathToShipData;
                string pathToMainStructuralPos;
                string pathToFrameTable;

                FileInfo fileInfo;
                if (Path.IsPathRooted(file))
                    fileInfo = new FileInfo(file);
                else
                    fileInfo = new FileInfo(Path.Combine(WorkingFolder, file.TrimStart('.', '\\')));

                if (fileInfo.Exists)
                {
                    using (var fs = fileInfo.OpenRead())
                    {
                        // The workspace is only read here to find the data file paths. The stream
                        // is closed before any Got* handler runs.
                        var workspace = WorkspaceXml.Open(fs);

                        // A ship data item is read from the vessel folder, one level above the
                        // workspace folder, only when the workspace uses shared data and that
                        // item's storage level is Shared.
                        shareShipData = workspace.UseSharedShipDataAndLibaries;

                        var isShipDataShared = workspace.WorkspaceItemsXml.FirstOrDefault(p => p.ScriptableName == "ShipData");
                        var isMainStructuralPosShared = workspace.WorkspaceItemsXml.FirstOrDefault(p => p.ScriptableName == "MainStructuralPos");
                        var isFrameTableShared = workspace.WorkspaceItemsXml.FirstOrDefault(p => p.ScriptableName == "FrameTable");

                        // When the workspace shares ship data and the item is stored at the
                        // Shared level, the file lives in the vessel folder, one level above the
                        // workspace folder. Otherwise it is read from the workspace's own ShipData
                        // folder.
                        if (shareShipData && isShipDataShared != null && isShipDataShared.StorageLevel == StorageLevel.Shared)
                            pathToShipData = Path.Combine(fileInfo.Directory.Parent.FullName, "ShipData", "ShipData.xml");
                        else
                            pathToShipData = Path.Combine(fileInfo.Directory.FullName, "ShipData", "ShipData.xml");

                        if (shareShipData && isMainStructuralPosShared != null && isMainStructuralPosShared.StorageLevel == StorageLevel.Shared)
                            pathToMainStructuralPos = Path.Combine(fileInfo.Directory.Parent.FullName, "ShipData", "MainStructuralPos.xml");
                        else
                            pathToMainStructuralPos = Path.Combine(fileInfo.Directory.FullName, "ShipData", "MainStructuralPos.xml");

                        if (shareShipData && isFrameTableShared != null && isFrameTableShared.StorageLevel == StorageLevel.Shared)
                            pathToFrameTable = Path.Combine(fileInfo.Directory.Parent.FullName, "ShipData", "FrameTable.xml");
                        else
                            pathToFrameTable = Path.Combine(fileInfo.Directory.FullName, "ShipData", "FrameTable.xml");
                    }

                    // Each handler runs only if its file exists, so a missing file leaves its
                    // nodes disabled.
                    if (File.Exists(pathToShipData))
                        GotShipDataXml(pathToShipData);

                    if (File.Exists(pathToMainStructuralPos))
                        GotMainStructuralPosXml(pathToMainStructuralPos);

                    if (File.Exists(pathToFrameTable))
                        GotFrameTableXml(pathToFrameTable);

                    // Profiles are always taken from the workspace's own Libraries folder, never
                    // from the vessel level.
                    string pathToProfiles = Path.Combine(fileInfo.Directory.FullName, "Libraries", "StiffenerProfiles.xml");

                    if (File.Exists(pathToProfiles))
                        GotProfileXml(pathToProfiles);
                }
                else
                    DisableAllNodes();
            }
            catch (Exception iex)
            {
                LogService.Error("Fail to read data to import. " + iex.Message, iex, true, false);
            }
        }

        private void OnNewXmlSource(string file)
        {
            try
            {
                using (var sr = new StreamReader(file))
                {
                    int line = 0;
                    while (true)
                    {
                        var content = sr.ReadLine();
                        ++line;
                        if (content == null || line == 3)
                            break;

                        if (content.Contains("ShipDataDS"))
                        {
                            GotShipDataXml(file);
                            break;
                        }
                        else if (content.Contains("GirdersAndBulkheads"))
                        {
                            GotMainStructuralPosXml(file);
                            break;
                        }
                        else if (content.Contains("FrameTableDS"))
                        {
                            GotFrameTableXml(file);
                            break;
                        }
                        else if (content.Contains("StiffenerProfiles"))
                        {
                            GotProfileXml(file);
                            break;
                        }

                    }
                }
            }
            catch (Exception iex)
            {
                LogService.Error("Could not read file " + file, iex, true, false);
            }
        }

        /// <summary>
        /// Enables node "1" and all its direct children except 1_5 and 1_6, which belong to the
        /// main structural positions file. The starting scope holds every ship data flag, and
        /// Submit later narrows it to the checked nodes.
        /// </summary>
        private void GotShipDataXml(string file)
        {
            var menuNode = FindNode("1");
            if (menuNode != null)
            {
                menuNode.IsEnabled = true;

                foreach (var node in menuNode.Children)
                {
                    if (node.HelpContext != "1_5" && node.HelpContext != "1_6")
                        node.IsEnabled = true;
                }
            }

            // EnableNode also enables each found node's parent and grandparent.
            EnableNode("2_1");
            EnableNode("3_1");
            EnableNode("3_3");
            EnableNode("3_33");
            EnableNode("3_34");
            EnableNode("3_4");
            EnableNode("3_5");
            EnableNode("3_6");

            ScopeShipData = new KeyValuePair<string, ShipDataContent>(file, ShipDataContent.IdentificationData | ShipDataContent.ApplicableRules 
                | ShipDataContent.GeneralShipData | ShipDataContent.IceClass | ShipDataContent.HullGirderLoads
                | ShipDataContent.Materials | ShipDataContent.EndConnections | ShipDataContent.SlotsAndLugs
                | ShipDataContent.Welding | ShipDataContent.TugContactZones | ShipDataContent.Openings
                | ShipDataContent.Brackets | ShipDataContent.Slots);
            _canSubmit = true;
        }

        /// <summary>
        /// The frame table scope starts as true; Submit replaces it with the 1_4 node's checked
        /// state.
        /// </summary>
        private void GotFrameTableXml(string file)
        {
            EnableNode("1_4");
            ScopeFrameTable = new KeyValuePair<string, bool>(file, true);
            _canSubmit = true;
        }

        /// <summary>
        /// The profile scope starts as true; Submit replaces it with the 3_2 node's checked state.
        /// </summary>
        private void GotProfileXml(string file)
        {
            EnableNode("3_2");
            ScopeProfiles = new KeyValuePair<string, bool>(file, true);
            _canSubmit = true;
        }

        /// <summary>
        /// The two nodes map to YZGrid (1_5) and MainStructuralArrangement (1_6) in
        /// SetScopeShipData.
        /// </summary>
        private void GotMainStructuralPosXml(string file)
        {
            EnableNode("1_5");
            EnableNode("1_6");

            ScopeGirdersAndBulkheads = new KeyValuePair<string, GirdersAndBulkheadsContent>(file, GirdersAndBulkheadsContent.MainStructuralArrangement | GirdersAndBulkheadsContent.YZGrid);
            _canSubmit = true;
        }

        /// <summary>
        /// Only top-level nodes are unchecked; nested nodes are disabled but keep their checked
        /// state. The scopes return to default pairs with null keys, which Submit treats as having
        /// no source.
        /// </summary>
        private void DisableAllNodes()
        {
            foreach (var node in Children)
            {
                node.IsChecked = node.IsEnabled = false;
                foreach (var child in node.Children)
                {
                    child.IsEnabled = false;
                    foreach (var grandchild in child.Children)
                    {
                        grandchild.IsEnabled = false;
                    }
                }
            }

            ScopeShipData = new KeyValuePair<string, ShipDataContent>();
            ScopeFrameTable = new KeyValuePair<string, bool>();
            ScopeProfiles = new KeyValuePair<string, bool>();
            ScopeGirdersAndBulkheads = new KeyValuePair<string, GirdersAndBulkheadsContent>();

            _canSubmit = false;
        }

        /// <summary>
        /// Depth-first search over at most three levels that returns the first match, testing a
        /// parent before its children. It returns null when nothing matches or Children is empty.
        /// </summary>
        private ImportDataTreeNodeViewModel FindNode(string helpContex)
        {
            foreach (var parent in Children)
            {
                if (parent.HelpContext == helpContex)
                    return parent;
                foreach (var child in parent.Children)
                {
                    if (child.HelpContext == helpContex)
                        return child;

                    foreach (var grandchild in child.Children)
                    {
                        if (grandchild.HelpContext == helpContex)
                            return grandchild;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// An unknown context does nothing. Enabling walks up at most two ancestors, which matches
        /// the tree depth FindNode searches.
        /// </summary>
        private void EnableNode(string helpContex)
        {
            ImportDataTreeNodeViewModel child = FindNode(helpContex);
            if (child != null)
            {
                child.IsEnabled = true;

                if (child.Parent != null)
                {
                    child.Parent.IsEnabled = true;
                    if (child.Parent.Parent != null)
                        child.Parent.Parent.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Builds the flags only from second- and third-level nodes; top-level nodes are never
        /// passed in. For example, if only 1_1 and 3_1 are checked, the ship data scope becomes
        /// IdentificationData | Materials. The frame table and profile flags are updated inside
        /// SetScopeShipData itself.
        /// </summary>
        public override void Submit()
        {
            ShipDataContent shipDataScope = ShipDataContent.None;
            GirdersAndBulkheadsContent girdersAndBulkheadsScope = GirdersAndBulkheadsContent.None;

            foreach (var node in Children)
            {
                foreach (var child in node.Children)
                {
                    SetScopeShipData(ref shipDataScope, ref girdersAndBulkheadsScope, child);

                    foreach (var grandchild in child.Children)
                    {
                        SetScopeShipData(ref shipDataScope, ref girdersAndBulkheadsScope, grandchild);
                    }
                }
            }

            // A scope is replaced only when its source file was found, so a null key stays null
            // and the flags gathered for it are dropped.
            if (!string.IsNullOrWhiteSpace(ScopeShipData.Key))
                ScopeShipData = new KeyValuePair<string, ShipDataContent>(ScopeShipData.Key, shipDataScope);
            if (!string.IsNullOrWhiteSpace(ScopeGirdersAndBulkheads.Key))
                ScopeGirdersAndBulkheads = new KeyValuePair<string, GirdersAndBulkheadsContent>(ScopeGirdersAndBulkheads.Key, girdersAndBulkheadsScope);

            base.Submit();
        }

        /// <summary>
        /// IsChecked is nullable, so "== true" skips both unchecked and indeterminate nodes. For
        /// 1_4 and 3_2 a null state leaves the earlier true value, while false turns that import
        /// off.
        /// </summary>
        private void SetScopeShipData(ref ShipDataContent scopeShipData, ref GirdersAndBulkheadsContent scopeGirdersAndBulkheads, ImportDataTreeNodeViewModel node)
        {
            if (node != null)
            {
                switch (node.HelpContext)
                {
                    case "1_1":
                        if (node.IsChecked == true)
                            scopeShipData = scopeShipData | ShipDataContent.IdentificationData;
                        break;
                    case "1_2":
                        if (node.IsChecked == true)
                            scopeShipData = scopeShipData | ShipDataContent.ApplicableRules;
                        break;
                    case "1_3":
                        if (node.IsChecked == true)
                            scopeShipData = scopeShipData | ShipDataContent.GeneralShipData;
                        break;
                    case "1_4":
                        // Only updated when a frame table file was found; otherwise the key stays
                        // null.
                        if (!string.IsNullOrWhiteSpace(ScopeFrameTable.Key) && node.IsChecked.HasValue)
                            ScopeFrameTable = new KeyValuePair<string, bool>(ScopeFrameTable.Key, node.IsChecked.Value);
                        break;
                    case "1_5":
                        if (node.IsChecked == true)
                            scopeGirdersAndBulkheads = scopeGirdersAndBulkheads | GirdersAndBulkheadsContent.YZGrid;
                        break;
                    case "1_6":
                        if (node.IsChecked == true)
                            scopeGirdersAndBulkheads = scopeGirdersAndBulkheads | GirdersAndBulkheadsContent.MainStructuralArrangement;
                        break;
                    case "1_7":
                        if (node.IsChecked == true)
                            scopeShipData = scopeShipData | ShipDataContent.IceClass;
                        break;
                    case "1_8":
                        if (node.IsChecked == true)
                            scopeShipData = scopeShipData | ShipDataContent.TugContactZones;
                        break;
                    case "2_1":
                        if (node.IsChecked == true)
                            scopeShipData = scopeShipData | ShipDataContent.HullGirderLoads;
                        break;
                    case "3_1":
                        if (node.IsChecked == true)
                            scopeShipData = scopeShipData | ShipDataContent.Materials;
                        break;
                    case "3_2":
                        if (!string.IsNullOrWhiteSpace(ScopeProfiles.Key) && node.IsChecked.HasValue)
                            ScopeProfiles = new KeyValuePair<string, bool>(ScopeProfiles.Key, node.IsChecked.Value);
                        break;
                    case "3_3":
                        if (node.IsChecked == true)
                            scopeShipData = scopeShipData | ShipDataContent.EndConnections;
                        break;
                    case "3_4":
                        if (node.IsChecked == true)
                            scopeShipData = scopeShipData | ShipDataContent.SlotsAndLugs;
                        break;
                    case "3_33":
                        if (node.IsChecked == true)
                            scopeShipData = scopeShipData | ShipDataContent.Brackets;
                        break;
                    case "3_34":
                        if (node.IsChecked == true)
                            scopeShipData = scopeShipData | ShipDataContent.Slots;
                        break;
                    case "3_5":
                        if (node.IsChecked == true)
                            scopeShipData = scopeShipData | ShipDataContent.Welding;
                        break;
                    case "3_6":
                        if (node.IsChecked == true)
                            scopeShipData = scopeShipData | ShipDataContent.Openings;
                        break;
                }
            }
        }

        /// <summary>
        /// Each key is the source file path and each value is what to import from it; a default
        /// pair with a null key means no such source.
        /// </summary>
        internal KeyValuePair<string, ShipDataContent> ScopeShipData { get; private set; }
        internal KeyValuePair<string, bool> ScopeFrameTable { get; private set; }
        internal KeyValuePair<string, bool> ScopeProfiles { get; private set; }
        internal KeyValuePair<string, GirdersAndBulkheadsContent> ScopeGirdersAndBulkheads { get; private set; }

        /// <summary>
        /// When true, InformationText returns a warning about existing cross sections.
        /// </summary>
        public bool IsStructureMade { get; set; }

        /// <summary>
        /// Computed on each read from IsStructureMade; returns an empty string when no structure
        /// exists.
        /// </summary>
        public string InformationText
        {
            get
            {
                if (IsStructureMade)
                    return "Warning: Import of data may affect existing cross sections. It is not advised to import data after a cross section has been defined.";

                return string.Empty;
            }
        }
    }
}
