/*
 * Declares finder lookups that return a PhenomenonType by its name or by its code.
 */
namespace GALDALOR.BRIX.BRUM
{
	public interface IPhenomenonTypeFinder : IFinder
	{
		PhenomenonType Find(string name); 
		PhenomenonType FindByCode(string code); 
	}
}
