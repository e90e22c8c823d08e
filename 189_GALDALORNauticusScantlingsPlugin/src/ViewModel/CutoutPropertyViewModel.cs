/*
 * Chooses which cutout property view the property grid shows, based on the current selection, and
 * keeps that view refreshed. It creates two views once and reuses them, one for simplified cutouts
 * and one for general cutouts. A selection message reloads the matching view with the selected
 * cutouts and exposes it through VM. A workspace message flagged as a global model change makes
 * both views re-raise their property notifications.
 */
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
	public class CutOutPropertyViewModel : Observable
	{
		private readonly SimplifiedCutoutPropertyView   _simplified;
		private readonly GeneralCutoutPropertyView      _generalCutOut;
		private readonly IWorkspaceService              _workspaceService;

		/// <summary>
		/// Null when no workspace is open or when the current one is not a PluginWorkspace;
		/// SelectionChanged returns early in that case.
		/// </summary>
		private PluginWorkspace Workspace => _workspaceService.CurrentWorkspace as PluginWorkspace;

		public CutOutPropertyViewModel()
		{
			_simplified    = new SimplifiedCutoutPropertyView();
			_generalCutOut = new GeneralCutoutPropertyView();

			var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
			eventAggregator?.Subscribe<SelectionChanged>(SelectionChanged);
			eventAggregator?.Subscribe<WorkspaceChanged>(WorkspaceChanged);

			_workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
		}
		public List<KeyValuePair<EnumDistRef, string>> DistRefList
			=> GALDALOR.Commons.StructuralModel.Helpers.Utilities.EnumDistRefList;


		#region Handle selection change and modified

		public void WorkspaceChanged(WorkspaceChanged message)
		{
			// Other change kinds are ignored; both views are re-raised, whichever one VM currently
			// holds.
			if (message.ChangeInfo == ChangeIncidents.GlobalModelModified)
			{
				_simplified.RaisePropertyChange();
				_generalCutOut.RaisePropertyChange();
			}

		}

		public void SelectionChanged(SelectionChanged selMessage)
		{
			if (Workspace == null) 
				return;

			// check if simplified


			var simplifiedCutouts = Workspace.SelectionContext.SelectedObjects.OfType<SimplifiedCutout>().ToList();

			if (simplifiedCutouts.Any())
			{
				_simplified.Refresh(simplifiedCutouts);
				VM=_simplified;
				RaisePropertyChanged(nameof(VM));
			}

			// Runs after the simplified check, so a selection holding both kinds leaves VM on the
			// general view; if neither kind is selected, VM keeps whatever it held before.
			var generalCutout = Workspace.SelectionContext.SelectedObjects.OfType<GeneralCutOut>().ToList();
			if (generalCutout.Any())
			{
				_generalCutOut.Refresh(generalCutout);
				VM=_generalCutOut;
				RaisePropertyChanged(nameof(VM));
			}


		}


		#endregion
		/// <summary>
		/// Null until the first selection that contains a cutout of either kind.
		/// </summary>
		public Observable VM { get; private set; }
	}
}
