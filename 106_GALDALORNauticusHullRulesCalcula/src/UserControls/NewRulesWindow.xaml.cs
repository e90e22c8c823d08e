/*
 * Modal dialog for naming a new rules entry: OK and Cancel set DialogResult, which closes a window
 * shown with ShowDialog, and the Enter and Escape keys call the same handlers.
 */
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using System.Windows;
using System.Windows.Input;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for NewRulesWindow.xaml
    /// </summary>
    public partial class NewRulesWindow : Window
    {
        public NewRulesWindow()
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

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter only confirms while the OK button is enabled, so the keyboard cannot get
                // past whatever disables that button.
                if (BtnOk.IsEnabled)
                {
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
            // The name field takes focus on load so typing can start at once.
            RulesName.Focus();
        }
    }
}
