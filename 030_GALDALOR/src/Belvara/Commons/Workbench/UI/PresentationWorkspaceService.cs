/*
 * Drives the workbench's user-facing workspace actions: create, open, archive, save as template or
 * command file, run a command file, and import. Each action sets up one of the shared file dialog
 * or message box services, shows it, and passes the chosen path to IWorkspaceService only when the
 * dialog returns true. Before another workspace is opened or created, and when the application
 * announces it is exiting, TryClose runs the close sequence. That sequence confirms stopping
 * running activities, offers to save changes, clears the task execution service and closes the
 * workspace. Import is delegated to registered ImportHandler instances.
 */
using GALDALOR.Belvara.Commons.ApplicationCore;
using GALDALOR.Belvara.Commons.ConceptCore;
using GALDALOR.Belvara.Commons.PresentationCore;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace GALDALOR.Belvara.Commons.Workbench.UI
{
    public class PresentationWorkspaceService : Belvara.Commons.ConceptCore.IPresentationWorkspaceService, ILocalizable
    {
        private readonly IApplicationPreferences applicationPreferences;
        private readonly IApplicationConstants applicationConstants;

        private readonly IDialogService dialogService;
        private readonly ILocalizationService localizationService;
        private readonly IMessageBoxService messageBoxService;
        private readonly IOpenFileDialogService openFileDialogService;
        /// <summary>
        /// One save dialog instance serves every save action, so each action sets the properties it
        /// needs before showing it.
        /// </summary>
        private readonly ISaveFileDialogService saveFileDialog;
        private readonly IWorkspaceService workspaceService;
        private readonly ITaskExecutionService taskExecutionService;

        public PresentationWorkspaceService(ILocalizationService localizationService,
                                            IEventAggregator eventAggregator,
                                            IApplicationPreferences applicationPreferences,
                                            IApplicationConstants applicationConstants,
                                            IWorkspaceService workspaceService,
                                            ITaskExecutionService taskExecutionService,
                                            ISaveFileDialogService saveFileDialog,
                                            IOpenFileDialogService openFileDialogService,
                                            IMessageBoxService messageBoxService,
                                            IDialogService dialogService)
        {
            this.localizationService = localizationService;
            this.applicationPreferences = applicationPreferences;
            this.applicationConstants = applicationConstants;
            this.workspaceService = workspaceService;
            this.taskExecutionService = taskExecutionService;
            this.saveFileDialog = saveFileDialog;
            this.openFileDialogService = openFileDialogService;
            this.messageBoxService = messageBoxService;
            this.dialogService = dialogService;

            // Routes application exit through the same close prompts, so the user can cancel the
            // exit from them.
            eventAggregator.Subscribe<ApplicationExitingMessage>(HandleApplicationExitRequest);

            ImportHandlers = new List<ImportHandler>();
        }

        /// <summary>
        /// Key names used to look up localized text; the Format calls also pass the workspace
        /// extension or the workspace name as an argument.
        /// </summary>
        private enum LocalizationKeys
        {
            CommandFileFilter,
            TemplateFileFilter,
            WorkspaceFileFilter,
            WorkspaceModifiedMessage,
            WorkspaceModifiedTitle,
            WorkspaceExistedMessage,
            WorkspaceExistedTitle,
            ArchiveFileFilter,
            RunningActivitiesMessage,
            RunningActivitiesTitle
        }

        /// <summary>
        /// Handlers are tried in registration order; the setter is private, so callers add handlers
        /// through the list or RegisterCustomImportHandler.
        /// </summary>
        public List<ImportHandler> ImportHandlers { get; private set; }

        public ILocalizationService LocalizationService => localizationService;

        public virtual void ArchiveWorkspace()
        {
            saveFileDialog.DefaultExtension = ".zip";
            saveFileDialog.Filter = this.GetLocalizedString(LocalizationKeys.ArchiveFileFilter);

            var result = saveFileDialog.ShowDialog();
            // Any result other than true, including null, is treated as cancel and nothing is
            // archived.
            if (Equals(result, true))
            {
                workspaceService.Archive(saveFileDialog.FileName);
            }
        }

        public virtual bool CanImport()
        {
            return ImportHandlers.Any(h => h.CanImport());
        }

        public virtual void Import()
        {
            // Only the first handler that reports it can import runs; with no such handler the
            // call does nothing.
            var handler = ImportHandlers.FirstOrDefault(h => h.CanImport());
            if (handler != null)
            {
                handler.Import();
            }
        }

        public void RegisterCustomImportHandler(ImportHandler handler)
        {
            ImportHandlers.Add(handler);
        }

        public virtual bool CloseWithPrompt()
        {
            return TryClose();
        }

        public virtual void Create()
        {
            var vm = dialogService.ShowDialog<NewWorkspaceViewModel>();
            // A missing view model or a rejected dialog ends creation with no side effects.
            if (vm == null || !vm.Accepted()) return;

            var template = vm.TemplateFileToUse;
            var inputUnitFileViewModel = vm.SelectedInputUnitDefinitionFile;
            // The input unit definition is optional; without a selection a null path is passed on.
            var inputUnitFile = inputUnitFileViewModel == null ? null : inputUnitFileViewModel.FilePath;
            var location = vm.Location;
            var name = vm.WorkspaceName;

            if (string.IsNullOrEmpty(location)) return;

            // An existing workspace file at the target leads to a three-way prompt: Yes opens it,
            // No recreates it, and Cancel or any other answer leaves everything unchanged.
            if (File.Exists(vm.WorkspaceFile))
            {
                switch (messageBoxService.Show(this.GetLocalizedString(LocalizationKeys.WorkspaceExistedMessage),
                          this.GetLocalizedString(LocalizationKeys.WorkspaceExistedTitle),
                          MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning))
                {
                    case DialogResult.Yes:
                        // In both branches the current workspace must close first; if the user
                        // cancels that close, nothing is opened or created.
                        if (TryClose()) 
                            Open(vm.WorkspaceFile);
                        return;
                    case DialogResult.No:
                        if (TryClose())
                            CreateWorkspaceAndExecuteCommandFile(location, name, name, template, vm.ScriptFile, inputUnitFile);
                        return;
                }
            }
            else
            {
                if (TryClose())
                    CreateWorkspaceAndExecuteCommandFile(location, name, name, template, vm.ScriptFile, inputUnitFile);
            }
        }


        public virtual void Open()
        {
            openFileDialogService.DefaultExtension = applicationConstants.WorkspaceExtension;
            openFileDialogService.Filter = this.FormatLocalizedString(LocalizationKeys.WorkspaceFileFilter, applicationConstants.WorkspaceExtension);
            // The open dialog is shared with ExecuteCommandFile, so the extension, filter and
            // start folder are reset on every call.
            openFileDialogService.InitialDirectory = applicationPreferences.DefaultWorkspaceFolder;

            var result = openFileDialogService.ShowDialog();
            if (Equals(result, true)) Open(openFileDialogService.FileName);
        }

        public virtual void Open(string workspace)
        {
            // The wait cursor covers the close prompts as well as the open itself.
            using (new WaitCursorScope())
            {
                if (TryClose())
                {
                    workspaceService.Open(workspace);
                }
            }
        }

        public virtual void ExecuteCommandFile()
        {
            openFileDialogService.DefaultExtension = ".js";
            openFileDialogService.Filter = LocalizationService.GetString(LocalizationKeys.CommandFileFilter, GetType());
            // The command file browser starts in the folder that contains the current workspace
            // file.
            openFileDialogService.InitialDirectory = Path.GetDirectoryName(workspaceService.GetCurrentWorkspace().GetFileName());

            var result = openFileDialogService.ShowDialog();
            if (!Equals(result, true)) return;

            try
            {
                using (new WaitCursorScope())
                {
                    workspaceService.ExecuteCommandFile(openFileDialogService.FileName, true);
                }
            }
            catch (Exception ex)
            {
                if (ex.IsFatal())
                    throw; // unrecoverable error, don't wrap it

                // Non-fatal failures of the command file are reported to the user instead of
                // propagating.
                messageBoxService.Show(ex.Message, null);
            }
        }


        public virtual void SaveAsCommandFile(IConcept currentConcept)
        {
            if (currentConcept == null) throw new ArgumentNullException(nameof(currentConcept));

            var saveAsObject = currentConcept as IFileObject;
            // Only concepts that are also IFileObject can be saved, because the dialog's start
            // folder comes from their physical path.
            if (saveAsObject == null) throw new ArgumentException("currentConcept is not a Concept.");

            saveFileDialog.DefaultExtension = ".js";
            saveFileDialog.Filter = this.GetLocalizedString(LocalizationKeys.CommandFileFilter);
            // The concept name is suggested as the file name.
            saveFileDialog.FileName = currentConcept.Name;
            saveFileDialog.InitialDirectory = saveAsObject.GetPhysicalPath();

            var result = saveFileDialog.ShowDialog();
            if (Equals(result, true))
            {
                workspaceService.SaveAsCommandFile(currentConcept, saveFileDialog.FileName);
            }
        }

        public virtual void SaveAsTemplate()
        {
            // Clears any file name left from an earlier use of the shared dialog, for example a
            // concept name set by SaveAsCommandFile.
            saveFileDialog.FileName = string.Empty;
            saveFileDialog.DefaultExtension = applicationConstants.TemplateExtension;
            saveFileDialog.Filter = this.FormatLocalizedString(LocalizationKeys.TemplateFileFilter, applicationConstants.TemplateExtension);
            saveFileDialog.InitialDirectory = applicationPreferences.DefaultTemplateFolder;

            var result = saveFileDialog.ShowDialog();
            if (Equals(result, true)) workspaceService.SaveTemplate(saveFileDialog.FileName);
        }


        protected virtual void CreateWorkspaceAndExecuteCommandFile(string folder, string workspaceFolderName, string name, string template, string commandFilePath, string inputUnitFile)
        {
            using (new WaitCursorScope())
            {
                try
                {
                    workspaceService.Create(applicationConstants.WorkspaceType,
                            folder, workspaceFolderName,
                            name, template, inputUnitFile,
                            applicationConstants.WorkspaceExtension,
                            commandFilePath);

                    // The new workspace is saved right after creation; failures from either step
                    // are caught below.
                    workspaceService.Save();
                }
                catch (Exception ex)
                {
                    // Joins the Message of each exception yielded by Flatten(true), one per line,
                    // under the application name as title.
                    messageBoxService.Show(string.Join(Environment.NewLine, ex.Flatten(true).Select(x => x.Message)),
                        ApplicationUtilities.GetApplicationName(),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        protected virtual bool TryClose()
        {
            // With no open workspace there is nothing to close, so callers may proceed at once.
            if (workspaceService.GetCurrentWorkspace() == null) return true;

            // Short-circuit order matters: if the user refuses to stop running activities, the
            // save prompt is never shown and the workspace stays open.
            if (TryCloseActivities() && CanCloseWithModifiedWorkspace())
            {
                // Clear is called only when the service is the concrete TaskExecutionService;
                // other implementations are left as they are.
                var teService = taskExecutionService as TaskExecutionService;
                if (teService != null)
                {
                    teService.Clear();
                }
                workspaceService.Close();
                return true;
            }

            return false;
        }

        protected virtual bool CanCloseWithModifiedWorkspace()
        {
            // Unmodified workspaces close without a prompt.
            if (!workspaceService.IsModified()) return true;

            var dr = messageBoxService.Show(
                this.FormatLocalizedString(LocalizationKeys.WorkspaceModifiedMessage,
                    workspaceService.GetCurrentWorkspace().Name),
                this.GetLocalizedString(LocalizationKeys.WorkspaceModifiedTitle),
                MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Warning);

            if (dr == DialogResult.Cancel) return false;
            // Yes saves before closing, No closes without saving, and Cancel keeps the workspace
            // open.
            if (dr == DialogResult.Yes) workspaceService.Save();

            return true;
        }

        protected virtual bool TryCloseActivities()
        {
            // Only activities that are not stopped count; with none running, no prompt appears.
            if (taskExecutionService.GetActivities().Count(a => !a.IsStopped()) > 0)
            {
                var result =
                    messageBoxService.Show(
                        this.FormatLocalizedString(LocalizationKeys.RunningActivitiesMessage,
                            workspaceService.GetCurrentWorkspace().Name),
                        this.GetLocalizedString(LocalizationKeys.RunningActivitiesTitle), MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning);

                if (result == DialogResult.No) return false;

                // After the user agrees, an abort of the running activities is requested and
                // closing is allowed to continue.
                taskExecutionService.AbortRunningActivitiesAsync();
            }
            return true;
        }


        private void HandleApplicationExitRequest(ApplicationExitingMessage msg)
        {
            // A refused close vetoes the application exit through the message's Cancel flag.
            if (!TryClose()) msg.Cancel = true;
        }
    }
}
