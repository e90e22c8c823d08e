/*
 * Code-behind for the crankshaft fatigue control that turns radio-button and tab choices into
 * view-model calls. Each radio handler reads the CrankShaftFatigueViewModel from the DataContext
 * of the element that raised the event, stores a method name on the model, and then calls Refresh.
 * The two load handlers also set IsDigitizedMethod and call the matching switch method before that
 * refresh. Tab changes re-run RefreshViewModel for the newly selected tab index while a wait
 * cursor is shown.
 */
using GALDALOR.NMCP.CrankShaftFatigue.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GALDALOR.NMCP.CrankShaftFatigue.Win
{
    public partial class CrankShaftFatigueView : System.Windows.Controls.UserControl
    {
        #region constructor
        public CrankShaftFatigueView()
        {
            InitializeComponent();

            // DataContext holds a view model here only if the XAML assigns one; if it does not,
            // the initial refresh of tab 0 is skipped.
            var vm = this.DataContext as CrankShaftFatigueViewModel;
            if (vm != null && vm is CrankShaftFatigueViewModel)
            {
                vm.RefreshViewModel(0);
            }
                   
        }
        #endregion
        private void rbTheoretical_Checked(object sender, RoutedEventArgs e)
        {
            var vm = ((FrameworkElement)e.OriginalSource).DataContext as CrankShaftFatigueViewModel;
            vm.Model.CurrentMethodName = "Load";
            // The flag and the switch call both run before Refresh, so the refresh starts from the
            // chosen load method.
            vm.Model.IsDigitizedMethod = false;
            vm.SwitchToTheoriticalMethod();
            vm.Refresh();
        }

        private void rbImport_Checked(object sender, RoutedEventArgs e)
        {
            var vm = ((FrameworkElement)e.OriginalSource).DataContext as CrankShaftFatigueViewModel;
            vm.Model.CurrentMethodName = "Load";
            vm.Model.IsDigitizedMethod = true;
            vm.SwitchToDigitizedImportMethod();
            vm.Refresh();
        }

        private void rbHarmonics_Checked(object sender, RoutedEventArgs e)
        {
            var vm = ((FrameworkElement)e.OriginalSource).DataContext as CrankShaftFatigueViewModel;
            vm.Model.CurrentMethodName = "Harmonics";
            vm.Refresh();
        }
        private void rbImportFromTVC_Checked(object sender, RoutedEventArgs e)
        {
            var vm = ((FrameworkElement)e.OriginalSource).DataContext as CrankShaftFatigueViewModel;
            vm.Model.CurrentMethodName = "ImportFromTVC";

            vm.Refresh();
        }

        private void rbManualInput_Checked(object sender, RoutedEventArgs e)
        {
            var vm = ((FrameworkElement)e.OriginalSource).DataContext as CrankShaftFatigueViewModel;
            vm.Model.CurrentMethodName = "Manual input";
            vm.Refresh();
        }

        private void tabControl1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;            
            var vm = ((FrameworkElement)e.OriginalSource).DataContext as CrankShaftFatigueViewModel;
            if (vm != null)
            {
                // The refresh runs only while the view model reports IsRefreshing; otherwise the
                // tab change just sets and clears the cursor.
                if (vm.IsRefreshing)
                {
                    vm.RefreshViewModel(((TabControl)sender).SelectedIndex);
                }
            }            
            Mouse.OverrideCursor = null;
        }
    }
}
