using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.ComponentModel;

namespace GALDALOR.BRIX.BRUM
{
	public class BusinessObjectComparer : IComparer {
		/// <summary>
		/// Property to used as the sort key
		/// </summary>
		private PropertyDescriptor property;

		/// <summary>
		/// The direction of the sort
		/// </summary>
		private ListSortDirection direction;
		public BusinessObjectComparer (PropertyDescriptor property, ListSortDirection direction) {
			this.property = property;
			this.direction = direction;
		}
		#region IComparer Members
		/// <summary>
		/// Both objects must expose the sort property, and its values must be comparable by
		/// Comparer; the result is negated for descending order.
		/// </summary>
		public int Compare(object x, object y) {
            object xValue = property.GetValue(x);
            object yValue = property.GetValue(y);
			// An invariant culture is used, so string ordering does not depend on the thread's
			// current culture.
			IComparer comparer = new Comparer(new System.Globalization.CultureInfo(""));
			
			return comparer.Compare(xValue, yValue) * (direction == ListSortDirection.Ascending ? 1 : -1);
		}

		#endregion
	}

    /// <summary>
    /// Collection consisting of BusinessObjects or BusinessObjectLists. 
    /// Operations on the collection depends on whether the collection is flat (without any subcollections) or deep (operations are performed deep into the subcollections).
    /// </summary>
    /// <typeparam name="T">The class of the items in the collection</typeparam>
    public class BusinessObjectCollection<T> : IEnumerable<T> where T : IBusinessObject {

        #region Private
		/// <summary>
		/// Status on the loading of the collection 
		/// </summary> 
        enum LoadStatus { Ghost = 1, Loading, Loaded };

		/// <summary>
		/// Loading status of this collection 
		/// </summary> 
        private LoadStatus status;

		/// <summary>
		/// The underlying collection to use
		/// </summary>
        private BusinessObjectList<T> data;

		/// <summary>
		/// List of parameterized data 
		/// </summary>
		private Dictionary<Object, BusinessObjectList<T>> parameterizedData;

		/// <summary>
		/// A function to call when asynchroneous data is loaded
		/// </summary>
		WaitCallback callback;
		#endregion

		#region Connectivity and persistence
		/// <summary>
		/// Function for loading the data of this collection
		/// </summary>
		/// <param name="list">A list for saving the retreived data in</param>
		/// <param name="parameters">The parameters to send to the database</param>
		public delegate void Loader(BusinessObjectList<T> list, Object parameters);
		/// <summary>
		/// Function for loading the data of this collection
		/// </summary>
		public Loader RunLoader;
		/// <summary>
		/// Function for loading the data of this collection, and all of it's subcollections
		/// </summary>
		public Loader RunDeepLoader;

		/// <summary>
		/// Function for loading the data of this collection
		/// </summary>
		/// <param name="list">A list for saving the retreived data in</param>
		/// <param name="callback">A function to callback when the data is loaded</param>
		public delegate IAsyncLoader<T> AsyncLoader(BusinessObjectList<T> list, DataLoaded<T> callback);

		/// <summary>
		/// Function for loading the data of this collection
		/// </summary>
		public AsyncLoader RunAsyncLoader;

		/// <summary>
		/// Function for loading the data of this collection, and all of it's subcollections, asynchroneously
		/// </summary>
		public AsyncLoader RunDeepAsyncLoader;

		/// <summary>
		/// A callback function to call when the data is loaded
		/// </summary>
		public DataLoaded<T> DataLoadedCallback;
		/// <summary>
		/// Is this collection connected to the database (should try and retreive data if some items are missing?)  
		/// </summary>
		bool connected = true;
		#endregion

