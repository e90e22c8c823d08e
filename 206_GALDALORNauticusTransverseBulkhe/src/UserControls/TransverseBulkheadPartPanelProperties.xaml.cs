/*
 * Properties panel for a transverse bulkhead part. Both button handlers act on the DataContext
 * only when it is a TransverseBulkheadPropertiesViewModel, and do nothing otherwise. The hull-form
 * update runs only after the UpdateFromHullform dialog is confirmed.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.CrossSection.Plugin.UserControls;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.ViewModels;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.UserControls
{
    /// <summary>
    /// Panel for transverse bulkhead properties.
    /// </summary>
    public partial class TransverseBulkheadPartPanelProperties : UserControl, IUserControl
    {
        public TransverseBulkheadPartPanelProperties()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Exposes the control's own Tag through the explicit IUserControl member.
        /// </summary>
        object IUserControl.Tag => this.Tag;

        private void ButtonPosition_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as TransverseBulkheadPropertiesViewModel)?.EditTransverseBulkhead();
        }

        private void ButtonUpdateFromHullForm_Click(object sender, RoutedEventArgs e)
        {
            var dlgUpdateFromHullform = new UpdateFromHullform();
            dlgUpdateFromHullform.Owner = Application.Current.MainWindow;
            // ShowDialog returns a nullable bool, so a false or null result, such as closing the
            // window, skips the update.
            if(dlgUpdateFromHullform.ShowDialog() == true)
            {
                // The update of the outer shell and up from here can take some time.
                MouseCursor.SetBusyState();
                if (this.DataContext is TransverseBulkheadPropertiesViewModel tvm)
                { 
                    tvm.UpdateOuterShellFromHullform();
                }
            }

        }
    }
}
