/*
 * Code-behind for a tab with four end-point expression fields, each of which puts the
 * AddScantlingsPath_TwoPoints_ViewModel into its own pick mode when it gets focus. One shared
 * LostFocus handler clears all pick modes, so picking stays tied to whichever field holds focus.
 * Every handler is a no-op unless the DataContext has that view model type.
 */
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// Interaction logic for AddScantlingsPath_TwoPointsTabView.xaml
    /// </summary>
    public partial class AddScantlingsPath_TwoPointsTabView
    {
        private ViewModel.AddScantlingsPath_TwoPoints_ViewModel? _standardViewModel => this.DataContext as ViewModel.AddScantlingsPath_TwoPoints_ViewModel;

        public AddScantlingsPath_TwoPointsTabView()
        {
            InitializeComponent();
        }

        private void End11Expression_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            _standardViewModel?.EnablePicker_End11();
        }

        private void End12Expression_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            _standardViewModel?.EnablePicker_End12();
        }

        private void End21Expression_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            _standardViewModel?.EnablePicker_End21();
        }

        private void End22Expression_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            _standardViewModel?.EnablePicker_End22();
        }


        /// <summary>
        /// All four fields share this handler, and it disables every mode rather than only the one
        /// that was enabled.
        /// </summary>
        private void Expression_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            _standardViewModel?.DisableAllPickModes();
        }
    }
}
