/*
 * Declares a finder lookup that returns the PartyType matching a given name.
 */
namespace GALDALOR.BRIX.BRUM
{
	public interface IPartyTypeFinder : IFinder
	{
		PartyType Find(string name);
	}
}
