/*
 * Lets the user create a workspace for a vessel and browse the existing workspaces of each vessel.
 * The vessel combo box and the vessel list mirror each other's selected index, and choosing a
 * vessel refills the workspace list and the shared-data checkbox. Workspace and vessel names are
 * filtered against invalid file-name characters while typing and checked again on create, where
 * the command object receives the names and runs. After a create, a workspace with no items is
 * announced through the event aggregator and its vessel is added to the view model. The view model
 * is only picked up on Loaded, which must happen before any handler that uses it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.Hull.ApplicationMenu.Commands;
using GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Sesam.Commons.ApplicationCore;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;
using WorkspaceChangeAction = GALDALOR.Commons.Plugin.Messages.WorkspaceChangeAction;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.UserControls
{
    public partial class NewWorkspaceControl
    {
        /// <summary>
        /// Platform set of characters not allowed in file names; used both for keystroke filtering
        /// and for the final check on create.
        /// </summary>
        private readonly char[] SpecialChars = Path.GetInvalidFileNameChars();
        /// <summary>
        /// Null until Loaded runs, and also null if the DataContext is not an
        /// ApplicationMenuViewModel.
        /// </summary>
        private ApplicationMenuViewModel appView;
        private readonly ApplicationMenuCommands appCommands = new ApplicationMenuCommands();
        private readonly IWorkspaceService WorkspaceService;
        private readonly IPluginStorageService PluginStorageService;
        private readonly IPluginService PluginService;
        private readonly IEventAggregator EventAggregator;

        public NewWorkspaceControl()
        {
            InitializeComponent();

            WorkspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            PluginService = ServiceContainer.Current.Resolve<IPluginService>();
            PluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
            EventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
        }

        private void NewWorkspaceControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            appView = DataContext as ApplicationMenuViewModel;
        }

        private void BtnNewFromVessel_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                NewWorkspace(txtWorkspace.Text, cmbVesselID.Text);
                // The cursor is cleared again in finally, so it is also reset when creation
                // throws.
                Mouse.OverrideCursor = null;
            }
            catch (Exception ex)
            {
                LogService.Error(ex, true, false);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private void CmbVesselID_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var selIdx = cmbVesselID.SelectedIndex;
                // The list's handler writes the same index back, and an unchanged index does not
                // raise SelectionChanged again, so the two controls do not loop.
                lstViewVessels.SelectedIndex = selIdx;
            }
            catch (Exception ex)
            {
                LogService.Error(ex, true, false);
            }
        }

        private void LstViewVessels_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var v = sender as ListBox;
                // Clearing first keeps the previous vessel's workspaces from lingering, including
                // when the selection becomes empty.
                if (lstViewWorkspaces.Items.Count != 0)
                {
                    lstViewWorkspaces.Items.Clear();
                }

                if (lstViewVessels.SelectedItem != null)
                {
                    var vessel = v.SelectedItem.ToString();
                    VesselAndWorkspaces(vessel);
                    cmbVesselID.SelectedIndex = v.SelectedIndex;
                }
            }
            catch (Exception ex)
            {
                LogService.Error(ex, true, false);
            }
        }

        void VesselAndWorkspaces(string vessel)
        {
            try
            {
                // Workspaces are listed newest first by LastModified.
                foreach (var workspaceInfo in appView.GetWorkspaceInfo(vessel).OrderByDescending(p => p.LastModified))
                {
                    lstViewWorkspaces.Items.Add(workspaceInfo);
                }

                // When shared data is inactive, the checkbox keeps whatever state it already had.
                if (appView.IsSharedDataActive)
                {
                    ShareShipData.IsChecked = PluginWorkspace.IsSharedDataPresent(vessel);
                }
            }
            catch (Exception ex)
            {
                LogService.Error(ex, true, false);
            }
        }

        private void Text_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter with both fields filled creates the workspace; otherwise the key is marked
                // handled so it has no further effect.
                if (!string.IsNullOrWhiteSpace(txtWorkspace.Text) && !string.IsNullOrWhiteSpace(cmbVesselID.Text))
                {
                    try
                    {
                        MouseCursor.SetBusyState();
                        NewWorkspace(txtWorkspace.Text, cmbVesselID.Text);
                    }
                    catch (Exception ex)
                    {
                        LogService.Error("Create new workspace fail. ", ex, true, false);
                    }
                }
                else
                {
                    e.Handled = true;
                }
            }
        }

        private void txtWorkspace_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Any invalid character rejects the whole input chunk. For example, typing ':' on
            // Windows is blocked.
            e.Handled = !AreAllValidChars(e.Text);
        }

        private void cmbVesselTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !AreAllValidChars(e.Text);
        }

        /// <summary>
        /// The combo box's editable text box exists only after its template is applied, so it is
        /// hooked lazily on the first bring-into-view request.
        /// </summary>
        private bool _gotVesselTxtBox = false;

        private void cmbVesselID_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            if (!_gotVesselTxtBox)
            {
                var tboxX = cmbVesselID.Template.FindName("PART_EditableTextBox", cmbVesselID) as System.Windows.Controls.TextBox;
                if (tboxX != null)
                {
                    tboxX.PreviewTextInput += cmbVesselTextBox_PreviewTextInput;
                }

                // The flag is set even when the text box was not found, so the hook is never
                // retried.
                _gotVesselTxtBox = true;
            }
        }

        private bool AreAllValidChars(string text)
        {
            foreach (char c in text)
            {
                if (SpecialChars.Contains(c))
                {
                    return false;
                }
            }

            return true;
        }

        private void NewWorkspace(string workspace, string vesselId)
        {
            if (!string.IsNullOrWhiteSpace(workspace) && !string.IsNullOrWhiteSpace(vesselId))
            {
                workspace = workspace.Trim();
                vesselId = vesselId.Trim();
                // After trimming, the names are checked once more as the last gate before the
                // command runs; -1 from both means no invalid character.
                var workIdx = workspace.IndexOfAny(SpecialChars);
                var vesselIdx = vesselId.IndexOfAny(SpecialChars);
                if (workIdx == -1 && vesselIdx == -1)
                {
                    appCommands.WorkspaceName = "";
                    appCommands.VesselID = "";
                    appCommands.WorkspaceName = workspace;
                    appCommands.VesselID = vesselId;
                    // The command runs only after both names have been assigned.
                    appCommands.ProjectNewFromVesselCommand.Execute();

                    var workspaces = WorkspaceService.CurrentWorkspace;
                    if (workspaces != null)
                    {
                        ((PluginWorkspace)workspaces).UseSharedShipDataAndLibraries = appView.UseSharedShipDataAndLibaries;
                        // An empty workspace is treated as freshly created: the Add event is
                        // published and the vessel is added. A failure to publish is logged, but
                        // the vessel is still added.
                        if (WorkspaceService.CurrentWorkspace.Items.Count == 0)
                        {
                            try
                            {
                                EventAggregator?.Publish(new WorkspaceChanged(WorkspaceChangeAction.Add, PluginService.Workspace));
                            }
                            catch (Exception ex)
                            {
                                LogService.Error(ex, true, false);
                            }

                            appView.VesselCollection.Add(vesselId);
                        }
                    }

                    // The inputs are cleared only after a successful attempt, so rejected names
                    // stay editable.
                    txtWorkspace.Text = "";
                    cmbVesselID.Text = "";
                    cmbVesselID.SelectedIndex = -1;
                }
                else
                {
                    var sb = new StringBuilder();
                    foreach (char c in SpecialChars)
                    {
                        // Control characters are left out so the message lists only printable
                        // forbidden characters.
                        if (!char.IsControl(c))
                        {
                            sb.Append(c);
                        }
                    }

                    MessageBox.Show("Following character can't be used for vessel or workspace name:\n" + sb.ToString(), "Wrong input", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            else
            {
                // Whitespace-only names land here too, because they are checked before trimming.
                MessageBox.Show("Workspace or vessel can not be empty", "Wrong input", MessageBoxButton.OK, MessageBoxImage.Information);
                txtWorkspace.Text = "";
                cmbVesselID.SelectedIndex = -1;
            }
        }
    }
}
