/*
 * Imports and exports geometry through pluggable entry objects that plugin contracts register,
 * routing each file to the first entry whose file mask contains the file's lowercased extension.
 * AddPart is the interactive path for resource imports. It needs a frame table in the current
 * workspace and builds the open-file filter from the entries. It may ask before overwriting, then
 * calls ImportFile, publishes workspace events and compares the frame table checksum before and
 * after. ImportFile either fills the 3D model part or creates or reuses a resource part, runs the
 * entry's importer synchronously and can copy the source file into workspace storage. A static log
 * category is shared by every import and export and follows the entry used last.
 */
#nullable disable
using GALDALOR.Commons.Plugin.Commands;
using OBBEBEX.Sigma.ApplicationCore;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.Plugin.Storage.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.StructuralModelConcept.Commands;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.RuleInprocService.Services;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Sesam.Commons.ApplicationCore;
using IUndoRedoService = GALDALOR.Commons.ModelCore.IUndoRedoService;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;
using WorkspaceChangeAction = GALDALOR.Commons.Plugin.Messages.WorkspaceChangeAction;

namespace GALDALOR.Commons.ImportExport.Commands
{
   public class ImportExportCommands
   {
      private readonly IEventAggregator eventAggregator;
      /// <summary>
      /// Registered import entries in registration order. Lookups return the first match, so an
      /// earlier entry wins when two masks contain the same extension. The list holds at most one
      /// entry per runtime type.
      /// </summary>
      private readonly List<IImportEntryConcept> _importEntries = new List<IImportEntryConcept>();
      private readonly List<IExportEntryConcept> _exportEntries = new List<IExportEntryConcept>();

      public IEnumerable<IImportEntryConcept> ImportEntries => _importEntries;
      public IEnumerable<IExportEntryConcept> ExportEntries => _exportEntries;
      /// <summary>
      /// Resolved on every access. It is null when there is no workspace service or workspace, and
      /// a current workspace of another type makes the cast throw.
      /// </summary>
      private static PluginWorkspace CurrentWorkspace => (PluginWorkspace)ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace;

      public DelegateCommand AddPartCommand { get; }

      public ImportExportCommands()
      {
         // CanAddPart keeps the command disabled while there is no current workspace.
         AddPartCommand = new DelegateCommand(AddPart, CanAddPart);
         eventAggregator = ServiceContainer.Current?.Resolve<IEventAggregator>();
      }

      public SurfaceGeometryCommands SurfaceGeometryCommands { get; set; }

      public void AddImportContract(IImportEntryConcept importConcept)
      {
         // Skips the entry if this instance or any entry of the same runtime type is already
         // present, so repeated contract offers add nothing. The first instance of a type is the
         // one kept.
         var clientAlreadyAdded = ImportEntries.Any(ie => ie == importConcept || ie.GetType() == importConcept.GetType());
         if (!clientAlreadyAdded)
            _importEntries.Add(importConcept);
      }


      public void AddExportContract(IExportEntryConcept exportConcept)
      {
         var clientAlreadyAdded = ExportEntries.Any(ie => ie == exportConcept || ie.GetType() == exportConcept.GetType());
         if (!clientAlreadyAdded)
            _exportEntries.Add(exportConcept);
      }

      public void ClearImportContracts()
      {
         _importEntries.Clear();
      }

      public void ClearExportContracts()
      {
         _exportEntries.Clear();
      }

      private static bool CanAddPart() =>
          CurrentWorkspace != null;

