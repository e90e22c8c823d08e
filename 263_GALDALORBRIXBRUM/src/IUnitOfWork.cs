using System;
using log4net;

namespace GALDALOR.BRIX.BRUM 
{
	/// <summary>
	/// Tracks loaded, new, changed and removed objects until Save writes them.
	/// </summary>
	public interface IUnitOfWork 
	{
		/// <summary>
		/// A log4net logger, separate from the progress writer in Log.
		/// </summary>
		log4net.ILog Log2 { get; set; }
		/// <summary>
		/// Defines the progress of the log.
		/// </summary>
		ILogWriter Log { get; set; }

		/// <summary>
		/// Objects already loaded, kept so each is held once.
		/// </summary>
		IdentityMap LoadedMap { get; }	
		/// <summary>
		/// Objects to insert on Save.
		/// </summary>
		IdentityMap NewObjects { get; }
		/// <summary>
		/// Objects to update on Save.
		/// </summary>
		IdentityMap DirtyObjects { get; }
		/// <summary>
		/// Objects to delete on Save.
		/// </summary>
		IdentityMap RemovedObjects { get; }
		/// <summary>
		/// User and PmodRef apply to all objects saved by this unit.
		/// </summary>
		string User {get;set;}
		string PmodRef {get;set;}


		/// <param name="type">An object implementing the interface IFinder and its assembly</param>
		/// <returns>An instance of an object implementing the particular finder interface, IRecordingFinder for instance</returns>
		IFinder Finder(string type);
		/// <typeparam name="T">An object implementing the interface IFinder</typeparam>
		/// <returns>An instance of an object implementing the particular finder interface, IRecordingFinder for instance</returns>
		T Finder<T>() where T: class, IFinder;
		
		/// <summary>
		/// Loads the object through the unit.
		/// </summary>
		void Load(IBusinessObject obj);
		/// <summary>
		/// Marks the object unchanged.
		/// </summary>
		void registerClean(IBusinessObject obj); 
		/// <summary>
		/// Returns a bool, so callers can tell whether the object was registered as dirty.
		/// </summary>
		bool registerDirty(IBusinessObject obj);
		/// <summary>
		/// Marks the object to be inserted on Save.
		/// </summary>
		void registerNew(IBusinessObject obj);
		/// <summary>
		/// Marks the object to be deleted on Save.
		/// </summary>
		void registerRemoved(IBusinessObject obj);
		/// <summary>
		/// Writes all registered changes.
		/// </summary>
		void Save();

		/// <summary>
		/// Attaches the object to this unit.
		/// </summary>
		void Connect(BusinessObject businessObject);
		/// <summary>
		/// Detaches the object from this unit.
		/// </summary>
		void Disconnect(BusinessObject businessObject);
		/// <summary>
		/// Drops the cached copy in LoadedMap.
		/// </summary>
		void InvalidateCache(BusinessObject businessObject);
		/// <summary>
		/// Reloads the object's fields.
		/// </summary>
		void Refresh(BusinessObject businessObject);

		/// <param name="key">a class implementing Type</param>
		/// <param name="value">a class implementing IBusinessobject</param>
		void AddExternalObject(string key, object value);
		/// <summary>
		/// Tells whether the key is held in the external object registry.
		/// </summary>
		bool ExternalObjectRegistyContains(string key);
		/// <summary>
		/// Returns the registered external object for the key.
		/// </summary>
		object FindInExternalObjectRegistry(string key);
	}
}
