// The typed tables of DSSecurity that the designer files do not hold, written from the schema in
// SecurityConstants (fields, then C_OID, C_UID, C_TSTAMP as each entity has them) and the keys that
// the FindBy methods name.
namespace GALDALOR.BRIX.Security.Internal {
    using System;
    using System.Data;

    public partial class DSSecurity {

        /// <summary>
        /// Handler signature for change notifications on ROrgUnit_domains rows; e carries the row
        /// and the DataRowAction that was applied to it.
        /// </summary>
        public delegate void ROrgUnit_domainsChangeEventHandler(object sender, ROrgUnit_domainsChangeEvent e);

        /// <summary>
        /// Immutable event data: both properties have private setters and are filled only by the
        /// constructor. Handlers see the row and action exactly as they were passed in, including a
        /// null row, since the constructor does not check it.
        /// </summary>
        public class ROrgUnit_domainsChangeEvent : EventArgs {
            public ROrgUnit_domainsChangeEvent(ROrgUnit_domains row, DataRowAction action) { Row = row; Action = action; }
            public ROrgUnit_domains Row { get; private set; }
            public DataRowAction Action { get; private set; }
        }

        /// <summary>
        /// Handler type for RRole_inCategory row changes, with the same shape as the
        /// ROrgUnit_domains handler above.
        /// </summary>
        public delegate void RRole_inCategoryChangeEventHandler(object sender, RRole_inCategoryChangeEvent e);

        /// <summary>
        /// Pairs an RRole_inCategory row with its DataRowAction, for instance Add for an inserted
        /// row or Delete for a deleted one; both values are fixed at construction.
        /// </summary>
        public class RRole_inCategoryChangeEvent : EventArgs {
            public RRole_inCategoryChangeEvent(RRole_inCategory row, DataRowAction action) { Row = row; Action = action; }
            public RRole_inCategory Row { get; private set; }
            public DataRowAction Action { get; private set; }
        }

        /// <summary>
        /// Handler type for changes on RRole_assignedToOU rows.
        /// </summary>
        public delegate void RRole_assignedToOUChangeEventHandler(object sender, RRole_assignedToOUChangeEvent e);

        /// <summary>
        /// Event data for RRole_assignedToOU changes. Like the other two argument classes, it
        /// stores what it is given and exposes no setters to handlers.
        /// </summary>
        public class RRole_assignedToOUChangeEvent : EventArgs {
            public RRole_assignedToOUChangeEvent(RRole_assignedToOU row, DataRowAction action) { Row = row; Action = action; }
            public RRole_assignedToOU Row { get; private set; }
            public DataRowAction Action { get; private set; }
        }

        public partial class CGroupDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Cached column objects. InitClass sets them when the table builds its schema, and
            /// InitVars sets them again after a clone. The XColumn properties return them, so
            /// callers can address cells without a name lookup.
            /// </summary>
            private DataColumn columnmName;
            private DataColumn columnmDescription;
            private DataColumn columnmDomainAlias;
            private DataColumn columnmOuAlias;
            private DataColumn columnmAlias;
            private DataColumn columnmResponsible;
            private DataColumn columnmAdministrator;
            private DataColumn columnmInheritRoles;
            private DataColumn columnmActive;
            private DataColumn columnrInOU;
            private DataColumn columnC_OID;
            private DataColumn columnC_UID;
            private DataColumn columnC_TSTAMP;

