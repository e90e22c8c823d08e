/*
 * Code-behind for a WPF user control; layout comes from XAML, loaded by the constructor.
 */
using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry {
    /// <summary>
    /// Interaction logic for SurfaceNurbsConceptView.xaml
    /// </summary>
    public partial class SurfaceNurbsConceptView : UserControl {
        public SurfaceNurbsConceptView() {
            InitializeComponent();
        }
    }
}