      public void AddPart()
      {
         try
         {
            // Clears messages from the category of the most recent import or export, because
            // _importLogServiceCategory is static and starts as Importing.
            LogService.ClearMessageCategory(_importLogServiceCategory);
            var workspace = CurrentWorkspace;
            // Geometry can only be imported once a frame table exists. Only the first FrameTable
            // child is used for the checksum comparison below.
            var frameTables = workspace.Children.OfType<FrameTable>();
            var frameTable = frameTables.FirstOrDefault();

            if (frameTable != null)
            {
               // Answering Yes continues. For GeometryOnly entries, ImportResource later deletes
               // every existing geometry part before creating the new one.
               if (GeometryPartAlreadyExists(workspace) && MessageBox.Show("Imported 3D geometry resource already exists. Do you want to overwrite?",
                      "Import geometry", MessageBoxButton.YesNo) == MessageBoxResult.No)
                  return;

               // The checksum is taken before the import so that a change the import makes to the
               // frame table can be detected afterwards.
               var hashSumFrameTableBeforeImport = frameTable.CheckSum();

               var dlg = new OpenFileDialog();
               // Only entries supporting ImportType.Resources appear in the filter. ImportFile
               // below also uses Resources, so a resource part is created and the 3D model part is
               // left alone.
               SetDialogFilter(dlg, ImportType.Resources);

               // Cancelling the dialog ends the command without the checksum check.
               if (dlg.ShowDialog(Application.Current.MainWindow) == true)
               {
                  MouseCursor.SetBusyState();
                  string filename = dlg.FileName;

                  var containsFrameTableDefinition = ContainsFrameTableDefinition(filename);

                  // Only files matched by the SOLDEMEX entry prompt here; any other answer than No
                  // continues with the import.
                  if (!containsFrameTableDefinition || MessageBox.Show("Importing this file will overwrite the frame table.\r\nDo you want to continue?",
                                                      "SOLDEMEX import", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.No)
                  {
                     // Exceptions from entry lookup or from the importer propagate to the catch
                     // below and are logged, and the events are then not published.
                     GeometryPartConceptModel importedModel = ImportFile(filename, ImportType.Resources);

                     if (importedModel != null)
                     {
                        // Only the first diagnostics record is flagged as imported. A null or
                        // empty list is tolerated.
                        var importDiagnostics = importedModel.ImportDiagnosticsList?.FirstOrDefault();
                        if (importDiagnostics != null)
                           importDiagnostics.Imported = true;

                        // Events are published in this order: workspace insertion, the current
                        // item's category (CreatePart makes the new part current for GeometryOnly
                        // entries), then import completion.
                        eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.ItemInserted, workspace));
                        eventAggregator.Publish(new CategoryChanged { CategoryName = workspace.CurrentItem.Category });
                        eventAggregator.Publish(new ImportModelCompleted(importedModel));
                     }
                  }

                  // Did import file have binary differences?
                  bool identicalImport = frameTable.CheckSumSame(hashSumFrameTableBeforeImport);
                  // This check also runs when the user declined the SOLDEMEX prompt. With no
                  // import the checksums match and nothing is shown.
                  if (!identicalImport)
                  {
                     // Check that it's not checked out by current user
                     bool isAlreadyCheckedOutByMe = true;
                     // Without shared ship data the flag stays true and no warning appears. With
                     // shared data, a changed frame table that is not checked out to the current
                     // user triggers the notice.
                     if (workspace.UseSharedShipDataAndLibraries)
                        isAlreadyCheckedOutByMe = workspace.IsCheckedOutToCurrentUser(frameTable);

                     if (!isAlreadyCheckedOutByMe)
                     {
                        // The notice is skipped when there is no main window to own it.
                        if (Application.Current?.MainWindow != null)
                        {
                           MessageBox.Show(Application.Current.MainWindow,
                                           "Shared frame table is modified during import.\nTo save this data please unlock and save workspace.",
                                           "Warning", MessageBoxButton.OK, MessageBoxImage.Information);
                        }

                     }
                  }
               }
            }
            else
            {
               MessageBox.Show("Please import a FrameTable before importing geometry", "Info", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
            }
         }
         catch (Exception e)
         {
            // Any failure ends here and is logged under the current static category instead of
            // being rethrown. This includes a null workspace or a file with no matching importer.
            LogService.ErrorMessage(_importLogServiceCategory, e.Message, e);
         }
         finally
         {
            // Runs on success, cancel and failure, restoring the default modelling category after
            // SetImportCategory changed it during the import.
            Constants.SetDefaultModellingCategory();
         }
      }

