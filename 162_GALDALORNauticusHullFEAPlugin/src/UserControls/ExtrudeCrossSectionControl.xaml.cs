/*
 * Code-behind for a WPF settings control that builds an ExtrudeCrossSectionViewModel on the
 * control's dispatcher and uses it as the data context. When a radio button is checked, the first
 * character of its label goes into a text block. A single private flag shows or collapses two
 * group boxes together.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Hull.FEAPlugin.ViewModels;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for ExtrudeCrossSectionControl.xaml
    /// </summary>
    public partial class ExtrudeCrossSectionControl : UserControl, IUserControl
    {
        public ExtrudeCrossSectionControl()
        {
            InitializeComponent();
            // Hands the view model the dispatcher of the UI thread that created this control.
            this.DataContext = new ExtrudeCrossSectionViewModel(this.Dispatcher);
        }

        /// <summary>
        /// Explicit implementation, so callers holding an IUserControl get the element's ordinary
        /// Tag value.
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
                // The named text block can still be unassigned if Checked fires while
                // InitializeComponent is loading the markup.
                if(this.selectionTextBlock == null)
                {
                    return;
                }

                var radioButtonContent = radioButton.Content.ToString();                

                // Only the first character is kept; for example, content "Beam" shows "B".
                this.selectionTextBlock.Text = radioButtonContent[0].ToString();                
            }
        }

        private bool _isSettingsVisible = false;

        /// <summary>
        /// The flag starts false, so the first call makes both boxes Visible and the second
        /// collapses them again.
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
