/*
 * Maps recording protocol rows of one shared table to business objects by routing each operation
 * to one of eight sub-mappers. The sub-mapper is chosen by the row's type code column or by the
 * object's runtime type. Lookups first try rows already in the table, then fill the data set
 * holder and retry. Name-based lookups also scan the unit of work's new objects, which have no row
 * yet. Loading, saving, updating, connecting and disconnecting are forwarded unchanged to the
 * chosen sub-mapper, and all sub-mappers are built once in the constructor with the same holder
 * and registry.
 */
#region using

using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;

using GALDALOR.BRIX.BRUM.DA;

#endregion

namespace GALDALOR.BRIX.BRUM
{
    /// <summary>
    /// Summary description for RecordingProtocolMapper.
    /// </summary>
    public class RecordingProtocolMapper : Mapper, IRecordingProtocolFinder, IFinder
    {
        #region Constants

        /// <summary>
        /// Type code reported for this mapper itself; rows are dispatched only by comparing against
        /// the sub-mappers' codes, never against this one.
        /// </summary>
        private const string TYPE_CODE = "r";

        #endregion

        #region Private Instance Fields

        /// <summary>
        /// One sub-mapper per protocol kind; each is exposed through a read-only property below and
        /// is selected by MapperFor or MapperBy.
        /// </summary>
        private MeasurementProtocolMapper measurementProtocolMapper;
        private QualitativeRecordingProtocolMapper qualitativeRecordingProtocolMapper;
        private MeasurementSoftwareProtocolMapper measurementSoftwareProtocolMapper;
        private QualitativeSoftwareRecordingProtocolMapper qualitativeSoftwareRecordingProtocolMapper;
        private TypeRecordingProtocolMapper typeRecordingProtocolMapper;
        private CountRecordingProtocolMapper countRecordingProtocolMapper;
        private IsRecordingProtocolMapper isRecordingProtocolMapper;
        private HasRecordingProtocolMapper hasRecordingProtocolMapper;

        #endregion

        #region Constructors

        /// <summary>
        /// Every sub-mapper receives the same holder and registry instances, so finds and saves
        /// through any of them work on the same data set.
        /// </summary>
        public RecordingProtocolMapper(RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry)
        {
            this.measurementProtocolMapper = new MeasurementProtocolMapper(dataSetHolder, mapperRegistry);
            this.qualitativeRecordingProtocolMapper = new QualitativeRecordingProtocolMapper(dataSetHolder, mapperRegistry);
            this.measurementSoftwareProtocolMapper = new MeasurementSoftwareProtocolMapper(dataSetHolder, mapperRegistry);
            this.qualitativeSoftwareRecordingProtocolMapper = new QualitativeSoftwareRecordingProtocolMapper(dataSetHolder, mapperRegistry);
            this.typeRecordingProtocolMapper = new TypeRecordingProtocolMapper(dataSetHolder, mapperRegistry);
            this.countRecordingProtocolMapper = new CountRecordingProtocolMapper(dataSetHolder, mapperRegistry);
            this.isRecordingProtocolMapper = new IsRecordingProtocolMapper(dataSetHolder, mapperRegistry);
            this.hasRecordingProtocolMapper = new HasRecordingProtocolMapper(dataSetHolder, mapperRegistry);
        }

        #endregion

        #region Properties

        public QualitativeRecordingProtocolMapper QualitativeRecordingProtocolMapper { get { return this.qualitativeRecordingProtocolMapper; } }

        public MeasurementProtocolMapper MeasurementProtocolMapper { get { return this.measurementProtocolMapper; } }

        public QualitativeSoftwareRecordingProtocolMapper QualitativeSoftwareRecordingProtocolMapper { get { return this.qualitativeSoftwareRecordingProtocolMapper; } }

        public MeasurementSoftwareProtocolMapper MeasurementSoftwareProtocolMapper { get { return this.measurementSoftwareProtocolMapper; } }

        public TypeRecordingProtocolMapper TypeRecordingProtocolMapper { get { return this.typeRecordingProtocolMapper; } }

