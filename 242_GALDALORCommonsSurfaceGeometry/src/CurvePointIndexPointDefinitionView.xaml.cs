/*
 * Code-behind for a WPF user control with no logic of its own; the constructor only loads its XAML
 * markup.
 */
using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry {
    /// <summary>
    /// Interaction logic for CurvePointIndexPointDefinitionView.xaml
    /// </summary>
    public partial class CurvePointIndexPointDefinitionView : UserControl {
        public CurvePointIndexPointDefinitionView() {
            InitializeComponent();
        }
    }
}
