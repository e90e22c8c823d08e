/*
 * Plugin user control for cut-out properties that creates its own CutOutPropertyViewModel as data
 * context and exposes its WPF Tag through the plugin interface.
 */
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// Interaction logic for CutOutDataView.xaml
    /// </summary>
    public partial class CutOutDataView : IUserControl
    {
        object IUserControl.Tag => Tag;

        public CutOutDataView()
        {
            InitializeComponent();
            DataContext = new CutOutPropertyViewModel();
        }
    }

}
