/*
 * Fills a business-object collection by running a stored procedure with a reference Guid and
 * handing the resulting data reader to the subclass's DoLoad. Load does this synchronously on its
 * own connection. LoadAsync starts the reader through a DataReaderAsyncLoader; when it completes,
 * OnDataLoaded calls EndRead, which finishes the reader, fills the list stored by LoadAsync and
 * passes it to the stored callback. Attach and AttachDeep hand Load and LoadAsync to a collection
 * as delegates, so the collection decides when either runs. GetGuid reads identifier columns that
 * may come back either as a Guid or as raw bytes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.BRUM.DA;
using log4net;

namespace GALDALOR.BRIX.BRUM
{
    public abstract class AbstractDataReaderCollectionLoader<T> : IAsyncLoader<T>, IAsyncCallback where T : IBusinessObject
    {
        private string connectionstring;
        private DataReaderMapper mapper;
        private Guid reference;
        private ICache cache;
        private ILog log;
        private string storedprocedure;
        /// <summary>
        /// These four fields carry one pending asynchronous load from LoadAsync to EndRead; a
        /// second LoadAsync on the same instance overwrites them.
        /// </summary>
        private BusinessObjectList<T> list;
        private DataLoaded<T> callback;
        private DataReaderAsyncLoader<T> asyncloader;
        private IAsyncResult iar;
        
        protected abstract List<Guid> DoLoad(IDataReader reader, BusinessObjectList<T> list);
        protected abstract void SetUpAsyncLoader(AsyncLoader<T> asyncloader);

        protected AbstractDataReaderCollectionLoader()
        {
            // Logging is keyed by the concrete subclass type, so each loader logs under its own
            // name.
            log = LogManager.GetLogger(GetType());
        }

        public AbstractDataReaderCollectionLoader(DataReaderMapper mapper, ICache cache, string storedprocedure, Guid reference)
            : this()
        {
            this.mapper = mapper;
            this.cache = cache;
            this.storedprocedure = storedprocedure;
            this.reference = reference;
            this.connectionstring = this.mapper.MapperRegistry.ConnectionString;
        }

        protected DataReaderMapper Mapper
        {
            get { return mapper; }   
        }

        protected ILog Log
        {
            get { return log; }
        }

        protected Guid Reference
        {
            get { return reference; }
        }

        protected ICache Cache
        {
            get { return cache; }
        }

        /// <summary>
        /// Opens a connection and a reader for the stored procedure with Reference as its argument,
        /// lets DoLoad fill the list, then disposes both through the using blocks.
        /// </summary>
        public void Load(BusinessObjectList<T> list, object parameters)
        {
            String cachekey = storedprocedure + Reference.ToString();

            IDataAccess da = DataAccessPlugin.Plugin(this.connectionstring);
            using (IDbConnection connection = da.GetConnection())
            {
                using (IDataReader reader = da.GetReader(connection, storedprocedure, reference))
                {
                    List<Guid> linktables = DoLoad(reader, list);
                    reader.Close();

                    linktables.Add(Reference);
                }

                connection.Close();
            }
        }

        public IAsyncLoader<T> LoadAsync(BusinessObjectList<T> list, DataLoaded<T> callback)
        {
            this.list = list;
            this.callback = callback;
            this.asyncloader = new DataReaderAsyncLoader<T>(this.mapper.MapperRegistry.ConnectionString);
            // OnDataLoaded is registered as the completion callback, so the list is filled on
            // whatever thread completes the reader.
            this.iar = this.asyncloader.BeginLoad(this.storedprocedure, this.reference, new AsyncCallback(this.OnDataLoaded));
            return this;
        }

        /// <summary>
        /// Wires the normal loader slots; AttachDeep wires the deep slots to the same two methods,
        /// so both load paths run the same stored procedure.
        /// </summary>
        public void Attach(BusinessObjectCollection<T> list)
        {
            list.RunLoader = new BusinessObjectCollection<T>.Loader(Load);
            list.RunAsyncLoader = new BusinessObjectCollection<T>.AsyncLoader(LoadAsync);
        }

        public void AttachDeep(BusinessObjectCollection<T> list)
        {
            list.RunDeepLoader = new BusinessObjectCollection<T>.Loader(Load);
            list.RunDeepAsyncLoader = new BusinessObjectCollection<T>.AsyncLoader(LoadAsync);
        }

        public IAsyncResult AsyncResult
        {
            get { return this.iar; }
        }

        /// <summary>
        /// Must follow LoadAsync, because it reads asyncloader, iar and list set there; DoLoad's
        /// returned Guid list is discarded and the stored list is returned.
        /// </summary>
        public BusinessObjectList<T> EndRead()
        {
            using (IDataReader reader = this.asyncloader.EndLoad(this.iar))
            {
                DoLoad(reader, this.list);
            }
            return this.list;
        }

        public void OnDataLoaded(IAsyncResult iar)
        {
            // Stores the completed result first, because EndRead passes this.iar to EndLoad.
            this.iar = iar;
            if (callback != null)
                callback(EndRead(), new EventArgs());
        }

        /// <summary>
        /// The value is used as-is when it is already a Guid; otherwise it is cast to a byte array,
        /// and the Guid constructor throws unless that array has exactly 16 bytes.
        /// </summary>
        public Guid GetGuid(IDataReader reader, string columnName)
        {
            Guid guid;
            object value = reader[columnName];
            if (value is Guid)
                guid = (Guid)value;
            else
                guid = new Guid((Byte[])value);
            return guid;
        }

        public Guid GetGuid(IDataReader reader, int column)
        {
            Guid guid;
            object value = reader[column];
            if (value is Guid)
                guid = (Guid)value;
            else
                guid = new Guid((Byte[])value);
            return guid;
        }
    }
}