      /// <summary>
      /// Builds a combined Model files pattern, then one pattern per entry, then All files. For
      /// entry A with mask *.a1;*.a2 and entry B with *.b, the result is Model
      /// files|*.a1;*.a2;*.b|A(*.a1;*.a2)|*.a1;*.a2|B(*.b)|*.b|All files (*.*)|*.*.
      /// </summary>
      private void SetDialogFilter(FileDialog dlg, ImportType importType)
      {
         var sbAllFiles = new StringBuilder();
         var sbAllFilters = new StringBuilder();

         foreach (var entry in ImportEntries)
         {
            if (entry.SupportedImportTypes.Contains(importType))
            {
               // Entries without a mask are left out of the filter, and the extension lookups
               // cannot match them either.
               if (!String.IsNullOrWhiteSpace(entry.FileMask))
               {
                  sbAllFiles.Append('|');
                  sbAllFiles.Append(entry.Name);
                  sbAllFiles.Append("(");
                  sbAllFiles.Append(entry.FileMask);
                  sbAllFiles.Append(")|");
                  sbAllFiles.Append(entry.FileMask);
                  sbAllFilters.Append(entry.FileMask);
                  sbAllFilters.Append(';');
               }

            }
         }
         // Drops the trailing semicolon. At least one matching entry with a mask is required,
         // because an empty builder makes Remove throw ArgumentOutOfRangeException.
         sbAllFilters.Remove(sbAllFilters.Length - 1, 1);
         sbAllFiles.Append("|All files (*.*)|*.*");
         dlg.Filter = "Model files|" + sbAllFilters + sbAllFiles;
      }


      private static List<GeometryPartConcept> GetExistingGeometryParts(PluginWorkspace workspace)
      {
         // Only direct workspace Items of type GeometryPartConcept count, and the returned list is
         // never null.
         var geometryParts = workspace.Items.OfType<GeometryPartConcept>().ToList();
         return geometryParts;
      }

      private static bool GeometryPartAlreadyExists(PluginWorkspace workspace)
      {
         return (GetExistingGeometryParts(workspace))?.Count > 0;
      }

      private static void DeleteExistingGeometryParts(PluginWorkspace workspace)
      {
         var existingGeometryParts = GetExistingGeometryParts(workspace);
         if (existingGeometryParts.Count > 0)
         {
            // The undo history is cleared before the parts are removed, so no earlier undo action
            // remains once they are gone.
            var undoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
            undoService.Clear();
            using (new InitializationScope(false, false))
            {
               foreach (IWorkspaceItem existingGeometryPart in existingGeometryParts)
               {
                  // The name is read before deleting so the log can still identify a part whose
                  // deletion failed. A failure is logged and the loop continues with the remaining
                  // parts.
                  var existingName = existingGeometryPart.Name;
                  try
                  {
                     workspace.DeleteItem(existingGeometryPart);
                  }
                  catch (Exception e)
                  {
                     LogService.Error("Unable to delete " + existingName, e);
                  }
               }
            }
         }


      }

      /// <summary>
      /// True only when the extension is found in the mask of an ImportSoldemexEntry, regardless of
      /// that entry's supported import types. The test is a substring match on the lowercased mask,
      /// and AddPart uses the result to warn about overwriting the frame table.
      /// </summary>
      private bool ContainsFrameTableDefinition(String fileNamePath)
      {
         String splitext = Path.GetExtension(fileNamePath)?.ToLower();
         if (splitext == null)
            return false;

         foreach (var importEntry in ImportEntries)
         {
            if (!string.IsNullOrWhiteSpace(importEntry.FileMask)
                && importEntry.FileMask.ToLower().Contains(splitext) && importEntry is SurfaceGeometryPlugin.ImportSoldemexEntry)
            {
               return true;
            }
         }
         return false;
      }

