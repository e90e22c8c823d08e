/*
 * Code-behind for the illustration control, which only loads its XAML layout.
 */
using System.Windows.Controls;

namespace GALDALOR.Nauticus.FrameTable.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for CoordinateGridIllustration.xaml
    /// </summary>
    public partial class CoordinateGridIllustration : UserControl
    {
        public CoordinateGridIllustration()
        {
            InitializeComponent();
        }
    }
}
