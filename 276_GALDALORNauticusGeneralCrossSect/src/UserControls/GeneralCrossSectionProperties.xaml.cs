/*
 * Code-behind for the general cross-section properties panel: it creates its own view model as
 * DataContext and passes the checkbox and calculation-method clicks to it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.GeneralCrossSection.Plugin.ViewModels;

namespace GALDALOR.Nauticus.GeneralCrossSection.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for GeneralCrossSectionProperties.xaml
    /// </summary>
    public partial class GeneralCrossSectionProperties : IUserControl
    {
        public GeneralCrossSectionProperties()
        {
            InitializeComponent();

            // Each control gets its own view model, so its state is not shared with other panels.
            DataContext = new GeneralCsPropertiesViewModel();
        }

        private void Relay_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Each standard wheel notch (delta 120) scrolls by 24 units, and wheel-up moves toward
            // the top; marking the event handled stops it from reaching any other handler.
            scroller.ScrollToVerticalOffset(scroller.VerticalOffset - e.Delta / 5d);
            e.Handled = true;
        }

        private void IsSymmetric_OnClick(object sender, RoutedEventArgs e)
        {
            if (DataContext is GeneralCsPropertiesViewModel viewModel)
            {
                // IsChecked is a nullable bool, so an indeterminate state counts as false; the
                // property is set before the handler runs so that the handler sees the new value.
                viewModel.IsSymmetric = IsSymmetric.IsChecked == true;
                viewModel.IsSymmetricClicked(sender, e);
            }
        }

        /// <summary>
        /// Each calculation-method button does nothing if the DataContext is no longer a
        /// GeneralCsPropertiesViewModel.
        /// </summary>
        private void Quick_OnClick(object sender, RoutedEventArgs e)
        {
            (DataContext as GeneralCsPropertiesViewModel)?.SetCalculationMethod(GeneralCsPropertiesViewModel.CalculationMethod.Quick);
        }

        private void Better_OnClick(object sender, RoutedEventArgs e)
        {
            (DataContext as GeneralCsPropertiesViewModel)?.SetCalculationMethod(GeneralCsPropertiesViewModel.CalculationMethod.Better);
        }

        private void Advanced_OnClick(object sender, RoutedEventArgs e)
        {
            (DataContext as GeneralCsPropertiesViewModel)?.SetCalculationMethod(GeneralCsPropertiesViewModel.CalculationMethod.Advanced);
        }
    }
}