      /// <summary>
      /// Resolves the entry, then either fills the 3D model (GlobalModel) or imports into a
      /// resource part, and selects the returned part. A passed geometryPart is reused only for
      /// resource imports. blockRegistrationToScriptingAndDataFlow applies only to GlobalModel
      /// imports, because resource imports always pass true.
      /// </summary>
      public GeometryPartConceptModel ImportFile(String fileNamePath, ImportType importCategory,
                                                    GeometryPartConceptModel geometryPart = null,
                                                    bool copyFileToWorkspace = true,
                                                    bool blockRegistrationToScriptingAndDataFlow = true)
      {
         string partName, fileExtension;
         var impEntryConcept = GetImportEntryFromFileType(fileNamePath, importCategory, out partName, out fileExtension);
         // A miss may mean the contracts have not been offered yet, so providers are reconnected
         // to clients and the lookup is repeated once.
         if (impEntryConcept == null)
         {
            ConnectContractProvidersToClients();
            impEntryConcept = GetImportEntryFromFileType(fileNamePath, importCategory, out partName, out fileExtension);
         }
         if (impEntryConcept == null)
            throw new Exception("Can't import file with extension " + fileExtension + ".");

         // IGES and 3DM files keep the existing 3D model children, while every other format clears
         // them before a GlobalModel import. For example, model.IGS lowercased ends with igs, so
         // clear3DModel is false.
         bool clear3DModel = !fileNamePath.ToLower().EndsWith("igs") &&
                             !fileNamePath.ToLower().EndsWith("iges") &&
                             !fileNamePath.ToLower().EndsWith("3dm");

         // The scope covers both the import and the selection and is disposed on return or on
         // exception.
         using (new SuspendGeometryAsyncScope())
         {
            var part = importCategory == ImportType.GlobalModel
                          ? ImportTo3DModel(fileNamePath, impEntryConcept, copyFileToWorkspace, clear3DModel, blockRegistrationToScriptingAndDataFlow)
                          : ImportResource(partName, fileNamePath, impEntryConcept, geometryPart, copyFileToWorkspace);
            part?.SetObjectAsSelected();
            return part;
         }
      }

      public void ExportFile(String fileNamePath, PluginWorkspace workspace)
      {
         string fileExtension;
         IExportEntryConcept expEntryConcept = GetExportEntryFromFileType(fileNamePath, out fileExtension);
         if (expEntryConcept == null)
            throw new Exception("Can't import file with extension " + fileExtension + ".");

         // Export also switches the shared log category and the import category to the entry's
         // category before running it.
         _importLogServiceCategory = expEntryConcept.LogServiceCategory;
         Constants.SetImportCategory(expEntryConcept.LogServiceCategory);
         expEntryConcept.Export(fileNamePath, workspace);
      }

      /// <summary>
      /// For every plugin category, each provider's contracts are cleared and then rebuilt from the
      /// clients that can offer one of its contract names. A client makes its offer once per
      /// matching name. Without a PluginService nothing happens, so the caller's retry finds no
      /// entry.
      /// </summary>
      private static void ConnectContractProvidersToClients()
      {
         var pluginService = ServiceContainer.Current.Resolve<IPluginService>() as PluginService;
         if (pluginService == null)
            return;

         foreach (var category in pluginService.Categories)
         {
            var contractProviders = category.GetContractProviders();
            foreach (var contractProvider in contractProviders)
            {
               contractProvider.ClearContracts();
               var contractClients = category.GetContractClients();
               foreach (var contractClient in contractClients)
               {
                  foreach (var name in contractProvider.ContractNames)
                  {
                     if (contractClient.CanOffer(name))
                     {
                        contractClient.MakeOffer(contractProvider);
                     }
                  }
               }
            }
         }
      }

      private IImportEntryConcept GetImportEntryFromFileType(String fileNamePath, ImportType importCategory, out string partName, out string fileExtension)
      {
         // For example, C:\Data\Hull.IGS gives partName Hull and fileExtension .igs. fileExtension
         // stays null only when GetExtension returns null, which happens for a null path.
         partName = Path.GetFileNameWithoutExtension(fileNamePath);
         String splitext = Path.GetExtension(fileNamePath);
         fileExtension = null;
         if (splitext == null)
            return null;

         fileExtension = splitext.ToLower();
         foreach (var importEntry in ImportEntries)
         {
            // The first entry in registration order wins if it supports the category and its
            // lowercased mask contains the extension.
            if (importEntry.SupportedImportTypes.Contains(importCategory) &&
                !String.IsNullOrWhiteSpace(importEntry.FileMask) &&
                importEntry.FileMask.ToLower().Contains(fileExtension))
            {
               return importEntry;
            }
         }
         return null;
      }

      private IExportEntryConcept GetExportEntryFromFileType(String fileNamePath, out string fileExtension)
      {
         fileExtension = null;
         String splitext = Path.GetExtension(fileNamePath);
         if (splitext == null)
            return null;

         fileExtension = splitext.ToLower();
         foreach (var exportEntry in ExportEntries)
         {
            // The export lookup has no import-type check; the first entry with a matching mask
            // wins.
            if (!String.IsNullOrWhiteSpace(exportEntry.FileMask) && exportEntry.FileMask.ToLower().Contains(fileExtension))
            {
               return exportEntry;
            }
         }
         return null;
      }

