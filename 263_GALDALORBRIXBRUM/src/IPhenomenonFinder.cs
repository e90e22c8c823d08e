/*
 * Declares a finder lookup that returns the Phenomenon matching a given name.
 */
namespace GALDALOR.BRIX.BRUM
{
	public interface IPhenomenonFinder : IFinder
	{
		Phenomenon Find(string name); 
	}
}
