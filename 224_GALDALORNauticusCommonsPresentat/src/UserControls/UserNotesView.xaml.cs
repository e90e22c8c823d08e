/*
 * A rich-text notes editor. It shows the FlowDocument of the UserNotesVM set as its DataContext,
 * so edits change that document directly. Ribbon buttons and context menu items toggle a yellow
 * highlight, apply a foreground colour, clear the notes, or flatten them to plain text. On each
 * selection change, the bold, italic and highlight buttons are checked or unchecked to match the
 * selection. When the editor loses focus, the view model's UpdatePart is called. Choosing the
 * theme's default text brush clears the local foreground instead of setting one.
 */
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Themes;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;
using Paragraph = System.Windows.Documents.Paragraph;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using FontStyle = System.Windows.FontStyle;
using Point = System.Windows.Point;

namespace GALDALOR.Nauticus.Commons.PresentationCore.UserControls
{
    /// <summary>
    /// Interaction logic for UserNotesView.xaml
    /// </summary>
    public partial class UserNotesView : UserControl, IUserControl
    {
        /// <summary>
        /// Holds the last chosen colour, red at start. It is drawn as the bar on the colour
        /// button's icon and applied again when the button itself is clicked.
        /// </summary>
        private Brush ForegroundColourOnButton = Brushes.Red;

        public UserNotesView()
        {
            InitializeComponent();
            // Matches the 20x20 bitmap that CreateFontColorIcon renders.
            foregroundColourButton.ImageSourceSmallSize = new Size(20, 20);
            foregroundColourButton.ImageSourceSmall = CreateFontColorIcon(ForegroundColourOnButton);
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var vm = DataContext as UserNotesVM;
            if (vm != null)
            {
                // The editor shows the view model's own document object, not a copy. This is why
                // ClearMessage_Click can clear the view model's document and the editor empties
                // too.
                richTextBox.Document = vm.Document;
            }
        }


        private void Highlight_Click(object sender, RoutedEventArgs e)
        {
            // If the whole selection is already yellow, setting the background to null removes the
            // highlight. A mixed selection is not counted as highlighted, so it gets yellow
            // everywhere.
            if (IsHighlighted)
            {
                richTextBox.Selection.ApplyPropertyValue(TextElement.BackgroundProperty, null);
            }
            else
            {
                richTextBox.Selection.ApplyPropertyValue(TextElement.BackgroundProperty, Brushes.Yellow);
            }
        }

        private void richTextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            var selection = richTextBox.Selection;
            var weight = selection.GetPropertyValue(TextElement.FontWeightProperty);
            var italic = selection.GetPropertyValue(TextElement.FontStyleProperty);
            // GetPropertyValue returns UnsetValue when the selection mixes values, so a partly
            // bold selection leaves the button unchecked.
            boldButton.IsChecked = weight != DependencyProperty.UnsetValue && weight.Equals(FontWeights.Bold);
            italicButton.IsChecked = italic != DependencyProperty.UnsetValue && italic is FontStyle &&
                                     (FontStyle) italic == FontStyles.Italic;
            highlightButton.IsChecked = IsHighlighted;


        }

        bool IsHighlighted
        {
            get
            {
                // Counts only a SolidColorBrush whose colour is exactly yellow. Other brush types
                // and mixed selections give false.
                object background = richTextBox.Selection.GetPropertyValue(TextElement.BackgroundProperty);
                if (background != DependencyProperty.UnsetValue)
                {
                    var brush = background as SolidColorBrush;
                    if (brush != null)
                    {
                        return brush.Color == Colors.Yellow;
                    }
                }
                return false;
            }
        }