      /// <summary>
      /// Static, so the category is shared by all instances and by the static helpers. Each import
      /// or export overwrites it with its entry's category, and AddPart clears messages in it at
      /// the start.
      /// </summary>
      static string _importLogServiceCategory = "Importing";

      private GeometryPartConceptModel ImportResource(String partName, String fileNamePath, IImportEntryConcept impEntryConcept,
                                                      GeometryPartConceptModel geometryPart = null,
                                                      bool copyFileToWorkspace = true)
      {
         // Stays empty when an existing part is passed in. Path.Combine then places the copy
         // directly in the workspace's relative path, not in a GeometryParts or StructuralParts
         // subfolder.
         string category = "";
         _importLogServiceCategory = impEntryConcept.LogServiceCategory;
         Constants.SetImportCategory(impEntryConcept.LogServiceCategory);

         // Doubles backslashes so the path is a valid script string literal; C:\a\b.igs is
         // recorded as C:\\a\\b.igs.
         var escapedPath = fileNamePath.Replace("\\", @"\\");
         if (geometryPart == null)
         {
            // Geometry-only imports replace every existing geometry part, which matches the
            // overwrite prompt in AddPart.
            if (impEntryConcept.GeometryOnly)
            {
               using (new InitializationScope(false, false))
               {
                  DeleteExistingGeometryParts(CurrentWorkspace);
               }
            }
            geometryPart = CreatePart(partName, impEntryConcept, out category);
            // A new part is recorded as an undo-redo action holding the script that recreates it.
            // A reimport into an existing part is only written to the journal.
            geometryPart.CreateNewInstanceUndoRedoAction($"{geometryPart.ScriptableName} = ImportResource(\"{escapedPath}\");");
         }
         else
         {
            ServiceContainer.Current.Resolve<IJournalService>()?.Append("Import(" + geometryPart.ScriptableName + ", \"" + escapedPath + "\");");
         }
         eventAggregator.Publish(new ImportModelIsImporting());
         var importDiagsProvider = new ImportDiagnosticsResultsProvider();
         importDiagsProvider.CreateNewImportDiagnosticsStorageFor((IWorkspaceItem)geometryPart, partName);
         // The flags are set only around the importer call and are reset in finally, even when the
         // importer throws.
         ImportOptions.IsImporting = true;
         ImportOptions.IsResourceImporting = true;
         try
         {
            RunImportEntryImporter(geometryPart, fileNamePath, impEntryConcept, true);
         }
         finally
         {
            ImportOptions.IsImporting = false;
            ImportOptions.IsResourceImporting = false;
         }
         // Results tables and the file copy happen only when the importer returns normally,
         // because an importer exception skips them.
         geometryPart.WriteImportResultsTables();
         if (copyFileToWorkspace)
            CopyImportFileToWorkspace(fileNamePath, category);

         return geometryPart;
      }

      private static GeometryPartConceptModel ImportTo3DModel(String fileNamePath, IImportEntryConcept impEntryConcept,
                                                                 bool copyFileToWorkspace = true, bool clear3DModel = true,
                                                                 bool blockRegistrationToServices = false)
      {
         _importLogServiceCategory = impEntryConcept.LogServiceCategory;
         Constants.SetImportCategory(impEntryConcept.LogServiceCategory);

         var escapedPath = fileNamePath.Replace("\\", @"\\");
         // bool.ToString gives True or False, which is lowered to a true or false script literal
         // for the journal line.
         var generalShipData = ImportOptions.IncludeGeneralShipData.ToString().ToLower();
         var compModel = ImportOptions.IncludeCompartmentModel.ToString().ToLower();

         var journalService = ServiceContainer.Current.Resolve<IJournalService>();
         journalService?.Append($"Import3DModel(\"{escapedPath}\", {generalShipData}, {compModel});");
         GeometryPartConceptModel structuralPart = GetAndClear3DModel(clear3DModel);

         RunImportEntryImporter(structuralPart, fileNamePath, impEntryConcept, blockRegistrationToServices);

         if (copyFileToWorkspace)
            CopyImportFileToWorkspace(fileNamePath, "StructuralParts");

         // The undo history is cleared after the 3D model is filled, and the part's LastModified
         // is set to the current local time.
         ServiceContainer.Current.Resolve<IUndoRedoService>().Clear();
         structuralPart.LastModified = DateTime.Now;
         return structuralPart;
      }

