/*
 * Loads a collection from a link table: each row of the source table holds an object id, which is
 * resolved through the finder and added to the list. The source DataSetHolder is filled with
 * StoredProcedure and, when TargetStoredProcedure and TargetTableName are both set, a target
 * holder is filled for the linked objects, either synchronously in FindRowsInDataSet or by
 * queueing both fills on an AsyncLoader. Rows can also be served from the cache through the source
 * holder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
    public class AssociationTableLoader<T> : AbstractCollectionLoader<T> where T : IBusinessObject
    {
        public string StoredProcedure;
        /// <summary>
        /// Defaults to true, which makes both the sync and async paths refill the source table
        /// every time; set to false to fill it only while the holder is not yet filled.
        /// </summary>
        public bool loadanyway = true;

        public string TargetStoredProcedure;
        public string TargetTableName;

        private DataSetHolder targetDataSetHolder;

        /// <summary>
        /// Takes the target holder and the finder from the mapper, and sets the source holder,
        /// finder and cache directly instead of passing them to a base constructor.
        /// </summary>
        public AssociationTableLoader(DataSetHolder source, Mapper mapper, ICache cache)
        {
            this.sourceDataSetHolder = source;
            this.targetDataSetHolder = mapper.DataSetHolder;
            this.finder = mapper;
            this.Cache = cache;
        }

        public AssociationTableLoader(DataSetHolder source, DataSetHolder target, IFinder finder, ICache cache)
            : base(finder, source, cache)
        {
            this.targetDataSetHolder = target;
        }

        public DataTable TargetTable
        {
            get { return this.targetDataSetHolder.DataSet.Tables[TargetTableName]; }
        }

        private int? _parentVersionNo = null;
        public int? ParentVersionNo
        {
            get { return _parentVersionNo; }
            set { _parentVersionNo = value; }
        }

        protected override void SetUpAsyncLoader(AsyncLoader<T> asyncloader)
        {
            if (loadanyway || !sourceDataSetHolder.Filled)
            {
                asyncloader.AddLoad(tables.ToArray(), this.StoredProcedure, this.sourceDataSetHolder);
            }

            // The target is queued only when both target names are set and its holder is not yet
            // filled, so a shared target set is fetched once.
            if (TargetStoredProcedure != null && TargetTableName != null && !targetDataSetHolder.Filled)
            {
                asyncloader.AddLoad(new DataTable[] { this.TargetTable }, this.TargetStoredProcedure, this.targetDataSetHolder);
            }
        }

        protected override void RippleLoad(object parameters, bool isThreadSafe, bool loadFromDB)
        {
        }

        protected override DataRow[] FindRowsInCache(string cachekey, bool isThreadSafe, bool loadFromDB, object parameters)
        {
            DataRow[] rows = sourceDataSetHolder.FindRowsInCache(cachekey, this.Cache, Table);
            return rows;
        }

        protected override DataRow[] FindRowsInDataSet(bool isThreadSafe, bool loadFromDB, object parameters)
        {
            // With loadanyway false, the source is filled only when it is empty and the caller
            // allows database access.
            if (loadanyway || (!sourceDataSetHolder.Filled && loadFromDB))
                sourceDataSetHolder.FillFromReference(TableName, StoredProcedure, Reference, isThreadSafe);

            if (TargetStoredProcedure != null && TargetTableName != null && !targetDataSetHolder.Filled && loadFromDB)
                targetDataSetHolder.FillFromReference(TargetTableName, TargetStoredProcedure, Reference, isThreadSafe);            

            return sourceDataSetHolder.FindRowsInDataSet(Table, Filter, CollectionSort, Reference, Cache);
        }

        protected override List<Guid> DoLoad(DataRow[] rows, BusinessObjectList<T> list)
        {
            // Picks the id column on the other side of the sort column: sort at column 0 gives
            // index 1, sort at column 1 gives index 0; if CollectionSort is not a column, IndexOf
            // returns -1 and the index becomes 2.
            int index = 1 - Table.Columns.IndexOf(CollectionSort);                        
            return LoadList(list, rows, index);
        }

        protected List<Guid> LoadList(BusinessObjectList<T> list, DataRow[] rows, int index)
        {
            Log.DebugFormat("Loading Association Table collection for {0}", Reference);

            List<Guid> ret = new List<Guid>();
            foreach (DataRow r in rows)
            {
                // The cell at index must hold a Guid, or the cast throws.
                Guid oid = (Guid)r[index];

                IBusinessObject bo = finder.Find(oid);

                if (bo != null)
                {
                    // ForceLoad fully loads each found object, but only when the finder is a
                    // Mapper and the object is a BusinessObject.
                    if (list.ForceLoad && finder is Mapper && bo is BusinessObject)
                        ((Mapper)finder).LoadObject((BusinessObject)bo);

                    ret.Add(bo.Oid);
                    list.Add((T)bo, false);
                }
                else
                    Log.WarnFormat("Trying to enter null object in collection, reference = {0}, oid = {1}", Reference, oid);
            }
            Log.DebugFormat("Returing {0} objects", list.Count);
            return ret;
        }
    }
}
