namespace GALDALOR.Nauticus.Hull.ApplicationMenu.UserControls
{
    /// <summary>
    /// Interaction logic for SaveAndSendControl.xaml
    /// </summary>
    public partial class SaveAndSendControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Only builds the XAML; the buttons have no handlers here.
        /// </summary>
        public SaveAndSendControl()
        {
            InitializeComponent();
        }
    }
}
