/*
 * Declares finder queries that return Recordings for an item, an item's parent, an item tree, or a
 * task's parent, and that list non-conformities overall or under an item's parent.
 */
namespace GALDALOR.BRIX.BRUM 
{
	/// <summary>
	/// FinderInterface.
	/// </summary>
	public interface IRecordingFinder : IFinder
	{
		Recordings Find(Item item);

		Recordings FindByItemTree(Item loadItem, Item findItem, bool load);

		Recordings FindFromItemParent(Item item);

		Recordings FindNonConformities();

		Recordings FindNonConformitiesFromItemParent(Item item);

		Recordings FindFromTaskParent(ITask task); 

	}
}
