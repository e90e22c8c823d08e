/*
 * Backs the workspace's frame table commands. They create an empty frame table concept, import one
 * from an XML file picked in a dialog or given as a path, and load one silently from a file or a
 * ship model. The can-execute checks read the current workspace through the injected workspace
 * service, while VesselId and the dialog import resolve that service from the service container.
 * Imports run inside undo transactions held in the shared _undoRedoService field. Successful
 * changes are announced through the event aggregator. Errors are written to the console, except in
 * SilentImportFrameTable, which rethrows them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Sesam.Commons.ApplicationCore;
using Microsoft.Win32;
using System.Windows.Input;
using System.IO;
using GALDALOR.Nauticus.Hull.CsisModel;
using QuantityTypes;
using CommandBinding = System.Windows.Input.CommandBinding;
using CommandManager = System.Windows.Input.CommandManager;

namespace GALDALOR.Nauticus.FrameTable.Plugin.Commands
{
    public class FrameTableCommands
    {
        private readonly IEventAggregator eventAggregator;
        private readonly IWorkspaceService workspaceService;
        private readonly IPluginStorageService pluginStorageService;
        /// <summary>
        /// Each import call sets this field to the current workspace's undo service. The dialog
        /// import's finally block ends the transaction on whatever service this field then refers
        /// to.
        /// </summary>
        private IUndoRedoService _undoRedoService;

        public FrameTableCommands(IEventAggregator eventAggregator, IWorkspaceService workspaceService, IPluginStorageService pluginStorageService)
        {
            this.eventAggregator = eventAggregator;
            this.workspaceService = workspaceService;
            this.pluginStorageService = pluginStorageService;

            // Enablement rules: New needs a workspace without a frame table, Import needs only a
            // workspace, and Export needs a workspace that has one.
            NewFrameTableCommand = new DelegateCommand(NewFrameTable, CanNewFrameTable);
            // RelayCommand hands the command parameter through, so a file path bound as the
            // parameter reaches ImportFrameTable and takes the silent route.
            ImportFrameTableCommand = new RelayCommand(param => ImportFrameTable(param), param => CanImportFrameTable(param));
            ExportFrameTableCommand = new DelegateCommand(ExportFrameTable, CanExportFrameTable);
            // A class-level binding on Window lets the routed GlobalCommands.ImportFrameTable,
            // raised from any window, run the same import with its parameter.
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.ImportFrameTable, Command_ImportFrameTable));
        }

        public DelegateCommand NewFrameTableCommand { get; private set; }

        public RelayCommand ImportFrameTableCommand { get; private set; }

        public DelegateCommand ExportFrameTableCommand { get; private set; }

        private void NewFrameTable()
        {
            try
            {
                // The concept is added to the current workspace, and its Name then becomes the
                // category announced below.
                var newConcept = (Model.FrameTable) workspaceService.CreateConcept<Model.FrameTable>(workspaceService.CurrentWorkspace);

                eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.UpdateSelected, workspaceService.CurrentWorkspace));
                eventAggregator.Publish(new CategoryChanged()
                {
                    CategoryName = newConcept.Name
                });

                Console.WriteLine("Part \"{0}\" added successfully.", newConcept.Name);

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private bool CanNewFrameTable()
        {
            //can only be created when a workspace exists
            return HasValidWorkspace() && !HasFrameTable();
        }

        /// <summary>
        /// Resolves the workspace service from the global container rather than using the injected
        /// field. Returns an empty string when the container yields no service.
        /// </summary>
        private static string VesselId()
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (workspaceService != null)
            {
                return ((PluginWorkspace)workspaceService.CurrentWorkspace).VesselId;
            }
            return string.Empty;
        }

        private void Command_ImportFrameTable(object sender, ExecutedRoutedEventArgs e)
        {
            ImportFrameTable(e.Parameter);
        }


        private void ImportFrameTable(object parameter)
        {
            // A parameter that is a non-blank path to an existing file skips the dialog and the
            // overwrite question and goes straight to the silent import. Null, non-string or
            // missing-file parameters open the dialog instead.
            string path = parameter as string;
            if (!string.IsNullOrWhiteSpace(path) && File.Exists(path))
            {
                SilentImportFrameTableFromFile(path);
                return;
            }

            try
            {
                IWorkspaceService workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
                if (workspaceService?.CurrentWorkspace != null)
                {
                    _undoRedoService = workspaceService.CurrentWorkspace.GetUndoRedoService();
                    // The transaction is opened before any dialog appears. So declining the
                    // overwrite or cancelling the dialog still ends an empty transaction in the
                    // finally block.
                    _undoRedoService.BeginUndoTransaction(string.Empty);
                    var importFrameTableModelDialog = new OpenFileDialog { Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*" };
                    // When a frame table already exists the user must confirm the overwrite.
                    // Answering No ends the command without showing the file dialog.
                    if (HasFrameTable())
                    {
                        if (MessageBox.Show(Application.Current.MainWindow, "Do you want to overwrite existing FrameTable?", "Overwrite",
                                MessageBoxButton.YesNo, MessageBoxImage.Question) ==
                            MessageBoxResult.Yes)
                        {
                            // Searches all descendants, including excluded items, and only the
                            // first match is overwritten.
                            List<Model.FrameTable> frameTables = ((PluginWorkspace)workspaceService.CurrentWorkspace).GetDescendants<Model.FrameTable>(ignoreExcludedItems: false).ToList();
                            if (frameTables.Count > 0)
                            {
                                if (importFrameTableModelDialog.ShowDialog(Application.Current.MainWindow) == true)
                                {
                                    string filename = importFrameTableModelDialog.FileName;
                                    string name = Path.GetFileName(filename);
                                    // Accepts only files whose name without extension ends in
                                    // "frametable", ignoring case. For example,
                                    // "Hull_FrameTable.xml" gives "hull_frametable" and passes,
                                    // while "frames.xml" is rejected with a console message.
                                    bool correctFile = filename != null && (Path.GetFileNameWithoutExtension(filename).ToLower()).EndsWith("frametable");

                                    if (!correctFile)
                                    {
                                        Console.WriteLine("Input file was not correct");
                                    }
                                    else
                                    {
                                        // The file is parsed into a fresh CsisFrameTable tagged
                                        // with the vessel id before the existing table is touched.
                                        // A read failure is therefore caught with the old data
                                        // still in place.
                                        using var inputStream = ((PluginStorageService)pluginStorageService).GetClientInputStream(filename);
                                        var frameTable = new CsisFrameTable(VesselId());
                                        frameTable.ReadStream(inputStream);
                                        frameTables[0].CsisFrameTable.DataSet.BeginInit();
                                        // Existing rows and frame sections are cleared, then the
                                        // newly read table replaces the old one on the concept.
                                        frameTables[0].CsisFrameTable.DataSet.Clear();
                                        frameTables[0].FrameSections.Clear();
                                        frameTables[0].CsisFrameTable = frameTable;
                                        frameTables[0].CsisFrameTable.DataSet.Merge(frameTable.DataSet);
                                        frameTables[0].CsisFrameTable.DataSet.EndInit();
                                        // ShipDataChanged tags the refresh so subscribers can tell
                                        // it is a ship data change.
                                        eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.UpdateSelected, workspaceService.CurrentWorkspace) { ChangeInfo = ChangeIncidents.ShipDataChanged });

                                        Console.WriteLine("Part \"" + name + "\" was imported successfully.");
                                    }
                                }
                            }
                        }
                    }
                    else if (importFrameTableModelDialog.ShowDialog(Application.Current.MainWindow) == true)
                    {
                        string filename = importFrameTableModelDialog.FileName;

                        bool correctFile = filename != null && (Path.GetFileNameWithoutExtension(filename).ToLower()).EndsWith("frametable");

                        if (!correctFile)
                        {
                            Console.WriteLine("Input file was not correct");
                        }
                        else
                        {
                            var inputStream = ((PluginStorageService)pluginStorageService).GetClientInputStream(filename);

                            // With no existing frame table, a new concept is created and loaded
                            // from the stream, and the category switches to ShipData.
                            Model.FrameTable ft = (Model.FrameTable)this.workspaceService.CreateConcept<Model.FrameTable>(this.workspaceService.CurrentWorkspace);
                            ft.Open(inputStream);
                            // Only the file name is stored, without its directory.
                            ft.FileName = Path.GetFileName(filename);

                            eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.UpdateSelected, workspaceService.CurrentWorkspace) { ChangeInfo = ChangeIncidents.ShipDataChanged });
                            eventAggregator.Publish(new CategoryChanged()
                            {
                                CategoryName = "ShipData"
                            });

                            Console.WriteLine("Part \"" + ft.FileName + "\" added successfully.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                // Ends the transaction begun above on every exit, including exceptions, a rejected
                // file name and a cancelled dialog.
                _undoRedoService?.EndUndoTransaction();
            }
        }

        /// <summary>
        /// Replaces the contents of the first existing frame table with a file's data, with no
        /// dialog or confirmation. If the workspace holds no frame table, it does nothing.
        /// ImportFrameTable calls this when given a valid path.
        /// </summary>
        public void SilentImportFrameTableFromFile(string filePath)
        {
            _undoRedoService = workspaceService.CurrentWorkspace?.GetUndoRedoService();
            // A transaction, and the change event tied to it, is used only when undo is active and
            // no outer transaction is open. A call made inside a caller's transaction therefore
            // joins that transaction instead of nesting.
            bool useTransaction = _undoRedoService != null && _undoRedoService.IsSuspended == false && _undoRedoService.IsInUndoTransactionScope == false;
            try
            {
                List<Model.FrameTable> frameTables = ((PluginWorkspace)workspaceService.CurrentWorkspace).GetDescendants<Model.FrameTable>(ignoreExcludedItems: false).ToList();
                if (frameTables.Count > 0)
                {
                    if (useTransaction)
                    {
                        _undoRedoService.BeginUndoTransaction(string.Empty);
                    }
                    string filename = filePath;
                    string name = Path.GetFileName(filename);

                    CsisFrameTable frameTable;
                    // The stream is closed once parsing is done, before the workspace data
                    // changes.
                    using (var inputStream = ((PluginStorageService)pluginStorageService).GetClientInputStream(filename))
                    {
                        frameTable = new CsisFrameTable(VesselId());
                        frameTable.ReadStream(inputStream);
                    }
                    frameTables[0].CsisFrameTable.DataSet.BeginInit();
                    frameTables[0].CsisFrameTable.DataSet.Clear();
                    // The parsed rows are merged into the existing DataSet, so the concept keeps
                    // its CsisFrameTable object. The dialog path, by contrast, swaps in a new one.
                    frameTables[0].CsisFrameTable.DataSet.Merge(frameTable.DataSet);
                    frameTables[0].CsisFrameTable.DataSet.EndInit();
                    frameTables[0].CsisFrameTable = frameTables[0].CsisFrameTable;

                    // When the call has joined an outer transaction, this method publishes no
                    // WorkspaceChanged.
                    if (useTransaction)
                    {
                        _undoRedoService.EndUndoTransaction();
                        eventAggregator.Publish(new WorkspaceChanged(
                            WorkspaceChangeAction.UpdateSelected,
                            workspaceService.CurrentWorkspace)
                        {
                            ChangeInfo = ChangeIncidents.ShipDataChanged
                        });
                    }
                    Console.WriteLine("\"" + name + "\" was imported successfully.");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                if (useTransaction)
                {
                    // Rolls back partial changes only when this method owns the transaction.
                    _undoRedoService.CancelUndoTransaction();
                }
            }
        }

        /// <summary>
        /// Creates a new frame table concept holding the ship model's frame table, with the file
        /// name "FrameTable.xml". Publishes no events and wraps any failure in a new exception for
        /// the caller.
        /// </summary>
        public void SilentImportFrameTable(CsisShip ship)
        {
            try
            {
                Model.FrameTable ft = (Model.FrameTable)workspaceService.CreateConcept<Model.FrameTable>(workspaceService.CurrentWorkspace);
                ft.CsisFrameTable = ship.FrameTable;

                ft.FileName = "FrameTable.xml";
            }
            catch (Exception ex)
            {
                throw new Exception("Fail to import frame table. ", ex);
            }
        }

        private bool CanImportFrameTable(object parameter)
        {
            //Enable validation for the Import FrameTable Model command
            return HasValidWorkspace();
        }

        private void ExportFrameTable()
        {
            //currently not implemented
        }

        private bool CanExportFrameTable()
        {
            // NOTE - can only be exported if there is a frame table in the currently open workspace
            return HasValidWorkspace() && HasFrameTable();
        }

        private bool HasValidWorkspace()
        {
            return workspaceService.CurrentWorkspace != null;
        }

        private bool HasFrameTable()
        {
            var workspace = (PluginWorkspace)workspaceService.CurrentWorkspace;
            // Looks only at the workspace's direct children, whereas the import paths search all
            // descendants. The cast expects the current workspace to be a PluginWorkspace.
            return workspace.Children.OfType<Model.FrameTable>().Any();
        }
    }
}
