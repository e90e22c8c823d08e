/*
 * Ribbon that adds analyses chosen from a popup list. Its DataContext is expected to be the shared
 * RCA_Commands. A double click or OK takes the selected items and runs NewAnalysisCommand on each
 * one the command accepts. Opening the popup enables the list and buttons only when the current
 * workspace is a PluginWorkspace.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.Commands;
using GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.Model;

namespace GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for RCA_Ribbon.xaml
    /// </summary>
    public partial class RCA_Ribbon : UserControl, IUserControl
    {
        public RCA_Ribbon()
        {
            InitializeComponent();
        }

        private void ListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click closes the popup before adding, while OK adds and leaves it open.
            btnNew.IsPopupOpen = false;
            DoAddAnalyses();
            e.Handled = true;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            DoAddAnalyses();
            e.Handled = true;
        }

        /// <summary>
        /// Cancel closes the popup, as a double click does, and adds nothing.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            btnNew.IsPopupOpen = false;
            e.Handled = true;
        }

        private void DoAddAnalyses()
        {
            // With any other DataContext nothing is added and nothing is logged.
            if (DataContext is RCA_Commands cmds)
            {
                try
                {
                    // The loop works on a copy of the selection rather than the live collection;
                    // CopyTo throws if an item is not an Analysis, and the catch below logs that.
                    Analysis[] Arr = new Analysis[listBtn.SelectedItems.Count];
                    listBtn.SelectedItems.CopyTo(Arr, 0);

                    foreach (Analysis analysis in Arr)
                    {
                        // Null items and analyses the command refuses are skipped one by one; with
                        // three selected and the second refused, the first and third are added.
                        if ((analysis != null) && (cmds.NewAnalysisCommand.CanExecute(analysis)))
                        {
                            cmds.NewAnalysisCommand.Execute(analysis);
                        }
                    }

                }
                catch (Exception e)
                {
                    // An exception ends the loop, so analyses already added stay added and the
                    // rest are not tried.
                    LogService.Error("Fail to add analysis. " + e.Message, MethodBase.GetCurrentMethod(), e);
                }
            }
        }

        /// <summary>
        /// Null when there is no current workspace or when it is not a PluginWorkspace, because of
        /// the as cast.
        /// </summary>
        private PluginWorkspace Workspace =>
                    (ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace);

        private void PopupButtonBase_OnPopupOpening(object sender, ActiproSoftware.Windows.CancelRoutedEventArgs e)
        {
            try
            {
                // If the lookup throws, the error is logged and the controls keep their earlier
                // enabled state.
                listBtn.IsEnabled = BtnOk.IsEnabled = BtnCancel.IsEnabled = (Workspace != null);
            }
            catch (Exception ex)
            {
                LogService.Error(ex);
            }
        }

        #region Private Helpers
        object IUserControl.Tag => base.Tag;
        #endregion
    }
}
