/*
 * Declares an offline service that loads a DSOffline transaction by id and commits it back.
 */
namespace GALDALOR.BRIX.Offline
{
    public interface IOfflineInfo
    {
        DSOffline GetOfflineTransaction(string transId);
        void CommitChanges(DSOffline ds);
    }
}
