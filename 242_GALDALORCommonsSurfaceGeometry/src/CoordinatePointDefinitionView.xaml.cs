/*
 * Code-behind for a WPF user control; its layout lives in XAML and the constructor only loads it.
 */
using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry {
    /// <summary>
    /// Interaction logic for CoordinatePointDefinitionView.xaml
    /// </summary>
    public partial class CoordinatePointDefinitionView : UserControl {
        public CoordinatePointDefinitionView() {
            InitializeComponent();
        }
    }
}
