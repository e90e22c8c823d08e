/*
 * Runs workspace actions from the user interface: create, open, archive, run or save command
 * files, and save templates. File actions set up an injected open or save dialog and pass the
 * chosen path to the workspace service. The path is used only when the dialog returns true.
 * Creating or opening first goes through TryClose, which returns true at once when no workspace is
 * open. Otherwise it offers to abort running activities and then to save unsaved changes, clears
 * the task service and closes the workspace. Application exit is routed through the same TryClose
 * by a subscribed message, and a false result cancels the exit.
 */
namespace GALDALOR.Sesam.Commons.Workbench.UI
{
	using System;
	using System.IO;
	using System.Linq;

	using GALDALOR.Sesam.Commons.ApplicationCore;
	using GALDALOR.Sesam.Commons.ConceptCore;
	using GALDALOR.Sesam.Commons.PresentationCore;

	public class PresentationWorkspaceService : IPresentationWorkspaceService, ILocalizable
	{
		#region Constants and Fields

		private readonly IApplicationPreferences applicationPreferences;

		private readonly IApplicationConstants applicationConstants;

		private readonly IDialogService dialogService;

		private readonly ILocalizationService localizationService;

		private readonly IMessageBoxService messageBoxService;

		private readonly IOpenFileDialogService openFileDialog;

		private readonly ISaveFileDialogService saveFileDialog;

		private readonly IWorkspaceService workspaceService;

		private readonly ITaskExecutionService taskExecutionService;

		/// <summary>
		/// Resource keys resolved for this type; the two filter keys are formatted with a file
		/// extension and the two message keys with the current workspace name.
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
		#endregion

		#region Constructors and Destructors

		public PresentationWorkspaceService(
			ILocalizationService localizationService,
			IEventAggregator eventAggregator,
			IApplicationPreferences applicationPreferences,
			IApplicationConstants applicationConstants,
			IWorkspaceService workspaceService,
			ITaskExecutionService taskExecutionService,
			ISaveFileDialogService saveFileDialog,
			IOpenFileDialogService openFileDialog,
			IMessageBoxService messageBoxService,
			IDialogService dialogService)
		{
			this.localizationService = localizationService;
			this.applicationPreferences = applicationPreferences;
			this.applicationConstants = applicationConstants;
			this.workspaceService = workspaceService;
			this.taskExecutionService = taskExecutionService;
			this.saveFileDialog = saveFileDialog;
			this.openFileDialog = openFileDialog;
			this.messageBoxService = messageBoxService;
			this.dialogService = dialogService;

			// Subscribing here lets a cancelled save prompt or a refusal to abort activities keep
			// the application from exiting.
			eventAggregator.Subscribe<ApplicationExitingMessage>(this.HandleApplicationExitRequest);
		}

		#endregion

		#region ILocalizable Members

		public ILocalizationService LocalizationService
		{
			get
			{
				return this.localizationService;
			}
		}

		#endregion

		#region IPresentationWorkspaceService Members

		public void ArchiveWorkspace()
		{
			this.saveFileDialog.DefaultExtension = ".zip";
			this.saveFileDialog.Filter = this.GetLocalizedString(LocalizationKeys.ArchiveFileFilter);
			bool? result = this.saveFileDialog.ShowDialog();
			// The nullable result passes only for an explicit true, so a cancelled dialog (false
			// or null) archives nothing.
			if(result == true && result != null)
			{
				this.workspaceService.Archive(this.saveFileDialog.FileName);
			}
		}

		/// <summary>
		/// TryClose's result is discarded here, so a cancelled prompt simply leaves the workspace
		/// open.
		/// </summary>
		public void CloseWithPrompt()
		{
			this.TryClose();
		}

