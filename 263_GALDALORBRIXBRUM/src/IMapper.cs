using System;
using System.Reflection;

namespace GALDALOR.BRIX.BRUM 
{
	/// <summary>
	/// Interface for Mappers.
	/// <remarks>
	/// A Mapper is a class that performs a mapping between an object and a data 
	/// store (a database table for instance).
	/// </remarks>
	/// </summary>
	public interface IMapper : IFinder
	{
		/// <summary>
		/// Writes the current field values of an already stored object back to the data store.
		/// </summary>
		void Update(IBusinessObject obj);
		/// <summary>
		/// Stores a new object and returns the identifier it was stored under.
		/// </summary>
		Guid Insert(IBusinessObject obj);
		/// <summary>
		/// Fills the given object from the data store and returns the loaded object.
		/// </summary>
		IBusinessObject Load(IBusinessObject obj);
		void Delete(IBusinessObject obj);
		/// <summary>
		/// Code identifying the business object type this mapper handles.
		/// </summary>
		string TypeCode {get;}
		/// <summary>
		/// Disconnect and Connect detach an object from the mapper and attach it again.
		/// </summary>
		void Disconnect(IBusinessObject obj);
		void Connect(IBusinessObject obj);
		/// <summary>
		/// Gives reflection access to the named property of the object.
		/// </summary>
		PropertyInfo GetPropertyInfo(IBusinessObject obj,string property);

		/// <summary>
		/// Refreshes all mapped fields except the mapped collections
		/// </summary>
		void Refresh(IBusinessObject businessObject);
	}
}
