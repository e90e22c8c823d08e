/*
 * Code-behind for the longitudinal stiffener view, driven by the AddStiffeners model of a
 * ScantlingsRibbonViewModel. The constructor sets the data context, defaults the material and
 * gives three child controls their own path sub-view-models. Loaded and Unloaded are forwarded to
 * AddStiffeners, the profile button opens a filtered profile dialog, and validation errors go to
 * the data context when it implements InputDataValidation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Obrezo.Commons.PresentationCore.Utils;
using GALDALOR.Obrezo.Scantlings.Plugin.ViewModel;


namespace GALDALOR.Obrezo.Scantlings.Plugin.Views
{
    /// <summary>
    /// Interaction logic for AddLongStiffenersView.xaml
    /// </summary>
    public partial class AddLongStiffenersView 
    {
        public AddLongStiffenersView(ScantlingsRibbonViewModel viewModel)
        {
            InitializeComponent();
            Validation.AddErrorHandler(this, DataValidationWindow_Error);
            
            // This must be set before the child assignments below, because _standardViewModel
            // reads AddStiffeners through DataContext and would otherwise be null.
            DataContext = viewModel;
            
            // A Material of -1 is replaced with the key of the first MaterialList entry.
            if (viewModel.ScantlingsRibbonCommands.AddStiffeners.Material == -1)
            {
                viewModel.ScantlingsRibbonCommands.AddStiffeners.Material = viewModel.ScantlingsRibbonCommands.AddStiffeners.MaterialList.FirstOrDefault().Key;
            }
            
            // Each path input control binds to its own sub-view-model instead of inheriting the
            // ribbon view model.
            CountAndSpacingControl.DataContext = _standardViewModel.AddStiffenerPathWithCountAndSpacing_ViewModel;
            BetweenCurvesControl.DataContext = _standardViewModel.AddStiffenerPathModelCurves_ViewModel;
            TwoPointsControl.DataContext = _standardViewModel.AddStiffenerPathTwoPoints_ViewModel;
        }

        private AddStiffenersViewModel _standardViewModel => (DataContext as ScantlingsRibbonViewModel)?.ScantlingsRibbonCommands?.AddStiffeners ;
        
        private void AddLongStiffenersView_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The event is marked handled as OnViewLoaded returns; with no AddStiffeners model it
            // stays unhandled.
            e.Handled = _standardViewModel?.OnViewLoaded() ?? false;
        }

        private void AddLongStiffenersView_OnUnloaded(object sender, RoutedEventArgs e)
        {
            _standardViewModel?.OnViewUnloaded();
        }

        private void ButtonFilteredProfiles_Click(object sender, RoutedEventArgs e)
        {
            ScantlingsRibbonViewModel handleRibbonViewModel = DataContext as ScantlingsRibbonViewModel;
            if (handleRibbonViewModel != null)
            {
                Point mousePosition = Mouse.GetPosition(Application.Current.MainWindow);
                Point position = Application.Current.MainWindow.PointToScreen(mousePosition);
                // Placement matches the general path stiffener button: 300 units left of the
                // cursor, adjusted for a 300 by 300 size, or centered on the main window with Ctrl
                // held. Only a confirmed dialog updates AddStiffeners.SelectedProfile.
                position.X -= 300;

                new WpfScreens().MovePositionInside(ref position, new System.Windows.Size(300, 300));

                var dialog = new FileredProfileListDialog
                {
                    Owner = Application.Current.MainWindow,
                    Background = Application.Current.MainWindow.Background,
                    WindowStartupLocation = WindowStartupLocation.Manual,
                    Top = position.Y,
                    Left = position.X,
                    List = handleRibbonViewModel.ScantlingsRibbonCommands.AddStiffeners.ProfileShortList,
                    SelectedItem = handleRibbonViewModel.ScantlingsRibbonCommands.AddStiffeners.SelectedProfile
                };

                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
                    dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                if (dialog.ShowDialog() == true)
                    handleRibbonViewModel.ScantlingsRibbonCommands.AddStiffeners.SelectedProfile = dialog.SelectedItem;
            }
        }
        
        private void DataValidationWindow_Error(object sender, ValidationErrorEventArgs e)
        {
            // The as-cast also covers a null data context, which leaves the error unreported.
            InputDataValidation dataValidation = DataContext as InputDataValidation;
            if (dataValidation != null)
            {
                dataValidation.DataValidation_Error(sender, e);
            }
        }
    }
}
