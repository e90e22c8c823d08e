using System.Drawing;

namespace GALDALOR.NMCP.Explorer.Properties
{
    /// <summary>
    /// Icons of the explorer's standard images. The icon files themselves are not in the sources,
    /// so each one is the system application icon.
    /// </summary>
    internal static class Resources
    {
        internal static Icon AdminAccess => SystemIcons.Application;
        internal static Icon Attachment => SystemIcons.Application;
        internal static Icon CP_mech_256 => SystemIcons.Application;
        internal static Icon Calc_w_wheel_256 => SystemIcons.Application;
        internal static Icon Calculation => SystemIcons.Application;
        internal static Icon Component => SystemIcons.Application;
        internal static Icon Crankshaft => SystemIcons.Application;
        internal static Icon Function_in_NPS => SystemIcons.Application;
        internal static Icon Gear_FL => SystemIcons.Application;
        internal static Icon Gear_RT => SystemIcons.Application;
        internal static Icon Propeller_256 => SystemIcons.Application;
        internal static Icon Shaftalign => SystemIcons.Application;
        internal static Icon Shafting => SystemIcons.Application;
        internal static Icon TVC => SystemIcons.Application;
        internal static Icon Vessel => SystemIcons.Application;
    }
}
