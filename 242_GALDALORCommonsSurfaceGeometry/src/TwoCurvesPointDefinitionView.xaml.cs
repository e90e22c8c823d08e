/*
 * Code-behind for a WPF user control; all content is declared in XAML, which the constructor
 * loads.
 */
using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry {
    /// <summary>
    /// Interaction logic for TwoCurvesPointDefinitionView.xaml
    /// </summary>
    public partial class TwoCurvesPointDefinitionView : UserControl {
        public TwoCurvesPointDefinitionView() {
            InitializeComponent();
        }
    }
}
