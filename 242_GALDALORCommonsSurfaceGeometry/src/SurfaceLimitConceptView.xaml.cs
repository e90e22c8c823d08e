/*
 * Code-behind for a WPF user control whose whole content comes from the XAML that the constructor
 * loads.
 */
using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry {
    /// <summary>
    /// Interaction logic for SurfaceLimitConceptView.xaml
    /// </summary>
    public partial class SurfaceLimitConceptView : UserControl {
        public SurfaceLimitConceptView() {
            InitializeComponent();
        }
    }
}
