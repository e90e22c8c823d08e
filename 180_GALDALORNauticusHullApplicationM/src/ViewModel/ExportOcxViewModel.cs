/*
 * Holds the option state of the OCX export dialog: export toggles, aft and forward x-positions
 * normalised through the workspace's first frame table, and a tree of ship data and scantlings
 * nodes. AddChild builds the tree and records, in a node-to-tool map, which tool each selectable
 * node opens. Setting SelectedItem runs UpdateToolArea, which looks the node up in that map and
 * switches the shown node list and the panel visibility flags. A node that AddChild did not map
 * shows no tool area.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GALDALOR.Commons.Plugin.Container.ViewModels;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel
{
    public class ExportOcxViewModel : DialogViewModel
    {
        /// <summary>
        /// Resolved when the field initialiser runs, before the constructor body, which reads
        /// CurrentWorkspace from it.
        /// </summary>
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        /// <summary>
        /// Null when the workspace holds no frame table; both position setters then ignore every
        /// value.
        /// </summary>
        private readonly FrameTable.Plugin.Model.FrameTable _frameTable;

        public bool BlockRegistrationToScriptingAndDataFlow { get; set; }

        /// <summary>
        /// These export toggles start true and are plain auto-properties, so changing them in code
        /// raises no change notification.
        /// </summary>
        public bool IncludePlates { get; set; } = true;
        public bool IncludeStiffeners { get; set; } = true;
        public bool IncludeCutouts { get; set; } = true;
        public bool IncludeBrackets { get; set; } = true;
        public bool IncludeLugsSmallPlates { get; set; } = true;
        public bool IncludeSB { get; set; } = true;
        public bool IncludePort { get; set; } = true;
        /// <summary>
        /// Starts at the smallest double, as _fwdPos starts at the largest, so before any position
        /// is accepted the pair spans the whole range of doubles.
        /// </summary>
        private double _aftPos = Double.MinValue;
        private string _aftPosString;
        public string AftPosString
        {
            get { return _aftPosString; }
            set
            {
                string errMsg;
                // The out arguments write straight into _aftFrame and _aftPos, so the call updates
                // them even when it fails or when the normalised text equals the current one. The
                // stored string and its notifications change only when evaluation succeeds and
                // yields a different string. A value that fails evaluation is dropped and the old
                // text stays.
                if (_frameTable != null && _frameTable.TryEvaluateXPosString(value, out _aftFrame, out _aftPos, out errMsg) && AftPosString != _aftFrame)
                {
                    _aftPosString = _aftFrame;
                    OnPropertyChanged("AftPosString");
                    // The position is divided by 1000 for a metre reading, e.g. 12500 gives "12.5
                    // m"; the invariant culture keeps a point as the decimal separator.
                    AftPosToolTip = (_aftPos / 1000.0).ToString(System.Globalization.CultureInfo.InvariantCulture) + " m";
                    OnPropertyChanged("AftPosToolTip");
                }
            }
        }
        public string AftPosToolTip { get; set; }

        private double _fwdPos = Double.MaxValue;
        private string _fwdPosString;
        private string _aftFrame;
        private string _fwdFrame;
        public string FwdPosString
        {
            get { return _fwdPosString; }
            set
            {
                string errMsg;
                // Works as AftPosString does: the normalised frame text replaces what was typed,
                // and text that fails evaluation is dropped.
                if (_frameTable != null && _frameTable.TryEvaluateXPosString(value, out _fwdFrame, out _fwdPos, out errMsg) && FwdPosString != _fwdFrame)
                {
                    _fwdPosString = _fwdFrame;
                    OnPropertyChanged("FwdPosString");
                    FwdPosToolTip = (_fwdPos / 1000.0).ToString(System.Globalization.CultureInfo.InvariantCulture) + " m";
                    OnPropertyChanged("FwdPosToolTip");
                }
            }
        }
        public string FwdPosToolTip { get; set; }

        /// <summary>
        /// Only this field is reassigned; UpdateToolArea points it at one of the three readonly
        /// collections below or at a fresh empty one.
        /// </summary>
        private ObservableCollection<NodeEntry> _nodeCollection = new ObservableCollection<NodeEntry>();
        private readonly ObservableCollection<NodeEntry> _nodeCollectionVesselData = new ObservableCollection<NodeEntry>();
        private readonly ObservableCollection<NodeEntry> _nodeCollectionXRefPlanes = new ObservableCollection<NodeEntry>();
        private readonly ObservableCollection<NodeEntry> _nodeCollectionYZGrid = new ObservableCollection<NodeEntry>();

        public ObservableCollection<NodeEntry> NodeCollection
        {
            get { return _nodeCollection; }
            set
            {
                _nodeCollection = value;
                OnPropertyChanged("NodeCollection");
            }
        }

        public string MessageText { get; set; } = "";

        public bool PanelFilterVisible { get; set; }
        public bool TxtMessageVisible { get; set; }
        public bool LstVieXmlNodesVisible { get; set; }

        /// <summary>
        /// A plain List, so adding roots raises no collection-change notification for bound views.
        /// </summary>
        public List<ImportDataTreeNodeViewModel> Children { get; } = new List<ImportDataTreeNodeViewModel>();

        /// <summary>
        /// Filled only by AddChild; a selected node missing from it shows no tool area.
        /// </summary>
        private readonly Dictionary<ImportDataTreeNodeViewModel, EnumToolType> _toolMap = new Dictionary<ImportDataTreeNodeViewModel, EnumToolType>();
        private ImportDataTreeNodeViewModel _selectedItem;
        public ImportDataTreeNodeViewModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Reselecting the current node does not rebuild the tool area, and no SelectedItem
                // change notification is raised.
                if (!ReferenceEquals(value, _selectedItem))
                {
                    _selectedItem = value;                    
                    UpdateToolArea(_selectedItem);
                }
            }
        }
        public ExportOcxViewModel() : base(true)
        {
            Title = "Export OCX file options";
            Width = 700;
            Height = 500;
            MinWidth = 350;
            MinHeight = 400;

            // Takes the first frame table among the workspace's direct children; if there is none,
            // the field is null.
            _frameTable = _workspaceService.CurrentWorkspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
        }

        public string SourcePath { get; set; }

        public void UpdateToolArea(ImportDataTreeNodeViewModel selectedItem)
        {
            PanelFilterVisible = false;
            TxtMessageVisible = false;
            LstVieXmlNodesVisible = false;
           // Assigning through the property raises NodeCollection's notification, so a null or
           // unmapped selection still clears the shown list.
           NodeCollection = new ObservableCollection<NodeEntry>();
            // For a null or unmapped node the flags are cleared above, but their notifications
            // below are not raised.
            if (selectedItem != null && _toolMap.Keys.Contains(selectedItem))
            {
                switch (_toolMap[selectedItem])
                {
                    case EnumToolType.GeneralShipData:
                        NodeCollection = _nodeCollectionVesselData;
                        LstVieXmlNodesVisible = true;
                        break;
                    case EnumToolType.FrameTable:
                        NodeCollection = _nodeCollectionXRefPlanes;
                       LstVieXmlNodesVisible = true;
                        break;
                    case EnumToolType.YZGrid:
                        NodeCollection = _nodeCollectionYZGrid;
                        LstVieXmlNodesVisible = true;
                        break;
                    // Scantlings shows the filter panel and leaves the node list empty.
                    case EnumToolType.Scantlings:
                        PanelFilterVisible = true;
                        break;
                }
                // TxtMessageVisible stays false on every branch, and MessageText is not changed
                // here, yet both are still notified.
                OnPropertyChanged("TxtMessageVisible");
                OnPropertyChanged("LstVieXmlNodesVisible");
                OnPropertyChanged("PanelFilterVisible");
                OnPropertyChanged("MessageText");
            }
        }

        public void AddChild(GALDALOR.Commons.Plugin.Model.BrowserNode childNode)
        {
            // The category must match exactly, case included; any other category adds nothing.
            if (childNode.Category != "ShipData" && childNode.Category != "Scantlings")
                return;
            ImportDataTreeNodeViewModel vm = new ImportDataTreeNodeViewModel(childNode, null, false);
            if (childNode.Category == "ShipData")
            {
                // The main structural arrangement node is removed from the ship data tree, so it
                // is neither shown nor mapped.
                var mainTableNode = vm.Children.FirstOrDefault(n => n.Name == "Main structural arrangement");
                if (mainTableNode != null)
                    vm.Children.Remove(mainTableNode);
                vm.IsEnabled = true;
                // Each of the three named children is checked, enabled and mapped to its tool only
                // if present; names must match exactly.
                var vesselDataChild = vm.Children.Find(x => x.Name == "General ship data");
                if (vesselDataChild != null)
                {
                    vesselDataChild.IsChecked = true;
                    vesselDataChild.IsEnabled = true;
                    _toolMap.Add(vesselDataChild, EnumToolType.GeneralShipData);
                }
                var xRefPlanesChild = vm.Children.Find(x => x.Name == "Frame table");
                if (xRefPlanesChild != null)
                {
                    xRefPlanesChild.IsChecked = true;
                    xRefPlanesChild.IsEnabled = true;
                    _toolMap.Add(xRefPlanesChild, EnumToolType.FrameTable);
                }
               var yzGridChild = vm.Children.Find(x => x.Name == "Y/Z grid");
               if (yzGridChild != null)
               {
                   yzGridChild.IsChecked = true;
                   yzGridChild.IsEnabled = true;
                   _toolMap.Add(yzGridChild, EnumToolType.YZGrid);
               }
            }
            else if (childNode.Category == "Scantlings")
            {
                // A scantlings root is itself the mapped node, checked and enabled, and its
                // children are left unchanged.
                vm.IsEnabled = true;
                vm.IsChecked = true;
                _toolMap.Add(vm, EnumToolType.Scantlings);
            }
            // Called twice with the same node, this adds a second tree root.
            Children.Add(vm);
        }
    }
}
