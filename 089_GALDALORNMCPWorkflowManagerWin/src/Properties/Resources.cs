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
    }
}
