/*
 * Code-behind for a modal accept-or-cancel dialog. Setting DialogResult closes the window and
 * returns that value to the ShowDialog caller. Enter and Escape call the same handlers as the OK
 * and Cancel buttons, and loading focuses the name field.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ActiproSoftware.Windows.Controls.Ribbon.Controls;

using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Model;


namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for NewWindowWindow.xaml
    /// </summary>
    public partial class NewWindowWindow : Window
    {
        public NewWindowWindow()
        {
            InitializeComponent();
        }

        private void BtnCancel_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            DialogResult = false;
        }
        private void btnOK_Click(object sender, ExecuteRoutedEventArgs e)
        {
            DialogResult = true;
        }

        /// <summary>
        /// Google "get key pressed in dialog box wpf" for info
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // This guard keeps Enter from accepting the dialog while OK is disabled.
                if (BtnOk.IsEnabled)
                {
                    btnOK_Click(sender, null);
                }
            }
            else if (e.Key == Key.Escape)
            {
                // Escape always cancels, with no check on any button state.
                BtnCancel_OnClick(sender, null);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus moves to the name input so typing can start without a click.
            WindowName.Focus();
        }
    }
}
