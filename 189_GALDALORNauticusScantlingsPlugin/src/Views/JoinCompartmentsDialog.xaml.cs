using System.Windows;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// Asks for the name of the compartment the selected ones join into (JoinCompartmentsViewModel).
    /// </summary>
    public partial class JoinCompartmentsDialog : Window
    {
        public JoinCompartmentsDialog()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
