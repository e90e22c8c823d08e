/*
 * Code-behind for a user control whose only logic is loading its XAML layout through
 * InitializeComponent in the constructor.
 */
using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry.UserControls
{
    /// <summary>
    /// Interaction logic for CopyTranslate3DPanelsInDifferentPlanes.xaml
    /// </summary>
    public partial class CopyTranslate3DPanelsInDifferentPlanes : UserControl
    {
        public CopyTranslate3DPanelsInDifferentPlanes()
        {
            InitializeComponent();
        }
    }
}
