/*
 * Code-behind that hands the view's 3D control to its view model, and a view model that forwards
 * redraw requests to that control. The link is made when the DataContext changes, so until then
 * the view model has no control and Invalidate does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.One.Graphics.Desktop.C3DC;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;
using IExceptionService = OBBEBEX.Sigma.ApplicationCore.IExceptionService;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Visualization.C3DC
{
    public partial class IxrivexVisualizationView
    {
        public IxrivexVisualizationView()
        {
            InitializeComponent();
            // Subscribed before any DataContext arrives, so the control is passed to whichever
            // view model is set later.
            DataContextChanged += Visualization3DViewDataContextChanged;
            VisualizationControl1.PreviewMouseDown += Viewport3DMouseDown;
            VisualizationControl1.Loaded += ViewportLoaded;
        }

        private void ViewportLoaded(object sender, RoutedEventArgs e)
        {
        }

        private void Viewport3DMouseDown(object sender, MouseButtonEventArgs e)
        {
            // When clicking e.g. on a report, we want keyboard input to still work
            Focus();
        }

        private void Visualization3DViewDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A DataContext of any other type makes this cast throw; a null one, as when the
            // context is cleared, is skipped and the previous view model keeps its control.
            var vm = (IxrivexVisualizationViewModel)DataContext;
            if (vm != null)
            {
                vm.VisualizationControl = VisualizationControl1;
            }
        }
    }

    public class IxrivexVisualizationViewModel : OneGraphicsVisualizationViewModel
    {
        public IxrivexVisualizationViewModel(
            ILocalizationService localizationService,
            IViewManager viewManager,
            IEventAggregator eventAggregator,
            IWorkspaceService workspaceService,
            ISaveFileDialogService saveFileDialogService,
            IScriptingEnvironment scriptingEnvironment,
            IDispatcherService dispatcherService,
            IPreferencesService preferencesService,
            IApplicationConstants applicationConstants,
            IExceptionService exceptionService)
            : base(localizationService, viewManager, eventAggregator, workspaceService, saveFileDialogService,
                scriptingEnvironment, dispatcherService, preferencesService, applicationConstants, exceptionService)
        {
        }

        /// <summary>
        /// The null check covers the time before the view has assigned the control.
        /// </summary>
        protected override void Invalidate()
        {
            VisualizationControl?.Invalidate();
        }
    }
}
