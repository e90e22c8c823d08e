/*
 * A WPF control that saves the current workspace under a vessel ID and workspace name, or creates
 * a new workspace from a vessel. The vessel combo box and the vessel list are kept in step by
 * index, and picking a vessel refills the workspace list from the view model, newest first. Save
 * As checks both names against the platform's invalid file name characters, asks before replacing
 * an existing workspace, and then hands off to ApplicationMenuCommands. Typed invalid characters
 * are rejected as they arrive. The view model is read from DataContext on Loaded, so the workspace
 * list and Save As both rely on that event having run.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using GALDALOR.Nauticus.Hull.ApplicationMenu.Commands;
using GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.UserControls
{
    /// <summary>
    /// Interaction logic for SaveAsControl.xaml
    /// </summary>
    public partial class SaveAsControl : UserControl
    {
        /// <summary>
        /// Resolved once in the constructor; SaveAs returns without any message when the storage
        /// service is null.
        /// </summary>
        private readonly IWorkspaceService WorkspaceService;
        private readonly IPluginStorageService PluginStorageService;
        /// <summary>
        /// Set only in SaveAsControl_OnLoaded; VesselAndWorkspaces and SaveAs both call into it.
        /// </summary>
        private ApplicationMenuViewModel appView;
        /// <summary>
        /// Used to reject typed text, to validate names in SaveAs, and to build the visible list of
        /// bad characters in its error message.
        /// </summary>
        private readonly char[] SpecialChars = System.IO.Path.GetInvalidFileNameChars();
        /// <summary>
        /// One command object for the control's lifetime; the new-from-vessel path writes its
        /// WorkspaceName and VesselID properties just before executing it.
        /// </summary>
        private readonly ApplicationMenuCommands appCommands = new ApplicationMenuCommands();

        public SaveAsControl()
        {
            InitializeComponent();
            WorkspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            PluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>();

            // Both vessel controls start with no selection, so no workspace list is shown until a
            // vessel is chosen.
            cmbVesselID.SelectedIndex = -1;
            lstViewVessels.SelectedIndex = -1;

            
        }
        
        private void SaveAsControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The current vessel is preselected only if the combo box already holds it; the
            // combo's selection handler then mirrors it into the vessel list.
            var vesselId = WorkspaceService?.CurrentWorkspace?.VesselId;
            if (!string.IsNullOrWhiteSpace(vesselId) && cmbVesselID.Items.Contains(vesselId))
                cmbVesselID.SelectedItem = vesselId;
            appView = DataContext as ApplicationMenuViewModel;
            // The shared-data notice shows only for a PluginWorkspace with shared ship data on; a
            // null or other workspace hides it. Hidden still keeps its layout space.
            if ((WorkspaceService.CurrentWorkspace as PluginWorkspace)?.UseSharedShipDataAndLibraries ?? false)
            {
                
                txtSharedInfo.Visibility = Visibility.Visible;
            }
            else
            {
                txtSharedInfo.Visibility = Visibility.Hidden;
            }
        }

        private void BtnNewFromVessel_OnClick(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {


            // Both name and vessel must be non-empty; if either is empty the same message appears
            // and the name and vessel selection are cleared.
            if (!String.IsNullOrEmpty(txtWorkspace.Text))
            {
                if (!String.IsNullOrEmpty(cmbVesselID.Text))
                {
                    appCommands.WorkspaceName = "";
                    appCommands.VesselID = "";
                    appCommands.WorkspaceName = txtWorkspace.Text;
                    appCommands.VesselID = cmbVesselID.Text;
                    appCommands.ProjectNewFromVesselCommand.Execute();

                    // The form resets after the command runs, so the next action starts blank.
                    txtWorkspace.Text = "";
                    cmbVesselID.Text = "";
                    cmbVesselID.SelectedIndex = -1;
                }
                else
                {
                    MessageBox.Show("Workspace or vessel can not be empty");
                    txtWorkspace.Text = "";
                    cmbVesselID.SelectedIndex = -1;
                }
            }
            else
            {
                MessageBox.Show("Workspace or vessel can not be empty");
                txtWorkspace.Text = "";
                cmbVesselID.SelectedIndex = -1;
            }

        }

        private void CmbVesselID_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Mirroring by index assumes the combo box and the list hold the vessels in the
                // same order; -1 clears the list too. The two selection handlers feed each other
                // until both hold the same index.
                var selectedIndex = cmbVesselID.SelectedIndex;
                lstViewVessels.SelectedIndex = selectedIndex;
            }
            catch (Exception ex)
            { Console.WriteLine( ex.Message); }
        }

        private void LstViewVessels_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox  lb = (ListBox)sender;
            // The workspace list is emptied on every vessel change, so a deselection leaves it
            // empty.
            if (lstViewWorkspaces.Items.Count != 0)
            {
                lstViewWorkspaces.Items.Clear();
            }

            if (lstViewVessels.SelectedItem != null)
            {
                // The item's ToString is used as the vessel ID.
                VesselAndWorkspaces(lb.SelectedItem.ToString());
                cmbVesselID.SelectedIndex = lb.SelectedIndex;

            }
        }

        private void VesselAndWorkspaces(string vessel)
        {
            try
            {
                
                // Workspaces are sorted by LastModified, newest first; any exception is written to
                // the console, and the items added before it stay in the list.
                foreach (var item in appView.GetWorkspaceInfo(vessel).OrderByDescending(p=> p.LastModified))
                {
                    lstViewWorkspaces.Items.Add(item);
                }
                
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
              
            }
        }


        private void BtnSaveAs_OnClick(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            try
            {
                // Earlier "Save" messages are cleared so the log shows only this attempt;
                // surrounding spaces are trimmed off both names.
                LogService.ClearMessageCategory("Save");
                SaveAs(cmbVesselID.Text.Trim(), txtWorkspace.Text.Trim());
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage("Save", "Save As failed. " + ex.Message, ex, true, null);
            }
        }

        private void SaveAs(string newVessel, string newWorkspaceName)
        {

            var currentWorkspace = WorkspaceService.CurrentWorkspace as PluginWorkspace;
            // With no PluginWorkspace open or no storage service, nothing happens and no message
            // is shown.
            if (currentWorkspace == null || PluginStorageService == null)
                return;

            if (!string.IsNullOrEmpty(newWorkspaceName) && !string.IsNullOrEmpty(newVessel))
            {
                // IndexOfAny gives -1 when no invalid character is present; both names must give
                // -1.
                int workspaceIndex = newWorkspaceName.IndexOfAny(SpecialChars);
                int vesselIndex = newVessel.IndexOfAny(SpecialChars);
                if (workspaceIndex == -1 && vesselIndex == -1)
                {
                    if (appView.WorkspaceExist(newVessel, newWorkspaceName))
                    {
                        if (MessageBox.Show(
                                "Workspace " + newWorkspaceName + " already exist for " + newVessel +
                                ".\nDo you want to replace?", "Confirm save as", MessageBoxButton.YesNo,
                                MessageBoxImage.Question) ==
                            MessageBoxResult.No)
                        {
                            return;
                        }

                        // The existing target is deleted when either the vessel or the
                        // workspace name differs from the current ones, compared
                        // case-insensitively; if both match, the save goes ahead without
                        // deleting first.
                        if (string.Compare(newVessel, currentWorkspace.VesselId, true) != 0 ||
                            string.Compare(newWorkspaceName, System.IO.Path.GetFileNameWithoutExtension(currentWorkspace.FileName), true) != 0)
                        {
                            // Example: the current workspace is vessel "V1", file "Hull". Saving
                            // as "v1"/"hull" matches, so nothing is deleted; saving as "V2"/"Hull"
                            // deletes the existing V2 workspace named Hull first.
                            appView.WorkspaceDelete(appCommands, newVessel, newWorkspaceName);
                        }

                    }
                    // An unset share checkbox (null) counts as false. The form is cleared only on
                    // this success path; the invalid-character path keeps the input so it can be
                    // corrected.
                    appCommands.ProjectSaveAs(newVessel, newWorkspaceName,
                        chkShareShipData.IsChecked.GetValueOrDefault());
                    txtWorkspace.Text = "";
                    cmbVesselID.Text = "";
                    cmbVesselID.SelectedIndex = -1;
                }
                else
                {
                    // Control characters are left out of the message because they can't be
                    // displayed.
                    StringBuilder invalidChars = new StringBuilder();
                    foreach (char c in SpecialChars)
                    {
                        if (!Char.IsControl(c))
                            invalidChars.Append(c);
                    }

                    MessageBox.Show(
                        "Following character can't be used for vessel or workspace name:\n" +
                        invalidChars.ToString() + "\n\nWorkspace is not saved.", "Wrong input",
                        MessageBoxButton.OK, MessageBoxImage.Information);

                }
            }
            else
            {
                MessageBox.Show("Workspace or vessel can not be empty", "Wrong Input",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                txtWorkspace.Text = "";
                cmbVesselID.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// A handled Enter key press goes no further in routing.
        /// </summary>
        private void Text_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                e.Handled = true;
            }
        }


        private void txtWorkspace_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !AreAllValidChars(e.Text);
        }

        private void cmbVesselTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !AreAllValidChars(e.Text);
        }

        private bool _gotVesselTxtBox;

        /// <summary>
        /// The combo box's editable text box exists only once its template is applied, so the
        /// lookup waits for the first RequestBringIntoView. The flag is set even when the box isn't
        /// found, so the lookup runs at most once.
        /// </summary>
        private void cmbVesselID_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            if (!_gotVesselTxtBox)
            {
                var txtBox = cmbVesselID.Template.FindName("PART_EditableTextBox", cmbVesselID) as System.Windows.Controls.TextBox;
                if (txtBox != null)
                {
                    txtBox.PreviewTextInput += cmbVesselTextBox_PreviewTextInput;
                }

                _gotVesselTxtBox = true;
            }
        }

        /// <summary>
        /// Returns false at the first invalid character; an empty string returns true.
        /// </summary>
        private bool AreAllValidChars(string text)
        {
            foreach (char c in text)
            {
                if (SpecialChars.Contains(c))
                    return false;
            }

            return true;
        }

    }
}
