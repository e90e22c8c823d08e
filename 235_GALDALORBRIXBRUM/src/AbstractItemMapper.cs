/*
 * Loads an abstract item's related collections and defers saving to the base mapper. DoLoad casts
 * the object to Item and calls six private loaders. Each loader takes the target mapper from the
 * registry and the shared Cache. It also sets a stored procedure, the item's Oid as reference, a
 * table and a sort column, and then attaches itself to one of the item's collections. Four loaders
 * are CollectionLoaders and two are AssociationTableLoaders over association tables.
 * CreateBusinessObject throws, so a concrete subclass has to supply object creation.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
    public abstract class AbstractItemMapper : Mapper
    {
        public AbstractItemMapper(DataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
            : base(dataSetHolder, mapperRegistry)
        {
        }

        public override void Save(IBusinessObject obj, DataRow row)
        {
            base.Save(obj, row);
        }

        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            // The row argument is not read here; only the item's Oid feeds the loaders. A non-Item
            // object makes this cast throw InvalidCastException.
            Item item = (Item)obj;
            LoadTasks(item);
            LoadPrimaryRecordings(item);
            LoadNonConformities(item);
            LoadRecordingsLocatedOn(item);
            LoadOperatingScopes(item);
            LoadReferredOperatingScopes(item);
        }

        /// <summary>
        /// Concrete mappers override this; ComponentMapper, for example, returns a new Component.
        /// </summary>
        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
            throw new NotSupportedException("Item is abstract and cannot be created");
        }

        private void LoadTasks(Item item)
        {
            CollectionLoader<ITask> loader = new CollectionLoader<ITask>(this.MapperRegistry.TaskCore(), Cache);
            loader.StoredProcedure = "SPXBMR_FindTasksByItem";
            loader.Reference = item.Oid;
            // The 'as' cast gives null if the task mapper's holder is not a PlanningDataSetHolder,
            // and then reading PlanningData throws.
            loader.Table = (this.MapperRegistry.TaskCore().DataSetHolder as PlanningDataSetHolder).PlanningData.CTaskTable;
            loader.CollectionSort = "rItem";
            // The stored procedure, reference, table and sort column have to be set before Attach
            // is called.
            loader.Attach(item.Tasks);
        }

        private void LoadPrimaryRecordings(Item item)
        {
            CollectionLoader<IRecording> loader = new CollectionLoader<IRecording>(this.MapperRegistry.RecordingCore(), Cache);
            loader.StoredProcedure = "SPXBMR_FindPrimaryRecordingsByItem";
            loader.Reference = item.Oid;
            loader.Table = (this.MapperRegistry.RecordingCore().DataSetHolder as RecordingDataSetHolder).RecordingData.CRecordingTable;
            loader.CollectionSort = "rItem";
            loader.Attach(item.PrimaryRecordings);
        }

        private void LoadNonConformities(Item item)
        {
            CollectionLoader<IRecording> loader = new CollectionLoader<IRecording>(this.MapperRegistry.RecordingCore(), Cache);
            // Non-conformities come from the same CRecording table as primary recordings; only the
            // stored procedure differs.
            loader.StoredProcedure = "SPXBMR_FindNonConformitiesByItem";
            loader.Reference = item.Oid;
            loader.Table = (this.MapperRegistry.RecordingCore().DataSetHolder as RecordingDataSetHolder).RecordingData.CRecordingTable;
            loader.CollectionSort = "rItem";
            loader.Attach(item.NonConformities);
        }

        private void LoadRecordingsLocatedOn(Item item)
        {
            AssociationTableLoader<IRecording> loader = new AssociationTableLoader<IRecording>(
                this.MapperRegistry.RecordingCore().DataSetHolder, this.MapperRegistry.RecordingCore(), Cache);
            // The table is the recording-to-item association table, so this loader works through
            // link rows and not through a column on CRecording.
            loader.Table = (this.MapperRegistry.RecordingCore().DataSetHolder as RecordingDataSetHolder).RecordingData.RRecording_items;
            loader.StoredProcedure = "SPXBMR_ItemRecordings";
            loader.Reference = item.Oid;
            loader.CollectionSort = "rItem";
            loader.Attach(item.RecordingsLocatedOn);
        }

        private void LoadOperatingScopes(Item item)
        {
            CollectionLoader<OperatingScope> loader = new CollectionLoader<OperatingScope>(this.MapperRegistry.OperatingScope(), Cache);
            loader.StoredProcedure = "SPXBMR_OperatingScopeByItem";
            loader.Reference = item.Oid;
            // Unlike the other loaders, this one names its table by string, so renaming
            // COperatingScope in the dataset breaks it without a compile error.
            loader.TableName = "COperatingScope";
            loader.CollectionSort = "rItem";
            loader.Attach(item.OperatingScopes);
        }

        /// <summary>
        /// This loader is public, unlike the others, so callers outside DoLoad can attach the
        /// referred scopes again.
        /// </summary>
        public void LoadReferredOperatingScopes(Item item)
        {
            AssociationTableLoader<OperatingScope> loader = new AssociationTableLoader<OperatingScope>(
                this.MapperRegistry.OperatingScope().DataSetHolder, this.MapperRegistry.OperatingScope(), Cache);
            // Lookup by name returns null if the scope holder's DataSet has no table of this name.
            loader.Table = this.MapperRegistry.OperatingScope().DataSetHolder.DataSet.Tables["R_OperatingScope_ItemReferences"];
            loader.StoredProcedure = "SPXBMR_Item_OperatingScopeReferences";
            loader.Reference = item.Oid;
            loader.CollectionSort = "rItem";
            loader.Attach(item.ReferredOperatingScopes);
        }
    }
}
