/*
 * Holds constant description strings, each naming one basis that a strength figure rests on.
 * Friction and fitted bolts use pretension stress or a fixed percentage of UTS or YS, and shear
 * pins use shear stress.
 */
namespace GALDALOR.NMCP.TorsionalStrengthBoltConnection
{
    public static class StringConstants
    {
        public const string BasedOnFrictionBoltPretensionStress = "Based on the friction bolt pretension stress";
        public const string BasedOnFrictionBoltUts = "Based on a pretension of 50% friction bolt UTS";
        public const string BasedOnFrictionBoltYS = "Based on a pretension of 70% friction bolt YS";
        public const string BasedOnFittedBoltPretensionStress = "Based on the fitted bolt pretension stress";
        public const string BasedOnFittedBoltYS = "Based on a pretension of 30% fitted bolt YS";
        public const string BasedOnShearPinShearStress = "Based on shear pins shear stress (YS)";
    }
}
