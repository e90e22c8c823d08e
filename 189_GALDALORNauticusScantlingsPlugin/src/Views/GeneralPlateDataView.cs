/*
 * A user control for general plate data, bound to the shared current
 * GeneralPlateRuleStatusLayoutProperty, that shows the base Tag through the plugin IUserControl
 * interface.
 */
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views {
    /// <summary>
    /// Interaction logic for GeneralPlateDataView.xaml
    /// </summary>
    public sealed partial class GeneralPlateDataView : UserControl, GALDALOR.Commons.Plugin.Interfaces.IUserControl {
        object GALDALOR.Commons.Plugin.Interfaces.IUserControl.Tag => base.Tag;
        public GeneralPlateDataView() {
            this.InitializeComponent();
            // Reads the static Current once at construction, so a later change to Current does not
            // rebind this view.
            base.DataContext = ViewModel.GeneralPlateRuleStatusLayoutProperty.Current;
        }       
    }
}
