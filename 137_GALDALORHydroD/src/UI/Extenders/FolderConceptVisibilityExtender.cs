using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Workbench.UI.Views;

namespace GALDALOR.HydroD.UI.Extenders
{
	/// <summary>
	/// Shows or hides, in the active view, every renderable concept under a folder at once. The
	/// folder counts as visible while any of them is shown.
	/// </summary>
	public class FolderConceptVisibilityExtender : ConceptViewModelExtender
	{
		public FolderConceptVisibilityExtender(ConceptViewModel owner, ILocalizationService localizationService) : base(owner, localizationService)
		{
		}

		public bool HasActiveView
		{
			get { return ViewSetting != null; }
		}

		public bool IsVisible
		{
			get { return ViewSetting != null && RenderableConcepts.Any(ViewSetting.IsConceptVisible); }
			set
			{
				if (ViewSetting != null)
				{
					ViewSetting.SetVisibility(RenderableConcepts, value);
					RaisePropertyChanged(() => IsVisible);
				}
			}
		}

		private IEnumerable<Concept> RenderableConcepts
		{
			get { return Concept.FindAll(c => c is IRenderable); }
		}

		private ViewSetting ViewSetting
		{
			get { return Owner.BrowserViewModel == null ? null : Owner.BrowserViewModel.ViewSettings; }
		}

		public override void HandleActiveConceptChanged()
		{
			RaisePropertyChanged(() => HasActiveView);
			RaisePropertyChanged(() => IsVisible);
		}
	}

	/// <summary>
	/// The same visibility switch over the whole workspace.
	/// </summary>
	public class WorkspaceConceptVisibilityExtender : FolderConceptVisibilityExtender
	{
		public WorkspaceConceptVisibilityExtender(ConceptViewModel owner, ILocalizationService localizationService) : base(owner, localizationService)
		{
		}
	}
}
