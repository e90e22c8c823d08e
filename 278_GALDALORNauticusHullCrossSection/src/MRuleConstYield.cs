/*
 * Holds six named yield values as public static doubles, read without creating an instance.
 */
namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public class MRuleConstYield
    {
        public static double NVNS = 235;
        public static double NV27 = 265;
        public static double NV32 = 315;
        public static double NV34 = 335;
        public static double NV36 = 355;
        public static double NV40 = 390;
    }
}
