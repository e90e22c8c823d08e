/*
 * Edits one stiffener by hosting a profile selection control and reporting the choice back through
 * ProfileName, DialogResult and IsVertical. The caller sets ProfileName before showing the dialog,
 * and once the embedded control has loaded, that name is preselected in its view model. When the
 * view model's OK/Cancel event fires, the dialog closes, and OK copies the selected stiffener's
 * ProfileName2 into ProfileName. The remove button instead returns true with an empty ProfileName.
 */
using GALDALOR.Nauticus.Hull.ProfileWindows.ProfileSelector;
using GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.View
{
    /// <summary>
    /// Interaction logic for StiffEdit.xaml
    /// </summary>
    public partial class StiffEdit : Window, IProfileSelectionParent
    {
        public StiffEdit()
        {
            InitializeComponent();
            // The default yield value is put in the yield text box.
            Yield = 315.0;
            @yield.Text = Yield.ToString();
            profEdit.ViewModel.ProfileSelectionParent = this;

            //Method called when OK or Cancel button is clicked for the selection control.
            this.profEdit.ViewModel.OnButtonClick += new ProfileSelectionViewModel.MyControlEventHandler(ViewModel_OnButtonClick);

            // Preselection waits for the control's Loaded event, by which point the caller has
            // been able to set ProfileName.
            this.profEdit.Loaded += profEdit_Loaded;
        }

        private void profEdit_Loaded(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(ProfileName))
                removeButton.Visibility = Visibility.Hidden;
            try
            {
                profEdit.ViewModel.SetSelectedStiffener(ProfileName);
            }
            catch (Exception ex)
            {
                // If the name isn't found, the dialog stays open with nothing preselected, so the
                // user can still choose a profile.
                MessageBox.Show("Can't find specified stiffener in library.\n" + ex.Message,
                    "Set selected stiffener", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Recieves status that VM wants to close, either OK or cancel pressed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void ViewModel_OnButtonClick(object sender, EventArgs args)
        {
            // OK stores the chosen profile's ProfileName2 and returns true, and anything else
            // returns false without touching ProfileName.
            if ((args as MyControlEventArgs).IsOkPressed)
            {
                ProfileName = this.profEdit.ViewModel.SelectedStiffener.ProfileName2;
                DialogResult = true;
            }
            else
            {
                DialogResult = false;
            }
            Close();
        }

        #region Properties
        public String ProfileName { get; set; }

        public double Yield { get; set; }

        /// <summary>
        /// Passes the checkbox state straight through, so null means the checkbox is in its
        /// indeterminate state.
        /// </summary>
        public bool? IsVertical
        {
            get { return isVertical.IsChecked;  }
            set { isVertical.IsChecked = value; }
        }
        #endregion

        #region IProfileSelectionParent implementation
        public void OnOkButtonPressed()
        {
        }

        public void OnCancelButtonPressed()
        {
        }

        public ProfileSelectionControl ProfSelectControl()
        {
            // Hands the embedded selection control to the view model through its parent interface.
            return profEdit;
        }

        public void OnInputDimensionChanged()
        {
        }
        #endregion

        #region Event Handlers
        private void removeButton_Click(object sender, RoutedEventArgs e)
        {
            // An empty name with a true result tells the caller to clear the stiffener, which is
            // distinct from a Cancel.
            ProfileName = string.Empty;
            DialogResult = true;
            Close();
        }
        #endregion
    }
}
