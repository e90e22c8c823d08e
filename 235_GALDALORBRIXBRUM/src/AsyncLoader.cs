/*
 * Gathers several asynchronous DataSetHolder fills for one owner id and then builds the collection
 * from the filled data. Each AddLoad starts a fill at once with the oid given to the constructor
 * and keeps its handle. EndRead waits on every fill in the order added, then DoLoad clears the
 * list's LoadFromDB flag and runs the wrapped collection loader's synchronous Load over the list.
 * MultipleLoadAsyncResult exposes a wait handle that is signalled only after that load returns.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;
using System.Threading;
using System.Collections.Generic;

namespace GALDALOR.BRIX.BRUM
{
    public sealed class AsyncLoader<T> : IAsyncCallback, IAsyncLoader<T> where T : IBusinessObject
    {
        private List<IAsyncDatabaseLoader> asyncdbreader = new List<IAsyncDatabaseLoader>();
        private BusinessObjectList<T> list;
        private DataLoaded<T> callback;
        private AbstractCollectionLoader<T> loader;
        private Guid oid;
        
        /// <summary>
        /// One result object stands for all queued fills together, not for any single one.
        /// </summary>
        private MultipleLoadAsyncResult asyncresult = new MultipleLoadAsyncResult();

        public IAsyncResult AsyncResult
        {
            get { return this.asyncresult; }
        }

        public AsyncLoader(DataLoaded<T> callback, AbstractCollectionLoader<T> loader, Guid oid, BusinessObjectList<T> list)
        {
            this.callback = callback;
            this.list = list;
            this.loader = loader;
            this.oid = oid;
        }

        /// <summary>
        /// The four overloads differ only in whether tables are given as DataTable objects or names
        /// and whether an auxiliary DataSet is passed; each fill starts immediately, not at
        /// EndRead.
        /// </summary>
        public void AddLoad(DataTable[] tables, string storedprocedure, DataSetHolder dataSetHolder)
        {
            this.asyncdbreader.Add(dataSetHolder.BeginFillAsync(tables, storedprocedure, oid));
        }

        public void AddLoad(string[] tables, string storedprocedure, DataSetHolder dataSetHolder)
        {
            this.asyncdbreader.Add(dataSetHolder.BeginFillAsync(tables, storedprocedure, oid));
        }

        public void AddLoad(DataTable[] tables, string storedprocedure, DataSetHolder dataSetHolder, DataSet auxiliaryDataSet)
        {
            this.asyncdbreader.Add(dataSetHolder.BeginFillAsync(tables, storedprocedure, oid, auxiliaryDataSet));
        }

        public void AddLoad(string[] tables, string storedprocedure, DataSetHolder dataSetHolder, DataSet auxiliaryDataSet)
        {
            this.asyncdbreader.Add(dataSetHolder.BeginFillAsync(tables, storedprocedure, oid, auxiliaryDataSet));
        }

        private void DoLoad()
        {
            // IsCompleted turns true before Load runs, while the wait handle is signalled only
            // after it returns, so code waiting on the handle sees the list filled.
            this.asyncresult.IsCompleted = true;
            this.list.LoadFromDB = false;
            this.loader.Load(this.list);
            this.asyncresult.Set();
        }

        /// <summary>
        /// Synchronizes the asynchreads with the endreaders
        /// </summary>
        public BusinessObjectList<T> EndRead()
        {
            // Each EndRead blocks until its fill finishes, so this loop returns only when every
            // queued fill is done.
            foreach (IAsyncDatabaseLoader loader in asyncdbreader)
                loader.EndRead();

            DoLoad();
            return list;
        }

        #region IAsyncResult Members

        /// <summary>
        /// Only hands the list to the callback; it does not call EndRead, so the list holds
        /// whatever has been loaded when this runs.
        /// </summary>
        public void OnDataLoaded(IAsyncResult iar)
        {
            if (callback != null)
                callback(list, new EventArgs());
        }

        /// <summary>
        /// The wait handle is a ManualResetEvent created unsignalled; once Set runs it stays
        /// signalled, so every later wait returns at once.
        /// </summary>
        private class MultipleLoadAsyncResult : IAsyncResult
        {
            public object AsyncState
            {
                get { return null; }
            }

            public WaitHandle AsyncWaitHandle
            {
                get { return this.resetEvent; }
            }

            public bool CompletedSynchronously
            {
                get { return false; }
            }

            public bool IsCompleted
            {
                get { return isCompleted; }
                set { this.isCompleted = value; }
            }

            public void Set()
            {
                this.resetEvent.Set();
            }

            private ManualResetEvent resetEvent = new ManualResetEvent(false);
            private bool isCompleted = false;

        }

        #endregion
    }
}
