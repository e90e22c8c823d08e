/*
 * Code-behind for a WPF user control; the constructor only loads the control's XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace GALDALOR.NMCP.CrankShaftFatigue.Win
{
    /// <summary>
    /// Interaction logic for DetailedResultsView.xaml
    /// </summary>
    public partial class DetailedResultsView : UserControl
    {
        public DetailedResultsView()
        {
            InitializeComponent();
        }
    }
}
