/*
 * Code-behind for a WPF user control with XAML-defined content, which the constructor loads.
 */
using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry {
    /// <summary>
    /// Interaction logic for SurfaceCombinedConceptView.xaml
    /// </summary>
    public partial class SurfaceCombinedConceptView : UserControl {
        public SurfaceCombinedConceptView() {
            InitializeComponent();
        }
    }
}
