/*
 * Exposes three commands that create, import and export a design-parameters item in the current
 * workspace, plus a bindable name the user types for a new item. The name is checked by the
 * IDataErrorInfo indexer and again inside NewDesignParameters; both use WorkspaceExists, which
 * builds the plugin-storage file name from the name and compares it, ignoring case, with every
 * item's FileName. The three commands can run only when a workspace exists that already holds both
 * ship data and a frame table. After a successful create or import, a CategoryChanged message for
 * "ShipData" is published and the proposed name is reset.
 */
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Helpers;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Linq.Expressions;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.DesignParameters.Plugin.Annotations;
using GALDALOR.Nauticus.DesignParameters.Plugin.Model;

namespace GALDALOR.Nauticus.DesignParameters.Plugin.Commands
{
    /// <summary>
    /// Backs the New, Import and Export design-parameters commands and validates the proposed name through
    /// IDataErrorInfo.
    /// </summary>
    public class DesignParametersCommands : Observable, IDataErrorInfo
    {
        /// <summary>
        /// Proposed as the name of a new item while no item uses its storage file name, and used as
        /// the base for the name suggested when an imported file clashes with an existing item.
        /// </summary>
        private const string DefaultWorkspaceName = "DesignParameters";

        private readonly IEventAggregator _eventAggregator;
        private readonly IPluginStorageService _pluginStorageService;
        private readonly IWorkspaceService _workspaceService;

        /// <summary>
        /// The services come from the global container, so the container must be set up before the
        /// first instance is built.
        /// </summary>
        public DesignParametersCommands()
        {
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            _pluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();

            NewDesignParametersCommand = new DelegateCommand(NewDesignParameters, CanNewDesignParameters);
            ImportDesignParametersCommand = new DelegateCommand(ImportDesignParameters, CanImportDesignParameters);
            ExportDesignParametersCommand = new DelegateCommand(ExportDesignParameters, CanExportDesignParameters);

            // Runs after the commands exist, so the first proposed name already reflects the
            // current workspace.
            ResetDesignParametersName();
        }

        public DelegateCommand NewDesignParametersCommand { get; private set; }

        public DelegateCommand ImportDesignParametersCommand { get; private set; }
        public DelegateCommand ExportDesignParametersCommand { get; private set; }


        private string _newParameterWorkspaceName;

        /// <summary>
        /// Every set raises change notification, so the binding asks the indexer to validate the
        /// new value again.
        /// </summary>
        public string NewParameterWorkspaceName
        {
            get { return _newParameterWorkspaceName; }
            set
            {
                _newParameterWorkspaceName = value;
                RaisePropertyChanged(() => NewParameterWorkspaceName);
            }
        }

        [UsedImplicitly]
        private string _error;

        /// <summary>
        /// Only the NewParameterWorkspaceName column is validated. An empty or whitespace name is
        /// reported before a duplicate. Any other column, or a valid name, yields null, which the
        /// binding treats as no error.
        /// </summary>
        public string this[string columnName] {
            get
            {
                if (string.Equals("NewParameterWorkspaceName", columnName))
                {
                    if (IsWorkspaceItemNameEmpty())
                    {
                        return "Please provide a name.";
                    }
                    if (WorkspaceExists(NewParameterWorkspaceName))
                    {
                        return "Such parameter workspace already exist.";
                    }
                }
                return null;
            }
        }

        public string Error
        {
            get { return _error; }
        }

        /// <summary>
        /// Proposes "DesignParameters" while it is free, otherwise an empty string, which the
        /// indexer then reports as "Please provide a name."
        /// </summary>
        public void ResetDesignParametersName()
        {
            NewParameterWorkspaceName = !WorkspaceExists(DefaultWorkspaceName)
                ? DefaultWorkspaceName
                : string.Empty;
        }

        /// <summary>
        /// The three commands share one guard: a current workspace with at least one ShipData child
        /// and at least one FrameTable child.
        /// </summary>
        private bool CanNewDesignParameters()
        {
            return HasValidWorkspace() && HasShipData() && HasFrameTable();
        }

        private bool CanImportDesignParameters()
        {
            return HasValidWorkspace() && HasShipData() && HasFrameTable();
        }

        private bool CanExportDesignParameters()
        {
            return HasValidWorkspace() && HasShipData() && HasFrameTable();
        }

        /// <summary>
        /// The indexer's checks are repeated here, so the command does nothing for an empty or
        /// duplicate name even if it is invoked while the field shows an error.
        /// </summary>
        private void NewDesignParameters()
        {
            if (IsWorkspaceItemNameEmpty())
            {
                return;
            }

            if (WorkspaceExists(NewParameterWorkspaceName))
            {
                return;
            }

            // The file name comes from the same helper that WorkspaceExists uses, so the duplicate
            // check and the stored file name match.
            var designParameter = _workspaceService.CreateConcept<Model.DesignParameters>(_workspaceService.CurrentWorkspace, NewParameterWorkspaceName);
            designParameter.FileName = FileHelper.CreatePluginStorageFileName(NewParameterWorkspaceName, "xml");
            _workspaceService.CurrentWorkspace.Items.Add(designParameter);

            _eventAggregator.Publish(new CategoryChanged() { CategoryName = "ShipData" });
            Console.WriteLine("Part \"" + NewParameterWorkspaceName + "\" added successfully.");
            // Once "DesignParameters" has been used, the reset finds it taken and leaves the field
            // empty.
            ResetDesignParametersName();
        }

