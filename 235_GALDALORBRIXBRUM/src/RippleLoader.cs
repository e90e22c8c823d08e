/*
 * Loads a collection and then walks down its object graph by reflection. InsideLoader fills the
 * list; for each item, the property named by FirstRippleLoad is read as a collection of V and
 * either loaded by FirstRippleLoader or marked not to load from the database, and the same is done
 * one level deeper with SecondRippleLoad and SecondRippleLoader. FindRowsInDataSet only fills the
 * source and first DataSetHolders and returns no rows, so the work of building objects happens in
 * DoLoad.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
    /// <summary>
    /// Remember to register tables in the correct order in the dataSetHolder (can't load B without loading A when B has a FK to A)
    /// 
    /// HUSK: Hvis man indlæser en ting fra databasen og denne ting automatisk indlæserting n, og denne returnerer et resultset 
    /// hvor den callende stadig er i et resultsett, mrk denne throwe et 'pending fejl', meget mrk.
    /// 
    /// </summary>    
    public class RippleLoader<T, V, W> : AbstractCollectionLoader<T> where T : IBusinessObject
        where V : IBusinessObject
        where W : IBusinessObject
    {
        public string StoredProcedure;
        public string FirstRippleLoad = string.Empty;
        /// <summary>
        /// An empty string turns off the second level, because DoLoad then leaves secondpi null.
        /// </summary>
        public string SecondRippleLoad = string.Empty;
        public AbstractCollectionLoader<T> InsideLoader;

        public DataSetHolder FirstDataSetHolder;
        public string FirstStoredProcedure;
        /// <summary>
        /// Table names filled into FirstDataSetHolder with FirstStoredProcedure, in the order they
        /// were added.
        /// </summary>
        private List<string> firstTables = new List<string>();

        public AbstractCollectionLoader<V> FirstRippleLoader;
        public AbstractCollectionLoader<W> SecondRippleLoader;

        public RippleLoader(ICache cache)
        {
            this.Cache = cache;
        }

        public void AddFirstTable(string firstTable)
        {
            firstTables.Add(firstTable);
        }
                
        protected override void RippleLoad(object parameters, bool isThreadSafe, bool loadFromDB)
        {            
        }

        protected override DataRow[] FindRowsInCache(string cachekey, bool threadsafe, bool loadFromDB, object parameters)
        {
            //Null will yield no caching
            return null;
        }

        protected override DataRow[] FindRowsInDataSet(bool isThreadSafe, bool loadFromDB, object parameters)
        {
            string[] tablenames = GetTableNames();            
            
            //Load tables
            if (tables.Count > 0 && StoredProcedure != null && loadFromDB)
                sourceDataSetHolder.FillFromReference(tablenames, StoredProcedure, Reference, isThreadSafe);

            if (firstTables.Count > 0 && FirstStoredProcedure != null && loadFromDB)
                FirstDataSetHolder.FillFromReference(firstTables.ToArray(), FirstStoredProcedure, Reference, isThreadSafe);

            // The empty array is returned because DoLoad ignores its rows and builds everything
            // from InsideLoader and the ripple loaders.
            return new DataRow[0];
        }

        protected override void SetUpAsyncLoader(AsyncLoader<T> asyncloader)
        {
            // Only the source tables are queued here; firstTables are filled on the synchronous
            // path only.
            asyncloader.AddLoad(tables.ToArray(), StoredProcedure, sourceDataSetHolder);
        }

        protected override List<Guid> DoLoad(DataRow[] rows, BusinessObjectList<T> list)
        {
            Log.DebugFormat("Ripple loading collection for {0} from {1}", Reference, TableName);            
            List<Guid> ret = new List<Guid>();

            // InsideLoader must be set, since every later step walks the objects it puts into
            // list.
            InsideLoader.Load(list);

            PropertyInfo oidpi = typeof(IBusinessObject).GetProperty("Oid");            
            // GetProperty returns null for an unknown name, and mainpi is used without a check, so
            // FirstRippleLoad must name a property of T.
            PropertyInfo mainpi = typeof(T).GetProperty(FirstRippleLoad);
            PropertyInfo secondpi = SecondRippleLoad != string.Empty ? typeof(V).GetProperty(SecondRippleLoad) : null;

            foreach (T bo in list.Values)
            {
                ret.Add(bo.Oid);
                object first = mainpi.GetValue(bo, null);

                // Without a ripple loader, DontLoadFromDB stops the child collection from fetching
                // itself later.
                if (FirstRippleLoader != null)
                    FirstRippleLoader.Load((first as BusinessObjectCollection<V>).Data);
                else if (first is BusinessObjectCollection<V>)
                    ((BusinessObjectCollection<V>)first).DontLoadFromDB();

                if (secondpi != null)
                {
                    foreach (V item in (first as BusinessObjectCollection<V>).Data.Values)
                    {
                        object second = secondpi.GetValue(item, null);

                        if (SecondRippleLoader != null)
                        {
                            // Each second-level load is pointed at the current V item's Oid before
                            // it runs, so the same loader serves every item in turn.
                            SecondRippleLoader.Reference = (Guid)oidpi.GetValue(item, null);
                            SecondRippleLoader.Load((second as BusinessObjectCollection<W>).Data);
                        }
                        else if (second is BusinessObjectCollection<W>)
                            ((BusinessObjectCollection<W>)second).DontLoadFromDB();
                    }
                }
            }
            return ret;
         }
    }
}
