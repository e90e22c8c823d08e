/*
 * Declares a finder lookup that returns the ProductType matching a given name.
 */
namespace GALDALOR.BRIX.BRUM
{
	public interface IProductTypeFinder : IFinder
	{
		ProductType Find(string name );
	}
}
