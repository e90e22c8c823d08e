/*
 * Attaches browser extenders to model and analysis concept types: when MEF creates this export,
 * the constructor passes each concept type, extender view-model type and view type to the browser
 * view factory. A static flag makes the registrations run only once, even if the container builds
 * the export again. GetExtensionContainer returns no container.
 */
using GALDALOR.HydroD.Analysis;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Workbench.UI.Views;
using System.ComponentModel.Composition;

namespace GALDALOR.HydroD.UI.Extenders
{
	[Export(typeof(IExtension))]
	public class Extension : IExtension
	{
		/// <summary>
		/// Shared by all instances and set only after every registration has run, so any later
		/// constructor call returns before touching the factory.
		/// </summary>
		private static bool isInitialized;

		[ImportingConstructor]
		public Extension([Import] IBrowserViewFactory browserViewFactory, [Import]IPresentationWorkspaceService presentationWorkspaceService)
		{
			if (isInitialized)
			{
				return;
			}

			// Each call pairs a concept type with the view-model extender that wraps it and the
			// view that shows it; the extenders here all take a ConceptViewModel and an
			// ILocalizationService in their constructors.
			browserViewFactory.RegisterConceptViewModelExtender(typeof(LoadingCondition), typeof(LoadingConditionConceptViewModelExtender), typeof(LoadingConditionConceptViewModelExtenderView));
			browserViewFactory.RegisterConceptViewModelExtender(typeof(StabilityRuleCheck), typeof(StabilityRuleCheckConceptViewModelExtender), typeof(StabilityRuleCheckConceptViewModelExtenderView));
			browserViewFactory.RegisterConceptViewModelExtender(typeof(ElementModel), typeof(ElementModelConceptViewModelExtender), typeof(ElementModelConceptViewModelExtenderView));
            browserViewFactory.RegisterConceptViewModelExtender(typeof(WasimSetupAnalysis), typeof(WasimSetupAnalysisConceptViewModelExtender), typeof(WasimSetupAnalysisConceptViewModelExtenderView));

			browserViewFactory.RegisterConceptViewModelExtender(typeof(SectionModel), typeof(SectionModelConceptViewModelExtender), typeof(SectionModelConceptViewModelExtenderView));
			// The heeling force angles extender marks an analysis whose heeling force angles do not cover its GZ curve.
			browserViewFactory.RegisterConceptViewModelExtender(typeof(StabilityAnalysis), typeof(HeelingForceAnglesConceptViewModelExtender), typeof(HeelingForceAnglesConceptViewModelExtenderView));
			// One extender pair can serve several concept types; MaximumKgAnalysis reuses the same
			// heeling force angles pair as StabilityAnalysis.
			browserViewFactory.RegisterConceptViewModelExtender(typeof(MaximumKgAnalysis), typeof(HeelingForceAnglesConceptViewModelExtender), typeof(HeelingForceAnglesConceptViewModelExtenderView));


			// All these folder-like concepts share one visibility extender and view.
			browserViewFactory.RegisterConceptViewModelExtender(typeof(HydroModelsFolder), typeof(FolderConceptVisibilityExtender), typeof(FolderConceptVisibilityExtenderView));
			browserViewFactory.RegisterConceptViewModelExtender(typeof(ModelsFolder), typeof(FolderConceptVisibilityExtender), typeof(FolderConceptVisibilityExtenderView));
			browserViewFactory.RegisterConceptViewModelExtender(typeof(LoadingConditions), typeof(FolderConceptVisibilityExtender), typeof(FolderConceptVisibilityExtenderView));
			browserViewFactory.RegisterConceptViewModelExtender(typeof(Rudders), typeof(FolderConceptVisibilityExtender), typeof(FolderConceptVisibilityExtenderView));
			browserViewFactory.RegisterConceptViewModelExtender(typeof(DamageCases), typeof(FolderConceptVisibilityExtender), typeof(FolderConceptVisibilityExtenderView));
			browserViewFactory.RegisterConceptViewModelExtender(typeof(HeelingForceModel), typeof(FolderConceptVisibilityExtender), typeof(FolderConceptVisibilityExtenderView));
			browserViewFactory.RegisterConceptViewModelExtender(typeof(AnalysesFolder), typeof(FolderConceptVisibilityExtender), typeof(FolderConceptVisibilityExtenderView));

			// The workspace root has its own visibility extender, separate from the folder one.
			browserViewFactory.RegisterConceptViewModelExtender(typeof(Workspace), typeof(WorkspaceConceptVisibilityExtender), typeof(WorkspaceConceptVisibilityExtenderView));

			isInitialized = true;
		}

		public IExtensionContainer GetExtensionContainer()
		{
			return null;
		}
	}
}
