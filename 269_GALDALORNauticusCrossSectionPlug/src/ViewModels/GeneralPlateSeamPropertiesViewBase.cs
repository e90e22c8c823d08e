/*
 * Backs a property grid for the general panel behind a selected plate seam, UV path, node or
 * segment. Construction registers the object as a data-flow target and subscribes to selection,
 * workspace and add-node-mode messages. Each selection change resolves one panel and swaps the
 * collection-change handlers. It then rebinds the data-flow reference to the panel's parent path,
 * sets highlight flags on nodes and segments, and raises change notifications. IsMatchingSelection
 * accepts a selection only when every object leads to the same panel, that panel has at least two
 * nodes and the subclass's IsOk agrees.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public abstract class GeneralPlateSeamPropertiesViewBase : CrossSectionPluginViewModelBase, IDataFlowTarget, IDataFlowObject, IGeneralPanelPropertyGrid
    {
        private readonly IWorkspaceService workspaceService;
        /// <summary>
        /// Set at the end of each handled selection to the parent of Path, that is the panel's
        /// grandparent; null when there is no path.
        /// </summary>
        protected IRelationalObject _parent;

        public abstract string Name { get; set; }

        /// <summary>
        /// Receives true only when the panel's parent part is a StructuralPartModel flagged as
        /// global; any other part type gives false.
        /// </summary>
        protected abstract bool IsOk(bool isGlobalModel);

        private PluginWorkspace workspace
        {
            get { return workspaceService?.CurrentWorkspace as PluginWorkspace; }
        }

        private SelectionContext selectionContext
        {
            get { return workspace?.SelectionContext; }
        }

        protected override CrossSectionPart Part
        {
            // Null when Path is null or when the panel or its structural part is missing or is not
            // a CrossSectionPart.
            get { return ((PathDefinition)Path)?.Panel?.StructuralPart as CrossSectionPart; }
        }

        [Browsable(false)]
        public GeneralPanel GeneralPanel { get; private set; }

        public GeneralUVPath Path
        {
            get
            {
                GeneralPanel generalPanel = GeneralPanel;
                // Path is the panel's parent only when that parent is a GeneralUVPath; otherwise
                // Path is null.
                IRelationalObject parent = generalPanel == null ? null : generalPanel.GetParent();
                return parent as GeneralUVPath;
            }
        }

        public string NameLabel { get; protected set; }

        protected GeneralPlateSeamPropertiesViewBase()
        {
            // WorkspaceChanged repeats this registration when a workspace opens or is created
            // while DataFlowEntry is null.
            DataFlowService.Service.Register("Geometry", "GeneralPanelView", this);
            IEventAggregator eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            // Without an event aggregator no messages arrive, so GeneralPanel stays null and the
            // grid shows empty collections.
            if (eventAggregator != null)
            {
                eventAggregator.Subscribe<SelectionChanged>(new Action<SelectionChanged>(SelectionChanged));
                eventAggregator.Subscribe<WorkspaceChanged>(new Action<WorkspaceChanged>(WorkspaceChanged));
                eventAggregator.Subscribe<AddNodeModeChanged>(new Action<AddNodeModeChanged>(AddNodeModeChanged));
            }
        }

        [Category("Geometry")]
        [Description("The nodes defining the path shape.")]
        [TypeConverter(typeof(ReadOnlyUVNodeCollectionConverter))]
        [DisplayName("Nodes")]
        [Browsable(true)]
        public ObservableCollection<UVNode> UVNodes
        {
            get
            {
                if (GeneralPanel == null)
                {
                    // A fresh empty collection per call keeps bindings away from null; anything
                    // added to it goes nowhere.
                    return new ObservableCollection<UVNode>();
                }
                return GeneralPanel.UVNodes;
            }
        }

        public ReadOnlyCollection<UVSegment> UVSegments
        {
            get
            {
                if (GeneralPanel == null)
                {
                    return new ReadOnlyCollection<UVSegment>(Array.Empty<UVSegment>());
                }
                // A new wrapper over the live segment list on every call, so positions match
                // GeneralPanel.UVSegments.IndexOf.
                return new ReadOnlyCollection<UVSegment>(GeneralPanel.UVSegments);
            }
        }

        public void WorkspaceChanged(WorkspaceChanged message)
        {
            // Closing only drops references; DataFlowEntry itself is kept, so a later open skips
            // re-registration while it is still set.
            if (message.Action == WorkspaceChangeAction.Closing || message.Action == WorkspaceChangeAction.Closed)
            {
                DataFlowEntry?.ClearReferences();
                return;
            }
            if (message.Action == WorkspaceChangeAction.Opened || message.Action == WorkspaceChangeAction.Created)
            {
                if (DataFlowEntry == null)
                {
                    DataFlowService.Service.Register("Geometry", "GeneralPanelView", this);
                }
            }
        }

        public void SelectionChanged(SelectionChanged selMessage)
        {
            // Highlights are cleared first by passing index -1, which matches no position. This
            // way even an empty selection or an early return below leaves nothing highlighted,
            // while the previous panel stays bound.
            ShouldShowName = false;
            ShouldShowHDF5Name = false;
            if (UVNodes != null && UVNodes.Count > 0)
            {
                MoveFocusOfNodesInPropertyGrid(new List<int> { -1 });
            }
            if (UVSegments != null && UVSegments.Count > 0)
            {
                MoveFocusOfSegmentsInPropertyGrid(new List<int> { -1 });
            }
            if (selectionContext == null || selectionContext.SelectedObjects.Count < 1)
            {
                return;
            }
            DontReactOnSelectionChangeForProperties = selMessage.Sender is View3D;
            if (DontReactOnSelectionChanged)
            {
                return;
            }

            GeneralPanel generalPanel = null;
            GeneralPanel panel = null;
            UVNode selectedNode = null;
            List<UVNode> selectedNodes = null;
            UVSegment selectedSegment = null;
            List<UVSegment> selectedSegments = null;
            PlateSeam selectedPlateSeam = null;

            var selectedObjects = selectionContext.SelectedObjects;
            // A single object is tested against each type. For several objects only an all-node or
            // all-segment selection is kept; a mixed selection leaves generalPanel null and ends
            // at the null check below.
            if (selectedObjects.Count == 1)
            {
                panel = selectedObjects[0] as GeneralPanel;
                selectedNode = selectedObjects[0] as UVNode;
                selectedSegment = selectedObjects[0] as UVSegment;
                selectedPlateSeam = selectedObjects[0] as PlateSeam;
            }
            else
            {
                if (selectedObjects.All(o => o is UVNode))
                {
                    selectedNodes = selectedObjects.OfType<UVNode>().ToList();
                }
                if (selectedObjects.All(o => o is UVSegment))
                {
                    selectedSegments = selectedObjects.OfType<UVSegment>().ToList();
                }
            }

            // Later assignments win, so a plate seam overrides a panel, and a panel overrides
            // nodes or segments.
            if (selectedNode != null)
            {
                generalPanel = selectedNode.ParentPanel;
            }
            List<UVNode> commonNodes;
            // The out parameter overwrites generalPanel even on failure. Nodes without a common
            // panel therefore leave it null and stop the handler. On success the node list is
            // replaced by the nodes on that panel.
            if (selectedNodes != null && selectedNodes.Count > 0 && FindCommonGeneralPanel(selectedNodes, out generalPanel, out commonNodes))
            {
                selectedNodes = commonNodes;
            }
            if (selectedSegment != null)
            {
                generalPanel = selectedSegment.ParentPanel;
            }
            if (selectedSegments != null && selectedSegments.Count > 0)
            {
                generalPanel = selectedSegments[0].ParentPanel;
            }
            if (panel != null)
            {
                generalPanel = panel;
            }
            if (selectedPlateSeam != null)
            {
                GeneralUVPath path = selectedPlateSeam.Path as GeneralUVPath;
                // A seam whose path is not a GeneralUVPath yields no panel and stops the handler.
                generalPanel = path != null ? path.GeneralPanel : null;
            }
            if (generalPanel == null)
            {
                return;
            }

            // Handlers are detached before the switch. Reselecting the same panel therefore does
            // not subscribe twice, and the old panel's edits stop raising notifications here.
            if (GeneralPanel != null)
            {
                GeneralPanel.UVNodes.CollectionChanged -= UVNodes_CollectionChanged;
                GeneralPanel.UVSegments.CollectionChanged -= UVSegments_CollectionChanged;
                ClearViewModelFromDataFlow();
            }
            GeneralPanel = generalPanel;
            GeneralPanel.UVNodes.CollectionChanged += UVNodes_CollectionChanged;
            GeneralPanel.UVSegments.CollectionChanged += UVSegments_CollectionChanged;
            // The new panel's path becomes the only data-flow source; with no path there is none.
            DataFlowEntry.ClearReferences();
            if (Path != null)
            {
                AddReference(Path);
            }

            if (selectedNode != null)
            {
                // IndexOf returns -1 for a node not in this list, which highlights nothing.
                MoveFocusOfNodesInPropertyGrid(new List<int> { GeneralPanel.UVNodes.IndexOf(selectedNode) });
            }
            if (selectedNodes != null)
            {
                // After FindCommonGeneralPanel these may be slave or closest nodes that lie on
                // this panel rather than the ones clicked.
                MoveFocusOfNodesInPropertyGrid(selectedNodes.Select(n => GeneralPanel.UVNodes.IndexOf(n)).ToList());
            }
            if (selectedSegment != null)
            {
                MoveFocusOfSegmentsInPropertyGrid(new List<int> { GeneralPanel.UVSegments.IndexOf(selectedSegment) });
            }
            if (selectedSegments != null)
            {
                MoveFocusOfSegmentsInPropertyGrid(selectedSegments.Select(s => GeneralPanel.UVSegments.IndexOf(s)).ToList());
            }
            // Selecting a panel itself highlights all its segments; for three segments the indexes
            // are {0, 1, 2}.
            if (selectedSegment == null && selectedSegments == null && panel != null)
            {
                MoveFocusOfSegmentsInPropertyGrid(panel.UVSegments.Select(s => panel.UVSegments.IndexOf(s)).ToList());
            }

            _parent = Path?.GetParent();
            // Every property the grid binds is re-raised so it rereads values from the new panel.
            RaisePropertyChanged("Name");
            RaisePropertyChanged("NameLabel");
            RaisePropertyChanged("UVNodes");
            RaisePropertyChanged("UVSegments");
            RaisePropertyChanged("ParametersVisibility");
            RaisePropertyChanged("HelpImageVisibility");
            RaisePropertyChanged("CrossVisibility");
            RaisePropertyChanged("ShouldShowName");
            DontReactOnSelectionChangeForProperties = false;
        }

        /// <summary>
        /// True with the nodes unchanged when all share one parent panel. Otherwise each node and
        /// its slaves or closest nodes are paired with their panels. The panel with the most pairs
        /// is picked, the first one reached winning ties, and it succeeds only if that count equals
        /// the number of selected nodes. Example: A on P1 with slave A2 on P2, and B on P2 with no
        /// slaves, give (P1,A), (P2,A2), (P2,B); P2 counts 2, which equals 2, so the result is P2
        /// with [A2, B].
        /// </summary>
        private static bool FindCommonGeneralPanel(List<UVNode> nodes, out GeneralPanel selectedPanel, out List<UVNode> modifiedNodeList)
        {
            selectedPanel = null;
            modifiedNodeList = new List<UVNode>();
            if (nodes == null || nodes.Count < 1)
            {
                return false;
            }
            if (nodes.All(n => n.ParentPanel == nodes[0].ParentPanel))
            {
                selectedPanel = nodes[0].ParentPanel;
                modifiedNodeList = nodes;
                return true;
            }

            var candidates = new List<Tuple<GeneralPanel, UVNode>>();
            int maxCount = 0;
            foreach (UVNode node in nodes)
            {
                candidates.Add(new Tuple<GeneralPanel, UVNode>(node.ParentPanel, node));
                candidates.AddRange(node.GetSlavesOrClosestNodes().Select(slave => new Tuple<GeneralPanel, UVNode>(slave.ParentPanel, slave)));
            }
            foreach (Tuple<GeneralPanel, UVNode> candidate in candidates)
            {
                // Each candidate recounts the whole list, so cost grows with the square of the
                // candidate count.
                int count = candidates.Count(p => p.Item1 == candidate.Item1);
                if (count > maxCount)
                {
                    maxCount = count;
                    selectedPanel = candidate.Item1;
                }
            }
            if (maxCount == nodes.Count && selectedPanel != null)
            {
                GeneralPanel commonPanel = selectedPanel;
                // Distinct removes a node reached both directly and as another node's slave.
                modifiedNodeList = candidates.Where(t => t.Item1 == commonPanel).Select(t => t.Item2).Distinct().ToList();
                return true;
            }
            return false;
        }

        private void AddNodeModeChanged(AddNodeModeChanged message)
        {
            // The grid is read-only while nodes are being added; other modes leave IsReadOnly
            // unchanged but still notify.
            switch (message.Mode)
            {
                case AddNodeMode.Started:
                    IsReadOnly = true;
                    break;
                case AddNodeMode.Stopped:
                    IsReadOnly = false;
                    break;
            }
            RaisePropertyChanged("IsReadOnly");
        }

        private void UVNodes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged("UVNodes");
            RaisePropertyChanged("Name");
        }

        private void UVSegments_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged("UVSegments");
        }

        private void MoveFocusOfNodesInPropertyGrid(List<int> indexes)
        {
            // Every node's flag is rewritten, true only where its position is in indexes.
            for (int i = 0; i < UVNodes.Count; i++)
            {
                UVNodes[i].IsHighlighted = indexes.Contains(i);
            }
        }

        private void MoveFocusOfSegmentsInPropertyGrid(List<int> indexes)
        {
            // Taken once because the UVSegments getter allocates a new wrapper on each call.
            ReadOnlyCollection<UVSegment> segments = UVSegments;
            for (int i = 0; i < segments.Count; i++)
            {
                segments[i].IsHighlighted = indexes.Contains(i);
            }
        }

        public IDataFlowEntry DataFlowEntry { get; set; }

        public void AddReference(IDataFlowSource source)
        {
            DataFlowEntry?.AddReference(source);
        }

        public void ClearViewModelFromDataFlow()
        {
            DataFlowEntry?.ClearReferences();
            DataFlowEntry?.ClearTargetReferences();
        }

        public void PerformAction(IDataFlowSource[] sourceArray)
        {
            // The notifications are posted asynchronously to the dispatcher instead of being
            // raised on the caller's thread.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                RaisePropertyChanged("UVNodes");
                RaisePropertyChanged("UVSegments");
            }));
        }

        public void PerformActionOnException(IDataFlowSource[] sourceArray)
        {
        }

        /// <summary>
        /// This grid always hides the parameter, help-image and cross sections.
        /// </summary>
        public Visibility ParametersVisibility
        {
            get { return Visibility.Collapsed; }
        }

        public Visibility HelpImageVisibility
        {
            get { return Visibility.Collapsed; }
        }

        public Visibility CrossVisibility
        {
            get { return Visibility.Collapsed; }
        }

        protected override bool IsMatchingSelection(ICollection<IRelationalObject> obj)
        {
            if (obj == null)
            {
                return false;
            }
            // Null or empty input never matches.
            List<IRelationalObject> objects = obj.ToList();
            if (!objects.Any())
            {
                return false;
            }
            GeneralPanel firstPanel;
            if (!TryGetGeneralPanelFromSelection(objects.First(), out firstPanel))
            {
                return false;
            }
            for (int i = 1; i < objects.Count; i++)
            {
                GeneralPanel otherPanel;
                // Any object that leads to no panel, or to a different panel from the first,
                // rejects the whole selection.
                if (!TryGetGeneralPanelFromSelection(objects[i], out otherPanel) || otherPanel != firstPanel)
                {
                    return false;
                }
            }
            bool isGlobalModel = (firstPanel.ParentPart as StructuralPartModel)?.IsGlobalModel ?? false;
            // A panel with fewer than two nodes never matches, whatever IsOk returns.
            return firstPanel.UVNodes.Count > 1 && IsOk(isGlobalModel);
        }

        private bool TryGetGeneralPanelFromSelection(IRelationalObject obj, out GeneralPanel generalPanel)
        {
            PlateSeam plateSeam;
            // A plate seam is checked first; a seam whose path is not a GeneralUVPath fails here
            // instead of falling through to the path check.
            if (ParentControlSubItemViewModelBase.ObjectOrAncestorIsOfType<PlateSeam>(obj, out plateSeam))
            {
                GeneralUVPath seamPath = plateSeam.Path as GeneralUVPath;
                if (seamPath != null)
                {
                    generalPanel = seamPath.GeneralPanel;
                    return true;
                }
                generalPanel = null;
                return false;
            }
            GeneralUVPath path;
            if (ParentControlSubItemViewModelBase.ObjectOrAncestorIsOfType<GeneralUVPath>(obj, out path))
            {
                generalPanel = path.GeneralPanel;
                return true;
            }
            generalPanel = null;
            return false;
        }
    }
}
