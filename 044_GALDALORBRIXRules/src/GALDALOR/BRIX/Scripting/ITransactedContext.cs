/*
 * Adds begin, end and cancel transaction calls to IContext, plus a flag that reports whether a
 * transaction is open.
 */
namespace GALDALOR.BRIX.Scripting
{
    using GALDALOR.BRIX.Rules.Expressions;

    public interface ITransactedContext : IContext
    {
        void BeginTransaction();
        void EndTransaction();
        void CancelTransaction();

        bool InTransaction { get;}
    }
}
