using System.IO;
using System.Xml.Serialization;
using GALDALOR.Common;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using IWorkspace = GALDALOR.Commons.Plugin.Interfaces.IWorkspace;

namespace GALDALOR.Commons.Plugin.Model
{
    /// <summary>
    /// The workspace of the plugin programs: the root of the model tree, its items and messages,
    /// and the services that its objects use. It is stored in the folder
    /// WorkspaceRoot\RelativePath: the workspace file FileName lists the items, and each item is
    /// written to a file of its own beside it.
    /// </summary>
    public class PluginWorkspace : CompositeConcept, IWorkspace, IPluginWorkspaceMessageWindow
    {
        public const string AutoSaveExtention = ".autosave";
        private const string JournalExtension = ".js";

        /// <summary>
        /// The tank plan cache (the compartment sections of a part) is stored beside the part's file with this extension.
        /// </summary>
        public const string TankPlanCacheExtension = "tankplan";

        private IScriptingService _scriptingService;
        private IJournalService _journalService;
        private IUndoRedoService _undoRedoService;
        private IEventAggregator _eventAggregator;
        private IDataFlowService _dataFlowService;
        private IScriptBuilder _scriptBuilder;
        private IGlobalGeometryAndRoomsService _geometryAndRoomsService;
        private bool _checkedOut;
        private bool _servicesInitialized;
        private string _journalBefore = "";
        private static bool _componentsLoaded;

        /// <summary>
        /// The workspace the workspace service has open, or null.
        /// </summary>
        public static PluginWorkspace CurrentInstance()
        {
            return ServiceContainer.Current?.TryResolve<GALDALOR.Commons.Plugin.Service.IWorkspaceService>()?.CurrentWorkspace as PluginWorkspace;
        }

        public IList<IWorkspaceItem> Items { get; } = new List<IWorkspaceItem>();

        public IList<IAttachment> Attachments { get; } = new List<IAttachment>();

        public IWorkspaceItem CurrentItem { get; set; }

        public IWorkspaceItem Current3DModel => Items.OfType<IModel3DFacade>().FirstOrDefault() as IWorkspaceItem
                                                ?? Items.FirstOrDefault(i => i.ModelFacade is IModel3DFacade);

        public EnumWorkspaceChangedItem LastChange { get; set; }

        public string VesselId { get; set; }

        public string RelativePath { get; set; }

        public string RelativeVesselPath { get; set; }

        public string FileName { get; set; }

        public string WorkspaceRoot { get; set; }

        public bool UseStorageService { get; set; }

        public SelectionContext SelectionContext { get; } = new SelectionContext();

        public MessageLog MessageLog { get; } = new MessageLog();

        public bool SkipJournalFile { get; set; }

        public string JournalSessionName { get; set; } = "Session";

        /// <summary>
        /// The rule category of the open model (for example "CSR", "HSLC"); empty until the
        /// program sets it.
        /// </summary>
        public string CurrentRuleCategory { get; set; } = "";

        /// <summary>
        /// The view cases of the 3D view and the selected one.
        /// </summary>
        public DisplayContext DisplayContext { get; } = new DisplayContext();

        /// <summary>
        /// The visibility and selectability of the kinds of objects in the 3D view.
        /// </summary>
        public ViewFilterContext FilterContext3D { get; set; } = ViewFilterContext.Create3D();

        /// <summary>
        /// The visibility and selectability of the kinds of figures in the 2D drawings.
        /// </summary>
        public ViewFilterContext FilterContext { get; set; } = ViewFilterContext.Create2D();

        /// <summary>
        /// The selection mode of the 2D drawings (touching, enclosed or automatic), automatic at the start.
        /// </summary>
        public SelectionModeContext SelectionModeContext { get; } = new SelectionModeContext
        {
            Entries = new List<SelectionModeContext.SelectionModeActive>
            {
                new SelectionModeContext.SelectionModeActive { SelectionMode = SelectionModeEnum.SelectTouching },
                new SelectionModeContext.SelectionModeActive { SelectionMode = SelectionModeEnum.SelectEnclosed },
                new SelectionModeContext.SelectionModeActive { SelectionMode = SelectionModeEnum.SelectAutomatic, IsActive = true }
            }
        };

