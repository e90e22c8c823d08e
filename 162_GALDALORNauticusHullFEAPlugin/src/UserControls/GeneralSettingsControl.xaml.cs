/*
 * Code-behind for a WPF general-settings control whose data context is a GeneralSettingsViewModel
 * created with the control's dispatcher. A checked radio button has its label cut to the first
 * character and written into a text block. One private flag switches two group boxes between
 * visible and collapsed in step.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Hull.FEAPlugin.ViewModels;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for GeneralSettingsControl.xaml
    /// </summary>
    public partial class GeneralSettingsControl : UserControl, IUserControl
    {
        public GeneralSettingsControl()
        {
            InitializeComponent();
            // The view model is given this control's UI-thread dispatcher at construction.
            this.DataContext = new GeneralSettingsViewModel(this.Dispatcher);
        }

        /// <summary>
        /// Exposes the FrameworkElement Tag through the IUserControl interface.
        /// </summary>
        object IUserControl.Tag
        {
            get { return this.Tag; }
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {          

            RadioButton radioButton = sender as RadioButton;
            if (radioButton != null && radioButton.IsChecked == true)
            {
                // Checked may be raised during InitializeComponent, before the named text block
                // field is set.
                if(this.selectionTextBlock == null)
                {
                    return;
                }

                var radioButtonContent = radioButton.Content.ToString();                

                // Writes just the label's first character, so "Hull" becomes "H".
                this.selectionTextBlock.Text = radioButtonContent[0].ToString();                
            }
        }

        private bool _isSettingsVisible = false;

        /// <summary>
        /// Both boxes share one flag, so they are always shown or collapsed together, starting from
        /// hidden.
        /// </summary>
        private void ToggleSettingsVisibility(object sender, RoutedEventArgs e)
        {
            // Toggle the visibility flag
            _isSettingsVisible = !_isSettingsVisible;

            // Update the visibility of the settings panels based on the flag
            Visibility visibility = _isSettingsVisible ? Visibility.Visible : Visibility.Collapsed;

            GroupBox1.Visibility = visibility;
            GroupBox2.Visibility = visibility;            
        }
    }
}
