/*
 * Code-behind for a WPF user control whose constructor only loads the control's XAML content
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.NMCP.TorsionalStrengthBoltConnection
{
    /// <summary>
    /// Interaction logic for NotAvailableLabel.xaml
    /// </summary>
    public partial class NotAvailableLabel : UserControl
    {
        public NotAvailableLabel()
        {
            InitializeComponent();
        }
    }
}
