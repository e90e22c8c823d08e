/*
 * Exposes the 3dm importer to the plugin host. When the host asks for the "Import" contract, it
 * logs the offer and registers a new Import3DmEntry with the provider's import command list.
 */
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ImportExport.Model;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;

namespace GALDALOR.Commons.ImportExport
{
   public class ImportExport3DmPlugin : IPluginComponent, IContractClient
   {
      public string AssemblyName
      {
         // Returns the file path of the loaded assembly, not its display name.
         get { return GetType().Assembly.Location; }
      }

      public string FullTypeName
      {
         get { return GetType().FullName; }
      }

      public void Initialize(IContainerFacade container)
      {
      }

      public void InitializeSession()
      {
      }

      public string Name => "ImportNhmDxfPlugin";

      public bool CanOffer(string contractName)
      {
         // The comparison is exact and case-sensitive, so only the literal contract name "Import"
         // is accepted.
         return contractName == "Import";
      }

      public void MakeOffer(IContractProvider contractProvider)
      {
         // Any provider other than ImportExportPlugin gives null here, so the offer is logged but
         // nothing is registered.
         var importPlugin = contractProvider as ImportExportPlugin;
         LogService.InfoMessage("3dm import", "Offer import 3Dm", doWriteToLogFile: true);

         importPlugin?.ImportExportCommands.AddImportContract(new Import3DmEntry());
      }

   }
}
