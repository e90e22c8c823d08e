/*
 * Base class for holders that own one DataSet and route every load and save through an
 * IDataAccess. Subclasses supply the data set, the tables used for association caching, Fill by
 * object id and doCommit. The public Fill, FillTable and FillFromReference methods forward to
 * protected do* methods, which call the data access object. A dirty flag gates Commit: it is
 * raised when rows are created or added through the holder, and the commit mode decides whether it
 * is cleared afterwards. Helpers find rows by column value, load into an auxiliary data set and
 * merge back, and store found rows in an ICache as raw item arrays.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

using System.Data;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM.DA {
    /**
     * Base class for holders of Typed DataSets
     */
    public abstract class DataSetHolder {

        /// <summary>
        /// Every data access call goes through GetDataAccess, which may first switch this object to
        /// thread-safe mode.
        /// </summary>
        private IDataAccess dataaccess;

        private log4net.ILog log;

        public abstract DataTable[] AssociationDataTables {
            get;
        }



        public abstract void Fill(Guid oid);

        protected abstract void doCommit(DbTransaction tx, string user, CommitMode mode);

        public abstract DataSet DataSet {
            get;
        }

        protected log4net.ILog Log {
            get {
                // Created on first use and named after the runtime subclass, so log lines show
                // which holder wrote them.
                if (log == null) log = log4net.LogManager.GetLogger(this.GetType());
                return log;
            }
        }

        protected DataSetHolder(IDataAccess dataaccess) {
            this.dataaccess = dataaccess;
        }

        /// <summary>
        /// When true, GetDataAccess calls MakeThreadSafe on each call; the knowledge holders set it
        /// in their constructors.
        /// </summary>
        protected bool trioving = false;
        /// <summary>
        /// Override to load initial data to the holder
        /// </summary>
        internal virtual void Initialize() {
        }

        /// <summary>
        /// KnownledgeDataSetHolder uses this cache to reuse one view per table, filter and sort
        /// combination.
        /// </summary>
        protected Dictionary<string, DataView> dataViews = new Dictionary<string,DataView>();

        /// <summary>
        /// Here reads give false and writes are ignored; holders that load everything up front
        /// override it.
        /// </summary>
        public virtual bool Filled {
            get {
                return false;
            }
            set {
            }
        }

        /// <summary>
        /// Starts false. GetNewRowForTable and AddRowToTable set it, and Commit clears it for the
        /// insert-and-update modes. Edits made directly on DataRow objects do not set it, so Commit
        /// skips them unless MarkDirty is called.
        /// </summary>
        private bool dirty = false;
        internal bool Dirty {
            get {
                return dirty;
            }
        }
        /// <summary>
        /// Both methods return the new flag value, so they can be used inside expressions.
        /// </summary>
        internal bool MarkDirty() {            
            return (dirty = true);
        }

        internal bool MarkClean() {
            return (dirty = false);
        }

        protected IDataAccess GetDataAccess() {
            // Called on every access, not once, so for a holder with trioving set each use of the
            // data access object is preceded by MakeThreadSafe.
            if (trioving) dataaccess.MakeThreadSafe();
            return dataaccess;
        }


        public DataTableCollection Tables {
            get {
                return DataSet.Tables;
            }
        }

        public virtual void Fill() { 
        }
        public virtual void FillTable(string table, string storedProcedure) {
            // Loads into the held data set and passes the trioving field.
            doFillTable(table, storedProcedure, DataSet, trioving);
        }

        /// <summary>
        /// The trioving argument goes on to doFillTable, but GetDataAccess reads the field, so
        /// thread-safe mode follows the field.
        /// </summary>
        public virtual void FillTable(string table, string storedProcedure, DataSet auxiliaryDataSet, bool trioving) {
            doFillTable(table, storedProcedure, auxiliaryDataSet, trioving);
        }

        public virtual void FillFromReference(string table, string storedProcedure, Guid oid, bool trioving) {
            doFillFromReference(table, storedProcedure, oid, trioving);
        }

        /// <summary>
        /// Starts loading the named tables into the held data set; EndFillAsync takes the returned
        /// loader to finish the load.
        /// </summary>
        public IAsyncDatabaseLoader BeginFillAsync(string[] tables, string storedProcedure, Guid oid) {
            return GetDataAccess().BeginFillAsync(tables, storedProcedure, oid, DataSet, trioving);
        }

        public IAsyncDatabaseLoader BeginFillAsync(DataTable[] tables, string storedProcedure, Guid oid) {
            return GetDataAccess().BeginFillAsync(tables, storedProcedure, oid, DataSet, trioving);
        }

        /// <summary>
        /// Overloads with an auxiliary data set load into that set instead; MergeAuxiliaryDataSet
        /// can then merge it into the held one.
        /// </summary>
        public IAsyncDatabaseLoader BeginFillAsync(System.String[] tables, System.String storedProcedure, System.Guid oid, System.Data.DataSet auxiliaryDataSet) {
            return GetDataAccess().BeginFillAsync(tables, storedProcedure, oid, auxiliaryDataSet, trioving);
        }

        public IAsyncDatabaseLoader BeginFillAsync(DataTable[] tables, string storedProcedure, Guid oid, System.Data.DataSet auxiliaryDataSet) {
            return GetDataAccess().BeginFillAsync(tables, storedProcedure, oid, auxiliaryDataSet, trioving);
        }

        public void EndFillAsync(IAsyncDatabaseLoader adbreader) {
            GetDataAccess().EndFillAsync(adbreader);
        }

        public virtual void FillFromReference(string table, string storedProcedure, Guid oid, DataSet auxiliaryDataSet, bool trioving) {
            doFillFromReference(table, storedProcedure, oid, auxiliaryDataSet, trioving);
        }

        public virtual void FillFromReference(string table, string storedProcedure, Guid oid, IDataParameter[] parameters, bool trioving) {
            doFillFromReference(table, storedProcedure, oid, DataSet, trioving);
        }


        public virtual void FillFromReference(string[] tables, string storedProcedure, Guid oid, bool trioving) {
            doFillFromReference(tables, storedProcedure, oid, trioving);
        }

        public virtual void FillFromReference(string[] tables, string storedProcedure, Guid oid, DataSet auxiliaryDataSet, bool trioving) {
            doFillFromReference(tables, storedProcedure, oid, auxiliaryDataSet, trioving);
        }



        /// <summary>
        /// Lets callers build a provider parameter without holding the data access object
        /// themselves.
        /// </summary>
        public IDataParameter GetParameter(string parameterName, string parameterDbType, int size) {
            return GetDataAccess().GetParameter(parameterName, parameterDbType, size);
        }


        /// <summary>
        /// Default reference loads fill the held data set; typed subclasses override this
        /// single-table form.
        /// </summary>
        protected virtual void doFillFromReference(string table, string storedProcedure, Guid oid, bool trioving) {
            GetDataAccess().FillFromReference(table, storedProcedure, oid, DataSet);
        }

        protected virtual void doFillFromReference(string table, string storedProcedure, Guid oid, DataSet auxiliaryDataSet, bool trioving) {
            GetDataAccess().FillFromReference(table, storedProcedure, oid, auxiliaryDataSet);
        }

        protected virtual void doFillFromReference(string[] tables, string storedProcedure, Guid oid, bool trioving) {
            GetDataAccess().FillFromReference(tables, storedProcedure, oid, DataSet);
        }

        protected virtual void doFillFromReference(string[] tables, string storedProcedure, Guid oid, DataSet auxiliaryDataSet, bool trioving) {
            GetDataAccess().FillFromReference(tables, storedProcedure, oid, auxiliaryDataSet);
        }

        /// <summary>
        /// Loads one named table through the given stored procedure into whichever data set is
        /// passed.
        /// </summary>
        protected virtual void doFillTable(string table, string storedProcedure, DataSet auxiliaryDataSet, bool trioving) {
            GetDataAccess().Fill(table, storedProcedure, auxiliaryDataSet);
        }


        public virtual void Commit(DbTransaction tx, string user, CommitMode mode) {
            // A clean holder skips doCommit entirely, so no data access call is made.
            if (Dirty) {
                doCommit(tx, user, mode);
                {
                    // Runs only after doCommit returns, so for the listed modes the holder stays
                    // dirty when doCommit throws; other modes leave it dirty for a later pass.
                    switch (mode) {
                        case CommitMode.All:
                        case CommitMode.InsertUpdate:
                        case CommitMode.InsertUpdateR:
                            MarkClean();
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// With a filter, DataTable.Select narrows the rows first and the column test runs on its
        /// result; without one, every row of the table is scanned.
        /// </summary>
        public virtual DataRow[] FindRowsInDataSet(DataTable datatable, String filter, String collectionsort, Object reference, ICache cache) {
            DataRow[] rows = null;
            // Null and empty filters both take the full-scan path.
            if (filter != null && filter.Length > 0) {
                rows = Select(datatable.Select(filter), collectionsort, reference);
            } else {
                rows = Select(datatable, collectionsort, reference);
            }
            return rows;
        }

        public virtual DataRow GetNewRowForTable(System.Data.DataTable Table) {
            // NewRow builds a detached row with the table's schema. It is not in the table until
            // AddRowToTable adds it, but the holder is already marked dirty.
            DataRow ndr = Table.NewRow();
            MarkDirty();
            return ndr;
        }

        /// <summary>
        /// Not virtual: it resolves the table by name and calls the virtual overload, so a
        /// subclass's locking still applies. An unknown name gives a null table, and the call then
        /// throws.
        /// </summary>
        public DataRow GetNewRowForTable(string table) {
            return GetNewRowForTable(DataSet.Tables[table]);
        }

        public virtual DataRow AddRowToTable(System.Data.DataTable Table, DataRow row) {
            // Rows.Add puts the row in the Added state. It throws before MarkDirty runs if the row
            // belongs to another table, or if its key duplicates one already present while
            // constraints are enforced.
            Table.Rows.Add(row);
            MarkDirty();
            return row;
        }

        public virtual DataSet GetAuxiliaryDataSet(String tablename) {
            // If the table has exactly one row, the held data set itself is returned and loads go
            // straight into it. With 0 or 3 rows, a schema-only clone is returned instead. The
            // named table must exist, or the lookup throws.
            DataSet ads = DataSet.Tables[tablename].Rows.Count == 1 ? DataSet : DataSet.Clone();
            return ads;
        }


        public virtual void MergeAuxiliaryDataSet(DataSet auxiliaryDataSet, String tablename) {
            // Pairs with GetAuxiliaryDataSet: when that returned the held set itself, there is
            // nothing to merge. Otherwise Merge brings in the clone's rows and matches rows that
            // share a primary key.
            if (auxiliaryDataSet == DataSet) return;
            Log.Debug("Merge auxiliary dataset");
            DataSet.Merge(auxiliaryDataSet);
        }

        internal DataRow[] FindRowsInCache(string cachekey, ICache cache, DataTable table) {
            // CacheResult stores entries as an object[] of row item arrays. A missing key, or a
            // value of another type, returns null rather than an empty array.
            object[] rowitemarrays = cache[cachekey] as object[];
            if (rowitemarrays == null)
                return null;
            List<DataRow> tempResult = new List<DataRow>();
            foreach (object[] itemarray in rowitemarrays) {
                // Each cached array becomes a new row in column order; a duplicate primary key
                // throws while constraints are enforced.
                DataRow r = table.Rows.Add(itemarray);
                // Marks the restored row Unchanged, so a later commit does not send it back as an
                // insert.
                r.AcceptChanges();
                tempResult.Add(r);
            }
            return tempResult.ToArray();
        }

        public DataRow[] Select(DataTable table, String collectionsort, Object reference) {
            List<DataRow> tempResult = new List<DataRow>();
            // Matching uses object.Equals on the boxed column value, so a Guid column matches only
            // a Guid reference and DBNull matches only DBNull. Example: rows whose C_OID values
            // are a, b, a, with reference a, give the first and third rows.
            foreach (DataRow r in table.Rows) if (r[collectionsort].Equals(reference)) tempResult.Add(r);
            return tempResult.ToArray();
        }

        public DataRow[] Select(DataRow[] rows, String collectionsort, Object reference) {
            List<DataRow> tempResult = new List<DataRow>();
            foreach (DataRow r in rows) if (r[collectionsort].Equals(reference)) tempResult.Add(r);
            return tempResult.ToArray();
        }

        /// <summary>
        /// Stores copies of the row values rather than the rows; on a cache hit, FindRowsInCache
        /// rebuilds rows from them.
        /// </summary>
        public void CacheResult(string cachekey, List<Guid> dependencies, DataRow[] rows, ICache cache, DataTable table) {
            object[] cacheitem = new object[rows.Length];
            for (int i = 0; i < rows.Length; i++) {
                cacheitem[i] = rows[i].ItemArray;
            }
            // Inserted with no absolute or sliding expiration, normal priority, and the Guid
            // dependencies converted to strings.
            cache.Insert(cachekey, cacheitem, cache.ConvertToStringList(dependencies).ToArray(), cache.NoAbsoluteExpiration, cache.NoSlidingExpiration, CacheItemPriority.Normal, null);
        }

    }
}
