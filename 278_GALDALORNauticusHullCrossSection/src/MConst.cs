/*
 * Shared numeric constants: an undefined-value marker, a comparison tolerance, pi and angle
 * factors, a minimum segment length and a curve-distance-not-set marker.
 */
namespace GALDALOR.Nauticus.Hull.CrossSection
{
	public class MConst
	{
		public MConst()
		{

		}

		public static double DOUBLE_UNDEFINED = -999999.99;
		public static double TOLERANCE = 0.00001;
		public static double PI = 3.141592653589793;
		public static double TWOPI = 6.283185307179586;
		public static double PIDIV2 = PI / 2;
		public static double DEGPERRAD = 57.29577951308232;
		public static double MIN_SEGMENT_LENGTH = 1.0;
		public static double MCurveDistanceNotSet = -1.0;		
		public static double MMpI = 25.4;		
	}
}
