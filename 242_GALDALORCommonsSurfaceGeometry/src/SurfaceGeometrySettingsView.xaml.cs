/*
 * Lets the user pick display colors for the 3D view and stores them in the shared DisplayOptions
 * settings. On construction, each color label's text is made readable against the color currently
 * stored. Each Set button reads the selection of the embedded color picker gallery and parses it
 * through ConvertColor into a WPF color. It then flips the matching label's text between white and
 * black and writes both the selection text and the converted color into DisplayOptions. A combo
 * box applies one of three fixed, non-gradient background presets, and every handler logs
 * exceptions to the console instead of letting them escape.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Model;
using OBBEBEX.One.Graphics;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class SurfaceGeometrySettingsView : UserControl
    {
        public SurfaceGeometrySettingsView()
        {
            // InitializeComponent must run before the label assignments below, because it creates
            // the named labels from the XAML and they are null until then.
            this.InitializeComponent();

            // Insert code required on object creation below this point.
            this.LblLineColor.Foreground = DisplayOptions.LineColor == Colors.Black
                ? new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White)
                : new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);

            // Same white-or-black rule as the line label, checked against the stored surface
            // color.
            this.LblSurfaceColor.Foreground = DisplayOptions.SurfaceColor == Colors.Black
                 ? new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White)
                 : new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);

            // The two 3D background labels are checked separately because the top and bottom
            // viewer colors can differ when a gradient background is used.
            this.Lbl3DBackgroundColorTop.Foreground = DisplayOptions.ViewerTopColor == Colors.Black
                 ? new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White)
                 : new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);

            this.Lbl3DBackgroundColorBottom.Foreground = DisplayOptions.ViewerBottomColor == Colors.Black
                 ? new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White)
                 : new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);

            this.LblPlateColor.Foreground = DisplayOptions.PlateColor == Colors.Black
                 ? new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White)
                 : new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);

            this.LblStiffenerColor.Foreground = DisplayOptions.StiffenerColor == Colors.Black
                ? new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White)
                : new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);      
        }

        /// <summary>
        /// Shorthand for the gallery inside the CustomColorPickerGallery control; every Set handler
        /// and ConvertColor read SelectedItem through it.
        /// </summary>
        private ActiproSoftware.Windows.Controls.Ribbon.Controls.ColorPickerGallery ColorPickerGallery
        {
            get { return this.CustomColorPickerGallery.ColorPickerGallery; }
        }

        /// <summary>
        /// Stores the gallery selection as the surface color; with no selection it returns at once
        /// and DisplayOptions is unchanged.
        /// </summary>
        private void BtnSetSurfaceColor_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.ColorPickerGallery.SelectedItem == null)
                    return;

                // ConvertColor parses the same SelectedItem text; a string it cannot parse yields
                // Transparent, which is not Black, so the label text turns black.
                var color = this.ConvertColor();

                this.LblSurfaceColor.Foreground = color == System.Windows.Media.Colors.Black
                     ? new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White)
                     : new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);

                // Copies the four WPF channels into the unqualified Color type used by
                // DisplayOptions; an unparsed selection therefore stores a color with alpha 0.
                Color convert = Color.FromArgb(color.A, color.R, color.G, color.B);

                // The selection text is written before the color; if the color assignment throws,
                // the catch below leaves the new text already stored.
                DisplayOptions.SurfaceColorText = this.ColorPickerGallery.SelectedItem.ToString();
                DisplayOptions.SurfaceColor = convert;
            }
            catch (Exception exception)
            {
                // Exceptions are only written to the console, so a failed set leaves no message in
                // the UI and keeps whatever was assigned before the throw.
                System.Console.WriteLine(exception.Message);
            }
        }

        /// <summary>
        /// Same sequence as the surface handler, applied to the line color and its label.
        /// </summary>
        private void BtnSetLineColor_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.ColorPickerGallery.SelectedItem == null)
                    return;

                var color = this.ConvertColor();

                this.LblLineColor.Foreground = color == System.Windows.Media.Colors.Black
                      ? new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White)
                      : new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);

                Color convert = Color.FromArgb(color.A, color.R, color.G, color.B);

                DisplayOptions.LineColorText = this.ColorPickerGallery.SelectedItem.ToString();
                DisplayOptions.LineColor = convert;
            }
            catch (Exception exception)
            {
                System.Console.WriteLine(exception.Message);
            }

        }

        /// <summary>
        /// Unlike the other Set handlers, this one updates no label foreground; it only stores the
        /// boundary curve line color and its selection text.
        /// </summary>
        private void BtnSetBoundaryCurveLineColor_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.ColorPickerGallery.SelectedItem == null)
                    return;

                var color = this.ConvertColor();
                Color convert = Color.FromArgb(color.A, color.R, color.G, color.B);

                DisplayOptions.BoundaryCurveLineColorText = this.ColorPickerGallery.SelectedItem.ToString();
                DisplayOptions.BoundaryCurveLineColor = convert;
            }
            catch (Exception exception)
            {
                System.Console.WriteLine(exception.Message);
            }
        }

        /// <summary>
        /// Same sequence as the surface handler, applied to the plate color and its label.
        /// </summary>
        private void BtnSetPlateColor_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.ColorPickerGallery.SelectedItem == null)
                    return;

                var color = this.ConvertColor();

                this.LblPlateColor.Foreground = color == System.Windows.Media.Colors.Black
                     ? new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White)
                     : new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                Color convert = Color.FromArgb(color.A, color.R, color.G, color.B);

                DisplayOptions.PlateColorText = this.ColorPickerGallery.SelectedItem.ToString();
                DisplayOptions.PlateColor = convert;
            }
            catch (Exception exception)
            {
                System.Console.WriteLine(exception.Message);
            }

        }

        /// <summary>
        /// Same sequence as the surface handler, applied to the stiffener color and its label.
        /// </summary>
        private void BtnSetStiffenerColor_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.ColorPickerGallery.SelectedItem == null)
                    return;

                var color = this.ConvertColor();
                this.LblStiffenerColor.Foreground = color == System.Windows.Media.Colors.Black
                      ? new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White)
                      : new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                Color convert = Color.FromArgb(color.A, color.R, color.G, color.B);
                DisplayOptions.StiffenerColorText = this.ColorPickerGallery.SelectedItem.ToString();
                DisplayOptions.StiffenerColor = convert;
            }
            catch (Exception exception)
            {
                System.Console.WriteLine(exception.Message);
            }
        }

        /// <summary>
        /// Turns the gallery's current selection into a WPF color by passing its ToString text to
        /// ColorConverter.ConvertFromString, which accepts named colors and hex strings. For
        /// example, "#FF000000" gives Black, and the callers then show white label text. A null
        /// selection, a result that is not a Color, or a parse exception all fall through to
        /// Transparent, so callers always get a value.
        /// </summary>
        private System.Windows.Media.Color ConvertColor()
        {
            try
            {
                if (this.ColorPickerGallery.SelectedItem != null)
                {
                    // ConvertFromString returns an object, so the pattern match both checks the
                    // type and unwraps the Color value.
                    if (System.Windows.Media.ColorConverter.ConvertFromString(
                            this.ColorPickerGallery.SelectedItem.ToString()) is System.Windows.Media.Color color)
                    {
                        return color;
                    }

                    return System.Windows.Media.Colors.Transparent;
                }

                return System.Windows.Media.Colors.Transparent;
            }
            catch (Exception e)
            {
                // An unparsable string throws here; the message is logged and execution continues
                // to the Transparent return below.
                System.Console.WriteLine(e.Message);
            }
            return System.Windows.Media.Colors.Transparent;
        }

        /// <summary>
        /// Stores the top 3D background color; this and the bottom handler never change
        /// GradientBackground, so a preset that switched it off leaves it off.
        /// </summary>
        private void BtnSet3DBackgroundColorTop_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.ColorPickerGallery.SelectedItem == null)
                    return;

                var color = this.ConvertColor();

                this.Lbl3DBackgroundColorTop.Foreground = color == System.Windows.Media.Colors.Black
                       ? new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White)
                       : new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);

                Color convert = Color.FromArgb(color.A, color.R, color.G, color.B);
                DisplayOptions.ViewerTopColorText = this.ColorPickerGallery.SelectedItem.ToString();
                DisplayOptions.ViewerTopColor = convert;

            }
            catch (Exception exception)
            {
                System.Console.WriteLine(exception.Message);
            }
        }

        /// <summary>
        /// Same sequence as the top background handler, applied to the bottom viewer color and its
        /// label.
        /// </summary>
        private void BtnSet3DBackgroundColorBottom_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.ColorPickerGallery.SelectedItem == null)
                    return;

                var color = this.ConvertColor();

                this.Lbl3DBackgroundColorBottom.Foreground = color == System.Windows.Media.Colors.Black
                     ? new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White)
                     : new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);

                Color convert = Color.FromArgb(color.A, color.R, color.G, color.B);
                DisplayOptions.ViewerBottomColorText = this.ColorPickerGallery.SelectedItem.ToString();
                DisplayOptions.ViewerBottomColor = convert;

            }
            catch (Exception exception)
            {
                System.Console.WriteLine(exception.Message);
            }
        }

        /// <summary>
        /// Applies a background preset by combo index. Each preset sets top and bottom to one color
        /// and turns the gradient off. It also sets both label backgrounds, foregrounds and hex
        /// captions directly rather than through the black check. Only the color values and
        /// GradientBackground change; the viewer ...ColorText properties keep their earlier values.
        /// </summary>
        private void CmbDefaultSettings_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                // A cleared combo has no SelectedItem and is skipped; an index above 2 matches no
                // case and changes nothing.
                if (this.CmbDefaultSettings.SelectedItem != null)
                {
                    var selectedIndex = this.CmbDefaultSettings.SelectedIndex;
                    switch (selectedIndex)
                    {
                        case 0: // Default light setting
                            {
                                // The bottom color is copied from the top color so both ends of
                                // the background are identical; the label background below uses
                                // the same four numbers through WPF FromArgb.
                                DisplayOptions.ViewerTopColor = new Color(255, 240, 248, 255);
                                DisplayOptions.ViewerBottomColor = DisplayOptions.ViewerTopColor;
                                DisplayOptions.GradientBackground = false;
                                // The foreground is set to black explicitly, because the black
                                // check used elsewhere would only choose white for exact black.
                                this.Lbl3DBackgroundColorBottom.Foreground = System.Windows.Media.Brushes.Black;
                                this.Lbl3DBackgroundColorTop.Foreground = System.Windows.Media.Brushes.Black;

                                this.Lbl3DBackgroundColorBottom.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 240, 248, 255));
                                // Both labels share one brush instance, since they always show the
                                // same color in this preset.
                                this.Lbl3DBackgroundColorTop.Background = this.Lbl3DBackgroundColorBottom.Background;
                                // A chained assignment: both labels get the hex text of the top
                                // color, which equals the bottom color at this point.
                                this.Lbl3DBackgroundColorBottom.Content =
                                    this.Lbl3DBackgroundColorTop.Content = DisplayOptions.ViewerTopColor.ToHexString();
                                break;
                            }
                        case 1: //Default dark setting
                            {
                                // The dark preset uses the value 255, 63, 63, 63 for both ends.
                                // That is not Colors.Black, so the white text here is chosen
                                // explicitly, not by the black check.
                                DisplayOptions.ViewerTopColor = new Color(255, 63, 63, 63);
                                DisplayOptions.ViewerBottomColor = DisplayOptions.ViewerTopColor;
                                DisplayOptions.GradientBackground = false;
                                this.Lbl3DBackgroundColorBottom.Foreground = System.Windows.Media.Brushes.White;
                                this.Lbl3DBackgroundColorTop.Foreground = System.Windows.Media.Brushes.White;

                                this.Lbl3DBackgroundColorBottom.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 63, 63, 63));
                                this.Lbl3DBackgroundColorTop.Background = this.Lbl3DBackgroundColorBottom.Background;
                                this.Lbl3DBackgroundColorBottom.Content =
                                    this.Lbl3DBackgroundColorTop.Content = DisplayOptions.ViewerTopColor.ToHexString();
                                break;
                            }
                        case 2: //Default print setting
                            {
                                // The print preset uses the library's predefined white for both
                                // viewer colors, so black text is set on both labels.
                                DisplayOptions.ViewerTopColor = Colors.White;
                                DisplayOptions.ViewerBottomColor = Colors.White;
                                DisplayOptions.GradientBackground = false;
                                this.Lbl3DBackgroundColorBottom.Foreground = System.Windows.Media.Brushes.Black;
                                this.Lbl3DBackgroundColorTop.Foreground = System.Windows.Media.Brushes.Black;

                                // Unlike the other presets, each label gets its own new white
                                // brush instead of sharing one.
                                this.Lbl3DBackgroundColorBottom.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                                this.Lbl3DBackgroundColorTop.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                                // As in the other presets, both captions show the hex string of
                                // the top color, which is white here.
                                this.Lbl3DBackgroundColorBottom.Content =
                                    this.Lbl3DBackgroundColorTop.Content = DisplayOptions.ViewerTopColor.ToHexString();
                                break;
                            }
                    }
                }
            }
            catch (Exception exception)
            {
                System.Console.WriteLine(exception.Message);
            }
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }
    }
}
