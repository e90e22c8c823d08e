/*
 * Code-behind for the general settings page, bound to a GeneralSettingsViewModel built from the
 * preferences service. Folder buttons open a folder browser and write the chosen path to a text
 * box. The server button also writes it to the storage service. The multi-user check box shows or
 * hides the four server-related controls, which start hidden when multi-user mode is off. Removing
 * a recent vessel folder takes two steps: ContextMenuOpening records the folder under the cursor
 * in _tmpVesselFolderToBeRemoved, and MenuItemRemove_Click uses that value and then clears it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

using OBBEBEX.Sigma.ApplicationCore;

using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Nauticus.Hull.ApplicationMenu.Helpers;
using GALDALOR.Sesam.Commons.ApplicationCore;
using MessageBox = System.Windows.MessageBox;
using Path = System.IO.Path;
using GALDALOR.Commons.Plugin.Messages;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu
{
    /// <summary>
    /// Interaction logic for GeneralSettingsView.xaml
    /// </summary>
    public partial class GeneralSettingsView : UserControl
    {
        GeneralSettingsViewModel genViewModel;
        /// <summary>
        /// Both services are resolved from ServiceContainer.Current when the field initializers
        /// run, before the constructor body. storageService is null if the resolved service is not
        /// a PluginStorageService, and the folder handlers then do nothing.
        /// </summary>
        IPreferencesService preferencesService = ServiceContainer.Current.Resolve<IPreferencesService>();
        private GALDALOR.Commons.Plugin.Storage.PluginStorageService storageService = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;

        public GeneralSettingsView()
        {
            genViewModel = new GeneralSettingsViewModel(preferencesService);
            InitializeComponent();

            this.DataContext = genViewModel;
            // Uses the static multi-user flag at construction time. Afterwards, only the
            // multi-user check box handlers change the visibility of these four controls.
            if (!PluginStorageService.IsMultiUserEnabled)
            {
                labelServerFolder.Visibility = Visibility.Collapsed;
                txtServerFolder.Visibility = Visibility.Collapsed;
                btnServerDir.Visibility = Visibility.Collapsed;
                ChkShowDepotInTree.Visibility = Visibility.Collapsed;
            }
        }

        private void btnClientDir_Click(object sender, ExecuteRoutedEventArgs e)
        {
            try
            {
                if (storageService == null) return;

                // Holding Ctrl while clicking skips the dialog. The view model gets a fixed
                // vessels path, while the text box shows ClientRoot combined with
                // VesselsDirectoryName.
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    genViewModel.UpdateVesselAndLocalFolder(@"C:\MELVENIX\WorkSpaces\NAUTICUSHULL\Vessels");
                    txtLocalFolder.Text = System.IO.Path.Combine(storageService.ClientRoot ,WorkspaceService.VesselsDirectoryName);
                    txtLocalFolder.Focus();
                    return;
                }

                // The browser opens at the client vessels folder. On OK, only the text box is set
                // here, and nothing is stored in storageService. Disposal of the dialog is left to
                // the using block.
                using (var dialog = new System.Windows.Forms.FolderBrowserDialog
                {
                    SelectedPath = System.IO.Path.Combine(storageService.ClientRoot, WorkspaceService.VesselsDirectoryName),
                    Description = "Choose a folder and click OK to set it to the current vessels folder"
                })
                {
                    var result = dialog.ShowDialog();
                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        txtLocalFolder.Text = dialog.SelectedPath;
                        txtLocalFolder.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is only written to the console, so the user gets no message.
                Console.WriteLine(ex.Message);
            }
        }

        private void BtnServerDir_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            try
            {
                if (storageService == null) return;
                using (var dialog = new System.Windows.Forms.FolderBrowserDialog
                {
                    SelectedPath = storageService.ServerRoot,
                    Description = "Choose a folder and click OK to set it to the current server folder"
                })
                {
                    var result = dialog.ShowDialog();
                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        // The storage service is written first, and its ServerRoot is then copied
                        // into the view model and the text box, so all three hold the same path.
                        storageService.ServerRoot = dialog.SelectedPath;
                        genViewModel.ServerFolder = storageService.ServerRoot;
                        txtServerFolder.Text = genViewModel.ServerFolder;
                        txtServerFolder.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            
        }

        private void EnableMultiuser_OnChecked(object sender, RoutedEventArgs e)
        {
            // Checking the box loads ServerFolder from the saved setting, not from
            // storageService.ServerRoot.
            genViewModel.ServerFolder = Properties.Settings.Default.ServerFolder;
            labelServerFolder.Visibility = Visibility.Visible;
            txtServerFolder.Visibility = Visibility.Visible;
            btnServerDir.Visibility = Visibility.Visible;
            ChkShowDepotInTree.Visibility = Visibility.Visible;
        }

        private void EnableMultiuser_OnUnchecked(object sender, RoutedEventArgs e)
        {
            labelServerFolder.Visibility = Visibility.Collapsed;
            txtServerFolder.Visibility = Visibility.Collapsed;
            btnServerDir.Visibility = Visibility.Collapsed;
            ChkShowDepotInTree.Visibility = Visibility.Collapsed;
        }

        private void SettingsChanged(object sender, RoutedEventArgs e)
        {
            // Publishes an empty SettingsChanged message through the event aggregator, which is
            // resolved again on every call.
            ServiceContainer.Current.Resolve<IEventAggregator>().Publish(new GALDALOR.Commons.Plugin.Messages.SettingsChanged());
        }

        private string _tmpVesselFolderToBeRemoved = string.Empty;
        /// <summary>
        /// The folder is taken from the DataContext of the element that opened the menu. If that
        /// text is blank, setting Handled cancels the menu, so Remove cannot run without a target.
        /// </summary>
        private void txtLocalFolder_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            _tmpVesselFolderToBeRemoved = string.Empty;
            var src = e.OriginalSource as FrameworkElement;
            if (src != null)
            {
                _tmpVesselFolderToBeRemoved = src.DataContext.ToString();
                Console.WriteLine(_tmpVesselFolderToBeRemoved);
            }
            if (string.IsNullOrWhiteSpace(_tmpVesselFolderToBeRemoved))
            {
                e.Handled = true;
            }
        }

        private void MenuItemRemove_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens unless the context menu stored a folder. The view model list is
            // changed only after the user confirms and RecentFilesList reports a successful
            // removal.
            if (!string.IsNullOrEmpty(_tmpVesselFolderToBeRemoved))
            {
                MessageBoxResult result = MessageBox.Show(System.Windows.Application.Current.MainWindow,"Remove '" + _tmpVesselFolderToBeRemoved + "' from list of recent vessel folders?"
                    , "Remove",MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes)
               {
                    bool done = RecentFilesList.CurrentInstance.RemoveVesselFolder(_tmpVesselFolderToBeRemoved);
                    if (done)
                    {
                        GeneralSettingsViewModel vm = base.DataContext as GeneralSettingsViewModel;
                        if (vm != null)
                        {
                            if (vm.RecentVesselFolders.Contains(_tmpVesselFolderToBeRemoved))
                            {
                                vm.RecentVesselFolders.Remove(_tmpVesselFolderToBeRemoved);                                    
                            }
                        }
                    }
                }
            }
            // Cleared on every path, so a later Remove click cannot act on a stale folder.
            _tmpVesselFolderToBeRemoved = string.Empty;
        }
    }
}
