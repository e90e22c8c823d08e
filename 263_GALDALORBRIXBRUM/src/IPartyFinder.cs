/*
 * Declares finder lookups that return a Party by name or short name, or a Partys collection from
 * WildFind.
 */
namespace GALDALOR.BRIX.BRUM
{
	public interface IPartyFinder : IFinder
	{
		Party Find(string aName);

		Party FindByShortName(string aShortName);

		Partys WildFind(string aName);


	}
}
