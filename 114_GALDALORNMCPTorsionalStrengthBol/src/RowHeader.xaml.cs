/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.NMCP.TorsionalStrengthBoltConnection
{
    /// <summary>
    /// Interaction logic for RowHeader.xaml
    /// </summary>
    public partial class RowHeader : UserControl
    {

        public RowHeader()
        {
            InitializeComponent();
        }

    }
}
