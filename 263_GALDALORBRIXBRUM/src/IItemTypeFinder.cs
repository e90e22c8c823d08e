/*
 * Declares a finder lookup that returns the ItemType matching a given name.
 */
namespace GALDALOR.BRIX.BRUM
{
	public interface IItemTypeFinder : IFinder
	{
		ItemType Find(string name);
	}
}
