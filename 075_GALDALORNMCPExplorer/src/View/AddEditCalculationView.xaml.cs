/*
 * Dialog for adding or editing a calculation, driven by an AddEditCalculationViewModel set as its
 * DataContext. The title is copied from the view model once the window loads. OK closes with a
 * true DialogResult only when the view model reports valid properties, and Cancel closes with
 * false.
 */
using GALDALOR.NMCP.Explorer.ViewModel;
using System.Windows;

namespace GALDALOR.NMCP.Explorer.View
{
    /// <summary>
    /// Interaction logic for AddEditCalculationView.xaml
    /// </summary>
    public partial class AddEditCalculationView : Window
    {
        public AddEditCalculationView()
        {
            InitializeComponent();
            this.Loaded += AddEditCalculationView_Loaded;
        }

        /// <summary>
        /// Title is read on Loaded, so a DataContext assigned after construction but before the
        /// window shows still supplies it; later changes to the view model's Title are not picked
        /// up.
        /// </summary>
        private void AddEditCalculationView_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is AddEditCalculationViewModel viewModel)
            {
                Title = viewModel.Title;
            }
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is AddEditCalculationViewModel viewModel)
            {
                // On invalid input the dialog stays open and shows the view model's error text;
                // without a matching view model, OK closes with true and no check.
                if (!viewModel.IsCalculationPropertiesValid)
                {
                    MessageBox.Show(viewModel.ErrorMsg, viewModel.IsNewCalculation ? "Add calculation" : "Edit calculation",
                        MessageBoxButton.OK, MessageBoxImage.Warning);

                    return;
                }
            }

            DialogResult = true;
            Close();
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Unfold and fold change Height by the same 90, so a matched pair returns the window to
        /// its previous height.
        /// </summary>
        private void UnfoldRuleSetting(object sender, RoutedEventArgs e)
        {
            this.Height += 90;
        }

        private void FoldRuleSetting(object sender, RoutedEventArgs e)
        {
            this.Height -= 90;
        }
    }
}
