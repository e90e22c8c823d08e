using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry {
    /// <summary>
    /// Interaction logic for PointConceptView.xaml
    /// </summary>
    public partial class PointConceptView : UserControl {
        /// <summary>
        /// Loads the XAML markup so that its named elements are created.
        /// </summary>
        public PointConceptView() {
            InitializeComponent();
        }
    }
}
