/*
 * Code-behind for the control that populates girder positions. It only loads the XAML layout and
 * adds no logic of its own.
 */
using System.Windows.Controls;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for PopulateGirderPositionsControl.xaml
    /// </summary>
    public partial class PopulateGirderPositionsControl : UserControl
    {
        public PopulateGirderPositionsControl()
        {
            InitializeComponent();
        }
    }
}