            /// <summary>
            /// Sets TableName to CGroup first, then runs InitClass between BeginInit and EndInit,
            /// so the table is in its initializing state while the columns and the primary key
            /// constraint are added.
            /// </summary>
            public CGroupDataTable() {
                this.TableName = "CGroup";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            /// <summary>
            /// Copies only the name of the given table: no columns, constraints, rows or extended
            /// properties are taken over. Neither InitClass nor InitVars runs here, so every column
            /// field stays null.
            /// </summary>
            internal CGroupDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            /// <summary>
            /// These return the fields without any check. On an instance made with the DataTable
            /// constructor above, each returns null unless InitVars later runs against a schema
            /// that has the named column.
            /// </summary>
            public DataColumn mNameColumn { get { return this.columnmName; } }
            public DataColumn mDescriptionColumn { get { return this.columnmDescription; } }
            public DataColumn mDomainAliasColumn { get { return this.columnmDomainAlias; } }
            public DataColumn mOuAliasColumn { get { return this.columnmOuAlias; } }
            public DataColumn mAliasColumn { get { return this.columnmAlias; } }
            public DataColumn mResponsibleColumn { get { return this.columnmResponsible; } }
            public DataColumn mAdministratorColumn { get { return this.columnmAdministrator; } }
            public DataColumn mInheritRolesColumn { get { return this.columnmInheritRoles; } }
            public DataColumn mActiveColumn { get { return this.columnmActive; } }
            public DataColumn rInOUColumn { get { return this.columnrInOU; } }
            public DataColumn C_OIDColumn { get { return this.columnC_OID; } }
            public DataColumn C_UIDColumn { get { return this.columnC_UID; } }
            public DataColumn C_TSTAMPColumn { get { return this.columnC_TSTAMP; } }

            /// <summary>
            /// Counts everything in Rows, including rows marked Deleted but not yet accepted,
            /// because DataRowCollection keeps them until AcceptChanges.
            /// </summary>
            public int Count { get { return this.Rows.Count; } }

            /// <summary>
            /// Position-based access cast to CGroup. An index outside 0 to Count - 1 makes
            /// DataRowCollection throw IndexOutOfRangeException: with 3 rows, index 2 is the last
            /// row and index 3 throws.
            /// </summary>
            public CGroup this[int index] { get { return ((CGroup)(this.Rows[index])); } }

            /// <summary>
            /// Rows.Add enforces the key at this point. A row whose C_OID is still DBNull throws
            /// NoNullAllowedException, a C_OID already present throws ConstraintException, and a
            /// row that already belongs to a table throws ArgumentException.
            /// </summary>
            public void AddCGroup(CGroup row) { this.Rows.Add(row); }

            /// <summary>
            /// Searches through the primary key that PK_CGroup defines. It returns null when no row
            /// has that C_OID, and it does not consult rInOU or any other column.
            /// </summary>
            public CGroup FindByC_OID(System.Guid C_OID) {
                return ((CGroup)(this.Rows.Find(new object[] { C_OID })));
            }

            /// <summary>
            /// Makes foreach over the table walk Rows in collection order. The items come back as
            /// object, so a loop written as foreach (CGroup g in table) casts each one; the method
            /// is virtual, so a derived table can change this.
            /// </summary>
            public virtual System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            /// <summary>
            /// DataTable.Clone obtains the new instance from CreateInstance below and gives it this
            /// table's columns and constraints without rows. InitVars then re-reads every column
            /// field by name from the clone's own Columns, so the copy's XColumn properties return
            /// columns that belong to the copy.
            /// </summary>
            public override DataTable Clone() {
                CGroupDataTable cln = ((CGroupDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            /// <summary>
            /// Lets the base DataTable create a CGroupDataTable rather than a plain DataTable when
            /// it clones or copies this table; the public constructor runs for that new instance.
            /// </summary>
            protected override DataTable CreateInstance() { return new CGroupDataTable(); }

            /// <summary>
            /// Rebinds each field to the column of the same name. A missing name leaves its field
            /// null instead of throwing, so a schema without mResponsible makes mResponsibleColumn
            /// return null.
            /// </summary>
            internal void InitVars() {
                this.columnmName = base.Columns["mName"];
                this.columnmDescription = base.Columns["mDescription"];
                this.columnmDomainAlias = base.Columns["mDomainAlias"];
                this.columnmOuAlias = base.Columns["mOuAlias"];
                this.columnmAlias = base.Columns["mAlias"];
                this.columnmResponsible = base.Columns["mResponsible"];
                this.columnmAdministrator = base.Columns["mAdministrator"];
                this.columnmInheritRoles = base.Columns["mInheritRoles"];
                this.columnmActive = base.Columns["mActive"];
                this.columnrInOU = base.Columns["rInOU"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
            }

            /// <summary>
            /// Columns are added in this order, which fixes their ordinal and ItemArray position:
            /// mName is 0, rInOU 9, C_OID 10, C_UID 11 and C_TSTAMP 12. The null third argument
            /// means no expression, so every column is stored rather than computed. No DefaultValue
            /// is set, so each cell of a new row is DBNull until assigned.
            /// </summary>
            private void InitClass() {
                this.columnmName = new DataColumn("mName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmName);
                this.columnmDescription = new DataColumn("mDescription", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmDescription);
                this.columnmDomainAlias = new DataColumn("mDomainAlias", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmDomainAlias);
                this.columnmOuAlias = new DataColumn("mOuAlias", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmOuAlias);
                this.columnmAlias = new DataColumn("mAlias", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmAlias);
                this.columnmResponsible = new DataColumn("mResponsible", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmResponsible);
                this.columnmAdministrator = new DataColumn("mAdministrator", typeof(bool), null, MappingType.Element);
                base.Columns.Add(this.columnmAdministrator);
                this.columnmInheritRoles = new DataColumn("mInheritRoles", typeof(bool), null, MappingType.Element);
                base.Columns.Add(this.columnmInheritRoles);
                this.columnmActive = new DataColumn("mActive", typeof(bool), null, MappingType.Element);
                base.Columns.Add(this.columnmActive);
                this.columnrInOU = new DataColumn("rInOU", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrInOU);
                this.columnC_OID = new DataColumn("C_OID", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new DataColumn("C_UID", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new DataColumn("C_TSTAMP", typeof(byte[]), null, MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                // With isPrimaryKey true, C_OID becomes the table's PrimaryKey, which Rows.Find in
                // FindByC_OID requires; without a primary key, Find throws
                // MissingPrimaryKeyException. While constraints are enforced, two rows with the
                // same Guid are rejected.
                this.Constraints.Add(new UniqueConstraint("PK_CGroup", new DataColumn[] { this.columnC_OID }, true));
                // C_OID refuses DBNull, so a new row needs a Guid before AddCGroup. rInOU,
                // C_TSTAMP and every other column stay nullable.
                this.columnC_OID.AllowDBNull = false;
                // Stores the typed row name under the key typedName. A second InitClass on the
                // same instance would already fail earlier, adding mName again with
                // DuplicateNameException, and ExtendedProperties.Add also throws ArgumentException
                // on an existing key.
                this.ExtendedProperties.Add("typedName", "CGroup");
            }

            /// <summary>
            /// NewRow calls NewRowFromBuilder below and returns a detached CGroup. The row is not
            /// in Rows until AddCGroup: with Count 2, NewCGroup leaves Count at 2, and setting
            /// C_OID then adding makes it 3.
            /// </summary>
            public CGroup NewCGroup() { return ((CGroup)(this.NewRow())); }

            /// <summary>
            /// DataTable calls this for every row it creates, including rows made while loading or
            /// merging data. Every row of this table is therefore a CGroup, and the casts in the
            /// indexer and NewCGroup hold.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CGroup(builder); }

            /// <summary>
            /// Tells DataTable which element type to use for the row arrays it allocates, so
            /// GetChildRows and Select results from this table can be cast to CGroup[].
            /// </summary>
            protected override Type GetRowType() { return typeof(CGroup); }

            /// <summary>
            /// Rows.Remove acts like Delete followed by AcceptChanges. The row ends up Detached,
            /// and no pending delete remains for it in GetChanges; call the row's Delete instead to
            /// keep one.
            /// </summary>
            public void RemoveCGroup(CGroup row) { this.Rows.Remove(row); }
        }

        public partial class CDataAccessSchemeDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Seven schema columns plus the shared C_OID, C_UID and C_TSTAMP; the five r-prefixed
            /// ones hold Guid values.
            /// </summary>
            private DataColumn columnmUseFilters;
            private DataColumn columnmRequired;
            private DataColumn columnrDomain;
            private DataColumn columnrOrgUnit;
            private DataColumn columnrFilter;
            private DataColumn columnrGroup;
            private DataColumn columnrCategory;
            private DataColumn columnC_OID;
            private DataColumn columnC_UID;
            private DataColumn columnC_TSTAMP;

            /// <summary>
            /// Sets TableName before building the schema, so once the table is placed in a data
            /// set, Tables["CDataAccessScheme"] finds it.
            /// </summary>
            public CDataAccessSchemeDataTable() {
                this.TableName = "CDataAccessScheme";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            /// <summary>
            /// Takes over nothing but the name of the given table; the column fields below stay
            /// null.
            /// </summary>
            internal CDataAccessSchemeDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn mUseFiltersColumn { get { return this.columnmUseFilters; } }
            public DataColumn mRequiredColumn { get { return this.columnmRequired; } }
            public DataColumn rDomainColumn { get { return this.columnrDomain; } }
            public DataColumn rOrgUnitColumn { get { return this.columnrOrgUnit; } }
            public DataColumn rFilterColumn { get { return this.columnrFilter; } }
            public DataColumn rGroupColumn { get { return this.columnrGroup; } }
            public DataColumn rCategoryColumn { get { return this.columnrCategory; } }
            public DataColumn C_OIDColumn { get { return this.columnC_OID; } }
            public DataColumn C_UIDColumn { get { return this.columnC_UID; } }
            public DataColumn C_TSTAMPColumn { get { return this.columnC_TSTAMP; } }

            /// <summary>
            /// Row count of Rows, which includes rows in Deleted state until changes are accepted.
            /// </summary>
            public int Count { get { return this.Rows.Count; } }

            public CDataAccessScheme this[int index] { get { return ((CDataAccessScheme)(this.Rows[index])); } }

            public void AddCDataAccessScheme(CDataAccessScheme row) { this.Rows.Add(row); }

            /// <summary>
            /// Matches C_OID alone. Rows sharing an rDomain or rGroup value are not found here,
            /// because those columns have no index in this table.
            /// </summary>
            public CDataAccessScheme FindByC_OID(System.Guid C_OID) {
                return ((CDataAccessScheme)(this.Rows.Find(new object[] { C_OID })));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            /// <summary>
            /// Clone followed by InitVars, so the copy's rGroupColumn and its siblings refer to the
            /// copy's own columns rather than to this table's.
            /// </summary>
            public override DataTable Clone() {
                CDataAccessSchemeDataTable cln = ((CDataAccessSchemeDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() { return new CDataAccessSchemeDataTable(); }

            internal void InitVars() {
                this.columnmUseFilters = base.Columns["mUseFilters"];
                this.columnmRequired = base.Columns["mRequired"];
                this.columnrDomain = base.Columns["rDomain"];
                this.columnrOrgUnit = base.Columns["rOrgUnit"];
                this.columnrFilter = base.Columns["rFilter"];
                this.columnrGroup = base.Columns["rGroup"];
                this.columnrCategory = base.Columns["rCategory"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
            }

            /// <summary>
            /// Ordinals: mUseFilters 0, mRequired 1, rDomain 2, rOrgUnit 3, rFilter 4, rGroup 5,
            /// rCategory 6, C_OID 7, C_UID 8, C_TSTAMP 9. All five r columns accept DBNull,
            /// matching the null helpers the row class offers for rOrgUnit, rGroup and rCategory.
            /// </summary>
            private void InitClass() {
                this.columnmUseFilters = new DataColumn("mUseFilters", typeof(bool), null, MappingType.Element);
                base.Columns.Add(this.columnmUseFilters);
                this.columnmRequired = new DataColumn("mRequired", typeof(bool), null, MappingType.Element);
                base.Columns.Add(this.columnmRequired);
                this.columnrDomain = new DataColumn("rDomain", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrDomain);
                this.columnrOrgUnit = new DataColumn("rOrgUnit", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrOrgUnit);
                this.columnrFilter = new DataColumn("rFilter", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrFilter);
                // rGroup is a plain Guid column with no constraint of its own, so any Guid can be
                // stored here whether or not a matching CGroup exists in this table's data set.
                this.columnrGroup = new DataColumn("rGroup", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrGroup);
                this.columnrCategory = new DataColumn("rCategory", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrCategory);
                this.columnC_OID = new DataColumn("C_OID", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new DataColumn("C_UID", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new DataColumn("C_TSTAMP", typeof(byte[]), null, MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                // Primary key on C_OID, so the combination of rDomain, rGroup and the other link
                // columns may repeat across rows.
                this.Constraints.Add(new UniqueConstraint("PK_CDataAccessScheme", new DataColumn[] { this.columnC_OID }, true));
                this.columnC_OID.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "CDataAccessScheme");
            }

            /// <summary>
            /// Both bool columns start as DBNull on the new row, so reading mUseFilters before
            /// setting it throws InvalidCastException in the typed getter.
            /// </summary>
            public CDataAccessScheme NewCDataAccessScheme() { return ((CDataAccessScheme)(this.NewRow())); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CDataAccessScheme(builder); }

            protected override Type GetRowType() { return typeof(CDataAccessScheme); }

            /// <summary>
            /// Detaches the row without leaving a Deleted row behind for a later save.
            /// </summary>
            public void RemoveCDataAccessScheme(CDataAccessScheme row) { this.Rows.Remove(row); }
        }

        public partial class COrgUnitDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Seventeen columns: thirteen plain values, the link column rInDomain, and the three
            /// shared C_ columns.
            /// </summary>
            private DataColumn columnmName;
            private DataColumn columnmDescription;
            private DataColumn columnmDomainAlias;
            private DataColumn columnmAlias;
            private DataColumn columnmExternalSource;
            private DataColumn columnmExternalId;
            private DataColumn columnmCreated;
            private DataColumn columnmActive;
            private DataColumn columnmCountry;
            private DataColumn columnmRegion;
            private DataColumn columnmStation;
            private DataColumn columnmDomain;
            private DataColumn columnmVisibility;
            private DataColumn columnrInDomain;
            private DataColumn columnC_OID;
            private DataColumn columnC_UID;
            private DataColumn columnC_TSTAMP;

            /// <summary>
            /// Runs the schema build under BeginInit and EndInit after naming the table COrgUnit.
            /// </summary>
            public COrgUnitDataTable() {
                this.TableName = "COrgUnit";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            /// <summary>
            /// Name-only copy: the given table's columns and rows are not brought over.
            /// </summary>
            internal COrgUnitDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn mNameColumn { get { return this.columnmName; } }
            public DataColumn mDescriptionColumn { get { return this.columnmDescription; } }
            public DataColumn mDomainAliasColumn { get { return this.columnmDomainAlias; } }
            public DataColumn mAliasColumn { get { return this.columnmAlias; } }
            public DataColumn mExternalSourceColumn { get { return this.columnmExternalSource; } }
            public DataColumn mExternalIdColumn { get { return this.columnmExternalId; } }
            public DataColumn mCreatedColumn { get { return this.columnmCreated; } }
            public DataColumn mActiveColumn { get { return this.columnmActive; } }
            public DataColumn mCountryColumn { get { return this.columnmCountry; } }
            public DataColumn mRegionColumn { get { return this.columnmRegion; } }
            public DataColumn mStationColumn { get { return this.columnmStation; } }
            public DataColumn mDomainColumn { get { return this.columnmDomain; } }
            public DataColumn mVisibilityColumn { get { return this.columnmVisibility; } }
            public DataColumn rInDomainColumn { get { return this.columnrInDomain; } }
            public DataColumn C_OIDColumn { get { return this.columnC_OID; } }
            public DataColumn C_UIDColumn { get { return this.columnC_UID; } }
            public DataColumn C_TSTAMPColumn { get { return this.columnC_TSTAMP; } }

            public int Count { get { return this.Rows.Count; } }

            /// <summary>
            /// Casts by position. This relies on NewRowFromBuilder, since every row the table holds
            /// was created as a COrgUnit.
            /// </summary>
            public COrgUnit this[int index] { get { return ((COrgUnit)(this.Rows[index])); } }

            public void AddCOrgUnit(COrgUnit row) { this.Rows.Add(row); }

            /// <summary>
            /// Returns null, not an exception, for an unknown Guid, so callers need a null check
            /// before using the row.
            /// </summary>
            public COrgUnit FindByC_OID(System.Guid C_OID) {
                return ((COrgUnit)(this.Rows.Find(new object[] { C_OID })));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            public override DataTable Clone() {
                COrgUnitDataTable cln = ((COrgUnitDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            /// <summary>
            /// Used by the base class whenever it needs a fresh COrgUnitDataTable, for example in
            /// Clone.
            /// </summary>
            protected override DataTable CreateInstance() { return new COrgUnitDataTable(); }

            /// <summary>
            /// Looks up each of the seventeen names again; any name missing from Columns leaves
            /// that field null.
            /// </summary>
            internal void InitVars() {
                this.columnmName = base.Columns["mName"];
                this.columnmDescription = base.Columns["mDescription"];
                this.columnmDomainAlias = base.Columns["mDomainAlias"];
                this.columnmAlias = base.Columns["mAlias"];
                this.columnmExternalSource = base.Columns["mExternalSource"];
                this.columnmExternalId = base.Columns["mExternalId"];
                this.columnmCreated = base.Columns["mCreated"];
                this.columnmActive = base.Columns["mActive"];
                this.columnmCountry = base.Columns["mCountry"];
                this.columnmRegion = base.Columns["mRegion"];
                this.columnmStation = base.Columns["mStation"];
                this.columnmDomain = base.Columns["mDomain"];
                this.columnmVisibility = base.Columns["mVisibility"];
                this.columnrInDomain = base.Columns["rInDomain"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
            }

            /// <summary>
            /// Ordinals run from mName 0 to C_TSTAMP 16, with rInDomain at 13 and C_OID at 14.
            /// mCreated is DateTime, mActive bool, mVisibility int and rInDomain Guid; the rest are
            /// strings.
            /// </summary>
            private void InitClass() {
                this.columnmName = new DataColumn("mName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmName);
                this.columnmDescription = new DataColumn("mDescription", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmDescription);
                this.columnmDomainAlias = new DataColumn("mDomainAlias", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmDomainAlias);
                this.columnmAlias = new DataColumn("mAlias", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmAlias);
                this.columnmExternalSource = new DataColumn("mExternalSource", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmExternalSource);
                this.columnmExternalId = new DataColumn("mExternalId", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmExternalId);
                this.columnmCreated = new DataColumn("mCreated", typeof(System.DateTime), null, MappingType.Element);
                base.Columns.Add(this.columnmCreated);
                this.columnmActive = new DataColumn("mActive", typeof(bool), null, MappingType.Element);
                base.Columns.Add(this.columnmActive);
                this.columnmCountry = new DataColumn("mCountry", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmCountry);
                this.columnmRegion = new DataColumn("mRegion", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmRegion);
                this.columnmStation = new DataColumn("mStation", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmStation);
                this.columnmDomain = new DataColumn("mDomain", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmDomain);
                // Int column: a value such as the string "5" is converted when it is stored, while
                // "abc" cannot be converted and makes the assignment throw ArgumentException.
                this.columnmVisibility = new DataColumn("mVisibility", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnmVisibility);
                this.columnrInDomain = new DataColumn("rInDomain", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrInDomain);
                this.columnC_OID = new DataColumn("C_OID", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new DataColumn("C_UID", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new DataColumn("C_TSTAMP", typeof(byte[]), null, MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                // Single-column primary key on C_OID, which FindByC_OID searches.
                this.Constraints.Add(new UniqueConstraint("PK_COrgUnit", new DataColumn[] { this.columnC_OID }, true));
                this.columnC_OID.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "COrgUnit");
            }

            /// <summary>
            /// mCreated is not filled in here; like every column of this table, it starts as
            /// DBNull.
            /// </summary>
            public COrgUnit NewCOrgUnit() { return ((COrgUnit)(this.NewRow())); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new COrgUnit(builder); }

            protected override Type GetRowType() { return typeof(COrgUnit); }

            /// <summary>
            /// Takes the row out of Rows; afterwards its RowState is Detached.
            /// </summary>
            public void RemoveCOrgUnit(COrgUnit row) { this.Rows.Remove(row); }
        }

        public partial class CRoleDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Seven columns: four plain values and the three shared C_ columns.
            /// </summary>
            private DataColumn columnmName;
            private DataColumn columnmDescription;
            private DataColumn columnmAlias;
            private DataColumn columnmSystem;
            private DataColumn columnC_OID;
            private DataColumn columnC_UID;
            private DataColumn columnC_TSTAMP;

            /// <summary>
            /// Names the table CRole, then adds columns and the key inside BeginInit and EndInit.
            /// </summary>
            public CRoleDataTable() {
                this.TableName = "CRole";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal CRoleDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn mNameColumn { get { return this.columnmName; } }
            public DataColumn mDescriptionColumn { get { return this.columnmDescription; } }
            public DataColumn mAliasColumn { get { return this.columnmAlias; } }
            public DataColumn mSystemColumn { get { return this.columnmSystem; } }
            public DataColumn C_OIDColumn { get { return this.columnC_OID; } }
            public DataColumn C_UIDColumn { get { return this.columnC_UID; } }
            public DataColumn C_TSTAMPColumn { get { return this.columnC_TSTAMP; } }

            /// <summary>
            /// Counts the entries of Rows, deleted-but-unaccepted rows included.
            /// </summary>
            public int Count { get { return this.Rows.Count; } }

            public CRole this[int index] { get { return ((CRole)(this.Rows[index])); } }

            public void AddCRole(CRole row) { this.Rows.Add(row); }

            /// <summary>
            /// Packs the Guid into a one-element key array, matching the one-column primary key
            /// from PK_CRole.
            /// </summary>
            public CRole FindByC_OID(System.Guid C_OID) {
                return ((CRole)(this.Rows.Find(new object[] { C_OID })));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            /// <summary>
            /// The clone has CRole's columns and key but no rows, and its column fields are re-read
            /// from its own schema.
            /// </summary>
            public override DataTable Clone() {
                CRoleDataTable cln = ((CRoleDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() { return new CRoleDataTable(); }

            internal void InitVars() {
                this.columnmName = base.Columns["mName"];
                this.columnmDescription = base.Columns["mDescription"];
                this.columnmAlias = base.Columns["mAlias"];
                this.columnmSystem = base.Columns["mSystem"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
            }

            /// <summary>
            /// Ordinals: mName 0, mDescription 1, mAlias 2, mSystem 3 (bool), C_OID 4, C_UID 5,
            /// C_TSTAMP 6.
            /// </summary>
            private void InitClass() {
                this.columnmName = new DataColumn("mName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmName);
                this.columnmDescription = new DataColumn("mDescription", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmDescription);
                this.columnmAlias = new DataColumn("mAlias", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmAlias);
                this.columnmSystem = new DataColumn("mSystem", typeof(bool), null, MappingType.Element);
                base.Columns.Add(this.columnmSystem);
                this.columnC_OID = new DataColumn("C_OID", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new DataColumn("C_UID", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new DataColumn("C_TSTAMP", typeof(byte[]), null, MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                // The constraint is named PK_CRole, so Constraints["PK_CRole"] retrieves it; its
                // key is the single C_OID column.
                this.Constraints.Add(new UniqueConstraint("PK_CRole", new DataColumn[] { this.columnC_OID }, true));
                this.columnC_OID.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "CRole");
            }

            /// <summary>
            /// Returns a detached CRole whose cells are all DBNull until they are set.
            /// </summary>
            public CRole NewCRole() { return ((CRole)(this.NewRow())); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CRole(builder); }

            /// <summary>
            /// Lets arrays of this table's rows be allocated as CRole[].
            /// </summary>
            protected override Type GetRowType() { return typeof(CRole); }

            public void RemoveCRole(CRole row) { this.Rows.Remove(row); }
        }

        public partial class CServiceDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Eight columns: mName, mDescription, mAlias, mSystem, mApplication and the shared C_
            /// columns.
            /// </summary>
            private DataColumn columnmName;
            private DataColumn columnmDescription;
            private DataColumn columnmAlias;
            private DataColumn columnmSystem;
            private DataColumn columnmApplication;
            private DataColumn columnC_OID;
            private DataColumn columnC_UID;
            private DataColumn columnC_TSTAMP;

            /// <summary>
            /// Table name CService is set first, then the schema is built inside the init bracket.
            /// </summary>
            public CServiceDataTable() {
                this.TableName = "CService";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal CServiceDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn mNameColumn { get { return this.columnmName; } }
            public DataColumn mDescriptionColumn { get { return this.columnmDescription; } }
            public DataColumn mAliasColumn { get { return this.columnmAlias; } }
            public DataColumn mSystemColumn { get { return this.columnmSystem; } }
            public DataColumn mApplicationColumn { get { return this.columnmApplication; } }
            public DataColumn C_OIDColumn { get { return this.columnC_OID; } }
            public DataColumn C_UIDColumn { get { return this.columnC_UID; } }
            public DataColumn C_TSTAMPColumn { get { return this.columnC_TSTAMP; } }

            public int Count { get { return this.Rows.Count; } }

            public CService this[int index] { get { return ((CService)(this.Rows[index])); } }

            /// <summary>
            /// Needs a Guid in C_OID that is not yet used in this table; otherwise Rows.Add throws.
            /// </summary>
            public void AddCService(CService row) { this.Rows.Add(row); }

            /// <summary>
            /// One-value key lookup; returns null when no CService row has the Guid.
            /// </summary>
            public CService FindByC_OID(System.Guid C_OID) {
                return ((CService)(this.Rows.Find(new object[] { C_OID })));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            public override DataTable Clone() {
                CServiceDataTable cln = ((CServiceDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            /// <summary>
            /// Supplies the typed instance the base class needs when cloning.
            /// </summary>
            protected override DataTable CreateInstance() { return new CServiceDataTable(); }

            /// <summary>
            /// Re-points all eight column fields at the columns of the same names in this table's
            /// Columns.
            /// </summary>
            internal void InitVars() {
                this.columnmName = base.Columns["mName"];
                this.columnmDescription = base.Columns["mDescription"];
                this.columnmAlias = base.Columns["mAlias"];
                this.columnmSystem = base.Columns["mSystem"];
                this.columnmApplication = base.Columns["mApplication"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
            }

            /// <summary>
            /// Ordinals: mName 0, mDescription 1, mAlias 2, mSystem 3 (bool), mApplication 4, C_OID
            /// 5, C_UID 6, C_TSTAMP 7.
            /// </summary>
            private void InitClass() {
                this.columnmName = new DataColumn("mName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmName);
                this.columnmDescription = new DataColumn("mDescription", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmDescription);
                this.columnmAlias = new DataColumn("mAlias", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmAlias);
                this.columnmSystem = new DataColumn("mSystem", typeof(bool), null, MappingType.Element);
                base.Columns.Add(this.columnmSystem);
                this.columnmApplication = new DataColumn("mApplication", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmApplication);
                this.columnC_OID = new DataColumn("C_OID", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new DataColumn("C_UID", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new DataColumn("C_TSTAMP", typeof(byte[]), null, MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                // Marks C_OID as primary key, so duplicate Guids are rejected while constraints
                // are enforced.
                this.Constraints.Add(new UniqueConstraint("PK_CService", new DataColumn[] { this.columnC_OID }, true));
                this.columnC_OID.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "CService");
            }

            public CService NewCService() { return ((CService)(this.NewRow())); }

            /// <summary>
            /// Wraps each builder in a CService, so the typed indexer's cast holds for every row.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CService(builder); }

            protected override Type GetRowType() { return typeof(CService); }

            /// <summary>
            /// The removed row is Detached, and the table's changes no longer show it.
            /// </summary>
            public void RemoveCService(CService row) { this.Rows.Remove(row); }
        }

        public partial class CUserDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Twenty-seven columns, the widest table here; the fields follow the order InitClass
            /// adds them in.
            /// </summary>
            private DataColumn columnmFirstName;
            private DataColumn columnmLastName;
            private DataColumn columnmDescription;
            private DataColumn columnmDomainAlias;
            private DataColumn columnmOuAlias;
            private DataColumn columnmSignature;
            private DataColumn columnmPassword;
            private DataColumn columnmExternalSource;
            private DataColumn columnmExternalId;
            private DataColumn columnmEMail;
            private DataColumn columnmActive;
            private DataColumn columnmSystem;
            private DataColumn columnmIsLockedOut;
            private DataColumn columnmCreated;
            private DataColumn columnmLastLoginDate;
            private DataColumn columnmLastPasswordChangeDate;
            private DataColumn columnmPasswordExpires;
            private DataColumn columnmMustChangePassword;
            private DataColumn columnmPasswordNeverExpires;
            private DataColumn columnmVisibility;
            private DataColumn columnmPasswordQuestion;
            private DataColumn columnmPasswordAnswer;
            private DataColumn columnmExpires;
            private DataColumn columnrInOU;
            private DataColumn columnC_OID;
            private DataColumn columnC_UID;
            private DataColumn columnC_TSTAMP;

            /// <summary>
            /// Builds the CUser schema within BeginInit and EndInit after naming the table.
            /// </summary>
            public CUserDataTable() {
                this.TableName = "CUser";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            /// <summary>
            /// Name-only copy; none of the twenty-seven columns are created.
            /// </summary>
            internal CUserDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn mFirstNameColumn { get { return this.columnmFirstName; } }
            public DataColumn mLastNameColumn { get { return this.columnmLastName; } }
            public DataColumn mDescriptionColumn { get { return this.columnmDescription; } }
            public DataColumn mDomainAliasColumn { get { return this.columnmDomainAlias; } }
            public DataColumn mOuAliasColumn { get { return this.columnmOuAlias; } }
            public DataColumn mSignatureColumn { get { return this.columnmSignature; } }
            public DataColumn mPasswordColumn { get { return this.columnmPassword; } }
            public DataColumn mExternalSourceColumn { get { return this.columnmExternalSource; } }
            public DataColumn mExternalIdColumn { get { return this.columnmExternalId; } }
            public DataColumn mEMailColumn { get { return this.columnmEMail; } }
            public DataColumn mActiveColumn { get { return this.columnmActive; } }
            public DataColumn mSystemColumn { get { return this.columnmSystem; } }
            public DataColumn mIsLockedOutColumn { get { return this.columnmIsLockedOut; } }
            public DataColumn mCreatedColumn { get { return this.columnmCreated; } }
            public DataColumn mLastLoginDateColumn { get { return this.columnmLastLoginDate; } }
            public DataColumn mLastPasswordChangeDateColumn { get { return this.columnmLastPasswordChangeDate; } }
            public DataColumn mPasswordExpiresColumn { get { return this.columnmPasswordExpires; } }
            public DataColumn mMustChangePasswordColumn { get { return this.columnmMustChangePassword; } }
            public DataColumn mPasswordNeverExpiresColumn { get { return this.columnmPasswordNeverExpires; } }
            public DataColumn mVisibilityColumn { get { return this.columnmVisibility; } }
            public DataColumn mPasswordQuestionColumn { get { return this.columnmPasswordQuestion; } }
            public DataColumn mPasswordAnswerColumn { get { return this.columnmPasswordAnswer; } }
            public DataColumn mExpiresColumn { get { return this.columnmExpires; } }
            public DataColumn rInOUColumn { get { return this.columnrInOU; } }
            public DataColumn C_OIDColumn { get { return this.columnC_OID; } }
            public DataColumn C_UIDColumn { get { return this.columnC_UID; } }
            public DataColumn C_TSTAMPColumn { get { return this.columnC_TSTAMP; } }

            public int Count { get { return this.Rows.Count; } }

            /// <summary>
            /// Casts the row at a position to CUser; indexes outside the row range throw
            /// IndexOutOfRangeException.
            /// </summary>
            public CUser this[int index] { get { return ((CUser)(this.Rows[index])); } }

            public void AddCUser(CUser row) { this.Rows.Add(row); }

            /// <summary>
            /// Search by C_OID only; rows are not found by any other column here.
            /// </summary>
            public CUser FindByC_OID(System.Guid C_OID) {
                return ((CUser)(this.Rows.Find(new object[] { C_OID })));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            public override DataTable Clone() {
                CUserDataTable cln = ((CUserDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() { return new CUserDataTable(); }

            /// <summary>
            /// Rebinds all twenty-seven fields by name after a clone.
            /// </summary>
            internal void InitVars() {
                this.columnmFirstName = base.Columns["mFirstName"];
                this.columnmLastName = base.Columns["mLastName"];
                this.columnmDescription = base.Columns["mDescription"];
                this.columnmDomainAlias = base.Columns["mDomainAlias"];
                this.columnmOuAlias = base.Columns["mOuAlias"];
                this.columnmSignature = base.Columns["mSignature"];
                this.columnmPassword = base.Columns["mPassword"];
                this.columnmExternalSource = base.Columns["mExternalSource"];
                this.columnmExternalId = base.Columns["mExternalId"];
                this.columnmEMail = base.Columns["mEMail"];
                this.columnmActive = base.Columns["mActive"];
                this.columnmSystem = base.Columns["mSystem"];
                this.columnmIsLockedOut = base.Columns["mIsLockedOut"];
                this.columnmCreated = base.Columns["mCreated"];
                this.columnmLastLoginDate = base.Columns["mLastLoginDate"];
                this.columnmLastPasswordChangeDate = base.Columns["mLastPasswordChangeDate"];
                this.columnmPasswordExpires = base.Columns["mPasswordExpires"];
                this.columnmMustChangePassword = base.Columns["mMustChangePassword"];
                this.columnmPasswordNeverExpires = base.Columns["mPasswordNeverExpires"];
                this.columnmVisibility = base.Columns["mVisibility"];
                this.columnmPasswordQuestion = base.Columns["mPasswordQuestion"];
                this.columnmPasswordAnswer = base.Columns["mPasswordAnswer"];
                this.columnmExpires = base.Columns["mExpires"];
                this.columnrInOU = base.Columns["rInOU"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
            }

            /// <summary>
            /// The DateTime columns are mCreated, mLastLoginDate, mLastPasswordChangeDate,
            /// mPasswordExpires and mExpires. The bool columns are mActive, mSystem, mIsLockedOut,
            /// mMustChangePassword and mPasswordNeverExpires; mVisibility is int and rInOU Guid.
            /// rInOU sits at ordinal 23, C_OID at 24 and C_TSTAMP at 26.
            /// </summary>
            private void InitClass() {
                this.columnmFirstName = new DataColumn("mFirstName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmFirstName);
                this.columnmLastName = new DataColumn("mLastName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmLastName);
                this.columnmDescription = new DataColumn("mDescription", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmDescription);
                this.columnmDomainAlias = new DataColumn("mDomainAlias", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmDomainAlias);
                this.columnmOuAlias = new DataColumn("mOuAlias", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmOuAlias);
                this.columnmSignature = new DataColumn("mSignature", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmSignature);
                this.columnmPassword = new DataColumn("mPassword", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmPassword);
                this.columnmExternalSource = new DataColumn("mExternalSource", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmExternalSource);
                this.columnmExternalId = new DataColumn("mExternalId", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmExternalId);
                this.columnmEMail = new DataColumn("mEMail", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmEMail);
                this.columnmActive = new DataColumn("mActive", typeof(bool), null, MappingType.Element);
                base.Columns.Add(this.columnmActive);
                this.columnmSystem = new DataColumn("mSystem", typeof(bool), null, MappingType.Element);
                base.Columns.Add(this.columnmSystem);
                this.columnmIsLockedOut = new DataColumn("mIsLockedOut", typeof(bool), null, MappingType.Element);
                base.Columns.Add(this.columnmIsLockedOut);
                // Without a DateTimeMode set, a DateTime column uses the UnspecifiedLocal mode,
                // which governs how its values are written to and read from XML.
                this.columnmCreated = new DataColumn("mCreated", typeof(System.DateTime), null, MappingType.Element);
                base.Columns.Add(this.columnmCreated);
                this.columnmLastLoginDate = new DataColumn("mLastLoginDate", typeof(System.DateTime), null, MappingType.Element);
                base.Columns.Add(this.columnmLastLoginDate);
                this.columnmLastPasswordChangeDate = new DataColumn("mLastPasswordChangeDate", typeof(System.DateTime), null, MappingType.Element);
                base.Columns.Add(this.columnmLastPasswordChangeDate);
                this.columnmPasswordExpires = new DataColumn("mPasswordExpires", typeof(System.DateTime), null, MappingType.Element);
                base.Columns.Add(this.columnmPasswordExpires);
                this.columnmMustChangePassword = new DataColumn("mMustChangePassword", typeof(bool), null, MappingType.Element);
                base.Columns.Add(this.columnmMustChangePassword);
                this.columnmPasswordNeverExpires = new DataColumn("mPasswordNeverExpires", typeof(bool), null, MappingType.Element);
                base.Columns.Add(this.columnmPasswordNeverExpires);
                this.columnmVisibility = new DataColumn("mVisibility", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnmVisibility);
                this.columnmPasswordQuestion = new DataColumn("mPasswordQuestion", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmPasswordQuestion);
                this.columnmPasswordAnswer = new DataColumn("mPasswordAnswer", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmPasswordAnswer);
                this.columnmExpires = new DataColumn("mExpires", typeof(System.DateTime), null, MappingType.Element);
                base.Columns.Add(this.columnmExpires);
                this.columnrInOU = new DataColumn("rInOU", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrInOU);
                this.columnC_OID = new DataColumn("C_OID", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new DataColumn("C_UID", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new DataColumn("C_TSTAMP", typeof(byte[]), null, MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                // Primary key PK_CUser over C_OID only; none of the other columns, mEMail
                // included, carries a uniqueness rule here.
                this.Constraints.Add(new UniqueConstraint("PK_CUser", new DataColumn[] { this.columnC_OID }, true));
                // Ensures C_OID holds a Guid before the row can be added.
                this.columnC_OID.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "CUser");
            }

            /// <summary>
            /// Every bool and DateTime cell of the new row is DBNull until set, so typed reads of
            /// them throw until then.
            /// </summary>
            public CUser NewCUser() { return ((CUser)(this.NewRow())); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CUser(builder); }

            protected override Type GetRowType() { return typeof(CUser); }

            /// <summary>
            /// Takes the CUser row out of Rows, and no delete for it stays pending.
            /// </summary>
            public void RemoveCUser(CUser row) { this.Rows.Remove(row); }
        }

        public partial class CSessionDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Eight columns; mProvider is the only int among them.
            /// </summary>
            private DataColumn columnmUserId;
            private DataColumn columnmProvider;
            private DataColumn columnmProviderUserId;
            private DataColumn columnmCreated;
            private DataColumn columnmExpires;
            private DataColumn columnC_OID;
            private DataColumn columnC_UID;
            private DataColumn columnC_TSTAMP;

            /// <summary>
            /// The schema is built under the init bracket once the name CSession is set.
            /// </summary>
            public CSessionDataTable() {
                this.TableName = "CSession";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal CSessionDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn mUserIdColumn { get { return this.columnmUserId; } }
            public DataColumn mProviderColumn { get { return this.columnmProvider; } }
            public DataColumn mProviderUserIdColumn { get { return this.columnmProviderUserId; } }
            public DataColumn mCreatedColumn { get { return this.columnmCreated; } }
            public DataColumn mExpiresColumn { get { return this.columnmExpires; } }
            public DataColumn C_OIDColumn { get { return this.columnC_OID; } }
            public DataColumn C_UIDColumn { get { return this.columnC_UID; } }
            public DataColumn C_TSTAMPColumn { get { return this.columnC_TSTAMP; } }

            public int Count { get { return this.Rows.Count; } }

            /// <summary>
            /// Position-based cast to CSession.
            /// </summary>
            public CSession this[int index] { get { return ((CSession)(this.Rows[index])); } }

            public void AddCSession(CSession row) { this.Rows.Add(row); }

            /// <summary>
            /// A Guid not present in C_OID yields null.
            /// </summary>
            public CSession FindByC_OID(System.Guid C_OID) {
                return ((CSession)(this.Rows.Find(new object[] { C_OID })));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            /// <summary>
            /// Copies the schema only; afterwards InitVars points the column fields at the clone's
            /// columns.
            /// </summary>
            public override DataTable Clone() {
                CSessionDataTable cln = ((CSessionDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() { return new CSessionDataTable(); }

            internal void InitVars() {
                this.columnmUserId = base.Columns["mUserId"];
                this.columnmProvider = base.Columns["mProvider"];
                this.columnmProviderUserId = base.Columns["mProviderUserId"];
                this.columnmCreated = base.Columns["mCreated"];
                this.columnmExpires = base.Columns["mExpires"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
            }

            /// <summary>
            /// Ordinals: mUserId 0, mProvider 1 (int), mProviderUserId 2, mCreated 3, mExpires 4
            /// (DateTime), C_OID 5, C_UID 6, C_TSTAMP 7.
            /// </summary>
            private void InitClass() {
                this.columnmUserId = new DataColumn("mUserId", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmUserId);
                // Int column, so values stored here are converted to Int32 or rejected with
                // ArgumentException.
                this.columnmProvider = new DataColumn("mProvider", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnmProvider);
                this.columnmProviderUserId = new DataColumn("mProviderUserId", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmProviderUserId);
                this.columnmCreated = new DataColumn("mCreated", typeof(System.DateTime), null, MappingType.Element);
                base.Columns.Add(this.columnmCreated);
                // mExpires accepts DBNull, which is what IsmExpiresNull and SetmExpiresNull on the
                // row rely on.
                this.columnmExpires = new DataColumn("mExpires", typeof(System.DateTime), null, MappingType.Element);
                base.Columns.Add(this.columnmExpires);
                this.columnC_OID = new DataColumn("C_OID", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new DataColumn("C_UID", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new DataColumn("C_TSTAMP", typeof(byte[]), null, MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                // The key is C_OID alone, so several sessions may share an mUserId.
                this.Constraints.Add(new UniqueConstraint("PK_CSession", new DataColumn[] { this.columnC_OID }, true));
                this.columnC_OID.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "CSession");
            }

            /// <summary>
            /// The new CSession has DBNull in mExpires, so IsmExpiresNull is true on it.
            /// </summary>
            public CSession NewCSession() { return ((CSession)(this.NewRow())); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CSession(builder); }

            /// <summary>
            /// Element type used when this table allocates row arrays.
            /// </summary>
            protected override Type GetRowType() { return typeof(CSession); }

            public void RemoveCSession(CSession row) { this.Rows.Remove(row); }
        }

        public partial class CAuditLogDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Eleven columns, two of them the Guid columns mGuid1 and mGuid2.
            /// </summary>
            private DataColumn columnmLogTime;
            private DataColumn columnmOperation;
            private DataColumn columnmAuditedObject;
            private DataColumn columnmObjectName;
            private DataColumn columnmGuid1;
            private DataColumn columnmGuid2;
            private DataColumn columnmValue;
            private DataColumn columnmApplication;
            private DataColumn columnC_OID;
            private DataColumn columnC_UID;
            private DataColumn columnC_TSTAMP;

            /// <summary>
            /// Names the table CAuditLog before adding its columns.
            /// </summary>
            public CAuditLogDataTable() {
                this.TableName = "CAuditLog";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal CAuditLogDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn mLogTimeColumn { get { return this.columnmLogTime; } }
            public DataColumn mOperationColumn { get { return this.columnmOperation; } }
            public DataColumn mAuditedObjectColumn { get { return this.columnmAuditedObject; } }
            public DataColumn mObjectNameColumn { get { return this.columnmObjectName; } }
            public DataColumn mGuid1Column { get { return this.columnmGuid1; } }
            public DataColumn mGuid2Column { get { return this.columnmGuid2; } }
            public DataColumn mValueColumn { get { return this.columnmValue; } }
            public DataColumn mApplicationColumn { get { return this.columnmApplication; } }
            public DataColumn C_OIDColumn { get { return this.columnC_OID; } }
            public DataColumn C_UIDColumn { get { return this.columnC_UID; } }
            public DataColumn C_TSTAMPColumn { get { return this.columnC_TSTAMP; } }

            public int Count { get { return this.Rows.Count; } }

            /// <summary>
            /// Cast to CAuditLog at a position in Rows.
            /// </summary>
            public CAuditLog this[int index] { get { return ((CAuditLog)(this.Rows[index])); } }

            public void AddCAuditLog(CAuditLog row) { this.Rows.Add(row); }

            /// <summary>
            /// Looks up one log row by C_OID; returns null for an unknown key.
            /// </summary>
            public CAuditLog FindByC_OID(System.Guid C_OID) {
                return ((CAuditLog)(this.Rows.Find(new object[] { C_OID })));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            public override DataTable Clone() {
                CAuditLogDataTable cln = ((CAuditLogDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            /// <summary>
            /// Typed instance for the base class's clone path.
            /// </summary>
            protected override DataTable CreateInstance() { return new CAuditLogDataTable(); }

            /// <summary>
            /// Rebinds the eleven column fields by name.
            /// </summary>
            internal void InitVars() {
                this.columnmLogTime = base.Columns["mLogTime"];
                this.columnmOperation = base.Columns["mOperation"];
                this.columnmAuditedObject = base.Columns["mAuditedObject"];
                this.columnmObjectName = base.Columns["mObjectName"];
                this.columnmGuid1 = base.Columns["mGuid1"];
                this.columnmGuid2 = base.Columns["mGuid2"];
                this.columnmValue = base.Columns["mValue"];
                this.columnmApplication = base.Columns["mApplication"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
            }

            /// <summary>
            /// Ordinals: mLogTime 0 (DateTime), mOperation 1 and mAuditedObject 2 (int),
            /// mObjectName 3, mGuid1 4, mGuid2 5, mValue 6, mApplication 7, C_OID 8, C_UID 9,
            /// C_TSTAMP 10.
            /// </summary>
            private void InitClass() {
                this.columnmLogTime = new DataColumn("mLogTime", typeof(System.DateTime), null, MappingType.Element);
                base.Columns.Add(this.columnmLogTime);
                this.columnmOperation = new DataColumn("mOperation", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnmOperation);
                this.columnmAuditedObject = new DataColumn("mAuditedObject", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnmAuditedObject);
                this.columnmObjectName = new DataColumn("mObjectName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmObjectName);
                // mGuid1 and mGuid2 are plain Guid columns. No constraint in this table ties them
                // to another row, and both accept DBNull.
                this.columnmGuid1 = new DataColumn("mGuid1", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnmGuid1);
                this.columnmGuid2 = new DataColumn("mGuid2", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnmGuid2);
                this.columnmValue = new DataColumn("mValue", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmValue);
                this.columnmApplication = new DataColumn("mApplication", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmApplication);
                this.columnC_OID = new DataColumn("C_OID", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new DataColumn("C_UID", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new DataColumn("C_TSTAMP", typeof(byte[]), null, MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                // Primary key over C_OID, so each log row needs its own Guid.
                this.Constraints.Add(new UniqueConstraint("PK_CAuditLog", new DataColumn[] { this.columnC_OID }, true));
                this.columnC_OID.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "CAuditLog");
            }

            /// <summary>
            /// Detached new row, not yet counted in Count.
            /// </summary>
            public CAuditLog NewCAuditLog() { return ((CAuditLog)(this.NewRow())); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CAuditLog(builder); }

            protected override Type GetRowType() { return typeof(CAuditLog); }

            /// <summary>
            /// Detaches the log row, with no delete left pending.
            /// </summary>
            public void RemoveCAuditLog(CAuditLog row) { this.Rows.Remove(row); }
        }

        public partial class COrgUnitCategoryDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Six columns: mName, mDescription, mAlias and the three shared C_ columns.
            /// </summary>
            private DataColumn columnmName;
            private DataColumn columnmDescription;
            private DataColumn columnmAlias;
            private DataColumn columnC_OID;
            private DataColumn columnC_UID;
            private DataColumn columnC_TSTAMP;

            /// <summary>
            /// Names the table COrgUnitCategory, then builds its six columns under the init
            /// bracket.
            /// </summary>
            public COrgUnitCategoryDataTable() {
                this.TableName = "COrgUnitCategory";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            /// <summary>
            /// Takes only TableName from the given table.
            /// </summary>
            internal COrgUnitCategoryDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn mNameColumn { get { return this.columnmName; } }
            public DataColumn mDescriptionColumn { get { return this.columnmDescription; } }
            public DataColumn mAliasColumn { get { return this.columnmAlias; } }
            public DataColumn C_OIDColumn { get { return this.columnC_OID; } }
            public DataColumn C_UIDColumn { get { return this.columnC_UID; } }
            public DataColumn C_TSTAMPColumn { get { return this.columnC_TSTAMP; } }

            /// <summary>
            /// Rows.Count, including rows that are marked deleted but not yet accepted.
            /// </summary>
            public int Count { get { return this.Rows.Count; } }

            public COrgUnitCategory this[int index] { get { return ((COrgUnitCategory)(this.Rows[index])); } }

            public void AddCOrgUnitCategory(COrgUnitCategory row) { this.Rows.Add(row); }

            /// <summary>
            /// Key search over C_OID; null when absent.
            /// </summary>
            public COrgUnitCategory FindByC_OID(System.Guid C_OID) {
                return ((COrgUnitCategory)(this.Rows.Find(new object[] { C_OID })));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            /// <summary>
            /// Schema-only copy, with column fields rebound by InitVars.
            /// </summary>
            public override DataTable Clone() {
                COrgUnitCategoryDataTable cln = ((COrgUnitCategoryDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() { return new COrgUnitCategoryDataTable(); }

            internal void InitVars() {
                this.columnmName = base.Columns["mName"];
                this.columnmDescription = base.Columns["mDescription"];
                this.columnmAlias = base.Columns["mAlias"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
            }

            /// <summary>
            /// Ordinals: mName 0, mDescription 1, mAlias 2, C_OID 3, C_UID 4, C_TSTAMP 5.
            /// </summary>
            private void InitClass() {
                this.columnmName = new DataColumn("mName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmName);
                this.columnmDescription = new DataColumn("mDescription", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmDescription);
                this.columnmAlias = new DataColumn("mAlias", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmAlias);
                this.columnC_OID = new DataColumn("C_OID", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new DataColumn("C_UID", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new DataColumn("C_TSTAMP", typeof(byte[]), null, MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                // Makes C_OID the PrimaryKey, which Rows.Find needs.
                this.Constraints.Add(new UniqueConstraint("PK_COrgUnitCategory", new DataColumn[] { this.columnC_OID }, true));
                this.columnC_OID.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "COrgUnitCategory");
            }

            /// <summary>
            /// All six cells of the new row start as DBNull.
            /// </summary>
            public COrgUnitCategory NewCOrgUnitCategory() { return ((COrgUnitCategory)(this.NewRow())); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new COrgUnitCategory(builder); }

            protected override Type GetRowType() { return typeof(COrgUnitCategory); }

            /// <summary>
            /// Removes the row outright; it does not stay in Rows marked Deleted.
            /// </summary>
            public void RemoveCOrgUnitCategory(COrgUnitCategory row) { this.Rows.Remove(row); }
        }

        public partial class CDataDomainDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Nine columns. Here mAlias comes before mName, unlike the tables above.
            /// </summary>
            private DataColumn columnmAlias;
            private DataColumn columnmName;
            private DataColumn columnmDescription;
            private DataColumn columnmConceptName;
            private DataColumn columnmConceptLocation;
            private DataColumn columnmActive;
            private DataColumn columnC_OID;
            private DataColumn columnC_UID;
            private DataColumn columnC_TSTAMP;

            /// <summary>
            /// Sets the table name CDataDomain and builds the schema in the init bracket.
            /// </summary>
            public CDataDomainDataTable() {
                this.TableName = "CDataDomain";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal CDataDomainDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn mAliasColumn { get { return this.columnmAlias; } }
            public DataColumn mNameColumn { get { return this.columnmName; } }
            public DataColumn mDescriptionColumn { get { return this.columnmDescription; } }
            public DataColumn mConceptNameColumn { get { return this.columnmConceptName; } }
            public DataColumn mConceptLocationColumn { get { return this.columnmConceptLocation; } }
            public DataColumn mActiveColumn { get { return this.columnmActive; } }
            public DataColumn C_OIDColumn { get { return this.columnC_OID; } }
            public DataColumn C_UIDColumn { get { return this.columnC_UID; } }
            public DataColumn C_TSTAMPColumn { get { return this.columnC_TSTAMP; } }

            public int Count { get { return this.Rows.Count; } }

            /// <summary>
            /// Typed positional access into Rows.
            /// </summary>
            public CDataDomain this[int index] { get { return ((CDataDomain)(this.Rows[index])); } }

            public void AddCDataDomain(CDataDomain row) { this.Rows.Add(row); }

            /// <summary>
            /// Returns the CDataDomain with the given C_OID, or null.
            /// </summary>
            public CDataDomain FindByC_OID(System.Guid C_OID) {
                return ((CDataDomain)(this.Rows.Find(new object[] { C_OID })));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            public override DataTable Clone() {
                CDataDomainDataTable cln = ((CDataDomainDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() { return new CDataDomainDataTable(); }

            /// <summary>
            /// Looks each column up by name, so the differing column order of this table does not
            /// matter here.
            /// </summary>
            internal void InitVars() {
                this.columnmAlias = base.Columns["mAlias"];
                this.columnmName = base.Columns["mName"];
                this.columnmDescription = base.Columns["mDescription"];
                this.columnmConceptName = base.Columns["mConceptName"];
                this.columnmConceptLocation = base.Columns["mConceptLocation"];
                this.columnmActive = base.Columns["mActive"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
            }

            /// <summary>
            /// mAlias is ordinal 0 and mName 1, so ItemArray positions differ from tables that
            /// start with mName. Then come mDescription 2, mConceptName 3, mConceptLocation 4,
            /// mActive 5 (bool), C_OID 6, C_UID 7 and C_TSTAMP 8.
            /// </summary>
            private void InitClass() {
                this.columnmAlias = new DataColumn("mAlias", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmAlias);
                this.columnmName = new DataColumn("mName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmName);
                this.columnmDescription = new DataColumn("mDescription", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmDescription);
                this.columnmConceptName = new DataColumn("mConceptName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmConceptName);
                this.columnmConceptLocation = new DataColumn("mConceptLocation", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmConceptLocation);
                this.columnmActive = new DataColumn("mActive", typeof(bool), null, MappingType.Element);
                base.Columns.Add(this.columnmActive);
                this.columnC_OID = new DataColumn("C_OID", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new DataColumn("C_UID", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new DataColumn("C_TSTAMP", typeof(byte[]), null, MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                // Primary key PK_CDataDomain over C_OID.
                this.Constraints.Add(new UniqueConstraint("PK_CDataDomain", new DataColumn[] { this.columnC_OID }, true));
                this.columnC_OID.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "CDataDomain");
            }

            /// <summary>
            /// Returns a detached CDataDomain with every cell DBNull.
            /// </summary>
            public CDataDomain NewCDataDomain() { return ((CDataDomain)(this.NewRow())); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CDataDomain(builder); }

            /// <summary>
            /// Row arrays from this table are allocated as CDataDomain[].
            /// </summary>
            protected override Type GetRowType() { return typeof(CDataDomain); }

            public void RemoveCDataDomain(CDataDomain row) { this.Rows.Remove(row); }
        }

        public partial class CDataAccessFilterDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Thirteen columns, with mFilterType as the int column and rDomain as the Guid link.
            /// </summary>
            private DataColumn columnmAlias;
            private DataColumn columnmName;
            private DataColumn columnmFilterType;
            private DataColumn columnmDescription;
            private DataColumn columnmSqlFunctionName;
            private DataColumn columnmFunctionName;
            private DataColumn columnmSqlFunctionBody;
            private DataColumn columnmFunctionBody;
            private DataColumn columnmActive;
            private DataColumn columnrDomain;
            private DataColumn columnC_OID;
            private DataColumn columnC_UID;
            private DataColumn columnC_TSTAMP;

            /// <summary>
            /// Names the table CDataAccessFilter before building its schema.
            /// </summary>
            public CDataAccessFilterDataTable() {
                this.TableName = "CDataAccessFilter";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal CDataAccessFilterDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn mAliasColumn { get { return this.columnmAlias; } }
            public DataColumn mNameColumn { get { return this.columnmName; } }
            public DataColumn mFilterTypeColumn { get { return this.columnmFilterType; } }
            public DataColumn mDescriptionColumn { get { return this.columnmDescription; } }
            public DataColumn mSqlFunctionNameColumn { get { return this.columnmSqlFunctionName; } }
            public DataColumn mFunctionNameColumn { get { return this.columnmFunctionName; } }
            public DataColumn mSqlFunctionBodyColumn { get { return this.columnmSqlFunctionBody; } }
            public DataColumn mFunctionBodyColumn { get { return this.columnmFunctionBody; } }
            public DataColumn mActiveColumn { get { return this.columnmActive; } }
            public DataColumn rDomainColumn { get { return this.columnrDomain; } }
            public DataColumn C_OIDColumn { get { return this.columnC_OID; } }
            public DataColumn C_UIDColumn { get { return this.columnC_UID; } }
            public DataColumn C_TSTAMPColumn { get { return this.columnC_TSTAMP; } }

            public int Count { get { return this.Rows.Count; } }

            /// <summary>
            /// Cast of the row at a position to CDataAccessFilter.
            /// </summary>
            public CDataAccessFilter this[int index] { get { return ((CDataAccessFilter)(this.Rows[index])); } }

            public void AddCDataAccessFilter(CDataAccessFilter row) { this.Rows.Add(row); }

            /// <summary>
            /// Search by C_OID; filters are not found by mAlias or mName here.
            /// </summary>
            public CDataAccessFilter FindByC_OID(System.Guid C_OID) {
                return ((CDataAccessFilter)(this.Rows.Find(new object[] { C_OID })));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            public override DataTable Clone() {
                CDataAccessFilterDataTable cln = ((CDataAccessFilterDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() { return new CDataAccessFilterDataTable(); }

            /// <summary>
            /// Rebinds all thirteen fields by name.
            /// </summary>
            internal void InitVars() {
                this.columnmAlias = base.Columns["mAlias"];
                this.columnmName = base.Columns["mName"];
                this.columnmFilterType = base.Columns["mFilterType"];
                this.columnmDescription = base.Columns["mDescription"];
                this.columnmSqlFunctionName = base.Columns["mSqlFunctionName"];
                this.columnmFunctionName = base.Columns["mFunctionName"];
                this.columnmSqlFunctionBody = base.Columns["mSqlFunctionBody"];
                this.columnmFunctionBody = base.Columns["mFunctionBody"];
                this.columnmActive = base.Columns["mActive"];
                this.columnrDomain = base.Columns["rDomain"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
            }

            /// <summary>
            /// Ordinals: mAlias 0, mName 1, mFilterType 2, mDescription 3, mSqlFunctionName 4,
            /// mFunctionName 5, mSqlFunctionBody 6, mFunctionBody 7, mActive 8, rDomain 9, C_OID
            /// 10, C_UID 11, C_TSTAMP 12.
            /// </summary>
            private void InitClass() {
                this.columnmAlias = new DataColumn("mAlias", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmAlias);
                this.columnmName = new DataColumn("mName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmName);
                // Int column: assigned values are converted to Int32, and a value that cannot be
                // converted throws ArgumentException.
                this.columnmFilterType = new DataColumn("mFilterType", typeof(int), null, MappingType.Element);
                base.Columns.Add(this.columnmFilterType);
                this.columnmDescription = new DataColumn("mDescription", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmDescription);
                this.columnmSqlFunctionName = new DataColumn("mSqlFunctionName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmSqlFunctionName);
                this.columnmFunctionName = new DataColumn("mFunctionName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmFunctionName);
                this.columnmSqlFunctionBody = new DataColumn("mSqlFunctionBody", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmSqlFunctionBody);
                this.columnmFunctionBody = new DataColumn("mFunctionBody", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmFunctionBody);
                this.columnmActive = new DataColumn("mActive", typeof(bool), null, MappingType.Element);
                base.Columns.Add(this.columnmActive);
                this.columnrDomain = new DataColumn("rDomain", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrDomain);
                this.columnC_OID = new DataColumn("C_OID", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new DataColumn("C_UID", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new DataColumn("C_TSTAMP", typeof(byte[]), null, MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                // C_OID is the primary key, so filter rows are distinguished by their Guid alone.
                this.Constraints.Add(new UniqueConstraint("PK_CDataAccessFilter", new DataColumn[] { this.columnC_OID }, true));
                this.columnC_OID.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "CDataAccessFilter");
            }

            /// <summary>
            /// The new filter row has DBNull in every column, mActive included.
            /// </summary>
            public CDataAccessFilter NewCDataAccessFilter() { return ((CDataAccessFilter)(this.NewRow())); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CDataAccessFilter(builder); }

            protected override Type GetRowType() { return typeof(CDataAccessFilter); }

            /// <summary>
            /// Rows.Remove leaves the row Detached.
            /// </summary>
            public void RemoveCDataAccessFilter(CDataAccessFilter row) { this.Rows.Remove(row); }
        }

        public partial class CDataItemDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Six columns: mConceptId, mConceptName, rDomain and the shared C_ columns.
            /// </summary>
            private DataColumn columnmConceptId;
            private DataColumn columnmConceptName;
            private DataColumn columnrDomain;
            private DataColumn columnC_OID;
            private DataColumn columnC_UID;
            private DataColumn columnC_TSTAMP;

            /// <summary>
            /// Builds the CDataItem schema after setting the name.
            /// </summary>
            public CDataItemDataTable() {
                this.TableName = "CDataItem";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal CDataItemDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn mConceptIdColumn { get { return this.columnmConceptId; } }
            public DataColumn mConceptNameColumn { get { return this.columnmConceptName; } }
            public DataColumn rDomainColumn { get { return this.columnrDomain; } }
            public DataColumn C_OIDColumn { get { return this.columnC_OID; } }
            public DataColumn C_UIDColumn { get { return this.columnC_UID; } }
            public DataColumn C_TSTAMPColumn { get { return this.columnC_TSTAMP; } }

            public int Count { get { return this.Rows.Count; } }

            public CDataItem this[int index] { get { return ((CDataItem)(this.Rows[index])); } }

            /// <summary>
            /// Rejects a row with a missing or duplicate C_OID while constraints are enforced.
            /// </summary>
            public void AddCDataItem(CDataItem row) { this.Rows.Add(row); }

            /// <summary>
            /// Null for a Guid that no row carries in C_OID.
            /// </summary>
            public CDataItem FindByC_OID(System.Guid C_OID) {
                return ((CDataItem)(this.Rows.Find(new object[] { C_OID })));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            public override DataTable Clone() {
                CDataItemDataTable cln = ((CDataItemDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            /// <summary>
            /// Keeps the clone typed as CDataItemDataTable.
            /// </summary>
            protected override DataTable CreateInstance() { return new CDataItemDataTable(); }

            internal void InitVars() {
                this.columnmConceptId = base.Columns["mConceptId"];
                this.columnmConceptName = base.Columns["mConceptName"];
                this.columnrDomain = base.Columns["rDomain"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
            }

            /// <summary>
            /// Ordinals: mConceptId 0, mConceptName 1, rDomain 2 (Guid), C_OID 3, C_UID 4, C_TSTAMP
            /// 5; mConceptId is a string column, not numeric.
            /// </summary>
            private void InitClass() {
                this.columnmConceptId = new DataColumn("mConceptId", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmConceptId);
                this.columnmConceptName = new DataColumn("mConceptName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmConceptName);
                this.columnrDomain = new DataColumn("rDomain", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrDomain);
                this.columnC_OID = new DataColumn("C_OID", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new DataColumn("C_UID", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new DataColumn("C_TSTAMP", typeof(byte[]), null, MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                // Primary key on C_OID, so rows with equal mConceptId values may coexist.
                this.Constraints.Add(new UniqueConstraint("PK_CDataItem", new DataColumn[] { this.columnC_OID }, true));
                this.columnC_OID.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "CDataItem");
            }

            /// <summary>
            /// Detached row with DBNull in every cell.
            /// </summary>
            public CDataItem NewCDataItem() { return ((CDataItem)(this.NewRow())); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CDataItem(builder); }

            protected override Type GetRowType() { return typeof(CDataItem); }

            /// <summary>
            /// Removes the row and leaves it Detached.
            /// </summary>
            public void RemoveCDataItem(CDataItem row) { this.Rows.Remove(row); }
        }

        public partial class CPasswordDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Six columns: mPassword, mExpiryDate, rUser and the shared C_ columns.
            /// </summary>
            private DataColumn columnmPassword;
            private DataColumn columnmExpiryDate;
            private DataColumn columnrUser;
            private DataColumn columnC_OID;
            private DataColumn columnC_UID;
            private DataColumn columnC_TSTAMP;

            /// <summary>
            /// Table name CPassword, then the schema build inside the init bracket.
            /// </summary>
            public CPasswordDataTable() {
                this.TableName = "CPassword";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            /// <summary>
            /// Only the name comes from the given table.
            /// </summary>
            internal CPasswordDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn mPasswordColumn { get { return this.columnmPassword; } }
            public DataColumn mExpiryDateColumn { get { return this.columnmExpiryDate; } }
            public DataColumn rUserColumn { get { return this.columnrUser; } }
            public DataColumn C_OIDColumn { get { return this.columnC_OID; } }
            public DataColumn C_UIDColumn { get { return this.columnC_UID; } }
            public DataColumn C_TSTAMPColumn { get { return this.columnC_TSTAMP; } }

            public int Count { get { return this.Rows.Count; } }

            /// <summary>
            /// Positional cast to CPassword.
            /// </summary>
            public CPassword this[int index] { get { return ((CPassword)(this.Rows[index])); } }

            public void AddCPassword(CPassword row) { this.Rows.Add(row); }

            /// <summary>
            /// Returns the CPassword row whose C_OID matches, or null.
            /// </summary>
            public CPassword FindByC_OID(System.Guid C_OID) {
                return ((CPassword)(this.Rows.Find(new object[] { C_OID })));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            public override DataTable Clone() {
                CPasswordDataTable cln = ((CPasswordDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() { return new CPasswordDataTable(); }

            /// <summary>
            /// Rebinds the six column fields by name.
            /// </summary>
            internal void InitVars() {
                this.columnmPassword = base.Columns["mPassword"];
                this.columnmExpiryDate = base.Columns["mExpiryDate"];
                this.columnrUser = base.Columns["rUser"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
            }

            /// <summary>
            /// Ordinals: mPassword 0 (string), mExpiryDate 1 (DateTime), rUser 2 (Guid), C_OID 3,
            /// C_UID 4, C_TSTAMP 5. Only C_OID is marked as refusing DBNull.
            /// </summary>
            private void InitClass() {
                this.columnmPassword = new DataColumn("mPassword", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmPassword);
                this.columnmExpiryDate = new DataColumn("mExpiryDate", typeof(System.DateTime), null, MappingType.Element);
                base.Columns.Add(this.columnmExpiryDate);
                this.columnrUser = new DataColumn("rUser", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrUser);
                this.columnC_OID = new DataColumn("C_OID", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new DataColumn("C_UID", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new DataColumn("C_TSTAMP", typeof(byte[]), null, MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                // Key is C_OID alone, so several rows may share an rUser value.
                this.Constraints.Add(new UniqueConstraint("PK_CPassword", new DataColumn[] { this.columnC_OID }, true));
                this.columnC_OID.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "CPassword");
            }

            /// <summary>
            /// Returns a detached CPassword whose mExpiryDate is DBNull until it is set.
            /// </summary>
            public CPassword NewCPassword() { return ((CPassword)(this.NewRow())); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CPassword(builder); }

            protected override Type GetRowType() { return typeof(CPassword); }

            /// <summary>
            /// Takes the row out of Rows without a pending delete.
            /// </summary>
            public void RemoveCPassword(CPassword row) { this.Rows.Remove(row); }
        }

        public partial class CGroupInDomainDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Six columns, with mInheritsAccess as the only bool.
            /// </summary>
            private DataColumn columnmInheritsAccess;
            private DataColumn columnrInDomain;
            private DataColumn columnrGroup;
            private DataColumn columnC_OID;
            private DataColumn columnC_UID;
            private DataColumn columnC_TSTAMP;

            /// <summary>
            /// Names the table CGroupInDomain and builds its schema.
            /// </summary>
            public CGroupInDomainDataTable() {
                this.TableName = "CGroupInDomain";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal CGroupInDomainDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn mInheritsAccessColumn { get { return this.columnmInheritsAccess; } }
            public DataColumn rInDomainColumn { get { return this.columnrInDomain; } }
            public DataColumn rGroupColumn { get { return this.columnrGroup; } }
            public DataColumn C_OIDColumn { get { return this.columnC_OID; } }
            public DataColumn C_UIDColumn { get { return this.columnC_UID; } }
            public DataColumn C_TSTAMPColumn { get { return this.columnC_TSTAMP; } }

            public int Count { get { return this.Rows.Count; } }

            public CGroupInDomain this[int index] { get { return ((CGroupInDomain)(this.Rows[index])); } }

            /// <summary>
            /// Adds the row to Rows; a DBNull rGroup is accepted, but a DBNull C_OID is not.
            /// </summary>
            public void AddCGroupInDomain(CGroupInDomain row) { this.Rows.Add(row); }

            /// <summary>
            /// Finds by C_OID only.
            /// </summary>
            public CGroupInDomain FindByC_OID(System.Guid C_OID) {
                return ((CGroupInDomain)(this.Rows.Find(new object[] { C_OID })));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            /// <summary>
            /// Schema copy whose column fields InitVars rebinds.
            /// </summary>
            public override DataTable Clone() {
                CGroupInDomainDataTable cln = ((CGroupInDomainDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() { return new CGroupInDomainDataTable(); }

            internal void InitVars() {
                this.columnmInheritsAccess = base.Columns["mInheritsAccess"];
                this.columnrInDomain = base.Columns["rInDomain"];
                this.columnrGroup = base.Columns["rGroup"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
            }

            /// <summary>
            /// Ordinals: mInheritsAccess 0, rInDomain 1, rGroup 2, C_OID 3, C_UID 4, C_TSTAMP 5.
            /// </summary>
            private void InitClass() {
                this.columnmInheritsAccess = new DataColumn("mInheritsAccess", typeof(bool), null, MappingType.Element);
                base.Columns.Add(this.columnmInheritsAccess);
                this.columnrInDomain = new DataColumn("rInDomain", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrInDomain);
                // rGroup keeps the default AllowDBNull true, which is what SetrGroupNull on the
                // row relies on.
                this.columnrGroup = new DataColumn("rGroup", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrGroup);
                this.columnC_OID = new DataColumn("C_OID", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new DataColumn("C_UID", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new DataColumn("C_TSTAMP", typeof(byte[]), null, MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                // Primary key PK_CGroupInDomain over C_OID, so the same rInDomain and rGroup pair
                // may appear in more than one row.
                this.Constraints.Add(new UniqueConstraint("PK_CGroupInDomain", new DataColumn[] { this.columnC_OID }, true));
                this.columnC_OID.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "CGroupInDomain");
            }

            /// <summary>
            /// New row with DBNull in mInheritsAccess and both link columns.
            /// </summary>
            public CGroupInDomain NewCGroupInDomain() { return ((CGroupInDomain)(this.NewRow())); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CGroupInDomain(builder); }

            protected override Type GetRowType() { return typeof(CGroupInDomain); }

            /// <summary>
            /// Detaches the row.
            /// </summary>
            public void RemoveCGroupInDomain(CGroupInDomain row) { this.Rows.Remove(row); }
        }

        public partial class CDomainDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Eight columns; mWindowsName appears only in this table.
            /// </summary>
            private DataColumn columnmName;
            private DataColumn columnmAlias;
            private DataColumn columnmDescription;
            private DataColumn columnmWindowsName;
            private DataColumn columnmSystem;
            private DataColumn columnC_OID;
            private DataColumn columnC_UID;
            private DataColumn columnC_TSTAMP;

            /// <summary>
            /// Builds the CDomain schema after naming the table.
            /// </summary>
            public CDomainDataTable() {
                this.TableName = "CDomain";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal CDomainDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn mNameColumn { get { return this.columnmName; } }
            public DataColumn mAliasColumn { get { return this.columnmAlias; } }
            public DataColumn mDescriptionColumn { get { return this.columnmDescription; } }
            public DataColumn mWindowsNameColumn { get { return this.columnmWindowsName; } }
            public DataColumn mSystemColumn { get { return this.columnmSystem; } }
            public DataColumn C_OIDColumn { get { return this.columnC_OID; } }
            public DataColumn C_UIDColumn { get { return this.columnC_UID; } }
            public DataColumn C_TSTAMPColumn { get { return this.columnC_TSTAMP; } }

            public int Count { get { return this.Rows.Count; } }

            /// <summary>
            /// Typed positional access into Rows.
            /// </summary>
            public CDomain this[int index] { get { return ((CDomain)(this.Rows[index])); } }

            public void AddCDomain(CDomain row) { this.Rows.Add(row); }

            /// <summary>
            /// Key lookup on C_OID; null when not present.
            /// </summary>
            public CDomain FindByC_OID(System.Guid C_OID) {
                return ((CDomain)(this.Rows.Find(new object[] { C_OID })));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            public override DataTable Clone() {
                CDomainDataTable cln = ((CDomainDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            /// <summary>
            /// Gives the base class a CDomainDataTable for clones.
            /// </summary>
            protected override DataTable CreateInstance() { return new CDomainDataTable(); }

            internal void InitVars() {
                this.columnmName = base.Columns["mName"];
                this.columnmAlias = base.Columns["mAlias"];
                this.columnmDescription = base.Columns["mDescription"];
                this.columnmWindowsName = base.Columns["mWindowsName"];
                this.columnmSystem = base.Columns["mSystem"];
                this.columnC_OID = base.Columns["C_OID"];
                this.columnC_UID = base.Columns["C_UID"];
                this.columnC_TSTAMP = base.Columns["C_TSTAMP"];
            }

            /// <summary>
            /// Ordinals: mName 0, mAlias 1, mDescription 2, mWindowsName 3, mSystem 4 (bool), C_OID
            /// 5, C_UID 6, C_TSTAMP 7.
            /// </summary>
            private void InitClass() {
                this.columnmName = new DataColumn("mName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmName);
                this.columnmAlias = new DataColumn("mAlias", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmAlias);
                this.columnmDescription = new DataColumn("mDescription", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmDescription);
                this.columnmWindowsName = new DataColumn("mWindowsName", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnmWindowsName);
                this.columnmSystem = new DataColumn("mSystem", typeof(bool), null, MappingType.Element);
                base.Columns.Add(this.columnmSystem);
                this.columnC_OID = new DataColumn("C_OID", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnC_OID);
                this.columnC_UID = new DataColumn("C_UID", typeof(string), null, MappingType.Element);
                base.Columns.Add(this.columnC_UID);
                this.columnC_TSTAMP = new DataColumn("C_TSTAMP", typeof(byte[]), null, MappingType.Element);
                base.Columns.Add(this.columnC_TSTAMP);
                // Primary key over C_OID.
                this.Constraints.Add(new UniqueConstraint("PK_CDomain", new DataColumn[] { this.columnC_OID }, true));
                this.columnC_OID.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "CDomain");
            }

            /// <summary>
            /// Detached CDomain, all cells DBNull.
            /// </summary>
            public CDomain NewCDomain() { return ((CDomain)(this.NewRow())); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CDomain(builder); }

            protected override Type GetRowType() { return typeof(CDomain); }

            /// <summary>
            /// Removes the row outright.
            /// </summary>
            public void RemoveCDomain(CDomain row) { this.Rows.Remove(row); }
        }

        public partial class RService_hasRoleDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Two Guid columns and nothing else. Unlike the C tables there is no C_OID, C_UID or
            /// C_TSTAMP: the pair itself is the key.
            /// </summary>
            private DataColumn columnrHasService;
            private DataColumn columnrHasRole;

            /// <summary>
            /// Names the table RService_hasRole and builds the two key columns in the init bracket.
            /// </summary>
            public RService_hasRoleDataTable() {
                this.TableName = "RService_hasRole";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            /// <summary>
            /// Name-only copy; both column fields stay null.
            /// </summary>
            internal RService_hasRoleDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn rHasServiceColumn { get { return this.columnrHasService; } }
            public DataColumn rHasRoleColumn { get { return this.columnrHasRole; } }

            /// <summary>
            /// Number of link rows.
            /// </summary>
            public int Count { get { return this.Rows.Count; } }

            /// <summary>
            /// Cast of a link row at a position.
            /// </summary>
            public RService_hasRole this[int index] { get { return ((RService_hasRole)(this.Rows[index])); } }

            /// <summary>
            /// Adding the same (rHasService, rHasRole) pair twice throws ConstraintException, while
            /// (A, B) and (B, A) are different keys and both are accepted.
            /// </summary>
            public void AddRService_hasRole(RService_hasRole row) { this.Rows.Add(row); }

            /// <summary>
            /// Passes the values in key column order, rHasService then rHasRole. Calling it with
            /// the Guids swapped searches for the reversed pair and returns null unless that pair
            /// also exists.
            /// </summary>
            public RService_hasRole FindByrHasServicerHasRole(System.Guid rHasService, System.Guid rHasRole) {
                return ((RService_hasRole)(this.Rows.Find(new object[] { rHasService, rHasRole })));
            }

            /// <summary>
            /// foreach over the table yields the link rows as objects.
            /// </summary>
            public virtual System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            /// <summary>
            /// Copies the two-column schema and key; the clone holds no link rows.
            /// </summary>
            public override DataTable Clone() {
                RService_hasRoleDataTable cln = ((RService_hasRoleDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() { return new RService_hasRoleDataTable(); }

            /// <summary>
            /// Rebinds both key column fields by name.
            /// </summary>
            internal void InitVars() {
                this.columnrHasService = base.Columns["rHasService"];
                this.columnrHasRole = base.Columns["rHasRole"];
            }

            /// <summary>
            /// Adds rHasService at ordinal 0 and rHasRole at 1. The key constraint below uses the
            /// same order, and FindByrHasServicerHasRole depends on it.
            /// </summary>
            private void InitClass() {
                this.columnrHasService = new DataColumn("rHasService", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrHasService);
                this.columnrHasRole = new DataColumn("rHasRole", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrHasRole);
                // Composite primary key over both columns in this order, so Rows.Find here needs
                // exactly two values.
                this.Constraints.Add(new UniqueConstraint("PK_RService_hasRole", new DataColumn[] { this.columnrHasService, this.columnrHasRole }, true));
                // Both halves of the key must hold a Guid before the row can be added.
                this.columnrHasService.AllowDBNull = false;
                this.columnrHasRole.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "RService_hasRole");
            }

            /// <summary>
            /// A new link row has DBNull in both columns, so set both before AddRService_hasRole.
            /// </summary>
            public RService_hasRole NewRService_hasRole() { return ((RService_hasRole)(this.NewRow())); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RService_hasRole(builder); }

            protected override Type GetRowType() { return typeof(RService_hasRole); }

            /// <summary>
            /// Removes only the link row; the rows whose Guids it holds are not touched by this
            /// call.
            /// </summary>
            public void RemoveRService_hasRole(RService_hasRole row) { this.Rows.Remove(row); }
        }

        public partial class RRole_forGroupDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Key columns of RRole_forGroup, in the order rHasRole then rForGroup.
            /// </summary>
            private DataColumn columnrHasRole;
            private DataColumn columnrForGroup;

            /// <summary>
            /// Table name RRole_forGroup, then the two-column schema under the init bracket.
            /// </summary>
            public RRole_forGroupDataTable() {
                this.TableName = "RRole_forGroup";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal RRole_forGroupDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn rHasRoleColumn { get { return this.columnrHasRole; } }
            public DataColumn rForGroupColumn { get { return this.columnrForGroup; } }

            public int Count { get { return this.Rows.Count; } }

            /// <summary>
            /// Positional cast to RRole_forGroup.
            /// </summary>
            public RRole_forGroup this[int index] { get { return ((RRole_forGroup)(this.Rows[index])); } }

            public void AddRRole_forGroup(RRole_forGroup row) { this.Rows.Add(row); }

            /// <summary>
            /// Arguments map to the key in order: rHasRole first, rForGroup second.
            /// </summary>
            public RRole_forGroup FindByrHasRolerForGroup(System.Guid rHasRole, System.Guid rForGroup) {
                return ((RRole_forGroup)(this.Rows.Find(new object[] { rHasRole, rForGroup })));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            /// <summary>
            /// Schema-only copy with the column fields rebound.
            /// </summary>
            public override DataTable Clone() {
                RRole_forGroupDataTable cln = ((RRole_forGroupDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() { return new RRole_forGroupDataTable(); }

            /// <summary>
            /// Looks up rHasRole and rForGroup by name again after cloning.
            /// </summary>
            internal void InitVars() {
                this.columnrHasRole = base.Columns["rHasRole"];
                this.columnrForGroup = base.Columns["rForGroup"];
            }

            private void InitClass() {
                this.columnrHasRole = new DataColumn("rHasRole", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrHasRole);
                this.columnrForGroup = new DataColumn("rForGroup", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrForGroup);
                // Two-column primary key, so one role can be linked to one group at most once.
                this.Constraints.Add(new UniqueConstraint("PK_RRole_forGroup", new DataColumn[] { this.columnrHasRole, this.columnrForGroup }, true));
                this.columnrHasRole.AllowDBNull = false;
                this.columnrForGroup.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "RRole_forGroup");
            }

            /// <summary>
            /// Both Guid cells of the new link row are DBNull until set.
            /// </summary>
            public RRole_forGroup NewRRole_forGroup() { return ((RRole_forGroup)(this.NewRow())); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RRole_forGroup(builder); }

            protected override Type GetRowType() { return typeof(RRole_forGroup); }

            /// <summary>
            /// Detaches the link row.
            /// </summary>
            public void RemoveRRole_forGroup(RRole_forGroup row) { this.Rows.Remove(row); }
        }

        public partial class RGroup_hasUserDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Key columns rMemberOf then rHasUser; the group side comes first in this table.
            /// </summary>
            private DataColumn columnrMemberOf;
            private DataColumn columnrHasUser;

            /// <summary>
            /// Names the table RGroup_hasUser and builds its schema.
            /// </summary>
            public RGroup_hasUserDataTable() {
                this.TableName = "RGroup_hasUser";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal RGroup_hasUserDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn rMemberOfColumn { get { return this.columnrMemberOf; } }
            public DataColumn rHasUserColumn { get { return this.columnrHasUser; } }

            /// <summary>
            /// Counts link rows, so for one group it is not the member count unless every row
            /// belongs to that group.
            /// </summary>
            public int Count { get { return this.Rows.Count; } }

            public RGroup_hasUser this[int index] { get { return ((RGroup_hasUser)(this.Rows[index])); } }

            public void AddRGroup_hasUser(RGroup_hasUser row) { this.Rows.Add(row); }

            /// <summary>
            /// Example: FindByrMemberOfrHasUser(g, u) finds the row linking g and u, while passing
            /// (u, g) searches for a group u and user g.
            /// </summary>
            public RGroup_hasUser FindByrMemberOfrHasUser(System.Guid rMemberOf, System.Guid rHasUser) {
                return ((RGroup_hasUser)(this.Rows.Find(new object[] { rMemberOf, rHasUser })));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            /// <summary>
            /// Clone keeps the composite key but drops the link rows.
            /// </summary>
            public override DataTable Clone() {
                RGroup_hasUserDataTable cln = ((RGroup_hasUserDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() { return new RGroup_hasUserDataTable(); }

            internal void InitVars() {
                this.columnrMemberOf = base.Columns["rMemberOf"];
                this.columnrHasUser = base.Columns["rHasUser"];
            }

            /// <summary>
            /// rMemberOf is ordinal 0 and rHasUser 1, matching the key order.
            /// </summary>
            private void InitClass() {
                this.columnrMemberOf = new DataColumn("rMemberOf", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrMemberOf);
                this.columnrHasUser = new DataColumn("rHasUser", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrHasUser);
                // Composite key PK_RGroup_hasUser: the same user in the same group may appear only
                // once.
                this.Constraints.Add(new UniqueConstraint("PK_RGroup_hasUser", new DataColumn[] { this.columnrMemberOf, this.columnrHasUser }, true));
                this.columnrMemberOf.AllowDBNull = false;
                this.columnrHasUser.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "RGroup_hasUser");
            }

            /// <summary>
            /// Returns a detached link row with both cells DBNull.
            /// </summary>
            public RGroup_hasUser NewRGroup_hasUser() { return ((RGroup_hasUser)(this.NewRow())); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RGroup_hasUser(builder); }

            /// <summary>
            /// CGroup.rRHasUserSet casts GetChildRows to RGroup_hasUser[], and that cast holds
            /// because of this element type.
            /// </summary>
            protected override Type GetRowType() { return typeof(RGroup_hasUser); }

            /// <summary>
            /// Rows.Remove drops the membership row with no pending delete.
            /// </summary>
            public void RemoveRGroup_hasUser(RGroup_hasUser row) { this.Rows.Remove(row); }
        }

        public partial class ROrgUnit_domainsDataTable {
            /// <summary>
            /// Key values in the order rOrgUnits, rDomains, matching PK_ROrgUnit_domains below.
            /// </summary>
            public ROrgUnit_domains FindByrOrgUnitsrDomains(System.Guid rOrgUnits, System.Guid rDomains) {
                return ((ROrgUnit_domains)(this.Rows.Find(new object[] { rOrgUnits, rDomains })));
            }

            /// <summary>
            /// Yields the link rows in Rows order for foreach.
            /// </summary>
            public virtual System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            /// <summary>
            /// Schema copy of the link table, with InitVars rebinding its two column fields.
            /// </summary>
            public override DataTable Clone() {
                ROrgUnit_domainsDataTable cln = ((ROrgUnit_domainsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            /// <summary>
            /// Typed instance the base class uses when cloning.
            /// </summary>
            protected override DataTable CreateInstance() { return new ROrgUnit_domainsDataTable(); }

            /// <summary>
            /// Rebinds rOrgUnits and rDomains by name; a missing name leaves that field null.
            /// </summary>
            internal void InitVars() {
                this.columnrOrgUnits = base.Columns["rOrgUnits"];
                this.columnrDomains = base.Columns["rDomains"];
            }

            /// <summary>
            /// rOrgUnits is added at ordinal 0 and rDomains at 1, the order the key and
            /// FindByrOrgUnitsrDomains both use.
            /// </summary>
            private void InitClass() {
                this.columnrOrgUnits = new DataColumn("rOrgUnits", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrOrgUnits);
                this.columnrDomains = new DataColumn("rDomains", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrDomains);
                // Composite primary key over both Guids, so a pair can be stored once.
                this.Constraints.Add(new UniqueConstraint("PK_ROrgUnit_domains", new DataColumn[] { this.columnrOrgUnits, this.columnrDomains }, true));
                this.columnrOrgUnits.AllowDBNull = false;
                this.columnrDomains.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "ROrgUnit_domains");
            }

            /// <summary>
            /// New link row with both key cells DBNull.
            /// </summary>
            public ROrgUnit_domains NewROrgUnit_domains() { return ((ROrgUnit_domains)(this.NewRow())); }

            /// <summary>
            /// Every row of this table is created as ROrgUnit_domains here.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ROrgUnit_domains(builder); }

            protected override Type GetRowType() { return typeof(ROrgUnit_domains); }

            /// <summary>
            /// Detaches the link row.
            /// </summary>
            public void RemoveROrgUnit_domains(ROrgUnit_domains row) { this.Rows.Remove(row); }
        }

        public partial class RDataDomain_categoriesDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Key columns rDomains then rCategories.
            /// </summary>
            private DataColumn columnrDomains;
            private DataColumn columnrCategories;

            /// <summary>
            /// Names the table RDataDomain_categories and builds its schema.
            /// </summary>
            public RDataDomain_categoriesDataTable() {
                this.TableName = "RDataDomain_categories";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal RDataDomain_categoriesDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn rDomainsColumn { get { return this.columnrDomains; } }
            public DataColumn rCategoriesColumn { get { return this.columnrCategories; } }

            public int Count { get { return this.Rows.Count; } }

            /// <summary>
            /// Positional cast to RDataDomain_categories.
            /// </summary>
            public RDataDomain_categories this[int index] { get { return ((RDataDomain_categories)(this.Rows[index])); } }

            public void AddRDataDomain_categories(RDataDomain_categories row) { this.Rows.Add(row); }

            /// <summary>
            /// Finds by the pair in key order: rDomains first, rCategories second.
            /// </summary>
            public RDataDomain_categories FindByrDomainsrCategories(System.Guid rDomains, System.Guid rCategories) {
                return ((RDataDomain_categories)(this.Rows.Find(new object[] { rDomains, rCategories })));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            /// <summary>
            /// Copy with the schema and no rows.
            /// </summary>
            public override DataTable Clone() {
                RDataDomain_categoriesDataTable cln = ((RDataDomain_categoriesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() { return new RDataDomain_categoriesDataTable(); }

            internal void InitVars() {
                this.columnrDomains = base.Columns["rDomains"];
                this.columnrCategories = base.Columns["rCategories"];
            }

            /// <summary>
            /// Ordinals: rDomains 0, rCategories 1, both Guid.
            /// </summary>
            private void InitClass() {
                this.columnrDomains = new DataColumn("rDomains", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrDomains);
                this.columnrCategories = new DataColumn("rCategories", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrCategories);
                // The pair is the primary key, so a duplicate pair throws ConstraintException on
                // add.
                this.Constraints.Add(new UniqueConstraint("PK_RDataDomain_categories", new DataColumn[] { this.columnrDomains, this.columnrCategories }, true));
                this.columnrDomains.AllowDBNull = false;
                this.columnrCategories.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "RDataDomain_categories");
            }

            /// <summary>
            /// Returns a detached link row.
            /// </summary>
            public RDataDomain_categories NewRDataDomain_categories() { return ((RDataDomain_categories)(this.NewRow())); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RDataDomain_categories(builder); }

            protected override Type GetRowType() { return typeof(RDataDomain_categories); }

            /// <summary>
            /// Removes the link row outright.
            /// </summary>
            public void RemoveRDataDomain_categories(RDataDomain_categories row) { this.Rows.Remove(row); }
        }

        public partial class RDataAccessScheme_itemsDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Key columns rSchemes then rItems.
            /// </summary>
            private DataColumn columnrSchemes;
            private DataColumn columnrItems;

            /// <summary>
            /// Names the table RDataAccessScheme_items before its schema is built.
            /// </summary>
            public RDataAccessScheme_itemsDataTable() {
                this.TableName = "RDataAccessScheme_items";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal RDataAccessScheme_itemsDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn rSchemesColumn { get { return this.columnrSchemes; } }
            public DataColumn rItemsColumn { get { return this.columnrItems; } }

            public int Count { get { return this.Rows.Count; } }

            public RDataAccessScheme_items this[int index] { get { return ((RDataAccessScheme_items)(this.Rows[index])); } }

            /// <summary>
            /// Both Guids must be set and the pair new to the table, or Rows.Add throws.
            /// </summary>
            public void AddRDataAccessScheme_items(RDataAccessScheme_items row) { this.Rows.Add(row); }

            /// <summary>
            /// The first argument is matched against rSchemes and the second against rItems.
            /// </summary>
            public RDataAccessScheme_items FindByrSchemesrItems(System.Guid rSchemes, System.Guid rItems) {
                return ((RDataAccessScheme_items)(this.Rows.Find(new object[] { rSchemes, rItems })));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            public override DataTable Clone() {
                RDataAccessScheme_itemsDataTable cln = ((RDataAccessScheme_itemsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            /// <summary>
            /// Gives clones the typed class.
            /// </summary>
            protected override DataTable CreateInstance() { return new RDataAccessScheme_itemsDataTable(); }

            internal void InitVars() {
                this.columnrSchemes = base.Columns["rSchemes"];
                this.columnrItems = base.Columns["rItems"];
            }

            /// <summary>
            /// Adds rSchemes at ordinal 0 and rItems at 1.
            /// </summary>
            private void InitClass() {
                this.columnrSchemes = new DataColumn("rSchemes", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrSchemes);
                this.columnrItems = new DataColumn("rItems", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrItems);
                // Composite key over the two Guids in that order.
                this.Constraints.Add(new UniqueConstraint("PK_RDataAccessScheme_items", new DataColumn[] { this.columnrSchemes, this.columnrItems }, true));
                this.columnrSchemes.AllowDBNull = false;
                this.columnrItems.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "RDataAccessScheme_items");
            }

            /// <summary>
            /// New link row, both cells DBNull.
            /// </summary>
            public RDataAccessScheme_items NewRDataAccessScheme_items() { return ((RDataAccessScheme_items)(this.NewRow())); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RDataAccessScheme_items(builder); }

            protected override Type GetRowType() { return typeof(RDataAccessScheme_items); }

            /// <summary>
            /// Takes the link row out of Rows, leaving it Detached.
            /// </summary>
            public void RemoveRDataAccessScheme_items(RDataAccessScheme_items row) { this.Rows.Remove(row); }
        }

        public partial class ROrgUnitCategory_assignedToOUDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Key columns rCategories then rAssignedToOU.
            /// </summary>
            private DataColumn columnrCategories;
            private DataColumn columnrAssignedToOU;

            /// <summary>
            /// Names the table ROrgUnitCategory_assignedToOU and builds the two columns.
            /// </summary>
            public ROrgUnitCategory_assignedToOUDataTable() {
                this.TableName = "ROrgUnitCategory_assignedToOU";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal ROrgUnitCategory_assignedToOUDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn rCategoriesColumn { get { return this.columnrCategories; } }
            public DataColumn rAssignedToOUColumn { get { return this.columnrAssignedToOU; } }

            public int Count { get { return this.Rows.Count; } }

            /// <summary>
            /// Positional cast to ROrgUnitCategory_assignedToOU.
            /// </summary>
            public ROrgUnitCategory_assignedToOU this[int index] { get { return ((ROrgUnitCategory_assignedToOU)(this.Rows[index])); } }

            public void AddROrgUnitCategory_assignedToOU(ROrgUnitCategory_assignedToOU row) { this.Rows.Add(row); }

            /// <summary>
            /// The key order is category first, then the rAssignedToOU Guid.
            /// </summary>
            public ROrgUnitCategory_assignedToOU FindByrCategoriesrAssignedToOU(System.Guid rCategories, System.Guid rAssignedToOU) {
                return ((ROrgUnitCategory_assignedToOU)(this.Rows.Find(new object[] { rCategories, rAssignedToOU })));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            /// <summary>
            /// Schema copy; the clone's column fields come from its own Columns.
            /// </summary>
            public override DataTable Clone() {
                ROrgUnitCategory_assignedToOUDataTable cln = ((ROrgUnitCategory_assignedToOUDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() { return new ROrgUnitCategory_assignedToOUDataTable(); }

            internal void InitVars() {
                this.columnrCategories = base.Columns["rCategories"];
                this.columnrAssignedToOU = base.Columns["rAssignedToOU"];
            }

            /// <summary>
            /// Ordinals: rCategories 0, rAssignedToOU 1.
            /// </summary>
            private void InitClass() {
                this.columnrCategories = new DataColumn("rCategories", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrCategories);
                this.columnrAssignedToOU = new DataColumn("rAssignedToOU", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrAssignedToOU);
                // The pair is unique, so the same category and rAssignedToOU value are linked at
                // most once.
                this.Constraints.Add(new UniqueConstraint("PK_ROrgUnitCategory_assignedToOU", new DataColumn[] { this.columnrCategories, this.columnrAssignedToOU }, true));
                this.columnrCategories.AllowDBNull = false;
                this.columnrAssignedToOU.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "ROrgUnitCategory_assignedToOU");
            }

            /// <summary>
            /// Detached link row with both Guid cells DBNull.
            /// </summary>
            public ROrgUnitCategory_assignedToOU NewROrgUnitCategory_assignedToOU() { return ((ROrgUnitCategory_assignedToOU)(this.NewRow())); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ROrgUnitCategory_assignedToOU(builder); }

            protected override Type GetRowType() { return typeof(ROrgUnitCategory_assignedToOU); }

            /// <summary>
            /// Detaches the link row without a pending delete.
            /// </summary>
            public void RemoveROrgUnitCategory_assignedToOU(ROrgUnitCategory_assignedToOU row) { this.Rows.Remove(row); }
        }

        public partial class RRole_accessSchemeDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Key columns rRole then rAccessScheme.
            /// </summary>
            private DataColumn columnrRole;
            private DataColumn columnrAccessScheme;

            /// <summary>
            /// Names the table RRole_accessScheme, then builds its schema under the init bracket.
            /// </summary>
            public RRole_accessSchemeDataTable() {
                this.TableName = "RRole_accessScheme";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal RRole_accessSchemeDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn rRoleColumn { get { return this.columnrRole; } }
            public DataColumn rAccessSchemeColumn { get { return this.columnrAccessScheme; } }

            /// <summary>
            /// Rows.Count of the link table.
            /// </summary>
            public int Count { get { return this.Rows.Count; } }

            public RRole_accessScheme this[int index] { get { return ((RRole_accessScheme)(this.Rows[index])); } }

            public void AddRRole_accessScheme(RRole_accessScheme row) { this.Rows.Add(row); }

            /// <summary>
            /// Matches rRole against the first value and rAccessScheme against the second.
            /// </summary>
            public RRole_accessScheme FindByrRolerAccessScheme(System.Guid rRole, System.Guid rAccessScheme) {
                return ((RRole_accessScheme)(this.Rows.Find(new object[] { rRole, rAccessScheme })));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            /// <summary>
            /// The clone keeps the composite key and carries no rows.
            /// </summary>
            public override DataTable Clone() {
                RRole_accessSchemeDataTable cln = ((RRole_accessSchemeDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() { return new RRole_accessSchemeDataTable(); }

            internal void InitVars() {
                this.columnrRole = base.Columns["rRole"];
                this.columnrAccessScheme = base.Columns["rAccessScheme"];
            }

            /// <summary>
            /// Ordinals: rRole 0, rAccessScheme 1.
            /// </summary>
            private void InitClass() {
                this.columnrRole = new DataColumn("rRole", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrRole);
                this.columnrAccessScheme = new DataColumn("rAccessScheme", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrAccessScheme);
                // The composite key allows many schemes per role and many roles per scheme, but
                // each pair only once.
                this.Constraints.Add(new UniqueConstraint("PK_RRole_accessScheme", new DataColumn[] { this.columnrRole, this.columnrAccessScheme }, true));
                this.columnrRole.AllowDBNull = false;
                this.columnrAccessScheme.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "RRole_accessScheme");
            }

            /// <summary>
            /// Both cells of the new link row are DBNull.
            /// </summary>
            public RRole_accessScheme NewRRole_accessScheme() { return ((RRole_accessScheme)(this.NewRow())); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RRole_accessScheme(builder); }

            protected override Type GetRowType() { return typeof(RRole_accessScheme); }

            /// <summary>
            /// Removes the link row outright.
            /// </summary>
            public void RemoveRRole_accessScheme(RRole_accessScheme row) { this.Rows.Remove(row); }
        }

        public partial class RRole_inDomainDataTable : DataTable, System.Collections.IEnumerable {
            /// <summary>
            /// Key columns rRole then rInDomain.
            /// </summary>
            private DataColumn columnrRole;
            private DataColumn columnrInDomain;

            /// <summary>
            /// Names the table RRole_inDomain and builds its two key columns.
            /// </summary>
            public RRole_inDomainDataTable() {
                this.TableName = "RRole_inDomain";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            internal RRole_inDomainDataTable(DataTable table) {
                this.TableName = table.TableName;
            }

            public DataColumn rRoleColumn { get { return this.columnrRole; } }
            public DataColumn rInDomainColumn { get { return this.columnrInDomain; } }

            public int Count { get { return this.Rows.Count; } }

            /// <summary>
            /// Positional cast to RRole_inDomain; an out-of-range index throws
            /// IndexOutOfRangeException.
            /// </summary>
            public RRole_inDomain this[int index] { get { return ((RRole_inDomain)(this.Rows[index])); } }

            public void AddRRole_inDomain(RRole_inDomain row) { this.Rows.Add(row); }

            /// <summary>
            /// Searches the composite key with rRole first and rInDomain second; it returns null if
            /// either Guid does not match.
            /// </summary>
            public RRole_inDomain FindByrRolerInDomain(System.Guid rRole, System.Guid rInDomain) {
                return ((RRole_inDomain)(this.Rows.Find(new object[] { rRole, rInDomain })));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }

            /// <summary>
            /// Schema-only clone, with InitVars rebinding rRole and rInDomain.
            /// </summary>
            public override DataTable Clone() {
                RRole_inDomainDataTable cln = ((RRole_inDomainDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() { return new RRole_inDomainDataTable(); }

            internal void InitVars() {
                this.columnrRole = base.Columns["rRole"];
                this.columnrInDomain = base.Columns["rInDomain"];
            }

            /// <summary>
            /// Adds rRole at ordinal 0 and rInDomain at 1, the order the key uses.
            /// </summary>
            private void InitClass() {
                this.columnrRole = new DataColumn("rRole", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrRole);
                this.columnrInDomain = new DataColumn("rInDomain", typeof(System.Guid), null, MappingType.Element);
                base.Columns.Add(this.columnrInDomain);
                // Primary key PK_RRole_inDomain over both columns, so a role is linked to a given
                // rInDomain value at most once.
                this.Constraints.Add(new UniqueConstraint("PK_RRole_inDomain", new DataColumn[] { this.columnrRole, this.columnrInDomain }, true));
                this.columnrRole.AllowDBNull = false;
                this.columnrInDomain.AllowDBNull = false;
                this.ExtendedProperties.Add("typedName", "RRole_inDomain");
            }

            /// <summary>
            /// Returns a detached link row whose two Guids must be set before it is added.
            /// </summary>
            public RRole_inDomain NewRRole_inDomain() { return ((RRole_inDomain)(this.NewRow())); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RRole_inDomain(builder); }

            protected override Type GetRowType() { return typeof(RRole_inDomain); }

            /// <summary>
            /// Rows.Remove leaves the link row Detached, with no delete recorded in GetChanges.
            /// </summary>
            public void RemoveRRole_inDomain(RRole_inDomain row) { this.Rows.Remove(row); }
        }

    }
}
