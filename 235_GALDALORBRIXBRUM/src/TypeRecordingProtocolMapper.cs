/*
 * Maps type recording protocols, whose possible item types are kept in the separate
 * RTypeRecordingProtocol_possibleTypes association table rather than in the protocol row. Loading
 * attaches an association loader to the PossibleTypes collection. Saving replaces all association
 * rows of the protocol when that collection is loaded. Connecting or disconnecting a protocol also
 * connects or disconnects the collection.
 */
#region using

using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;
#endregion

namespace GALDALOR.BRIX.BRUM
{
    /// <summary>
    /// Summary description for TypeRecordingProtocolMapper.
    /// </summary>
    public class TypeRecordingProtocolMapper : AbstractRecordingProtocolMapper
    {
        #region Constants

        /// <summary>
        /// Same text as TimeMapper's code, but this code is compared only among
        /// RecordingProtocolMapper's sub-mappers.
        /// </summary>
        private const string TYPE_CODE = "t";

        #endregion

        #region Constructors

        public TypeRecordingProtocolMapper(RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) 
        {}

        #endregion

        #region RecordingProtocolFinder members

        #region TypeCode Member
        public override string TypeCode
        {
            get { return TypeRecordingProtocolMapper.TYPE_CODE; }
        }
        #endregion

        public TypeRecordingProtocol Find(Guid oid)
        {
            return (TypeRecordingProtocol)this.AbstractFind(oid);
        }

        #endregion

        #region Mapper Members

        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
            return new TypeRecordingProtocol(oid, this.MapperRegistry.UnitOfWork);
        }

        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            base.DoLoad(obj, row);
            TypeRecordingProtocol protocol = (TypeRecordingProtocol)obj;
            this.LoadPossibleTypes(protocol);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The loader is given the association table, the protocol's oid as reference and
        /// rTypeRecordingProtocol as the sort, and is then attached to PossibleTypes. Item types
        /// are resolved through the registry's ItemType mapper and this mapper's cache.
        /// </summary>
        public void LoadPossibleTypes(TypeRecordingProtocol recordingProtocol)
        {
            AssociationTableLoader<ItemType> loader = new AssociationTableLoader<ItemType>(this.DataSetHolder, this.MapperRegistry.ItemType(), this.Cache);
            loader.Table = this.RecordingKnownledgeDataSetHolder.RecordingKnownledgeData.RTypeRecordingProtocol_possibleTypes;
            loader.Reference = recordingProtocol.Oid;
            loader.CollectionSort = "rTypeRecordingProtocol";
            loader.Attach(recordingProtocol.PossibleTypes);
        }

        #endregion

        #region Mapper overrides

        /// <summary>
        /// Rows are replaced only when PossibleTypes has been loaded; otherwise the stored
        /// associations stay untouched, so an unloaded collection is not treated as an empty one.
        /// Deleting before adding keeps each association once instead of appending duplicates.
        /// </summary>
        public override void Save(IBusinessObject obj, DataRow row)
        {
            base.Save (obj, row);
            TypeRecordingProtocol protocol = (TypeRecordingProtocol)obj;
            if (protocol.PossibleTypes.IsLoaded)
            {
                this.DeletePossibleTypes(protocol);
                this.AddPossibleTypes(protocol);
            }
        }

        private void DeletePossibleTypes(TypeRecordingProtocol recordingProtocol)
        {
            DataRow[] rows = this.TypeRecordingProtocol_possibleItemTypesRows(recordingProtocol.Oid);
            foreach (DataRow row in rows)
            {
                row.Delete();
            }
        }

        private DataRow[] TypeRecordingProtocol_possibleItemTypesRows(Guid oid)
        {
            return this.FindRows(
                oid,
                "rTypeRecordingProtocol",
                this.DataSetHolder.DataSet.Tables["RTypeRecordingProtocol_possibleTypes"]);
        }

        /// <summary>
        /// Each new row records the protocol oid, the item type oid, and the item type's own type
        /// code, taken from the mapper that the ItemType registry entry picks for that object.
        /// </summary>
        private void AddPossibleTypes(TypeRecordingProtocol recordingProtocol)
        {
            foreach (ItemType possibleType in recordingProtocol.PossibleTypes.Data.Values)
            {
                DataRow newRow = this.DataSetHolder.DataSet.Tables["RTypeRecordingProtocol_possibleTypes"].NewRow();
                newRow["rTypeRecordingProtocol"] = recordingProtocol.Oid;
                newRow["rPossibleTypes"] = possibleType.Oid;
                newRow["mTypeCode"] = this.MapperRegistry.ItemType().MapperFor(possibleType).TypeCode;
                this.DataSetHolder.DataSet.Tables["RTypeRecordingProtocol_possibleTypes"].Rows.Add(newRow);
            }
        }

        /// <summary>
        /// Stops after the base Connect when the object has no unit of work; otherwise the
        /// collection is connected to that unit of work and then reloaded from the association
        /// table.
        /// </summary>
        public override void Connect(IBusinessObject obj)
        {
            base.Connect (obj);
            TypeRecordingProtocol recordingProtocol = obj as TypeRecordingProtocol;
            IUnitOfWork unitOfWork = obj.UnitOfWork;
            if (unitOfWork == null)
                return;
            recordingProtocol.PossibleTypes.Connect(unitOfWork);
            this.LoadPossibleTypes(recordingProtocol);
        }

        public override void Disconnect(IBusinessObject obj)
        {
            base.Disconnect (obj);
            TypeRecordingProtocol recordingProtocol = obj as TypeRecordingProtocol;
            recordingProtocol.PossibleTypes.Disconnect();
        }
        #endregion
    }
}
