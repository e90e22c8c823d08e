/*
 * Code-behind for a background colour picker that owns its BackgroundColorPickerViewModel and
 * reports every colour choice to it through OnSelectedColorChanged. A colour can come from a
 * gallery, from a spectrum picker, or from a reset button that reapplies the view model's
 * DefaultColor.
 */
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;
using GALDALOR.Commons.SurfaceGeometry.UserControls;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// Interaction logic for BackgroundColorPicker.xaml
    /// </summary>
    public partial class BackgroundColorPicker
    {
        public BackgroundColorPicker()
        {
            this.InitializeComponent();
            // The view model is created here, so any DataContext inherited from a parent is
            // replaced by a fresh view model for each instance.
            this.DataContext = new global::GALDALOR.Nauticus.Scantlings.Plugin.ViewModel.BackgroundColorPickerViewModel();

            this.ColorPickerGallery.Click += ColorPickerGalleryOnClick;
        }

        private void ColorPickerGalleryOnClick(object sender, ExecuteRoutedEventArgs executeRoutedEventArgs)
        {
            if ((sender as ColorPickerGallery)?.SelectedItem == null) return;
            // The gallery item's string form is parsed as a colour; if the conversion does not
            // yield a Color, the click is ignored.
            if (!(System.Windows.Media.ColorConverter.ConvertFromString(this.ColorPickerGallery.SelectedItem.ToString()) is System.Windows.Media.Color selectedColor)) return;
            (this.DataContext as BackgroundColorPickerViewModel)?.OnSelectedColorChanged(selectedColor);
        }

        /// <summary>
        /// Exposes the gallery held inside the CustomColorPickerGallery user control.
        /// </summary>
        private ColorPickerGallery ColorPickerGallery => CustomColorPickerGallery.ColorPickerGallery;

        private void SpectrumColorPicker_OnSelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            (this.DataContext as BackgroundColorPickerViewModel)?.OnSelectedColorChanged(e.NewValue);
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            if (DataContext is BackgroundColorPickerViewModel viewModel) viewModel.OnSelectedColorChanged(viewModel.DefaultColor);
        }
    }
}
