/*
 * Code-behind for a WPF user control; the constructor loads the XAML that defines all its content.
 */
using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry {
    /// <summary>
    /// Interaction logic for CurvePointDefinitionView.xaml
    /// </summary>
    public partial class CurvePointDefinitionView : UserControl {
        public CurvePointDefinitionView() {
            InitializeComponent();
        }
    }
}
