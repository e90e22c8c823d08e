/*
 * Material panel that creates its own ProfileMaterialViewModel as its data context.
 * ProfileListViewControl reads this ViewModel and shares it with its own view model.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel;

namespace GALDALOR.Nauticus.Hull.ProfileWindows.UserControls
{
    /// <summary>
    /// Interaction logic for ProfileMaterialControl.xaml
    /// </summary>
    public partial class ProfileMaterialControl : System.Windows.Controls.UserControl
    {
        public ProfileMaterialViewModel ViewModel { get; set; }

        public ProfileMaterialControl()
        {
            ViewModel = new ProfileMaterialViewModel();
            this.DataContext = ViewModel;
            InitializeComponent();
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Selecting all text on focus lets typing replace the whole value instead of inserting
        /// into it.
        /// </summary>
        private void TextBoxGotFocus2(object sender, RoutedEventArgs e)
        {
            var control = sender as TextBox;
            if (control != null)
                control.SelectAll();
        }
    }
}
