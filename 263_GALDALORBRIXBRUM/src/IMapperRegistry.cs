/*
 * Declares a registry that hands out mappers and finders by type string, loads business objects,
 * saves them under a PmodRef, and exposes an IUnitOfWork. It also opens database connections and
 * runs stored procedures by name.
 */
using System;
using System.Data;
namespace GALDALOR.BRIX.BRUM 
{
	/// <summary>
	/// Interface for a registry with all the Mappers
	/// </summary>
	public interface IMapperRegistry 
	{
		void Initialize(string connectionstring);
		void Load(IBusinessObject obj);
		void Save(string pmodRef); 
		IMapper Mapper(string type);
		IFinder Finder(string type);
		IBusinessObject Find(Guid oid, string type);
		IUnitOfWork UnitOfWork { get; set; }
		
		IDbConnection GetDbConnection();

		/// <summary>
		/// Readers take an open connection from the caller; one overload takes a single Guid, the
		/// other a parameter array.
		/// </summary>
		IDataReader  GetReader(IDbConnection connection, string procedure, Guid oid);
		IDataReader  GetReader(IDbConnection connection, string procedure, params object[] parameters);

		int ExecuteNonQuery(string procedure, params object[] parameters );
		void ResetKnownledge();
		void Connect(IBusinessObject businessObject);
		void Disconnect(IBusinessObject businessObject);
		/// <summary>
		/// Invalidates the cached businessobject in LoadedMap
		/// </summary>
		void InvalidateCache(IBusinessObject businessObject);
	}
}
