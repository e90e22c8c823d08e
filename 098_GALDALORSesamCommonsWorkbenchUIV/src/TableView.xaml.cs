using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    /// <summary>
    /// Interaction logic for TableView.xaml
    /// </summary>
    public partial class TableView : UserControl
    {
        /// <summary>
        /// Holds only the local data grid; its content is bound to TableViewModel.
        /// </summary>
        public TableView()
        {
            InitializeComponent();
        }
    }
}