		#region LifeCycle
        /// <summary>
        /// Constructs a collection based on the given data source
        /// </summary>
        /// <param name="theData">The underlying data source</param>
        public BusinessObjectCollection(BusinessObjectList<T> theData)
        {
            // Every collection built from a source starts as a ghost; the first access to Data
            // runs RunLoader, which must be set by then or the access throws.
            data = theData;
            status = LoadStatus.Ghost;
        }
        /// <summary>
        /// Constructs a ghost of the underlying list with the given reference
        /// </summary>
        /// <param name="reference">A reference to a <code>BusinessObject</code> that contains this <code>BusinessObjectCollection</code></param>
        public BusinessObjectCollection(BusinessObject reference)
        {
            data = new BusinessObjectList<T>(reference);
            status = LoadStatus.Ghost;
        }

        /// <summary>
        /// Creates a temporary, loaded, and self contained BusinessObjectCollection
        /// </summary>
        public BusinessObjectCollection()
        {
            // This lets you create a BOC that can be used in own form etc
            // without loading fake data for it. 
            data = new BusinessObjectList<T>();
            // A self-contained collection is marked loaded at once, so it never needs a loader.
            status = LoadStatus.Loaded;
        }
		#endregion

		#region Indexers
		/// <summary>
		/// The <code>BusinessObject</code> that has this <code>BusinessObjectList</code>. Can also use this reference to get connected to the database.
		/// </summary>
		public BusinessObject Reference {
			get { return data.Reference; }
		}

		/// <summary>
		/// The complete data in this collection. Loads the data first if necessary.
		/// </summary>
		public BusinessObjectList<T> Data { 
			get {Load(); return data; }
		}

		/// <summary>
		/// Gets a <code>BusinessObjectList</code> based on the given parameters. If the data is not yet loaded, this will cause a loading of the underlying data. This should not be used directly by a developer, this is mostly for internal use.
		/// </summary>
		public BusinessObjectList<T> GetParameterizedData(Object parameter) {
			// A null parameter, or one whose text is empty, means the unparameterized data.
			if (parameter == null)
				return this.Data;
			else if (parameter.ToString() == string.Empty)
				return this.Data;
			else {
				// Each distinct parameter is loaded once and cached for the life of this
				// collection, keyed by the parameter's own equality.
				if (parameterizedData == null) parameterizedData = new Dictionary<object, BusinessObjectList<T>>();
				Load(parameter);
				return parameterizedData[parameter];
			}
		}

		/// <summary>
		/// The complete data in this collection, including all subcollections. Loads the data first if necessary.
		/// </summary>
		public BusinessObjectList<T> DeepData {
			get {LoadDeep(); return data; }
		}

		/// <summary>
		/// Gets the item at index i
		/// </summary>
		/// <param name="index">The index of the item</param>
		/// <returns>The item at the given index</returns>
		public T this[int index] {
			get {return Data.Items[index]; }
		}

        /// <summary>
        /// Returns the object with the specified oid.
        /// </summary>
        /// <remarks>
        /// If the collection dosen't contain such an object, the method returns null.
        /// </remarks>
        /// <param name="oid">The oid of the object.</param>
        /// <returns>The object with the specified oid, or null.</returns>
        public T GetByOid(Guid oid)
        {
            // Returns null for reference types when the oid is missing; no exception is thrown.
            if (Data.ContainsKey(oid))
                return Data[oid];
            else
                return default(T);
        }
		/// <summary>
		/// The number of items in this collection
		/// </summary>
		public int Count {
			get {return Data.Count; }
		}

        /// <summary>
        /// Returns a list of the collections items
        /// </summary>
        /// <returns></returns>
        public ItemList<IBusinessObject> List {
            get { return Data.List; }
        }
        /// <summary>
        /// Gets a list of the items in the collection
        /// </summary>
        /// <returns></returns>
        public List<IBusinessObject> GetList(string sort)
        {
            return Data.GetList(sort);
        }
		#endregion

		#region BusinessObjectCollection flags
		/// <summary>
		/// Shows that this collection shouldn't retreive missing items from the database. This is used internally in the actual process of loading data, so nobody should ever need to call this manually.
		/// </summary>
		public void DontLoadFromDB() {
			data.LoadFromDB = false;
		}

		/// <summary>
		/// Marks the underlying data as thread safe.
		/// </summary>
        public void MakeThreadSafe()
        {
            data.IsThreadSafe = true;
        }

