using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.NMCP.Explorer.View
{
    public partial class ConfigurationDialogueView : Window
    {
        public ConfigurationDialogueView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The OK and Cancel buttons are wired to this handler; OK accepts the dialog, Cancel refuses it.
        /// </summary>
        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button != null && button.Name == "OK")
            {
                DialogResult = true;
            }
            else if (button != null && button.Name == "Cancel")
            {
                DialogResult = false;
            }
         
            // When the sender is neither OK nor Cancel, the window closes without a result set.
            Close();
        }
    }
}
