/*
 * Hosts the profile selection view: the control builds its own ProfileSelectionViewModel, uses it
 * as binding context, hands it a reference back to the control and restores saved settings once
 * loaded.
 */
using System.Windows;
using GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel;

namespace GALDALOR.Nauticus.Hull.ProfileWindows.ProfileSelector
{
    /// <summary>
    /// Interaction logic for ProfileSelectionControl.xaml
    /// </summary>
    public partial class ProfileSelectionControl
    {
        private static readonly log4net.ILog Log =
            log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public ProfileSelectionControl()
        {
            // The view model and DataContext are set before InitializeComponent so XAML bindings
            // resolve against it from the start.
            this.ViewModel = new ProfileSelectionViewModel();
            this.DataContext = this.ViewModel;

            InitializeComponent();

            this.ViewModel.ProfSelectControl = this;

            Log.DebugFormat("ProfileSelectionControl initialized");
        }

        public ProfileSelectionViewModel ViewModel { get; private set; }

        private void UserControlLoaded(object sender, RoutedEventArgs e)
        {
            this.ViewModel.RestoreSettings();
        }
    }
}
