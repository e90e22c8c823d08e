/*
 * Code-behind for the transverse stiffener panel. On load it hands the spacing text box to the
 * ribbon command and refreshes the profile list. A button opens a filtered profile dialog near the
 * mouse and writes the chosen profile back, and WPF validation errors are forwarded to the
 * DataContext. Each handler returns early when the DataContext is not the expected view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// Interaction logic for AddTrvStiffenersView.xaml
    /// </summary>
    public partial class AddTrvStiffenersView
    {
        public AddTrvStiffenersView()
        {
            InitializeComponent();
            // Validation errors that bubble up from bound controls anywhere inside this view reach
            // DataValidationWindow_Error.
            Validation.AddErrorHandler(this, DataValidationWindow_Error);
        }
        private void AddTrvStiffenersView_Loaded(object sender, RoutedEventArgs e)
        {
            // Continues only when the DataContext is a ScantlingsRibbonViewModel whose
            // AddStiffeners2D command is non-null; that command is captured as viewModel.
            if (this.DataContext is not ViewModel.ScantlingsRibbonViewModel { ScantlingsRibbonCommands.AddStiffeners2D: { } viewModel } scantlingsRibbonViewModel)
                return;

            using (new GALDALOR.Commons.Plugin.Service.Model.InitializationScope())
            {
                scantlingsRibbonViewModel.ScantlingsRibbonCommands.AddTrvStiffeners.SpacingEditor = this.SpacingTextBox;
                viewModel.UpdateProfileList(true);
                if (viewModel.ProfileShortList != null)
                {
                    // When a profile list exists but the workspace has no active profile
                    // selection, the Loaded event is marked handled.
                    if (!Helpers.StiffenerLibrary.WorkspaceHasActiveProfileSelection())
                        e.Handled = true;
                }
            }
        }

        private void ButtonFilteredProfiles_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is not ViewModel.ScantlingsRibbonViewModel scantlingsRibbonViewModel)
                return;

            // Get mouse position
            var mousePos = Mouse.GetPosition(Application.Current.MainWindow);
            // convert the mouse position to be the size in screen
            var location = Application.Current.MainWindow.PointToScreen(mousePos);
            //Adjust the movement
            const int width = 300; // Width of the Dialog
            const int height = 300; // Height of the Dialog

            // Shifts the dialog left by its width so its right edge sits at the cursor: for a
            // cursor at screen X 1000, Left becomes 700. MovePositionInside then adjusts the point
            // so the 300 by 300 box fits on a screen.
            location.X = location.X - width;
            // Try to position all of the dialo inside of the screen
            new Nauticus.Commons.PresentationCore.Utils.WpfScreens().MovePositionInside(ref location, new Size(width, height));

            var list = new FileredProfileListDialog
            {
                Owner = Application.Current.MainWindow,
                Background = Application.Current.MainWindow.Background,
                WindowStartupLocation = WindowStartupLocation.Manual,
                Top = location.Y,
                Left = location.X,
                List = scantlingsRibbonViewModel.ScantlingsRibbonCommands!.AddStiffeners2D!.ProfileShortList!,
                SelectedItem = scantlingsRibbonViewModel.ScantlingsRibbonCommands.AddStiffeners2D.SelectedProfile
            };
            // Holding Shift overrides the computed Top and Left and centres the dialog on screen
            // instead.
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                list.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            // The selection is copied back only when the dialog returns true, so cancelling leaves
            // SelectedProfile unchanged.
            if (list.ShowDialog() == true)
                scantlingsRibbonViewModel.ScantlingsRibbonCommands.AddStiffeners2D.SelectedProfile = list.SelectedItem;
        }

        private void DataValidationWindow_Error(object? sender, ValidationErrorEventArgs e)
        {
            if (this.DataContext != null)
            {
                var dataContext = this.DataContext as GALDALOR.Commons.Plugin.Model.InputDataValidation;
                if (dataContext != null)
                    dataContext.DataValidation_Error(sender, e);
            }
        }
    }
}