        public CountRecordingProtocolMapper CountRecordingProtocolMapper { get { return this.countRecordingProtocolMapper; } }

        public IsRecordingProtocolMapper IsRecordingProtocolMapper { get { return this.isRecordingProtocolMapper; } }

        public HasRecordingProtocolMapper HasRecordingProtocolMapper { get { return this.hasRecordingProtocolMapper; } }

        #endregion

        #region Mapper overrides

        #region TypeCode Member
        public override string TypeCode
        {
            get { return RecordingProtocolMapper.TYPE_CODE; }
        }
        #endregion

        /// <summary>
        /// The `as` cast yields null for a holder of another type, and reading
        /// RecordingKnownledgeData then throws NullReferenceException.
        /// </summary>
        protected override System.Data.DataTable Table
        {
            get
            {
                RecordingKnownledgeDataSetHolder holder = this.dataSetHolder as RecordingKnownledgeDataSetHolder;
                return holder.RecordingKnownledgeData.CRecordingProtocolTable;
            }
        }

        protected RecordingKnownledgeDataSetHolder RecordingKnownledgeDataSetHolder
        {
            get { return this.dataSetHolder as RecordingKnownledgeDataSetHolder; }
        }

        /// <summary>
        /// Reads the discriminator column that decides which sub-mapper handles the row; the row
        /// must be a typed CRecordingProtocol row, otherwise the `as` cast gives null.
        /// </summary>
        private string TypeCodeForRow(DataRow row)
        {
            RecordingKnownledgeData.CRecordingProtocol protocolRow = row as RecordingKnownledgeData.CRecordingProtocol;
            return protocolRow.mTypeCode;
        }

        /// <summary>
        /// Resolves the concrete object type before any loading. If the row is missing, only that
        /// oid is fetched via Fill(oid) and the lookup is retried once; a second miss throws. The
        /// sub-mapper picked from the row's type code then creates the object, e.g. a row carrying
        /// TypeRecordingProtocolMapper's code "t" yields a TypeRecordingProtocol.
        /// </summary>
        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
            DataRow row = this.FindRow(oid);
            if (row == null)
            {
                this.dataSetHolder.Fill(oid);
                row = this.FindRow(oid);
                if (row == null)
                    throw new Exception("Unable to find object in database.  Referential integrity violated");
            }
            return this.MapperBy(TypeCodeForRow(row)).CreateBusinessObject(oid);
        }

        #endregion

        #region RecordingProtocolFinder

        /// <summary>
        /// Unlike CreateBusinessObject, a miss here triggers the parameterless Fill before the
        /// single retry, and a second miss throws rather than returning null.
        /// </summary>
        public RecordingProtocol Find(Guid oid)
        {
            DataRow row = this.FindRow(oid);
            if (row == null)
            {
                ((RecordingKnownledgeDataSetHolder)this.DataSetHolder).Fill();
                row = this.FindRow(oid);
                if (row == null) throw new Exception("Unable to find object in database.  Referential integrity violated");
            }
            return MapperBy(this.TypeCodeForRow(row)).Find(oid) as RecordingProtocol;
        }
        /// <summary>
        /// Lazily built view over current, non-deleted rows sorted by mName. Being a live DataView
        /// it follows later table changes, so it is created once and reused for every name lookup.
        /// </summary>
        protected DataView NameView;
        private DataRow FindRow(string name)
        {
            if (this.NameView == null)
                this.NameView = new DataView(this.Table, "", "mName", DataViewRowState.CurrentRows);
            // DataView.Find searches on the sort key, here the name, and returns -1 when no row
            // matches.
            int index = this.NameView.Find(name);
            return index == -1 ? null : this.NameView[index].Row;
        }

        /// <summary>
        /// Objects registered as new in the unit of work have no table row yet, so name lookups
        /// must scan them separately; the first protocol whose Name equals the argument is
        /// returned.
        /// </summary>
        protected RecordingProtocol FindInNewObjects(string name)
        {
            IdentityMap newObjects = this.MapperRegistry.UnitOfWork.NewObjects;
            foreach (var obj in newObjects.Values)
            {
                if (obj is RecordingProtocol)
                {
                    RecordingProtocol protocol = (RecordingProtocol)obj;
                    if (protocol.Name == name)
                        return protocol;
                }
            }
            return null;
        }

