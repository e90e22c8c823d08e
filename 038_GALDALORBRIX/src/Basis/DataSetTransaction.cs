using System;
using System.Collections;
using System.Data;

namespace GALDALOR.BRIX.Basis
{
	#region DataSetTransaction
	/// <summary>
	/// This class implement transaction functionality for Typed dataset classes (such as the generated classes DSMISC). This is done through
	/// (am object hierarchy based on) nested Transactions stored in objects of this class, which also take care of storing the original values
	/// of the datasets (based on the changeset of the dataset when a transaction are present). When a transaction start the changeset
	/// is stored in the object of the DataSetTransaction class in which a new transaction will be added as a child of the current
	/// transaction, all new transactions therefor are represented by other instances of the DataSetTransaction class.
	/// </summary>
	/// <seealso cref="iDataSetTransaction"></seealso>
	public class DataSetTransaction : iDataSetTransaction
	{
		/// <summary>
		/// An empty ID marks a free node. An empty transactionID passed to Start therefore leaves
		/// the node free, so later starts overwrite it.
		/// </summary>
		private string transactionID = "";
		/// <summary>
		/// This var represents the changeset of the DataSet at the time the transaction was started (that is the changeset stored as the
		/// received dataset in the Start method for the first time). This is important when rolling back changes.
		/// </summary>
		private DataSet changes;
		/// <summary>
		/// This var represents the nested transaction, which applies when a new transaction is started. The StartTransaction will created
		/// a new nested DataSetTransaction and assign a new transactionID. 
		/// </summary>
		private DataSetTransaction nestedTransaction;
		
		/// <summary>
		/// This var is the actual typed dataset (or object implementing iDataSetTransaction) we are doing transactions on.
		/// </summary>
		private DataSet dataSet;


		#region Transaction Handling for Dataset

		/// <summary>
		/// 
		/// If the DataSet changes in a datatable can effect other things (some other datatable is affected) then a new
		/// method is added for each CodeSet (that is same 'C_IN_CODE_NAME' column) similar to the DSMiscRead and DSMiscWrite
		/// etc. If this happens we view the effected CodeSets as a group and treat each then as if they are part of the same 
		/// function. This mean that all the affected CodeSets are stored as original data after a new transaction are started
		/// (and it also means that all of the CodeSets get their changes rolled back if these are changed). 
		/// </summary>
		public void StartTransaction(string transactionID)
		{
			// All levels share this one dataset; nested nodes are created without one and receive
			// it as an argument.
			Start(transactionID, dataSet);
		}

		public void CommitTransaction(string transactionID)
		{
			Commit(transactionID, dataSet);
		}

		public void RollbackTransaction(string transactionID)
		{
			Abort(transactionID, dataSet);
		}
		
		/// <summary>
		/// Will list all transactions as a list of strings.
		/// </summary>
		/// <returns>list of all transactions.</returns>
		public IList ListTransactions()
		{
			ArrayList al = new ArrayList();
			DataSetTransaction dst = this;
			while(dst != null)
			{
				// The root node's empty name is listed as well, even when no transaction is
				// active.
				al.Add(dst.Name);
				dst = dst.NestedTransaction;
			}
			return al;
		}

		//==============================================================================
		/// <summary>
		/// Gets a DataSetTransaction object representing the TransactionID transactionID, this is basically a helper method that
		/// allow for a transaction object to be found from the transactionID (which is unique in the object hierarchy. Used if one
		/// want to find out information about a transaction, do more advanced transaction procedures or for debugging purposes.
		/// </summary>
		public DataSetTransaction GetTransaction(string transactionID)
		{
			DataSetTransaction dst = this;
			while(dst != null)
			{
				if(dst.Name == transactionID) return dst;
				dst = dst.NestedTransaction;
			}
			return null;
		}
		//==============================================================================
		public DataSetTransaction(DataSet ds)
		{
			dataSet = ds;
		}

		//==============================================================================
		private DataSetTransaction()
		{
		}

		//==============================================================================
		#region Properties and Fields
		private string Name
		{
			get {return transactionID;}
		}
		//==============================================================================
		private DataSet Changes
		{
			get {return changes;}
		}
		//==============================================================================
		private DataSetTransaction NestedTransaction
		{
			get {return nestedTransaction;}
		}
		#endregion

		//==============================================================================
		private void Start(string name, DataSet ds)
		{
			if (transactionID.Length == 0)
			{
				transactionID = name;
				// This is a snapshot of the pending changes, later merged back on rollback. It is
				// null when the dataset has no changes.
				changes = ds.GetChanges();
			}
			else if (transactionID != name)
			{
				if (nestedTransaction == null)
					nestedTransaction = new DataSetTransaction();
				nestedTransaction.Start(name, ds);
			}
		}

		//==============================================================================
		private void Commit(string name, DataSet ds)
		{
			// An unknown ID is ignored silently. Committing at any level also discards every
			// transaction nested inside it.
			if (transactionID != name)
			{
				if (nestedTransaction != null)
					nestedTransaction.Commit(name, ds);
			}
			else
				Clear();
		}

		//==============================================================================
		private void Abort(string name, DataSet ds)
		{
			if (transactionID != name)
			{
				if (nestedTransaction != null)
					nestedTransaction.Abort(name, ds);
			}
			else
			{
				// RejectChanges undoes all pending changes, including those made before this
				// transaction started; merging the snapshot restores the changes that existed at
				// start.
				ds.RejectChanges();
				if (changes != null)
					ds.Merge(changes);
				Clear();
			}
		}

		//==============================================================================
		private void Clear()
		{
			changes = null;
			transactionID = "";
			// Dropping the child discards all inner levels, and their snapshots are never
			// re-applied.
			nestedTransaction = null;
		}
		#endregion Transaction Handling for Dataset
	}
	#endregion
}
