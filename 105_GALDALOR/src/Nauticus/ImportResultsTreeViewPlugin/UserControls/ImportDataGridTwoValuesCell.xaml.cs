using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for ImportDataGridTwoValuesCell.xaml
    /// </summary>
    public partial class ImportDataGridTwoValuesCell : UserControl
    {
        /// <summary>
        /// Code-behind for a grid cell control; it only loads the XAML.
        /// </summary>
        public ImportDataGridTwoValuesCell()
        {
            InitializeComponent();
        }
    }
}