        /// <summary>
        /// Search order is table, then new objects, then a full Fill and a second table lookup; a
        /// name found nowhere returns null instead of throwing.
        /// </summary>
        public RecordingProtocol Find(string name)
        {
            DataRow row = this.FindRow(name);
            if (row == null)
            {
                RecordingProtocol protocol = this.FindInNewObjects(name);
                if (protocol != null)
                    return protocol;
                ((RecordingKnownledgeDataSetHolder)this.DataSetHolder).Fill();
                row = this.FindRow(name);
                if (row == null)
                    return null;
            }

            Guid oid = (Guid) row["C_OID"];
            // An object already loaded for this oid is returned from the loaded map, so the caller
            // gets that instance rather than a second one built from the row; otherwise the
            // sub-mapper chosen by the row's type code loads it.
            if (this.MapperRegistry.UnitOfWork.LoadedMap.ContainsKey(oid))
                return this.MapperRegistry.UnitOfWork.LoadedMap[oid] as RecordingProtocol;
            else
                return this.MapperBy(row).Find(oid) as RecordingProtocol;
        }

        /// <summary>
        /// Linear scan for the first non-deleted row with both the given name and code. Deleted
        /// rows are skipped before their columns are read, because a deleted row's current values
        /// cannot be read. The break keeps the ArrayList at one row at most.
        /// </summary>
        private DataRow FindRow(string name, string code)
        {
            ArrayList found = new ArrayList();
            for (int index = 0; index < this.Table.Rows.Count; index++)
            {
                if (!(this.Table.Rows[index].RowState == DataRowState.Deleted))
                {
                    if ((string)this.Table.Rows[index]["mName"] == name && (string)this.Table.Rows[index]["mCode"] == code)
                    {
                        found.Add(this.Table.Rows[index]);
                        break;
                    }
                }
            }
            return found.Count == 0 ? null : (DataRow)found[0];
        }

        /// <summary>
        /// Unlike FindRow(name, code), collects every non-deleted row matching name and type code
        /// in table order, loading each through the sub-mapper for its type code.
        /// </summary>
        private List<RecordingProtocol> SelectFromTableByTypeCode(string name, string typeCode)
        {
            List<RecordingProtocol> protocols = new List<RecordingProtocol>();
            for (int index = 0; index < this.Table.Rows.Count; index++)
            {
                if (!(this.Table.Rows[index].RowState == DataRowState.Deleted))
                {
                    if ((string)this.Table.Rows[index]["mName"] == name && (string)this.Table.Rows[index]["mTypeCode"] == typeCode)
                    {
                        RecordingProtocol protocol = this.MapperBy(this.Table.Rows[index]).Find((Guid)this.Table.Rows[index]["C_OID"]) as RecordingProtocol;
                        protocols.Add(protocol);
                    }
                }

            }
            return protocols;
        }

        /// <summary>
        /// Same scan as FindInNewObjects(name), but the Code must match as well.
        /// </summary>
        protected RecordingProtocol FindInNewObjects(string name, string code)
        {
            IdentityMap newObjects = this.MapperRegistry.UnitOfWork.NewObjects;
            foreach (var obj in newObjects.Values)
            {
                if (obj is RecordingProtocol)
                {
                    RecordingProtocol protocol = (RecordingProtocol)obj;
                    if (protocol.Name == name && protocol.Code == code)
                        return protocol;
                }
            }
            return null;
        }