		/// <summary>
		/// Shows that this collection will retreive missing items from the database.
		/// </summary>
		public bool LoadFromDB {
			get { return data.LoadFromDB; }
		}

		/// <summary>
		/// Shows that this collection has set the ThreadSafe property to true.
		/// </summary>
		public bool IsThreadSafe {
			get { return data.IsThreadSafe; }
		}
		#endregion

		#region CRUD
		/// <summary>
		/// Sets the underlying data to Deleted
		/// </summary>
		public void Delete() {
			data.Delete();
		}

		/// <summary>
		/// Mark this collection as being in the process of loading data
		/// </summary>
		public void MarkLoading() {
			status = LoadStatus.Loading;
		}
		/// <summary>
		/// Mark this collection as loaded
		/// </summary>
		public void MarkLoaded() {
			status = LoadStatus.Loaded;
		}

		/// <summary>
		/// Add the given items to the underlying data source
		/// </summary>
		public void Add(IEnumerable<T> list) {
			Data.Add(list);
		}

		/// <summary>
		/// Adds the underlying data to this collection. Marks this collection as dirty if it was previously loaded.
		/// </summary>
		/// <param name="obj">The <code>BusinessObject</code> to be added</param>
		public void Add(T obj) {
			// An add marks the data dirty only once the collection is loaded, so entries filled in
			// while loading are not treated as changes.
			Add(obj, status == LoadStatus.Loaded);
		}

		/// <summary>
		/// Internal use. Adds the object if it is not already in the collection.
		/// </summary>
		internal void Add(T obj, bool markDirty) {
			// Contains goes through Data, which can start a load first; duplicates by oid are
			// ignored.
			if (!Contains(obj))
				Data.Add(obj, markDirty);
		}

		/// <summary>
		/// Marks the underlying data as Deleted
		/// </summary>
		/// <param name="obj">The <code>BusinessObject</code> to be removed</param>
		public void Remove(T obj) {
			if (Contains(obj))
				Data.Remove(obj);
		}
		#endregion

		#region Lazy loading
		private void Load(Object parameters) {
			// RunLoader is checked only when the parameter is not yet cached, so cached entries
			// remain available after Disconnect.
			if (!this.parameterizedData.ContainsKey(parameters)) {
				BusinessObjectList<T> list = new BusinessObjectList<T>(Reference);
				if (RunLoader == null)
					throw new NotSupportedException("Loader not set up for this collection");
                RunLoader(list, parameters);
                this.parameterizedData.Add(parameters, list);
			}
		}

		private void Load() {
			if (IsGhost) {
				if (RunLoader == null)
					throw new NotSupportedException("Loader not set up for this collection");
				// The status is Loading while the loader runs, so BeginGetData refuses to start a
				// second load at the same time. If the loader throws, the status stays Loading.
				MarkLoading();
				// The loader is passed Data, which is this same loader path again; while loading,
				// IsGhost is false, so the nested call does not recurse.
				RunLoader(Data, null);
				MarkLoaded();
			}
		}

		private void LoadDeep() {
			if (IsGhost) {
				if (RunDeepLoader == null)
					throw new NullReferenceException("Deep loader not configured for this collection");
				MarkLoading();
				RunDeepLoader(Data, null);
				MarkLoaded();
			}
		}
		#endregion

		#region Status
		/// <summary>
		/// True if the collection hasn't loaded it's data from the database
		/// </summary>
		public bool IsGhost { get { return status == LoadStatus.Ghost; } }
		/// <summary>
		/// True if we have asked the database for data, but it hasn't returned yet
		/// </summary>
		public bool IsLoading { get { return status == LoadStatus.Loading; } }
		/// <summary>
		/// True if this collection has loaded it's data from the database
		/// </summary>
		public bool IsLoaded { get { return status == LoadStatus.Loaded; } }
		/// <summary>
		/// True if the collection is connected to the database and should retreive missing items automatically
		/// </summary>
		public bool IsConnected { get { return connected; } }

