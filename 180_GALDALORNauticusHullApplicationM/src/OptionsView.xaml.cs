/*
 * Code-behind for the options view; it only loads the XAML layout.
 */
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu {
    public partial class OptionsView : UserControl {
        public OptionsView() {
            InitializeComponent();
        }
    }
}
