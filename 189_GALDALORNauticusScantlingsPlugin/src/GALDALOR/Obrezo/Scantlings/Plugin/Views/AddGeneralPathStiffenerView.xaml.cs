/*
 * Code-behind for the general path stiffener view. Its button opens a FileredProfileListDialog
 * near the mouse, filled from the AddGeneralPathStiffeners profile short list, and writes the
 * user's pick back as that model's selected profile.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using GALDALOR.Obrezo.Commons.PresentationCore.Utils;
using GALDALOR.Obrezo.Scantlings.Plugin.ViewModel;

namespace GALDALOR.Obrezo.Scantlings.Plugin.Views
{
    /// <summary>
    /// Interaction logic for AddGeneralPathStiffenerView.xaml
    /// </summary>
    public partial class AddGeneralPathStiffenerView
    {
        public AddGeneralPathStiffenerView()
        {
            InitializeComponent();
        }
        
        private void ButtonFilteredProfiles_Click(object sender, RoutedEventArgs e)
        {
            ScantlingsRibbonViewModel handleRibbonViewModel = DataContext as ScantlingsRibbonViewModel;
            if (handleRibbonViewModel != null)
            {
                Point mousePosition = Mouse.GetPosition(Application.Current.MainWindow);
                Point position = Application.Current.MainWindow.PointToScreen(mousePosition);
                // Shifts the dialog 300 units left of the cursor: a cursor at screen (1000, 500)
                // gives (700, 500), before MovePositionInside may adjust it by ref for a 300 by
                // 300 size.
                position.X -= 300;

                new WpfScreens().MovePositionInside(ref position, new System.Windows.Size(300, 300));

                var dialog = new FileredProfileListDialog
                {
                    Owner = Application.Current.MainWindow,
                    Background = Application.Current.MainWindow.Background,
                    WindowStartupLocation = WindowStartupLocation.Manual,
                    Top = position.Y,
                    Left = position.X,
                    List = handleRibbonViewModel.ScantlingsRibbonCommands.AddGeneralPathStiffeners.ProfileShortList,
                    SelectedItem = handleRibbonViewModel.ScantlingsRibbonCommands.AddGeneralPathStiffeners.SelectedProfile
                };

                // Holding Ctrl centers the dialog on the main window instead, and WPF then ignores
                // the Top and Left set above.
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
                    dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                // ShowDialog returns false or null on cancel or close, which leaves the selected
                // profile unchanged.
                if (dialog.ShowDialog() == true)
                    handleRibbonViewModel.ScantlingsRibbonCommands.AddGeneralPathStiffeners.SelectedProfile = dialog.SelectedItem;
            }
        }
    }
}
