/*
 * Declares finder lookups that return a Unit by its symbol or by its code.
 */
namespace GALDALOR.BRIX.BRUM
{
	public interface IUnitFinder : IFinder
	{
		Unit Find(string symbol);
		Unit FindByCode(string code);
	}
}
