/*
 * Declares finder lookups for part library designs, either by number and FunctionType or as a
 * Designs collection for a type name.
 */
namespace GALDALOR.BRIX.BRUM
{
	public interface IPartLibDesignFinder : IFinder
	{
		PartLibDesign Find(string number, FunctionType type);
		Designs Find(string type);
	}
}