        /// <summary>
        /// The item the 2D drawings show: the current item.
        /// </summary>
        public IWorkspaceItem GetCurrentItem2d() => CurrentItem;

        /// <summary>
        /// Whether the 2D drawings of the current item hold transverse structure (plates, stiffeners and seams of
        /// transverse bulkheads): a transverse bulkhead part, or the 3D model, which holds the bulkheads.
        /// </summary>
        public bool CurrentItemSupportsTrv() => CurrentItem is ITransverseBulkheadPart || (CurrentItem != null && CurrentItem == Current3DModel);

        /// <summary>
        /// Sets the 2D filters to the presets of a view mode for the current item.
        /// </summary>
        public void UpdateFilterContextCurrentItem(PanelViewModeEnum mode) => UpdateFilterContext(mode, CurrentItem);

        /// <summary>
        /// Sets the 2D filters to the presets of a view mode for an item (their transverse bulkhead variant for a
        /// transverse bulkhead part); other modes keep the filters as they are.
        /// </summary>
        public void UpdateFilterContext(PanelViewModeEnum mode, IWorkspaceItem item)
        {
            bool transverseBulkhead = item is ITransverseBulkheadPart;
            switch (mode)
            {
                case PanelViewModeEnum.Scantlings:
                    FilterContext.SetPredefinedScantlingsFilter(transverseBulkhead, false);
                    break;
                case PanelViewModeEnum.Results:
                    FilterContext.SetPredefinedResultsFilter(transverseBulkhead, false);
                    break;
                case PanelViewModeEnum.Geometry:
                    FilterContext.SetPredefinedGeometryFilter(transverseBulkhead, false);
                    break;
                case PanelViewModeEnum.Compartments:
                    FilterContext.SetPredefinedCompartmentFilter(transverseBulkhead, false);
                    break;
                case PanelViewModeEnum.FiniteElementMesh:
                    FilterContext.SetPredefinedFiniteElementsFilter();
                    break;
            }
        }

        /// <summary>
        /// The name of the program running the plugins, set by its start before any view is made.
        /// </summary>
        public static string ActiveProgramName { get; set; }

        public static bool IsActiveProgramNauticuHull => ActiveProgramName == "Nauticus Hull";

        /// <summary>
        /// Whether messages filed as "System Error" are shown in the message list.
        /// </summary>
        public static bool ShowSystemErrors { get; set; }

        /// <summary>
        /// Ship data and libraries are shared between the workspaces of the vessel.
        /// </summary>
        public bool UseSharedShipDataAndLibraries { get; set; }

        /// <summary>
        /// The workspace's id on the project server; empty when it is not run by one.
        /// </summary>
        public Guid NpsId { get; set; }

        /// <summary>
        /// Set by SetNpsId: the workspace is run by the project server.
        /// </summary>
        public bool IsNPSMode { get; private set; }

        /// <summary>
        /// True while Open reads the workspace.
        /// </summary>
        public bool IsLoadingModel { get; private set; }

        /// <summary>
        /// Marks the plugin components as loaded, so a workspace can be opened.
        /// </summary>
        public static void SetComponentsLoaded()
        {
            _componentsLoaded = true;
        }

        /// <summary>
        /// Whether the current workspace is to be opened now the components are loaded: it has a
        /// workspace file to open.
        /// </summary>
        public static bool OpenWorkspaceAfterLoad()
        {
            var workspace = CurrentInstance();
            return _componentsLoaded && workspace != null && !string.IsNullOrEmpty(workspace.FileName)
                   && File.Exists(Path.Combine(workspace.WorkspaceFolder, workspace.FileName));
        }

        /// <summary>
        /// Puts the workspace in project-server mode and gives each item without one its server id.
        /// </summary>
        public void SetNpsId()
        {
            IsNPSMode = true;
            foreach (var item in Items.Where(i => i.NpsId == Guid.Empty))
            {
                item.NpsId = Guid.NewGuid();
            }
        }

        /// <summary>
        /// The view modes that can be selected are those the item supports.
        /// </summary>
        public void UpdateMode(IWorkspaceItem item)
        {
            SelectionContext.SetSelectableModes(item.SupportedModes);
        }

