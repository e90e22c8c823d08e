using System.Windows.Controls;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// The add longitudinal stiffeners dialog of the 3D model over the scantlings ribbon's AddStiffeners view model.
    /// </summary>
    public partial class AddLongStiffenersView : UserControl
    {
        public AddLongStiffenersView(ScantlingsRibbonViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            Loaded += (s, e) => viewModel.ScantlingsRibbonCommands.AddStiffeners.OnLoaded();
            Unloaded += (s, e) => viewModel.ScantlingsRibbonCommands.AddStiffeners.OnUnloaded();
        }
    }
}
