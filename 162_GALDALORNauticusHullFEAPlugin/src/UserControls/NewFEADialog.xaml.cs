using System.Windows;
using GALDALOR.Nauticus.Hull.FEAPlugin.ViewModels;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.UserControls
{
    /// <summary>
    /// The new FE analysis dialog: the analysis name and its type of model; OK is enabled for a valid name.
    /// </summary>
    public partial class NewFEADialog : Window
    {
        public NewFEADialog(CreateFEAViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
