namespace GALDALOR.Commons.Plugin.Interfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// Denote a provider that collects import and export contracts.
    /// </summary>
    public interface IContractProvider
    {
        /// <summary>
        /// Names of the contracts that have been registered so far.
        /// </summary>
        ICollection<string> ContractNames { get; }

        void AddContract(IImportEntryConcept importEntryConcept);

        void AddContract(IExportEntryConcept exportEntryConcept);

        void ClearContracts();
    }
}
