/*
 * Registers the Aveva XML import as a plugin component. The container identifies it by its
 * assembly code base, full type name and fixed name. As a contract client, it adds a new
 * ImportAvevaXmlEntry to any provider passed to MakeOffer. Both initialization hooks do nothing.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.ImportExport.Model;

namespace GALDALOR.Commons.ImportExport
{
    /// <summary>
    /// This class implements methods IPluginComponent and IContractClient.
    /// </summary>
    public class ImportAvevaXmlPlugin : IPluginComponent, IContractClient
    {
        #region IPluginComponent Members

        public string AssemblyName
        {
            get { return GetType().Assembly.CodeBase; }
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
            get { return "ImportAvevaPlugin"; }
        }

        #endregion

        #region IContractClient Members

        /// <summary>
        /// Accepts every contract name; no filtering happens here.
        /// </summary>
        public bool CanOffer(string contractName)
        {
            return true;
        }

        public void MakeOffer(IContractProvider contractProvider)
        {
            //offer the contract for a concept
            contractProvider.AddContract(new ImportAvevaXmlEntry());
        }

        #endregion
    }

}
