/*
 * Code-behind for the stiffener orientation control; it only loads the XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views {
    public partial class StiffenerOrientationControl : UserControl
    {
        public StiffenerOrientationControl()
        {
            InitializeComponent();
        }
    }
}
