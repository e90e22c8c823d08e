/*
 * Reads a collection from one source table, optionally filled by a stored procedure keyed on
 * Reference, and can first fill a table of a second, target mapper. The target fill needs
 * TargetMapper, TargetStoredProcedure and TargetTableName all set, the target holder not yet
 * Filled and the list allowing database loads; the async setup queues the same two fills, leaving
 * the database check to LoadAsync. The source holder then filters and sorts the rows, and each
 * row's oid is resolved through the mapper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
    public class CollectionLoader<T> : AbstractCollectionLoader<T> where T : IBusinessObject
    {
        public string StoredProcedure;
        public string TargetStoredProcedure;
        public string TargetTableName;
        public Mapper TargetMapper;

        /// <summary>
        /// The Mapper setter sets the finder and the holder; the sort defaults to the mapper's oid
        /// column.
        /// </summary>
        public CollectionLoader(Mapper aMapper, ICache cache)
        {
            Mapper = aMapper;
            CollectionSort = aMapper.C_OIDColumn;
            sourceDataSetHolder = aMapper.DataSetHolder;
            Cache = cache;
        }

        public DataTable TargetTable => TargetMapper.DataSetHolder.DataSet.Tables[TargetTableName];
        #region Overrided methods

        protected override void SetUpAsyncLoader(AsyncLoader<T> asyncloader)
        {
            if (TableName != null && StoredProcedure != null)
            {
                // Queues the DataTable objects held in tables, while the synchronous fill works
                // from the name list.
                asyncloader.AddLoad(tables.ToArray(), StoredProcedure, sourceDataSetHolder);
            }
            if (TargetMapper != null && TargetStoredProcedure != null && TargetTableName != null &&
                TargetMapper.DataSetHolder.Filled == false)
            {
                asyncloader.AddLoad(new[] { TargetTable }, TargetStoredProcedure, TargetMapper.DataSetHolder);
            }
        }

        protected override void RippleLoad(object parameters, bool isThreadSafe, bool loadFromDB)
        {
            if (TargetMapper != null && TargetStoredProcedure != null && TargetTableName != null &&
                TargetMapper.DataSetHolder.Filled == false && loadFromDB)
                TargetMapper.DataSetHolder.FillFromReference(TargetTableName, TargetStoredProcedure, Reference, isThreadSafe);
        }

        protected override DataRow[] FindRowsInCache(string cachekey, bool isThreadSafe, bool loadFromDB, object parameters)
        {
            DataTable table = sourceDataSetHolder.DataSet.Tables[TableName];
            DataRow[] rowsFromCache = sourceDataSetHolder.FindRowsInCache(cachekey, Cache, table);
            return rowsFromCache;
        }

        protected override DataRow[] FindRowsInDataSet(bool isThreadSafe, bool loadFromDB, object parameters)
        {
            // All table names are filled in one stored-procedure call, so a procedure can return
            // several result tables.
            string[] tables = GetTableNames();

            //Fill the datasholder/stored procedures
            if (StoredProcedure != null && loadFromDB)
                sourceDataSetHolder.FillFromReference(tables, StoredProcedure, Reference, isThreadSafe);

            // Row selection always uses the primary table, whatever other tables were filled.
            DataTable table = sourceDataSetHolder.DataSet.Tables[TableName];
            return sourceDataSetHolder.FindRowsInDataSet(table, Filter, CollectionSort, Reference, Cache);
        }

        protected override List<Guid> DoLoad(DataRow[] rows, BusinessObjectList<T> list)
        {
            Log.DebugFormat("Loading Collection for {0} from {1}", Reference, TableName);
            List<Guid> dependencies = new List<Guid>();           
            // Each row's object goes into list, and its oid into the returned dependencies. The
            // cast to T throws if the finder returns another type.
            foreach (DataRow row in rows)
            {
                IBusinessObject obj = Find(row, list.ForceLoad);
                dependencies.Add(obj.Oid);
                list.Add((T)obj, false);
            }
            Log.DebugFormat("Returing {0} objects",list.Count);
            return dependencies;
        }
        #endregion
    }
}
