using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry {
    /// <summary>
    /// Interaction logic for SurfaceConceptView.xaml
    /// </summary>
    public partial class SurfaceConceptView : UserControl {
        /// <summary>
        /// Builds the XAML tree; without it the control shows nothing.
        /// </summary>
        public SurfaceConceptView() {
            InitializeComponent();
        }
    }
}
