/*
 * Code-behind for a WPF user control; the constructor only loads the XAML that defines it.
 */
using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry {
    /// <summary>
    /// Interaction logic for ProjectionPointConceptView.xaml
    /// </summary>
    public partial class ProjectionPointConceptView : UserControl {
        public ProjectionPointConceptView() {
            InitializeComponent();
        }
    }
}
