/*
 * Shows a property grid for a new VertCorrTransBulkheadPropertiesView, ordered by the shared
 * SortComparer instance.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using System.Windows.Controls;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for VertCorrTransversalBulkheadUserControl.xaml
    /// </summary>
    public partial class VertCorrTransBulkheadProperties : UserControl, IUserControl
    {
        public VertCorrTransBulkheadProperties()
        {
            InitializeComponent();
            // Each control instance gets its own new object rather than sharing one.
            propGrid.SelectedObject = new VertCorrTransBulkheadPropertiesView();
            propGrid.SortComparer = SortComparer.Instance;
        }
        object IUserControl.Tag => this.Tag;

    }
}