        private bool IsWorkspaceItemNameEmpty()
        {
            return string.IsNullOrWhiteSpace(NewParameterWorkspaceName);
        }

        private bool HasShipData()
        {
            // Ship data and frame tables are looked up in the workspace's Children, while
            // WorkspaceExists searches its Items.
            return _workspaceService.CurrentWorkspace != null && _workspaceService.CurrentWorkspace.Children.OfType<ShipData.Plugin.Model.ShipData>().Any();
        }
		private bool HasFrameTable()
		{
			return _workspaceService.CurrentWorkspace != null && _workspaceService.CurrentWorkspace.Children.OfType<Nauticus.FrameTable.Plugin.Model.FrameTable>().Any();
		}

		/// <summary>
		/// The outer try only writes the message to the console. A file that cannot be read or
		/// deserialized is handled by the inner catch, which shows a message box.
		/// </summary>
		private void ImportDesignParameters()
        {
            try
            {
                var openFileDialog = new OpenFileDialog();

                var result = openFileDialog.ShowDialog(Application.Current.MainWindow);

                if (result != true)
                {
                    return;
                }

                var fileFullName = openFileDialog.FileName;
                // The item is named after the file without its extension, e.g. "Hull.xml" gives
                // "Hull".
                var parameterName = Path.GetFileNameWithoutExtension(fileFullName);

                var conceptCategorySerializationService = ServiceContainer.Current.Resolve<IConceptCategorySerializationService>();
                try
                {
                    // GetClientInputStream is reached through the concrete PluginStorageService.
                    // If another implementation is registered, the cast throws, and the inner
                    // catch reports it as a bad file.
                    var fileStream =
                        ((PluginStorageService)_pluginStorageService).GetClientInputStream(fileFullName);
                    var backupModel = conceptCategorySerializationService.Deserialize<Model.DesignParameters>(fileStream);

                    var fileName = Path.GetFileName(fileFullName);
                    // When an item already uses the picked file's name (case-insensitive), the
                    // import gets a name suggested from "DesignParameters" and a fresh storage
                    // file name, so the existing item keeps its file.
                    if (_workspaceService.CurrentWorkspace.Items.Any(element =>
                        string.Equals(element.FileName, fileName, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        parameterName = _workspaceService.CurrentWorkspace.SuggestConceptName(DefaultWorkspaceName);
                        fileName = FileHelper.CreatePluginStorageFileName(parameterName, "xml");
                    }

                    backupModel.ScriptableName = parameterName;
                    backupModel.Name = parameterName;
                    backupModel.FileName = fileName;
                    // The import is added both to Children (when the workspace is a
                    // CompositeConcept) and to Items, so both kinds of lookup find it.
                    var currentWorkSpace = _workspaceService.CurrentWorkspace as CompositeConcept;
                    currentWorkSpace?.Children.Add(backupModel);
                    _workspaceService.CurrentWorkspace.Items.Add(backupModel);
                }
                catch (Exception)
                {
                    var messageBoxText = "Error importing design parameters file.  Invalid data definition or the file is corrupted.";
                    var caption = "Import design parameters";

                    MessageBox.Show(messageBoxText, caption);
                    // Returning here skips the CategoryChanged publish and the name reset after a
                    // failed import.
                    return;
                }

                _eventAggregator.Publish(new CategoryChanged() { CategoryName = "ShipData" });
                Console.WriteLine("Part \"" + parameterName + "\" added successfully.");
                ResetDesignParametersName();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void ExportDesignParameters()
        {
            // Exports the workspace's current item if it is a design-parameters item, otherwise
            // the first such item. With none, no dialog is shown and nothing is written.
            var designParameters = _workspaceService.CurrentWorkspace.CurrentItem as Model.DesignParameters ??
                                   _workspaceService.CurrentWorkspace.Items.OfType<Model.DesignParameters>().FirstOrDefault();
            // The dialog is prefilled with the item's storage file name.
            var saveFileDialog = new SaveFileDialog { FileName = designParameters?.FileName };
            if (designParameters != null && saveFileDialog.ShowDialog(Application.Current.MainWindow) == true)
            {
                // File.Create overwrites any existing file at the chosen path. Save writes the
                // item in DesignParameterSerializer's format.
                using (var stream = File.Create(saveFileDialog.FileName))
                {
                    designParameters.Save(stream);
                }
                Console.WriteLine("Part \"" + designParameters.Name + "\" was exported to \"" + saveFileDialog.FileName + "\".");
            }
        }

        private bool HasValidWorkspace()
        {
            return _workspaceService.CurrentWorkspace != null;
        }

        /// <summary>
        /// For example, "Foo" is turned into its xml storage file name and matched
        /// case-insensitively against each item's FileName. With no current workspace, every name
        /// counts as free.
        /// </summary>
        private bool WorkspaceExists(string name)
        {
            var fileName = FileHelper.CreatePluginStorageFileName(name, "xml");
            return _workspaceService.CurrentWorkspace != null &&
                   _workspaceService.CurrentWorkspace.Items.Any(item =>
                       string.Equals(
                           item.FileName, fileName, StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
