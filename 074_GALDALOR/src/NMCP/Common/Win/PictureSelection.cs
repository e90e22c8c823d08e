/*
 * String keys naming selectable pictures. As const fields, their values are copied into calling
 * assemblies when those are compiled, so a changed value takes effect only after callers are
 * recompiled.
 */
namespace GALDALOR.NMCP.Common.Win
{
    public static class PictureSelection
    {
        public const string MotorTorque = "Motor Torque";
        public const string WeibullCycles = "Weibull Cycles";
        public const string WeibullLoad = "Weibull Load";
        public const string WeibullCyclesGear = "Weibull Cycles Gear";
        public const string WeibullLoadGear = "Weibull Load Gear";
        public const string StainlessSteelTypes = "Stainless Steel Types";
    }
}
