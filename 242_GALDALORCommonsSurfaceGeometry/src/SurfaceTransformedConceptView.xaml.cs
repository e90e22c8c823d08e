/*
 * Code-behind for a WPF user control with no logic of its own; the constructor only loads its
 * XAML.
 */
using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry {
    /// <summary>
    /// Interaction logic for SurfaceTransformedConceptView.xaml
    /// </summary>
    public partial class SurfaceTransformedConceptView : UserControl {
        public SurfaceTransformedConceptView() {
            InitializeComponent();
        }
    }
}
