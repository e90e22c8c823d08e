/*
 * Backs the transverse bulkhead commands in the plugin's ribbon and browser: it enables, creates,
 * edits and names transverse bulkhead parts in the current workspace, and forwards general panel,
 * segment, mirror, delete-starboard and reload actions to the shared cross-section commands. The
 * constructor resolves services, builds every DelegateCommand from an execute method paired with a
 * can-execute check, and subscribes to node-mode and workspace messages. The static node-mode
 * flags set by those messages are read by the can-execute checks, so drawing modes disable the
 * editing commands. The cached ship and the report path are rebuilt from the current workspace
 * whenever it changes. Creation runs through an undo scope and a script command, then publishes a
 * workspace or cross-section change message so views refresh.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.IO;
using System.Windows.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Nauticus.CrossSection.Plugin;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Utils;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.UserControls;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.ViewModels;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

using LogService = GALDALOR.Commons.Plugin.Service.LogService;
using Mouse = System.Windows.Input.Mouse;
using Constants = GALDALOR.Commons.Plugin.Service.Model.Constants;
using Point = OBBEBEX.One.Geometry.Point;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.Commands
{
    /// <summary>
    /// Observable supplies RaisePropertyChanged, used by the Ship setter to refresh the rule texts
    /// that are derived from the ship.
    /// </summary>
    public class TransverseBulkheadCommands : Observable
    {
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Static, so every instance and every static can-execute check sees the same mode; set
        /// only by AddPathNodeModeChanged.
        /// </summary>
        private static bool _inAddPathNodeMode;
        /// <summary>
        /// Static and set only by AddNodeModeChanged; CanCreate, CanStraight and CanAddSegments
        /// return false while it is true.
        /// </summary>
        private static bool _inAddNodeMode;
        private readonly IWorkspaceService _workspaceService;
        private readonly PluginStorageService _storageService;
        /// <summary>
        /// Stays null when the storage service has no client root, which makes CanOpenReportFolder
        /// return false.
        /// </summary>
        private string _reportPath;
        /// <summary>
        /// Lazily built by the Ship getter and reset to null on workspace change so the next read
        /// rebuilds it.
        /// </summary>
        private CsisShip _ship;
        /// <summary>
        /// Held in a field so the point-picking view model created by Girder stays referenced after
        /// the command returns.
        /// </summary>
        private CreateGirderClickViewModel _girderClickViewModel;
        public DelegateCommand NewTransverseBulkheadCommand { get; }
        public DelegateCommand ReloadTransverseBulkheadCommand { get; }
        public DelegateCommand NewTransverseBulkheadPanelsCommand { get; }
        public DelegateCommand RunCalculationsCommand { get; }
        public DelegateCommand GeneralPanelStraightCommand { get; }
        public DelegateCommand GeneralPanelAddSegmentCommand { get; }
        public DelegateCommand LongitudinalsGirderCommand { get; }
        public DelegateCommand MirrorCommand { get; }
        public DelegateCommand DeleteStarboardCommand { get; }
        public DelegateCommand OpenReportFolderCommand { get; set; }

        public TransverseBulkheadCommands()
        {
            _storageService = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            // The report folder is the workspace's relative path under the client root, with a
            // "Report" subfolder.
            if (_storageService?.ClientRoot != null)
            {
                _reportPath = System.IO.Path.Combine(_storageService.ClientRoot,
                    _workspaceService.CurrentWorkspace.RelativePath, @"Report");
            }

            eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            NewTransverseBulkheadCommand = new DelegateCommand(NewTransverseBulkhead, CanNewTransverseBulkhead);
            ReloadTransverseBulkheadCommand =
                new DelegateCommand(ReloadTransverseBulkhead, CanReloadTransverseBulkhead);
            NewTransverseBulkheadPanelsCommand =
                new DelegateCommand(AddBulkheadPanelsCommandExecute, CanAddBulkheadPanels);
            GeneralPanelStraightCommand = new DelegateCommand(Straight, CanStraight);
            GeneralPanelAddSegmentCommand = new DelegateCommand(AddSegments, CanAddSegments);
            LongitudinalsGirderCommand = new DelegateCommand(Girder, CanGirder);
            MirrorCommand = new DelegateCommand(Mirror, CanMirror);
            DeleteStarboardCommand = new DelegateCommand(DeleteStarboard, CanDeleteStarboard);
            RunCalculationsCommand = new DelegateCommand(RunCalculations, CanRunCalculations);
            OpenReportFolderCommand = new DelegateCommand(OpenReportFolder, CanOpenReportFolder);

            // Both handlers subscribe to the same AddNodeModeChanged message, so one message
            // updates both flags to the same value.
            var addPathNodeModeChanged = eventAggregator.Subscribe<AddNodeModeChanged>(AddPathNodeModeChanged);
            var addNodeModeChanged = eventAggregator.Subscribe<AddNodeModeChanged>(AddNodeModeChanged);
            var workspacesChanged = eventAggregator.Subscribe<WorkspaceChanged>(WorkspaceChanged);
            // Registered on the Window class, so the global create command is handled in every
            // window by Command_TransverseBulkhead, gated by Command_CanTransverseBulkhead.
            CommandManager.RegisterClassCommandBinding(typeof(Window),
                new CommandBinding(GlobalCommands.CreateTransverseBulkhead, Command_TransverseBulkhead,
                    Command_CanTransverseBulkhead));

            // The subscription tokens are only kept when the application holds a "BaseEventTokens"
            // list; otherwise they are not stored anywhere.
            if (Application.Current?.Properties.Contains("BaseEventTokens") ?? false)
            {
                (Application.Current.Properties["BaseEventTokens"] as List<SubscriptionToken>)?.Add(addPathNodeModeChanged);
                (Application.Current.Properties["BaseEventTokens"] as List<SubscriptionToken>)?.Add(addNodeModeChanged);
                (Application.Current.Properties["BaseEventTokens"] as List<SubscriptionToken>)?.Add(workspacesChanged);
            }
        }

        /// <summary>
        /// Only OnMouseDown turns the flag on; Off and any other mode turn it off.
        /// </summary>
        public static void AddNodeModeChanged(AddNodeModeChanged message)
        {
            switch (message.Mode)
            {
                case AddNodeMode.OnMouseDown:
                    _inAddNodeMode = true;
                    break;
                case AddNodeMode.Off:
                    _inAddNodeMode = false;
                    break;
                default:
                    _inAddNodeMode = false;
                    break;
            }
        }

        /// <summary>
        /// The getter never returns null: it returns the cached ship or builds one from the first
        /// ShipData in the workspace, and throws when the workspace or ship data is missing.
        /// </summary>
        public CsisShip Ship
        {
            get
            {
                if (_ship == null)
                {
                    if (Workspace == null) { throw new NullReferenceException("Workspace not found."); }

                    var shipData = Workspace.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault();
                    if (shipData == null) { throw new NullReferenceException("Ship Data not found in Workspace"); }

                    // The ship is created with the vessel id and then filled with the full ship
                    // data record.
                    _ship = new CsisShip(shipData.CsisShipData.VesselId);
                    _ship.SetShipData(shipData.CsisShipData);
                }

                return _ship;
            }
            set
            {
                _ship = value;
                // SelectedRules and RuleEdition are computed from Ship, so bindings to them are
                // refreshed along with Ship itself.
                RaisePropertyChanged(() => RuleEdition);
                RaisePropertyChanged(() => SelectedRules);
                RaisePropertyChanged(() => Ship);
            }
        }

        /// <summary>
        /// Maps the ship's rule category to a display key: CSR_H, Offshore and HSLC have their own
        /// keys, and any other category falls back to the OBBEBEX key. Exceptions thrown by the
        /// Ship getter propagate through here.
        /// </summary>
        public string SelectedRules
        {
            get
            {
                if (Ship == null)
                {
                    return "---";
                }
                if (Ship.ShipData.RuleCategoryEnum == RuleCategories.CSR_H)
                {
                    return CrossSectionCommands.CSRH;
                }
                if (Ship.ShipData.RuleCategoryEnum == RuleCategories.OBBEBEX_Offshore)
                {
                    return CrossSectionCommands.Offshore;
                }
                if (Ship.ShipData.RuleCategoryEnum == RuleCategories.OBBEBEX_HSLC)
                {
                    return CrossSectionCommands.HSLC;
                }
                return CrossSectionCommands.OBBEBEX;
            }
        }

        /// <summary>
        /// Finds the ship's stored rule edition among the edition enum values of the given category
        /// and returns that entry's short text, or "--" when the category or edition is not found.
        /// </summary>
        private string GetRuleRevision(string ruleCategory)
        {
            Array ruleEditions = null;
            string ruleEdition = "--";

            if (ruleCategory == CrossSectionCommands.CSRH)
            {
                ruleEditions = Enum.GetValues(typeof(RuleEditionsCSR_HEnum));
            }
            else if (ruleCategory == CrossSectionCommands.OBBEBEX)
            {
                ruleEditions = Enum.GetValues(typeof(RuleEditionsGALRETO_HEnum));
            }
            else if (ruleCategory == CrossSectionCommands.Offshore)
            {
                ruleEditions = Enum.GetValues(typeof(RuleEditionsOBBEBEX_OffshoreEnum));
            }
            else if (ruleCategory == CrossSectionCommands.HSLC)
            {
                ruleEditions = Enum.GetValues(typeof(RuleEditionsOBBEBEX_HSLCEnum));
            }

            if (ruleEditions == null) { return ruleEdition; } //In case something new surfaces

            var pos = -1;
            // The match is on the enum's integer value, but pos is its index in declaration order;
            // for example, if the stored edition equals the third value, pos is 2 and ShortText(2)
            // is used.
            for (int i = 0; i < ruleEditions.Length; i++)
            {
                if ((int)ruleEditions.GetValue(i) == Ship.ShipData.RuleEdition)
                {
                    pos = i;
                    break;
                }
            }

            // With no matching value, pos stays -1 and the "--" default is returned.
            if (pos >= 0)
            {
                if (ruleCategory == CrossSectionCommands.CSRH)
                {
                    ruleEdition = RuleEditionsCSR_H.ShortText(pos);
                }
                else if (ruleCategory == CrossSectionCommands.OBBEBEX)
                {
                    ruleEdition = RuleEditionsGALRETO.ShortText(pos);
                }
                else if (ruleCategory == CrossSectionCommands.Offshore)
                {
                    ruleEdition = RuleEditionsOBBEBEX_Offshore.ShortText(pos);
                }
                else if (ruleCategory == CrossSectionCommands.HSLC)
                {
                    ruleEdition = RuleEditionsOBBEBEX_HSLC.ShortText(pos);
                }
            }
            return ruleEdition;
        }

        public string RuleEdition
        {
            get { return GetRuleRevision(SelectedRules); }
        }

        private static bool HasShipData()
        {
            var workspace = Workspace;
            // True only when a workspace exists and holds at least one ShipData child.
            return workspace != null && workspace.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().Any();
        }

        private static FrameTable.Plugin.Model.FrameTable GetFrameTable()
        {
            // Uses PluginWorkspace.CurrentInstance rather than the workspace service used by the
            // Workspace property.
            var workspace = PluginWorkspace.CurrentInstance();
            return workspace?.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
        }

        private static bool HasFrameTable()
        {
            // With no frame table the null-propagated count compares as false, so an absent or
            // empty frame table both give false.
            return GetFrameTable()?.FrameSections.Count > 0;
        }

        /// <summary>
        /// Enables the global create command only when ship data and a non-empty frame table exist
        /// and the command came from the "TransverseBulkheads" category node in the browser tree;
        /// Handled is always set so routing stops here.
        /// </summary>
        private static void Command_CanTransverseBulkhead(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            if (HasShipData() && HasFrameTable())
            {
                if (e.OriginalSource is TreeViewItem item)
                {
                    var node = item.DataContext as BrowserNode;
                    if (node?.Category == "TransverseBulkheads" &&
                        node.Object is PluginCategory)
                    {
                        e.CanExecute = true;
                    }
                }
            }

            e.Handled = true;
        }

        private void Command_TransverseBulkhead(object sender, ExecutedRoutedEventArgs e)
        {
            NewTransverseBulkhead();
        }

        /// <summary>
        /// Opens the nearest existing folder on the report path in the shell, walking up parent
        /// folders until one exists.
        /// </summary>
        private void OpenReportFolder()
        {
            try
            {
                DirectoryInfo dir = new DirectoryInfo(_reportPath);
                // If no ancestor exists, Parent becomes null and the next check throws; the
                // exception is caught below and logged as an error.
                while (!dir.Exists)
                {
                    dir = dir.Parent;
                }

                System.Diagnostics.Process myProcess = new System.Diagnostics.Process();
                myProcess.StartInfo.FileName = dir.FullName;
                myProcess.StartInfo.UseShellExecute = true;
                myProcess.StartInfo.Verb = "open";
                myProcess.Start();
            }
            catch (Exception exception)
            {
                LogService.ErrorMessage("Cross section", "Could not open Report folder. " + exception.Message, true);
            }
        }

        /// <summary>
        /// Enabled only when a workspace is open and the report path is set and already exists on
        /// disk.
        /// </summary>
        public bool CanOpenReportFolder()
        {
            if (_workspaceService.CurrentWorkspace == null) { return false; }
            if (string.IsNullOrEmpty(_reportPath)) { return false; }
            DirectoryInfo reportPathDirectoryInfo = new DirectoryInfo(_reportPath);
            if (!reportPathDirectoryInfo.Exists) { return false; }
            return true;
        }

        /// <summary>
        /// Resolved on every access, so it always reflects the workspace currently selected in the
        /// service.
        /// </summary>
        private static PluginWorkspace Workspace => ServiceContainer.Current.Resolve<IWorkspaceService>()
            .CurrentWorkspace as PluginWorkspace;

        private void WorkspaceChanged(WorkspaceChanged workspaceChanged)
        {
            // Only a change of current item or a workspace switch resets the cached ship and
            // recomputes the report path; other change actions are ignored.
            if ((workspaceChanged.Action == WorkspaceChangeAction.CurrentItemChanged)
                || (workspaceChanged.Action == WorkspaceChangeAction.SwitchedWorkspace))
            {
                // Going through the setter clears the cache and raises change notifications for
                // Ship and the rule texts.
                Ship = null;
                if (_storageService?.ClientRoot != null)
                {
                    _reportPath = System.IO.Path.Combine(_storageService.ClientRoot,
                        _workspaceService.CurrentWorkspace.RelativePath, @"Report");
                }
            }
        }

        /// <summary>
        /// Shows the creation dialog and, on OK, creates the part, selects it and publishes
        /// ItemInserted with ResetGraphics so views redraw; the whole flow runs inside a data-flow
        /// suspension scope.
        /// </summary>
        public void NewTransverseBulkhead()
        {
            try
            {
                using (new SuspendDataFlowServiceScope(true))
                {
                    var viewModel = new NewTransverseBulkheadViewModel(true);
                    // A part needs a cross-section or a 3D model to intersect, so without either
                    // the user is told and nothing is created.
                    if (!viewModel.IsTrvBulkheadPossible())
                    {
                        MessageBox.Show(
                            "A transverse bulkhead model must be created from an existing cross-section or from a transverse bulkhead present in the 3D model.\nNo cross-section or 3D model is available in this workspace.",
                            "Information");
                        return;
                    }

                    var dialog = new NewTransverseBulkheadDialog(viewModel, false)
                    {
                        Owner = Application.Current.MainWindow
                    };
                    var dialogResult = dialog.ShowDialog();
                    if (dialogResult == true)
                    {
                        var createdTrvBulkhead = CreateTransverseBulkhead(viewModel.TransverseBulkheadPartName,
                            viewModel.Position, viewModel.GetGeometryToIntersect());
                        createdTrvBulkhead.SetObjectAsSelected(createdTrvBulkhead);
                        eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.ItemInserted, Workspace) { ChangeInfo = ChangeIncidents.ResetGraphics });
                    }
                }
            }
            catch (Exception e)
            {
                LogService.Warning(Constants.LogServiceModellingCategory,
                    "Failed to create transverse bulkhead - an unknown error occured. See log file.", e, true, false, true);
                return;
            }
        }

        /// <summary>
        /// Builds a script command for undo (one form when intersecting a cross-section part,
        /// another for the global model), creates the part and its geometry inside the undo scope,
        /// and finally clears the undo/redo service.
        /// </summary>
        public static TransverseBulkheadPart CreateTransverseBulkhead(string name,
            LengthParameter xPos, GeometryPartConceptModel partToIntersect)
        {
            // The unique name is used for the script command; the private NewTransverseBulkhead
            // computes it again from the same input, and since no part was added in between both
            // give the same name.
            var partName = GetPartName(name);

            var scriptCommand = partToIntersect is CrossSectionPart
                ? GeometryScriptCommandsBase.GetScriptCommand("CreateTransverseBulkheadFromCrossSection", partName, partName, xPos, partToIntersect)
                : GeometryScriptCommandsBase.GetScriptCommand("CreateTransverseBulkheadFromGlobalModel", partName, partName, xPos);

            MouseCursor.SetBusyState();

            TransverseBulkheadPart tb;

            using (var undoScope = Workspace.BeginUndoScope(scriptCommand))
            using (new SuspendDataFlowServiceScope(false))
            {
                tb = NewTransverseBulkhead(name, xPos);

                // The geometry creation and origin update run inside an InitializationScope, after
                // the part has been created and named.
                using (new InitializationScope(false))
                {
                    CreateTransverseBulkheadFrom3DModelCommand.CreateTransverseBulkhead(tb, partToIntersect);
                    // The origin records whether the part came from a cross-section or from the 3D
                    // model.
                    tb.UpdateTbOrigin(partToIntersect is CrossSectionPart);
                }

                // Complete is called only when creation did not throw; an exception leaves the
                // scope without it.
                undoScope.Complete();
            }

            ServiceContainer.Current?.Resolve<IUndoRedoService>()?.Clear();
            return tb;
        }

        /// <summary>
        /// Reload is delegated to the shared cross-section reload command, and its can-execute
        /// check is reused unchanged.
        /// </summary>
        private void ReloadTransverseBulkhead()
        {
            CrossSectionCommands.Current.ReloadCrossSectionCommand.Execute();
        }

        private bool CanReloadTransverseBulkhead()
        {
            return CrossSectionCommands.Current.ReloadCrossSectionCommand.CanExecute(null);
        }

        /// <summary>
        /// Lists transverse bulkheads found in the global 3D model as combo box entries, one per
        /// distinct x position in ascending order, named by frame number when a frame table exists.
        /// </summary>
        public static void SearchBulkheads4GlobalModel(IList<ComboBoxEntry> comboBoxEntryList)
        {
            var global = CrossSectionCommandBase.GetGlobalGeometry(Workspace, null);
            // Without global geometry or its surfaces the list is left untouched.
            if (global?.Surfaces == null)
            {
                return;
            }

            SortedDictionary<double, FrameNoListEntry> frameNoList = new SortedDictionary<double, FrameNoListEntry>();

            FrameTable.Plugin.Model.FrameTable frameTable = Workspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
            
            foreach (SurfaceConceptBase surface in global.Surfaces)
            {
                // Only surfaces with a transverse bulkhead function type and a scantlings panel
                // are considered.
                if (!IsTrvBHD(surface.FunctionType) || surface.ScantlingsPanel == null)
                {
                    continue;
                }

                //check if it's a transverse bhd
                var bb = surface.GetBoundingBox();
                if (!CreateTransverseBulkheadFrom3DModelCommand.IsTransverse(bb))
                {
                    continue;
                }

                //get framenumber at position
                string frameNo;
                // Positions are in metres, rounded to three decimals so surfaces at nearly the
                // same x share one key; for example 12.34567 becomes 12.346 and is looked up in
                // the frame table as 12346 mm.
                var position = Math.Round(bb.MaxPoint.X, 3);
                if (frameTable != null)
                {
                    frameNo = frameTable.GetFrameNoAtPos(position * 1.0e3);
                }
                else
                {
                    // Without a frame table the label is the x position in metres, such as
                    // "x=12.346".
                    frameNo = $"x={position}";
                }

                var surfaceName = surface.Name;

                //check if it's a new frame - or was surface added above?
                if (frameNoList.ContainsKey(position))
                {
                    // A surface at an already seen position joins that entry's name set instead of
                    // creating a new entry.
                    frameNoList[position].list.Add(surfaceName);
                    continue;
                }

                //add surface to list
                frameNoList.Add(position, new FrameNoListEntry
                {
                    frameNo = frameNo,
                    position = position,
                    list = new HashSet<string> { surfaceName }
                });
            }

            // The sorted dictionary yields entries in ascending x order.
            foreach (var entry in frameNoList)
            {
                //setup linetext - use framenumber if found

                var line = "(" + entry.Value.frameNo + ") ";

                //some entries have multiple surfaces - choose another name in that case

                string t = entry.Value.list.Count == 1 ? entry.Value.list.FirstOrDefault() : entry.Value.position.ToString("0.000") + " m";
                if (t != null) { line += t; }

                // Every entry points to the whole global geometry, not to an individual surface;
                // Combined marks entries that merged several surfaces.
                comboBoxEntryList.Add(new ComboBoxEntry()
                {
                    Name = line,
                    FrameNo = entry.Value.frameNo,
                    Combined = entry.Value.list.Count > 1,
                    GeometryPart = global
                });
            }
        }
        
        /// <summary>
        /// Groups the names of surfaces that share one rounded x position with that position and
        /// its frame number label.
        /// </summary>
        private class FrameNoListEntry
        {
            #pragma warning disable 169, 649
            public string frameNo;
            public double position;
            public HashSet<string> list;
            #pragma warning restore 649, 169
        }

        /// <summary>
        /// True for the nine bulkhead and hatch function types listed; every other function type is
        /// not treated as a transverse bulkhead.
        /// </summary>
        private static bool IsTrvBHD(EnumSurfaceFunctionType functionType)
        {
            switch (functionType)
            {
                case EnumSurfaceFunctionType.Bulkhead_BHD_AS:
                case EnumSurfaceFunctionType.Bulkhead_BhdInnB_AS:
                case EnumSurfaceFunctionType.Bulkhead_BhdInnB_BB:
                case EnumSurfaceFunctionType.Bulkhead_BhdInnB_PS:
                case EnumSurfaceFunctionType.Bulkhead_BhdInnB_SB:
                case EnumSurfaceFunctionType.Bulkhead_Hatch_AS:
                case EnumSurfaceFunctionType.Bulkhead_Hatch_SB:
                case EnumSurfaceFunctionType.Bulkhead_HatchInnB_AS:
                case EnumSurfaceFunctionType.Bulkhead_HatchInnB_SB:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// True when the workspace has global geometry with a surfaces collection.
        /// </summary>
        public static bool IsAnyGlobal()
        {
            var global = CrossSectionCommandBase.GetGlobalGeometry(Workspace, null);
            return global?.Surfaces != null;
        }

        /// <summary>
        /// Creates the part concept in the current workspace and, inside an InitializationScope,
        /// names it, assigns its file name, position and defaults, marks it cached, applies
        /// ship-data materials and builds its structural objects.
        /// </summary>
        private static TransverseBulkheadPart NewTransverseBulkhead(string name, LengthParameter pos)
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            name = GetPartName(name);

            var part = workspaceService.CreateConcept<TransverseBulkheadPart>(workspaceService.CurrentWorkspace, name);

            using (new InitializationScope(false))
            {
                part.CurrentXmlVersion = ModelVersion.NewestXmlVersion;
                part.Name = name;
                // The file name is the workspace's suggestion for the name plus the ".cspart"
                // extension.
                part.FileName = Workspace.SuggestFileName(name) + ".cspart";
                if (part.WorkspaceItem == null)
                {
                    // the item is its own workspace entry (the workspace writes its name, file and type when it saves)
                    part.WorkspaceItem = part;
                }

                part.SetPositionAndXExtent(pos);
                SetDefaultValues(part);
                // Marking the part cached is required by CanAddBulkheadPanels, which only enables
                // on cached parts.
                part.EnumCacheState = EnumCacheState.Cached;

                // Material defaults are only set where not already present, and material heights
                // come from the same ship data.
                var shipData = StructuralPartModel.GetShipData(true);
                part.SetDefaultMaterialsIfNotAlreadySet(shipData);
                part.SetDefaultMaterialHeights(shipData);
                TransverseBulkheadStructuralObjectBuilder.BuildAndAddTo(part);
            }

            return part;
        }

        /// <summary>
        /// Standard span is 3 m and standard spacing 800 mm for every new part.
        /// </summary>
        private static void SetDefaultValues(TransverseBulkheadPart part)
        {
            part.StandardSpan.ValueInMeter = 3;
            part.StandardSpacing.ValueInMillimeter = 800;
        }

        /// <summary>
        /// Makes a name unique among the workspace's transverse bulkhead parts by appending a
        /// counter to the original name, not to the previous attempt; for example with "TB" and
        /// "TB1" taken, "TB" becomes "TB2".
        /// </summary>
        private static string GetPartName(string csName)
        {
            var workspace = PluginWorkspace.CurrentInstance();
            if (workspace == null)
            {
                // Without a workspace there is nothing to compare against, so the name is returned
                // as given.
                return csName;
            }

            var names = new HashSet<string>(workspace.GetChildren().OfType<TransverseBulkheadPart>().Select(c => c.Name));
            {
                int i = 1;
                var name = csName;
                while (names.Contains(name))
                {
                    name = csName + i;
                    i += 1;
                }

                return name;
            }
        }

        /// <summary>
        /// Same preconditions as the global routed command, but without the browser-node check.
        /// </summary>
        private static bool CanNewTransverseBulkhead() { return HasShipData() && HasFrameTable(); }

        /// <summary>
        /// Publishes the cross-section change even when AddBulkheadPanels returned early or logged
        /// a failure.
        /// </summary>
        private void AddBulkheadPanelsCommandExecute()
        {
            MouseCursor.SetBusyState();
            AddBulkheadPanels();
            eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.WorkspaceChanged, CrossSectionChangeMode.AllPanels, GetTransverseBulkheadPart()));
        }


        /// <summary>
        /// Creates planar bulkhead surfaces across the current part at its x position, split at all
        /// intersecting surfaces; nothing happens when the current item is not a valid transverse
        /// bulkhead part.
        /// </summary>
        public static void AddBulkheadPanels()
        {
            var trvBulkhead = GetTransverseBulkheadPart();
            if (trvBulkhead == null)
            {
                return;
            }

            var input = new Global3DModelPlanarSurfaceWizardInput
            {
                Part = trvBulkhead,
                Name = "Bhd",
                Axis = EnumCoordinate.X,
                Position = trvBulkhead.ScriptableName + ".Position",
                SplitAtIntersectingGeometry = SplitOptions.AllSurfaces,
                FunctionType = EnumSurfaceFunctionType.Bulkhead_BHD_AS
            };
            try
            {
                CreateSurfaceObjectsIn3DModelCommand.Create(input);
            }
            catch (Exception e)
            {
                LogService.Warning(Constants.LogServiceModellingCategory,
                    "Failed to create transverse bulkhead panels.", e, true);
            }
        }

        /// <summary>
        /// Panels can be added only to cached parts that originate from a cross-section, and not
        /// while in add-node mode.
        /// </summary>
        private bool CanAddBulkheadPanels()
        {
            return CanCreate(part => part.EnumCacheState == EnumCacheState.Cached && part.TbOrigin == TransverseBulkheadPart.TBOrigin.CrossSection);
        }

        /// <summary>
        /// Shared enabling rule: a valid current transverse bulkhead part that meets the predicate,
        /// and add-node mode off.
        /// </summary>
        private static bool CanCreate(Predicate<TransverseBulkheadPart> predicate)
        {
            TransverseBulkheadPart csPart = GetTransverseBulkheadPart();
            return csPart != null && predicate(csPart) && !_inAddNodeMode;
        }

        /// <summary>
        /// Runs the rule analyses for the current transverse bulkhead; does nothing when the
        /// current item is another type or the resolved provider does not implement the in-process
        /// calculation interface.
        /// </summary>
        private static void RunCalculations()
        {
            TransverseBulkheadPart part = Workspace.CurrentItem as TransverseBulkheadPart;

            if (part != null)
            {
                var ruleCalcService = ServiceContainer.Current.Resolve<IRunAnalysesCommandProvider>() as IRuleCalculationsInprocService;
                ruleCalcService?.RunTransverseBulkheadAnalysesJobs(part);
            }
        }

        /// <summary>
        /// Always enabled; RunCalculations itself checks for a suitable current item.
        /// </summary>
        public bool CanRunCalculations()
        {
            return true;
        }

        /// <summary>
        /// Opens the edit dialog pre-filled from the part and applies the name and position on OK;
        /// returns true only in that case, and false on a null part, cancel or any exception, which
        /// is logged.
        /// </summary>
        public static bool EditTransverseBulkhead(TransverseBulkheadPart part, bool isPasting = false)
        {
            try
            {
                if (part == null)
                {
                    LogService.Error("Not able to edit transverse bulkhead. Transverse bulkhead not valid.", true, false);
                    return false;
                }

                using (new SuspendDataFlowServiceScope(false))
                {
                    NewTransverseBulkheadViewModel viewModel = new NewTransverseBulkheadViewModel(false);
                    viewModel.BulkheadPartToEdit = part;
                    viewModel.TransverseBulkheadPartName = part.Name;
                    // The position is shown in millimetres with invariant formatting, for example
                    // 12500 becomes "12500mm".
                    viewModel.PositionFrameNo = part.Position.ValueInMillimeter.ToString(CultureInfo.InvariantCulture) + "mm";
                    viewModel.Intersect3DModel = part.IsDefinedByIntersection();
                    // The position field is enabled only when the part is not limited to
                    // restricted operations.
                    viewModel.ForcePositionIsEnabled = (!part.IsLimitedOperations());

                    // Clears any cursor override so the dialog is not shown under a busy cursor.
                    Mouse.OverrideCursor = null;
                    
                    var dialog = new NewTransverseBulkheadDialog(viewModel, true)
                    {
                        Owner = Application.Current.MainWindow
                    };

                    var dialogResult = dialog.ShowDialog();
                    if (dialogResult == true)
                    {
                        MouseCursor.SetBusyState();
                        // Passes the position expression text from the view model, not its
                        // evaluated value.
                        EditTransverseBulkhead(part, viewModel.TransverseBulkheadPartName, viewModel.Position.Expression, isPasting);
                        return true;
                    }
                }

                return false;
            }
            catch (Exception e)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, e.Message, e, true);
                return false;
            }
        }

        /// <summary>
        /// Applies the edit to the part and then publishes a Modified change for all panels so
        /// views refresh.
        /// </summary>
        public static void EditTransverseBulkhead(TransverseBulkheadPart part, string csName, string pos, bool isPasting)
        {
            part.Edit(csName, pos, isPasting);
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            eventAggregator.Publish(
                new CrossSectionChanged(CrossSectionChangeAction.Modified, CrossSectionChangeMode.AllPanels, part));
        }

        /// <summary>
        /// Returns the current item only when it is a transverse bulkhead part that is still among
        /// the workspace items; otherwise null.
        /// </summary>
        private static TransverseBulkheadPart GetTransverseBulkheadPart()
        {
            if (Workspace == null)
            {
                return null;
            }

            var tbPart = Workspace.CurrentItem as TransverseBulkheadPart;
            return tbPart != null && !Workspace.Items.Contains(tbPart) ? null : tbPart;
        }

        /// <summary>
        /// Same handling as AddNodeModeChanged, but for the path-node flag.
        /// </summary>
        private static void AddPathNodeModeChanged(AddNodeModeChanged message)
        {
            switch (message.Mode)
            {
                case AddNodeMode.OnMouseDown:
                    _inAddPathNodeMode = true;
                    break;

                case AddNodeMode.Off:
                    _inAddPathNodeMode = false;
                    break;

                default:
                    _inAddPathNodeMode = false;
                    break;
            }
        }

        /// <summary>
        /// Disabled while either node mode is on; otherwise follows the shared general panel
        /// command, and is false when that command is unavailable.
        /// </summary>
        private static bool CanStraight()
        {
            if (!_inAddNodeMode && !_inAddPathNodeMode)
            {
                if (CrossSectionCommands.Current?.CreateGeneralPanelCommand != null)
                {
                    return CrossSectionCommands.Current.CreateGeneralPanelCommand.CanExecute(null);
                }
            }
            return false;
        }

        private static void Straight()
        {
            CrossSectionCommands.Current.CreateGeneralPanelCommand.Execute();
        }

        private static void AddSegments()
        {
            CrossSectionCommands.Current.AddSegmentsCommand.Execute();
        }

        /// <summary>
        /// Needs both node modes off and a selection that is a 3D general panel or a UV segment
        /// attached to a parent 3D panel.
        /// </summary>
        private static bool CanAddSegments()
        {
            if (!_inAddPathNodeMode && !_inAddNodeMode)
            {
                var workspace = Workspace;
                if (workspace?.SelectionContext != null)
                {
                    var selectedObj = workspace.SelectionContext.Selected;
                    if (selectedObj is GeneralPanel3DBase) { return true; }

                    var uvSegment = selectedObj as UVSegment;
                    if (uvSegment?.ParentPanel3D != null) { return true; }
                }
            }

            return false;
        }

        /// <summary>
        /// Requires the current part to have its outer shell bottom side defined, with add-node
        /// mode off.
        /// </summary>
        public static bool CanGirder()
        {
            return CanCreate(csPart => csPart.IsOuterShellBottomSideDefined());
        }

        /// <summary>
        /// Each call replaces the stored view model with a new one and starts point picking for the
        /// girder.
        /// </summary>
        private void Girder()
        {
            _girderClickViewModel = new CreateGirderClickViewModel();
            _girderClickViewModel.EnablePointPicker();
        }

        private static void Mirror()
        {
            CrossSectionCommands.Current.MirrorCommand.Execute();
        }

        /// <summary>
        /// Follows the shared mirror command, and is false when that command is unavailable.
        /// </summary>
        private static bool CanMirror()
        {
            return CrossSectionCommands.Current?.MirrorCommand != null && CrossSectionCommands.Current.MirrorCommand.CanExecute(null);
        }

        /// <summary>
        /// Requires a current transverse bulkhead part not limited to restricted operations, and
        /// then defers to the shared delete-starboard command.
        /// </summary>
        private static bool CanDeleteStarboard()
        {
            TransverseBulkheadPart part = Workspace?.CurrentItem as TransverseBulkheadPart;
            if (part != null && !part.IsLimitedOperations())
            {
                if (CrossSectionCommands.Current?.DeleteStarboardCommand != null)
                {
                    return CrossSectionCommands.Current.DeleteStarboardCommand.CanExecute(null);
                }
            }
            return false;
        }

        private static void DeleteStarboard()
        {
            CrossSectionCommands.Current.DeleteStarboardCommand.Execute();
        }
    }
}
