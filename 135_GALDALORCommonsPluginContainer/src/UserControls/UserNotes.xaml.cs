/*
 * Loads the control's XAML-defined layout in its constructor; no other state or logic is set up
 * here.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Commons.Plugin.Container.UserControls
{
    /// <summary>
    ///     Interaction logic for UserNotes.xaml
    /// </summary>
    public partial class UserNotes : UserControl
    {
        public UserNotes()
        {
            InitializeComponent();
        }

        private void ClearMessage_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