		/// <summary>
		/// Checks if the collection contains the given object
		/// </summary>
		/// <param name="obj">The object to check for</param>
		/// <returns>True if the collection contains the object</returns>
		public bool Contains(IBusinessObject obj) {
			// Membership is by oid, not by reference, so a different instance with the same oid
			// counts as contained.
			return Data.ContainsKey(obj.Oid);
		}
		#endregion

		#region Asynchroneous loading
		/// <summary>
		/// Retreives the collection asynchroneously
		/// </summary>
		/// <param name="callback">Which function to call when the data is retrieved</param>
		/// <returns></returns>
		public IAsyncLoader<T> BeginGetData(DataLoaded<T> callback) {
			if (IsGhost) {
				if (RunAsyncLoader == null)
					throw new NullReferenceException("Async loader not configured for this collection");
				// The status stays Loading until EndGetData is called; until then, synchronous
				// access to Data skips loading and reads whatever has arrived.
				MarkLoading();
				return RunAsyncLoader(Data, callback);
			} else {
				// On a loaded collection the callback still runs, but only when EndRead is called
				// on the returned AlreadyLoaded.
				if (IsLoading)
					throw new NotSupportedException("Collection already loading");
				else
					return new AlreadyLoaded<T>(Data, callback);
			}
		}

		/// <summary>
		/// Retreives the collection asynchroneously
		/// </summary>
		/// <param name="callback">Which function to call when the data is retrieved</param>
		/// <returns></returns>
		public IAsyncLoader<T> BeginGetData(WaitCallback callback) {
			// Only one WaitCallback is kept at a time; a second call before completion replaces
			// the first.
			this.callback = callback;
			
			return BeginGetData(new DataLoaded<T>(DoneLoading));
		}

		/// <summary>
		/// Retreives the collection asynchroneously
		/// </summary>
		/// <returns></returns>
		public IAsyncLoader<T> BeginGetData() {
			callback = null;
			return BeginGetData(new DataLoaded<T>(DoneLoading));
		}

		/// <summary>
		/// Internal use. Sends the data to the callback invocation list.
		/// </summary>
		/// <param name="list"></param>
		/// <param name="e"></param>
		private void DoneLoading(BusinessObjectList<T> list, EventArgs e) {
			if (callback != null) {
				// The callback is cleared after it runs, so it fires at most once per
				// BeginGetData.
				callback(list);
				callback = null;
			}
		}

		/// <summary>
		/// Actually loads the data retreived by calling BeginGetData
		/// </summary>
		/// <param name="loader">The IAsyncLoader returned from the call to BeginGetData</param>
		/// <returns></returns>
		public BusinessObjectCollection<T> EndGetData(IAsyncLoader<T> loader) {
			loader.EndRead();
			// The collection is marked loaded only here, so EndGetData must be called even when a
			// callback was used.
			MarkLoaded();
			return this;
		}

		/// <summary>
		/// Retreives the collection asynchroneously, including all subcollections
		/// </summary>
		/// <param name="callback">Which function to call when the data is retrieved</param>
		/// <returns></returns>
		public IAsyncLoader<T> BeginGetDeepData(DataLoaded<T> callback) {
			if (IsGhost) {
				if (RunDeepAsyncLoader == null)
					throw new NullReferenceException("Async deep loader not configured for this collection");
				MarkLoading();
				return RunDeepAsyncLoader(Data, callback);
			} else {
				if (IsLoading)
					throw new NotSupportedException("Collection already loading");
				else
					return new AlreadyLoaded<T>(Data, callback);
			}
		}

		/// <summary>
		/// Actually loads the data retreived by calling BeginGetDeepData
		/// </summary>
		/// <param name="loader">The IAsyncLoader returned from the call to BeginGetDeepData</param>
		/// <returns></returns>
		public BusinessObjectCollection<T> EndGetDeepData(IAsyncLoader<T> loader) {
			loader.EndRead();
			MarkLoaded();
			return this;
		}
		#endregion