        private void richTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Tab would otherwise move focus away from the editor. Here it replaces the selection
            // with a tab character and moves the caret past it. Handled stops the default focus
            // change.
            if (e.Key == Key.Tab)
            {
                var richTextbox = (RichTextBox) sender;
                richTextbox.Selection.Text = "\t";
                richTextbox.CaretPosition = richTextbox.Selection.End;
                e.Handled = true;
            }
        }



        /// <summary>
        /// The theme's document text brush, or null when the resource is missing.
        /// </summary>
        private SolidColorBrush DefaultForeground
        {
            get
            {
                return
                    Application.Current.TryFindResource(AssetResourceKeys.DocumentTextForegroundNormalBrushKey) as
                        SolidColorBrush;
            }
        }


        private void foregroundColourButton_Click(object sender, ExecuteRoutedEventArgs e)
        {
           
            // Brushes are compared by reference. Only the very instance returned by the theme
            // clears the local foreground so the text follows the theme. Any other brush, even one
            // of the same colour, is applied as is.
            if (ForegroundColourOnButton == DefaultForeground)
            {
                richTextBox.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, null);
            }
            else
            {
                richTextBox.Selection.ApplyPropertyValue(TextElement.ForegroundProperty,ForegroundColourOnButton);
            }
        }

        private void foregroundColourButton_PopupOpening(object sender, ActiproSoftware.Windows.CancelRoutedEventArgs e)
        {
            // Copies the theme's current text colour into the gallery's default entry before the
            // popup shows, so that entry matches the theme.
            var defaultColor = DefaultForeground;
            if (defaultColor != null)
            {
                defaultForeColour.Color = defaultColor.Color;
            }
        }


        private void ColorPickerGallery_Click(object sender, ExecuteRoutedEventArgs e)
        {
            var gallery = sender as ColorPickerGallery;
            if (gallery != null)
            {
                // If the selected item is not a SolidColorBrush, null is passed on. The icon is
                // then drawn with no bar, and the selection's local foreground is cleared.
                var color = gallery.SelectedItem as SolidColorBrush;
                SetForegroundColour(color);
            }
        }

        private void SetForegroundColour(SolidColorBrush c)
        {
            // The icon and the stored colour take the real brush before it may be replaced by
            // null. This way the button still shows the default colour when the text is reset to
            // the theme.
            foregroundColourButton.ImageSourceSmall = CreateFontColorIcon(c);
            ForegroundColourOnButton = c; 
            if (c == DefaultForeground)
            {
                c = null;
            }


            richTextBox.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, c);

        
        }

        public ImageSource CreateFontColorIcon(Brush colour)
        {
            // Falls back to black so the letter is still drawn when the theme resource is missing.
            var defaultColor =
                Application.Current.TryFindResource(AssetResourceKeys.DocumentTextForegroundNormalBrushKey) as
                    SolidColorBrush;
            if (defaultColor == null)
            {
                defaultColor = Brushes.Black;
            }
            var visual = new DrawingVisual();
            using (var dc = visual.RenderOpen())
            {
                // One device-independent unit equals one pixel here. For example, if the letter is
                // 9 wide, x = (20 - 9) / 2 = 5.5, which centres it. The y offset leaves one extra
                // unit at the bottom.
                var text = new FormattedText("A", CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface("Segoe UI"), 14f, defaultColor, 1);
                var x = (20 - text.Width)/2;
                var y = (20 - text.Height - 1)/2;

                dc.DrawText(text, new Point(x, y));

                // Draws the colour bar under the letter, from x 2 to 18, starting at y 17. It is
                // drawn with no outline.
                var r = new Rect(2, 17, 16, 4);
                dc.DrawRectangle(colour, null, r);
            }

            // At 96 DPI, the 20x20 drawing maps to exactly 20x20 pixels.
            var target = new System.Windows.Media.Imaging.RenderTargetBitmap(20, 20, 96, 96, PixelFormats.Pbgra32);
            target.Render(visual);

            return target;
        }

       private void ContextHighlighet_Click(object sender, RoutedEventArgs e)
        {
            // Highlight_Click never reads its arguments, so passing nulls works.
            Highlight_Click(null, null);
        }

        private void ContextRed_Click(object sender, RoutedEventArgs e)
        {
            SetForegroundColour(Brushes.Red);
        }
        private void ContextBlue_Click(object sender, RoutedEventArgs e)

        {
            SetForegroundColour(Brushes.Blue);
        }

        private void ClearMessage_Click(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as UserNotesVM;
            if (vm != null)
            {
                vm.Document.Blocks.Clear();
            }
        }

        private void ToPlainText_Click(object sender, RoutedEventArgs e)
        {
            // Takes the text of the whole document and replaces it with one paragraph holding one
            // run, which drops all formatting. Paragraph breaks stay only as newline characters
            // inside that run.
            var current = new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd);
            var text = current.Text;
            richTextBox.Document.Blocks.Clear();
            richTextBox.Document.Blocks.Add(new Paragraph(new Run(text)));
        }

        private void richTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // UpdatePart is called only when the DataContext is a UserNotesVM. Any exception it
            // throws is caught and discarded, so losing focus is never interrupted.
            try
            {
                var vm = DataContext as UserNotesVM;
                vm?.UpdatePart();
            } catch
            {

            }
        }
    }
}
