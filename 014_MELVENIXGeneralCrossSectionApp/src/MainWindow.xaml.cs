using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Nauticus.GeneralCrossSection.Plugin.Commands;
using System;
using System.ComponentModel;
using System.Windows;
using GALDALOR.Commons.Plugin.Interfaces;

namespace MELVENIX.GeneralCrossSectionApp
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : IUserControl
    {
        /// <summary>
        /// The program name is set before InitializeComponent so the workspace has it before any
        /// child control is created.
        /// </summary>
        public MainWindow()
        {
            // Setting the active program.
            PluginWorkspace.ActiveProgramName = "Section Properties";
            
            InitializeComponent();
            // The view model is created after InitializeComponent; its constructor has already
            // clamped the saved bounds, so the two-way bindings apply them as the window first
            // shows.
            DataContext = new MainWindowViewModel();
            Loaded += MainWindowLoaded;
            Closing += MainWindowClosing;
            Closed += MainWindowClosed;
        }

        object IUserControl.Tag => Tag;

        /// <summary>
        /// Handle loading of the window.
        /// </summary>

        private void MainWindowLoaded(object sender, RoutedEventArgs e)
        {
            // Restore layout of the panels.
            mainDockingViewControl.LoadWindowLayout();

            // Detect command line arguments.
            var file = App.ArgumentStartUpInputFile;

            // A null or empty startup argument means nothing is opened; only the panel layout is
            // restored.
            if (!string.IsNullOrEmpty(file))
            {
                // Check if file is a GCS file.
                if (file.ToUpper().EndsWith("XSECT"))
                {
                    // Check if we have a workspace
                    if (ServiceContainer.Current.Resolve<IWorkspaceService>() is WorkspaceService workspaceService &&
                        workspaceService.CurrentWorkspace is PluginWorkspace)
                    {
                        // Import GCS file and insert it as an active model.
                        GeneralCrossSectionCommands.ImportGeneralCrossSectionFile(file);
                    }
                }
            }
        }

        /// <summary>
        /// Handle closing of the window.
        /// </summary>
        private void MainWindowClosing(object sender, CancelEventArgs e)
        {
            // A view model that is missing or of another type gives null here, which is not false,
            // so the close goes ahead.
            if ((DataContext as MainWindowViewModel)?.CanClose() == false)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Handle closed of the window.
        /// </summary>
        private async void MainWindowClosed(object sender, EventArgs e)
        {
            // The layout is awaited before OnClosed, because OnClosed calls Exit on the
            // application service and the panels must be stored first.
            if (DataContext is MainWindowViewModel viewModel)
            {
                // Store layout of the panels.
                await mainDockingViewControl.StoreWindowLayout();

                viewModel.OnClosed();
            }
        }

        /// <summary>
        /// Handle main window on drop event.
        /// </summary>
        private void MainWindowOnDrop(Object sender, DragEventArgs e)
        {
            try
            {
                // This may be null if the service is of another type; the workspace check below
                // uses the null-conditional for that reason.
                var wm = ServiceContainer.Current.Resolve<IWorkspaceService>() as WorkspaceService;

                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    string[] fileNames = (string[])e.Data.GetData(DataFormats.FileDrop);

                    if (fileNames != null)
                    {
                        // Only the first dropped file is used; any others are ignored.
                        string fileName = fileNames[0];

                        // Check if file is a GCS file
                        if (fileName.ToUpper().EndsWith("XSECT"))
                        {
                            // Check if we have a workspace
                            if (wm?.CurrentWorkspace is PluginWorkspace)
                            {
                                // Import GCS file and insert it as an active model.
                                GeneralCrossSectionCommands.ImportGeneralCrossSectionFile(fileName);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading or importing the dropped file ends here, so a bad drop
                // shows a message and does not end the drag handler with an exception.
                LogService.Error(ex, true, false);
                MessageBox.Show(ex.Message, "Fail to drop file", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
