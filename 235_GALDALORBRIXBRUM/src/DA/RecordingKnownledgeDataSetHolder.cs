/*
 * Keeps one RecordingKnownledgeData dataset, created along with the holder. Initialize loads the
 * whole dataset through the data access object, and doCommit commits it back inside the caller's
 * transaction. The dataset is exposed both as the base DataSet and as a typed property, and three
 * of its tables are listed as association tables. Four sorted views are built on first read and
 * cached in their fields: recording concepts by mName, phenomenon types by mName and by mCode, and
 * recording protocols by mName. Filled reports true and rejects assignment.
 */
using System;
using System.Data;
using System.Data.Common;

namespace GALDALOR.BRIX.BRUM.DA
{
	public class RecordingKnownledgeDataSetHolder:KnownledgeDataSetHolder
	{
		// Data Views                                            
		private DataView recordingConceptNameView;
		/// <summary>
		/// Two views over the same phenomenon type table, because a DataView has one sort order:
		/// one sorts by name, the other by code.
		/// </summary>
		private DataView phenomenonTypeNameView;
		private DataView phenomenonTypeCodeView;
        
		// Data Views                                            
		private DataView recordingProtocolNameView;
        /// <summary>
        /// Set when the holder is created, so Initialize, DataSet and the views never see null.
        /// </summary>
        private RecordingKnownledgeData recordingKnownledgeData = new RecordingKnownledgeData();
        
        public RecordingKnownledgeDataSetHolder(IDataAccess dataaccess) : base(dataaccess)
        {
        }


		#region Properties


		internal override void Initialize () 
		{
			// Fills every table of the dataset in one call; no key narrows the load.
			GetDataAccess().Fill(this.RecordingKnownledgeData);
		}

		public override bool Filled
		{
			get
			{
				return true;
			}
			set
			{
				throw new NotSupportedException("Use fill method");
			}
		}

		public override DataTable[] AssociationDataTables
		{
			get
			{
				// A new array is built on each read, always in this order: function arguments,
				// concept super types, then possible concepts of qualitative protocols.
				DataTable[] tables = new DataTable[3];
				tables[0] = RecordingKnownledgeData.RAssociativeFunction_argumentsTable;
				tables[1] = RecordingKnownledgeData.RRecordingConcept_superTypeTable;
				tables[2] = RecordingKnownledgeData.RQualitativeRecordingProtocol_possibleRecordingConceptTable;
                
				return tables;
			}
		}

		public override DataSet DataSet
		{
			get
			{
				return recordingKnownledgeData;
			}
		}

		public RecordingKnownledgeData RecordingKnownledgeData
		{
			get
			{
				return recordingKnownledgeData;
			}
		}

		public DataView RecordingConceptNameView
		{
			get
			{
				// The empty filter keeps all rows, and CurrentRows hides deleted ones; sorting by
				// mName lets Find locate a concept by name. The view stays bound to the table, so
				// later edits show in it.
				if (recordingConceptNameView == null) 
					recordingConceptNameView 
						=  new DataView(this.RecordingKnownledgeData.CRecordingConceptTable,"","mName",DataViewRowState.CurrentRows);
		
				return recordingConceptNameView;
			}
		}

		public DataView PhenomenonTypeNameView
		{
			get
			{
				if (phenomenonTypeNameView == null) 
					phenomenonTypeNameView 
						=  new DataView(this.RecordingKnownledgeData.CPhenomenonTypeTable,"","mName",DataViewRowState.CurrentRows);
		
				return phenomenonTypeNameView;
			}
		}

		public DataView PhenomenonTypeCodeView
		{
			get
			{
				// Sorted by mCode so a phenomenon type can be found by its code.
				if (phenomenonTypeCodeView == null) 
					phenomenonTypeCodeView 
						=  new DataView(this.RecordingKnownledgeData.CPhenomenonTypeTable,"","mCode",DataViewRowState.CurrentRows);
		
				return phenomenonTypeCodeView;
			}
		}

		public DataView RecordingProtocolNameView
		{
			get
			{
				if (recordingProtocolNameView == null) 
					recordingProtocolNameView 
						=  new DataView(this.RecordingKnownledgeData.CRecordingProtocolTable,"","mName",DataViewRowState.CurrentRows);
		
				return recordingProtocolNameView;
			}
		}

		#endregion

		#region Methods


		public override void  Fill(Guid oid)
		{
		}
		public void Fill(string name)
		{
		}
		public override void Fill()
		{
		}
		public override void FillFromReference(string table, string storedProcedure, Guid oid, bool trioving)
		{
		}

		public override void FillFromReference(string table, string storedProcedure, Guid oid,IDataParameter[] parameters, bool trioving)
		{
		}

		public override void FillFromReference(string[] tables, string storedProcedure, Guid oid, bool trioving)
		{
		}

        protected override void doCommit(DbTransaction tx, string user, CommitMode mode)
        {
            // Commits through the caller's transaction; the user argument is not passed on.
            GetDataAccess().CommitChanges(recordingKnownledgeData, tx, mode);
        }
		
		#endregion
	}
}
