/*
 * Code-behind for the detailed cut-out view. On load it asks the ribbon commands to initialise
 * their AddDetailedCutOut model, and it routes WPF validation errors to the data context when that
 * implements InputDataValidation.
 */
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

namespace GALDALOR.Obrezo.Scantlings.Plugin.Views
{
    /// <summary>
    /// Interaction logic for AddDetailedCutOutView.xaml
    /// </summary>
    public partial class AddDetailedCutOutView
    {
        public AddDetailedCutOutView()
        {
            InitializeComponent();
            Validation.AddErrorHandler(this, DataValidationWindow_Error);
        }

        private void AddDetailedCutOutView_OnLoaded(object sender, RoutedEventArgs e)
        {
            ScantlingsRibbonViewModel handleRibbonViewModel = DataContext as ScantlingsRibbonViewModel;
            // Init runs on every Loaded event, so showing the view again reinitialises the model.
            if (handleRibbonViewModel.ScantlingsRibbonCommands.AddDetailedCutOut != null)
                handleRibbonViewModel.ScantlingsRibbonCommands.AddDetailedCutOut.Init();
        }

        private void DataValidationWindow_Error(object sender, ValidationErrorEventArgs e)
        {
            if (DataContext != null) 
            {
                // A data context of any other type leaves the error unreported.
                InputDataValidation dataValidation = DataContext as InputDataValidation;
                if (dataValidation != null)
                {
                    dataValidation.DataValidation_Error(sender, e);
                }
            }
        }
    }
}
