/*
 * Wraps one IDbTransaction together with the principal that runs it, and counts nested transaction
 * levels. The count starts at 1 in state Active. Start adds a level; Commit removes one and marks
 * the wrapper Committed when the count reaches zero. Rollback removes a level and marks it
 * Rolledback for good, after which only Rollback passes its asserts. Dispose asserts that the
 * count is zero and the state is final.
 */
namespace GALDALOR.BRIX.Security.Internal
{
	using System;
	using System.Data;
	using System.Security.Principal;
	
	public class TransactionWrapper : IDisposable
	{
		public TransactionWrapper(IDbTransaction tx, IPrincipal principal)
		{
			BSAssert.ArgNotNull(tx,        "tx");
			BSAssert.ArgNotNull(principal, "principal");
			_tx        = tx;
			_principal = principal;
		}
	
		//
		// Members can only be accessed if the state is correct
		//
	    public void Dispose()
		{
			BSAssert.Assert(_count == 0, "Nested transaction count must be zero");
			BSAssert.Assert(_state == TransactionState.Committed || 
			                _state == TransactionState.Rolledback,
							"State must be Committed or Rolledback, _state = '"  +
							_state + "'.");
		}
		public IDbTransaction      TX               { get { return _tx;    }}
		public TransactionState    TransactionState { get { return _state; }}
		public int                 NestedTransactionCount { get { return _count; }}

		public void Start()
		{
			// Nesting is only allowed while the transaction is Active, so no level can start after
			// a rollback or a final commit.
			BSAssert.Assert(_state == TransactionState.Active, "State must be Active, _state = '" + _state + "'.");
			_state = TransactionState.Active; 
			_count ++;
		}	
		public void Commit()
		{
			BSAssert.Assert(_count > 0, "Nested transaction count must greater than zero");
			BSAssert.Assert(_state == TransactionState.Active, "State must be Active, _state = '" + _state + "'.");
			_count --;
			// Only the outermost Commit finishes the transaction. With one Start, the count goes 1
			// → 2 → 1 and stays Active, then goes to 0 and becomes Committed.
			if (_count == 0)
				_state = TransactionState.Committed;
		}	
		public void Rollback()
		{
			BSAssert.Assert(_count > 0, "Nested transaction count must greater than zero");
			BSAssert.Assert(_state == TransactionState.Active || 
			                _state == TransactionState.Rolledback,
				"State must be Active or Rolledback, " + "_state = '" + _state + "'.");
			_count --;
			// A rollback at any level marks the whole transaction Rolledback. With count 2, a
			// Rollback leaves count 1, and a following Commit then fails its Active assert.
			_state = TransactionState.Rolledback;
		}	

		public IPrincipal Principal 
		{
			get { return _principal; }
			set { _principal = value; }
		}

		IPrincipal              _principal    = null;
		IDbTransaction          _tx           = null;
		TransactionState        _state        = TransactionState.Active;
		/// <summary>
		/// The count starts at 1, so creating the wrapper already stands for the outermost level,
		/// and a single Commit completes it.
		/// </summary>
		int						_count        = 1;
	}
}
