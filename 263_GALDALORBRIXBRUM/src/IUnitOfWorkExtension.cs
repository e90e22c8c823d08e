/*
 * Declares identity maps and register methods for external new, dirty and removed objects, plus a
 * Save; registerDirtyExternal reports its outcome as a bool.
 */
namespace GALDALOR.BRIX.BRUM 
{
	public interface IUnitOfWorkExtension 
	{
		IdentityMap LoadedMapExternal {get;}
		IdentityMap NewObjectsExternal {get;}
		IdentityMap DirtyObjectsExternal {get;}
		IdentityMap RemovedObjectsExternal {get;}

		bool registerDirtyExternal(IBusinessObject obj);
		void registerNewExternal(IBusinessObject obj);
		void registerRemovedExternal(IBusinessObject obj);

		void Save();
	}
}
