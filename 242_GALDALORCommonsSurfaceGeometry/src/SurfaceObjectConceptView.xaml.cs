/*
 * Code-behind for a WPF user control; its constructor loads the XAML that defines everything
 * shown.
 */
using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry {
    /// <summary>
    /// Interaction logic for SurfaceObjectConceptView.xaml
    /// </summary>
    public partial class SurfaceObjectConceptView : UserControl {
        public SurfaceObjectConceptView() {
            InitializeComponent();
        }
    }
}
