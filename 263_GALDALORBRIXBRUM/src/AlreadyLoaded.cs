using System;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Implementation of a pseudo-AsyncResult, for completions of methods used where another method usually should be used.
	/// </summary>
        /// <typeparam name="T">The class of the items in the collection</typeparam>
        public class AlreadyLoaded<T> : IAsyncLoader<T> where T : IBusinessObject
        {
            /// <summary>
            /// A class implementing the IAsyncResult interface, as if the operation is already completed.
            /// </summary>
	        public class CompletedAsyncResult : IAsyncResult
            {
                /// <summary>
                /// This always returns null.
                /// </summary>
		        public object AsyncState
		        {
			        get { return null; }
		        }
                /// <summary>
                /// Used to wait synchrounously for IsCompleted to return true.
                /// </summary>
		        public System.Threading.WaitHandle AsyncWaitHandle
		        {
			        get
			        {
				        // A new signalled event is created on each access, so a wait on it returns
				        // at once.
				        return new System.Threading.ManualResetEvent(true);
			        }
		        }
                /// <summary>
                /// This always returns true, since the operation is already done. 
                /// </summary>
                public bool CompletedSynchronously
                {
                    get { return true; }
                }
                /// <summary>
                /// This always returns true.
                /// </summary>
                public bool IsCompleted
                {
                    get { return true; }
                }
	        }
	        #region IAsyncResult Members
            /// <summary>
            /// Returns an IAsyncResult that is already completed.
            /// </summary>
	        public IAsyncResult AsyncResult
	        {
		        // Each access returns a new result, and it is already complete.
		        get { return new CompletedAsyncResult(); }
	        }
	        #endregion
	        #region Variables
	        DataLoaded<T> callback;
	        BusinessObjectList<T> list;
	        #endregion
	        #region LifeCycle
            /// <summary>
            /// Creates an instance of this object pre-prepared with the given parameters.
            /// </summary>
            /// <param name="list">A list of business objects that already has been loaded</param>
            /// <param name="callback">A callback delegate</param>
	        public AlreadyLoaded(BusinessObjectList<T> list, DataLoaded<T> callback)
		        {
			        this.list = list;
			        this.callback = callback;
		        }
	        #endregion

	        #region Methods
            /// <summary>
            /// Runs the callback delegate and returns the list.
            /// </summary>
            public BusinessObjectList<T> EndRead()
		        {
			        // The callback runs on the thread that calls EndRead, at the time of that
			        // call.
			        if (callback != null)
				         callback(list, new EventArgs());
			        return list;
		        }
	        #endregion



	}
}
