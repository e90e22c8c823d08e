/*
 * Maps qualitative software recording protocols together with their possible-recording-concept
 * collection. The collection is stored in RQualitativeRecordingProtocol_possibleRecordingConcept
 * and keyed by rQualitativeRecordingProtocol. DoLoad binds a lazy association loader to the
 * collection, and Save rewrites its rows only when the collection is loaded. Connect and
 * Disconnect tie the collection to the object's unit of work, and Connect binds the loader again
 * right away. CountRecordingProtocolMapper and its subclasses inherit all of this.
 */
using System;

namespace GALDALOR.BRIX.BRUM 
{
    public class QualitativeSoftwareRecordingProtocolMapper : AbstractSoftwareRecordingProtocolMapper
    {
        private const string TYPE_CODE = "w";
        
        public override string TypeCode
        {
            get { return TYPE_CODE; }
        }
        
        public QualitativeSoftwareRecordingProtocolMapper(DA.RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) 
        {
        }

        public QualitativeSoftwareRecordingProtocol Find(Guid oid)
        {
            return (QualitativeSoftwareRecordingProtocol) AbstractFind(oid);
        }

        public override IBusinessObject CreateBusinessObject(System.Guid oid)
        {
            return new QualitativeSoftwareRecordingProtocol(oid, MapperRegistry.UnitOfWork);
        }
        
        public override void DoLoad(IBusinessObject obj, System.Data.DataRow row) 
        {
            base.DoLoad(obj, row);
            DA.RecordingKnownledgeData.CRecordingProtocol qsrpRow = (DA.RecordingKnownledgeData.CRecordingProtocol) row;

            QualitativeSoftwareRecordingProtocol qsrp = (QualitativeSoftwareRecordingProtocol) obj;
            LoadPossibleRecordingConcepts(qsrp);
        }

        public void LoadPossibleRecordingConcepts(QualitativeSoftwareRecordingProtocol recordingProtocol) 
		{
            // Binds the loader to this protocol's oid. Elements are resolved through the
            // recording-concept mapper and the shared cache.
            AssociationTableLoader<RecordingConcept> assLoader = new AssociationTableLoader<RecordingConcept>(
                this.DataSetHolder, 
                this.MapperRegistry.RecordingConcept(), 
                this.Cache);
            assLoader.Table = RecordingKnownledgeDataSetHolder.RecordingKnownledgeData.RQualitativeRecordingProtocol_possibleRecordingConceptTable;
            assLoader.Reference = recordingProtocol.Oid;
            assLoader.CollectionSort = "rQualitativeRecordingProtocol";
            assLoader.Attach(recordingProtocol.PossibleRecordingConcepts);
        }

        
        public override void Save(IBusinessObject obj, System.Data.DataRow row) 
        {
            base.Save(obj, row);

            DA.RecordingKnownledgeData.CRecordingProtocol qsrpRow = (DA.RecordingKnownledgeData.CRecordingProtocol) row;
            QualitativeSoftwareRecordingProtocol qsrp = (QualitativeSoftwareRecordingProtocol) obj;

            // An unloaded collection keeps its stored rows untouched.
            if (qsrp.PossibleRecordingConcepts.IsLoaded) 
            {
                DeletePossibleRecordingConcept(qsrp);
                AddPossibleRecordingConcept(qsrp);
            }
        }

        /// <summary>
        /// Marks every row that FindRows returns for this protocol's oid as deleted. Rows that were
        /// already stored stay in the table as deleted until the changes are accepted.
        /// </summary>
        private void DeletePossibleRecordingConcept(QualitativeSoftwareRecordingProtocol recordingProtocol) 
		{
            System.Data.DataRow[] rows = QualitativeSoftwareRecordingProtocol_possibleRecordingConceptRows(recordingProtocol.Oid);
            foreach (System.Data.DataRow row in rows) 
			{
                row.Delete();
            }
        }

        private System.Data.DataRow[] QualitativeSoftwareRecordingProtocol_possibleRecordingConceptRows(System.Guid oid) {
            return FindRows(oid, "rQualitativeRecordingProtocol", this.DataSetHolder.DataSet.Tables["RQualitativeRecordingProtocol_possibleRecordingConcept"]);
        }

        /// <summary>
        /// Adds a new row for each current concept and does not revive deleted rows. For example,
        /// concepts X and Y kept across a save each end up with one deleted row and one added row.
        /// </summary>
        private void AddPossibleRecordingConcept(QualitativeSoftwareRecordingProtocol recordingProtocol) 
		{
			System.Data.DataRow newRow;
            foreach (RecordingConcept recordingConcept in recordingProtocol.PossibleRecordingConcepts.Data.Values) 
			{
				newRow = this.DataSetHolder.DataSet.Tables["RQualitativeRecordingProtocol_possibleRecordingConcept"].NewRow();
				newRow["rQualitativeRecordingProtocol"] = recordingProtocol.Oid;
				newRow["rPossibleRecordingConcept"] = recordingConcept.Oid;
				this.DataSetHolder.DataSet.Tables["RQualitativeRecordingProtocol_possibleRecordingConcept"].Rows.Add(newRow);
            }
        }

        /// <summary>
        /// The base connection runs first. An object without a unit of work returns before its
        /// collection is connected or loaded again.
        /// </summary>
        public override void Connect(IBusinessObject obj) 
        {
            base.Connect(obj);

            QualitativeSoftwareRecordingProtocol srpa = obj as QualitativeSoftwareRecordingProtocol;
            IUnitOfWork uow = obj.UnitOfWork;
            if (uow == null) return;
            srpa.PossibleRecordingConcepts.Connect(uow);

            // When the connection to the lazy load has been established we need to request a load (can not assume that the consumer has started to read from the collection)
            LoadPossibleRecordingConcepts(srpa);
            
        }

        /// <summary>
        /// Reverses Connect: the base disconnect runs first, then the collection's own Disconnect.
        /// </summary>
        public override void Disconnect(IBusinessObject obj) 
        {
            base.Disconnect(obj);
            QualitativeSoftwareRecordingProtocol srpa = obj as QualitativeSoftwareRecordingProtocol;
            srpa.PossibleRecordingConcepts.Disconnect();
        }
    }
}
