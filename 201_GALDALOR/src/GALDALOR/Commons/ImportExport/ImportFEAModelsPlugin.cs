/*
 * Offers FEM import to the import/export plugin: when asked for the Import contract, it gives the
 * provider a new ImportFEAModelsEntry to register among its import commands.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.Sigma.ModelCore;

namespace GALDALOR.Commons.ImportExport
{
	public class ImportFEAModelsPlugin : IPluginComponent, IContractClient
	{
		#region IPluginComponent
		public string AssemblyName
		{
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

		public string Name
		{
			get { return "ImportFEAModelsPlugin"; }
		}
		#endregion
		#region IContractClient

		public bool CanOffer(string contractName)
		{
			// Exact, case-sensitive match, so any other contract name is declined.
			return contractName == "Import";
		}

		/// <summary>
		/// If the provider is not an ImportExportPlugin, the null-conditional call skips
		/// registration silently.
		/// </summary>
		public void MakeOffer(IContractProvider contractProvider)
		{
			(contractProvider as ImportExportPlugin)?.ImportExportCommands.AddImportContract(new Model.ImportFEAModelsEntry());
		}
		#endregion
	}
}