		public void Create()
		{
			NewWorkspaceViewModel result = this.dialogService.ShowDialog<NewWorkspaceViewModel>(null, true);
			// A null result or one not accepted means the dialog was dismissed, and nothing
			// changes.
			if(result != null && result.Accepted())
			{
				string templateFile = result.TemplateFileToUse;
				// The input unit definition is optional; with none selected a null path goes to
				// Create.
				string inputUnitDefinitionFile = result.SelectedInputUnitDefinitionFile == null ? null : result.SelectedInputUnitDefinitionFile.FilePath;
				string location = result.Location;
				string workspaceName = result.WorkspaceName;
				// An empty location ends the action silently even though the dialog was accepted.
				if(string.IsNullOrEmpty(location))
				{
					return;
				}

				if(File.Exists(result.WorkspaceFile))
				{
					DialogResult messageResult = this.messageBoxService.Show(
					                                                             this.GetLocalizedString(
					                                                                                     LocalizationKeys
					                                                                                     	.WorkspaceExistedMessage),
					                                                             this.GetLocalizedString(
					                                                                                     LocalizationKeys
					                                                                                     	.WorkspaceExistedTitle),
					                                                             MessageBoxButtons.YesNoCancel,
					                                                             MessageBoxIcon.Question);
					// Yes opens the existing workspace file, No creates a new workspace at the
					// same location anyway, and Cancel or any other answer falls through and does
					// nothing.
					switch(messageResult)
					{
						case DialogResult.Yes:
							if(this.TryClose())
							{
								this.Open(result.WorkspaceFile);
							}

							break;
						case DialogResult.No:
							if(this.TryClose())
							{
								// The workspace name is passed as both the folder name and the
								// workspace name.
								this.CreateWorkspaceAndExecuteCommandFile(location, workspaceName, workspaceName, templateFile, result.ScriptFile, inputUnitDefinitionFile);
							}

							break;
					}
				}
				else
				{
					// Creation happens only after the current workspace closed, so cancelling any
					// close prompt abandons the new workspace.
					if(this.TryClose())
					{
						this.CreateWorkspaceAndExecuteCommandFile(location, workspaceName, workspaceName, templateFile, result.ScriptFile, inputUnitDefinitionFile);
					}
				}
			}
		}

		public void Open()
		{
			this.openFileDialog.DefaultExtension = this.applicationConstants.WorkspaceExtension;
			this.openFileDialog.Filter = this.FormatLocalizedString(LocalizationKeys.WorkspaceFileFilter, this.applicationConstants.WorkspaceExtension);
			this.openFileDialog.InitialDirectory = this.applicationPreferences.DefaultWorkspaceFolder;
			bool? result = this.openFileDialog.ShowDialog();
			if(result == true && result != null)
			{
				this.Open(this.openFileDialog.FileName);
			}
		}

		public void Open(string workspace)
		{
			// The wait cursor also covers the close prompts TryClose may show, and a false
			// TryClose leaves the current workspace open.
			using (new WaitCursorScope())
			{
				if (TryClose())
				{
					this.workspaceService.Open(workspace);
				}
			}
		}

		public void ExecuteCommandFile()
		{
			this.openFileDialog.DefaultExtension = ".js";
			this.openFileDialog.Filter = this.LocalizationService.GetString(LocalizationKeys.CommandFileFilter, this.GetType());
			// The current workspace is dereferenced here, so this action needs an open workspace;
			// the dialog starts in that workspace file's folder.
			this.openFileDialog.InitialDirectory = Path.GetDirectoryName(this.workspaceService.GetCurrentWorkspace().GetFileName());
			bool? result = this.openFileDialog.ShowDialog();
			if(result != true || result == null)
			{
				return;
			}

			try
			{
				// Fatal exceptions are rethrown and all others are shown as a plain message box
				// with no title, so a failing script does not end the application.
				using (new WaitCursorScope())
				{
					this.workspaceService.ExecuteCommandFile(this.openFileDialog.FileName);
				}
			}
			catch(Exception ex)
			{
				if(ex.IsFatal())
				{
					throw;
				}

				this.messageBoxService.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.None);
			}
		}

		public void SaveAsCommandFile(IConcept currentConcept)
		{
			if(currentConcept == null)
			{
				throw new ArgumentNullException("currentConcept");
			}

			// Besides being non-null the concept must implement IFileObject; its physical path is
			// the dialog's starting folder and its name the suggested file name.
			IFileObject fileObject = currentConcept as IFileObject;
			if(fileObject == null)
			{
				throw new ArgumentException("currentConcept is not a Concept.");
			}

			this.saveFileDialog.DefaultExtension = ".js";
			this.saveFileDialog.Filter = this.GetLocalizedString(LocalizationKeys.CommandFileFilter);
			this.saveFileDialog.FileName = currentConcept.Name;
			this.saveFileDialog.InitialDirectory = fileObject.GetPhysicalPath();
			bool? result = this.saveFileDialog.ShowDialog();
			if(result == true && result != null)
			{
				this.workspaceService.SaveAsCommandFile(currentConcept, this.saveFileDialog.FileName);
			}
		}