        /// <summary>
        /// New objects have no type code column, so the type code comes from the mapper that the
        /// registry's recording protocol mapper picks for the object's runtime type.
        /// </summary>
        protected List<RecordingProtocol> SelectInNewObjectsByTypeCode(string name, string typeCode)
        {
            List<RecordingProtocol> protocols = new List<RecordingProtocol>();
            IdentityMap newObjects = this.MapperRegistry.UnitOfWork.NewObjects;
            foreach (var obj in newObjects.Values)
            {
                if (obj is RecordingProtocol)
                {
                    RecordingProtocol protocol = (RecordingProtocol)obj;
                    if (protocol.Name == name && this.MapperRegistry.RecordingProtocol().MapperFor(protocol).TypeCode == typeCode)
                        protocols.Add(protocol);
                }
            }
            return protocols;
        }

        /// <summary>
        /// This is the reverse order of Find(string): new objects take precedence over table rows
        /// with the same name and code, and a miss after the Fill returns null.
        /// </summary>
        public RecordingProtocol Find(string name, string code)
        {
            // find among new objects
            RecordingProtocol protocol = this.FindInNewObjects(name, code);
            if (protocol != null)
                return protocol;

            // didn't find among new objects: search in table
            DataRow row = this.FindRow(name, code);
            if (row == null)
            {
                ((RecordingKnownledgeDataSetHolder)this.DataSetHolder).Fill();
                // try again to find table entry
                row = this.FindRow(name, code);
                if (row == null)
                    return null;
            }
            // not among new objects, so load the object from its row
            return this.MapperBy(row).Find((Guid)row["C_OID"]) as RecordingProtocol;
        }

        /// <summary>
        /// Translates the requested protocol class into its sub-mapper's type code and returns
        /// matching new objects plus table rows. For P = CountRecordingProtocol and name "x", the
        /// result is the protocols named "x" whose type code is CountRecordingProtocolMapper's. The
        /// comparison is exact type equality, so a subclass of a listed type matches none of the
        /// branches.
        /// </summary>
        public List<RecordingProtocol> Select<P>(string name, string code) where P: RecordingProtocol
        {
            string recordingProtocolType = string.Empty;
            Type type = typeof(P);

            if (type.Equals(typeof(MeasurementProtocol)))
            {
                recordingProtocolType = this.measurementProtocolMapper.TypeCode;
            }
            else if (type.Equals(typeof(QualitativeRecordingProtocol)))
            {
                recordingProtocolType = this.qualitativeRecordingProtocolMapper.TypeCode;
            }
            else if (type.Equals(typeof(CountRecordingProtocol)))
            {
                recordingProtocolType = this.countRecordingProtocolMapper.TypeCode;
            }
            else if (type.Equals(typeof(IsRecordingProtocol)))
            {
                recordingProtocolType = this.isRecordingProtocolMapper.TypeCode;
            }
            else if (type.Equals(typeof(HasRecordingProtocol)))
            {
                recordingProtocolType = this.hasRecordingProtocolMapper.TypeCode;
            }

            List<RecordingProtocol> protocols = this.SelectByTypeCode(name, recordingProtocolType);
            return protocols;
        }

        /// <summary>
        /// New objects come first in the result, followed by table rows; the list is freshly built
        /// on each call.
        /// </summary>
        protected List<RecordingProtocol> SelectByTypeCode(string name, string typeCode)
        {
            // find among new objects...
            List<RecordingProtocol> protocols = this.SelectInNewObjectsByTypeCode(name, typeCode);

            // ...and in table
            List<RecordingProtocol> protocolsFromTable = this.SelectFromTableByTypeCode(name, typeCode);
            protocols.AddRange(protocolsFromTable);
            return protocols;
        }

        #endregion

        #region IFinder Members

        /// <summary>
        /// Fills the whole holder first, then returns each non-deleted row whose type code belongs
        /// to one of the six sub-mappers named in the condition; rows with other codes are left
        /// out. Each object is resolved through AbstractFind by its C_OID.
        /// </summary>
        public override ItemList<IBusinessObject> Find()
        {
            ((RecordingKnownledgeDataSetHolder)this.DataSetHolder).Fill();
            ItemList<IBusinessObject> things = new ItemList<IBusinessObject>();
            foreach (DataRow row in this.Table.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue;
                string typeCode = this.TypeCodeForRow(row);
                if((typeCode == this.measurementProtocolMapper.TypeCode
                    || typeCode == this.qualitativeRecordingProtocolMapper.TypeCode
                    || typeCode == this.measurementSoftwareProtocolMapper.TypeCode
                    || typeCode == this.countRecordingProtocolMapper.TypeCode
                    || typeCode == this.isRecordingProtocolMapper.TypeCode
                    || typeCode == this.hasRecordingProtocolMapper.TypeCode))
                {
                    RecordingProtocol thing = this.AbstractFind((Guid)row["C_OID"]) as RecordingProtocol; // Find method needs to be cast
                    things.Add(thing);
                }
            }
            return things;
        }

