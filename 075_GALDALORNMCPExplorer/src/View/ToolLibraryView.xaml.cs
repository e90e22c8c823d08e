/*
 * Fetches the calculation tool library from the service container at construction, unless the
 * database is offline. In that case it warns the user and leaves the library unset. EnterTool then
 * passes the library and the logged-on user into ToolLibraryViewModel before the base entry runs.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.Models;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.NMCP.Explorer.View
{
    /// <summary>
    /// ToolLibraryView.xaml 的交互逻辑
    /// </summary>
    public partial class ToolLibraryView : MVVMTool
    {

        /// <summary>
        /// Stays null when construction happened while offline.
        /// </summary>
        private ICalculationToolLibrary _library;
        public ToolLibraryView()
        {
            InitializeComponent();

            if(GALDALOR.NMCP.WorkflowManager.Models.OfflineService.IsOffline)
            {
                System.Windows.MessageBox.Show(
                       "Database does not exist or is inaccessible. \r\n\r\nPlease check your 'Settings -> Database connection' and try again,\r\nor contact your system administrator if the problem persists.", "Nauticus Machinery"
                       , MessageBoxButton.OK, MessageBoxImage.Hand);

                // Returning here skips the service lookup, so _library remains null.
                return;
            }

            _library= ServiceContainer.Current.GetObject<ICalculationToolLibrary>();
        }

        public override void EnterTool()
        {
            if (GALDALOR.NMCP.WorkflowManager.Models.OfflineService.IsOffline)
            {
                // base.EnterTool is skipped as well, so the tool is never entered while offline.
                return;
            }

            // If DataContext is another type, nothing is assigned, but base.EnterTool still runs.
            if(this.DataContext is ViewModel.ToolLibraryViewModel context)
            {
                context.ToolLibrary = _library;
                context.CurrentUser = Utility.LogonUser;
            }
            base.EnterTool();
        }
    }
}
