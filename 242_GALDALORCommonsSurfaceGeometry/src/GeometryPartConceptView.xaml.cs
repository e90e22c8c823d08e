/*
 * Code-behind for a WPF user control; its XAML defines the content and the constructor loads it.
 */
using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry {
    /// <summary>
    /// Interaction logic for GeometryPartConceptView.xaml
    /// </summary>
    public partial class GeometryPartConceptView : UserControl {
        public GeometryPartConceptView() {
            InitializeComponent();
        }
    }
}