        #endregion

        #region Mapper implementations

        /// <summary>
        /// The lifecycle operations below have no logic of their own. Each forwards to the
        /// sub-mapper chosen from the object's runtime type, or, for DoLoad, from the row's type
        /// code.
        /// </summary>
        public override void Update(IBusinessObject obj)
        {
            this.MapperFor(obj).Update(obj);
        }

        public override void Save(IBusinessObject obj, DataRow row)
        {
            this.MapperFor(obj).Save(obj, row);
        }

        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            this.MapperBy(row).DoLoad(obj, row);
        }

        public override void Connect(IBusinessObject obj)
        {
            this.MapperFor(obj).Connect(obj);
        }

        public override void Disconnect(IBusinessObject obj)
        {
            this.MapperFor(obj).Disconnect(obj);
        }

        #endregion

        #region Other Members
        /// <summary>
        /// The first matching `is` check wins, so if any listed class derives from another listed
        /// one, its check must stay above the base class's check. An object of none of these types
        /// throws.
        /// </summary>
        public Mapper MapperFor(IBusinessObject obj)
        {
            if (obj is HasRecordingProtocol) return this.hasRecordingProtocolMapper;
            if (obj is IsRecordingProtocol) return this.isRecordingProtocolMapper;

            if (obj is CountRecordingProtocol) return this.countRecordingProtocolMapper;

            if (obj is QualitativeSoftwareRecordingProtocol) return this.qualitativeSoftwareRecordingProtocolMapper;
            if (obj is TypeRecordingProtocol) return this.typeRecordingProtocolMapper;
            if (obj is MeasurementProtocol) return this.measurementProtocolMapper;
            if (obj is QualitativeRecordingProtocol) return this.qualitativeRecordingProtocolMapper;
            if (obj is SoftwareMeasurementProtocol) return this.measurementSoftwareProtocolMapper;
            throw new Exception("No mapper available");
        }

        /// <summary>
        /// Compares against each sub-mapper's TypeCode in turn and returns the first equal one; a
        /// code matching none of them throws.
        /// </summary>
        public Mapper MapperBy(string typeCode)
        {
            if (this.measurementProtocolMapper.TypeCode == typeCode) return this.measurementProtocolMapper;
            if (this.qualitativeRecordingProtocolMapper.TypeCode == typeCode) return this.qualitativeRecordingProtocolMapper;
            if (this.measurementSoftwareProtocolMapper.TypeCode == typeCode) return this.measurementSoftwareProtocolMapper;
            if (this.qualitativeSoftwareRecordingProtocolMapper.TypeCode == typeCode) return this.qualitativeSoftwareRecordingProtocolMapper;
            if (this.typeRecordingProtocolMapper.TypeCode == typeCode) return this.typeRecordingProtocolMapper;
            if (this.countRecordingProtocolMapper.TypeCode == typeCode) return this.countRecordingProtocolMapper;
            if (this.hasRecordingProtocolMapper.TypeCode == typeCode) return this.hasRecordingProtocolMapper;
            if (this.isRecordingProtocolMapper.TypeCode == typeCode) return this.isRecordingProtocolMapper;
            throw new Exception("unknown type");
        }

        /// <summary>
        /// Convenience overload that combines TypeCodeForRow and MapperBy(string).
        /// </summary>
        public Mapper MapperBy(DataRow row)
        {
            return MapperBy(this.TypeCodeForRow(row));
        }

        #endregion
    }
}
