/*
 * Exposes an IDataGroupReader of data group head addresses and a method that gathers that set.
 */
namespace OBBEBEX.Sesam.SifApi.Core {
    public interface IResultFileAdapter {
        IDataGroupReader DataGroupHeadAddresses { get; }
        void GetDataGroupSetOfHeadAddresses();
    }
}
