/*
 * Declares a finder lookup that returns the FunctionType matching a given name.
 */
namespace GALDALOR.BRIX.BRUM
{
	public interface IFunctionTypeFinder : IFinder
	{
		FunctionType Find(string name);
	}

}
