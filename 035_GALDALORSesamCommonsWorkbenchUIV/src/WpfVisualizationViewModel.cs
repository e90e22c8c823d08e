/*
 * A view model that adds no behaviour of its own: everything comes from
 * OneGraphicsVisualizationViewModel, and WpfVisualizationView assigns its VisualizationControl
 * once it becomes the data context.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;
using GALDALOR.Sesam.Commons.Workbench.UI.Visualization.Common;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Visualization.Wpf
{
    public class WpfVisualizationViewModel : OneGraphicsVisualizationViewModel
    {
        /// <summary>
        /// Every service is passed to the base constructor unchanged and in the same order, so this
        /// parameter list must follow the base constructor's signature.
        /// </summary>
        public WpfVisualizationViewModel(ILocalizationService localizationService, IViewManager viewManager,
            IEventAggregator eventAggregator, IWorkspaceService workspaceService,
            ISaveFileDialogService saveFileDialogService, IScriptingEnvironment scriptingEnvironment,
            IDispatcherService dispatcherService, IPreferencesService preferencesService,
            IApplicationConstants applicationConstants, IExceptionService exceptionService)
            : base(localizationService, viewManager, eventAggregator, workspaceService, saveFileDialogService, 
                scriptingEnvironment, dispatcherService, preferencesService, applicationConstants, exceptionService)
        {
        }
    }
}
