using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry {
    /// <summary>
    /// Interaction logic for NurbsPatchConceptView.xaml
    /// </summary>
    public partial class NurbsPatchConceptView : UserControl {
        /// <summary>
        /// Loads the XAML markup; without this call the control shows nothing.
        /// </summary>
        public NurbsPatchConceptView() {
            InitializeComponent();
        }
    }
}
