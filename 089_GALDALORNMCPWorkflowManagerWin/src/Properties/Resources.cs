using System.Drawing;

namespace GALDALOR.NMCP.WorkflowManager.Win.Properties
{
    /// <summary>
    /// Images of the workflow manager screens. The image files themselves are not in the sources,
    /// so the default function folder uses the system application icon.
    /// </summary>
    internal static class Resources
    {
        internal static Icon Function_in_NPS => SystemIcons.Application;

        // Not in the sources either: the delete buttons show their text only.
        internal static Image Delete_Template => null;

        // The icons of the tools, projects, components, calculations and attachments, and the
        // buttons of the icon library, are not in the sources either: the tree and the grids show
        // the system application icon, the buttons their text only.
        internal static Icon AdminAccess => SystemIcons.Shield;
        internal static Icon Gear_RT => SystemIcons.Application;
        internal static Icon Gear_FL => SystemIcons.Application;
        internal static Icon Shaftalign => SystemIcons.Application;
        internal static Icon Shafting => SystemIcons.Application;
        internal static Icon Crankshaft => SystemIcons.Application;
        internal static Icon TVC => SystemIcons.Application;
        internal static Icon Propeller_256 => SystemIcons.Application;
        internal static Icon CP_mech_256 => SystemIcons.Application;
        internal static Icon Calculation => SystemIcons.Application;
        internal static Icon Calc_w_wheel_256 => SystemIcons.Application;
        internal static Icon Vessel => SystemIcons.Application;
        internal static Icon Component => SystemIcons.Application;
        internal static Icon Attachment => SystemIcons.Application;
        internal static Image Add_Function => null;
        internal static Image Modify_Function => null;
        internal static Image Delete_Function => null;
    }
}
