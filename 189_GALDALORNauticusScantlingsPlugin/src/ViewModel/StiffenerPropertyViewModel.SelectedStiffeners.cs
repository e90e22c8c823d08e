using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.Model.Span;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>
    /// The stiffener property page: follows the stiffeners selected in the workspace and edits them all at once, with one
    /// span entry per span and one connection entry per connection of the first selected stiffener.
    /// </summary>
    public partial class StiffenerPropertyViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IWorkspaceService _workspaceService;
        private readonly SubscriptionToken _selectionChangedToken;
        private readonly SubscriptionToken _workspaceChangedToken;
        private readonly SubscriptionToken _crossSectionChangedToken;

        private List<Stiffener> _selectedStiffeners = new List<Stiffener>();

        private BoolParameterMultiProperty _fatigueDisregardMeanStress;
        private BoolParameterMultiProperty _calculateUpperBracketWebHeight;
        private BoolParameterMultiProperty _calculateLowerBracketWebHeight;
        private LengthParameterMultiProperty _upperBracketLaParameter;
        private LengthParameterMultiProperty _upperBracketLbParameter;
        private LengthParameterMultiProperty _upperBracketWebHeightParameter;
        private LengthParameterMultiProperty _upperBracketWebThicknessParameter;
        private MainFrameWebHeightOptions _mainFrameUpperWebHeightSelectedOption;
        private MainFrameWebHeightOptions _mainFrameLowerWebHeightSelectedOption;

        public StiffenerPropertyViewModel()
        {
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            Spans = new ObservableCollection<StiffenerSpanVM>();
            Connections = new ObservableCollection<StiffenerConnectionVM>();
            SpanEntries = new SpanEntries(_selectedStiffeners);
            if (_eventAggregator != null)
            {
                _selectionChangedToken = _eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
                _workspaceChangedToken = _eventAggregator.Subscribe<WorkspaceChanged>(WorkspaceChanged);
                _crossSectionChangedToken = _eventAggregator.Subscribe<CrossSectionChanged>(CrossSectionChanged);
            }
        }

        private PluginWorkspace Workspace => _workspaceService?.CurrentWorkspace as PluginWorkspace;

        /// <summary>The stiffeners selected in the workspace.</summary>
        public List<Stiffener> SelectedStiffeners => _selectedStiffeners;

        /// <summary>
        /// Whether the selection lies in a cross-section part that uses the second generation of connections on its
        /// longitudinal stiffeners (whose connections carry no penetrated-object data).
        /// </summary>
        public bool IsOnCrossSection_Gen2 => _selectedStiffeners.FirstOrDefault()?.ParentPart is ICrossSectionPart part && part.UseGen2ConnectionsOnLongitudinalStiffeners;

        public Stiffener GetSelectedStiffener() => _selectedStiffeners.FirstOrDefault();

        /// <summary>
        /// The selected stiffeners and the cross-section copies of each, so an edit of a global model stiffener reaches
        /// the copies too.
        /// </summary>
        public IEnumerable<Stiffener> GetAllSelectedStiffeners(List<Stiffener> selectedStiffeners)
        {
            return selectedStiffeners.Concat(selectedStiffeners.SelectMany(s => s.GetCorrespondingCrossSectionStiffenersIfExisting())).Distinct().ToList();
        }

        public void SelectionChanged(SelectionChanged selMessage)
        {
            if (Workspace == null)
                return;
            var selected = Workspace.SelectionContext.SelectedObjects.OfType<Stiffener>().ToList();
            if (selected.Count == _selectedStiffeners.Count && selected.All(_selectedStiffeners.Contains))
                return;
            _selectedStiffeners = selected;
            UpdateSpansAndConnections();
            RaisePropertyChange();
        }

        public void WorkspaceChanged(WorkspaceChanged message)
        {
            if (message.Action == WorkspaceChangeAction.New ||
                _selectedStiffeners.Any(s => s.ParentPart == null || (message.ItemsRemoved?.Contains(s) ?? false)))
            {
                _selectedStiffeners = new List<Stiffener>();
                UpdateSpansAndConnections();
                RaisePropertyChange();
            }
            else if (message.SenderDetails is StiffenerConnectionVM_WorkspaceChangedDetails details && details.ShouldUpdateConnections)
            {
                UpdateSpansAndConnections();
            }
        }

        /// <summary>A connection entry of a cross section that asks for it has the entries built anew.</summary>
        public void CrossSectionChanged(CrossSectionChanged message)
        {
            if (message.SenderDetails is StiffenerConnectionVM_WorkspaceChangedDetails details && details.ShouldUpdateConnections)
                UpdateSpansAndConnections();
        }

        /// <summary>Builds the span and connection entries of the selection anew.</summary>
        public void UpdateSpansAndConnections()
        {
            SpanEntries = new SpanEntries(_selectedStiffeners);
            Spans.Clear();
            Connections.Clear();
            var first = _selectedStiffeners.FirstOrDefault();
            if (first?.Spans != null)
            {
                int index = 1;
                foreach (var span in first.Spans)
                    Spans.Add(new StiffenerSpanVM(span, index++));
            }
            if (first != null)
            {
                foreach (var connection in first.StiffenerConnectionConcepts.Where(c => !c.IsHidden))
                    Connections.Add(new StiffenerConnectionVM(connection) { ParentVM = this });
            }
            RaisePropertyChanged(nameof(SpanEntries));
            RaisePropertyChanged(nameof(ConnectionPreviews));
        }

        /// <summary>
        /// Measures the position of the stiffener of <paramref name="model"/> from the node picked in its dialog: its start
        /// in the bulkhead direction and its end in the stiffener direction, as a stiffener added at a node.
        /// </summary>
        public void UpdatePosition(EditStiffenerPositionViewModel model)
        {
            if (model.SelectedNode == null || !(model.Stiffener?.Path is PathPositions path) || path.StartPosition == null)
                return;
            using (var scope = model.Stiffener.ParentPart.BeginUndoScope())
            {
                SetReferenceNode(path.StartPosition, StructureReferenceType.DistanceFromUVNodeBulkheadDirection, model.SelectedNode);
                SetReferenceNode(path.EndPosition, StructureReferenceType.DistanceFromUVNodeStiffenerDirection, model.SelectedNode);
                scope.Complete();
            }
            PublishModelModified();
        }

        private static void SetReferenceNode(GALDALOR.Commons.StructuralModel.Position position, StructureReferenceType type, GALDALOR.Commons.SurfaceConcepts.UVNode node)
        {
            position.StructureReference.ReferenceSurface = (GALDALOR.Commons.SurfaceConcepts.SurfaceConceptBase)null;
            position.StructureReference.PanelObjectName = null;
            position.StructureReference.ReferenceType = type;
            position.StructureReference.ReferenceNode = node;
        }

        /// <summary>Calculates the rule values of the entry of <paramref name="span"/> again.</summary>
        public void UpdateEffectiveSpans(StiffenerSpan span)
        {
            Spans.FirstOrDefault(s => s.Span == span)?.UpdateSpansAsync();
        }

        /// <summary>Tells the view that the spans (and with them the PSM positions they show) changed.</summary>
        public void RaiseDescriptionPSMPositionsChanged()
        {
            RaisePropertyChanged(nameof(Spans));
        }

        public void PublishModelModified()
        {
            PublishModelModified(_eventAggregator, _selectedStiffeners.FirstOrDefault()?.GetAncestor<ICrossSectionPart>(), Workspace);
        }

        /// <summary>A change in a cross-section part is told as a change of that part, any other as a change of the model.</summary>
        public static void PublishModelModified(IEventAggregator eventAggregator, ICrossSectionPart crossSectionPart, PluginWorkspace pluginWorkspace)
        {
            if (crossSectionPart != null)
                eventAggregator?.Publish(new CrossSectionChanged(CrossSectionChangeAction.PartChanged, CrossSectionChangeMode.Property, crossSectionPart));
            else
                eventAggregator?.Publish(new WorkspaceChanged(WorkspaceChangeAction.Modified, pluginWorkspace) { ChangeInfo = ChangeIncidents.GlobalModelModified });
        }

        public void RaisePropertyChange()
        {
            RaisePropertyChanged(string.Empty);
        }

        public void Dispose()
        {
            if (_eventAggregator != null)
            {
                _eventAggregator.Unsubscribe(_selectionChangedToken);
                _eventAggregator.Unsubscribe(_workspaceChangedToken);
                _eventAggregator.Unsubscribe(_crossSectionChangedToken);
            }
            _fatigueDisregardMeanStress?.Dispose();
            _calculateUpperBracketWebHeight?.Dispose();
            _calculateLowerBracketWebHeight?.Dispose();
        }
    }
}
