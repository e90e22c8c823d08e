/*
 * Code-behind that loads its XAML and forwards focus changes to the view model: gaining focus
 * calls SetSelected and losing focus calls ResetSelected.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;

namespace GALDALOR.Commons.SurfaceGeometry.UserControls
{
    /// <summary>
    /// Interaction logic for CopyTranslate3DView.xaml
    /// </summary>
    public partial class CopyTranslate3DView : UserControl
    {
        public CopyTranslate3DView()
        {
            InitializeComponent();
        }

        private void ToLostFocus(object sender, RoutedEventArgs e)
        {
            // If DataContext is not a CopyTranslate3DToPlanesViewModel, the cast gives null and
            // the focus event does nothing.
            var viewModel = DataContext as CopyTranslate3DToPlanesViewModel;
            viewModel?.ResetSelected();
        }

        private void ToGotFocus(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as CopyTranslate3DToPlanesViewModel;
            viewModel?.SetSelected();
        }
    }
}
