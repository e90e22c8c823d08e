using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for GenericParentViewControl.xaml.
    /// This control holds a set of view model and view pairings. When a new selection is made, the first
    /// view model matching the current selection context becomes the DataContext, and its view is shown
    /// through a DataTemplate resource keyed on the view model type.
    /// </summary>
    public partial class GenericParentViewControl : UserControl, IUserControl
    {
        object IUserControl.Tag => Tag;

        public object ViewModel
        {
            get;
            set;
        }

        private readonly IWorkspaceService workspaceService;
        private PluginWorkspace workspace => workspaceService?.CurrentWorkspace as PluginWorkspace;

        private SelectionContext selectionContext => workspace?.SelectionContext;

        private readonly List<ParentControlSubItemViewModelBase> viewModels = new List<ParentControlSubItemViewModelBase>();

        public GenericParentViewControl()
        {
            InitializeComponent();

            // Subscribes once, at construction. If no event aggregator resolves, no selection
            // messages arrive and DataContext is never set here.
            ServiceContainer.Current.Resolve<IEventAggregator>()?.Subscribe<SelectionChanged>(SelectionChanged);

            workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        }

        /// <summary>
        /// Adds a view model and its corresponding view as a resource with the view model type as data type and
        /// the corresponding view as user control to create.
        /// </summary>
        /// <param name="userControlType"></param>
        /// <param name="viewModel"></param>
        public void AddViewAndViewModelPairing(System.Type userControlType, ParentControlSubItemViewModelBase viewModel)
        {
            // Setting the DISPATCHER is a workaround for cross-dispatcher binding for CollectionViewSource used
            // for grouping (constructed in a different thread than what owns the UI).
            viewModel.Dispatcher = Dispatcher;

            // A DataTemplateKey on the view model type lets WPF pick this view implicitly when
            // that view model is the DataContext. Adding a second pairing for the same view model
            // type throws, because the resource key already exists.
            Resources.Add(new DataTemplateKey(viewModel.GetType()), new DataTemplate
            {
                DataType = viewModel.GetType(),
                VisualTree = new FrameworkElementFactory(userControlType)
            });
            // The order of addition is the match priority, because SelectionChanged takes the
            // first view model that matches.
            viewModels.Add(viewModel);
        }

        /// <summary>
        /// Set DataContext based on selection context and view model's parameter for match.
        /// </summary>
        /// <param name="selMessage"></param>
        private void SelectionChanged(SelectionChanged selMessage)
        {
            // selectionContext is null when there is no current PluginWorkspace, and it is passed
            // to IsMatchingSelection as it is. When nothing matches, DataContext becomes null and
            // no view is shown.
            var viewModel = viewModels.FirstOrDefault((ParentControlSubItemViewModelBase vm) => vm.IsMatchingSelection(selectionContext));

            if (DataContext != viewModel)
            {
                DataContext = viewModel;
            }
        }
    }
}