        public IEnumerable<IWorkspaceItem> GetItemsByCategory(string category)
        {
            return Items.Where(i => i.Category == category).ToList();
        }

        /// <summary>
        /// Takes the item out of the workspace; its file goes with the next save.
        /// </summary>
        public void DeleteItem(IWorkspaceItem item)
        {
            Items.Remove(item);
            if (CurrentItem == item)
            {
                CurrentItem = null;
            }
        }

        public void DeleteCurrentItem()
        {
            if (CurrentItem != null)
            {
                DeleteItem(CurrentItem);
            }
        }

        /// <summary>
        /// Keeps journal text that is cleared from the journal service: it stays at the head of the
        /// session's journal file.
        /// </summary>
        public void AppendToJournalFromFile(string journal)
        {
            _journalBefore += journal;
        }

        /// <summary>
        /// Writes the kept and the current journal to the session's journal file
        /// (sessionName.js in the workspace folder).
        /// </summary>
        public void UpdateJournalFile(string sessionName)
        {
            Directory.CreateDirectory(WorkspaceFolder);
            File.WriteAllText(Path.Combine(WorkspaceFolder, sessionName + JournalExtension), _journalBefore + (_journalService?.Journal ?? ""));
        }

        private string WorkspaceFolder => Path.Combine(WorkspaceRoot ?? "", RelativePath ?? "");

        /// <summary>
        /// Takes the services from the container; the data-flow service becomes the one the
        /// parameters use.
        /// </summary>
        public void InitializeWorkspace(IContainerFacade theContainerFacade)
        {
            _scriptingService = theContainerFacade?.TryResolve<IScriptingService>();
            _journalService = theContainerFacade?.TryResolve<IJournalService>();
            _undoRedoService = theContainerFacade?.TryResolve<IUndoRedoService>();
            _eventAggregator = theContainerFacade?.TryResolve<IEventAggregator>();
            _dataFlowService = theContainerFacade?.TryResolve<IDataFlowService>();
            _scriptBuilder = theContainerFacade?.TryResolve<IScriptBuilder>();
            _geometryAndRoomsService = theContainerFacade?.TryResolve<IGlobalGeometryAndRoomsService>();
            if (_dataFlowService != null)
            {
                DataFlowService.Service = _dataFlowService;
            }
            _servicesInitialized = true;
        }

        public override bool AreServicesInitialized() => _servicesInitialized;

        public new IScriptBuilder GetScriptBuilder() => _scriptBuilder;

        public new IJournalService GetJournalService() => _journalService;

        public new IScriptingService GetScriptingService() => _scriptingService;

        public new IUndoRedoService GetUndoRedoService() => _undoRedoService;

        public IEventAggregator GetEventAggregator() => _eventAggregator;

        public new IDataFlowService GetDataFlowService() => _dataFlowService;

        public new IGlobalGeometryAndRoomsService GetGeometryAndRoomsService() => _geometryAndRoomsService;

        /// <summary>
        /// The name itself when no variable, concept or item has it yet, else the name with the
        /// first free number appended: "Plate" gives "Plate1" when "Plate" is taken.
        /// </summary>
        public string SuggestConceptName(string name)
        {
            bool IsTaken(string candidate) =>
                (_scriptingService?.HasVariable(candidate) ?? false)
                || this.GetDescendants<Concept>().Any(c => c.ScriptableName == candidate)
                || Items.Any(i => i.ScriptableName == candidate);

            if (!IsTaken(name))
            {
                return name;
            }
            int number = 1;
            while (IsTaken(name + number))
            {
                number++;
            }
            return name + number;
        }

        #region Storage

        /// <summary>
        /// Writes the list of items to the workspace file and each item to its own file.
        /// </summary>
        public void Save(bool forceSaveUnchanged = false)
        {
            Directory.CreateDirectory(WorkspaceFolder);
            var entries = new List<WorkspaceFileEntry>();
            foreach (var item in Items)
            {
                if (string.IsNullOrEmpty(item.FileName))
                {
                    item.FileName = item.ScriptableName + ".xml";
                }
                using (var stream = File.Create(Path.Combine(WorkspaceFolder, item.FileName)))
                {
                    item.Save(stream);
                }
                entries.Add(new WorkspaceFileEntry { TypeName = item.GetType().AssemblyQualifiedName, Name = item.Name, ScriptableName = item.ScriptableName, FileName = item.FileName });
            }
            using (var stream = File.Create(Path.Combine(WorkspaceFolder, FileName)))
            {
                new XmlSerializer(typeof(List<WorkspaceFileEntry>)).Serialize(stream, entries);
            }
        }

