/*
 * Ribbon control bound to the scantlings ribbon view model, exposing its Tag through the
 * IUserControl interface.
 */
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    public partial class Ribbon : UserControl, IUserControl
    {
        public Ribbon(ScantlingsRibbonViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
        object IUserControl.Tag => Tag;
    }
}