		public void SaveAsTemplate()
		{
			// Clearing FileName stops a name left by SaveAsCommandFile, which sets it on the same
			// dialog, from being suggested as the template name.
			this.saveFileDialog.FileName = string.Empty;
			this.saveFileDialog.DefaultExtension = this.applicationConstants.TemplateExtension;
			this.saveFileDialog.Filter = this.FormatLocalizedString(LocalizationKeys.TemplateFileFilter, this.applicationConstants.TemplateExtension);
			this.saveFileDialog.InitialDirectory = this.applicationPreferences.DefaultTemplateFolder;
			bool? result = this.saveFileDialog.ShowDialog();
			if(result == true && result != null)
			{
				this.workspaceService.SaveTemplate(this.saveFileDialog.FileName);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Create and Save share one try, so a failed Create skips Save, and the error text joins
		/// every flattened exception's message on separate lines under the application name.
		/// </summary>
		private void CreateWorkspaceAndExecuteCommandFile(string folder, string workspaceFolderName, string name, string template, string commandFilePath, string inputUnitFile)
		{
            using (new WaitCursorScope())
            {
                // make sure we catch any exception thrown when calling the Create/Save method, the root exception from that
                // might not be the one to properly display the error but rather one of its children
                try
                {
                    this.workspaceService.Create(this.applicationConstants.WorkspaceType, folder,
                                                 workspaceFolderName,
                                                 name, template, inputUnitFile,
                                                 this.applicationConstants.WorkspaceExtension, commandFilePath);
                    this.workspaceService.Save();
                }
                catch (Exception exception)
                {
                    this.messageBoxService.Show(
                        String.Join(Environment.NewLine, exception.Flatten(true).Select(x => x.Message)),
                        ApplicationUtilities.GetApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                
            }
		}

		/// <summary>
		/// The &amp;&amp; short-circuits, so the save prompt appears only after running activities
		/// were dealt with; refusing either prompt returns false without closing.
		/// </summary>
		private bool TryClose()
		{
			if(this.workspaceService.GetCurrentWorkspace() == null)
			{
				return true;
			}

			if(this.TryCloseActivities()
			   && this.CanCloseWithModifiedWorkspace())
			{
				// Only the concrete TaskExecutionService type is cleared; any other implementation
				// is left as it is before the workspace closes.
				TaskExecutionService TaskExecutionService = this.taskExecutionService as TaskExecutionService;
				if(TaskExecutionService != null)
				{
					TaskExecutionService.Clear();
				}

				this.workspaceService.Close();
				return true;
			}

			return false;
		}

		/// <summary>
		/// An unmodified workspace closes without a prompt; Yes saves then closes, No closes
		/// without saving, and Cancel returns false.
		/// </summary>
		private bool CanCloseWithModifiedWorkspace()
		{
			if(!this.workspaceService.IsModified())
			{
				return true;
			}

			DialogResult messageResult = this.messageBoxService.Show(
				                                                             this.FormatLocalizedString(LocalizationKeys.WorkspaceModifiedMessage, 
						((IConcept)this.workspaceService.GetCurrentWorkspace()).Name),
				                                                             this.GetLocalizedString(LocalizationKeys.WorkspaceModifiedTitle),
				                                                             MessageBoxButtons.YesNoCancel,
				                                                             MessageBoxIcon.Question);
			if(messageResult == DialogResult.Cancel)
			{
				return false;
			}

			if(messageResult == DialogResult.Yes)
			{
				this.workspaceService.Save();
			}

			return true;
		}

		private bool TryCloseActivities()
		{
			// Only activities that are not stopped are counted, so a count of zero skips the
			// prompt entirely.
			int count = this.taskExecutionService.GetActivities().Count(a => !a.IsStopped());
			if(count > 0)
			{
				DialogResult messageResult = this.messageBoxService.Show(
				                                                             this.FormatLocalizedString(LocalizationKeys.RunningActivitiesMessage, 
					((IConcept)this.workspaceService.GetCurrentWorkspace()).Name),
				                                                             this.GetLocalizedString(LocalizationKeys.RunningActivitiesTitle),
				                                                             MessageBoxButtons.YesNo,
				                                                             MessageBoxIcon.Question);
				if(messageResult == DialogResult.No)
				{
					return false;
				}

				// The abort is not waited on, so closing goes ahead while activities may still be
				// stopping.
				this.taskExecutionService.AbortRunningActivitiesAsync();
			}

			return true;
		}
		
		private void HandleApplicationExitRequest(ApplicationExitingMessage msg)
		{
			if(!this.TryClose())
			{
				msg.Cancel = true;
			}
		}
		#endregion
	}
}