        /// <summary>
        /// Reads the workspace file and opens each listed item from its file. Items of a type that
        /// can't be loaded are reported and skipped.
        /// </summary>
        public bool Open(WorkspaceOpenProgressUpdate progessFunc = null)
        {
            var path = Path.Combine(WorkspaceFolder, FileName);
            if (!File.Exists(path))
            {
                return false;
            }
            IsLoadingModel = true;
            try
            {
                return OpenItems(path, progessFunc);
            }
            finally
            {
                IsLoadingModel = false;
            }
        }

        private bool OpenItems(string path, WorkspaceOpenProgressUpdate progessFunc)
        {
            List<WorkspaceFileEntry> entries;
            using (var stream = File.OpenRead(path))
            {
                entries = (List<WorkspaceFileEntry>)new XmlSerializer(typeof(List<WorkspaceFileEntry>)).Deserialize(stream);
            }
            int current = 0;
            foreach (var entry in entries)
            {
                current++;
                progessFunc?.Invoke(entries.Count, current, "", entry.Name, entry.FileName, "", "");
                var type = Type.GetType(entry.TypeName);
                if (type == null)
                {
                    AddMessage(MessageType.Error, "Workspace", $"Unknown item type '{entry.TypeName}' of {entry.Name}.");
                    continue;
                }
                var item = (IWorkspaceItem)Activator.CreateInstance(type);
                item.Name = entry.Name;
                item.ScriptableName = entry.ScriptableName;
                item.FileName = entry.FileName;
                using (var stream = GetInputStream(entry.FileName))
                {
                    if (stream != null)
                    {
                        item.Open(stream);
                    }
                }
                Items.Add(item);
            }
            OpenCompleted = DateTime.Now;
            return true;
        }

        /// <summary>
        /// The folder of an item below the storage root, after its storage level.
        /// </summary>
        public string GetItemRelativePath(IWorkspaceItem item)
        {
            switch (item.StorageLevel)
            {
                case StorageLevel.Root:
                    return "";
                case StorageLevel.Vessel:
                    return RelativeVesselPath;
                default:
                    return RelativePath;
            }
        }

        /// <summary>
        /// The file of the workspace folder, or null when it does not exist.
        /// </summary>
        public Stream GetInputStream(string fileName)
        {
            var path = Path.Combine(WorkspaceFolder, fileName);
            return File.Exists(path) ? File.OpenRead(path) : null;
        }

        /// <summary>
        /// A new file for the item in the workspace folder, named after its file with the given
        /// extension appended; null for an item without a file name.
        /// </summary>
        public Stream GetOutputStream(IWorkspaceItem workspaceItem, string extension)
        {
            if (string.IsNullOrEmpty(workspaceItem?.FileName))
            {
                return null;
            }
            Directory.CreateDirectory(WorkspaceFolder);
            return File.Create(Path.Combine(WorkspaceFolder, workspaceItem.FileName + extension));
        }

        public void DeleteAutoSaveFiles()
        {
            if (!Directory.Exists(WorkspaceFolder))
            {
                return;
            }
            foreach (var file in Directory.GetFiles(WorkspaceFolder, "*" + AutoSaveExtention))
            {
                File.Delete(file);
            }
        }

