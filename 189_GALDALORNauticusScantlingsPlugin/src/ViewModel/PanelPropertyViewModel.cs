/*
 * Exposes the scantlings panel behind the current single selection as grid properties, following
 * it through event-aggregator messages. The constructor subscribes to selection and workspace
 * messages. SelectionChanged resolves the selected object to a Panel and re-notifies, and a
 * structure change re-notifies too. Opening or closing a workspace ends both subscriptions.
 */
using System;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System.ComponentModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.Scantlings.Plugin.Views;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
	public class PanelPropertyViewModel : ObservableGrid
	{
		private Panel _panel;
		public PanelDataView _view;

		private readonly IEventAggregator _eventAggregator;
		private readonly IWorkspaceService _workspaceService;

		private readonly SubscriptionToken _selChangedToken;
		private readonly SubscriptionToken _workspaceChangedToken;

		public PanelPropertyViewModel()
		{
			// Services come from the global container; if no aggregator resolves, both tokens stay
			// null and no messages arrive.
			_eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
			_workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

			if (_eventAggregator != null)
			{
				_selChangedToken = _eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
				_workspaceChangedToken = _eventAggregator.Subscribe<WorkspaceChanged>(WorkspaceChanged);
			}
		}

		private void WorkspaceChanged(WorkspaceChanged wrkCh)
		{
			// Opening or closing a workspace drops both subscriptions for good. Nothing here
			// subscribes again, so this instance stops following the selection.
			if (wrkCh.Action == WorkspaceChangeAction.Opened || wrkCh.Action == WorkspaceChangeAction.Closed)
			{
				_eventAggregator.Unsubscribe(_selChangedToken);
				_eventAggregator.Unsubscribe(_workspaceChangedToken);
				return;
			}

			if (wrkCh.ChangeInfo == ChangeIncidents.StructureChange)
			{
				RaisePropertyChange();
			}
		}

		private void SelectionChanged(SelectionChanged selMessage)
		{
			var ctx = (_workspaceService.CurrentWorkspace as PluginWorkspace)?.SelectionContext;

			// A missing workspace or context makes the left side null, which is not 1, so that
			// case returns here as well as multi-selection.
			if (ctx?.SelectedObjects.Count != 1) return;

			var obj = ctx.SelectedObjects[0];
			var panel = obj as Panel;
			var surf = obj as GeneralPanel;
			var seg = obj as UVSegment;
			var surface = obj as GeneralPanel3DBase;

			// A segment stands for its parent panel, a general panel for its node surface, and a
			// surface for its scantlings panel. Each step overwrites the previous result.
			if (surf == null && seg != null) surf = seg.ParentPanel;

			if (surf != null) surface = surf.NodeSurface;

			if (surface != null) panel = surface.GetScantlingsPanel();
			
            // When nothing resolves to a panel, the previously shown panel stays.
            if (panel != null)
			{
				_panel = panel;
				RaisePropertyChange();
			}
		}

		/// <summary>
		/// Standard ComponentModel attributes that a property grid reads to group, describe and
		/// label the entry.
		/// </summary>
		[Category("General")]
		[Description("Name")]
		[ReadOnly(false)]
		[DisplayName("Name")]
		public string Name
		{
			get { return _panel != null ? _panel.Name : ""; }
			set
			{
				_panel.Name = value;
				RaisePropertyChanged("Name");
			}
		}

		[Category("Calculations")]
        [Description("Bending efficiency in percent")]
		[ReadOnly(false)]
		[DisplayName("Bending efficiency [%]")]
        public double BendingEfficiency
		{
            // Reads -1 while no panel is selected.
            get { return  _panel != null ? _panel.BendingEfficiency : -1; }
            set
            {
                _panel.BendingEfficiency = value;
                RaisePropertyChanged(() => BendingEfficiency);
            }
		}

		[Category("Calculations")]
        [Description("Shear efficiency in percent")]
		[ReadOnly(false)]
		[DisplayName("Shear efficiency [%]")]
        public double ShearEfficiency
		{
            get { return _panel != null ? _panel.ShearEfficiency : -1; }
			set
			{
				_panel.ShearEfficiency = value;
				RaisePropertyChanged(() => ShearEfficiency);
			}
        }

        public override void RaisePropertyChange()
		{
			RaisePropertyChanged(() => Name);
            RaisePropertyChanged(() => BendingEfficiency);
            RaisePropertyChanged(() => ShearEfficiency);
		}
	
        /// <summary>
        /// True only for the two efficiency property names, and only when a panel is selected and
        /// IsTransverse holds. Any other name, no panel or a non-transverse panel gives false.
        /// </summary>
        internal bool FilterPropertiesForPosition(string valueName)
        {
	        if (_panel == null || !_panel.IsTransverse())
		        return false;

	        if ((valueName == nameof(BendingEfficiency)) || (valueName == nameof(ShearEfficiency)))
	        {
		        return true;
	        }

	        return false;
        }
    }
}
