/*
 * Shows the given view model in a property grid. A SurfaceConceptBasePropertiesViewModel also gets
 * a reference back to this control, an active filter built for it, and auto-expanding leaf
 * properties; any other object is shown without a filter. RefreshPropertyGrid clears the grid and
 * then assigns the same stored object again.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry.UserControls
{
    /// <summary>
    /// Interaction logic for SurfaceConceptBaseProperties.xaml
    /// </summary>
    public partial class SurfaceConceptBaseProperties : UserControl, IUserControl
    {
        /// <summary>
        /// Kept so RefreshPropertyGrid can put the same object back.
        /// </summary>
        private object _vm;
        public SurfaceConceptBaseProperties(object viewModel)
        {
            this.InitializeComponent();
            _vm = viewModel;
            propGrid.DataObject = _vm;
            var vm = viewModel as SurfaceConceptBasePropertiesViewModel;
            if (vm is not null)
            {
                vm.View = this;
                propGrid.DataFilter = new UserControls.SurfaceConceptBasePropertiesFilter() { ViewModel = vm };
                propGrid.PropertyExpandability =ActiproSoftware.Windows.Controls.Grids.PropertyData.PropertyExpandability.AutoExpandWhenLeaf;
                propGrid.IsFilterActive = true;
            }
        }

        /// <summary>
        /// Needed to solve propgrid refresh issue.
        /// </summary>
        public void RefreshPropertyGrid()
        {
            propGrid.DataObject = null;
            propGrid.DataObject = _vm;
        }

        object IUserControl.Tag => this.Tag;
    }
}
