namespace GALDALOR.Commons.Plugin.Interfaces
{
    /// <summary>
    /// Denote a client that can offer contracts to a contract provider.
    /// </summary>
    public interface IContractClient
    {
        /// <summary>
        /// Offers this client's contracts to the provider.
        /// </summary>
        void MakeOffer(IContractProvider contractProvider);

        bool CanOffer(string contractName);
    }
}
