/*
 * Code-behind for the cut-out input view. Its toggles for placing a cut-out from a node, from a
 * stiffener or centered each hand off to the ribbon commands of a ScantlingsRibbonViewModel data
 * context, and validation errors from bound controls are passed on to the data context. Every
 * toggle first calls ResetAddModeIn2D, so only the newly chosen 2D pick mode stays active.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;
namespace GALDALOR.Obrezo.Scantlings.Plugin.Views
{
    /// <summary>
    /// Interaction logic for AddCutOutView.xaml
    /// </summary>
    public partial class AddCutOutView
    {
        public AddCutOutView()
        {
            InitializeComponent();
            // Validation.Error raised by bound controls inside this view bubbles up to this
            // handler.
            Validation.AddErrorHandler(this, DataValidationWindow_Error);
        }

        private void FromNodeButton_OnChecked(object sender, RoutedEventArgs e)
        {
            (DataContext as ScantlingsRibbonViewModel)?.ScantlingsRibbonCommands.ResetAddModeIn2D();
            (DataContext as ScantlingsRibbonViewModel)?.ScantlingsRibbonCommands.ChooseNode();
        }

        private void FromStiffenerButton_OnChecked(object sender, RoutedEventArgs e)
        {
            (DataContext as ScantlingsRibbonViewModel)?.ScantlingsRibbonCommands.ResetAddModeIn2D();
            (DataContext as ScantlingsRibbonViewModel)?.ScantlingsRibbonCommands.ChooseStiffener();
        }
        
        private void Centered_OnChecked(object sender, RoutedEventArgs e)
        {
            (DataContext as ScantlingsRibbonViewModel)?.ScantlingsRibbonCommands.ResetAddModeIn2D();
        }

        private void AddCutOutView_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Centered is also checked when DataContext is not a ScantlingsRibbonViewModel,
            // because the null-conditional chain then yields null.
            if ((DataContext as ScantlingsRibbonViewModel)?.ScantlingsRibbonCommands.AddCutOut.Panel == null)
                Centered.IsChecked = true;
        }

        private void DataValidationWindow_Error(object sender, ValidationErrorEventArgs e)
        {
            if(DataContext != null)
            {
                GALDALOR.Commons.Plugin.Model.InputDataValidation dataValidation = DataContext as GALDALOR.Commons.Plugin.Model.InputDataValidation;
                if (dataValidation != null)
                {
                    dataValidation.DataValidation_Error(sender, e);
                }
            }
        }
    }
}
