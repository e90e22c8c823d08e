/*
 * Dialog window whose constructor only loads its XAML markup through InitializeComponent.
 */
using System.Windows;

namespace GALDALOR.Nauticus.FrameTable.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for FrameConverterDialog.xaml
    /// </summary>
    public partial class FrameConverterDialog : Window
    {
        public FrameConverterDialog()
        {
            InitializeComponent();
        }
    }
}
