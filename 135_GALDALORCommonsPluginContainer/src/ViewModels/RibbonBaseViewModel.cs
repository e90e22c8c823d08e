/*
 * Backs the ribbon's edit, workspace and scripting buttons. The constructor resolves its services
 * from ServiceContainer.Current, then wires the standard WPF application commands and
 * DelegateCommands for undo, redo and script import and export. Undo and redo share the
 * isUndoingOrRedoing flag, which disables both commands while either one runs. Their CanExecute
 * state is refreshed through the dispatcher service before and after each operation, and again
 * whenever the data flow service finishes an update. Script import reads a file and runs it
 * through ScriptCommandHelper. It then copies the scripting service's messages into the journal
 * and the log and publishes a workspace change.
 */
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Container.Commands;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Container.ViewModels;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using Model = GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System;
using System.Linq;
using System.Windows.Input;

namespace GALDALOR.Commons.Plugin.Container.ViewModels
{
    public class RibbonBaseViewModel : Model.Observable
    {
        #region Constructors
        public RibbonBaseViewModel()
        {
            // Services are resolved before any command is created because the CanExecute delegates
            // read workspaceService and undoRedoService.
            workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
            scriptingService = ServiceContainer.Current.Resolve<IScriptingService>();
            eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            journalService = ServiceContainer.Current.Resolve<IJournalService>();

            InitializeGeneralCommands();
            InitializeEditCommands();
            InitializeScriptCommands();

            DepotCommands = new DepotCommands();

            // IsEnabled is a plain auto-property with no change notification, so bindings only see
            // a later assignment if they read it again.
            IsEnabled = true;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the depot command.
        /// </summary>
        /// <value>The depot command.</value>
        public DepotCommands DepotCommands { get; private set; }

        #endregion

        #region Methods
        /// <summary>
        /// Shared CanExecute rule for both script commands: they are enabled only while a workspace
        /// is open.
        /// </summary>
        private bool HasValidWorkspace()
        {
            return workspaceService.CurrentWorkspace != null;
        }
        private IWorkspaceService workspaceService;
        #endregion

        #region Edit
        public bool IsEnabled { get; set; }
        private IUndoRedoService undoRedoService;
        private IScriptingService scriptingService;
        private IJournalService journalService;
        private IEventAggregator eventAggregator;

        #region Edit command properties

        /// <summary>
        /// Gets or sets the delete command.
        /// </summary>
        /// <value>The delete command.</value>
        public ICommand DeleteCommand { get; set; }


        /// <summary>
        /// Gets or sets the copy command.
        /// </summary>
        /// <value>The copy command.</value>
        public ICommand CopyCommand { get; set; }

        /// <summary>
        /// Gets or sets the paste command.
        /// </summary>
        /// <value>The paste command.</value>
        public ICommand PasteCommand { get; set; }

        #region Undo command
        /// <summary>
        /// True only for the duration of Undo or Redo. CanUndo and CanRedo both return false while
        /// it is set, so neither command can be started again from the UI until the running one
        /// returns.
        /// </summary>
        private bool isUndoingOrRedoing;

        public DelegateCommand UndoCommand { get; private set; }

        /// <summary>
        /// Resolved in InitializeEditCommands rather than with the other services;
        /// RaiseCanExecuteUndoAndRedoCommandsChanged needs it.
        /// </summary>
        private GALDALOR.Sesam.Commons.ApplicationCore.IDispatcherService dispatcherService;

        #endregion Undo

        #region Redo
        public DelegateCommand RedoCommand { get; private set; }
        #endregion Redo
        #endregion Edit command properties

        private void InitializeEditCommands()
        {
            // Setup built-in commands
            DeleteCommand = ApplicationCommands.Delete;
            CopyCommand = ApplicationCommands.Copy;
            PasteCommand = ApplicationCommands.Paste;

            // Setup the undo and redo commands
            UndoCommand = new DelegateCommand(Undo, CanUndo);
            RedoCommand = new DelegateCommand(Redo, CanRedo);

            // Listen for data flow changes 
            DataFlowService.Service.DataFlowUpdateFinished -= OnDataFlowUpdateFinished;
            DataFlowService.Service.DataFlowUpdateFinished += OnDataFlowUpdateFinished;

            dispatcherService = ServiceContainer.Current.Resolve<IDispatcherService>();
        }

        /// <summary>
        /// Evaluated on every read: asks the routed ImportData command whether it can run, with no
        /// parameter and no explicit target. No change notification is raised, so the value only
        /// changes when the binding reads it again.
        /// </summary>
        public bool ShowImportData => ((RoutedCommand)Service.Commands.GlobalCommands.ImportData).CanExecute(null, null);

        public bool ShowCopyPaste
        {
            get
            {
                // Copy and paste are hidden only when the current item is a cross-section part
                // flagged as general. A null item, or any item that is not an ICrossSectionPart,
                // shows them.
                var currentItem = Model.PluginWorkspace.CurrentInstance().CurrentItem as ICrossSectionPart;
                return currentItem == null || !currentItem.IsGeneralCrossSection;
            }
        }

        /// <summary>
        /// Fires after every data-flow update, so the undo and redo buttons follow the new undo
        /// history.
        /// </summary>
        private void OnDataFlowUpdateFinished(object sender, EventArgs eventArgs)
        {
            RaiseCanExecuteUndoAndRedoCommandsChanged();
        }

        private void RaiseCanExecuteUndoAndRedoCommandsChanged()
        {
            // A ui thread is needed to execute these commands, so ensure this is one
            dispatcherService.Invoke(UndoCommand.RaiseCanExecuteChanged);
            dispatcherService.Invoke(RedoCommand.RaiseCanExecuteChanged);
        }

        #region Undo command
        public void Undo()
        {
            // Setting the flag and refreshing first greys out both buttons before the undo runs.
            isUndoingOrRedoing = true;
            this.RaiseCanExecuteUndoAndRedoCommandsChanged();

            // The helper also receives the workspace service and the event aggregator, besides the
            // undo/redo service.
            UndoRedoHelper.Undo(workspaceService, eventAggregator, undoRedoService);

            isUndoingOrRedoing = false;
            // Clearing the flag and refreshing again lets CanUndo and CanRedo report the new
            // history.
            RaiseCanExecuteUndoAndRedoCommandsChanged();
        }

        public bool CanUndo()
        {
            // Both the re-entrancy flag and the helper's history check must allow the undo.
            return !isUndoingOrRedoing && UndoRedoHelper.CanUndo(workspaceService, undoRedoService);
        }
        #endregion Undo command

        #region Redo command
        public void Redo()
        {
            // Same sequence as Undo: block both commands, run the helper, then unblock and
            // refresh.
            isUndoingOrRedoing = true;
            RaiseCanExecuteUndoAndRedoCommandsChanged();

            UndoRedoHelper.Redo(workspaceService, eventAggregator, undoRedoService);

            isUndoingOrRedoing = false;
            RaiseCanExecuteUndoAndRedoCommandsChanged();
        }

        public bool CanRedo()
        {
            // Same rule as CanUndo: blocked while any undo or redo is running.
            return !isUndoingOrRedoing && UndoRedoHelper.CanRedo(workspaceService, undoRedoService);
        }
        #endregion Redo command
        #endregion Edit

        #region Workspace Management

        #region Workspace management command properties

        /// <summary>
        /// Gets or sets the new workspace command.
        /// </summary>
        /// <value>The new workspace command.</value>
        public ICommand NewWorkspaceCommand { get; set; }

        /// <summary>
        /// Gets or sets the open workspace command.
        /// </summary>
        /// <value>The open workspace command.</value>
        public ICommand OpenWorkspaceCommand { get; set; }

        /// <summary>
        /// Gets or sets the close workspace command.
        /// </summary>
        /// <value>The close workspace command.</value>
        public ICommand CloseWorkspaceCommand { get; set; }

        /// <summary>
        /// Gets or sets the save workspace command.
        /// </summary>
        /// <value>The save workspace command.</value>
        public ICommand SaveWorkspaceCommand { get; set; }

        #endregion Workspace management command properties

        /// <summary>
        /// Initializes the general commands.
        /// </summary>
        private void InitializeGeneralCommands()
        {
            OpenWorkspaceCommand = ApplicationCommands.Open;
            CloseWorkspaceCommand = ApplicationCommands.Close;
            SaveWorkspaceCommand = ApplicationCommands.Save;
        }

        #endregion

        #region Scripting

        #region Scripting command properties
        public DelegateCommand ImportScriptCommand { get; private set; }

        public DelegateCommand ExportScriptCommand { get; private set; }

        #endregion Scripting command properties

        private void InitializeScriptCommands()
        {
            ImportScriptCommand = new DelegateCommand(ImportScript, CanImportScript);
            ExportScriptCommand = new DelegateCommand(ExportScript, CanExportScript);
        }

        #region ImportScript command

        private void ImportScript()
        {
            // The .js filter comes first in the list, so the dialog opens showing only JavaScript
            // files.
            var ofd = new Microsoft.Win32.OpenFileDialog
            {
                Filter = "Javascript Files (*.js)|*.js"
                            + "|All Files (*.*)|*.*"
            };

            // Show open file dialog box
            bool? result = ofd.ShowDialog(System.Windows.Application.Current.MainWindow);

            // Process open file dialog box results
            if (result == true)
            {
                // Open document
                string fileName = ofd.FileName;
                // Reads the whole file into memory; read errors are not caught in this method.
                var text = System.IO.File.ReadAllText(fileName);

                Nauticus.Commons.PresentationCore.Utils.MouseCursor.SetBusyState();
                // Clearing the Scripting category first makes the log show only this run's
                // messages.
                LogService.ClearMessageCategory("Scripting");
                // run script
                var t = ScriptCommandHelper.RunScript(text, scriptingService, undoRedoService, journalService, true)
                    .Result;

                // RunScript's task was waited on synchronously with .Result, so the script has
                // finished and its messages are in MessageLog. The cast requires the registered
                // IScriptingService to be the concrete ScriptingService.
                foreach (var m in ((ScriptingService)scriptingService).MessageLog)
                {
                    // Each message is prefixed with "//" so it sits in the journal as a JavaScript
                    // comment. It is then mirrored to the log by type; messages of any other type
                    // go only to the journal.
                    journalService.Append("//" + m.Text);
                    {
                        if (m.Type == Common.MessageType.Information)
                        {
                            LogService.InfoMessage("Scripting", m.Text, true);
                        }
                        else if (m.Type == Common.MessageType.Error)
                        {
                            LogService.ErrorMessage("Scripting", m.Text, true);
                        }
                        else if (m.Type == Common.MessageType.Warning)
                        {
                            LogService.WarningMessage("Scripting", m.Text, true);
                        }
                    }
                }

                ((ScriptingService)scriptingService).MessageLog.Clear();
            }

            // Published after the if block, so a workspace change is announced even when the
            // dialog was cancelled.
            this.eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.General,
                this.workspaceService.CurrentWorkspace));
        }

        private bool CanImportScript()
        {
            return HasValidWorkspace();
        }

        #endregion ImportScript command

        #region ExportScript command

        private void ExportScript()
        {

        }

        private bool CanExportScript()
        {
            return HasValidWorkspace();
        }
        #endregion

        #endregion Scripting
    }
}