		/// <summary>
		/// Returns all objects in the list which satisfies the condition
		/// </summary>
		/// <param name="condition">The condition to be satisfied</param>
		/// <returns>An enumeration of the objects that satisfies the condition</returns>
		public IEnumerable<T> Filter(Predicate<T> condition) {
			return Data.Filter(condition);
		}

		/// <summary>
		/// Forcebly reload the underlying data
		/// </summary>
		public void Refresh() {
			// ForceLoad is set so the loader fetches again even though the data is already loaded.
			// RunLoader must still be set; after Disconnect this throws.
			Data.ForceLoad = true;
			MarkLoading();
			RunLoader(Data, null);
			MarkLoaded();
		}

		#region Datapersistence
		/// <summary>
		/// Connects the data in this collection to the unit of work, ensuring only one occurence of any business object is stored in the application at any given time
		/// </summary>
		/// <param name="u">The unit of work to perform master-lookup in</param>
		public void Connect(IUnitOfWork u) {
			// This only acts on a collection that was disconnected; the loaders cleared by
			// Disconnect are not restored.
			if (connected) return;
			connected = true;
			// A collection that is not loaded only has its flag reset; its items are reconciled
			// the next time Connect runs after a load.
			if (!IsLoaded) return;

			for (int i = 0; i < Count; ++i) {
				T TThis = this[i];
				// An object the unit of work already holds replaces the local copy in both the map
				// and the ordered list, so only one instance per oid remains.
				if (u.LoadedMap.ContainsKey(TThis.Oid)) {
					T TOther = (T)u.LoadedMap[TThis.Oid];
					Data[TThis.Oid] = TOther;
					Data.Items[i] = TOther;
				} else
					this[i].Connect(u);
			}
		}

		/// <summary>
		/// Disconnects the collection from the database. Disables all attempts at loading data, such as by removing the pointers to functions performing such loading.
		/// </summary>
		public void Disconnect() {
			if (!connected) return;
			connected = false;

			// With the loaders cleared, any later load attempt on a ghost throws instead of
			// querying the database.
			RunLoader = null;
			RunDeepLoader = null;
			RunAsyncLoader = null;
			RunDeepAsyncLoader = null;
			if (IsLoaded) { 
	            foreach(T current in this)
		            current.Disconnect();
			}
		}
		#endregion

		#region Enumerator
		/// <summary>
		/// Use this to retreive an Enumeration of a BusinessObjectCollection
		/// </summary>
		/// <returns></returns>
		public IEnumerator<T> GetEnumerator() {
            // Each step re-reads Data, so the collection loads on first use and items added during
            // enumeration are also visited.
            return new BusinessObjectCollectionEnumerator(this);
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new BusinessObjectCollectionEnumerator(this);
        }

		/// <summary>
		/// Nested class for Enumerating this collection
		/// </summary>
        public class BusinessObjectCollectionEnumerator : IEnumerator<T>
        {
            private BusinessObjectCollection<T> businessObjectCollection;

			/// <summary>
			/// Which item the enumerator is currently on
			/// </summary>
            private int index = -1;

			/// <summary>
			/// Creates an enumeration of the given collection
			/// </summary>
			public BusinessObjectCollectionEnumerator(BusinessObjectCollection<T> businessObjectCollection) {
                this.businessObjectCollection = businessObjectCollection;
            }

			/// <summary>
			/// Returns the item at the current position of the enumerator
			/// </summary>
            public T Current {
                get { return businessObjectCollection.Data.Items[index]; }
            }

			/// <summary>
			/// Does nothing
			/// </summary>
			public void Dispose() {
            }

			/// <summary>
			/// Returns the item at the current position of the enumerator
			/// </summary>
			object IEnumerator.Current {
                get { return businessObjectCollection.Data.Items[index]; }
            }

			/// <summary>
			/// Moves the enumerator one step forward
			/// </summary>
            public bool MoveNext() {
                // Count is read on every call, so the bound follows changes made during
                // enumeration.
                return ++index < businessObjectCollection.Data.Count;
            }

			/// <summary>
			/// Resets the enumerator to the first position
			/// </summary>
            public void Reset() {
                index = -1;
            }

        }
		#endregion


	}
}
