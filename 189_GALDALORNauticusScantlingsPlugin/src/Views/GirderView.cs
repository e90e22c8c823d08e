    /*
     * A user control for girder input, bound to a GirderViewModel given to its constructor. Two
     * child controls are bound to separate path view models for global coordinates and for two
     * points. Load and unload are passed on to the view model.
     */
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

    namespace GALDALOR.Nauticus.Scantlings.Plugin.Views {
    /// <summary>
    /// Interaction logic for GirderView.xaml
    /// </summary>
    public partial class GirderView  : UserControl
    {
        /// <summary>
        /// Re-reads DataContext on each use, so it is null if the DataContext has been replaced by
        /// anything that is not a GirderViewModel.
        /// </summary>
        GirderViewModel _girderViewModel => DataContext as GirderViewModel;
        public GirderView(GirderViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            // A Material of -1 is replaced by the first key in MaterialList before the bindings
            // show it.
            if(viewModel.Material == -1)
            {
                viewModel.Material = viewModel.MaterialList.FirstOrDefault().Key;
            }

            GlobalCoordinateControl.DataContext = viewModel.AddGirderPathWithGlobalCoordinate_ViewModel;
            TwoPointsControl.DataContext = viewModel.AddGirderPathTwoPoints_ViewModel;         
        }
        private void GirderView_OnLoaded(object sender, RoutedEventArgs e)
        {
            _girderViewModel.OnLoaded();
            // Marked handled so the Loaded event is not processed further up the tree.
            e.Handled = true;
        }

        private void GirderView_OnUnloaded(object sender, RoutedEventArgs e)
        {
            _girderViewModel.OnUnloaded();
        }
    }
}
