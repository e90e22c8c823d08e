/*
 * Holds one PmodKnownledgeData dataset, created along with the holder. Initialize loads the whole
 * dataset through the data access object, and doCommit writes its changes back inside the caller's
 * transaction. The same instance is returned as the base DataSet and as the typed property. Two
 * sorted views over the hierarchy table, one by rSuper and one by rSub, are built on first read
 * and cached. Filled reports true and rejects assignment.
 */
using System;
using System.Data;
using System.Data.Common;

namespace GALDALOR.BRIX.BRUM.DA
{
	public class PmodKnownledgeDataSetHolder:KnownledgeDataSetHolder
	{
		/// <summary>
		/// Created on first read and reused after that; sorting by rSuper lets callers look rows up
		/// by parent with Find or FindRows.
		/// </summary>
		private DataView rAItemType_HierarchyViewParent;
		/// <summary>
		/// Sorted by rSub so callers can look rows up by child.
		/// </summary>
		private DataView rAItemType_HierarchyViewChild;
		/// <summary>
		/// Set when the holder is created, so Initialize, DataSet and the views never see null.
		/// </summary>
		private PmodKnownledgeData pmodKnownledgeData = new PmodKnownledgeData();
        public PmodKnownledgeDataSetHolder(IDataAccess dataaccess) : base(dataaccess)
        {
        }


		#region Properties


		internal override void Initialize ()
		{
			// Loads the whole dataset in one call; no key narrows it.
			GetDataAccess().Fill(this.PmodKnownledgeData);
		}

		public override bool Filled
		{
			get
			{
				return true;
			}
			set
			{
				// Callers cannot change the loaded state by assignment.
				throw new NotSupportedException("Use fill method");
			}
		}

		public override DataTable[] AssociationDataTables
		{
			get
			{
				return null;
			}
		}

		public override DataSet DataSet
		{
			get
			{
				return pmodKnownledgeData;
			}
		}

		public PmodKnownledgeData PmodKnownledgeData
		{
			get
			{
				return pmodKnownledgeData;
			}
		}

		public DataView RAItemType_HierarchyViewParent
		{
			get
			{
				// The empty filter keeps every row, and CurrentRows hides deleted ones; the view
				// stays bound to the table, so later edits show in it.
				if (rAItemType_HierarchyViewParent == null) 
					rAItemType_HierarchyViewParent 
						=  new DataView(this.PmodKnownledgeData.AItemType_HierarchyTable,"","rSuper",DataViewRowState.CurrentRows);
		
				return rAItemType_HierarchyViewParent;
			}
		}

		public DataView RAItemType_HierarchyViewChild
		{
			get
			{
				if (rAItemType_HierarchyViewChild == null) 
					rAItemType_HierarchyViewChild 
						=  new DataView(this.PmodKnownledgeData.AItemType_HierarchyTable,"","rSub",DataViewRowState.CurrentRows);
		
				return rAItemType_HierarchyViewChild;
			}
		}
		#endregion

		#region Methods


		public override void  Fill(Guid oid)
		{
			return;
		}
		public void Fill(string name)
		{
			return;
		}
		public override void FillFromReference(string table, string storedProcedure, Guid oid, bool trioving)
		{
		}

		public override void FillFromReference(string table, string storedProcedure, Guid oid, IDataParameter[] parameters, bool trioving)
		{
		}

		public override void FillFromReference(string[] tables, string storedProcedure, Guid oid, bool trioving)
		{
		}

        protected override void doCommit(DbTransaction tx, string user, CommitMode mode)
        {
            // The user argument is not passed to the data access call.
            GetDataAccess().CommitChanges(pmodKnownledgeData, tx, mode);
        }
		
		#endregion

	}
}
