/*
 * Copies what the user types into the two password boxes into SqlServerSettingsViewModel, because
 * PasswordBox.Password cannot be data-bound. One handler serves both boxes and tells them apart by
 * sender. When the view model raises IsSetAdminCompleted, the admin box is cleared.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.WorkflowManager.Models;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.NMCP.Explorer.ViewModel;

namespace GALDALOR.NMCP.Explorer.View
{
    /// <summary>
    /// SqlServerSettingsView.xaml 的交互逻辑
    /// </summary>
    public partial class SqlServerSettingsView : UserControl
    {
        public SqlServerSettingsView()
        {

            InitializeComponent();

            // Subscribes only if DataContext is already a SqlServerSettingsViewModel once
            // InitializeComponent returns. A DataContext assigned later never gets this handler.
            var context = this.DataContext as SqlServerSettingsViewModel;
            if (context != null)
            {
                context.IsSetAdminCompleted += Context_IsSetAdminCompleted;
            }
        }

        private void Context_IsSetAdminCompleted()
        {
            AdminPermission.Clear();
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var context = this.DataContext as SqlServerSettingsViewModel;

            if (context != null)
            {
                // Compared by reference, so a box other than these two changes nothing.
                if (sender == this.PWBox)
                {
                    context.DatabasePassword = this.PWBox.Password;
                }
                else if(sender == this.AdminPermission)
                {
                    context.AdminPermission = this.AdminPermission.Password;
                }
            }
        }
    }
}
