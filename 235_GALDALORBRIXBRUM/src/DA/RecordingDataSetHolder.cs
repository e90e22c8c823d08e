/*
 * Wraps a RecordingData dataset that is created on first access through either DataSet or
 * RecordingData, which return the same instance. Fill, FillByItem and doFillFromReference pass
 * that dataset to the data access object to load rows into it. doCommit writes changes back within
 * the caller's transaction. AssociationDataTables names the two tables the base class treats as
 * associations.
 */
using System;
using System.Data;
using System.Data.Common;

namespace GALDALOR.BRIX.BRUM.DA
{
    /// <summary>
    /// Summary description for RecordingDataSetHolder.
    /// </summary>
    public class RecordingDataSetHolder : DataSetHolder
    {
        /// <summary>
        /// Null until DataSet or RecordingData is first read.
        /// </summary>
        private RecordingData recordingData;
        public RecordingDataSetHolder(IDataAccess dataaccess) : base(dataaccess)
        {
        }

        #region Properties
        public override DataTable[] AssociationDataTables
        {
            get
            {
                // A new array is built on each read, always in this order: assessments first,
                // items second.
                DataTable[] tables = new DataTable[2];
                tables[0] = RecordingData.RRecording_assessmentTable;
                tables[1] = RecordingData.RRecording_items;
                return tables;
            }
        }
		
        public override System.Data.DataSet DataSet
        {
            get
            {
                if (recordingData == null) recordingData = new RecordingData();
                return recordingData;
            }
        }

        public RecordingData RecordingData
        {
            get
            {
                if (recordingData == null) recordingData = new RecordingData();
                return recordingData;
            }
        }
				
        #endregion
		
        #region methods
        public override void Fill(Guid oid)
        {
            // Reading DataSet creates the dataset if needed, so Fill works on a fresh holder.
            GetDataAccess().Fill(oid,(RecordingData)DataSet);
        }
		
        public void FillByItem(Guid oid)
        {
            // Loads the recordings linked to the item with this oid into the same dataset.
            GetDataAccess().FillByItem(oid,(RecordingData)DataSet);
        }

        protected override void doFillFromReference(string table, string storedProcedure, Guid oid, bool trioving)
        {
            GetDataAccess().FillFromReference(table,storedProcedure,oid,(RecordingData)DataSet);
        }

        protected override void doCommit(DbTransaction tx, string user, CommitMode mode)
        {
            // If the dataset was never created, no rows were loaded or changed, so the commit is
            // skipped.
            if (recordingData != null)
                GetDataAccess().CommitChanges((RecordingData)DataSet, tx, mode);
        }

        #endregion
    }
}
