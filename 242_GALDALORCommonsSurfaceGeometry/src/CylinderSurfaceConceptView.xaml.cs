using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class CylinderSurfaceConceptView : UserControl
    {
        public CylinderSurfaceConceptView()
        {
            // Loads the cylinder surface form layout from its XAML.
            InitializeComponent();
        }
    }
}
