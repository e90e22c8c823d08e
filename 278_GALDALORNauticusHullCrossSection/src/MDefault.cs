/*
 * Internal defaults for two snap distances and a maximum level count.
 */
namespace GALDALOR.Nauticus.Hull.CrossSection
{
	class MDefault
	{
		public MDefault()
		{

		}
		
		public static double AUTO_SNAP = 10;
		public static double VERIFY_SNAP = 250;
		public static int MAX_LEVEL = 100;
	}
}
