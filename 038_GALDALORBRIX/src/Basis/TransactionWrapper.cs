/*
 * Counts the nesting levels of one IDbTransaction and records how it ended. Each Start raises the
 * count; each Commit or Rollback lowers it. The state becomes Committed only when a Commit brings
 * the count to zero, while any Rollback marks it Rolledback at once, after which Start and Commit
 * fail their asserts. Dispose only checks that every level was closed and an outcome reached.
 */
using System;
using System.Data;

namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// Tracks the nesting depth and the outcome of a single database transaction of a business
	/// facade. The count starts at 1 for the outer level.
	/// </summary>
	public class TransactionWrapper : IDisposable
	{
		private readonly IDbTransaction _tx;
		private TransactionState _state = TransactionState.Active;
		private int _count = 1;

		public TransactionWrapper(IDbTransaction tx, IUserInfo userInfo)
		{
			BxAssert.ArgNotNull(tx, "tx");
			_tx = tx;
			UserInfo = userInfo;
		}

		public IDbTransaction TX { get { return _tx; } }
		public TransactionState TransactionState { get { return _state; } }
		public int NestedTransactionCount { get { return _count; } }
		public IUserInfo UserInfo { get; set; }

		public void Dispose()
		{
			BxAssert.Assert(_count == 0, "Nested transaction count must be zero");
			BxAssert.Assert(_state == TransactionState.Committed || _state == TransactionState.Rolledback,
				"State must be Committed or Rolledback, _state = '" + _state + "'.");
		}

		public void Start()
		{
			BxAssert.Assert(_state == TransactionState.Active, "State must be Active, _state = '" + _state + "'.");
			_count++;
		}

		public void Commit()
		{
			BxAssert.Assert(_count > 0, "Nested transaction count must greater than zero");
			BxAssert.Assert(_state == TransactionState.Active, "State must be Active, _state = '" + _state + "'.");
			_count--;
			// Example: after one Start the count is 2; the first Commit leaves 1 and Active, the
			// second gives 0 and Committed.
			if (_count == 0)
				_state = TransactionState.Committed;
		}

		public void Rollback()
		{
			BxAssert.Assert(_count > 0, "Nested transaction count must greater than zero");
			_count--;
			_state = TransactionState.Rolledback;
		}
	}
}