        public void DeleteJournalFile(string sessionName)
        {
            var path = Path.Combine(WorkspaceFolder, sessionName + JournalExtension);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// A workspace used by one session at a time: it can be checked out while no other session
        /// holds it.
        /// </summary>
        public bool CanCheckOutWorkspace(out string message)
        {
            message = _checkedOut ? $"Workspace {VesselId}/{FileName} is already open in this session." : "";
            return true;
        }

        public bool CheckOutWorkspace(out string message)
        {
            _checkedOut = true;
            message = $"Workspace {VesselId}/{FileName} checked out.";
            return true;
        }

        public bool CheckInWorkspace(out string message)
        {
            message = _checkedOut ? $"Workspace {VesselId}/{FileName} checked in." : "";
            _checkedOut = false;
            return true;
        }

        public void CheckInAllItems()
        {
        }

        public void ReleaseFileChangedNotifications()
        {
        }

        public void SaveOrLoadSharedData()
        {
        }

        public void CheckUnload()
        {
        }

        /// <summary>
        /// Whether the item is checked out to the current user (see the overload giving the owner).
        /// </summary>
        public bool IsCheckedOutToCurrentUser(IWorkspaceItem item)
        {
            return IsCheckedOutToCurrentUser(item, out _);
        }

        /// <summary>
        /// A workspace used by one session at a time is the current user's.
        /// </summary>
        public bool IsCheckedOutToCurrentUser(out string owner)
        {
            owner = Environment.UserName;
            return true;
        }

        /// <summary>
        /// The items of a workspace used by one session belong to it: an item is checked out to the
        /// current user, its owner, unless it names another owner.
        /// </summary>
        public bool IsCheckedOutToCurrentUser(IWorkspaceItem item, out string owner)
        {
            owner = (item as IMultiUserItem)?.Owner;
            if (string.IsNullOrEmpty(owner))
            {
                owner = Environment.UserName;
            }
            return owner == Environment.UserName;
        }

        /// <summary>
        /// The last entry of the item's history (who, and what), or empty when it has none.
        /// </summary>
        public string LastHistoryInfo(IWorkspaceItem item)
        {
            var last = (item as IMultiUserItem)?.HistoryLocalCopy.LastOrDefault();
            return last == null ? "" : $"{last.Signature}: {last.Description}";
        }

        /// <summary>
        /// The groups of files shared between the workspaces of the vessel, with the items stored in each.
        /// </summary>
        public List<SharedStorageGroup> SharedStorageGroups { get; } = new List<SharedStorageGroup>();

        /// <summary>
        /// Files the item under the named shared group (for example "ShipData") and its file.
        /// </summary>
        public void AddToSharedStorageGroup(string groupName, string fileName, IWorkspaceItem item, bool notifyStorageItemChanged = true)
        {
            var group = SharedStorageGroups.FirstOrDefault(g => g.Name == groupName);
            if (group == null)
            {
                SharedStorageGroups.Add(group = new SharedStorageGroup { Name = groupName });
            }
            var file = group.StorageItems.FirstOrDefault(s => s.FileName == fileName);
            if (file == null)
            {
                group.StorageItems.Add(file = new StorageItemEntry { FileName = fileName, NotifyStorageItemChanged = notifyStorageItemChanged });
            }
            file.WorkspaceItemEntries.Add(new WorkspaceItemEntry { ScriptableName = item.ScriptableName, WorkspaceItem = item });
        }

        /// <summary>
        /// The box around the workspace's geometry, from the global geometry service.
        /// </summary>
        public IBoundingBox GetBoundingBox()
        {
            return _geometryAndRoomsService?.GetBoundingBox();
        }

        #endregion

        #region Messages

        /// <summary>
        /// The category is kept as the message description, so a category can be cleared.
        /// </summary>
        public void AddMessage(MessageType type, string category, string message, Exception relatedException = null, object referenceObject = null)
        {
            MessageLog.Add(new Message(message, category, type, relatedException) { ReferenceObject = referenceObject });
            NotifyMessageListChanged();
        }

        public void ClearMessageCategory(string category)
        {
            MessageLog.RemoveAll(m => m.Description == category);
            NotifyMessageListChanged();
        }

        public void NotifyMessageListChanged()
        {
            _eventAggregator?.Publish(new MessagesListChanged());
        }

        #endregion

        /// <summary>
        /// The type of the full name from the loaded assemblies (the plugins' among them); null when
        /// none holds it, unless throwOnError asks for a TypeLoadException.
        /// </summary>
        public Type GetTypeFromTypeName(string typeName, bool throwOnError)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName, false)).FirstOrDefault(t => t != null);
            if (type == null && throwOnError)
            {
                throw new TypeLoadException($"No loaded assembly holds the type '{typeName}'.");
            }
            return type;
        }

        /// <summary>
        /// The shared ship data can be unlocked when the workspace uses shared ship data; otherwise
        /// the reason says why not.
        /// </summary>
        public bool CanUnlockSharedShipData(out string reason)
        {
            reason = UseSharedShipDataAndLibraries ? "" : "The workspace does not use shared ship data.";
            return UseSharedShipDataAndLibraries;
        }

        /// <summary>
        /// Takes over the shared ship data: the items of the "ShipData" shared group become the current
        /// user's; returns those items.
        /// </summary>
        public List<IWorkspaceItem> UnlockSharedShipData()
        {
            var items = SharedStorageGroups.Where(g => g.Name == "ShipData")
                .SelectMany(g => g.StorageItems).SelectMany(s => s.WorkspaceItemEntries)
                .Select(e => e.WorkspaceItem).Where(i => i != null).Distinct().ToList();
            foreach (var item in items.OfType<IMultiUserItem>())
            {
                item.Owner = Environment.UserName;
            }
            return items;
        }

        /// <summary>When the last Open finished reading the items.</summary>
        public DateTime OpenCompleted { get; private set; }

        /// <summary>
        /// The name with the counter appended, the counter raised until no variable, concept or item
        /// has that name.
        /// </summary>
        public string SuggestConceptNameWithCounter(string name, ref int counter)
        {
            while (SuggestConceptName(name + counter) != name + counter)
            {
                counter++;
            }
            return name + counter;
        }

        /// <summary>Whether the item's file stands in the workspace folder.</summary>
        public bool FileExist(IWorkspaceItem item)
        {
            return !string.IsNullOrEmpty(item?.FileName) && File.Exists(Path.Combine(WorkspaceFolder, item.FileName));
        }

        /// <summary>
        /// Takes the item out of memory: saved to its file first when asked, out of the workspace's
        /// lists unless kept, its cache marked unloaded (removed when asked).
        /// </summary>
        public void UnloadLocalCacheItem(IWorkspaceItem item, bool saveFirst, bool keepInWorkspace, bool removeCache)
        {
            if (saveFirst && !string.IsNullOrEmpty(item.FileName))
            {
                using (var stream = File.Create(Path.Combine(WorkspaceFolder, item.FileName)))
                {
                    item.Save(stream);
                }
            }
            if (!keepInWorkspace)
            {
                DeleteItem(item);
                if (item is Concept concept)
                {
                    Children.Remove(concept);
                }
            }
            if (item is ISupportLocalCache cache)
            {
                cache.EnumCacheState = removeCache ? EnumCacheState.UnloadedRemoveCache : EnumCacheState.NotLoaded;
            }
        }

        /// <summary>
        /// Reads the part again from its file into a new instance of its type, then hands the new
        /// part and the one it replaces to loaded.
        /// </summary>
        public void LoadConceptSync(ICrossSectionPart part, Action<ICrossSectionPart, ICrossSectionPart> loaded)
        {
            var item = (IWorkspaceItem)part;
            var newItem = (IWorkspaceItem)Activator.CreateInstance(part.GetType());
            newItem.Name = item.Name;
            newItem.ScriptableName = item.ScriptableName;
            newItem.FileName = item.FileName;
            using (var stream = GetInputStream(item.FileName))
            {
                if (stream != null)
                {
                    newItem.Open(stream);
                }
            }
            loaded((ICrossSectionPart)newItem, part);
        }

        /// <summary>
        /// Loads an unloaded part again from its file and hands the new part and the one it replaces to loaded.
        /// </summary>
        public void LoadConcept(ISupportLocalCache item, ModelLoadedAndDeserializedCallback loaded)
        {
            LoadConceptSync((ICrossSectionPart)item, (part, partToRemove) => loaded(part, partToRemove));
        }

        /// <summary>
        /// Keeps at most maxLoaded parts loaded in memory: loaded parts other than the current item are unloaded (kept in
        /// the workspace, saved first when asked) until no more than maxLoaded stay loaded.
        /// </summary>
        public void CheckUnloadAsync(int maxLoaded, bool saveFirst)
        {
            var loaded = Items.Where(i => i is ISupportLocalCache c && c.EnumCacheState == EnumCacheState.ModelLoaded).ToList();
            foreach (var item in loaded.Where(i => i != CurrentItem).Take(Math.Max(0, loaded.Count - Math.Max(maxLoaded, 1))))
            {
                UnloadLocalCacheItem(item, saveFirst, true, false);
            }
        }

        /// <summary>A part loaded again takes the place of the one it was loaded from.</summary>
        public void OnModelLoaded(ICrossSectionPart part, ICrossSectionPart partToRemove)
        {
            if (!ReferenceEquals(part, partToRemove) && partToRemove is IWorkspaceItem oldItem)
            {
                DeleteItem(oldItem);
                if (oldItem is Concept oldConcept)
                {
                    Children.Remove(oldConcept);
                }
            }
            if (part is IWorkspaceItem item && !Items.Contains(item))
            {
                Items.Add(item);
            }
            if (part is Concept concept && !Children.Contains(concept))
            {
                Children.Add(concept);
            }
            CurrentItem = part as IWorkspaceItem;
        }

        /// <summary>
        /// The name with every character that a script name or file name can't hold (spaces and . , ( ) [ ] < > & % # '
        /// among them) replaced by '_'.
        /// </summary>
        public static string ReplaceInvalidScriptChars(string proposedString)
        {
            var invalid = (" .,()[]<>&%#'" + new string(Path.GetInvalidFileNameChars())).ToCharArray();
            var chars = proposedString.ToCharArray();
            for (var i = proposedString.IndexOfAny(invalid); i >= 0; i = proposedString.IndexOfAny(invalid, i + 1))
                chars[i] = '_';
            return new string(chars);
        }

        /// <summary>
        /// The name with a leading '_' when it is a JavaScript keyword, which a script can't take as a name.
        /// </summary>
        public static string GetNameWithoutJavaScriptKeywords(string name) =>
            GALDALOR.Commons.Plugin.Service.Utils.JavascriptNameValidationAttribute.IsKeyword(name) ? "_" + name : name;

        /// <summary>
        /// How a stored workspace shares the vessel's ship data and libraries.
        /// </summary>
        public static WsShareTypes GetSharetype(WorkspaceXml workspaceXml)
        {
            return workspaceXml.UseSharedShipDataAndLibaries ? WsShareTypes.SharedShip : WsShareTypes.NotShared;
        }

        /// <summary>The workspace's name: its file name without the extension.</summary>
        public string Name => Path.GetFileNameWithoutExtension(FileName ?? "");

        /// <summary>The shared data of a vessel stands in these folders of the vessel folder.</summary>
        private static readonly string[] SharedDataFolders = { "ShipData", "CompAndLoads" };

        /// <summary>
        /// Saves the workspace under another vessel and name (Vessels\vessel\name\name.nhx below the same root), with or
        /// without the vessel's shared data; the workspace is then the saved one.
        /// </summary>
        public bool SaveAs(string newVesselId, string newWorkspaceName, bool useSharedData)
        {
            if (string.IsNullOrWhiteSpace(newVesselId) || string.IsNullOrWhiteSpace(newWorkspaceName)
                || HasIllegalFileCharacters(newVesselId) || HasIllegalFileCharacters(newWorkspaceName))
            {
                return false;
            }
            var vesselsFolder = Path.GetDirectoryName(RelativeVesselPath ?? "") ?? "";
            VesselId = newVesselId;
            RelativeVesselPath = Path.Combine(vesselsFolder, newVesselId);
            RelativePath = Path.Combine(RelativeVesselPath, newWorkspaceName);
            FileName = newWorkspaceName + ".nhx";
            UseSharedShipDataAndLibraries = useSharedData;
            Save(true);
            return true;
        }

        /// <summary>Whether the name holds a character a file or folder name can't hold (on Windows: \ / : * ? " < > | among them).</summary>
        public static bool HasIllegalFileCharacters(string name)
        {
            return name != null && name.IndexOfAny(("\\/:*?\"<>|" + new string(Path.GetInvalidFileNameChars())).ToCharArray()) >= 0;
        }

        /// <summary>
        /// Whether the vessel (below the open workspace's root) has shared data: a non-empty shared data folder in its folder.
        /// </summary>
        public static bool IsSharedDataPresent(string vesselId)
        {
            var workspace = CurrentInstance();
            if (workspace == null || string.IsNullOrEmpty(vesselId))
            {
                return false;
            }
            var vesselsFolder = Path.Combine(workspace.WorkspaceRoot ?? "", Path.GetDirectoryName(workspace.RelativeVesselPath ?? "") ?? "");
            return SharedDataFolders.Select(f => Path.Combine(vesselsFolder, vesselId, f))
                .Any(d => Directory.Exists(d) && Directory.EnumerateFileSystemEntries(d).Any());
        }

        /// <summary>A stored workspace stops sharing: it keeps its own copy of the shared data.</summary>
        public static void AbandonSharedData(WorkspaceXml workspaceXml)
        {
            workspaceXml.UseSharedShipDataAndLibaries = false;
        }

        /// <summary>
        /// Lets other programs (a zip of the folder) read the session's journal file: the journal is written out and no
        /// handle to it is kept.
        /// </summary>
        public void UnlockJournalFile()
        {
            if (!SkipJournalFile)
            {
                UpdateJournalFile(JournalSessionName);
            }
        }

        /// <summary>
        /// A workspace used by one session holds the latest check-in itself: the items it holds are its latest.
        /// </summary>
        public void MergeLatestCheckIn()
        {
            foreach (var item in Items.OfType<IMultiUserItem>())
            {
                item.IsLatest = true;
            }
        }

        private List<IWorkspaceItem> SharedItems(string groupName = null)
        {
            return SharedStorageGroups.Where(g => groupName == null || g.Name == groupName)
                .SelectMany(g => g.StorageItems).SelectMany(s => s.WorkspaceItemEntries)
                .Select(e => e.WorkspaceItem).Where(i => i != null).Distinct().ToList();
        }

        /// <summary>The workspace items stored in the shared groups.</summary>
        public List<IWorkspaceItem> SharedStorageWsItems()
        {
            return SharedItems();
        }

        /// <summary>
        /// The shared ship data can be locked when the workspace uses shared data and no other user holds one of its items.
        /// </summary>
        public bool CanLockSharedShipData()
        {
            return UseSharedShipDataAndLibraries && SharedItems("ShipData").All(i => IsCheckedOutToCurrentUser(i));
        }

        /// <summary>Locks the shared items to the current user; returns the items locked.</summary>
        public List<IWorkspaceItem> LockAllSharedData()
        {
            var items = SharedItems().Where(i => IsCheckedOutToCurrentUser(i)).ToList();
            foreach (var item in items.OfType<IMultiUserItem>())
            {
                item.Owner = Environment.UserName;
            }
            return items;
        }

        /// <summary>Drops the local changes of every shared group: its items are read again from their files.</summary>
        public List<IWorkspaceItem> DiscardAllSharedData()
        {
            return SharedStorageGroups.Select(g => g.Name).Distinct().ToList().SelectMany(ReloadGroup).ToList();
        }

        /// <summary>Reads the items of the shared group again from their files; returns the items read.</summary>
        public List<IWorkspaceItem> ReloadGroup(string groupName)
        {
            var items = SharedItems(groupName);
            foreach (var item in items)
            {
                using (var stream = GetInputStream(item.FileName ?? ""))
                {
                    if (stream != null)
                    {
                        item.Open(stream);
                    }
                }
            }
            return items;
        }

        /// <summary>Whether a file of the shared groups was written after the workspace was read.</summary>
        public bool IsSharedDataOutdated()
        {
            return SharedStorageGroups.SelectMany(g => g.StorageItems)
                .Select(s => Path.Combine(WorkspaceFolder, s.FileName ?? ""))
                .Any(f => File.Exists(f) && File.GetLastWriteTime(f) > OpenCompleted);
        }

        /// <summary>
        /// One line of the workspace file.
        /// </summary>
        public class WorkspaceFileEntry
        {
            public string TypeName { get; set; }

            public string Name { get; set; }

            public string ScriptableName { get; set; }

            public string FileName { get; set; }

            /// <summary>Where the item is stored; the import data dialog looks for a shared item in the vessel folder.</summary>
            public StorageLevel StorageLevel { get; set; }
        }
    }
}
