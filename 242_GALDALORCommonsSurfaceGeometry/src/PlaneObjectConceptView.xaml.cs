using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry {
    /// <summary>
    /// Interaction logic for PlaneObjectConceptView.xaml
    /// </summary>
    public partial class PlaneObjectConceptView : UserControl {
        /// <summary>
        /// InitializeComponent must run first so the XAML-defined elements exist before they are
        /// used.
        /// </summary>
        public PlaneObjectConceptView() {
            InitializeComponent();
        }
    }
}
