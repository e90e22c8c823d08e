/*
 * Lets the user choose a vessel ID and export the current plugin workspace through
 * ExportToClassicViewModel. The constructor gets the workspace and storage services from the
 * shared container. The Loaded handler creates the view model, makes it the DataContext and fills
 * in the vessel ID from the open workspace. The combo box and the vessel list copy each other's
 * selected index. Clicking the ribbon button with Ctrl held opens the classic model viewer.
 * Otherwise it saves under the typed vessel ID, after a Yes/No confirmation if the view model
 * returns a warning.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel;
using ComboBox = ActiproSoftware.Windows.Controls.Ribbon.Controls.ComboBox;
using MessageBox = System.Windows.Forms.MessageBox;
using TextBox = System.Windows.Controls.TextBox;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.UserControls
{
    /// <summary>
    /// Interaction logic for ExportToClassicControl.xaml
    /// </summary>
    public partial class ExportToClassicControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Both services are resolved once, in the constructor; the click handler does nothing
        /// unless the workspace is a PluginWorkspace and the storage service is not null.
        /// </summary>
        private readonly IWorkspaceService WorkspaceService;
        private readonly IPluginStorageService PluginStorageService;

        public ExportToClassicControl()
        {
            InitializeComponent();
            WorkspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            PluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            var viewModel = new ExportToClassicViewModel();

            // Reads VesselDir only to run its getter, throwing the value away, before the view
            // model is bound.
            _ = viewModel.VesselDir;

            DataContext = viewModel;

            // Clears both selections at load; any index of -1 the combo passes on leaves the list
            // with no SelectedItem, so the list handler makes no change.
            cmbVesselID.SelectedIndex = -1;
            lstViewVessels.SelectedIndex = -1;

            if (WorkspaceService.CurrentWorkspace != null)
            {
                // Fills in the vessel ID from the open workspace; with no workspace the text is
                // left as it is.
                cmbVesselID.Text = (WorkspaceService.CurrentWorkspace).VesselId;
            }
        }

        // Sync ComboBox selection to ListBox
        private void CmbVesselID_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selection = cmbVesselID.SelectedIndex;
            // Copies the index as it is, so the two controls only stay matched while they list
            // vessels in the same order.
            lstViewVessels.SelectedIndex = selection;
        }

        private void CmbVesselID_OnTextChanged(object sender, TextChangedEventArgs e)
        {
        }

        // Sync ListBox selection to ComboBox
        private void LstViewVessels_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var box = sender as System.Windows.Controls.ListBox;
            // A null selection is not copied back, so clearing the list never clears the combo
            // box.
            if (lstViewVessels.SelectedItem != null)
            {
                cmbVesselID.SelectedIndex = box.SelectedIndex;
            }
        }

        // Export To Classic
        private void BtnSaveTo_OnClick(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            // Validate Save Options
            if (WorkspaceService.CurrentWorkspace is PluginWorkspace && PluginStorageService != null)
            {
                var dataContext = DataContext as ExportToClassicViewModel;

                // Holding Ctrl makes the click open the classic model viewer instead; errors are
                // only logged, and the method returns without exporting.
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    try
                    {
                        dataContext.ShowClassicModelViewer();
                    }
                    catch (Exception ex)
                    {
                        LogService.Log.Error("Fail to ShowClassicModelViewer.", ex);
                    }
                    return;
                }

                if (!string.IsNullOrEmpty(cmbVesselID.Text))
                {
                    // An empty or whitespace warning exports at once; otherwise the export runs
                    // only if the user answers Yes.
                    string warningMsg = dataContext.BeforeSaveMessage(cmbVesselID.Text);

                    if (string.IsNullOrWhiteSpace(warningMsg) ||
                        System.Windows.MessageBox.Show(warningMsg,
                            "Export to old Nauticus Hull (before version 20)?", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
                        try
                        {
                            // Save to Classic
                            dataContext.SaveToClassic(cmbVesselID.Text);
                        }
                        catch (Exception ex)
                        {
                            // A failed export is logged and also shown to the user with the
                            // exception message added.
                            LogService.Log.Error("Fail to export.", ex);
                            System.Windows.MessageBox.Show("Fail to export.\n" + ex.Message);
                        }
                }
                else
                {
                    System.Windows.MessageBox.Show("VesselID can not be empty");
                }
            }
        }


    }
}
