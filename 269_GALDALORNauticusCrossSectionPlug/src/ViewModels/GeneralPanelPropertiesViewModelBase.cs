/*
 * Supplies the shared property-grid state for one general panel of a cross-section part, or a list
 * of several, including its UV nodes, UV segments and scantlings panel. The constructor registers
 * the instance with the data-flow service and subscribes to selection, workspace, cross-section
 * and add-node-mode messages. SelectionChanged resolves whatever is selected (a 3D surface, panel,
 * node, segment or scantlings panel) to one GeneralPanel. It then moves collection handlers and
 * the data-flow reference to that panel, highlights the selected nodes or segments and raises
 * property notifications. Subclasses supply the type-specific refresh, undo/redo and data-flow
 * reactions through the abstract members.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using static GALDALOR.Commons.StructuralModel.GeneralPanel3DExtensionMethods;
using System.ComponentModel;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    /// <summary>
    /// This class is base class for panels in worp. For further documentation please refer to GeneralPanelPropertiesViewModel docs.
    /// </summary>
    public abstract class GeneralPanelPropertiesViewModelBase : CrossSectionPluginViewModelBase,
                                            IDataFlowTarget,
                                            IGeneralPanelPropertyGrid
    {
        private readonly IWorkspaceService workspaceService;

        /// <summary>
        /// Read from the workspace service on every access, so it follows workspace switches; it is
        /// null when the current workspace is not a PluginWorkspace.
        /// </summary>
        private PluginWorkspace workspace => workspaceService?.CurrentWorkspace as PluginWorkspace;

        private SelectionContext selectionContext => workspace?.SelectionContext;

        /// <summary>
        /// The selected Cross section
        /// </summary>
        public static string selectedCross = "Aft";

        /// <summary>
        /// Derived from the selected panel's 3D surface, so it is null until a selection has set
        /// GeneralPanel.
        /// </summary>
        protected override CrossSectionPart Part => GeneralPanel3DBase?.ParentPart as CrossSectionPart;

        /// <summary>
        /// Backing field for GeneralPanel; the setter raises no notification, so SelectionChanged
        /// raises the dependent property names itself.
        /// </summary>
        protected GeneralPanel _generalPanel;

        [Browsable(false)]
        public GeneralPanel GeneralPanel
        {
            get { return _generalPanel; }
            set
            {
                _generalPanel = value;
            }
        }

        /// <summary>
        /// Scantlings panel found for the current 3D surface in SelectionChanged; HDF5Name reads it
        /// when a single panel is shown.
        /// </summary>
        protected GALDALOR.Commons.StructuralModel.Model.Panel _panel;

        [Browsable(false)]
        public IList<GeneralPanel> SelectedPanels { get; set; }

        /// <summary>
        /// Null when no panel is selected or the panel has no node surface; Part, CrossCollection
        /// and the corrugation check all depend on it.
        /// </summary>
        public GeneralPanel3DBase GeneralPanel3DBase => GeneralPanel?.NodeSurface;

        /// <returns>Name string to user</returns>
        public string NameLabel
        {
            get { return "Panel name"; }
        }

        /// <returns>Name of selected panel or panels</returns>
        public string Name
        {
            get
            {
                // With more than one panel the surface names are joined, e.g. surfaces "A" and "B"
                // give "A, B"; a null name adds an empty entry between separators.
                if ((SelectedPanels?.Count ?? 0) > 1)
                {
                    return string.Join(", ", SelectedPanels.Select(p => p?.NodeSurface?.Name));
                }
                return GeneralPanel3DBase?.Name;
            }
        }

        /// <returns>Name string to user</returns>
        public string HDF5NameLabel
        {
            get { return "ID used in h5 result file"; }
        }

        /// <returns>Name of selected panel or panels</returns>
        public string HDF5Name
        {
            get
            {
                if ((SelectedPanels?.Count ?? 0) > 1)
                {
                    // For several panels each entry is the first reference-surface name of that
                    // panel's scantlings panel, not the value cached in _panel.
                    return string.Join(", ", SelectedPanels.Select(p => p?.NodeSurface?.GetScantlingsPanel()?.RefSurfaces?.FirstOrDefault()?.SurfaceName));
                }
                // _panel stays null when no surface has been resolved or the surface belongs to a
                // girder/stringer, giving an empty string instead of null.
                if (_panel is null)
                {
                    return "";
                }
                return _panel.RefSurfaces?.FirstOrDefault()?.SurfaceName;
            }
        }

        /// <summary>
        /// Reset to an empty string in SelectionChanged when SelectedCrossSectionIndex is -1.
        /// </summary>
        public string AddParameter { get; set; } = "";

        protected GeneralPanelPropertiesViewModelBase()
        {
            // Registered under the "Geometry" / "GeneralPanelView" pair; WorkspaceChanged
            // re-registers with the same pair when a workspace opens or closes and no entry is
            // held.
            DataFlowService.Service.Register("Geometry", "GeneralPanelView",this);
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            // Without an event aggregator no handlers are attached, so the instance never reacts
            // to selection or workspace messages.
            if (eventAggregator != null)
            {
                eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
                eventAggregator.Subscribe<WorkspaceChanged>(WorkspaceChanged);
                eventAggregator.Subscribe<CrossSectionChanged>(CrossSectionChanged);
                eventAggregator.Subscribe<AddNodeModeChanged>(AddNodeModeChanged);
            }
        }

        protected ObservableCollection<UVNode> _uvNodes
        {
            get
            {
                // A fresh empty collection is returned when nothing or several panels are
                // selected, so IndexOf returns -1 and the highlighting loops do nothing.
                if (GeneralPanel == null || (SelectedPanels?.Count ?? 0) > 1)
                {
                    return new ObservableCollection<UVNode>();
                }
                return GeneralPanel.UVNodes;
            }
        }

        protected ReadOnlyCollection<UVSegment> _uvSegments
        {
            get
            {
                if (GeneralPanel == null || (SelectedPanels?.Count ?? 0) > 1)
                {
                    return new ReadOnlyCollection<UVSegment>(Array.Empty<UVSegment>());
                }
                // A new read-only wrapper is created on each access; IndexOf looks through it into
                // the panel's live segment list.
                return new ReadOnlyCollection<UVSegment>(GeneralPanel.UVSegments);
            }

        }

        public bool IsGeometryReadOnly
        {
            // Geometry is locked either by the read-only flag that add-node mode sets or when the
            // selection came from the global model.
            get { return IsReadOnly || IsGlobalModel; }
        }

        /// <summary>
        /// Recomputed on each accepted selection from the message item.
        /// </summary>
        public bool IsGlobalModel { get; private set; }

        protected abstract void OnUndoAndRedo();

        /// <summary>
        /// Without a 3D surface a new empty collection is returned each time, so a handler attached
        /// to it never fires.
        /// </summary>
        public ObservableCollection<GeneralPanel> CrossCollection =>
            GeneralPanel3DBase == null
                ? new ObservableCollection<GeneralPanel>(Array.Empty<GeneralPanel>())
                : GeneralPanel3DBase.GeneralPanels;

        [XmlIgnore]
        public Visibility CrossVisibility
        {
            // Always collapsed; SelectionChanged still raises a change for it.
            get { return Visibility.Collapsed; }
        }

        public void WorkspaceChanged(WorkspaceChanged message)
        {
            // Began and Ended drop data-flow references; Opened and Closed make sure the instance
            // is registered. Any other action only triggers OnUndoAndRedo when the change came
            // from undo/redo.
            switch (message.Action)
            {
                case WorkspaceChangeAction.Began:
                case WorkspaceChangeAction.Ended:
                    DataFlowEntry?.ClearReferences();
                    break;
                case WorkspaceChangeAction.Closed:
                case WorkspaceChangeAction.Opened:
                    if (DataFlowEntry == null)
                        {
                            DataFlowService.Service.Register("Geometry", "GeneralPanelView",
                            this);
                    }
                        break;
                default:
                    if (message.ChangeInfo == ChangeIncidents.FromUndoRedoUndo)
                    {
                        OnUndoAndRedo();
                    }
                    break;
            }
        }

        private void CrossSectionChanged(CrossSectionChanged message)
        {
             // A cross-section change only refreshes subclass properties; the selected panel is
             // kept.
             RaiseTypeSpecificPropertiesChanged();
        }

        protected abstract void RaiseTypeSpecificPropertiesChanged();

        //if you want to change something in selection changed, ABOVE the GeneralPanel == null if
        public virtual void SelectionChanged(SelectionChanged selMessage)
        {
            //select none of the panel
            MoveFocusOfNodesInPropertyGrid(new List<int> { -1 });
            // -1 matches no index, so this clears highlighting on the previous panel's nodes and
            // segments before any early return below.
            MoveFocusOfSegmentsInPropertyGrid(new List<int> { -1 });
            
            // An empty selection returns here and keeps the previous panel, handlers and data-flow
            // reference.
            if (selectionContext == null || selectionContext.SelectedObjects.Count < 1)
            {
                return;
            }


            // Selections from the 3D view set the flag so only node focus moves; it is reset to
            // false at the end of a full run.
            if (selMessage.Sender is View3D)
            {
                //when selection is from 3D view we want to only move the focus of selected node on node grid, but not select the property tab
                DontReactOnSelectionChangeForProperties = true;
            }
            else
            {
                //normal selection behavior
                DontReactOnSelectionChangeForProperties = false;
            }


            // When selection reactions are suppressed, nothing past the highlight clearing is
            // changed.
            if (DontReactOnSelectionChanged)
            {
                return;
            }

            GeneralPanel3DBase selectedGeneralPanel3D = null;
            GeneralPanel newSelectedCollection = null;
            GeneralPanel selectedPanel = null;
            UVNode selectedUVNode = null;
            List<UVNode> selectedUVNodes = null;
            UVSegment selectedUVSegment = null;
            List<UVSegment> selectedUVSegments = null;
            GALDALOR.Commons.StructuralModel.Model.Panel selectedPanelScantlings = null;
            

            // With one object each cast is tried and at most the matching ones are non-null; a
            // mixed multi-selection fills nothing and later fails IsPanelOk.
            if (selectionContext.SelectedObjects.Count == 1)
            {
                selectedGeneralPanel3D = selectionContext.SelectedObjects[0] as GeneralPanel3DBase;
                selectedPanel = selectionContext.SelectedObjects[0] as GeneralPanel;
                selectedUVNode = selectionContext.SelectedObjects[0] as UVNode;
                selectedUVSegment = selectionContext.SelectedObjects[0] as UVSegment;
                selectedPanelScantlings = selectionContext.SelectedObjects[0] as GALDALOR.Commons.StructuralModel.Model.Panel;
            }
            else if (selectionContext.SelectedObjects.All(o => o is UVNode))
            {
                // A multi-selection made only of UV nodes is collected here and resolved to one
                // panel below.
                selectedUVNodes = selectionContext.SelectedObjects.OfType<UVNode>().ToList();
            }
            else if (selectionContext.SelectedObjects.All(o => o is UVSegment))
            {
                selectedUVSegments = selectionContext.SelectedObjects.OfType<UVSegment>().ToList();
            }
            
            // The assignments that follow run in order and later ones win: node, node list,
            // segment, segment list, panel, 3D surface, then scantlings panel.
            if (selectedUVNode != null)
            {
                newSelectedCollection = selectedUVNode.ParentPanel;
            }

            if (selectedUVNodes != null && selectedUVNodes.Count > 0)
            {
                // On false the out value still replaces newSelectedCollection: it may be null or
                // the panel holding most of the nodes, while selectedUVNodes keeps the original
                // list.
                if (FindCommonGeneralPanel(selectedUVNodes, out newSelectedCollection, out var modifiedNodeList))
                {
                    selectedUVNodes = modifiedNodeList;
                }
            }

            List<GeneralPanel> newSelectedPanels = null;
            if (selectedUVSegment != null)
            {
                newSelectedCollection = selectedUVSegment.ParentPanel;
            }
            
            if (selectedUVSegments != null && selectedUVSegments.Count > 0)
            {
                // The first segment's panel is shown, and SelectedPanels receives the distinct
                // parents; two or more make Name and HDF5Name list them all.
                newSelectedCollection = selectedUVSegments[0].ParentPanel;
                newSelectedPanels = selectedUVSegments
                    .Select(p => p.ParentPanel)
                    .Distinct().ToList();
            }

            if (selectedPanel != null)
            {
                newSelectedCollection = selectedPanel;
            }

            if (selectedGeneralPanel3D != null && selectedGeneralPanel3D.GeneralPanels.Count > 0)
            {
                newSelectedCollection = selectedGeneralPanel3D.GeneralPanels[0];
            }

            if (selectedPanelScantlings != null)
            {
                // A scantlings panel is mapped back through its CrossSectionPart to the surface
                // concept, which is used only if it is a GeneralPanel3DBase.
                selectedGeneralPanel3D = (selectedPanelScantlings.StructuralPart as CrossSectionPart)?.FindSurfaceConceptFromPanel(selectedPanelScantlings)as GeneralPanel3DBase;            }

            // Repeated because the 3D surface may only have been found by the scantlings lookup
            // just above; its first panel is then shown.
            if (selectedGeneralPanel3D != null && selectedGeneralPanel3D.GeneralPanels.Count > 0)
            {
                newSelectedCollection = selectedGeneralPanel3D.GeneralPanels[0];
            }

            // The base rejects null; subclasses may narrow this further. Returning keeps the
            // previous panel unchanged.
            if (!IsPanelOk(newSelectedCollection))
            {
                return;
            }

            // The item counts as global when it is the workspace's current 3D model or a
            // CrossSectionCalculationPart.
            IsGlobalModel =
                selMessage.Item == workspace?.Current3DModel ||
                selMessage.Item is CrossSectionCalculationPart; // First works on weldcalculation plugin, second for structuralmodelfatigue calculation plugin

            // Handlers and data-flow references are detached from the old panel before switching,
            // so its collection changes no longer reach this view model.
            if (GeneralPanel != null)
            {
                GeneralPanel.UVNodes.CollectionChanged -= UVNodes_CollectionChanged;
                GeneralPanel.UVSegments.CollectionChanged -= UVSegments_CollectionChanged;

                //when general panel can be changed change it here
                ClearViewModelFromDataFlow();
            }

            // Captured before GeneralPanel and SelectedPanels change, so a switch in node/segment
            // visibility can be detected and the filter refreshed.
            bool oldShowNodesAndSegmentsValue = ShowNodesAndSegments();

            GeneralPanel = newSelectedCollection;
            SelectedPanels = newSelectedPanels;
            
            if (ShowNodesAndSegments() != oldShowNodesAndSegmentsValue)
            {
                RefreshFiltering();
            }

            // Only reachable when a subclass's IsPanelOk accepts null.
            if (GeneralPanel == null)
            {
                return;
            }

            GeneralPanel.UVNodes.CollectionChanged += UVNodes_CollectionChanged;
            GeneralPanel.UVSegments.CollectionChanged += UVSegments_CollectionChanged;

            // Removing first keeps a single subscription when the same surface is selected again.
            CrossCollection.CollectionChanged -= CrossCollectionOnCollectionChanged;
            CrossCollection.CollectionChanged += CrossCollectionOnCollectionChanged;

            // Old references are cleared so only the current surface is added as a data-flow
            // source below.
            DataFlowEntry.ClearReferences();

            if (GeneralPanel3DBase != null)
            {

                // For a panel whose surface belongs to a GirderStringer3D this returns before the
                // reference and _panel are set, and before highlighting and notifications.
                if (GeneralPanel3DBase.GetParent() is GirderStringer3D)
                {
                    return;//stringer3d does not haze anything to do with scantlings so return
                }

                AddReference(GeneralPanel3DBase);

                // The global model's counterpart is preferred when it has a scantlings panel;
                // otherwise the local surface's scantlings panel is used.
                _panel = GeneralPanel3DBase.GlobalModelReference.Value?.GetScantlingsPanel() ?? GeneralPanel3DBase.GetScantlingsPanel();
            }

            if (selectedUVNode != null)
            {
                // Index is looked up in the panel now shown; if _uvNodes is empty because several
                // panels are selected, the index is -1 and nothing is highlighted.
                MoveFocusOfNodesInPropertyGrid(new List<int> { _uvNodes.IndexOf(selectedUVNode) });
            }

            if (selectedUVNodes != null)
            {
                // Nodes returned by FindCommonGeneralPanel belong to the shown panel, so they map
                // to real indexes; nodes from other panels map to -1.
                MoveFocusOfNodesInPropertyGrid(
                    selectedUVNodes.Select(node => _uvNodes.IndexOf(node)).ToList());
            }

            if (selectedUVSegment != null)
            {
                MoveFocusOfSegmentsInPropertyGrid(new List<int> { _uvSegments.IndexOf(selectedUVSegment) });
            }

            if (selectedUVSegments != null)
            {
                MoveFocusOfSegmentsInPropertyGrid(selectedUVSegments.Select(segment => _uvSegments.IndexOf(segment)).ToList());
            }

            // Selecting a whole panel highlights all of its segments, which are the shown panel's
            // own segments when it was chosen directly.
            if(selectedUVNode == null && selectedUVSegment== null && selectedUVSegments == null && selectedPanel != null)
            {
                MoveFocusOfSegmentsInPropertyGrid(selectedPanel.UVSegments.Select(segment => _uvSegments.IndexOf(segment)).ToList());
            }

            // An int property starts at 0, so this reset only applies after something has assigned
            // -1.
            if (SelectedCrossSectionIndex == -1)
            {
                SelectedCrossSectionIndex = 0;
                AddParameter = "";
            }

            // Property names are passed as strings, so renaming any of these properties needs the
            // matching string updated.
            RaisePropertyChanged("IsGeometryReadOnly");
            RaisePropertyChanged("NameLabel");
            RaisePropertyChanged("Name");
            RaisePropertyChanged("HDF5NameLabel");
            RaisePropertyChanged("HDF5Name");
            RaisePropertyChanged(nameof(selectedCross));
            RaisePropertyChanged("CrossCollection");
            RaisePropertyChanged("CrossVisibility");
            RaisePropertyChanged("ShouldShowName");
            RaiseTypeSpecificPropertiesChanged();

            // Cleared so the next selection from another source behaves normally.
            DontReactOnSelectionChangeForProperties = false;
        }

        protected virtual bool IsPanelOk(GeneralPanel panel)
        {
            // Override to reject panels a subclass cannot display; a false result leaves the
            // current selection untouched.
            return panel is not null;
        }

        /// <summary>
        /// This method is to set browsable attributes of different panels in the Cross panel list in view without
        /// other panels in the list
        /// </summary>
        /// <param name="propertyName">Name of the property you want to set to be browsable or not</param>
        /// <param name="bIsBrowsable">If we want the property to be shown (browseble) or not</param>
        /// <returns>if it is successful</returns>
        private bool SetBrowsableAttribute(string propertyName, bool bIsBrowsable)
        {
            // propertyName must name a property of the runtime type; otherwise the descriptor
            // lookup returns null and this line throws.
            BrowsableAttribute attr = (BrowsableAttribute)TypeDescriptor.GetProperties(this.GetType())[propertyName].Attributes[typeof(BrowsableAttribute)];

            // If already the same as we want to set it to, don't do anything
            if (attr.Browsable == bIsBrowsable)
            {
                return false;
            }

            // Make field accessible in order to set it
            FieldInfo isBrowsableAttribute = attr.GetType().GetField("Browsable", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.IgnoreCase);
            // Returns false when the attribute type has no non-public instance field matching
            // "Browsable" ignoring case, leaving the attribute unchanged.
            if (isBrowsableAttribute == null)
            {
                return false;
            }

            // Writes the flag on the attribute instance returned by TypeDescriptor.
            isBrowsableAttribute.SetValue(attr, bIsBrowsable);

            return true;
        }

        private bool IsCorrugationPanel()
        {
            // True only when the parent is a vertically corrugated longitudinal bulkhead whose
            // CorrugationPanel is this exact surface.
            return GeneralPanel3DBase != null && (GeneralPanel3DBase.GetParent() as VerticallyCorrugatedLongitudinalBulkhead3D)?.CorrugationPanel.Value == GeneralPanel3DBase;
        }

        public bool ShowNodesAndSegments()
        {
            // Nodes and segments are shown for exactly one panel that is not a corrugation panel;
            // any non-empty SelectedPanels, even of one, hides them.
            return !this.IsCorrugationPanel() && this.GeneralPanel != null && (this.SelectedPanels == null || this.SelectedPanels.Count == 0);
        }

        /// <summary>
        /// Function helps show the correct panel for nodes after they have been dragged across segments of slave nodes.
        /// </summary>
        /// <param name="nodes">List of selected nodes</param>
        /// <param name="selectedPanel">General panel this node belongs to</param>
        /// <param name="modifiedNodeList">Correct node that has been selected</param>
        /// <returns>True if the selected node was found to be the first or slave node</returns>
        private static bool FindCommonGeneralPanel(List<UVNode> nodes, out GeneralPanel selectedPanel, out List<UVNode> modifiedNodeList)
        {
            // Both out values are reset first, so callers see null and an empty list on early
            // failure.
            selectedPanel = null;
            modifiedNodeList = new List<UVNode>();
            if (nodes == null || nodes.Count < 1)
            {
                return false;
            }

            // Fast path: when all nodes share a parent panel, that panel and the unchanged list
            // are returned.
            if (nodes.All(n => n.ParentPanel == nodes[0].ParentPanel))
            {
                selectedPanel = nodes[0].ParentPanel;
                modifiedNodeList = nodes;
                return true;
            }

            var uvNodelistwithEdgeNodes = new List<Tuple<GeneralPanel, UVNode>>();
            var countlengthOfNodes = 0;
            foreach (var node in nodes)
            {
                uvNodelistwithEdgeNodes.Add(new Tuple<GeneralPanel, UVNode>(node.ParentPanel, node));
                // Each selected node contributes itself plus its slaves or closest nodes, each
                // tagged with its own parent panel.
                uvNodelistwithEdgeNodes.AddRange(node.GetSlavesOrClosestNodes().Select(slave => new Tuple<GeneralPanel, UVNode>(slave.ParentPanel, slave)));
            }
            foreach (var panel in uvNodelistwithEdgeNodes)
            {
                // Counts entries per panel in quadratic time; the strict comparison keeps the
                // first panel reaching the maximum. Example: A1 in P with slave A1' in Q, and B1
                // in Q with slave B1' in P, gives P=2 and Q=2, so P wins.
                var length = uvNodelistwithEdgeNodes.Count(p => p.Item1 == panel.Item1); //returns how many uv nodes belongs to the panel
                if (length > countlengthOfNodes)
                {
                    countlengthOfNodes = length;
                    selectedPanel = panel.Item1;
                }
            }

            // The winning panel must hold as many entries as nodes were selected; otherwise false
            // is returned, but selectedPanel is left set to the winner.
            if (countlengthOfNodes != nodes.Count)
            {
                return false;
            }

            if (selectedPanel != null)
            {
                var p = selectedPanel;
                // In the example this yields A1 and B1', both in P; Distinct drops a node listed
                // both as selected and as a slave.
                modifiedNodeList = uvNodelistwithEdgeNodes.Where(panel => panel.Item1 == p).Select(panel => panel.Item2).Distinct().ToList();
                return true;
            }
            return false;
        }

        private void AddNodeModeChanged(AddNodeModeChanged message)
        {
            // Off makes the grid read-only and Node makes it editable; any other mode keeps the
            // current value but still raises the change.
            switch (message.Mode)
            {
                case AddNodeMode.Off:
                    IsReadOnly = true;
                    break;
                case AddNodeMode.Node:
                    IsReadOnly = false;
                    break;
            }

            RaisePropertyChanged("IsReadOnly");
        }

        protected abstract void UVNodes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e);

        protected abstract void UVSegments_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e);

        protected void CrossCollectionOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Only re-announces the list so bindings re-read it; the selected panel is not
            // changed.
            RaisePropertyChanged("CrossCollection");
        }

        /// <summary>
        /// For cross panel so it is now possible to switch cross panel
        /// </summary>
        public int SelectedCrossSectionIndex { get; set; }

        /// <summary>
        /// Move Focus Of Nodes in the Property grid on selection change.
        /// </summary>
        /// <param name="indexes">Indexes are compared with element index and if it matches then it is selected.
        ///                      If -1 passed then nothing is selected.</param>
        protected void MoveFocusOfNodesInPropertyGrid(List<int> indexes)
        {
            var nodes = _uvNodes;
            if (nodes != null)
            {
                for (var n = 0; n < nodes.Count; n++)
                {
                    // Each node is highlighted exactly when its index is in the list; passing -1
                    // clears all, and Contains makes this linear per node.
                    nodes[n].IsHighlighted = indexes.Contains(n);
                }
            }
        }

        /// <summary>
        /// Move Focus Of Segments in the Property grid on selection change
        /// </summary>
        /// <param name="indexes">Indexes are compared with element index and if it matches then it is selected.
        ///                      If -1 passed then nothing is selected.</param>
        protected void MoveFocusOfSegmentsInPropertyGrid(List<int> indexes)
        {
            // Same matching as for nodes, against the shown panel's segments or an empty list when
            // several panels are selected.
            var segments = _uvSegments;
            if (segments != null)
            {
                for (var n = 0; n < segments.Count; n++)
                {
                    segments[n].IsHighlighted = indexes.Contains(n);
                }
            }
        }

        /// <summary>
        /// Set by the data-flow registration side; WorkspaceChanged re-registers only while it is
        /// null.
        /// </summary>
        public IDataFlowEntry DataFlowEntry { get; set; }


        /// <summary>
        /// This permits us to create multiple references to one dataFlowEntry, to better handle 3D views
        /// </summary>
        /// <param name="source"> IDataflowSource</param>
        public void AddReference(IDataFlowSource source)
        {
            // Adds a source without clearing, so callers clear first when only one source should
            // remain, as SelectionChanged does.
            DataFlowEntry?.AddReference(source);
        }

        /// <summary>
        /// If the builder raises the event we want to clear reference of  viewModel
        /// </summary>
        public void ClearViewModelFromDataFlow()
        {
            // Clears both source and target references; SelectionChanged calls it before leaving
            // the old panel.
            DataFlowEntry?.ClearReferences();
            DataFlowEntry?.ClearTargetReferences();
        }

        public void PerformAction(IDataFlowSource[] sourceArray)
        {
            // Source array is ignored; the refresh is queued on the dispatcher asynchronously and
            // skipped when no dispatcher exists.
            Dispatcher?.BeginInvoke(new Action(OnPerformAction));
        }

        /// <summary>
        /// Default ignores data-flow exceptions; subclasses override to react.
        /// </summary>
        public virtual void PerformActionOnException(IDataFlowSource[] sourceArray)
        {
            
        }

        protected abstract void OnPerformAction();

        /// <summary>
        /// Starts true so filtering is active before any selection.
        /// </summary>
        private bool _isFilterActive = true;

        public bool IsFilterActive
        {
            get { return _isFilterActive; }
            set
            {
                _isFilterActive = value;
                // Raised on every set even when the value does not change, which RefreshFiltering
                // relies on.
                this.RaisePropertyChanged(nameof(IsFilterActive));
            }
        }

        private void RefreshFiltering()
        {
            // Toggling false then true raises two notifications and ends with the filter active,
            // forcing bound views to re-evaluate.
            IsFilterActive = false;
            IsFilterActive = true;
        }

        /// <summary>
        /// Subclasses override this to hide the position and watertight properties.
        /// </summary>
        public virtual bool ShowPositionAndWatertight => true;
    }
}
