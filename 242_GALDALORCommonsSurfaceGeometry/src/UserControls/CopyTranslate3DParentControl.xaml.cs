/*
 * Code-behind for a user control that does nothing beyond loading its XAML layout in the
 * constructor.
 */
using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry.UserControls
{
    /// <summary>
    /// Interaction logic for CopyTranslate3DParentControl.xaml
    /// </summary>
    public partial class CopyTranslate3DParentControl : UserControl
    {
        public CopyTranslate3DParentControl()
        {
            InitializeComponent();
        }
    }
}
