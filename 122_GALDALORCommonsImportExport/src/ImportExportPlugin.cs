/*
 * A plugin component that owns the ImportExportCommands instance and exposes it three ways: as a
 * contract provider for the Import and Export names, as the ribbon's data context and as a
 * scripting global object. Initialize must run before any other use, because it creates the
 * commands, attaches SurfaceGeometryCommands from the view model factory and registers the
 * scripting object. Until then ImportExportCommands is null. Contract clients then add entries
 * through the AddContract overloads.
 */
using JetBrains.Annotations;

namespace GALDALOR.Commons.ImportExport
{
   using System;
   using System.Collections.Generic;
   using Commands;
   using OBBEBEX.Sigma.ApplicationCore;
   using GALDALOR.Commons.ModelCore;
   using GALDALOR.Commons.Plugin.Interfaces;
   using GALDALOR.Commons.Plugin.Service;
   using SurfaceGeometry;
   using UserControls;

   // This plugin defines the support for importing of different file formats
   // into type specific parts.
   public class ImportExportPlugin : IPluginComponent, IWinMDIGuiProvider, IContractProvider
   {
      #region Implementation of IPluginComponent

      public String AssemblyName => GetType().Assembly.Location;

      public String FullTypeName => GetType().FullName;

      public String Name => "ImportExportPlugin";

      /// <summary>
      /// The plugin supplies no edit, main, options, output pane or property views, and each of
      /// these members returns null.
      /// </summary>
      public IUserControl EditView => null;

      public IList<IControlEntry> EditViewEntries => null;

      public IUserControl MainView => null;

      public IList<IControlEntry> OptionsControlEntries => null;

      public IList<IUserControl> OutputPaneTabs => null;

      public IList<IControlEntry> PropertyControlEntries => null;

      public IList<IUserControl> PropertyTabs => null;

      #endregion

      [PublicAPI]
      public ImportExportCommands ImportExportCommands { get; private set; }

      /// <summary>
      /// Each read creates a new ribbon bound to the same commands instance.
      /// </summary>
      public IUserControl RibbonControl => new ImportExportRibbon { DataContext = ImportExportCommands };


      /// <summary>
      /// ConnectContractProvidersToClients matches these names against each client's CanOffer.
      /// </summary>
      public ICollection<String> ContractNames { get; private set; }

      public void AddContract(IImportEntryConcept importEntryConcept)
      {
         ImportExportCommands.AddImportContract(importEntryConcept);
      }

      public void AddContract(IExportEntryConcept exportEntryConcept)
      {
         ImportExportCommands.AddExportContract(exportEntryConcept);
      }

      /// <summary>
      /// Only import entries are cleared. Export entries stay registered, and AddExportContract
      /// skips re-offered export entries whose type is already present.
      /// </summary>
      public void ClearContracts()
      {
         ImportExportCommands.ClearImportContracts();
      }

      public void Initialize(IContainerFacade container)
      {
         // initialize properties in the class
         ContractNames = new List<string> { "Import", "Export" };
         var factory = container.Resolve<IViewModelFactory>();
         var importExportCommands = new ImportExportCommands
         {
            SurfaceGeometryCommands = factory.CreateViewModel<SurfaceGeometryCommands>()
         };
         ImportExportCommands = importExportCommands;
         var scriptingService = ServiceContainer.Current.Resolve<IScriptingService>();
         // The scripting object wraps the same commands instance that the ribbon binds to.
         scriptingService.AddGlobalObject(new ImportExportGlobalScriptingObject(ImportExportCommands));
      }

      public void InitializeSession()
      {

      }
   }
}
