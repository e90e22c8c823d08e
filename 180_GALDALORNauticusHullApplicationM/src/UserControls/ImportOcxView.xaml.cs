/*
 * Code-behind for an import view: one button picks a source file into txtSource. Another picks a
 * zip target path into siInputFilePath, forcing its extension to match the chosen filter. Tree
 * selection changes are passed to an ImportOcxViewModel found in DataContext. Dialog errors are
 * logged to the "ImportData" logger instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel;
using Microsoft.Win32;
using log4net;
using GALDALOR.Commons.Plugin.Container.ViewModels;
using GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.UserControls
{
    /// <summary>
    /// Interaction logic for ImportOcxView.xaml
    /// </summary>
    public partial class ImportOcxView : UserControl
    {
        public ImportOcxView()
        {
            InitializeComponent();
        }


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Configure open file dialog box
                var dlg = new OpenFileDialog();
                dlg.Title = "Import data";
                dlg.Multiselect = false;
                dlg.ValidateNames = true;
                // Five filter entries. FilterIndex counts them from 1.
                dlg.Filter = "OCX files (*.3docx,*.xml)|*.3docx;*.xml|Xml files (*.xml)|*.xml|Known files (*.xml,*.nhx)|*.xml;*.nhx|Workspace files (*.nhx)|*.nhx|All Files (*.*)|*.*";

                // Show open file dialog box
                bool? result = dlg.ShowDialog(Application.Current.MainWindow);

                // Process open file dialog box results 
                if (result == true && !String.IsNullOrEmpty(dlg.FileName))
                {
                    // The path is only taken when the dialog is confirmed with a non-empty file
                    // name.
                    txtSource.Text = dlg.FileName;
                }
            }
            catch (Exception exception)
            {
                LogManager.GetLogger("ImportData").Error("Fail to browse for file", exception);

            }

        }

        private void SiInputButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Configure save file dialog box
                var fileDialog = new SaveFileDialog();
                fileDialog.Title = "Export data";
                fileDialog.ValidateNames = true;
                fileDialog.AddExtension = true;
                fileDialog.DefaultExt = "zip";
                fileDialog.CheckPathExists = true;
                fileDialog.OverwritePrompt = true;
                // Filter 1 stands for .3docz and filter 2 for .zip, in the same order as the
                // extensions list below.
                fileDialog.Filter = "Zip file (*.3docz)|*.3docz|Zip file (*.zip)|*.zip";

                // Show save file dialog box
                bool? result = fileDialog.ShowDialog(Application.Current.MainWindow);

                // Process save file dialog box results 
                if (result == true)
                {
                    var extensions = new List<string> { ".3docz", ".zip" };
                    // Falls back to "siInputFile" when the chosen path has no file-name part.
                    siInputFilePath.Text = Path.GetFileName(fileDialog.FileName) == string.Empty ? "siInputFile" : fileDialog.FileName;

                    // FilterIndex - 1 picks the expected extension. The comparison lower-cases
                    // first, so "HULL.ZIP" under filter 2 is kept. "hull.zip" under filter 1 does
                    // not match ".3docz" and becomes "hull.zip.3docz".
                    if (Path.GetExtension(fileDialog.FileName.ToLowerInvariant()) != extensions[fileDialog.FilterIndex - 1] || Path.GetExtension(fileDialog.FileName) == string.Empty)
                    {
                        siInputFilePath.Text += extensions[fileDialog.FilterIndex - 1];
                    }
                }
            }
            catch (Exception exception)
            {
                LogManager.GetLogger("ImportData").Error("Fail to browse for file", exception);

            }
        }

        /// <summary>
        /// A selection that is not an ImportDataTreeNodeViewModel sets the view model's
        /// SelectedItem to null. If DataContext is not that view model, nothing happens.
        /// </summary>
        private void TreeView_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var vm = DataContext as ImportOcxViewModel;
            if (vm != null)
            {
                vm.SelectedItem = e.NewValue as ImportDataTreeNodeViewModel;

            }
        }
    }
}
