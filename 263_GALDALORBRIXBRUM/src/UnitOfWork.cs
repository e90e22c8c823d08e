/*
 * Tracks business objects in pending new, dirty and removed maps, kept separately for ordinary and
 * external objects, and writes them out through a mapper registry that is created on first use.
 * Ordinary objects enter loadedMap through registerClean and external ones enter loadedExternalMap
 * through AddExternalObject, and only loaded objects can later be registered dirty. Save inserts,
 * then updates, then deletes each set through the mapper found by the object's runtime type name,
 * asks the registry to save with PmodRef, and then starts empty pending maps while keeping the
 * loaded ones. Finder, reader, refresh, connect and cache calls go straight to the same registry,
 * which Reset and ResetKnownledge drop so the next access builds a new one.
 */
using System;
using System.Threading;
using System.Data;
using System.Collections.Generic;
using log4net;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// It has two responsibilities:
	/// 1. Removex mapper/finder definitions from object model
	/// 2. Keep track of new business objects and perform regitration of dirty objects in the database
	/// </summary>
	public class UnitOfWork : IUnitOfWork, IUnitOfWorkExtension
	{		
		public delegate void BeforeUnitOfWorkResetEvent(IUnitOfWork unitOfWork);
		public delegate void AfterUnitOfWorkResetEvent(IUnitOfWork unitOfWork);

		/// <summary>
		/// Any caller can assign or replace these public delegate fields; Reset and ResetKnownledge
		/// invoke them only when they are set.
		/// </summary>
		public BeforeUnitOfWorkResetEvent BeforeUnitOfWorkReset;
		public AfterUnitOfWorkResetEvent AfterUnitOfWorkReset;

		private IMapperRegistry mapperRegistry;
		/// <summary>
		/// Pending maps are keyed by Oid; Save replaces all six pending maps with new empty ones,
		/// while loadedMap and loadedExternalMap keep their entries for the life of this instance.
		/// </summary>
		private IdentityMap newObjects = new IdentityMap();
		private IdentityMap dirtyObjects = new IdentityMap();
		private IdentityMap removedObjects = new IdentityMap();
		private IdentityMap loadedMap = new IdentityMap();

		/// <summary>
		/// External objects use the same mappers but follow their own registration rules; see
		/// registerRemovedExternal.
		/// </summary>
		private IdentityMap newExternalObjects = new IdentityMap();
		private IdentityMap dirtyExternalObjects = new IdentityMap();
		private IdentityMap removedExternalObjects = new IdentityMap();
		private IdentityMap loadedExternalMap = new IdentityMap();

		private string connectionstring;
		private string pmodRef = "Griffin";
		private string user = Environment.UserName;
		private ILogWriter log = new LogWriter();
		private ILog log2;

		/// <summary>
		/// Each constructor chains to the one with one fewer argument, so the logger is always set
		/// and any value not passed keeps its field default, such as the process user name for
		/// user.
		/// </summary>
		public UnitOfWork() { log2 = LogManager.GetLogger(GetType()); }
		public UnitOfWork(string user) : this() { this.user = user; }
		public UnitOfWork(string user, string pmodRef) : this(user) { this.pmodRef = pmodRef; }
		public UnitOfWork(string user, string pmodRef, string connectionstring) : this(user, pmodRef) { this.connectionstring = connectionstring; }
        #region IUnitOfWork Members
        /// <summary>
		/// Mapper registry, contains all mappers required to be in sync on a per thread basis
		/// </summary>
		public IMapperRegistry MapperRegistry
		{
			get 
			{
				// Built from the plugin with the connection string given at construction, which
				// stays null with the shorter constructors, and given a back reference to this
				// unit of work.
				if(mapperRegistry == null)
				{
					mapperRegistry = MapperRegistryPlugin.getPlugin(connectionstring);
					mapperRegistry.UnitOfWork = this;
				}
				return mapperRegistry; 
			}
			set { mapperRegistry = value; }
		}
		public void Reset()
		{
			log2.Debug("Reset");
			// Only the registry is dropped; the pending and loaded maps are kept, so objects
			// registered before a Reset are still written by the next Save through a new registry.
			if(BeforeUnitOfWorkReset != null) BeforeUnitOfWorkReset(this);
			mapperRegistry = null;
			if(AfterUnitOfWorkReset != null) AfterUnitOfWorkReset(this);
		}
	    public void ResetKnownledge() {
	        try
	        {
		        log2.Debug("ResetKnownledge");
	            if(BeforeUnitOfWorkReset != null) 
                    BeforeUnitOfWorkReset(this);
	            // This goes through the property, so a registry is created here first if none
	            // exists. Any exception is logged and swallowed, and the After handler is then
	            // skipped.
	            MapperRegistry.ResetKnownledge();
	            mapperRegistry = null;
	            if(AfterUnitOfWorkReset != null) 
                    AfterUnitOfWorkReset(this);
            }
	        catch(Exception ex)
	        {
	            log2.Error("Unable to reset knowledge", ex);
            }
        }
        public void Refresh(BusinessObject businessObject){
            // The mapper key is the full type name including its namespace, as in every mapper
            // lookup in this class.
            MapperRegistry.Mapper(businessObject.GetType().ToString()).Refresh(businessObject);
        }
		/// <summary>
		/// Gets a finder by it's name
		/// </summary>
		/// <param name="type">The type name to get a finder for</param>
		/// <returns></returns>
		public IFinder Finder(string type)
		{
			return MapperRegistry.Finder(type);
		}

		/// <summary>
		/// Gets a finder by it's finder specification
		/// </summary>
		/// <typeparam name="T"></typeparam>
		public T Finder<T>() where T : class, IFinder
		{
			// Looks up by the short type name without namespace; a finder of any other type comes
			// back as null through the as cast.
			return MapperRegistry.Finder(typeof(T).Name) as T;
		}

		/// <summary>
		/// Logger to be used for writing non critical logging information
		/// </summary>
		public ILogWriter Log
		{
			get { return log;}
			set { log = value; }
		}
        public ILog Log2
        {
            get { return log2; }
            set { log2 = value; }
        }

		public string PmodRef
		{
			get { return pmodRef; }
			set
			{ 
				// Values longer than 80 characters are cut, so a 100-character reference keeps
				// only its first 80.
				if(value.Length > 80)
					pmodRef = value.Substring(0, 80); 
				else 
					pmodRef = value;
			}
		}
		
		/// <summary>
		/// Current user of this thread or request. This is used when updating/creating business objects so that
		/// we can monitor what user did a change. This
		/// would give the ability to trace transactions back to a specific user, used for debugging or audit information
		/// </summary>
		public string User
		{
			get { return user; }
			set { 
				// Only objects already pending as new or dirty get the new user stamped; removed
				// objects and objects registered later are not touched here.
				user = value;
				foreach(BusinessObject business in NewObjects.Values)
				{
					business.Uid = user;
				}
				foreach(BusinessObject business in DirtyObjects.Values)
				{
					business.Uid = user;
				}
                Log2.DebugFormat("Set user {0}", user);
			}
		}
		/// <summary>
		/// Loads an object from the database
		/// </summary>
		/// <param name="obj"></param>
		public void Load(IBusinessObject obj)
		{
            Log2.DebugFormat("Load object {0}, oid {1}", obj.GetType(), obj.Oid);
			MapperRegistry.Load(obj);
		}
        /// <summary>
        /// Set only while Save runs and checked by registerClean; together with saveEvent it lets
        /// only one Save run at a time across threads.
        /// </summary>
        bool saving = false;
        AutoResetEvent saveEvent = new AutoResetEvent(true);

		/// <summary>
		/// The magical method to save the way it should be without extra work for each programmer (ACID compliant)
		/// </summary>
		public void Save()
		{
            
            try
            {
                Log2.DebugFormat(@"Saving");
                // The event starts signalled, so the first Save passes straight through and resets it;
                // each Save signals it again in finally, even when it throws.
                saveEvent.WaitOne();
                saving = true;
                DateTime time = System.DateTime.Now;
		        // One progress step per pending object; for example 2 new, 1 dirty and 1 removed
		        // external object give 4, matching the one IncrementProgress call per object in
		        // Insert, Update and Delete.
		        Log.InitProgress(NewObjects.Count
					+ DirtyObjects.Count
					+ RemovedObjects.Count
					+ NewObjectsExternal.Count
					+ DirtyObjectsExternal.Count
					+ RemovedObjectsExternal.Count
					);
			    Insert(time);
                Update(time);
                Delete();
		        // The pending maps still hold their entries here, so this is the same total as
		        // above and the registry save runs only when something was written. Reading
		        // MapperRegistry here creates a registry if none exists.
		        if ((NewObjects.Count + DirtyObjects.Count + RemovedObjects.Count + NewObjectsExternal.Count + DirtyObjectsExternal.Count + RemovedObjectsExternal.Count > 0) && (MapperRegistry != null))
			        mapperRegistry.Save(PmodRef);
                // Reached only when every step above succeeded; an exception leaves all pending
                // maps filled, so a later Save tries the same objects again.
                newObjects = new IdentityMap();
                dirtyObjects = new IdentityMap();
                removedObjects = new IdentityMap();

                newExternalObjects = new IdentityMap();
                dirtyExternalObjects = new IdentityMap();
                removedExternalObjects = new IdentityMap();
                Log2.DebugFormat(@"Save complete");
            }
            finally
            {
                saving = false;
                saveEvent.Set();
            }
		}
		private void Delete() {
			if (RemovedObjects.Count > 0) 
				log2.DebugFormat(@"Deleting {0} objects(s)", RemovedObjects.Count.ToString()); 
			// Deletes run last, after the inserts and updates of the same Save.
			foreach( IBusinessObject businessObj in RemovedObjects.Values) 
			{ 
				MapperRegistry.Mapper(businessObj.GetType().ToString()).Delete(businessObj);
				Log.IncrementProgress();
			}
			if (RemovedObjectsExternal.Count > 0) 
				log2.DebugFormat("Deleting {0} external objects(s)", RemovedObjectsExternal.Count.ToString()); 
			foreach( IBusinessObject businessObj in RemovedObjectsExternal.Values) 
			{ 
				MapperRegistry.Mapper(businessObj.GetType().ToString()).Delete(businessObj);
				Log.IncrementProgress();
			}
		}

		private void Update(DateTime time) {
			if (DirtyObjects.Count > 0) 
				log2.DebugFormat(@"Updating {0} objects(s)", DirtyObjects.Count.ToString()); 
			foreach(IBusinessObject businessObj in DirtyObjects.Values) { 
				string type = businessObj.GetType().ToString();
                MapperRegistry.Mapper(type).Update(businessObj);
                // Ordinary objects are marked clean after their mapper call, while external
                // objects below are marked clean before it; Insert follows the same order.
                businessObj.markClean();
				Log.IncrementProgress();
			}
			if (DirtyObjectsExternal.Count > 0) 
				log2.DebugFormat("Updating {0} external objects(s)", DirtyObjectsExternal.Count.ToString()); 
			foreach (IBusinessObject businessObj in DirtyObjectsExternal.Values) 
			{
                businessObj.markClean();
                string type = businessObj.GetType().ToString();
                MapperRegistry.Mapper(type).Update(businessObj);
                Log.IncrementProgress();
			}
			
		}

		private void Insert(DateTime time)
		{	//Insert
			if (NewObjects.Count > 0) 
				Log2.DebugFormat("Inserting {0} objects(s)", NewObjects.Count.ToString()); 
			foreach( IBusinessObject businessObj in NewObjects.Values) 
			{
				string type = businessObj.GetType().ToString();
				MapperRegistry.Mapper(type).Insert(businessObj);
                businessObj.markClean();
				Log.IncrementProgress();
			}

			if (NewObjectsExternal.Count > 0) 
				log2.DebugFormat("Inserting {0} external objects(s)", NewObjectsExternal.Count.ToString()); 
			foreach( IBusinessObject businessObj in NewObjectsExternal.Values) 
			{
                businessObj.markClean();
                string type = businessObj.GetType().ToString();
                MapperRegistry.Mapper(type).Insert(businessObj);
                Log.IncrementProgress();
			}
		}

		#endregion
		#region ObjectMap functions
		public IdentityMap LoadedMap
		{
			get{ return loadedMap; }
		}
		public IdentityMap NewObjects
		{
			get{ return newObjects; }
		}
		public IdentityMap DirtyObjects 
		{
			get{ return dirtyObjects; }
		}
		public IdentityMap RemovedObjects 
		{
			get{ return removedObjects; }
		}
		/// <summary>
		/// Register a new object in the Unit of Work
		/// </summary>
		/// <param name="obj"></param>
		public void registerNew(IBusinessObject obj)
		{
			// A duplicate registration for the same Oid is ignored, so the object is inserted
			// once.
			if(!newObjects.ContainsKey(obj.Oid))
			{
				newObjects.Add(obj);
			}
		}
		public void registerNew(BusinessObjectCollection<IBusinessObject> objs)
		{
			foreach(IBusinessObject obj in objs)
				registerNew(obj);
		}
		public bool registerDirty(IBusinessObject obj)
		{
			// Accepted only for a loaded object that is not pending in any of the three maps; for
			// example an object registered new and then edited gets false and stays in the insert
			// set, so Insert writes it once.
			if(!dirtyObjects.ContainsKey(obj.Oid) 
				&& !newObjects.ContainsKey(obj.Oid) 
				&& !removedObjects.ContainsKey(obj.Oid) 
				&& loadedMap.ContainsKey(obj.Oid))
			{
				dirtyObjects.Add(obj);
				return true;
			}
			return false;
		}
		public void registerNewVersion(IBusinessObject obj)
		{
			// Moves a pending update into the insert set, so Save passes the object to the
			// mapper's Insert instead of Update.
			if(!newObjects.ContainsKey(obj.Oid))
			{
				if(dirtyObjects.ContainsKey(obj.Oid)) dirtyObjects.Remove(obj.Oid);
				newObjects.Add(obj);
			}
		}
		public void registerRemoved(IBusinessObject obj)
		{
			// An object still pending as new is only dropped from the insert set, so no Delete is
			// issued for it.
			if(newObjects.ContainsKey(obj.Oid))
			{
				newObjects.Remove(obj.Oid);
			}
			else
			{
				// loadedMap keeps the entry, but registerDirty still refuses the object because it
				// is now pending removal.
				if(dirtyObjects.ContainsKey(obj.Oid)) 
					dirtyObjects.Remove(obj.Oid);
				if(!removedObjects.ContainsKey(obj.Oid))
				{
					removedObjects.Add(obj);
				}
			}
		}
		public void registerClean(IBusinessObject obj)
		{
            // Skipped during Save, so no call made while the mappers write can change the pending
            // maps or loadedMap.
            if (saving)
                return;
			if(newObjects.Contains(obj.Oid)) newObjects.Remove(obj.Oid);
			if(dirtyObjects.Contains(obj.Oid)) dirtyObjects.Remove(obj.Oid);
			if(removedObjects.Contains(obj.Oid)) removedObjects.Remove(obj.Oid);
			// Once here the object counts as loaded, which registerDirty requires.
			loadedMap.Add(obj);
		}
		public void registerClean(BusinessObjectCollection<IBusinessObject> objs)
		{
			foreach(IBusinessObject obj in objs.Data.Values)
				registerClean(obj);
        }
        public void InvalidateCache(BusinessObject businessObject) {
            MapperRegistry.InvalidateCache(businessObject);
        }

		public IdentityMap LoadedMapExternal
		{
			get{ return loadedExternalMap; }
		}
		public IdentityMap NewObjectsExternal
		{
			get{ return newExternalObjects; }
		}
		public IdentityMap DirtyObjectsExternal 
		{
			get{ return dirtyExternalObjects; }
		}
		public IdentityMap RemovedObjectsExternal 
		{
			get{ return removedExternalObjects; }
		}

		public void registerNewExternal(IBusinessObject obj)
		{
			if(!newExternalObjects.ContainsKey(obj.Oid))
			{
				newExternalObjects.Add(obj);
				Log2.DebugFormat("Register new external {0}", obj.Oid);
			}

		}
		public bool registerDirtyExternal(IBusinessObject obj)
		{
			// Same rule as registerDirty, applied to the external maps.
			if(!dirtyExternalObjects.ContainsKey(obj.Oid) 
				&& !newExternalObjects.ContainsKey(obj.Oid) 
				&& !removedExternalObjects.ContainsKey(obj.Oid)
				&& loadedExternalMap.ContainsKey(obj.Oid))
			{
				dirtyExternalObjects.Add(obj);
				Log2.DebugFormat("Register dirty external {0}", obj.Oid);
				return true;
			}
			return false;

		}
		public void registerRemovedExternal(IBusinessObject obj)
		{
			// Removing the loaded entry first means a later registerDirtyExternal for this Oid
			// returns false.
			loadedExternalMap.Remove(obj.Oid);
			if(newExternalObjects.ContainsKey(obj.Oid))
			{
				newExternalObjects.Remove(obj.Oid);
			}
			else
			{
				dirtyExternalObjects.Remove(obj.Oid);
				if(!removedExternalObjects.ContainsKey(obj.Oid))
				{
					removedExternalObjects.Add(obj);
					Log2.DebugFormat("Register removed external {0}", obj.Oid);
				}
			}
		}
        #endregion

		#region Low level methods
		public IDataReader GetReader(IDbConnection connection, string procedure, Guid oid)
		{
			Log2.DebugFormat(@"GetReader {0}, oid {1}", procedure, oid);
			return MapperRegistry.GetReader(connection, procedure, oid);
		}
		public IDataReader GetReader(IDbConnection connection, string procedure, params object[] parameters)
		{
			Log2.DebugFormat(@"GetReader {0}, oid {1}", procedure, parameters);
			return MapperRegistry.GetReader(connection, procedure, parameters);
		}
		public int ExecuteNonQuery(string procedure, params object[] parameters)
		{
			Log2.DebugFormat(@"ExecuteNonQuery {0}, oid {1}", procedure, parameters);
			return MapperRegistry.ExecuteNonQuery(procedure, parameters);
		}
		public void AddExternalObject(string key, object value)
		{
			// The first value added under a key is kept; later adds with the same key are ignored.
			if(!loadedExternalMap.ContainsKey(key))
			{
				loadedExternalMap.Add(key,value);
				Log2.DebugFormat("Add External Object {0}, oid {1}", value.GetType(), key);
			}
		}
		public bool ExternalObjectRegistyContains(string key)
		{
			return loadedExternalMap.ContainsKey(key);
		}
		public object FindInExternalObjectRegistry(string key)
		{
			return loadedExternalMap[key];
		}
		#endregion

        #region IUnitOfWork Members


        public void Connect(BusinessObject businessObject)
        {
            MapperRegistry.Connect(businessObject);
        }

        public void Disconnect(BusinessObject businessObject)
        {
            MapperRegistry.Disconnect(businessObject);
        }
        #endregion
    }
}
