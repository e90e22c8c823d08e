/*
 * Declares an empty class with only a parameterless constructor and no state.
 */
namespace GALDALOR.Nauticus.Hull.CrossSection
{
	public class Prof32Wrapper
	{


		public Prof32Wrapper()
		{
		}
	}
}
