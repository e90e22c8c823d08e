/*
 * Shows a GirderPositionsViewModel in the propGrid property grid, inside a control that the plugin
 * framework handles through IUserControl.
 */
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.ViewModel;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.UserControls
{
    public partial class GirderPositionsPropertiesControl : UserControl, IUserControl
    {
        private GirderPositionsViewModel _girderViewModel;
        public GirderPositionsPropertiesControl(object viewModel)
        {
            InitializeComponent();
            _girderViewModel = viewModel as GirderPositionsViewModel;
            // Any other object, including null, leaves the grid with no selected object and the
            // field null.
            if (_girderViewModel == null)
            {
                return;
            }
            propGrid.SelectedObject = _girderViewModel;
        }

        object IUserControl.Tag { get { return this.Tag; } }
    }
}