      private static void RunImportEntryImporter(GeometryPartConceptModel geometryPart, String fileNamePath, IImportEntryConcept impEntryConcept,
                                                    bool blockRegistrationToScriptingServiceAndDataFlow)
      {
         // The scope and the part's flag both receive the blocking flag for the whole importer
         // run.
         using (new InitializationScope(blockRegistrationToScriptingServiceAndDataFlow, false))
         {
            geometryPart.BlockRegistrationToScriptingAndDataFlow = blockRegistrationToScriptingServiceAndDataFlow;
            Task<bool> importTask = impEntryConcept.Import(fileNamePath, geometryPart);
            // The category is reset right after the import task starts, before it finishes.
            // GetResult then blocks the calling thread until completion, discards the boolean
            // result and rethrows the importer's exception unwrapped.
            Constants.SetDefaultModellingCategory();
            importTask.GetAwaiter().GetResult();
         }
      }

      /// <summary>
      /// Copies the source file into storage under the workspace relative path plus category. The
      /// copy runs on the thread pool and is waited for. Success is logged with the destination, a
      /// false result is not logged, and an exception inside the try is logged as information
      /// rather than failing the import.
      /// </summary>
      private static void CopyImportFileToWorkspace(string fileNamePath, string category)
      {
         var storageService = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;
         var newStorageItem = new StorageItem
                              {
                                 FileName = Path.GetFileName(fileNamePath),
                                 RelativePath = Path.Combine(CurrentWorkspace.RelativePath, category)
                              };

         try
         {
            // A null storage service, adapter or client root all lead to the warning branch.
            if (storageService?.ClientAdapter?.ClientRoot != null)
            {
               var success = Task.Run(() => storageService.CopyItemLocal(newStorageItem, fileNamePath))
                                 .GetAwaiter().GetResult();
               if (success)
               {
                  string clientRoot = storageService.ClientAdapter.ClientRoot;
                  string destination = Path.Combine(clientRoot, newStorageItem.RelativePath);
                  LogService.Info(_importLogServiceCategory, newStorageItem.FileName + " was copied to workspace folder: " + destination, null, true, false);
               }
            }
            else
            {
               LogService.Warning(_importLogServiceCategory, "Failed to copy imported file to workspace folder - the client root is not set.");    
            }
            
         }
         catch (Exception e)
         {
            LogService.Info(_importLogServiceCategory, "Unable to copy imported source file to workspace folder.", e);
         }
      }

      /// <summary>
      /// Geometry-only entries get a GeometryPartConcept in the current workspace, named with a
      /// suggested file name ending in .Geometry, made the current item and filed under
      /// GeometryParts. Other entries get a structural part filed under StructuralParts. In both
      /// cases the part's Name is set to partName.
      /// </summary>
      private static GeometryPartConceptModel CreatePart(string partName, IImportEntryConcept impEntryConcept, out string category)
      {
         GeometryPartConceptModel geometryPart;
         using (new InitializationScope(false, false))
         {
            if (impEntryConcept.GeometryOnly)
            {
               const string type = "Geometry";
               string suggestedFileName = CurrentWorkspace.SuggestFileName(partName);
               var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
               var geometry = workspaceService.CreateConcept<GeometryPartConcept>((CompositeConcept)workspaceService.CurrentWorkspace, partName);
               geometry.FileName = suggestedFileName + "." + type;
               workspaceService.CurrentWorkspace.CurrentItem = geometry;
               geometryPart = geometry;
               category = "GeometryParts";
            }
            else
            {
               geometryPart = StructuralModelCommands.CreateStructuralPart(partName);
               category = "StructuralParts";
            }
            geometryPart.Name = partName;
         }
         return geometryPart;
      }

      /// <summary>
      /// Gets the part from Create3DModelPart and, when clear3DModel is true, removes its children
      /// before the importer runs.
      /// </summary>
      private static GeometryPartConceptModel GetAndClear3DModel(bool clear3DModel)
      {
         GeometryPartConceptModel structuralPart;
         using (new InitializationScope(false, false))
         {
            structuralPart = StructuralModelCommands.Create3DModelPart();
            if (clear3DModel)
               structuralPart.ClearChildren();
         }
         return structuralPart;
      }

   }
}
