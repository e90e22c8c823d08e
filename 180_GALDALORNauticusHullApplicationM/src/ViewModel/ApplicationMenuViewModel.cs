/*
 * View model behind the application menu: it scans the local working folder for workspace (.nhx)
 * files, groups them by vessel for display and text filtering, and lists workspaces found in the
 * depot with a status showing how each compares to its local copy. The local scan fills
 * _workspaces, which the lookup methods, the filter, the recent list and UpdateLocalStatus all
 * read, so a local refresh has to run before GetDepotFiles for the depot status marks to be right;
 * OnVesselDirChanged calls them in that order. A Saved workspace event triggers a fresh local
 * scan. It also exposes the menu commands and the options that decide whether a Save As copy keeps
 * using shared ship data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Nauticus.Hull.ApplicationMenu.Commands;
using GALDALOR.Nauticus.Hull.ApplicationMenu.Helpers;
using GALDALOR.Nauticus.Hull.ApplicationMenu.Properties;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Container.Commands;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Sesam.Commons.ApplicationCore;

using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Services;

using log4net;
using System.Reflection;
using System.DirectoryServices.AccountManagement;
using System.Security.Principal;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;
using WorkspaceChangeAction = GALDALOR.Commons.Plugin.Messages.WorkspaceChangeAction;


namespace GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel
{
    /// <summary>
    /// The constructor resolves its services from ServiceContainer.Current. It does not scan any
    /// folders, so the vessel and workspace lists stay empty until Filter changes, a Saved event
    /// arrives or OnVesselDirChanged runs.
    /// </summary>
    public class ApplicationMenuViewModel : Observable 
    {
        private readonly IPluginStorageService storageService;
        /// <summary>
        /// Created once per view model and never replaced.
        /// </summary>
        private DepotCommands DepotCommands { get; } = new DepotCommands();

        /// <summary>
        /// Both root texts are read from the storage adapters on every get, and no change
        /// notification is raised for them.
        /// </summary>
        public string LocalText
        {
            get { return storageService.ClientAdapter.ClientRoot; }
        }

        public string ServerText
        {
            get { return storageService.ServerAdapter.ServerRoot; }
        }

        private PluginWorkspace _pluginWorkspace;

        private string _filter;
        public string Filter
        {
            get { return _filter; }
            set
            {
                // Returning early on an unchanged value avoids a full rescan of the disk.
                if (_filter == value) return;
                _filter = value;
                RaisePropertyChanged(() => this.Filter);
                // Each new filter rescans the folders and rebuilds the vessel lists, rather than
                // filtering the lists already in memory.
                UpdateVesselsAndWorkspaceInfo();
            }
        }

        /// <summary>
        /// Vessel names are matched case-insensitively, so "shipa" finds workspaces stored under
        /// "ShipA". The result is a deferred LINQ query over the live list, so a later rescan
        /// changes what it yields.
        /// </summary>
        internal IEnumerable<WorkspaceInfo> GetWorkspaceInfo(string vessel)
        {
            return _workspaces.Where(p => string.Compare(p.Vessel, vessel, true) == 0);
        }

        internal IEnumerable<WorkspaceInfo> GetWorkspaceInfoServer(string vessel)
        {
            return _workspacesServer.Where(p => string.Compare(p.Vessel, vessel, true) == 0);
        }

        internal bool WorkspaceExist(string vessel, string workspace)
        {
            // Vessel and workspace names are both compared without regard to case.
            return _workspaces.Any(p => string.Compare(p.Vessel, vessel, true) == 0 && string.Compare(p.Name, workspace, true) == 0);
        }

        internal void WorkspaceDelete(ApplicationMenuCommands appCommands, string vessel, string workspace)
        {
            // The workspace is looked up case-insensitively. An unknown vessel or workspace name
            // does nothing.
            WorkspaceInfo info = _workspaces.FirstOrDefault(p => string.Compare(p.Vessel, vessel, true) == 0 && string.Compare(p.Name, workspace, true) == 0);
            if (info != null)
            {
                string vesselsFolder = Path.Combine(storageService.ClientRoot, WorkspaceService.VesselsDirectoryName);
                // ProjectDeleteSilent reads its target from these two recent-file properties, so
                // they are set just before the call. They are reset to empty strings afterwards.
                appCommands.MyFileNameFromRecent = info.Name + ".nhx";
                // The address is the workspace folder, laid out as <ClientRoot>\<vessels
                // dir>\<vessel>\<workspace>.
                appCommands.MyFileAddressFromRecent = Path.Combine(vesselsFolder, info.Vessel, info.Name);
                appCommands.ProjectDeleteSilent();
                appCommands.MyFileNameFromRecent = "";
                appCommands.MyFileAddressFromRecent = "";

                // Only the in-memory list is trimmed here. VesselCollection and RecentWorkspaces
                // keep their entries until the next UpdateVesselsAndWorkspaceInfo.
                _workspaces.Remove(info);
            }
        }

        /// <summary>
        /// Refilled by GetDepotFiles with one entry per depot .nhx file, sorted newest first.
        /// </summary>
        public List<GetFilesHelper> getFilesInDepot = new List<GetFilesHelper>();
        public List<GetFilesHelper> getFilesInFolders= new List<GetFilesHelper>();
        /// <summary>
        /// Local workspaces, filled by the disk scan, and depot workspaces, filled by
        /// GetDepotFiles. Each list is cleared and refilled as a whole on every refresh.
        /// </summary>
        private readonly List<WorkspaceInfo> _workspaces = new List<WorkspaceInfo>();
        private readonly List<WorkspaceInfo> _workspacesServer = new List<WorkspaceInfo>();

        public ApplicationMenuViewModel()
        {
            // Get the services

            storageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();

            // Create the Commands for the menu

            SaveWorkspaceCommand    = ApplicationCommands.Save;
            // The save, open and close entries reuse the routed WPF ApplicationCommands, so their
            // handlers come from whatever command bindings the window has.
            SaveAsWorkspaceCommand  = ApplicationCommands.SaveAs;
            OpenWorkspaceCommand    = ApplicationCommands.Open;
            CloseWorkspaceCommand   = ApplicationCommands.Close;
            ExitCommand             = new DelegateCommand(Exit);


            // The project commands come from a single ApplicationMenuCommands instance that is
            // local to the constructor.
            var appCommands = new ApplicationMenuCommands();
            this.ProjectExtractCommand = appCommands.ProjectExtractCommand;
            ProjectImportHmxCommand = appCommands.ProjectImportHmxCommand; 
            ProjectArchiveCommand = appCommands.ProjectArchiveCommand; 

            _enableNewWorkspace = false;
            _enableOpenIn = false;
            _vesselID = string.Empty;
            _workspaceName = string.Empty;
            _workspaceDir = string.Empty;

            // We must load the Settings.Default.LocalFolder so that the menu will update correctly....

            if (!String.IsNullOrEmpty(Settings.Default.LocalFolder))
                _workingFolder = Settings.Default.LocalFolder != storageService.ClientRoot
                    ? Settings.Default.LocalFolder
                    : storageService.ClientRoot;
            else
                _workingFolder = storageService.ClientRoot;

            DisplayOptions.ShowDepotInTree = Settings.Default.ShowDepotInTree;

            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

            // Listen to changes in current Workspace
            _pluginWorkspace = workspaceService.CurrentWorkspace as PluginWorkspace;

            // The subscription is made last, after every field it might touch has been
            // initialised.
            eventAggregator.Subscribe<WorkspaceChanged>(WorkspaceChanged);
        }
        /// <summary>
        /// Handles only three actions: Saved rescans the local folders, while Opened and
        /// OpenedFromDepot publish a frame-spacing UI update. Any other action is ignored.
        /// </summary>
        private void WorkspaceChanged(WorkspaceChanged changed)
        {
            if (changed.Action == WorkspaceChangeAction.Saved)
            {
                UpdateVesselsAndWorkspaceInfo();
            }
            else if (changed.Action == WorkspaceChangeAction.Opened ||
                     changed.Action == WorkspaceChangeAction.OpenedFromDepot)
            {
                var shipDataModel = ShipData.Plugin.Model.ShipData.CurrentInstance();

                // If no ship data instance or rule exists, nothing is published.
                var internalFrameTableApplicableRule = shipDataModel?.ApplicableRules;
                var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
                if (internalFrameTableApplicableRule != null && eventAggregator!=null)
                {
                    // The payload is "TrvBhd=" followed by bool.ToString(). For example,
                    // RuleCategory TankerMain gives "TrvBhd=True", and any category other than the
                    // three listed gives "TrvBhd=False".
                    eventAggregator.Publish(new WorkspaceChangedUIUpdate(this, EventTargets.FrameSpacing, "TrvBhd=" +
                        ((internalFrameTableApplicableRule.RuleCategory == RuleCategory.TankerMain
                            || internalFrameTableApplicableRule.RuleCategory ==RuleCategory.TankerPreP
                            || internalFrameTableApplicableRule.RuleCategory ==RuleCategory.ContainershipMain).ToString())));
                }
            }
        }

        public DelegateCommand ProjectExtractCommand { get; private set; }
        public DelegateCommand ProjectImportHmxCommand { get; private set; }
        public DelegateCommand ProjectArchiveCommand { get; private set; }

        public ICommand SaveWorkspaceCommand { get; private set; }
        public ICommand SaveAsWorkspaceCommand { get; private set; }
        public ICommand OpenWorkspaceCommand { get; private set; }
        public ICommand ExitCommand { get; private set; }
        public ICommand CloseWorkspaceCommand { get; private set; }

        private string _vesselID { get; set; }

        public string VesselID
        {
            get { return _vesselID; }
            set
            {
                _vesselID = value;
                RaisePropertyChanged("VesselID");
            }
        }

        private string _workingFolder { get; set; }

        public string WorkingFolder
        {
            get { return _workingFolder; }
            set
            {
                _workingFolder = value;
                RaisePropertyChanged("WorkingFolder");
                RaisePropertyChanged("VesselFolder");
            }
        }

        /// <summary>
        /// Built from the LocalFolder setting, not from WorkingFolder. The WorkingFolder setter
        /// still raises a change for it so that bindings re-read it.
        /// </summary>
        public string VesselFolder
        {
            get
            {
                return Path.Combine(Settings.Default.LocalFolder, Settings.Default.VesselFolderName);
            }
        }

        private bool _enableNewWorkspace;
        private string _workspaceDir;

        /// <summary>
        /// Whether or not the value is empty, the stored value is the same.
        /// </summary>
        public string WorkspaceDir
        {
            get { return _workspaceDir; }
            set
            {
                _workspaceDir = value;
                RaisePropertyChanged("WorkspaceDir");
                if (!String.IsNullOrEmpty(_workspaceDir))
                {
                    _workspaceDir = value;
                }
                else
                {
                    _workspaceDir = value;
                }
            }
        }

        private string _workspaceName;
       

        /// <summary>
        /// A non-empty name turns EnableNewWorkspace on, and an empty or null name turns it off. A
        /// change notification is raised for both properties.
        /// </summary>
        public string WorkspaceName
        {
            get { return _workspaceName; }
            set
            {
                _workspaceName = value;
                RaisePropertyChanged("WorkspaceName");
                if (!String.IsNullOrEmpty(_workspaceName))
                {
                    _enableNewWorkspace = true;
                    _workspaceName = value;
                    RaisePropertyChanged("EnableNewWorkspace");
                }
                else
                {
                    _enableNewWorkspace = false;
                    _workspaceName = value;
                    RaisePropertyChanged("EnableNewWorkspace");
                }
            }
        }

        public bool EnableNewWorkspace
        {
            get { return _enableNewWorkspace; }
            set
            {
                _enableNewWorkspace = value;
                RaisePropertyChanged("EnableNewWorkspace");
            }
        }

        private bool _enableOpenIn;

        public bool EnableOpenIn
        {
            get { return _enableOpenIn; }
            set
            {
                _enableOpenIn = value;
                RaisePropertyChanged("EnableOpenIn");
            }
        }

        private ObservableCollection<string> _vesselCollection;
        public ObservableCollection<string> VesselCollection
        {
            get { return _vesselCollection; }
            set
            {
                _vesselCollection = value;
                RaisePropertyChanged("VesselCollection");
            }
        }

        /// <summary>
        /// Uses the same _vesselCollection field as VesselCollection, so assigning either property
        /// replaces what both return. Each setter raises only its own property name.
        /// </summary>
        public ObservableCollection<string> FilteredVesselCollection
        {
            get { return _vesselCollection; }
            set
            {
                _vesselCollection = value;
                RaisePropertyChanged("FilteredVesselCollection");
            }
        }

       

        private bool? _isSharedDataActive;
        /// <summary>
        /// Checked once and cached. The result is true when a file named EnableSharedData.txt
        /// exists in the _NHServer folder under the vessels folder. OnVesselDirChanged clears the
        /// cache so that the next read checks the file again.
        /// </summary>
        public bool IsSharedDataActive
        {
            get
            {
                if (_isSharedDataActive == null)
                {
                    var _filename = Path.Combine(Settings.Default.LocalFolder, Settings.Default.VesselFolderName, @"_NHServer\EnableSharedData.txt"); 
                    _isSharedDataActive = File.Exists(_filename);

                }
                return _isSharedDataActive.Value;
            }
        }

        /// <summary>
        /// Hidden is used rather than Collapsed, so the shared options keep their layout space when
        /// they are not shown.
        /// </summary>
        public Visibility ShowSharedOptions
        {
            get
            {
                return IsSharedDataActive == true ?  Visibility.Visible:Visibility.Hidden;
            }
        }


        private bool _useSharedShipDataAndLibaries;

        public bool UseSharedShipDataAndLibaries
        {
            get { return _useSharedShipDataAndLibaries; }
            set
            {
                _useSharedShipDataAndLibaries = value;
                RaisePropertyChanged("UseSharedShipDataAndLibaries");
            }
        }

        private bool _saveAsSharedShipDataAndLibaries;

        public bool SaveAsSharedShipDataAndLibaries
        {
            get { return _saveAsSharedShipDataAndLibaries; }
            set
            {
                _saveAsSharedShipDataAndLibaries = value;
                RaisePropertyChanged("SaveAsSharedShipDataAndLibaries");
            }
        }

        private bool _canSaveAsSharedShipDataAndLibaries;

        public bool CanSaveAsSharedShipDataAndLibaries
        {
            get { return _canSaveAsSharedShipDataAndLibaries; }
            set
            {
                _canSaveAsSharedShipDataAndLibaries = value;
                RaisePropertyChanged("CanSaveAsSharedShipDataAndLibaries");
            }
        }

        /// <summary>
        /// Starts out holding the warning text. UpdateSaveAsSharedOptions clears or replaces it
        /// only while shared data is active and a vessel is selected.
        /// </summary>
        private String _infoSharedShipData="NB. New workspace will no longer use shared ship data.";

        public string InfoSharedShipData
        {
            get { return _infoSharedShipData; }
            set
            {
                _infoSharedShipData = value;
                RaisePropertyChanged("InfoSharedShipData");
            }
        }


        private string _selectedVessel_SaveAs;

        public string SelectedVessel_SaveAs
        {
            get { return _selectedVessel_SaveAs; }
            set
            {
                // A repeat of the same vessel skips the recomputation of the shared options.
                if (_selectedVessel_SaveAs == value)
                    return;
                _selectedVessel_SaveAs = value;
                RaisePropertyChanged("SelectedVessel_SaveAs");
                UpdateSaveAsSharedOptions();
            }
        }

        /// <summary>
        /// Decides the Save As shared-data options for the chosen target vessel. Vessel ids are
        /// compared with ==, so the comparison is case-sensitive.
        /// </summary>
        private void UpdateSaveAsSharedOptions()
        {
            if (IsSharedDataActive == true && !String.IsNullOrWhiteSpace(_selectedVessel_SaveAs))
            {
                // first get info for current workspace
                var currentWorkspace = PluginWorkspace.CurrentInstance();
                // Case one: the target is the workspace's own vessel and that workspace already
                // uses shared data, so the copy keeps shared data and the user may change that.
                if (currentWorkspace.VesselId == _selectedVessel_SaveAs &&
                    currentWorkspace.UseSharedShipDataAndLibraries)
                {
                    // if the vessel does have shared libraries and the current workspace is using shared data,
                    // then set new workspace to use shared libraries. Before we set the option
                    SaveAsSharedShipDataAndLibaries = currentWorkspace.UseSharedShipDataAndLibraries;
                    CanSaveAsSharedShipDataAndLibaries = true;
                    InfoSharedShipData = String.Empty;
                }
                else if (PluginWorkspace.IsSharedDataPresent(_selectedVessel_SaveAs))
                {
                    // specified vessel already have shared data.
                    // Force to save in a non shared data space, because it is no way we can save data to another 
                    // shared data file.
                    SaveAsSharedShipDataAndLibaries = false;
                    CanSaveAsSharedShipDataAndLibaries = false;
                    InfoSharedShipData = "Vessel " + _selectedVessel_SaveAs +
                                         " already have shared data. New workspace will not use shared data.";
                }
                else
                {
                    // current workspace is not in a vessel with shared data, but specified vessel does not have
                    // any shared data. So let us set the shared datainstead of copying data to the shared folder
                    // if and when we save the new workspace
                    SaveAsSharedShipDataAndLibaries = currentWorkspace.UseSharedShipDataAndLibraries;
                    CanSaveAsSharedShipDataAndLibaries = true;
                    InfoSharedShipData = String.Empty;
                }
            }
            else
            {
                // With no shared-data feature or no vessel chosen, both flags are forced off, and
                // InfoSharedShipData keeps its last text.
                SaveAsSharedShipDataAndLibaries = false;
                CanSaveAsSharedShipDataAndLibaries = false;
            }
        }

        private ObservableCollection<string> _vesselCollectionServer;


        public ObservableCollection<string> VesselCollectionServer
        {
            get { return _vesselCollectionServer; }
            set
            {
                _vesselCollectionServer = value;
                RaisePropertyChanged("VesselCollectionServer");
            }
        }

        
        /// <summary>
        /// Must be called after the local folder setting changes. It re-derives WorkingFolder with
        /// the same rule as the constructor, clears the cached shared-data flag, rescans the local
        /// workspaces, and then, in multi-user mode, reloads the depot list. That order means depot
        /// status marks compare against the fresh local list.
        /// </summary>
        public void OnVesselDirChanged()
        {
            if (!String.IsNullOrEmpty(Settings.Default.LocalFolder))
                WorkingFolder = Settings.Default.LocalFolder != storageService.ClientRoot
                     ? Settings.Default.LocalFolder
                     : storageService.ClientRoot;
            else
                WorkingFolder = storageService.ClientRoot;

            _isSharedDataActive = null;
            RaisePropertyChanged(()=>this.IsSharedDataActive);
            RaisePropertyChanged(() => this.ShowSharedOptions);

            UpdateVesselsAndWorkspaceInfo();

            if (PluginStorageService.IsMultiUserEnabled)  
                GetDepotFiles();
        }

        /// <summary>
        /// Rebuilds every local list from a disk scan. If the scan fails, it returns null, which
        /// leaves _workspaces empty and the vessel lists empty.
        /// </summary>
        public void UpdateVesselsAndWorkspaceInfo()
        {
            _workspaces.Clear();
            var workspaces = UpdateVesselsAndWorkspaceInfo(WorkingFolder);
            if (workspaces != null)
                _workspaces.AddRange(workspaces);

            // Vessel names are de-duplicated with the default case-sensitive string comparer.
            VesselCollection = new ObservableCollection<string>((_workspaces.Select(p => p.Vessel)).Distinct());

            // The filter is a case-insensitive substring match on either the vessel or the
            // workspace name. For example, the filter "tank" lists vessel ShipB when ShipB holds a
            // workspace named "TankPlan". Only vessel names go into the list.
            if (String.IsNullOrWhiteSpace(_filter))
                FilteredVesselCollection = VesselCollection;
            else
                FilteredVesselCollection =
                    new ObservableCollection<string>(
                        (_workspaces.Where(
                            p => (p.Vessel.IndexOf(_filter, StringComparison.CurrentCultureIgnoreCase) >= 0) || (p.Name.IndexOf(_filter, StringComparison.CurrentCultureIgnoreCase) >= 0))
                            .Select(p => p.Vessel)).Distinct());

            // The recent list is taken from the freshly scanned workspaces.
            RecentWorkspaces = RecentFilesList.CurrentInstance.GetRecent(_workspaces);
        }

        /// <summary>
        /// Expects the layout
        /// &lt;WorkingFolder&gt;\&lt;VesselFolderName&gt;\&lt;vessel&gt;\&lt;workspace&gt;\&lt;workspace&gt;.nhx
        /// and creates the vessels folder if it is missing. A workspace folder without a .nhx file
        /// of the same name is skipped.
        /// </summary>
        private List<WorkspaceInfo> UpdateVesselsAndWorkspaceInfo(string workingFolder)
        {
            try
            {
                var dirInfo = new DirectoryInfo(Path.Combine(WorkingFolder, Settings.Default.VesselFolderName));
                if (!dirInfo.Exists)
                    dirInfo.Create();

                // RelPath strips this many leading characters. For example, with WorkingFolder
                // C:\Work and file C:\Work\Vessels\A\W\W.nhx, RelPath becomes \Vessels\A\W\W.nhx.
                int length = WorkingFolder.Length;
                List<WorkspaceInfo> infos = new List<WorkspaceInfo>();
                foreach (var subDir in dirInfo.GetDirectories())
                {
                    IEnumerable<DirectoryInfo> directories = null;
                    try
                    {
                        // A vessel folder that cannot be listed is logged and skipped, and the
                        // scan carries on with the other vessels.
                        directories = subDir.GetDirectories();
                    }
                    catch (UnauthorizedAccessException e)
                    {
                        // WARNING: no authorization for files
                        LogService.Error(e);
                    }
                    if (directories == null) continue;
                    foreach (var wssDir in directories)
                    {
                        var wssInfo = new FileInfo(Path.Combine(wssDir.FullName, wssDir.Name + ".nhx"));
                        if (wssInfo.Exists)
                        {
                            var owner = String.Empty;
                            try
                            {
                                var info = new FileInfo(wssInfo.FullName);
                                // The owner is read from the file's security descriptor and
                                // translated to an account name.
                                var sid = info.GetAccessControl().GetOwner(typeof(System.Security.Principal.SecurityIdentifier));
                                NTAccount ntAccount = sid.Translate(typeof(NTAccount)) as NTAccount;
                                if (ntAccount != null)
                                {
                                    owner = ntAccount.Value.Split(new char[] {'\\'}, 2).LastOrDefault();
                                }
                            }
                            catch { }

                            infos.Add(new WorkspaceInfo()
                            {
                                Vessel = subDir.Name,
                                Name = wssDir.Name,
                                RelPath = wssInfo.FullName.Substring(length),
                                CreatedBy = owner,
                                LastModified = wssInfo.LastWriteTime,
                                LastAccess = wssInfo.LastAccessTime > wssInfo.LastWriteTime
                                    ? wssInfo.LastAccessTime
                                    : wssInfo.LastWriteTime
                            });
                        }
                    }                 
                }
                return infos;
            }
            catch (UnauthorizedAccessException e)
            {
                // WARNING: no authorization for directories
                LogService.Error(e);
            }
            catch (Exception e)
            {
                LogService.Error("Could not find any Nauticus Hull jobs on this computer. ", e);
            }
            // Reached only after an exception, so callers must allow for a null result.
            return null;
        }

        private List<WorkspaceInfo> _recentWorkspaces;

        public List<WorkspaceInfo> RecentWorkspaces
        {
            get { return _recentWorkspaces; }
            set
            {
                _recentWorkspaces = value;
                RaisePropertyChanged("RecentWorkspaces");
            }
        }

        private ObservableCollection<GetFilesHelper> _depotCollection;                                                         

        public ObservableCollection<GetFilesHelper> DepotCollection
        {
            get { return _depotCollection; }
            set
            {
                _depotCollection = value;
                RaisePropertyChanged("DepotCollection");
            }
        }

        private static readonly ILog Log = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Queries the depot for every file whose name ends in .nhx. It builds the depot file list,
        /// the list of depot vessels and the depot workspaces. The bound collections and
        /// _workspacesServer are replaced only after the whole loop succeeds; if any exception
        /// occurs, it is written to the console and the log, and those properties keep their
        /// previous contents.
        /// </summary>
        public async void GetDepotFiles()
        {
            IPluginStorageService pluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
            List<string> vessels = new List<string>();

            try
            {
                List<WorkspaceInfo> workspaces = new List<WorkspaceInfo>();

                var nhxInDepot = await ((PluginStorageService)pluginStorageService).FindInDepot(".nhx", PluginStorageService.SearchOptions.EndsWith);

                getFilesInDepot.Clear();
               
                foreach (var itemDepot in nhxInDepot)
                {
                    GetFilesHelper tmpfileInfo = null;

                    // The last history entry supplies the date and signature. An entry without
                    // history gets DateTime.MinValue, which sorts it to the end, and the owner
                    // text "No history".
                    if (itemDepot.History.Count > 0)
                    {
                        tmpfileInfo = new GetFilesHelper()
                        {
                            fileName = itemDepot.FileName,
                            fileAdress = itemDepot.RelativePath,
                            fileDate = itemDepot.History[itemDepot.History.Count - 1].DateTime,
                            fileOwner = itemDepot.History[itemDepot.History.Count - 1].Signature
                        };
                    }
                    else
                    {
                        tmpfileInfo = new GetFilesHelper()
                        {
                            fileName = itemDepot.FileName,
                            fileAdress = itemDepot.RelativePath,
                            fileDate = DateTime.MinValue,
                            fileOwner = "No history"
                        };
                   }

                    getFilesInDepot.Add(tmpfileInfo);
                    string[] folders = itemDepot.RelativePath.Split('\\');
                    // The vessel is the second-to-last path segment. For example,
                    // Vessels\ShipA\WS1 splits into three parts and gives ShipA. A path with a
                    // single segment throws an exception here, which ends the whole refresh in the
                    // catch block.
                    string vessel = folders[folders.Length - 2];
                    if (!vessels.Contains(vessel))
                        vessels.Add(vessel);

                    //add workspace info also
                    if (itemDepot.History.Count > 0)
                    {
                        var wsInfoServer = new WorkspaceInfo()
                        {
                            Vessel = vessel,
                            Name = Path.GetFileNameWithoutExtension(itemDepot.FileName),
                            RelPath = Path.Combine(vessel, itemDepot.RelativePath,itemDepot.FileName),  // adjusted to be used to other classes
                            CreatedBy = itemDepot.History[0].Signature,
                            LastModified = itemDepot.History[itemDepot.History.Count - 1].DateTime,
                            LastAccess = itemDepot.History[itemDepot.History.Count - 1].DateTime
                        };

                        // Reads _workspaces, so the status is only meaningful after a local scan.
                        UpdateLocalStatus(wsInfoServer);

                        workspaces.Add(wsInfoServer);

                    }
                }

                // Sorted newest first by comparing y with x.
                getFilesInDepot.Sort(delegate (GetFilesHelper x, GetFilesHelper y)
                {
                    return y.fileDate.CompareTo(x.fileDate);
                });

                DepotCollection = new ObservableCollection<GetFilesHelper>(getFilesInDepot);
                VesselCollectionServer = new ObservableCollection<string>(vessels);
                _workspacesServer.Clear();
                _workspacesServer.AddRange(workspaces);
            }
            catch (Exception ex1)
            {
                Console.WriteLine("Depot: is not available! " + ex1.Message);
                Log.Error(ex1);
            }
        }

        /// <summary>
        /// Sets a status mark by comparing a depot workspace with a local one of the same vessel
        /// and name. The match here is case-sensitive, unlike the lookup methods. For example, a
        /// local copy modified at 10:00 against a depot copy from 09:00 gives "L" in green, and the
        /// reverse gives "!" in orange.
        /// </summary>
        private void UpdateLocalStatus(WorkspaceInfo wsInfoServer)
        {
            foreach (var wssInfoLocal in _workspaces)
            {
                if (wssInfoLocal.Vessel == wsInfoServer.Vessel && wssInfoLocal.Name == wsInfoServer.Name)   
                {
                    if (wssInfoLocal.LastModified >= wsInfoServer.LastModified)
                    {
                        // exist as local file at the same time as the one on the server
                        wsInfoServer.StatusText = "L"; // 'local'
                        wsInfoServer.StatusColor = new SolidColorBrush(Colors.LimeGreen);
                    }
                    else
                    {
                        // A later version is available on the server and most probably should download this version.
                        wsInfoServer.StatusText = "!"; // '!' - download
                        wsInfoServer.StatusColor = new SolidColorBrush(Colors.Orange);
                    }
                    // The first matching local workspace decides the status.
                    return;
                }
            }

            // No local version of this file exist on computer
            wsInfoServer.StatusText = "X";
            wsInfoServer.StatusColor = new SolidColorBrush(Colors.DarkGray);
        }

        private void Exit()
        {
            // Does nothing when there is no main window.
            Application.Current.MainWindow?.Close();
        }
    }
}
