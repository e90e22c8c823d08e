/*
 * Loads a business-object collection from the rows of a DataSet table. Load runs three steps that
 * subclasses supply, in a fixed order: RippleLoad may fill a related table, FindRowsInDataSet
 * fills and selects the source rows, and DoLoad turns each row into an object through the finder.
 * Attach and AttachDeep hand Load and LoadAsync to a collection as delegates, so nothing is read
 * until the collection runs them. The TableName and Table setters keep the first entries of
 * tablenames and tables in step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using log4net;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
    /// <summary>
    /// This class holds the shared settings (table, Reference, Filter, sort, finder, cache) and the
    /// call order, and subclasses supply the fill and object-building steps.
    /// </summary>
    public abstract class AbstractCollectionLoader<T> where T: IBusinessObject
    {
        /// <summary>
        /// Load calls this first, before any source rows are read, so a table it fills is already
        /// present when DoLoad builds objects.
        /// </summary>
        protected abstract void RippleLoad(object parameters, bool isThreadSafe, bool loadFromDB);
        protected abstract DataRow[] FindRowsInCache(string cachekey, bool threadsafe, bool loadFromDB, object parameters);
        protected abstract DataRow[] FindRowsInDataSet(bool threadsafe, bool loadFromDB, object parameters);
        /// <summary>
        /// Adds one object per row to list and returns the oids of the objects it added.
        /// </summary>
        protected abstract List<Guid> DoLoad(DataRow[] rows, BusinessObjectList<T> list);
        /// <summary>
        /// LoadAsync calls this only when the list's LoadFromDB is set, so that the database fills
        /// are queued on the async loader.
        /// </summary>
        protected abstract void SetUpAsyncLoader(AsyncLoader<T> asyncloader);

        /// <summary>
        /// Find resolves row oids through this finder; when it is a Mapper, it also names the oid
        /// column.
        /// </summary>
        protected IFinder finder;
        /// <summary>
        /// Index 0 of each list is the primary table used by TableName and Table; the AddTable
        /// overloads append to one list only, so the two lists can differ in length.
        /// </summary>
        protected List<DataTable> tables = new List<DataTable>();
        protected List<string> tablenames = new List<string>();
        /// <summary>
        /// The oid that subclasses pass as the key to their fills and to row selection.
        /// </summary>
        protected Guid reference;

        protected DataSet auxiliaryDataSet;
        protected DataSetHolder sourceDataSetHolder;
        /// <summary>
        /// An optional DataTable filter expression used when rows are selected. CollectionSort is
        /// the sort expression, which CollectionLoader defaults to the mapper's oid column.
        /// </summary>
        public string Filter;
        public string CollectionSort;
        private ICache cache;

        /// <summary>
        /// Static, so there is one logger per closed generic type T, named after the runtime type
        /// of the first instance that reads Log.
        /// </summary>
        protected static log4net.ILog log;

        public AbstractCollectionLoader()
        {
        }

        public AbstractCollectionLoader(Mapper mapper, ICache cache)
            : this()
        {
            finder = mapper;
            sourceDataSetHolder = mapper.DataSetHolder;
            this.cache = cache;
        }

        public AbstractCollectionLoader(IFinder finder, DataSetHolder sourceDataSetHolder, ICache cache)
            : this( )
        {
            this.finder = finder;
            this.sourceDataSetHolder = sourceDataSetHolder;
            this.cache = cache;
        }

        public string TableName
        {
            get
            {
                return tablenames.Count > 0 ? tablenames[0] : string.Empty;
            }
            set
            {
                // Replaces or creates the name at index 0, then resolves the table from the source
                // DataSet, so sourceDataSetHolder must already be set.
                if (tablenames.Count > 0)
                    tablenames[0] = value;
                else
                    tablenames.Add(value);

                DataTable table = sourceDataSetHolder.DataSet.Tables[value];
                // An unknown name leaves only the name stored; Table then looks it up again on
                // each read.
                if (table == null)
                    return;

                if (tables.Count > 0)
                    tables[0] = table;
                else
                    AddTable(table);
            }
        }

        public DataTable Table
        {
            get
            {
                // A stored DataTable wins; otherwise the table is found by name, and if there is
                // no name the result is null.
                if (tables.Count > 0)
                    return tables[0];
                if (tablenames.Count > 0)
                    return sourceDataSetHolder.DataSet.Tables[tablenames[0]];
                return null;
            }
            set
            {
                // value must not be null, because its TableName is read before anything else.
                if (tablenames.Count > 0)
                    tablenames[0] = value.TableName;
                else
                    tablenames.Add(value.TableName);

                if (tables.Count > 0)
                    tables[0] = value;
                else
                    AddTable(value);
            }
        }

        public void AddTable(string table)
        {
            tablenames.Add(table);
        } 

        public void AddTable(DataTable table)
        {
            if (table != null)
                tables.Add(table);
        }

        public IFinder Finder
        {
            get { return finder; }
            set { finder = value; }
        }

        //This is just a shortcut, since most of the time the collection loading is
        //happening with something implementing the mapper interface
        public Mapper Mapper
        {
            get { return finder as Mapper; }
            // Also switches sourceDataSetHolder to the mapper's holder, so rows come from the same
            // DataSet the mapper uses.
            set
            {
                finder = value;
                sourceDataSetHolder = value.DataSetHolder;
            }
        }

        public log4net.ILog Log
        {
            get
            {
                if (log == null)
                    log = LogManager.GetLogger(GetType());
                return log;
            }
        }

        public Guid Reference
        {
            get { return reference; }
            set { reference = value; }
        }

        protected ICache Cache
        {
            get { return cache; }
            set { cache = value; }
        }

        public void Load(BusinessObjectList<T> list)
        {
            Load(list, null);
        }

        /// <summary>
        /// The order matters: the related-table fill, then the source rows, then the objects built
        /// from them.
        /// </summary>
        public void Load(BusinessObjectList<T> list, object parameters)
        {
            string cachekey = string.Format("{0}{1}{2}{3}", TableName, Filter, CollectionSort, Reference);
            RippleLoad(parameters, list.IsThreadSafe, list.LoadFromDB);
            DataRow[] rows = FindRowsInDataSet(list.IsThreadSafe, list.LoadFromDB, parameters);            
            List<Guid> dependencies = DoLoad(rows, list);
            dependencies.Add(Reference);            
        }

        protected DataRow[] FindRowsInCache(string cachekey, bool threadsafe, object parameters)
        {
            return FindRowsInCache(cachekey, threadsafe, true, parameters);
        }

        protected void CacheResult(string cachekey, List<Guid> dependencies, DataRow[] rows, DataTable table)
        {
            sourceDataSetHolder.CacheResult(cachekey, dependencies, rows, Cache, Table);
        }
        
        /// <summary>
        /// The loader is registered with the mapper registry whether or not fills were queued.
        /// Mapper must be set here, because its MapperRegistry is read.
        /// </summary>
        public IAsyncLoader<T> LoadAsync(BusinessObjectList<T> list, DataLoaded<T> callback)
        {
            AsyncLoader<T> loader = new AsyncLoader<T>(callback, this, Reference, list);

            if (list.LoadFromDB)
            {
                SetUpAsyncLoader(loader);                
            }            

            Mapper.MapperRegistry.RegisterAsyncCallback(loader);
            
            return loader;
        }

        /// <summary>
        /// Only stores delegates; the collection decides when to run them. AttachDeep stores the
        /// same methods in the collection's separate deep-load slots.
        /// </summary>
        public void Attach(BusinessObjectCollection<T> list)
        {
            list.RunLoader = Load;
            list.RunAsyncLoader = LoadAsync;            
        }

        public void AttachDeep(BusinessObjectCollection<T> list)
        {
            list.RunDeepLoader = Load;
            list.RunDeepAsyncLoader = LoadAsync;
        }

        protected string[] GetTableNames()
        {
            return tablenames.ToArray();
        }

        /// <summary>
        /// The row must hold a Guid in the oid column, or the cast throws.
        /// </summary>
        protected IBusinessObject Find(DataRow row, bool forceLoad)
        {
            //Check to see if this loader has a specific identification column, otherwise
            //use the default Identification oid column
            string idcolum = "C_OID";
            if (finder is Mapper)
                idcolum = (finder as Mapper).C_OIDColumn;
            Guid oid = (Guid)row[idcolum];

            //Find the object in question
            IBusinessObject obj = finder.Find(oid);

            // With forceLoad, the object's data is loaded through the mapper as well, but only
            // when both the finder and the object have the expected concrete types.
            if (forceLoad && finder is Mapper && obj is BusinessObject)
                (finder as Mapper).LoadObject(obj as BusinessObject);

            return obj;
        }
    }
}
