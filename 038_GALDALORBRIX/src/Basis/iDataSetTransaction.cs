using System.Collections;

namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// How far along the execution is a transaction, if at all
	/// </summary>
	public enum TransactionState 
	{
		/// <summary>
		/// The values are implicit: Active is 0, Committed is 1 and Rolledback is 2. An unset field
		/// therefore reads as Active. Inserting or reordering members shifts the numbers of later
		/// members.
		/// </summary>
		Active,
		Committed,
		Rolledback
	}

	/// <summary>
	/// An interface for applying transaction semantics to a dataset. It builds on well-known
	/// Strategies such as RowStates, hashtables etc.; it only adds concepts, approaches
	/// and ways of thinking used throughout transactional databases.
	/// </summary>
	public interface iDataSetTransaction
	{
		/// <summary>
		/// We can have many transactions running at the same time on the same dataset
		/// Even if started as a transaction
		/// Only the currently active and committed can be rolledback - the current
		/// rolled back or a never-seen-before transactionID throws an exception.
		/// </summary>
		/// <param name="transactionID"></param>
		void RollbackTransaction(string transactionID);

		/// <summary>
		/// We do not commit transactions that are not the last-created one, nor transactions that
		/// have already been committed, or that are never-seen-before, or which are already rolled back
		/// - only active, last transactions can be committed.
		/// A GuidSequenceException is thrown in all cases except active, last one. 
		/// </summary>
		/// <param name="transactionID"></param>
		void CommitTransaction(string transactionID);

		/// <summary>
		/// Start a new transaction
		/// If the *current* one is active, it is consolidated into the last one. Otherwise, a GuidSequenceException is
		/// thrown.
		/// </summary>
		/// <param name="transactionID"></param>
		void StartTransaction(string transactionID);
		
		/// <summary>
		/// One should only test *active* transactions ; we report the transaction END criterion OK.
		/// (last in sequence, not yet committed)
		/// </summary>
		/// <returns></returns>
		IList ListTransactions();

		/// <summary>
		/// DataSetTransaction is a separate class from this interface. The interface does not fix
		/// what an unknown transactionID returns.
		/// </summary>
		DataSetTransaction GetTransaction(string transactionID);
	}
}
