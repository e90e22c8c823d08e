/*
 * Window that hosts the tank-plan and compartments editor and records how the user left it. OK
 * marks changes applied and closes. Cancel, or any close without OK or Cancel, sets the host's
 * Canceled flag. Apply pushes edits into the host without closing.
 */
namespace GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.UserControls
{
    using System.ComponentModel;
    using System.Windows;
    using ActiproSoftware.Windows.Controls.Ribbon.Controls;
    using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.ViewModels;

    public partial class CompAndLoadsDialog : Window
    {
        #region Public Constructors

        public CompAndLoadsDialog()
        {
            this.InitializeComponent();
            this.OkOrCancelClicked = false;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Once Apply has been pressed this stays true, even if the dialog is later canceled or
        /// closed.
        /// </summary>
        public bool IsModificationApplied { get; private set; }

        #endregion

        #region Private Properties

        private bool OkOrCancelClicked { get; set; }

        #endregion

        #region Private Methods

        private void BtnOK_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            this.OkOrCancelClicked = true;
            this.IsModificationApplied = true;
            this.Close();
        }

        private void BtnCancel_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            neoTankPlanAndCompAndLoadsHost.Canceled = true;
            this.OkOrCancelClicked = true;
            this.Close();
        }

        /// <summary>
        /// Closing runs for every close, including those started by OK and Cancel, so
        /// OkOrCancelClicked keeps an OK close from being flagged as canceled.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!this.OkOrCancelClicked)
            {
                neoTankPlanAndCompAndLoadsHost.Canceled = true;
            }
        }

        private void BtnApply_Click(object sender, ExecuteRoutedEventArgs e)
        {
            neoTankPlanAndCompAndLoadsHost.Apply();
            this.IsModificationApplied = true;
        }

        #endregion
    }
}
