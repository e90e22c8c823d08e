/*
 * Code-behind for a WPF user control; its XAML holds the whole content and the constructor loads
 * it.
 */
using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry {
    /// <summary>
    /// Interaction logic for PointReferencePointDefinitionView.xaml
    /// </summary>
    public partial class PointReferencePointDefinitionView : UserControl {
        public PointReferencePointDefinitionView() {
            InitializeComponent();
        }
    }
}
