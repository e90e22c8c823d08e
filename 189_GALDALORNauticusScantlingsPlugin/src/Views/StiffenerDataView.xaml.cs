/*
 * Tabbed stiffener data view that places a caller-supplied properties view in its property tab and
 * creates its own StiffenerDataViewModel as data context. IUserControl.Tag forwards to the
 * control's Tag.
 */
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// Interaction logic for StiffenerDataView.xaml
    /// </summary>
    public partial class StiffenerDataView : UserControl, IUserControl
    {
        public StiffenerDataView(UserControl stiffenerPropertiesView)
        {
            InitializeComponent();

            StiffenerPropertyTab.Content = stiffenerPropertiesView;
            DataContext = new StiffenerDataViewModel();
        }

        object IUserControl.Tag => Tag;
    }
}
