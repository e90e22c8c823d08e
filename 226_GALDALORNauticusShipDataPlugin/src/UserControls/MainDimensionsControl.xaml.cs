/*
 * Builds the control's XAML content, exposes it through the plugin IUserControl interface and
 * binds it to its own view model.
 */
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for MainDimensionsControl.xaml
    /// </summary>
    public partial class MainDimensionsControl : UserControl, IUserControl
    {
        public MainDimensionsControl()
        {
            InitializeComponent();
            // Each control instance gets its own new view model, so XAML bindings never share
            // state between instances.
            this.DataContext = new MainDimensionsViewModel();
        }
    }
}
