/*
 * Commits a RecordingData dataset's pending changes to the database inside the caller's
 * transaction, with one pass per call chosen by the commit mode. It holds one data-object instance
 * per table and routes each changed row to the matching Insert or Delete. A Delete pass removes
 * recordings and their item links, while an InsertUpdate pass deletes and inserts assessment links
 * and inserts item links before accepting all changes.
 */
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.BRUM;
using GALDALOR.BRIX.BRUM.DA.SQL;

namespace GALDALOR.BRIX.BRUM.DA.SQL
{
    /// <summary>
    /// Data facade for recordings.
    /// </summary>
    public class RecordingDF : DataFacadeBase
    {
        private CRecordingDO CRecordingDO = new CRecordingDO();
        private RRecording_assessmentDO RRecording_assessmentDO = new RRecording_assessmentDO();
        private RRecording_itemDO RRecording_itemDO = new RRecording_itemDO();
        private RRecordingDetail_assessmentDO RRecordingDetail_assessmentDO = new RRecordingDetail_assessmentDO();
        private RRecordingDetail_itemDO RRecordingDetail_itemDO = new RRecordingDetail_itemDO();

        /// <summary>
        /// Commit changes of the RecordingData DataSet.
        /// Changes are performed mostly by 'batch' methods.
        /// </summary>
        /// <param name="ds">Typed DataSet with changes</param>
        /// <param name="tx">Active transaction handler</param>
        /// <param name="mode">Commit mode (deletions and then additions, or viceversa)</param>
        public void CommitChanges(RecordingData ds, SqlTransaction tx, CommitMode mode)
        {
            // A null dataset is a no-op, and nothing is written.
            if (ds == null) return;
            // The recording table goes through BatchCommit first, in both modes, before any of the
            // per-row loops below.
            BatchCommit(ds.CRecordingTable, tx, CRecordingDO, "Recording", mode);
            RecordingData.CRecording __CRecordingRow;
            RecordingData.RRecording_itemsRow __RRecording_itemsRow;
            RecordingData.RRecording_assessment __RRecording_assessmentRow;
            DataRow[] deletedRows;
            int i;
            if(mode == CommitMode.Delete)
            {
                // An empty filter and sort select every row in the Deleted state; for a table with
                // nothing deleted, the loop does not run.
                deletedRows = ds.CRecordingTable.Select("", "", DataViewRowState.Deleted);
                for (i = 0; i < deletedRows.Length; i++)
                {
                    __CRecordingRow = (RecordingData.CRecording)deletedRows[i];
                    // tx.Connection is read for each row, so tx must be non-null and still active
                    // whenever a matching row exists.
                    CRecordingDO.Delete(__CRecordingRow, tx.Connection, tx);
                }
                deletedRows = ds.RRecording_items.Select("", "", DataViewRowState.Deleted);
                for (i = 0; i < deletedRows.Length; i++)
                {
                    __RRecording_itemsRow = (RecordingData.RRecording_itemsRow)deletedRows[i];
                    RRecording_itemDO.Delete(__RRecording_itemsRow, tx.Connection, tx);
                }
            }
            if(mode == CommitMode.InsertUpdate)
            {
                // Assessment link deletions run in the InsertUpdate pass ahead of the inserts, so
                // a link that was removed and added again is deleted before its new row is
                // inserted.
                deletedRows = ds.RRecording_assessmentTable.Select("", "", DataViewRowState.Deleted);
                for (i = 0; i < deletedRows.Length; i++)
                {
                    __RRecording_assessmentRow = (RecordingData.RRecording_assessment)deletedRows[i];
                    RRecording_assessmentDO.Delete(__RRecording_assessmentRow, tx.Connection, tx);
                }
                // The variable named deletedRows is reused here to hold Added rows.
                deletedRows = ds.RRecording_assessmentTable.Select("", "", DataViewRowState.Added);
                for (i = 0; i < deletedRows.Length; i++)
                {
                    __RRecording_assessmentRow = (RecordingData.RRecording_assessment)deletedRows[i];
                    RRecording_assessmentDO.Insert(__RRecording_assessmentRow, tx.Connection, tx);
                }
                deletedRows = ds.RRecording_items.Select("", "", DataViewRowState.Added);
                for (i = 0; i < deletedRows.Length; i++)
                {
                    __RRecording_itemsRow = (RecordingData.RRecording_itemsRow)deletedRows[i];
                    RRecording_itemDO.Insert(__RRecording_itemsRow, tx.Connection, tx);
                }
            }
            // Changes are accepted only after the additions pass, so the deleted rows are still
            // present for the earlier deletions pass. Calling only with Delete leaves the
            // dataset dirty.
            if(mode == CommitMode.InsertUpdate)ds.AcceptChanges();
        }
    }
}
