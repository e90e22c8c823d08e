/*
 * Lists the modes passed to every CommitChanges overload of the data-access interface.
 */
namespace GALDALOR.BRIX.BRUM
{
	public enum CommitMode
	{
		/// <summary>
		/// Values are implicit, so Delete is 0 and All is 4; reordering members changes stored
		/// numbers.
		/// </summary>
		Delete,
		InsertUpdate,
		InsertUpdateR,
		InsertUpdateC,
		All
	}
}
