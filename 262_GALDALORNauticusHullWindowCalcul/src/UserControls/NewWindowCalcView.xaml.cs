/*
 * Code-behind for a modal dialog that returns accept or cancel to whoever opened it. Setting
 * DialogResult on a window opened with ShowDialog closes it and hands that value back. The
 * keyboard handler routes Enter and Escape through the same two button handlers, and loading puts
 * the caret in the name field.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ActiproSoftware.Windows.Controls.Ribbon.Controls;

using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.ViewModels;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for NewWindowCalcView.xaml
    /// </summary>
    public partial class NewWindowCalcView : Window
    {
        public NewWindowCalcView()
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
                // Enter accepts only while the OK button is enabled, so the keyboard cannot bypass
                // whatever the XAML uses to disable OK.
                if (BtnOk.IsEnabled)
                {
                    // The handlers ignore their event arguments, so passing null here is enough to
                    // reuse them.
                    btnOK_Click(sender, null);
                }
            }
            else if (e.Key == Key.Escape)
            {
                BtnCancel_OnClick(sender, null);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Focusing here lets the user type a name as soon as the dialog opens.
            WindowCalcName.Focus();
        }
    }
}
