/*
 * Code-behind for the corrosion addition control; it only loads the XAML-defined layout and holds
 * no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Hull.ProfileWindows.UserControls
{
    /// <summary>
    /// Interaction logic for CorrosionAdditionControl.xaml
    /// </summary>
    public partial class CorrosionAdditionControl : UserControl
    {
        public CorrosionAdditionControl()
        {
            InitializeComponent();
        }
    }
}
