/*
 * An empty class with only a parameterless constructor and no state.
 */
namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model
{
	public class RulesFolder
	{
		public RulesFolder()
		{
		}
	}
}
