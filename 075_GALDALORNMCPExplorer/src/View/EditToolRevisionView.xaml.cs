using System.Windows;
using GALDALOR.NMCP.Explorer.ViewModel;

namespace GALDALOR.NMCP.Explorer.View
{
    /// <summary>
    /// The tool revision dialog (check in and revision comments).
    /// </summary>
    public partial class EditToolRevisionView : Window
    {
        public EditToolRevisionView()
        {
            InitializeComponent();
            DataContext = new EditToolRevisionViewModel();
        }

        private void OkClick(object sender, RoutedEventArgs e) => DialogResult = true;
    }
}
