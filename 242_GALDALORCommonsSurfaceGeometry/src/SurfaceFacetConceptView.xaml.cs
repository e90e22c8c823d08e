/*
 * Code-behind for a WPF user control; the constructor loads its XAML and adds nothing else.
 */
using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry {
    /// <summary>
    /// Interaction logic for SurfaceFacetConceptView.xaml
    /// </summary>
    public partial class SurfaceFacetConceptView : UserControl {
        public SurfaceFacetConceptView() {
            InitializeComponent();
        }
    }
}
