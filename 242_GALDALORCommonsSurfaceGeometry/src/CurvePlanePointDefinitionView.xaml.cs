/*
 * Code-behind for a WPF user control; everything visible comes from its XAML, which the
 * constructor loads.
 */
using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry {
    /// <summary>
    /// Interaction logic for CurvePlanePointDefinitionView.xaml
    /// </summary>
    public partial class CurvePlanePointDefinitionView : UserControl {
        public CurvePlanePointDefinitionView() {
            InitializeComponent();
        }
    }
}
