namespace GALDALOR.Nauticus.Hull.ApplicationMenu.UserControls
{
    /// <summary>
    /// Interaction logic for SaveAndSendControl.xaml
    /// </summary>
    public partial class SaveAndSendControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Only builds the XAML; the buttons run the commands of the DataContext (the menu's ApplicationMenuCommands).
        /// </summary>
        public SaveAndSendControl()
        {
            InitializeComponent();
        }
    }
}
