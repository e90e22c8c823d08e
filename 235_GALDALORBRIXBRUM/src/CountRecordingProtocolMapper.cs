/*
 * Adds a possible-types collection to the qualitative protocol mapping. The collection is stored
 * in RTypeRecordingProtocol_possibleTypes and keyed by rTypeRecordingProtocol. Loading binds a
 * lazy association loader to the collection after the base load. Saving rewrites the association
 * rows only when the collection is loaded: it marks this protocol's rows deleted and then revives
 * the rows whose type is still present, so only real changes stay pending.
 */
using System;

namespace GALDALOR.BRIX.BRUM 
{
    public class CountRecordingProtocolMapper : QualitativeSoftwareRecordingProtocolMapper
    {
        private const string TYPE_CODE = "c";

        public override string TypeCode
        {
            get { return TYPE_CODE; }
        }

        public CountRecordingProtocolMapper(DA.RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) 
        {
        }

        public CountRecordingProtocol Find(Guid oid) 
        {
            return (CountRecordingProtocol) AbstractFind(oid);
        }

        public override IBusinessObject CreateBusinessObject(System.Guid oid)
        {
            return new CountRecordingProtocol(oid, MapperRegistry.UnitOfWork);
        }

        public override void DoLoad(IBusinessObject obj, System.Data.DataRow row) 
        {
            base.DoLoad(obj, row);
            LoadPossibleTypes(obj as CountRecordingProtocol);
        }

        /// <summary>
        /// Binds the loader to this protocol's oid. Elements are resolved through the registry's
        /// item-type mapper and the shared cache.
        /// </summary>
        public void LoadPossibleTypes(CountRecordingProtocol recordingProtocol) 
		{
            AssociationTableLoader<ItemType> assLoader = new AssociationTableLoader<ItemType>(
                this.DataSetHolder, 
                this.MapperRegistry.ItemType(), 
                this.Cache);
            assLoader.Table = RecordingKnownledgeDataSetHolder.RecordingKnownledgeData.RTypeRecordingProtocol_possibleTypes;
            assLoader.Reference = recordingProtocol.Oid;
            assLoader.CollectionSort = "rTypeRecordingProtocol";
            assLoader.Attach(recordingProtocol.PossibleTypes);
        }

        public override void Save(IBusinessObject obj, System.Data.DataRow row) 
        {
            base.Save(obj, row);
            CountRecordingProtocol recordingProtocol = obj as CountRecordingProtocol;
            // An unloaded collection leaves the stored association rows as they are.
            if (recordingProtocol.PossibleTypes.IsLoaded) 
            {
                DeletePossibleTypes(recordingProtocol);
                AddPossibleTypes(recordingProtocol);
            }
        }

        private void DeletePossibleTypes(CountRecordingProtocol recordingProtocol) 
		{
            System.Data.DataRow[] rows = TypeRecordingProtocol_possibleItemTypesRows(recordingProtocol.Oid);            
            foreach (System.Data.DataRow row in rows) 
			{
                row.Delete();
            }
        }

        private System.Data.DataRow[] TypeRecordingProtocol_possibleItemTypesRows(System.Guid oid) 
		{
            return FindRows(oid, "rTypeRecordingProtocol", this.DataSetHolder.DataSet.Tables["RTypeRecordingProtocol_possibleTypes"]);
        }

        /// <summary>
        /// Worked case: stored types A and B, current types A and C. DeletePossibleTypes marks both
        /// rows deleted. A's deleted row is found here and revived, B stays deleted, and C gets a
        /// new row whose mTypeCode comes from the item-type mapper chosen for C.
        /// </summary>
        private void AddPossibleTypes(CountRecordingProtocol recordingProtocol) 
		{
			System.Data.DataRow existingRow;
			System.Data.DataRow newRow;
            foreach (ItemType itemType in recordingProtocol.PossibleTypes.Data.Values) 
			{
                existingRow = FindDeletedRow(
					recordingProtocol.Oid, "rTypeRecordingProtocol", 
					itemType.Oid, "rPossibleTypes", 
					this.DataSetHolder.DataSet.Tables["RTypeRecordingProtocol_possibleTypes"]);
				if (existingRow != null) 
				{
					// RejectChanges undoes the Delete just made, so an association that did not
					// change leaves neither a delete nor an insert pending.
					existingRow.RejectChanges();
				} 
				else 
				{
					newRow = this.DataSetHolder.DataSet.Tables["RTypeRecordingProtocol_possibleTypes"].NewRow();
					newRow["rTypeRecordingProtocol"] = recordingProtocol.Oid;
					newRow["rPossibleTypes"] = itemType.Oid;
					newRow["mTypeCode"] = this.MapperRegistry.ItemType().MapperFor(itemType).TypeCode;
					this.DataSetHolder.DataSet.Tables["RTypeRecordingProtocol_possibleTypes"].Rows.Add(newRow);
				}
            }
        }
    }
}
