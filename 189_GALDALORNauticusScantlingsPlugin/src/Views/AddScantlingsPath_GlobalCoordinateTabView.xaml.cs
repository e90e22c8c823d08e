/*
 * Code-behind for a tab whose three expression fields drive point picking. Focusing the position,
 * end 1 or end 2 field puts the view model into the matching pick mode, and leaving any of them
 * turns every pick mode off. Each handler does nothing unless the DataContext is an
 * AddScantlingsPathWithCountAndSpacing_ViewModel.
 */
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// Interaction logic for AddScantlingsPath_GlobalCoordinateTabView.xaml
    /// </summary>
    public partial class AddScantlingsPath_GlobalCoordinateTabView
    {
        /// <summary>
        /// Re-read on every access, so a DataContext swapped after construction is picked up; it is
        /// null when the DataContext has another type.
        /// </summary>
        private ViewModel.AddScantlingsPathWithCountAndSpacing_ViewModel? _standardViewModel => this.DataContext as ViewModel.AddScantlingsPathWithCountAndSpacing_ViewModel;

        public AddScantlingsPath_GlobalCoordinateTabView()
        {
            InitializeComponent();
        }

        private void PositionExpression_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            _standardViewModel?.EnablePicker_Position();
        }

        private void End1Expression_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            _standardViewModel?.EnablePicker_End1();
        }

        private void End2Expression_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            _standardViewModel?.EnablePicker_End2();
        }

        private void Expression_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            _standardViewModel?.DisableAllPickModes();
        }
    }
}
