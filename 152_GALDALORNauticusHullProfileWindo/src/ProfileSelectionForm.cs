using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel;

namespace GALDALOR.Nauticus.Hull.ProfileWindows
{
    /// <summary>
    /// Lets the user pick a stiffener from the profile library through the selection control's view model (also the
    /// ProfSelect start-up window, whose file exchange the view model does). OK returns the picked profile in
    /// SelectedStiffener; Cancel or closing leaves it null.
    /// </summary>
    public partial class ProfileSelectionForm : Window
    {
        public ProfileSelectionForm()
        {
            InitializeComponent();
            ProfSelectControl.ViewModel.OnButtonClick += ViewModelOnButtonClick;
        }

        public StiffenerProfile SelectedStiffener
        {
            get { return ProfSelectControl.ViewModel.SelectedStiffener; }
            set { ProfSelectControl.ViewModel.SelectedStiffener = value; }
        }

        /// <summary>
        /// OK or Cancel in the view model: a dialog returns which, the start-up window closes.
        /// </summary>
        private void ViewModelOnButtonClick(object sender, EventArgs args)
        {
            if (ComponentDispatcher.IsThreadModal)
                DialogResult = ((MyControlEventArgs)args).IsOkPressed;
            else
                Close();
        }

        private void FormClosing(object sender, CancelEventArgs e)
        {
            ProfSelectControl.ViewModel.OnClosingForm();
        }
    }
}
