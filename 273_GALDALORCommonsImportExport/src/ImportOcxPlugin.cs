using GALDALOR.Commons.Plugin.Interfaces;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Commons.ImportExport
{
    /// <summary>
    /// Plugin component that registers the OCX importer with the host application. It holds no
    /// state, so Initialize and InitializeSession do nothing.
    /// </summary>
    public class ImportOcxPlugin : IPluginComponent, IContractClient
    {
        #region IPluginComponent

        #region Properties

        /// <summary>
        /// Gets the assembly file full path where this plugin component is defined (IPluginComponent.)
        /// </summary>
        public string AssemblyName { get { return GetType().Assembly.Location; } }

        /// <summary>
        /// Gets the type full name including namespace and assembly name (IPluginComponent.)
        /// </summary>
        public string FullTypeName { get { return GetType().FullName; } }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Initializes the Plugin Component (IPluginComponent.)
        /// </summary>
        /// <param name="container"></param>
        public void Initialize(IContainerFacade container) { }

        /// <summary>
        /// Initializes the session (IPluginComponent.)
        /// </summary>
        public void InitializeSession() { }
        #endregion Methods
        #endregion IPluginComponent

        #region IContractClient

        #region Properties

        /// <summary>
        /// Gets the contract name that is associated to this component plugin (IContractClient.)
        /// </summary>
        public string Name { get { return "ImportOcxPlugin"; } }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Indicates if the given contract can be offered from this component plugin (IContractClient.)
        /// A Contract specifies a functionality that this component offers.
        /// </summary>
        /// <param name="contractName"></param>
        /// <returns></returns>
        public bool CanOffer(string contractName) { return true; }

        /// <summary>
        /// Offer the contracts functionality through the contractProvider (IContractClient.)
        /// </summary>
        /// <param name="contractProvider"></param>
        public void MakeOffer(IContractProvider contractProvider)
        {
            // Each call adds a new ImportOcxEntry instance. CanOffer returns true for every
            // contract name, so this offer is made whenever the host asks.
            contractProvider.AddContract(new Model.ImportOcxEntry());
        }

        #endregion Methods
        #endregion IContractClient
    }
}
