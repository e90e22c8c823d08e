/*
 * Code-behind for a WPF user control whose content is declared in XAML; the constructor just loads
 * it.
 */
using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry {
    /// <summary>
    /// Interaction logic for CurveAxisPointDefinitionView.xaml
    /// </summary>
    public partial class CurveAxisPointDefinitionView : UserControl {
        public CurveAxisPointDefinitionView() {
            InitializeComponent();
        }
    }
}
