/*
 * Code-behind for a WPF user control that only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.UserControls
{
    public partial class DataGridTwoValuesCell : UserControl
    {
        public DataGridTwoValuesCell()
        {
            InitializeComponent();
        }
    }
}
