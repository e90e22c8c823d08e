/*
 * Declares a service that reports online status and processes a transaction passed as byte arrays.
 */
namespace GALDALOR.BRIX.Offline
{
    public interface ISynchronize
    {
        string IsOnline();
        void ProcessTransaction(byte[] transactionString, byte[][] transactionOpStrings, int nOps);
    }
}
