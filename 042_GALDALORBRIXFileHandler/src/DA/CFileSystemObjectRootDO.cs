using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.FileHandler.DA
{
	#region CFileSystemObjectRootDO

	/// <summary>
	/// DataObject's implementation of all functions needed to manipulate data in the database
	/// for the class CFileSystemObjectRoot.
    /// NOTE: All methods for the CFileSystemObjectRootDO only use Optimistic Concurrency Control.
	/// Hence they all contain the additional 'useOptimisticConcurrencyControl' parameter.
	/// To turn off Optimistic Concurrency Control just set this parameter to false.
	/// </summary>
	internal class CFileSystemObjectRootDO
	{
		#region Methods

		#endregion

	}
    #endregion

}
